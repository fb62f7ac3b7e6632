using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    /// <summary>
    /// What document creation offers on this server: the autofiller, the categories of an approval
    /// list, a route and an urgency to choose.
    /// </summary>
    public class CreateDocumentParams
    {
        [JsonProperty("autoFiller")]
        public bool AutoFiller { get; set; }

        [JsonProperty("csdrCategories")]
        public List<DocumentCategory> CsdrCategories { get; set; } = new List<DocumentCategory>();

        [JsonProperty("hasRoute")]
        public bool HasRoute { get; set; }

        [JsonProperty("hasUrgency")]
        public bool HasUrgency { get; set; }
    }
}
