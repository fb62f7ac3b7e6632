using Android.Views;
using Xunit;

namespace PhoneBook.Tests;

/// <summary>
/// A new resolution's permission-gated fields, a citizen's appeal and a web folder (seed.json:
/// resolutionPermissions, ОГ-318, Показатели), through the app's screens as petrova.
/// </summary>
[Collection("Device")]
public class ResolutionFieldsAppealWebTests
{
    /// <summary>Item N of a search of people, once its list has come (a person of it shown).</summary>
    internal static void Pick(SignedInApp app, string shown, int item)
    {
        // Waiting for a known person first ensures the list has rows before an item is tapped by
        // its index.
        app.Until(() => app.Device.Find(shown) != null);
        app.Device.Item("recyclerView", item);
    }

    [StartFact]
    public void NewResolutionsPermittedFieldsAreSentAndShowOnTheCard()
    {
        using var app = new SignedInApp("resolution-fields");
        DocumentsTests.OpenDocument(app);
        app.Device.Tap("Подпись файла");
        app.Device.Tap("Создать резолюцию");
        Pick(app, "Сидоров\nПавел Андреевич", 1);
        app.Device.Tap("nextButton");
        app.Until(() => app.Device.Find("Укажите, от чьего имени") != null);
        // An approval: its form comes again, without the confidential flag.
        app.Device.Tap("Утверждение");
        app.Until(() => app.Device.Find("Конфиденциальный") == null);
        // The "15" typed here comes back on the card as "15 от" and today's date, e.g. "15 от
        // 20.11.2024" on a run on 20 November 2024.
        app.Device.Type("EditText#1", "15");
        app.Device.Tap("@ic_edit#3");
        Pick(app, "Иванов\nИван Петрович", 0);
        app.Device.Tap("Сидоров П. А.");
        app.Device.Tap("respSwitch");
        app.Device.Tap("Месяц");
        app.Device.Tap("controlSwitch");
        app.Device.Tap("doneButton");
        // The curator picked here and the order chosen next, with its addition flag, are what the
        // final assertion expects: curatorUser "101", reference order "ro1" and addition true.
        app.Device.Tap("Выберите куратора");
        Pick(app, "Иванов\nИван Петрович", 0);
        app.Device.Tap("Выберите поручение");
        app.Until(() => app.Device.Find("1 1 от 06.11.2024") != null);
        app.Device.Tap("1 1 от 06.11.2024");
        app.Device.Tap("Дополнение к поручению");
        app.Device.Tap("Отправить");
        // The referenced order's responsible executor is another: the person goes on.
        app.Until(() => app.Device.Find("Да") != null);
        app.Device.Tap("Да");
        app.Until(() => app.Device.Find("№ Вх-125/24") == null);

        // Two Back steps return to the main screen, where OpenDocument starts by tapping the
        // folder.
        app.Device.Back();
        app.Device.Back();
        DocumentsTests.OpenDocument(app);
        app.Until(() => app.Device.Find($"15 от {DateTime.Today:dd.MM.yyyy}") != null);
        Assert.NotNull(app.Device.Find("От имени Иванов И. П."));
        Assert.NotNull(app.Device.Find("Отв."));
        var order = app.Data.Find("documents", "doc1")["resolutions"].Last["orders"][0];
        Assert.Equal(("101", "ro1", true), ((string)order["curatorUser"], (string)order["reference"]["order"]["id"], (bool)order["addition"]));
        Assert.True((bool)order["executors"][0]["isCentralizedControl"]);
    }

    [StartFact]
    public void AppealsResolutionHasAnOrderForEachQuestion()
    {
        using var app = new SignedInApp("appeal");
        // The appeal's row carries the day before the run, so a run on 21.11.2024 looks for
        // "ОГ-318 от 20.11.2024".
        var row = $"ОГ-318 от {DateTime.Today.AddDays(-1):dd.MM.yyyy}";
        DocumentsTests.OpenDocument(app, row: row);
        app.Device.Tap(((ViewGroup)app.Device.Find("№" + row).Parent).GetChildAt(2));
        Assert.NotNull(app.Device.Find("Смирнова Ольга Петровна"));
        Assert.NotNull(app.Device.Find("Освещение двора"));

        app.Device.Tap("Подпись файла");
        app.Device.Tap("Создать резолюцию");
        app.Until(() => app.Device.Find("2. Освещение двора") != null);
        // Each question has its own add-executor button, and the second is addressed with "#2".
        // The test then expects order og1 to go to user 103 and og2 to user 104.
        app.Device.Tap("  Добавить исполнителя");
        Pick(app, "Сидоров\nПавел Андреевич", 1);
        app.Device.Tap("nextButton");
        app.Device.Tap("  Добавить исполнителя#2");
        Pick(app, "Козлова\nМария Игоревна", 2);
        app.Device.Tap("nextButton");
        app.Device.Tap("Отправить");
        app.Until(() => app.Device.Find("Документ отписан") != null);

        var orders = app.Data.Find("documents", "doc30")["resolutions"].Last["orders"];
        Assert.Equal(new[] { ("og1", "103"), ("og2", "104") }, orders.Select(x => ((string)x["ogQuestion"]["id"], (string)x["executors"][0]["user"])));
    }

    [StartFact]
    public void WebFolderLoadsTheServersPage()
    {
        using var app = new SignedInApp("web-folder");
        app.Until(() => app.Device.Find("Показатели") != null);
        app.Device.Tap("Показатели");
        app.Until(() => app.Device.Find("web_view") is Android.Webkit.WebView { Title: "Документы по папкам" });
        Assert.Equal(app.Address + "/web/indicators", ((Android.Webkit.WebView)app.Device.Find("web_view")).Url);
    }
}
