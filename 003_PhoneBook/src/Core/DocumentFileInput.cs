using Newtonsoft.Json;

namespace PhoneBook.Core
{
    /// <summary>
    /// An uploaded file of a new document: its name on the server, its name to show, and whether
    /// the server makes pages of it.
    /// </summary>
    public class DocumentFileInput
    {
        [JsonProperty("filename")]
        public string Filename { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("createPages")]
        public bool CreatePages { get; set; }
    }
}
