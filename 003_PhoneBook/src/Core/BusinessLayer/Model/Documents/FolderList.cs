using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    /// <summary>
    /// The folders of one level of the folder tree.
    /// </summary>
    public class FolderList
    {
        /// <summary>
        /// GraphQL fragment for the folder list; its field names match the JsonProperty names on
        /// Folder.
        /// </summary>
        public static readonly string Fragment = @"
fragment FolderListFragment on FolderList {
    list {
        id
        name
        icon
        counters {
            all
            new
        }
        hasFolders
        hasDocuments
        web {
            url
            preloadKey
        }
    }
}";

        [JsonProperty("list")]
        public List<Folder> List { get; set; }
    }
}
