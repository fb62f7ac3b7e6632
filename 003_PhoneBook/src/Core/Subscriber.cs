/*
 * Subscriber row in the subscriber table with post, address, email, cabinet number, both photo
 * URLs, and the owning department and organization server ids. Changing either photo URL in an
 * update fires the triggers from Creation on the matching loaded column of subscriber_ud.
 */
using Newtonsoft.Json;
using SQLite;

namespace PhoneBook.Core
{
    [Table("subscriber")]
    public class Subscriber : SubscriberBase
    {
        [JsonProperty("post"), Column("post")]
        public string Post { get; set; }

        [JsonProperty("address"), Column("address")]
        public string Address { get; set; }

        /// <summary>
        /// Without JsonProperty, Json.NET reads this from a key named Email, matched
        /// case-insensitively.
        /// </summary>
        [Column("email")]
        public string Email { get; set; }

        [JsonProperty("cabinet_num"), Column("cabinet_num")]
        public string CabinetNum { get; set; }

        [JsonProperty("original_photo_url"), Column("original_photo_url")]
        public string OriginalPhotoUrl { get; set; }

        [JsonProperty("photo_url"), Column("photo_url")]
        public string PhotoUrl { get; set; }

        /// <summary>
        /// Declared to cascade from department.server_id, and indexed for lookups by department.
        /// </summary>
        [JsonProperty("dep_id"), Column("department_server_id"), ForeignKey(typeof(Department), "server_id", ForeignKeyAttribute.OnDeleteAction.Cascade), Indexed]
        public string DepartmentServerId { get; set; }

        [JsonProperty("org_id"), Column("organization_server_id"), Indexed]
        public string OrganizationServerId { get; set; }
    }
}
