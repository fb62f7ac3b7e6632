/*
 * Read model for rows of the fts table from Creation. Its column names match that table's columns,
 * including the unindexed department_server_id.
 */
using SQLite;

namespace PhoneBook.Core
{
    public class SubscriberForSearch : SubscriberBase
    {
        [Column("phones")]
        public string Phones { get; set; }
        [Column("post")]
        public string Post { get; set; }
        [Column("email")]
        public string Email { get; set; }
        [Column("department")]
        public string Department { get; set; }
        [Column("org_unit_name")]
        public string OrgUnitName { get; set; }

        [Column("department_server_id")]
        public string DepartmentServerId { get; set; }
    }
}
