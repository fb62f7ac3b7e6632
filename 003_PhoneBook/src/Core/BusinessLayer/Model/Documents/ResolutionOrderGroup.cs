using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    /// <summary>
    /// A numbered group of orders. Orders and IsGroupFieldsVisible exist only on the client and are
    /// not serialized.
    /// </summary>
    public class ResolutionOrderGroup
    {
        [JsonProperty("id")]
        public string ServerId { get; set; }

        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonIgnore]
        public List<ResolutionOrder> Orders { get; set; } = new List<ResolutionOrder>();

        [JsonIgnore]
        public bool IsGroupFieldsVisible { get; set; }

        /// <summary>
        /// The copy starts with the initializer's empty list, so a null Orders on the source turns
        /// into an empty list on the copy.
        /// </summary>
        public ResolutionOrderGroup DeepCopy()
        {
            ResolutionOrderGroup copy = new ResolutionOrderGroup
            {
                ServerId = ServerId,
                Number = Number,
                IsGroupFieldsVisible = IsGroupFieldsVisible
            };
            if (Orders != null)
            {
                foreach (ResolutionOrder resolutionOrder in Orders)
                {
                    copy.Orders.Add(resolutionOrder.DeepCopy());
                }
            }
            return copy;
        }
    }
}
