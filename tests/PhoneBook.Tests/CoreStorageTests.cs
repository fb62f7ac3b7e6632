/*
 * Exercises the SQLite storage layer end to end, each test on its own temporary database file
 * named by a fresh GUID. The schema test runs Creation directly on a raw connection. The other
 * storage tests go through DatabaseStorage, opening it with OpenDB and closing it with CloseDB
 * before deleting the file. The synchronization tests point the code at a local HTTP server that
 * answers per request path, and one of them drives the DataManager singleton through QR sign-in,
 * sync and storage clearing. The last test checks DataRemover's data-version comparison.
 */
using PhoneBook.Core;
using PhoneBook.Core.Private;
using SQLite;
using Utility;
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
            // One subscriber inserted gives exactly one subscriber_ud row, with both photo flags
            // at 0.
            Assert.Equal(1, connection.ExecuteScalar<int>("SELECT count(*) FROM subscriber_ud WHERE ud_photo_loaded = 0 AND ud_original_photo_loaded = 0"));

            connection.Insert(new SubscriberPhone { SubscriberServerId = "s1", Phone = "101" });
            // Subscriber id none has no row, so the foreign key makes SQLite reject the phone
            // insert with SQLiteException.
            Assert.Throws<SQLiteException>(() => connection.Insert(new SubscriberPhone { SubscriberServerId = "none", Phone = "102" }));
        }
        // The file is deleted only after the using block has disposed the connection.
        File.Delete(path);
    }

    [Fact]
    public void StorageReadsBackUpsertsAndCascadesDepartmentDeletion()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        var storage = new DatabaseStorage(path);
        storage.OpenDB();
        var removedPhotos = new List<string>();
        // Collects the server ids that the storage reports through NeedRemovePhoto, for checking
        // after the department deletion.
        storage.NeedRemovePhoto += (s, serverId) => removedPhotos.Add(serverId);

        storage.UpsertDepartments(new List<Department> { new Department { ServerId = "d1", Name = "Отдел кадров" } });
        var subscriber = new SubscriberWithPhones { ServerId = "s1", Fio = "Иванов Иван", DepartmentServerId = "d1" };
        subscriber.PhoneList.Add(new SubscriberPhone { Phone = "101" });
        storage.UpsertSubscribersWithPhones(new List<SubscriberWithPhones> { subscriber });
        // A second upsert of the same server id changes the row, keeping one subscriber and its phones.
        subscriber.Fio = "Иванов И. И.";
        storage.UpsertSubscribersWithPhones(new List<SubscriberWithPhones> { subscriber });

        var read = storage.GetSubscriberBaseWithPhotoState("s1");
        Assert.Equal("Иванов И. И.", read.Fio);
        Assert.Equal("101", Assert.Single(read.PhoneList).Phone);
        Assert.Equal("Отдел кадров", storage.GetDepartment("d1").Name);
        Assert.Single(storage.GetSubscriberBaseListByDepartmentServerId("d1"));

        // Deleting d1 must also remove its subscriber s1 and report s1's photo for removal exactly
        // once, so removedPhotos equals just s1.
        storage.DeleteDepartments(new List<string> { "d1" });
        Assert.Null(storage.GetSubscriber("s1"));
        Assert.Equal(new[] { "s1" }, removedPhotos);
        storage.CloseDB();
        File.Delete(path);
    }

    [Fact]
    public async Task PhoneBookSynchronizationWritesWhatStorageReadsBack()
    {
        // The handler maps each request path to a status and a JSON body, and any other path gets
        // 404. Departments return one department with sync key k1; subscribers return one
        // subscriber of d1 with one phone and more false.
        var (listener, prefix) = LocalServer.Start((request, body) => request.Url.AbsolutePath switch
        {
            "/api/departments" => (200, "{\"flush\":0,\"sync_key\":\"k1\",\"deleted_ids\":[],\"departments\":[{\"id\":\"d1\",\"name\":\"Бухгалтерия\"}]}"),
            "/api/subscribers" => (200, "{\"more\":false,\"sync_key\":\"k1\",\"deleted_ids\":[],\"subscribers\":[{\"id\":\"s1\",\"fio\":\"Петров Пётр\",\"dep_id\":\"d1\",\"phones\":[{\"phone\":\"202\"}]}]}"),
            _ => (404, "")
        });
        // The discard variable keeps the listener until the method ends and then disposes it.
        using var _ = listener;
        // Sets a global factory, so each client that HttpHelper makes from here on is an
        // HttpClientCurlTLS built with true.
        HttpHelper.CreateCurlHttpClientFunc = () => new HttpClientCurlTLS(true);
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        var storage = new DatabaseStorage(path);
        storage.OpenDB();
        var synchronization = new Synchronization(storage, prefix, "api");

        // Departments are fetched first with a null key; the sync key they return is passed on to
        // the subscriber request.
        string key = await synchronization.UpdateDepartmentsAsync(null, true);
        await synchronization.UpdateSubscribersAsync(null, key, true);

        Assert.Equal("k1", key);
        Assert.Equal("Бухгалтерия", storage.GetDepartment("d1").Name);
        var subscriber = storage.GetSubscriberBaseWithPhotoState("s1");
        Assert.Equal("Петров Пётр", subscriber.Fio);
        Assert.Equal("202", Assert.Single(subscriber.PhoneList).Phone);
        storage.CloseDB();
        File.Delete(path);
    }

    [Fact]
    public async Task DataManagerOpensItsCoreAndReadsBackWhatSynchronizationWrites()
    {
        // Answers each endpoint the data manager's sync may call. The profile is user s1, while
        // the subscriber list holds a different user, s2.
        var (listener, prefix) = LocalServer.Start((request, body) => request.Url.AbsolutePath switch
        {
            "/api/user_profile" => (200, "{\"id\":\"s1\",\"fio\":\"Петров Пётр\",\"dep_id\":\"d1\",\"phones\":[]}"),
            "/api/phonetypes" => (200, "[]"),
            "/api/departments" => (200, "{\"flush\":0,\"sync_key\":\"k1\",\"deleted_ids\":[],\"departments\":[{\"id\":\"d1\",\"name\":\"Бухгалтерия\"}]}"),
            "/api/orgs" => (200, "{\"more\":false,\"sync_key\":\"k1\",\"deleted_ids\":[],\"units\":[]}"),
            "/api/subscribers" => (200, "{\"more\":false,\"sync_key\":\"k1\",\"deleted_ids\":[],\"subscribers\":[{\"id\":\"s2\",\"fio\":\"Сидоров Сидор\",\"dep_id\":\"d1\",\"phones\":[{\"phone\":\"303\"}]}]}"),
            _ => (404, "")
        });
        using var _ = listener;
        HttpHelper.CreateCurlHttpClientFunc = () => new HttpClientCurlTLS(true);
        // Installs a MainThreadContext as the current synchronization context before the singleton
        // is first used.
        SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
        var dataManager = DataManager.Instance;
        // The QR sign-in reply is how the app learns its modules' addresses.
        dataManager.StoreAndApplyQrAuthReply(new QrAuthReply
        {
            Modules = new List<Module> { new Module { Name = dataManager.PhonebookModuleKey, Enabled = true, Host = prefix, Api = "api" } },
            Certs = new List<QrCertInfo>(),
            Routes = new List<Route>()
        });

        // The core is opened after the QR reply has supplied the phonebook module's address, and
        // before syncing.
        dataManager.OpenCore();
        var result = await dataManager.SynchronizeDataIfNotSyncingAsync(false);

        Assert.Equal(SynchronizationState.Successful, result.SyncState);
        Assert.True(File.Exists(Path.Combine(TestHome.Path, "Storage", "data")));
        Assert.Equal("Петров Пётр", dataManager.GetUserData().Fio);
        Assert.Equal("Бухгалтерия", dataManager.GetDepartmentByServerId("d1").Name);
        Assert.Equal("303", Assert.Single(dataManager.GetSubscriberBaseWithPhotoState("s2").PhoneList).Phone);
        // The module address is kept in the encrypted config: a new reader with the app's key finds it.
        Assert.Equal(prefix, new Config(TestHome.Path, "<CRYPT_KEY>", "hr13and9").GetItem("phonebook_url_key"));
        // Checks the raw config file for the literal loopback address, which must not appear
        // there.
        Assert.DoesNotContain("127.0.0.1", File.ReadAllText(Path.Combine(TestHome.Path, "config")));

        // Clearing must close the core and remove the Storage directory that the sync created.
        await dataManager.ClearStorage();
        Assert.False(dataManager.IsOpened);
        Assert.False(Directory.Exists(Path.Combine(TestHome.Path, "Storage")));
    }

    [Fact]
    public void DataRemoverErasesStorageOfAnotherDataVersionOnly()
    {
        // A fresh GUID folder under the test home holds an empty Storage directory and a version
        // file that reads 18.
        string dir = Path.Combine(TestHome.Path, Guid.NewGuid().ToString()), storage = Path.Combine(dir, "Storage"), version = Path.Combine(dir, "v");
        Directory.CreateDirectory(storage);
        File.WriteAllText(version, "18");

        // Stored 18 equals the required 18, so storage stays. The call with 19 differs, so storage
        // is removed and the version file is rewritten to 19.
        DataRemover.RemoveDataIfRequired(version, storage, 18);
        Assert.True(Directory.Exists(storage));

        DataRemover.RemoveDataIfRequired(version, storage, 19);
        Assert.False(Directory.Exists(storage));
        Assert.Equal("19", File.ReadAllText(version));
    }
}
