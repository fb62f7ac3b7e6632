/*
 * Request body that pairs a document id with the members whose compact-presentation setting is
 * sent, one CsdrCompactPresentationMemberInput each.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class CsdrCompactPresentationInput
    {
        [JsonProperty("documentId")]
        public string DocumentId { get; set; }

        [JsonProperty("members")]
        public List<CsdrCompactPresentationMemberInput> Members { get; set; }
    }
}
