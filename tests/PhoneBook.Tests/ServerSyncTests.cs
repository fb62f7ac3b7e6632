using System.Net;
using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBook.Core;
using PhoneBook.Core.Orders;
using Utility;
using Xunit;

namespace PhoneBook.Tests;

/// <summary>
/// DataManager is one per process: the tests that use it run apart from the others.
/// </summary>
[CollectionDefinition(nameof(ServerSyncTests), DisableParallelization = true)]
public class ServerSyncCollection
{
}

/// <summary>
/// The server stand-in (stubs/Server) started for each test and stopped after it.
/// </summary>
public abstract class ServerTest : IAsyncLifetime
{
    /// <summary>
    /// Set in InitializeAsync and disposed in DisposeAsync; it is null until xUnit has called
    /// InitializeAsync.
    /// </summary>
    protected WebApplication server;
    /// <summary>
    /// Base URL with no trailing slash: callers append either "/" followed by a relative path, or a
    /// path that starts with "/".
    /// </summary>
    protected string address;

    /// <summary>
    /// xUnit calls this before each test method, on a new instance of the test class, so no two
    /// tests share a server.
    /// </summary>
    public async Task InitializeAsync()
    {
        server = await PhoneBook.Server.Program.Start();
        address = PhoneBook.Server.Program.Address(server);
    }

    public Task DisposeAsync() => server.DisposeAsync().AsTask();
}

/// <summary>
/// The server stand-in (stubs/Server) on a free port of 127.0.0.1, used by the app's DataManager
/// and, for its rules, asked the way the app asks.
/// </summary>
[Collection(nameof(ServerSyncTests))]
public class ServerSyncTests : ServerTest
{

