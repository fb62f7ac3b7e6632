/*
 * Organization unit row in organization_unit, read from server JSON, with its parent's server id,
 * name, order and group id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace PhoneBook.Core
{
    [Table("organization_unit")]
    public class OrganizationUnit : global::Utility.ServerObject
    {
        [Column("parent_id"), Indexed]
        [JsonProperty(PropertyName = "parent_id")]
        public string ParentServerId { get; set; }

        [Column("name")]
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// A null ordi becomes 0 through OrderConverter.
        /// </summary>
        [Column("ordi"), JsonProperty(PropertyName = "ordi"), JsonConverter(typeof(OrderConverter), 0)]
        public int Order { get; set; }

        [Column("group_id")]
        [JsonProperty("group_id")]
        public string GroupId { get; set; }

        /// <summary>
        /// Neither stored nor serialized, so it is null after loading until something assigns it.
        /// </summary>
        [Ignore, JsonIgnore]
        public List<SubscriberBase> Subscribers { get; set; }
    }
}
