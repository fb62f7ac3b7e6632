using System;
using SQLite;

namespace PhoneBook.Core.Private
{
    //пока не удаляем старую таблицу, чтобы сохранить данные
    [Table("subscriber_ud_old")]
    class SubscriberUserData
    {
        [Column("ud_subscriber_id"), Indexed]
        public string SubscriberId { get; set; }
        [Column("ud_last_called")]
        public DateTime LastCalled { get; set; }
    }
}
