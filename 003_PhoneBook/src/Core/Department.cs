/*
 * Department row in the department table, read from server JSON. parent_id holds the parent's
 * server id as an indexed string.
 */
using Newtonsoft.Json;
using SQLite;

namespace PhoneBook.Core
{
    [Table("department")]
    public class Department : global::Utility.ServerObject
    {
        [Column("parent_id"), Indexed]
        [JsonProperty(PropertyName = "parent_id")]
        public string ParentServerId { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("group_id")]
        [JsonProperty(PropertyName = "group_id")]
        public string GroupId { get; set; }

        /// <summary>
        /// A null ordi in JSON becomes 0 through OrderConverter.
        /// </summary>
        [Column("ordi"), JsonProperty(PropertyName = "ordi"), JsonConverter(typeof(OrderConverter), 0)]
        public int Order { get; set; }
    }
}
