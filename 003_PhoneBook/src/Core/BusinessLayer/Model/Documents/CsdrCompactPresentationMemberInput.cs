/*
 * Carries one member's server id and compact-presentation choice; in JSON the choice travels as
 * integer 1 or 0, and code uses it as a bool.
 */
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class CsdrCompactPresentationMemberInput
    {
        [JsonProperty("id")]
        public string ServerId { get; set; }
        /// <summary>
        /// Json.NET reads and writes this private property because of the attribute. Any received
        /// value other than 1 reads as false.
        /// </summary>
        [JsonProperty("isCompactPresentation")]
        private int IsCompactPresentationInt { get; set; }
        [JsonIgnore]
        public bool IsCompactPresentation
        {
            get { return IsCompactPresentationInt == 1; }
            set { IsCompactPresentationInt = value ? 1 : 0; }
        }
    }
}
