/*
 * Query result shape that adds the last call time, which is null when the row has none.
 */
using System;
using SQLite;

namespace PhoneBook.Core
{
    public class SubscriberBaseWithLastCalled : SubscriberBaseWithDepartment
    {
        [Column("ud_last_called")]
        public DateTime? LastCalled { get; set; }
    }
}
