/*
 * Success-or-error reply with a status, an error text and an action; Exception is local only and
 * never serialized.
 */
using Newtonsoft.Json;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class Simple
    {
        [JsonProperty("status")]
        public bool Status { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonIgnore]
        public Exception Exception { get; set; }

        [JsonProperty("action")]
        public ResponseAction Action { get; set; }
    }
}
