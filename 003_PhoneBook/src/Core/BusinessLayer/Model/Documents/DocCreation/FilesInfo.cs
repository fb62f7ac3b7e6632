using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents.DocCreation
{
    /// <summary>
    /// State of the files stored for a new document: whether the server has processed them, how
    /// many pages they gave, or the error.
    /// </summary>
    public class FilesInfo
    {
        [JsonProperty("processed")]
        public bool Processed { get; set; }

        [JsonProperty("pagesCount")]
        public int PagesCount { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }
    }
}
