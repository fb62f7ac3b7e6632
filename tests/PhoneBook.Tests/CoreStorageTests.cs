using PhoneBook.Core;
using SQLite;
using Xunit;

namespace PhoneBook.Tests;

public class CoreStorageTests
{
    [Fact]
    public void CreatedSchemaKeepsDefaultsAndForeignKeys()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        using (var connection = new SQLiteConnection(path))
        {
            connection.Execute("PRAGMA foreign_keys = ON");
            new Creation().Create(connection);

            // The trigger inserts only ud_subscriber_id; the photo states come from the DEFAULTs.
            connection.Insert(new Department { ServerId = "d1" });
            connection.Insert(new Subscriber { ServerId = "s1", DepartmentServerId = "d1" });
            Assert.Equal(1, connection.ExecuteScalar<int>("SELECT count(*) FROM subscriber_ud WHERE ud_photo_loaded = 0 AND ud_original_photo_loaded = 0"));

            connection.Insert(new SubscriberPhone { SubscriberServerId = "s1", Phone = "101" });
            Assert.Throws<SQLiteException>(() => connection.Insert(new SubscriberPhone { SubscriberServerId = "none", Phone = "102" }));
        }
        File.Delete(path);
    }
}
