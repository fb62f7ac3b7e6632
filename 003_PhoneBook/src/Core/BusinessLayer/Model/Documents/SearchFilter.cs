using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    /// <summary>
    /// Filter of a document search: words to find, a day ("yyyy-MM-dd") or a consideration state.
    /// An unset member is not sent.
    /// </summary>
    public class SearchFilter
    {
        [JsonProperty("keyword", NullValueHandling = NullValueHandling.Ignore)]
        public string Keyword { get; set; }

        [JsonProperty("date", NullValueHandling = NullValueHandling.Ignore)]
        public string Date { get; set; }

        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public Consideration? Type { get; set; }
    }
}
