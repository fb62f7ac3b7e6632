/*
 * Request body describing a resolution with its orders, optional order groups, signatures and
 * nested child resolutions, forming a tree through Children. Optional lists are dropped from the
 * JSON by the ShouldSerialize convention of Json.NET, and equality compares author, type and
 * orders.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class ResolutionInput: IDigitalSignList
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("parentId")]
        public string ParentId { get; set; }

        [JsonProperty("documentId")]
        public string DocumentId { get; set; }
        
        [JsonProperty("type")]
        public ResolutionType Type { get; set; }

        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("authorId")]
        public string AuthorId { get; set; }

        [JsonProperty("behalfId")]
        public string BehalfId { get; set; }

        [JsonProperty("orders")]
        public List<ResolutionOrderInput> Orders { get; set; }

        [JsonProperty("orderGroups")]
        public List<ResolutionOrderGroupInput> OrderGroups { get; set; }
        /// <summary>
        /// Both a null and an empty OrderGroups leave orderGroups out of the JSON.
        /// </summary>
        public bool ShouldSerializeOrderGroups()
        {
            return OrderGroups != null && OrderGroups.Any();
        }

        [JsonProperty("digitalSignList")]
        public List<DigitalSignInput> DigitalSignList { get; set; }
        public bool ShouldSerializeDigitalSignList()
        {
            return DigitalSignList != null;
        }

        [JsonProperty("onlyValidate")]
        public bool OnlyValidate => DataManager.OnlyValidate;

        [JsonProperty("children")]
        public List<ResolutionInput> Children { get; set; }
        /// <summary>
        /// Only null is dropped; an empty Children list is sent as an empty array.
        /// </summary>
        public bool ShouldSerializeChildren()
        {
            return Children != null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is ResolutionInput resolutionInput)
            {
                return EqualsTo(resolutionInput);
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Orders must be non-null on both sides; SequenceEqual compares them pairwise and in order
        /// with ResolutionOrderInput.Equals. Id, ParentId, Number, groups and children take no
        /// part.
        /// </summary>
        private bool EqualsTo(ResolutionInput resolutionInput)
        {
            return AuthorId == resolutionInput.AuthorId &&
                Type == resolutionInput.Type &&
                Orders.SequenceEqual(resolutionInput.Orders);
        }
    }
}
