/*
 * The control record of a document: a ControlState flag set, an author, an executor and an
 * optional date, each filled from the JSON name above it.
 */
using Newtonsoft.Json;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents.Organizer
{
    public class OrganizerControl
    {
        [JsonProperty("state")]
        public ControlState State { get; set; }

        [JsonProperty("author")]
        public DocumentUser Author { get; set; }

        [JsonProperty("executor")]
        public DocumentUser Executor { get; set; }

        [JsonProperty("date")]
        public DateTime? Date { get; set; }
    }
}
