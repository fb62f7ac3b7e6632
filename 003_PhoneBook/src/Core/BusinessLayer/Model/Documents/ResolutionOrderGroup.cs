/*
 * A numbered group of resolution orders. Orders is kept only locally through JsonIgnore and starts
 * as an empty list. DeepCopy copies the group and its orders while keeping the links from orders
 * back to the group consistent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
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
        /// Non-null only while DeepCopy of this group is copying its orders.
        /// </summary>
        private ResolutionOrderGroup _copyInProgress;

        public ResolutionOrderGroup DeepCopy()
        {
            // Reached when an order of this group copies its Group during the loop below. For
            // group G with orders O1 and O2 whose Group is G, G.DeepCopy builds G2, and
            // O1.DeepCopy then gets G2 back instead of starting another copy, so both copied
            // orders point to G2.
            if (_copyInProgress != null)
            {
                return _copyInProgress;
            }
            ResolutionOrderGroup copy = new ResolutionOrderGroup
            {
                ServerId = ServerId,
                Number = Number,
                IsGroupFieldsVisible = IsGroupFieldsVisible
            };
            if (Orders != null)
            {
                _copyInProgress = copy;
                try
                {
                    foreach (ResolutionOrder resolutionOrder in Orders)
                    {
                        copy.Orders.Add(resolutionOrder.DeepCopy());
                    }
                }
                finally
                {
                    // Cleared even when an order copy throws, so a later DeepCopy starts fresh.
                    _copyInProgress = null;
                }
            }
            return copy;
        }
    }
}
