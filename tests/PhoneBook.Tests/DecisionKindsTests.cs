/*
 * Each test signs in on the device harness under its own session name, drives one decision on a
 * document's screen, and then checks the server's stored JSON for that document. The helpers work
 * as follows: one opens a document by its folder, number and registration date; one waits for a
 * view before tapping it; one treats the disappearance of the document's number as the sign that
 * the app has moved on. Tests poll the stored document with Until after an action instead of
 * reading it at once. All tests are in the Device collection, which xUnit runs one test at a time.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace PhoneBook.Tests;

/// <summary>
/// Each kind of decision on the document screen changes the document on the server stand-in as
/// its action says (seed.json: petrova approves ВН-41, takes ВН-42 to work, executes Вх-210 and
/// ВН-12/24; ivanov approves the forwardings prepared for him on ВН-45 and ВН-46, forwards Вх-215's
/// projects or approves one edited).
/// </summary>
[Collection("Device")]
public class DecisionKindsTests
{
    /// <summary>From the main screen: the folder, then the document of that number registered that many days ago, until the text shown.</summary>
    static void Open(SignedInApp app, string folder, string number, int daysAgo, string shown = "Подпись файла") =>
        DocumentsTests.OpenDocument(app, folder, $"{number} от {DateTime.Today.AddDays(-daysAgo):dd.MM.yyyy}", shown);

    /// <summary>
    /// Reads the server-side document of that id; tests read it again, or poll its fields, after
    /// each action.
    /// </summary>
    static JObject Document(SignedInApp app, string id) => app.Data.Find("documents", id);

    /// <summary>ivanov's decision on the document of the folder (of yesterday): a forwarding prepared for him, or a project.</summary>
    static SignedInApp DecidedByIvanov(string name, string folder, string number, string decision) => new SignedInApp(name, "ivanov").Then(app =>
    {
        // The documents in these scenarios were registered one day back. The decision is then
        // picked from the panel the file-signing button opens.
        Open(app, folder, number, 1);
        app.Device.Tap("Подпись файла");
        app.Device.Tap(decision);
    });

    /// <summary>Waits for the view (by id or text) to come up and taps it.</summary>
    static void TapShown(SignedInApp app, string view)
    {
        // Until retries the check until the view exists, so the tap does not happen before the
        // screen has loaded it.
        app.Until(() => app.Device.Find(view) != null);
        app.Device.Tap(view);
    }

    /// <summary>The reply's action done: the app has gone on from the document to the next one.</summary>
    static void GoneOn(SignedInApp app, string number) => app.Until(() => app.Device.Find("№ " + number) == null);

    [StartFact]
    public void TakenToWorkTheDocumentAwaitsTheUsersApproval()
    {
        using var app = new SignedInApp("decision-work");
        // Opening waits for the take-to-work button rather than the default file-signing text,
        // since that button is what gets tapped.
        Open(app, "На рассмотрение", "ВН-42", 2, "Взять в работу");
        app.Device.Tap("Взять в работу");
        // Once taken to work, the file-signing button is shown again, the point at which the
        // user's approval is awaited.
        app.Until(() => app.Device.Find("Подпись файла") is { IsShown: true });

        // The first member of the first approval group becomes ON_SIGNING, and the document is
        // left in folder f2 only.
        var member = Document(app, "doc5")["csdrList"]["groups"][0]["members"][0];
        Assert.Equal("ON_SIGNING", (string)member["status"]);
        Assert.Equal(new[] { "f2" }, Document(app, "doc5")["folderIds"].Values<string>());
    }

    [StartFact]
    public void ReturnedToTheInitiatorTheApprovalStops()
    {
        using var app = new SignedInApp("decision-return");
        Open(app, "На согласование", "ВН-41", 1);
        app.Device.Tap("Подпись файла");
        app.Device.Tap("Возвращено отправителю");
        app.Until(() => app.Device.Find("Вернуть инициатору") != null);
        app.Device.Tap("Вернуть инициатору");
        // Returning the document to its initiator deactivates its approval list. The test waits
        // for isActive to be false before checking that the app has moved on.
        app.Until(() => (bool)Document(app, "doc4")["csdrList"]["isActive"] == false);
        GoneOn(app, "ВН-41");

        // The member's status becomes DISAGREED, and the document now sits only in folder 4.
        Assert.Equal("DISAGREED", (string)Document(app, "doc4")["csdrList"]["groups"][0]["members"][0]["status"]);
        Assert.Equal(new[] { "4" }, Document(app, "doc4")["folderIds"].Values<string>());
    }

    [StartFact]
    public void ForwardedTheMembersDecisionPassesToTheChosenUser()
    {
        using var app = new SignedInApp("decision-forward");
        Open(app, "На согласование", "ВН-41", 1);
        app.Device.Tap("Подпись файла");
        app.Device.Tap("Переслать");
        // Picking the user opens the forwarding confirmation; the second Переслать tap sends the
        // forwarding.
        app.Until(() => app.Device.Find("Сидоров\nПавел Андреевич") != null);
        app.Device.Tap("Сидоров\nПавел Андреевич");
        app.Until(() => app.Device.Find("Пересылка на согласование") != null);
        app.Device.Tap("Переслать");
        // members is read once and then polled. The member turns REDIRECTED, and a new last
        // member, user 103, is added with status ON_SIGNING.
        var members = Document(app, "doc4")["csdrList"]["groups"][0]["members"];
        app.Until(() => (string)members[0]["status"] == "REDIRECTED");
        GoneOn(app, "ВН-41");

        Assert.Equal(("103", "ON_SIGNING"), ((string)members.Last()["user"], (string)members.Last()["status"]));
    }

    [StartFact]
    public void ExecutedTheDocumentIsConsidered()
    {
        using var app = new SignedInApp("decision-execute");
        Open(app, "На рассмотрение", "Вх-210", 1);
        app.Device.Tap("Подпись файла");
        app.Device.Tap("Исполнить");
        app.Until(() => app.Device.Find("Исполнение") != null);
        app.Device.Tap("Исполнить");
        // Executing puts folder 4 among the document's folders. After that, the first executor of
        // the first order of the first resolution must have execFlag 1.
        app.Until(() => Document(app, "doc6")["folderIds"].Values<string>().Contains("4"));
        GoneOn(app, "Вх-210");

        Assert.Equal(1, (int)Document(app, "doc6")["resolutions"][0]["orders"][0]["executors"][0]["execFlag"]);
    }

    [StartFact]
    public void ApprovedTheForwardingPreparedForTheMemberGoesAhead()
    {
        using var app = DecidedByIvanov("decision-approve-forwarding", "На согласование", "ВН-45", "Утвердить");
        var members = Document(app, "doc10")["csdrList"]["groups"][0]["members"];
        // The prepared forwarding goes ahead: the first member turns REDIRECTED and the second,
        // user 103, is ON_SIGNING.
        app.Until(() => (string)members[0]["status"] == "REDIRECTED");
        GoneOn(app, "ВН-45");

        Assert.Equal(("103", "ON_SIGNING"), ((string)members[1]["user"], (string)members[1]["status"]));
    }

    [StartFact]
    public void ApprovedWithRevisionTheForwardingGoesToTheEditedMembers()
    {
        using var app = DecidedByIvanov("decision-edit-forwarding", "На согласование", "ВН-46", "Утвердить с замечаниями");
        // On the edit screen the add button is tapped by its text exactly as given, two leading
        // spaces included.
        app.Until(() => app.Device.Find("Изменение листа согласования") != null);
        app.Device.Tap("  Добавить");
        TapShown(app, "Сидоров\nПавел Андреевич");
        TapShown(app, "doneButton");
        app.Device.Tap("Изменить");
        var members = Document(app, "doc11")["csdrList"]["groups"][0]["members"];
        app.Until(() => (string)members[0]["status"] == "REDIRECTED");
        GoneOn(app, "ВН-46");

        // The members forwarded under m111 must be users 104 then 103, in that order, both
        // ON_SIGNING.
        Assert.Equal(new[] { ("104", "ON_SIGNING"), ("103", "ON_SIGNING") },
            members.Where(x => (string)x["parentId"] == "m111").Select(x => ((string)x["user"], (string)x["status"])));
    }

    [StartFact]
    public void ApprovedWithRevisionTheMemberKeepsItsDeadline()
    {
        using var app = DecidedByIvanov("decision-edit-forwarding-deadline", "На согласование", "ВН-46", "Утвердить с замечаниями");
        // The member's edit dialog shows its deadline in days, which must already read 3.
        TapShown(app, "@ic_create");
        app.Until(() => app.Device.Find("daysInputField") != null);
        Assert.Equal("3", ((Android.Widget.EditText)app.Device.Find("daysInputField")).Text);
        app.Device.Tap("doneButton");
        app.Device.Tap("Изменить");
        var members = Document(app, "doc11")["csdrList"]["groups"][0]["members"];
        app.Until(() => (string)members[0]["status"] == "REDIRECTED");

        var forwarded = members.Single(x => (string)x["parentId"] == "m111");
        Assert.Equal(3, (int)forwarded["deadlineDay"]);
        // deadlineDay stays 3, and deadlineDate counts those days from today: today plus 3.
        Assert.Equal(DateTime.Today.AddDays(3), ((DateTime)forwarded["deadlineDate"]).Date);
    }

    /// <summary>ivanov's 5 days on ВН-45 from yesterday show in its approval list as a date.</summary>
    [StartFact]
    public void OnSigningTheApproverShowsTheDateOfHisDays()
    {
        using var app = new SignedInApp("decision-on-signing-deadline", "ivanov");
        Open(app, "На согласование", "ВН-45", 1, "Инициатор Козлова М. И.");
        // Taps the second view matching the gray chevron icon, after which the approval list's
        // date is expected.
        app.Device.Tap("@icon_chevron_down_small_gray#2");

        // Five days counted from yesterday end four days after today, so the label reads today
        // plus 4.
        app.Until(() => app.Device.Find($"до {DateTime.Today.AddDays(4):dd.MM.yyyy}") != null);
    }

    [StartFact]
    public void ForwardedTheProjectsGoUnderTheResolutionToTheChosenUser()
    {
        using var app = DecidedByIvanov("decision-forward-projects", "На рассмотрение", "Вх-215", "Переслать в СЭД");
        TapShown(app, "Николаев\nОлег Викторович");
        app.Until(() => app.Device.Find("Перенаправление\nпроектов") != null);
        app.Device.Tap("Переслать");
        var resolutions = Document(app, "doc7")["resolutions"];
        // Forwarding adds one resolution, which brings the document's list to 4; the test waits
        // for that before checking.
        app.Until(() => resolutions.Count() == 4);
        GoneOn(app, "Вх-215");

        // The new resolution hangs under res7, and the chosen user 105 is the only executor of its
        // only order. Projects res71 and res72 move under it, and the first resolution's actions
        // for user 101 are emptied.
        var forwarded = resolutions.Single(x => (string)x["parentId"] == "res7");
        Assert.Equal("105", (string)forwarded["orders"].Single()["executors"].Single()["user"]);
        Assert.Equal(new[] { "res71", "res72" }, resolutions.Where(x => (string)x["parentId"] == (string)forwarded["id"]).Select(x => (string)x["id"]));
        Assert.Empty(resolutions[0]["actions"]["101"]);
    }

    /// <summary>The project's form holds its orders: the one edited is saved as the approved resolution.</summary>
    [StartFact]
    public void ApprovedWithRevisionTheProjectKeepsItsEditedOrder()
    {
        using var app = DecidedByIvanov("decision-edit-project", "На рассмотрение", "Вх-215", "Утвердить с замечаниями");
        // Tapping the order's text and then Resolution_apply makes the order editable, which the
        // wait for an EditText confirms.
        TapShown(app, "Провести проверку складского учёта");
        app.Device.Tap("Resolution_apply");
        app.Until(() => app.Device.Find("Провести проверку складского учёта") is Android.Widget.EditText);
        app.Device.Type("EditText#1", "Провести сплошную проверку складского учёта");
        app.Device.Tap("Сохранить и утвердить");
        GoneOn(app, "Вх-215");

        // Project res71 is stored as APPROVED, with the edited order text and its executor 105
        // kept.
        var approved = Document(app, "doc7")["resolutions"].Single(x => (string)x["id"] == "res71");
        Assert.Equal(("APPROVED", "Провести сплошную проверку складского учёта", "105"),
            ((string)approved["type"], (string)approved["orders"].Single()["text"], (string)approved["orders"].Single()["executors"].Single()["user"]));
    }

    /// <summary>ВН-12/24 gives the execution to every user by itself, not by a resolution.</summary>
    [StartFact]
    public void ExecutedTheDocumentOfferingItItselfIsMarked()
    {
        using var app = new SignedInApp("decision-execute-document");
        // This document is opened by its fixed registration date rather than by days back, so its
        // label is passed whole.
        DocumentsTests.OpenDocument(app, "Рассмотренные", "ВН-12/24 от 28.10.2024", "Подпись файла");
        app.Device.Tap("Подпись файла");
        app.Device.Tap("Исполнить");
        app.Until(() => app.Device.Find("Исполнение") != null);
        app.Device.Tap("Исполнить");
        // Execution writes executionMarks on the document itself, and the document's actions end
        // up empty.
        app.Until(() => Document(app, "doc3")["executionMarks"] != null);
        GoneOn(app, "ВН-12/24");

        Assert.Empty(Document(app, "doc3")["actions"]);
    }

    /// <summary>The next approver of ВН-41 is offered nothing while petrova's decision is awaited.</summary>
    [StartFact]
    public void OnlyTheAwaitedApproverIsOfferedTheDecision()
    {
        using var app = new SignedInApp("decision-other", "ivanov");
        // The other user's screen is awaited by its initiator line, since no file-signing panel is
        // expected there.
        Open(app, "На согласование", "ВН-41", 1, "Инициатор Козлова М. И.");

        // No approve button may exist for this user.
        Assert.Null(app.Device.Find("Согласовать"));
    }
}
