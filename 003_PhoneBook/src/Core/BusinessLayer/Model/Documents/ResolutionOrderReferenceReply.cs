using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    /// <summary>
    /// One page of the orders that an order can refer to; HasMore tells whether a next page exists.
    /// </summary>
    public class ResolutionOrderReferenceReply
    {
        [JsonProperty("list")]
        public List<ResolutionOrderReference> List { get; set; }

        [JsonProperty("hasMore")]
        public bool HasMore { get; set; }
    }
}
