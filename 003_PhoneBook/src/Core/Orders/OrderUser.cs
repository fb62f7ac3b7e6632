/*
 * A user of the order service, read from JSON, that adds names, post, group and a fired flag to a
 * server object and maps them onto IUser. Identifier is ServerId and OrgName is GroupName. Name
 * prefers Fio and falls back to ShortName only when Fio is null, so an empty Fio is kept. DeepCopy
 * builds a new OrderUser with Id, ServerId and every field declared here copied over; the strings
 * are immutable, so the copy shares nothing that can change.
 */
using Newtonsoft.Json;
using System.Data.Common;
using Utility;

namespace PhoneBook.Core.Orders
{
    public class OrderUser : ServerObject, IUser
    {
        [JsonProperty("fio")]
        public string Fio { get; set; }

        [JsonProperty("post")]
        public string Post { get; set; }

        [JsonProperty("dativeName")]
        public string DativeName { get; set; }

        [JsonProperty("dativePost")]
        public string DativePost { get; set; }

        [JsonProperty("groupId")]
        public string GroupId { get; set; }

        [JsonProperty("groupName")]
        public string GroupName { get; set; }

        [JsonProperty("fired")]
        public bool Fired { get; set; }

        [JsonProperty("shortName")]
        public string ShortName { get; set; }

        [JsonIgnore]
        public string Identifier => ServerId;

        [JsonIgnore]
        public string Name => Fio ?? ShortName;

        [JsonIgnore]
        public string OrgName => GroupName;

        public IUser DeepCopy()
        {
            return new OrderUser
            {
                Id = Id,
                ServerId = ServerId,
                Fio = Fio,
                Post = Post,
                DativeName = DativeName,
                GroupId = GroupId,
                DativePost = DativePost,
                GroupName = GroupName,
                Fired = Fired,
                ShortName = ShortName
            };
        }
    }
}
