/*
 * Describes one file as received in JSON: its display and source names, its MIME type, its size
 * and the URL it is fetched from. Size is kept as text, exactly as received.
 */
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class HtmlFile
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("sourceFileName")]
        public string SourceFileName { get; set; }
        [JsonProperty("mimeType")]
        public string MimeType { get; set; }
        [JsonProperty("size")]
        public string Size { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