    [Fact]
    public async Task DataManagerSignsInSyncsAndTheOrderItCreatesIsOnTheServer()
    {
        // SignInApp also applies the reply to DataManager.Instance, so every DataManager call
        // below goes to the host named in that reply's certificate.
        var (http, reply) = await SignInApp(address, "petrova", "petrova-pass");
        var dataManager = DataManager.Instance;
        Assert.True((await dataManager.DocumentsSynchronization.GetFeaturesList()).PushSettings);
        var message = await ClientMessageHelper.GetClientMessage(http, reply, "ru.phonebook", "1.0", ClientMessageHelper.Platform.Android, ClientMessageHelper.Action.Main, false, CancellationToken.None);
        Assert.Equal("Плановые работы", message.Title);

        dataManager.OpenCore();
        var result = await dataManager.SynchronizeDataIfNotSyncingAsync(false);
        Assert.Equal(SynchronizationState.Successful, result.SyncState);
        Assert.Equal("Петрова Анна Сергеевна", dataManager.GetUserData().Fio);
        Assert.Equal("АО «Северный завод»", dataManager.GetUserData().OrgName);
        Assert.Equal("+7 (8182) 55-02-20", dataManager.GetSubscriberBaseWithPhotoState("103").PhoneList.First().Phone);
        // Subscriber "106" is the one the phonebook paging reports only in deleted_ids, so after
        // the sync it is absent from the store.
        Assert.Null(dataManager.GetSubscriber("106"));
        Assert.Equal(2, dataManager.GetOrganizationUnitWithSubscribers("g1").Count);

        var folders = await dataManager.GetFoldersAndInitialData();
        // The sequence is compared in order, so the folders must come back in exactly the server's
        // order.
        Assert.Equal(new[] { "f1", "f2", "4", "tr_1", "pf_1", "dc_1", "web_1" }, folders.List.Select(x => x.ServerId));
        Assert.True(dataManager.CreateDocumentParams.HasRoute);

        // The organizer's week (OrganizerMainFragment's rows) and a day's control list: the seeded
        // document is due and on control on 20 November, the user its executor.
        var week = await dataManager.DocumentsSynchronization.GetDailyStats(new DateTime(2024, 11, 18), new DateTime(2024, 11, 24));
        // One entry for each day from the start date to the end date inclusive, so seven entries;
        // index 2 is the third day, which holds the seeded document.
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 0, 0 }, week.Select(x => x.OnControlOrderCount));
        Assert.Equal(1, week[2].DeadlineDocumentCount);
        // week[2].Date is reused so the control list is asked for the same day the stats counted.
        var (incoming, outgoing) = await dataManager.DocumentsSynchronization.GetOrganizerControlDocumentList(true, week[2].Date, 20);
        Assert.Equal("Вх-125/24", incoming.List.Single().Number);
        Assert.Empty(outgoing.List);

        var todo = await dataManager.OrderSynchronization.GetOrdersByQuickFilter(QuickFilter.Active, null, true, 0);
        Assert.Equal("Подготовить приказ об отпусках", todo.Orders.Single().Text);

        var order = Order.CreateNewOrder();
        order.ToServerId = "103";
        order.Text = "Сверить штатное расписание";
        order.RecognitionTask = Task.CompletedTask;
        Assert.True(await OrderSender.Instance.Send(order));
        var stored = PhoneBook.Server.Program.Data(server)["orders"].Single(x => (string)x["text"] == order.Text);
        Assert.Equal("102", (string)stored["authorId"]);
        Assert.Equal("103", (string)stored["executorId"]);

        // Signed out, the device is refused.
        await dataManager.LogOut();
        // After LogOut the sync returns a state other than Successful rather than throwing.
        // ClearStorage then empties the store, because DataManager is shared by every test in this
        // collection.
        Assert.NotEqual(SynchronizationState.Successful, (await dataManager.SynchronizeDataIfNotSyncingAsync(false)).SyncState);
        await dataManager.ClearStorage();
    }

    /// <summary>
    /// Sign-in as the login screen does it: the server lookup, the login, then the reply applied
    /// to the app's DataManager.
    /// </summary>
    internal static async Task<(IHttpClient Http, QrAuthReply Reply)> SignInApp(string address, string login, string password)
    {
        // Both settings are process-wide and stay in force after this method returns, for every
        // client HttpHelper creates later and for the current thread's continuations.
        HttpHelper.CreateCurlHttpClientFunc = () => new HttpClientCurlTLS(true);
        SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
        var dataManager = DataManager.Instance;
        var http = HttpHelper.CreateNewHttpClientCurlTLS();
        var credentials = new JObject { ["login"] = login, ["password"] = password, ["code"] = "042", ["config"] = 1 };
        // The lookup answers with proto, host and path, and the next line joins them into the
        // login URL. The other test shows that wrong credentials give 404 here.
        var found = JObject.Parse(await (await http.PostAsync(address + "/servers", new StringContent(credentials.ToString()))).Content.ReadAsStringAsync());
        var answer = await http.PostAsync($"{found["proto"]}://{found["host"]}{found["path"]}", new StringContent(credentials.ToString()));
        var reply = JsonConvert.DeserializeObject<QrAuthReply>(await answer.Content.ReadAsStringAsync());
        // The steps run in this order: the base address comes from the reply's certificate host,
        // then the reply is stored and applied, then the GOST synchronizations take their base
        // URL.
        dataManager.SetMainBaseAddress(reply.Cert.Host);
        dataManager.StoreAndApplyQrAuthReply(reply);
        dataManager.UpdateBaseUrlOfGostSynchronizations();
        return (http, reply);
    }

    /// <summary>
    /// A direct login with no server lookup. The response status is not checked, so a refused login
    /// is only noticed by the calls that follow.
    /// </summary>
    async Task<(HttpClient Client, JObject Reply)> SignIn(string login, string password)
    {
        // The trailing slash makes the relative paths used below ("auth/login", "api/...") resolve
        // under the address.
        var client = new HttpClient { BaseAddress = new Uri(address + "/") };
        var response = await client.PostAsync("auth/login", Json(new JObject { ["login"] = login, ["password"] = password, ["code"] = "042", ["config"] = 1 }));
        var reply = JObject.Parse(await response.Content.ReadAsStringAsync());
        client.DefaultRequestHeaders.TryAddWithoutValidation("Device-Number", (string)reply["device_number"]);
        client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", (string)reply["token"]);
        return (client, reply);
    }

    /// <summary>
    /// UTF-8 with a JSON media type, so the Cyrillic order texts reach the server intact.
    /// </summary>
    static StringContent Json(JToken value) => new(value.ToString(), Encoding.UTF8, "application/json");

    /// <summary>
    /// EnsureSuccessStatusCode throws on any non-2xx status, so a failed call stops the test at
    /// that point. The body may be any JSON token, not only an object.
    /// </summary>
    static async Task<JToken> Read(Task<HttpResponseMessage> request)
    {
        var response = await request;
        response.EnsureSuccessStatusCode();
        return JToken.Parse(await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Null variables are sent as JSON null. An anonymous object's property names become the
    /// variable names, for example new { id = "doc1" } becomes {"id":"doc1"}.
    /// </summary>
    static Task<JToken> GraphQl(HttpClient client, string query, object variables = null) =>
        Read(client.PostAsync("api/documents/", Json(new JObject { ["query"] = query, ["variables"] = variables == null ? null : JObject.FromObject(variables) })));

    [Fact]
    public async Task SignInChecksCredentialsAndWaitsForDeviceConfirmation()
    {
        var anonymous = new HttpClient { BaseAddress = new Uri(address + "/") };
        var wrong = Json(new JObject { ["login"] = "ivanov", ["password"] = "wrong" });
        // Wrong credentials fail at both steps: the server lookup answers 404, and the login
        // answers 400 with an "error" member.
        Assert.Equal(HttpStatusCode.NotFound, (await anonymous.PostAsync("servers", wrong)).StatusCode);
        var refused = await anonymous.PostAsync("auth/login", wrong);
        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.NotNull(JObject.Parse(await refused.Content.ReadAsStringAsync())["error"]);

        // A device of an account that confirms devices waits for its code to be confirmed on the web.
        var kozlova = new JObject { ["login"] = "kozlova", ["password"] = "kozlova-pass", ["code"] = "042" };
        // The first login is refused with 423 Locked. After auth/confirm with the same body, the
        // same login is accepted with 200.
        Assert.Equal(HttpStatusCode.Locked, (await anonymous.PostAsync("auth/login", Json(kozlova))).StatusCode);
        await Read(anonymous.PostAsync("auth/confirm", Json(kozlova)));
        Assert.Equal(HttpStatusCode.OK, (await anonymous.PostAsync("auth/login", Json(kozlova))).StatusCode);
    }

    [Fact]
    public async Task PhonebookSyncPagesUpToTheDepartmentsKeyAndLaterSendsOnlyChanges()
    {
        var (client, _) = await SignIn("ivanov", "ivanov-pass");
        // The initial departments call fixes sync_key, the upper bound that the subscriber paging
        // below must reach.
        var departments = await Read(client.GetAsync("api/phonebook/departments?initial=1"));
        var key = (string)departments["sync_key"];
        Assert.Equal(6, departments["departments"].Count());

        var subscribers = new List<string>();
        var deleted = new List<string>();
        string from = null;
        JToken page;
        // At most two subscribers come per page. Each page's sync_key becomes the next
        // sync_key_from, and the loop ends when "more" is false.
        do
        {
            page = await Read(client.GetAsync($"api/phonebook/subscribers?initial=1&sync_key_to={key}&limit=2" + (from == null ? "" : "&sync_key_from=" + from)));
            subscribers.AddRange(page["subscribers"].Select(x => (string)x["id"]));
            deleted.AddRange(page["deleted_ids"].Values<string>());
            from = (string)page["sync_key"];
        }
        while ((bool)page["more"]);
        Assert.Equal(new[] { "101", "102", "103", "104", "105", "107", "108" }, subscribers);
        Assert.Equal(new[] { "106" }, deleted);
        // Paging ends exactly at the bound taken from the departments call.
        Assert.Equal(key, from);

        // A three-byte "preview" part sent as multipart; the reply gives the URL it is served
        // from.
        var photo = new ByteArrayContent(new byte[] { 1, 2, 3 });
        photo.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { Name = "preview", FileName = "me.png" };
        var upload = new MultipartFormDataContent();
        upload.Add(photo, "preview");
        var url = (string)(await Read(client.PostAsync("api/phonebook/upload_pic", upload)))["preview"];

        // Asking departments with the old key gives a newer key. The changes between the two keys
        // hold only the subscriber whose photo changed, and that URL serves the same three bytes.
        var newKey = (string)(await Read(client.GetAsync("api/phonebook/departments?sync_key=" + key)))["sync_key"];
        var changes = await Read(client.GetAsync($"api/phonebook/subscribers?sync_key_from={key}&sync_key_to={newKey}&limit=1000"));
        Assert.Equal(url, (string)changes["subscribers"].Single()["photo_url"]);
        Assert.Equal(new byte[] { 1, 2, 3 }, await client.GetByteArrayAsync(url));
    }

    [Fact]
    public async Task OrderGoesFromAuthorToExecutorAndOnlyTheAuthorCloses()
    {
        var (author, _) = await SignIn("ivanov", "ivanov-pass");
        var (executor, _) = await SignIn("petrova", "petrova-pass");
        // The author creates the order for executor "102", the account signed in as executor
        // above.
        var id = (string)(await Read(author.PostAsync("api/errand/assignment", Json(new JObject { ["executorId"] = "102", ["text"] = "Подготовить справку" }))))["id"];

        var todo = await Read(executor.PostAsync("api/errand/assignment_to/active/page/0", Json(new JObject())));
        var order = todo["assignments"].Single(x => (string)x["id"] == id);
        Assert.False((bool)order["seen"]);
        var unseen = (int)todo["unseenCountWhenExecutor"];
        // Marking the order seen returns the executor's unseen count one lower than the list
        // reported.
        Assert.Equal(unseen - 1, (int)(await Read(executor.PostAsync($"api/errand/assignment/{id}/seen", null)))["unseenCountWhenExecutor"]);

        await Read(executor.PostAsync($"api/errand/assignment/{id}/comment", Json(new JObject { ["text"] = "Готово" })));
        // After the executor's comment the author sees status 1. The executor may not approve it
        // (403).
        Assert.Equal(1, (int)(await Read(author.GetAsync($"api/errand/assignment/{id}")))["status"]);
        Assert.Equal(HttpStatusCode.Forbidden, (await executor.PostAsync($"api/errand/assignment/{id}/approve", null)).StatusCode);

        (await author.PostAsync($"api/errand/assignment/{id}/approve", null)).EnsureSuccessStatusCode();
        var finished = await Read(author.PostAsync("api/errand/assignment_from/finished/page/0", Json(new JObject())));
        // Once approved by the author, the order is in the author's finished list with status 3.
        // Cancelling it afterwards gives 400.
        Assert.Equal(3, (int)finished["assignments"].Single(x => (string)x["id"] == id)["status"]);
        Assert.Equal(HttpStatusCode.BadRequest, (await author.PostAsync($"api/errand/assignment/{id}/cancel", null)).StatusCode);
    }

    /// <summary>ivanov's active orders: one due in 2024, one due today (not yet overdue), one later.</summary>
    [Fact]
    public async Task OrdersAreOverdueFromTheDayAfterTheirDeadline()
    {
        var (client, _) = await SignIn("ivanov", "ivanov-pass");
        var todo = await Read(client.PostAsync("api/errand/assignment_to/active/page/0", Json(new JObject())));
        // Of the three active orders, only the one whose deadline day has passed counts as
        // expired, so the count is 1.
        Assert.Equal(1, (int)todo["stats"]["whenExecutor"]["expired"]);
    }

    [Fact]
    public async Task GraphQlAnswersTheSelectedFieldsAndOpeningADocumentMarksItViewed()
    {
        var (client, _) = await SignIn("ivanov", "ivanov-pass");
        // The fragment F and the optional $parentId, left unset here, are resolved by the server.
        // The same query is sent before and after the document is opened.
        const string folders = @"fragment F on FolderList { list { id counters { all new } } }
            query($parentId: ID) { folderList(parentId: $parentId) { ...F } }";
        var before = await GraphQl(client, folders);
        Assert.Equal(4, (int)before["data"]["folderList"]["list"].Single(x => (string)x["id"] == "f1")["counters"]["new"]);

        var document = await GraphQl(client, "query($id: ID!) { document(id: $id) { number executorUser { shortName } } }", new { id = "doc1" });
        // JToken equality is deep, so the reply must hold exactly the selected fields and nothing
        // more.
        Assert.Equal(JToken.Parse("{\"number\":\"Вх-125/24\",\"executorUser\":{\"shortName\":\"Петрова А. С.\"}}"), document["data"]["document"]);

        var after = await GraphQl(client, folders);
        // Opening doc1 through the document query lowered f1's "new" counter from 4 to 3.
        Assert.Equal(3, (int)after["data"]["folderList"]["list"].Single(x => (string)x["id"] == "f1")["counters"]["new"]);
        // An unknown field gives an "errors" member with a success status, because Read did not
        // throw.
        Assert.NotNull((await GraphQl(client, "{ noSuchField }"))["errors"]);
    }
}
