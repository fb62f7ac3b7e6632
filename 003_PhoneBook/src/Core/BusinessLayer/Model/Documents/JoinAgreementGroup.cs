/*
 * A group of users that can stand in for a single IUser: it has no short name, an empty
 * organization name and its server id as identifier. DeepCopy copies each member through
 * DocumentUser.DeepCopy.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class JoinAgreementGroup: IUser
    {
        [JsonProperty("id")]
        public string ServerId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("users")]
        public List<DocumentUser> Users { get; set; }

        [JsonIgnore]
        public string ShortName => null;

        [JsonIgnore]
        public string Identifier => ServerId;

        [JsonIgnore]
        public string OrgName => string.Empty;

        public IUser DeepCopy()
        {
            List<DocumentUser> copyUsers = new List<DocumentUser>();
            // Users must be non-null here, since the loop reads it without a check.
            foreach (DocumentUser user in Users)
            {
                copyUsers.Add(user.DeepCopy());
            }
            return new JoinAgreementGroup
            {
                ServerId = ServerId,
                Name = Name,
                Users = copyUsers
            };
        }
    }
}
