/*
 * Request shape for one executor, built by ResolutionTo.ToInput. ExecDate is sent as text in the
 * form yyyy-MM-dd HH:mm:ss, and optional members are dropped through ShouldSerialize methods.
 * Equality drives the executor comparison in ResolutionOrderInput.
 */
using Newtonsoft.Json;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class ResolutionToInput
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("execDate")]
        public string ExecDateStr => ExecDate?.ToString("yyyy-MM-dd HH:mm:ss");

        [JsonIgnore]
        public DateTime? ExecDate { get; set; }

        [JsonProperty("execFlag")]
        public int? ExecFlag { get; set; }

        [JsonProperty("isCentralizedControl")]
        public bool IsCentralizedControl { get; set; }

        /// <summary>
        /// A null ExecFlag is left out of the JSON rather than sent as null.
        /// </summary>
        public bool ShouldSerializeExecFlag()
        {
            return ExecFlag.HasValue;
        }

        [JsonProperty("isResp")]
        public bool IsResp { get; set; }

        [JsonProperty("isPlus")]
        public bool IsPlus { get; set; }

        [JsonProperty("action")]
        public ResolutionActionInput Action { get; set; }

        /// <summary>
        /// Gated on SupportsLinkedOrders, like the linked-order fields of ResolutionOrderInput.
        /// </summary>
        public bool ShouldSerializeAction()
        {
            return FeaturesList.Features.SupportsLinkedOrders;
        }

        [JsonProperty("recurrentControl")]
        public RecurrentControlInput RecurrentControl { get; set; }

        /// <summary>
        /// Sent only when the RecurrentControl feature is on and a value is present.
        /// </summary>
        public bool ShouldSerializeRecurrentControl()
        {
            return FeaturesList.Features.RecurrentControl && RecurrentControl != null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is ResolutionToInput resolutionToInput)
            {
                return EqualsTo(resolutionToInput);
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// IsPlus, IsCentralizedControl, Action and RecurrentControl take no part; ExecDate is
        /// compared as DateTime?, so two nulls are equal.
        /// </summary>
        private bool EqualsTo(ResolutionToInput resolutionToInput)
        {
            return resolutionToInput != null &&
                Id == resolutionToInput.Id &&
                UserId == resolutionToInput.UserId &&
                ExecDate == resolutionToInput.ExecDate &&
                ExecFlag == resolutionToInput.ExecFlag &&
                IsResp == resolutionToInput.IsResp;
        }
    }
}
