/*
 * Maps one row of the subscriber_ud SQLite table: the photo and original-photo download states and
 * the last-call time for one subscriber, linked by a foreign key so that deleting the subscriber
 * cascades to this row.
 */
namespace PhoneBook.Core.Private {
    [SQLite.Table("subscriber_ud")]
    public class SubscriberUserData: object {
        [SQLite.Column("ud_id")]
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        [SQLite.Column("ud_subscriber_id")]
        [SQLite.ForeignKey(typeof(PhoneBook.Core.Subscriber), "id", SQLite.ForeignKeyAttribute.OnDeleteAction.Cascade)]
        [SQLite.NotNull]
        [SQLite.Indexed]
        public int SubscriberId { get; set; }
        [SQLite.Column("ud_photo_loaded")]
        [SQLite.DefaultNumber(0)]
        public global::Utility.DownloadState PhotoLoaded { get; set; }
        [SQLite.Column("ud_original_photo_loaded")]
        [SQLite.DefaultNumber(0)]
        public global::Utility.DownloadState OriginalPhotoLoaded { get; set; }
        [SQLite.Column("ud_last_called")]
        public System.Nullable<System.DateTime> LastCalled { get; set; }
        public SubscriberUserData() : base() {
        }
    }
}
