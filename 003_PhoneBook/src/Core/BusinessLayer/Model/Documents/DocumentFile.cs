/*
 * Holds a document attachment's JSON fields; the members marked JsonIgnore are derived or
 * client-only, so Newtonsoft.Json neither writes nor reads them.
 */
using Java.Lang;
using Newtonsoft.Json;
using PhoneBook.Domain;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class DocumentFile : IFile
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("sourceFileName")]
        public string SourceFileName { get; set; }

        [JsonProperty("mimeType")]
        public string MimeType { get; set; }

        [JsonProperty("size")]
        public long Size { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }



        [JsonIgnore]
        public string ServerName => SourceFileName;

        [JsonIgnore]
        public string DisplayName => Name;
        

        /// <summary>
        /// True only when LocalPath is neither null nor empty; because LocalPath is not serialized,
        /// every freshly deserialized file reports false.
        /// </summary>
        [JsonIgnore]
        public bool IsLocal => !string.IsNullOrEmpty(LocalPath);

        [JsonIgnore]
        public string LocalPath { get; set; }


    }
}
