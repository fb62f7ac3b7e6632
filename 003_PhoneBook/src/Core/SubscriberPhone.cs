/*
 * Phone number row in subscriber_phone, tied to its subscriber by server id with cascade on
 * delete.
 */
using Newtonsoft.Json;
using SQLite;

namespace PhoneBook.Core
{
    [Table("subscriber_phone")]
    public class SubscriberPhone
    {
        /// <summary>
        /// Local auto-increment id, never sent in JSON.
        /// </summary>
        [JsonIgnore, Column("id"), PrimaryKey, AutoIncrement]
        public virtual int Id { get; set; }

        /// <summary>
        /// Kept out of JSON but not nullable, so the owner's server id must be set before the row
        /// is inserted.
        /// </summary>
        [JsonIgnore, Column("subscriber_server_id"), ForeignKey(typeof(Subscriber), "server_id", ForeignKeyAttribute.OnDeleteAction.Cascade), NotNull, Indexed]
        public string SubscriberServerId { get; set; }
        /**
         * @param type Tag.
         */
        [Column("type")]
        public string Type { get; set; }
        /**
         * @param Phone Number.
         */
        [Column("phone")]
        public string Phone { get; set; }
    }
}
