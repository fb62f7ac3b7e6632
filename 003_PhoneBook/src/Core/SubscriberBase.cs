/*
 * Subscriber shapes built on the server object. The base holds the names, VIP type and order. The
 * subclasses add a department for query results, a phone list kept outside the table, and photo
 * download states from subscriber_ud.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;
using Utility;

namespace PhoneBook.Core
{
    public class SubscriberBase : ServerObject
    {
        [Column("short_name"), JsonProperty("short_name")]
        public string ShortName { get; set; }

        [Column("fio"), JsonProperty("fio")]
        public string Fio { get; set; }

        [Column("vip_type"), JsonProperty("vip_type")]
        public VipType VipType { get; set; }

        /// <summary>
        /// A null ordi becomes 0 through OrderConverter.
        /// </summary>
        [Column("ordi"), JsonProperty("ordi"), JsonConverter(typeof(OrderConverter), 0)]
        public int Order { get; set; }

        public override string ToString()
        {
            return $"[SubscriberBase: ShortName={ShortName}, Fio={Fio}, VipType={VipType}]";
        }
    }

    /// <summary>
    /// Has no table attribute, so department and department_server_id must come from the query that
    /// reads it.
    /// </summary>
    public class SubscriberBaseWithDepartment : SubscriberBase
    {
        [Column("department")]
        public string Department { get; set; }

        [Column("department_server_id")]
        public string DepartmentServerId { get; set; }
    }

    public class SubscriberWithPhones : Subscriber
    {
        public SubscriberWithPhones()
        {
            // Starts non-null, so phones can be added at once, and JSON without a phones key keeps
            // the empty list.
            PhoneList = new List<SubscriberPhone>();
        }

        /// <summary>
        /// Ignored by SQLite, because phones are stored as SubscriberPhone rows.
        /// </summary>
        [Ignore, JsonProperty("phones")]
        public List<SubscriberPhone> PhoneList { get; set; }
    }

    public class SubscriberBaseWithPhotoState : SubscriberWithPhones
    {
        /// <summary>
        /// Read from subscriber_ud columns, which the photo triggers in Creation write.
        /// </summary>
        [Column("ud_photo_loaded"), DefaultNumber(0)]
        public DownloadState PhotoLoaded { get; set; }

        [Column("ud_original_photo_loaded"), DefaultNumber(0)]
        public DownloadState OriginalPhotoLoaded { get; set; }
    }
}
