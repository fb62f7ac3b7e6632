/*
 * Shortens an execution tree to its first and last nodes, a flag read from "moreItems" saying
 * whether more nodes exist, and an order id.
 */
using Newtonsoft.Json;
using PhoneBook.Core.ErrorsHandling;

namespace PhoneBook.Core.BusinessLayer.Model.Documents.Organizer
{
    public class ExecutionTreeSummary
    {
        [JsonProperty("firstNode")]
        public ExecutionNode FirstNode { get; set; }

        [JsonProperty("moreItems")]
        public bool HasMoreItem { get; set; }

        [JsonProperty("lastNode")]
        public ExecutionNode LastNode { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }
    }
}
