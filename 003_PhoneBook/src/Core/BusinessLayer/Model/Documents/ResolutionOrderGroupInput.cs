/*
 * Request shape for an order group: its server id, its number and the ResolutionOrderInput orders
 * it contains.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class ResolutionOrderGroupInput
    {
        [JsonProperty("id")]
        public string ServerId { get; set; }
        
        [JsonProperty("number")]
        public string Number { get; set; }
        
        [JsonProperty("orders")]
        public List<ResolutionOrderInput> Orders { get; set; }
    }
}
