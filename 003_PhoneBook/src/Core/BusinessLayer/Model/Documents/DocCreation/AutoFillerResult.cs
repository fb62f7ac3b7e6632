using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents.DocCreation
{
    /// <summary>
    /// What the autofiller read from the stored files of a new document, once Processed: the
    /// persons and the annotation it suggests, each with where it found them on the pages.
    /// </summary>
    public class AutoFillerResult
    {
        [JsonProperty("processed")]
        public bool Processed { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonProperty("result")]
        public AutoFillerData Result { get; set; }
    }

    public class AutoFillerData
    {
        [JsonProperty("authors")]
        public List<AutoFillerPerson> Authors { get; set; }

        [JsonProperty("recipients")]
        public List<AutoFillerPerson> Recipients { get; set; }

        [JsonProperty("executors")]
        public List<AutoFillerPerson> Executors { get; set; }

        [JsonProperty("annotation")]
        public AutoFillerText Annotation { get; set; }
    }

    /// <summary>
    /// A person found: the name as read, the user chosen for it, and all users that may match it.
    /// </summary>
    public class AutoFillerPerson
    {
        [JsonProperty("suggestedName")]
        public string SuggestedName { get; set; }

        [JsonProperty("value")]
        public PersonValue Value { get; set; }

        [JsonProperty("highlights")]
        public List<AutoFillerSlice> Highlights { get; set; }

        [JsonProperty("results")]
        public List<PersonValue> Results { get; set; }
    }

    public class AutoFillerText
    {
        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("highlights")]
        public List<AutoFillerSlice> Highlights { get; set; }
    }
}
