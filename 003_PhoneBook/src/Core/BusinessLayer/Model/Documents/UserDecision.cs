/*
 * Request bodies for a user's decision on a document. UserDecision carries the action, comment,
 * optional forwarding group, sign algorithm and signatures, while NewCsdrGroup and NewCsdrMember
 * describe the forwarding group and its members. Each type compares by value over a subset of its
 * fields, and equality nests from decision to group to member.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class UserDecision : IDigitalSignList
    {
        /// <summary>
        /// DocumentId, MemberId, Action and Comment have no JsonProperty, so their JSON names
        /// follow the serializer settings in use.
        /// </summary>
        public string DocumentId { get; set; }

        public string MemberId { get; set; }

        public DocumentAction Action { get; set; }

        public string Comment { get; set; }

        public NewCsdrGroup ForwardGroup { get; set; }
        /// <summary>
        /// A null ForwardGroup, SignAlgorithm or DigitalSignList is left out of the JSON instead of
        /// being sent as null.
        /// </summary>
        public bool ShouldSerializeForwardGroup()
        {
            return ForwardGroup != null;
        }

        [JsonProperty("signAlgorithm")]
        public string SignAlgorithm { get; set; }
        public bool ShouldSerializeSignAlgorithm()
        {
            return SignAlgorithm != null;
        }

        [JsonProperty("digitalSignList")]
        public List<DigitalSignInput> DigitalSignList { get; set; }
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
            if (obj is UserDecision userDecision)
            {
                return EqualsTo(userDecision);
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Equal when the comments match and either both forward groups are null or they are equal
        /// by NewCsdrGroup.Equals; document, member, action and signatures are ignored.
        /// </summary>
        private bool EqualsTo(UserDecision userDecision)
        {
            return Comment == userDecision.Comment &&
                   (ForwardGroup == null && userDecision.ForwardGroup == null || ForwardGroup != null && ForwardGroup.Equals(userDecision.ForwardGroup));
        }
    }

    public class NewCsdrGroup
    {
        public CsdrGroupType Type { get; set; }
        public List<NewCsdrMember> Members { get; set; }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is NewCsdrGroup csdrGroup)
            {
                return EqualsTo(csdrGroup);
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Members must be non-null on both sides and are compared in order, so the same members in
        /// another order are not equal.
        /// </summary>
        private bool EqualsTo(NewCsdrGroup csdrGroup)
        {
            return Type == csdrGroup.Type &&
                   Members.SequenceEqual(csdrGroup.Members);
        }
    }

    public class NewCsdrMember
    {
        public string Id { get; set; }
        public CsdrMemberTypeEnum Type { get; set; }
        public int? DeadlineDay { get; set; }
        public string DeadlineDate { get; set; }
        [JsonIgnore]
        public string MemberName { get; set; }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is NewCsdrMember csdrMember)
            {
                return EqualsTo(csdrMember);
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// MemberName takes part even though it is never serialized, so two members that send the
        /// same JSON can still differ.
        /// </summary>
        private bool EqualsTo(NewCsdrMember csdrMember)
        {
            return csdrMember is not null &&
                   Id == csdrMember.Id &&
                   Type == csdrMember.Type &&
                   DeadlineDay == csdrMember.DeadlineDay &&
                   DeadlineDate == csdrMember.DeadlineDate &&
                   this.MemberName == csdrMember.MemberName;
        }
    }
}
