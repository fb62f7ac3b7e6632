/*
 * Holds a JSON reply that reports success in Status and a message in Error. It also carries the id
 * and number of the affected record and a list of per-field ValidationError entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class SimpleWithValidation
    {
        [JsonProperty("status")]
        public bool Status { get; set; }
        [JsonProperty("error")]
        public string Error { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("number")]
        public string Number { get; set; }
        [JsonProperty("validationErrors")]
        public List<ValidationError> ValidationErrors { get; set; }
    }
}
