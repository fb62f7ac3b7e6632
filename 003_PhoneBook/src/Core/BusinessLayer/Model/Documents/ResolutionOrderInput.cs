/*
 * Request shape for one resolution order. Fields that depend on server capabilities are written
 * only when the matching flag in FeaturesList.Features is on, and the flag is checked at each
 * serialization. Equality compares id, number and executors.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class ResolutionOrderInput
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("curatorId")]
        public string CuratorId { get; set; }

        /// <summary>
        /// curatorId, referenceId and addition are all gated on SupportsLinkedOrders; when it is
        /// off they are absent from the JSON rather than sent as null.
        /// </summary>
        public bool ShouldSerializeCuratorId()
        {
            return FeaturesList.Features.SupportsLinkedOrders;
        }

        [JsonProperty("referenceId")]
        public string ReferenceId { get; set; }

        public bool ShouldSerializeReferenceId()
        {
            return FeaturesList.Features.SupportsLinkedOrders;
        }

        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("isPrivate")]
        public bool IsPrivate { get; set; }

        /// <summary>
        /// isPrivate is gated on the PrivateComment feature instead.
        /// </summary>
        public bool ShouldSerializeIsPrivate()
        {
            return FeaturesList.Features.PrivateComment;
        }

        [JsonProperty("addition")]
        public bool Addition { get; set; }

        public bool ShouldSerializeAddition()
        {
            return FeaturesList.Features.SupportsLinkedOrders;
        }

        [JsonProperty("executors")]
        public List<ResolutionToInput> Executors { get; set; }

        [JsonProperty("ogQuestionId")]
        public string OgQuestionServerId { get; set; }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is ResolutionOrderInput resolutionOrderInput)
            {
                return EqualsTo(resolutionOrderInput);
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Text, privacy, curator, reference, addition and question are ignored; Executors must be
        /// non-null on both sides and are compared in order with ResolutionToInput.Equals.
        /// </summary>
        private bool EqualsTo(ResolutionOrderInput resolutionOrderInput)
        {
            return resolutionOrderInput != null &&
                Id == resolutionOrderInput.Id && 
                Number == resolutionOrderInput.Number && 
                Executors.SequenceEqual(resolutionOrderInput.Executors);
        }
    }
}
