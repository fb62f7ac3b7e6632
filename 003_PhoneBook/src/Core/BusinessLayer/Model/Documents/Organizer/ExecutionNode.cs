/*
 * One step of a document's execution tree, read from JSON: who wrote it, two optional dates, the
 * step kind, and flags for finished, own, first resolution and centralized control. Both dates
 * stay null when the reply leaves them out.
 */
using Newtonsoft.Json;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents.Organizer
{
    public class ExecutionNode
    {
        [JsonProperty("author")]
        public DocumentUser Author { get; set; }

        [JsonProperty("date")]
        public DateTime? Date { get; set; }

        [JsonProperty("execDate")]
        public DateTime? ExecDate { get; set; }

        [JsonProperty("nodeType")]
        public ExecutionType ExecutionType { get; set; }

        [JsonProperty("isFinished")]
        public bool IsFinished { get; set; }

        [JsonProperty("isMy")]
        public bool IsMy { get; set; }

        [JsonProperty("isFirstResolution")]
        public bool IsFirstResolution { get; set; }

        [JsonProperty("isCentralizedControl")]
        public bool IsCentralizedControl { get; set; }
    }
}
