/*
 * Holds an approval list in the shape sent when it is saved, written by Newtonsoft.Json under the
 * JsonProperty names. A CsdrListInput carries the document id, route and blocks. Each
 * CsdrListBlockInput carries a block's name, type and members.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    /// <summary>
    /// An approval list of a document as it is saved: the CsdrListEdit's route, blocks, comments and
    /// urgency.
    /// </summary>
    public class CsdrListInput
    {
        [JsonProperty("documentId")]
        public string DocumentId { get; set; }

        [JsonProperty("routeId")]
        public string RouteId { get; set; }

        /// <summary>
        /// Blocks are written in the list's order, so reordering this list reorders the saved
        /// approval sequence.
        /// </summary>
        [JsonProperty("blocks")]
        public List<CsdrListBlockInput> Blocks { get; set; }

        [JsonProperty("comments")]
        public string Comments { get; set; }

        [JsonProperty("urgency")]
        public CsdrListUrgencyEnum Urgency { get; set; }

        [JsonProperty("forwardRestricted")]
        public bool ForwardRestricted { get; set; }
    }

    public class CsdrListBlockInput
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The "cType" key is the same one CsdrListEditBlock uses, so a block's type carries over
        /// unchanged.
        /// </summary>
        [JsonProperty("cType")]
        public CsdrGroupTypeEnum Type { get; set; }

        [JsonProperty("users")]
        public List<CsdrListMemberInput> Users { get; set; }
    }
}
