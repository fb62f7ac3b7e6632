using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    /// <summary>
    /// An approval list being made for a new document: its route, its blocks of members in order,
    /// the comments and urgency, and what the user may change in it.
    /// </summary>
    public class CsdrListEdit
    {
        [JsonProperty("routeName")]
        public string RouteName { get; set; }

        [JsonProperty("routeId")]
        public string RouteId { get; set; }

        [JsonProperty("routeIsAssign")]
        public int RouteIsAssign { get; set; }

        [JsonProperty("routeIsAssignEds")]
        public int RouteIsAssignEds { get; set; }

        [JsonProperty("permissions")]
        public List<CsdrListPermissionEnum> Permissions { get; set; }

        [JsonProperty("blocks")]
        public List<CsdrListEditBlock> Blocks { get; set; }

        [JsonProperty("comments")]
        public string Comments { get; set; }

        [JsonProperty("urgency")]
        public CsdrListUrgencyEnum Urgency { get; set; }

        /// <summary>
        /// The permissions a new block gets.
        /// </summary>
        [JsonProperty("blockTemplate")]
        public CsdrListEditBlock BlockTemplate { get; set; }

        /// <summary>
        /// The permissions and features a new member gets.
        /// </summary>
        [JsonProperty("userTemplate")]
        public CsdrListEditBlockMember UserTemplate { get; set; }

        [JsonProperty("forwardRestricted")]
        public bool ForwardRestricted { get; set; }

        [JsonIgnore]
        public bool CanAddNewBlock => Permissions?.Contains(CsdrListPermissionEnum.Add) ?? false;
    }

    /// <summary>
    /// A block of an approval list: its members approve one after another or all at once (Type).
    /// </summary>
    public class CsdrListEditBlock
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("cType")]
        public CsdrGroupTypeEnum Type { get; set; }

        [JsonProperty("isAuthor")]
        public bool IsAuthor { get; set; }

        [JsonProperty("isTrustee")]
        public bool IsTrustee { get; set; }

        [JsonProperty("permissions")]
        public List<CsdrListBlockPermissionEnum> Permissions { get; set; }

        [JsonProperty("users")]
        public List<CsdrListEditBlockMember> Users { get; set; } = new List<CsdrListEditBlockMember>();

        [JsonIgnore]
        public bool CanAddUsers => Permissions?.Contains(CsdrListBlockPermissionEnum.Add) ?? false;

        [JsonIgnore]
        public bool CanChangeBlockType => Permissions?.Contains(CsdrListBlockPermissionEnum.Type) ?? false;
    }
}
