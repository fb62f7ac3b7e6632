using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    /// <summary>
    /// A server reply that holds its items under "list"; it converts to that list (null for a
    /// missing reply).
    /// </summary>
    public class SimpleList<T>
    {
        [JsonProperty("list")]
        public List<T> List { get; set; }

        public static explicit operator List<T>(SimpleList<T> simpleList)
        {
            return simpleList?.List;
        }
    }
}
