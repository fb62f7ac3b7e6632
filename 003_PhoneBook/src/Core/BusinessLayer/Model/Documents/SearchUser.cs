/*
 * Reply to a user search: a list of items plus a hasMore flag. Each item holds a user or a join
 * agreement group, and Users exposes both as IUser.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class SearchUser : IUserSearchReply
    {
        [JsonProperty("list")]
        public List<SearchUserListItem> List { get; set; }
        
        [JsonProperty("hasMore")]
        public bool More { get; set; }

        /// <summary>
        /// Takes the user when present and the group otherwise; an item with neither yields a null
        /// entry.
        /// </summary>
        public List<IUser> Users => List.Select(x=> (IUser)x.User ?? x.JoinAgreementGroup).ToList();
    }

    public class SearchUserListItem
    {
        [JsonProperty("user")]
        public DocumentUser User { get; set; }
        
        [JsonProperty("joinAgreementGroup")]
        public JoinAgreementGroup JoinAgreementGroup { get; set; }

        [JsonProperty("disabled")]
        public bool Disabled
        {
            get => User?.Disabled ?? false;
            set
            {
                if (User != null)
                {
                    User.Disabled = value;
                }
            }
        }
    }
}
