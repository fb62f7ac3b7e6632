/*
 * Holds one member of an editable list block as exchanged in JSON. Its integer 1/0 flags and
 * dd.MM.yyyy deadline string are wrapped by typed bool and DateTime? views. The permission and
 * feature lists from the same JSON drive the Can* and *Visible checks, and each check treats a
 * missing list as false. The member also serves as an IUser. It converts to a CsdrListMemberInput
 * for sending edits back and to a MemberModel for display. DeepCopy gives an instance with
 * independent lists, and Equals compares members by value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Model.Documents.MemberFeatures;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class CsdrListEditBlockMember : IUser
    {
        /// <summary>
        /// Day, month and four-digit year separated by dots, with leading zeros. DeadlineDate uses
        /// it both to parse and to write Deadline, so the two keep the same shape.
        /// </summary>
        private const string DateFormat = "dd.MM.yyyy";

        [JsonProperty("id")]
        public string ServerId { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("groupId")]
        public string GroupId { get; set; }
        [JsonProperty("permissions")]
        public List<CsdrListBlockMemberPermissionEnum> Permissions { get; set; }
        [JsonProperty("features")]
        public List<CsdrListBlockMemberFeaturesEnum> Features { get; set; }
        [JsonProperty("deadline")]
        public string Deadline { get; set; }
        /// <summary>
        /// This value is not read from or written to JSON. Other code sets it, and it is only
        /// passed on through ToCsdrListMemberInput.
        /// </summary>
        [JsonIgnore]
        public bool? IsCompactPresentation { get; set; }

        /// <summary>
        /// Any value other than 1 reads as false through IsAssign; writing IsAssign stores only 1
        /// or 0. IsAssignEds and IsInternal follow the same rule.
        /// </summary>
        [JsonProperty("isAssign")]
        public int IsAssignInt { get; set; }
        [JsonIgnore]
        public bool IsAssign
        {
            get { return IsAssignInt == 1; }
            set { IsAssignInt = value ? 1 : 0; }
        }

        [JsonProperty("isAssignEds")]
        public int IsAssignEdsInt { get; set; }
        [JsonIgnore]
        public bool IsAssignEds
        {
            get { return IsAssignEdsInt == 1; }
            set { IsAssignEdsInt = value ? 1 : 0; }
        }

        [JsonProperty("isInternal")]
        public int IsInternalInt { get; set; }
        [JsonIgnore]
        public bool IsInternal
        {
            get { return IsInternalInt == 1; }
            set { IsInternalInt = value ? 1 : 0; }
        }

        [JsonProperty("trusteeForUserId")]
        public string TrusteeForUserId { get; set; }

        [JsonIgnore]
        public DateTime? DeadlineDate
        {
            // Returns null when Deadline is null, empty or not exactly in the DateFormat shape,
            // for example a day written without its leading zero.
            get
            {
                if (DateTime.TryParseExact(Deadline, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                    return date;
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    Deadline = value.Value.ToString(DateFormat);
                    return;
                }
                // A cleared deadline is stored as an empty string rather than null. The getter
                // reads both as no date.
                Deadline = string.Empty;
            }
        }

        /// <summary>
        /// A null Permissions list, as FromIUser leaves it, makes this check and every other Can*
        /// check false.
        /// </summary>
        [JsonIgnore]
        public bool CanAssignEds => Permissions?.Contains(CsdrListBlockMemberPermissionEnum.AssignEds) ?? false;
        [JsonIgnore]
        public bool CanChangeUser => Permissions?.Contains(CsdrListBlockMemberPermissionEnum.ChangeUser) ?? false;
        [JsonIgnore]
        public bool CanEdit => Permissions?.Contains(CsdrListBlockMemberPermissionEnum.Edit) ?? false;
        [JsonIgnore]
        public bool CanMove => Permissions?.Contains(CsdrListBlockMemberPermissionEnum.Move) ?? false;
        [JsonIgnore]
        public bool CanDelete => Permissions?.Contains(CsdrListBlockMemberPermissionEnum.Delete) ?? false;

        /// <summary>
        /// Features follows the same rule: a null list means nothing is visible.
        /// </summary>
        [JsonIgnore]
        public bool IsInternalCsdrVisible => Features?.Contains(CsdrListBlockMemberFeaturesEnum.IsInternalCsdrVisible) ?? false;
        [JsonIgnore]
        public bool IsCompactVisible => Features?.Contains(CsdrListBlockMemberFeaturesEnum.IsCompactVisible) ?? false;
        [JsonIgnore]
        public bool IsEdsVisible => Features?.Contains(CsdrListBlockMemberFeaturesEnum.IsEdsVisible) ?? false;

        /// <summary>
        /// In the IUser view, the server id is the identifier and the name doubles as the short
        /// name. No organization name is available here.
        /// </summary>
        [JsonIgnore]
        public string Identifier => ServerId;
        [JsonIgnore]
        public string ShortName => Name;
        [JsonIgnore]
        public string OrgName => null;

        IUser IUser.DeepCopy()
        {
            return DeepCopy();
        }

        /// <summary>
        /// Builds fresh lists, so adding or removing entries on the copy leaves this instance
        /// untouched. A null list on this side becomes an empty list on the copy. Strings and enum
        /// values are carried over as they are.
        /// </summary>
        public CsdrListEditBlockMember DeepCopy()
        {
            List<CsdrListBlockMemberPermissionEnum> permissions = new List<CsdrListBlockMemberPermissionEnum>();
            if (Permissions != null)
                foreach (CsdrListBlockMemberPermissionEnum permission in Permissions)
                    permissions.Add(permission);

            List<CsdrListBlockMemberFeaturesEnum> features = new List<CsdrListBlockMemberFeaturesEnum>();
            if (Features != null)
                foreach (CsdrListBlockMemberFeaturesEnum feature in Features)
                    features.Add(feature);

            return new CsdrListEditBlockMember
            {
                ServerId = ServerId,
                Name = Name,
                GroupId = GroupId,
                Deadline = Deadline,
                IsAssignInt = IsAssignInt,
                IsAssignEdsInt = IsAssignEdsInt,
                IsInternalInt = IsInternalInt,
                TrusteeForUserId = TrusteeForUserId,
                Permissions = permissions,
                Features = features
            };
        }

        /// <summary>
        /// Carries only the fields sent back for an edit. Name, GroupId, Permissions and Features
        /// are dropped, and the nullable IsCompactPresentation passes through unchanged, null
        /// included.
        /// </summary>
        public CsdrListMemberInput ToCsdrListMemberInput()
        {
            return new CsdrListMemberInput
            {
                ServerId = ServerId,
                IsCompactPresentation = IsCompactPresentation,
                IsAssignInt = IsAssignInt,
                IsAssignEds = IsAssignEds,
                IsInternalInt = IsInternalInt,
                Deadline = Deadline,
                TrusteeForUserId = TrusteeForUserId
            };
        }

        /// <summary>
        /// Starts a member from any IUser with only its identifier and short name. GroupId is
        /// filled only when the user is a DocumentUser with an organization. Permissions and
        /// Features stay null, so every Can* and *Visible check on the result is false until they
        /// are set.
        /// </summary>
        public static CsdrListEditBlockMember FromIUser(IUser user)
        {
            CsdrListEditBlockMember input = new CsdrListEditBlockMember
            {
                ServerId = user.Identifier,
                Name = user.ShortName
            };

            if (user is DocumentUser documentUser)
            {
                input.GroupId = documentUser.Organization?.Id;
            }

            return input;
        }

        /// <summary>
        /// The model keeps a reference to this instance as its User, not a copy. The Move and
        /// Delete permissions become CanDrag and SwipeToDelete.
        /// </summary>
        public MemberModel ToMemberModel()
        {
            return new MemberModel
            {
                User = this,
                DeadlineDate = DeadlineDate,
                IsAssign = IsAssign,
                IsAssignEds = IsAssignEds,
                CanDrag = CanMove,
                SwipeToDelete = CanDelete,
            };
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// An object of any other type falls back to the inherited comparison.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return obj is CsdrListEditBlockMember ? EqualsTo((CsdrListEditBlockMember)obj) : base.Equals(obj);
        }

        /// <summary>
        /// Compares the id, name, deadline string, the three integer flags, the trustee and both
        /// lists. GroupId and IsCompactPresentation take no part, so two members that differ only
        /// there count as equal.
        /// </summary>
        private bool EqualsTo(CsdrListEditBlockMember csdrListEditBlockMember)
        {
            // Both lists must be non-null on both sides and equal in order. A member whose
            // Permissions or Features is null never equals anything, itself included.
            return ServerId == csdrListEditBlockMember.ServerId
                && Name == csdrListEditBlockMember.Name
                && Deadline == csdrListEditBlockMember.Deadline
                && IsAssignInt == csdrListEditBlockMember.IsAssignInt
                && IsAssignEdsInt == csdrListEditBlockMember.IsAssignEdsInt
                && IsInternalInt == csdrListEditBlockMember.IsInternalInt
                && TrusteeForUserId == csdrListEditBlockMember.TrusteeForUserId
                && (Permissions != null && csdrListEditBlockMember.Permissions != null && Permissions.SequenceEqual(csdrListEditBlockMember.Permissions))
                && (Features != null && csdrListEditBlockMember.Features != null && Features.SequenceEqual(csdrListEditBlockMember.Features));
        }

    }
}
