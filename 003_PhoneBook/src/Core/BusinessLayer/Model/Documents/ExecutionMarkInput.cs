/*
 * Request body for an execution mark on a resolution, with an optional digital signature list and
 * the global validate-only flag. Equality looks only at IsInterim and Comment.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class ExecutionMarkInput: IDigitalSignList
    {
        [JsonProperty("isInterim")]
        public bool IsInterim { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("documentId")]
        public string DocumentId { get; set; }
        
        [JsonProperty("resolutionId")]
        public string ResolutionId { get; set; }
            
        [JsonProperty("digitalSignList")]
        public List<DigitalSignInput> DigitalSignList { get; set; }
        /// <summary>
        /// Json.NET calls this by name; a null list leaves digitalSignList out, while an empty list
        /// is still sent as an empty array.
        /// </summary>
        public bool ShouldSerializeDigitalSignList()
        {
            return DigitalSignList != null;
        }

        [JsonProperty("onlyValidate")]
        public bool OnlyValidate => DataManager.OnlyValidate;

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is ExecutionMarkInput executionMarkInput)
            {
                return EqualsTo(executionMarkInput);
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// DocumentId, ResolutionId and the signatures take no part; two marks with the same
        /// interim flag and comment are equal.
        /// </summary>
        private bool EqualsTo(ExecutionMarkInput executionMarkInput)
        {
            return IsInterim == executionMarkInput.IsInterim && Comment == executionMarkInput.Comment;
        }
    }
}
