using Android.Graphics;
using Android.Widget;
using iTextSharp.text.pdf;
using PhoneBook.Core;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PhoneBook.Tests;

[Collection("Device")]
public class DocCreationTests
{
    static IEnumerable<Android.Views.View> All(Android.Views.View view) =>
        new[] { view }.Concat(view is Android.Views.ViewGroup g ? Enumerable.Range(0, g.ChildCount).SelectMany(i => All(g.GetChildAt(i))) : []);

    /// <summary>The shown texts of a view.</summary>
    static List<string> Texts(Android.Views.View view) => All(view).OfType<TextView>().Where(t => t.IsShown).Select(t => t.Text).ToList();

    /// <summary>The shown text views of every window, topmost first.</summary>
    static IEnumerable<TextView> Texts(SignedInApp app) =>
        app.Device.Windows.SelectMany(w => All(w.DecorView)).OfType<TextView>().Where(t => t.IsShown);

    /// <summary>Waits for a text (a button's may follow its icon) and taps it.</summary>
    static void Tap(SignedInApp app, string text)
    {
        app.Until(() => Texts(app).Any(t => t.Text.Contains(text)));
        app.Device.Tap(Texts(app).First(t => t.Text.Contains(text)));
    }

    /// <summary>
    /// A new project from a file of the device (a picture, or a text file of the text given): the
    /// create-document folder, its sheet, the file, its pages; the card of an internal document.
    /// </summary>
    static void NewProject(SignedInApp app, string name, string text = null)
    {
        var file = System.IO.Path.Combine(app.Device.Root, "sdcard", name);
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
        if (text != null)
            File.WriteAllText(file, text);
        else
            using (var stream = File.Create(file))
                Bitmap.CreateBitmap(60, 80, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Png, 100, stream);
        app.Device.PickedFile = file;
        Tap(app, "Я готовлю к отправке");
        Tap(app, "Создать проект документа");
        Tap(app, "Загрузить из файлов");
        Tap(app, "Добавить файл");
        app.Until(() => Texts(app).Any(t => t.Text == name));
        Tap(app, "Далее");
        app.Until(() => app.Device.Find("containerLayout") != null && app.Device.Find("Далее") is Button { Enabled: true });
        Tap(app, "Далее");
        Tap(app, "Категория документа");
        Tap(app, "Внутренний");
        app.Until(() => app.Device.Find("Краткое содержание") != null);
    }

    /// <summary>A project whose card its file fills (short content, a recipient), saved: its approval list.</summary>
    static void ApprovalList(SignedInApp app)
    {
        NewProject(app, "Записка.txt", "О ремонте склада\nПрошу Сидоров П. А. подготовить смету.");
        app.Until(() => app.Device.Find("Сидоров П. А.") != null);
        Tap(app, "Сохранить");
        app.Until(() => Texts(app).Any(t => t.Text.Contains("Добавить согласующего")));
    }

    /// <summary>Sent, the project's approval list is the document's, active.</summary>
    static JObject Sent(SignedInApp app, string shortContent)
    {
        Tap(app, "Отправить");
        Tap(app, "Отправить");
        var document = app.Data["documents"].OfType<JObject>().Last(d => (string)d["shortContent"] == shortContent);
        app.Until(() => (bool?)document["csdrList"]?["isActive"] == true);
        return document;
    }

    [StartFact]
    public void NewDocumentWithAFileIsSavedAndSentForApproval()
    {
        using var app = new SignedInApp("doccreation-file");
        NewProject(app, "Записка.png");

        // The card: short content, a recipient; saved, the document is on the server.
        Tap(app, "Краткое содержание");
        Texts(app).OfType<EditText>().Single().Text = "О проведении инвентаризации";
        Tap(app, "Готово");
        Tap(app, "Добавить адресата");
        Tap(app, "Сидоров");
        Tap(app, "Сохранить");

        // The approval list: a member added to its stage, given a deadline in days, then sent.
        Tap(app, "Добавить согласующего");
        Tap(app, "Иванов");
        Tap(app, "Готово");
        app.Device.Tap("@ic_create");
        app.Device.Type("daysInputField", "7");
        app.Device.Tap("done_button");
        var document = Sent(app, "О проведении инвентаризации");

        Assert.Equal("103", (string)document["recipientList"].Single()["user"]);
        Assert.Equal("Записка.png", (string)app.Data.Find("files", (string)document["fileIds"].Single())["name"]);
        Assert.Equal(document["fileIds"].Single(), document["pages"].Single()["fileId"]);
        var member = document["csdrList"]["groups"].Single()["members"].Single();
        Assert.Equal("101", (string)member["user"]);
        Assert.Equal(DateTime.Today.AddDays(7).ToString("dd.MM.yyyy"), (string)member["deadline"]);
        app.Until(() => app.Device.Find("chooseDocSource") != null);

        // The creation folder's sub-folder of projects on approval lists it.
        Tap(app, "На согласовании");
        app.Until(() => app.Device.Find("О проведении инвентаризации") != null);
    }

    /// <summary>The saved project (seed.json: petrova's ВН-47) is edited from its card and sent.</summary>
    [StartFact]
    public void SavedProjectIsEditedUnderItsNumberAndSent()
    {
        using var app = new SignedInApp("doccreation-edit");
        var count = app.Data["documents"].Count();
        Tap(app, "Я готовлю к отправке");
        Tap(app, "Сохранённые");
        Tap(app, "ВН-47 от " + DateTime.Today.AddDays(-1).ToString("dd.MM.yyyy"));
        Tap(app, "Подпись файла");
        Tap(app, "Редактировать");

        // The card holds the project's values and its page.
        app.Until(() => Texts(app).Any(t => t.Text == "О выдаче спецодежды") && app.Device.Find("pageView") != null);
        Assert.Contains(Texts(app), t => t.Text == "Николаев О. В.");
        Tap(app, "Краткое содержание");
        Texts(app).OfType<EditText>().Single().Text = "О выдаче спецодежды рабочим склада";
        Tap(app, "Готово");
        Tap(app, "Сохранить");
        Tap(app, "Добавить согласующего");
        Tap(app, "Иванов");
        Tap(app, "Готово");
        var document = Sent(app, "О выдаче спецодежды рабочим склада");

        Assert.Equal(("doc12", "ВН-47", "О выдаче спецодежды рабочим склада"), ((string)document["id"], (string)document["number"], (string)document["shortContent"]));
        Assert.Equal(count, app.Data["documents"].Count());
        Assert.Contains("dc_3", document["folderIds"].Values<string>());
    }

    [StartFact]
    public void AFileNamingTwoPeopleFillsTheCard()
    {
        using var app = new SignedInApp("doccreation-autofiller");
        NewProject(app, "Смета.txt", "О ремонте кровли\nСогласовать с Орлова Е. Н. и Сидоров Павел Андреевич.");
        app.Until(() => app.Device.Find("О ремонте кровли") != null);

        // The short content and both recipients are marked as found by the recognition.
        Assert.Equal(new[] { "О ремонте кровли", "Сидоров П. А.", "Орлова Е. Н." },
            All(app.Device.Find("ScalableRecyclerView")).OfType<Android.Views.ViewGroup>().Where(v => v.GetType().Name.EndsWith("UIField") && Texts(v).Contains("АВТО")).Select(v => Texts(v)[2]));
    }

    [StartFact]
    public void ACardOfEveryFieldTypeIsSavedAndShown()
    {
        using var app = new SignedInApp("doccreation-card");
        NewProject(app, "Записка.txt", "О ремонте склада\nПрошу Сидоров П. А. подготовить смету.");
        Tap(app, "Исполнитель");
        Tap(app, "Козлова");
        Tap(app, "Срок исполнения");
        app.Until(() => app.Device.Find("CalendarView") != null);
        app.Device.Tap(DateTime.Today.Day.ToString());
        Tap(app, "Вид документа");
        Tap(app, "Докладная записка");
        app.Device.Tap("Срочно");
        Tap(app, "Связанные документы");
        app.Device.Type("Поиск по номеру и содержанию", "ВН");
        Tap(app, "ВН-12/24 от");
        Tap(app, "ВН-41 от");
        Tap(app, "Готово");
        Tap(app, "Метки");
        Tap(app, "Отделы");
        app.Device.Tap("Склад");
        Tap(app, "Готово");
        Tap(app, "Сохранить");
        app.Until(() => Texts(app).Any(t => t.Text.Contains("Добавить согласующего")));

        var document = app.Data["documents"].OfType<JObject>().Last();
        Assert.Equal(("104", DateTime.Today, "Докладная записка", "HIGH"),
            ((string)document["executorUser"], (DateTime)document["execDate"], (string)document["documentKind"], (string)document["urgent"]["level"]));
        Assert.Equal(new[] { "ВН-12/24", "ВН-41" }, document["linkedDocuments"].Select(d => (string)d["number"]));
        Assert.Equal("Склад", (string)document["tags"].Single()["name"]);

        // Its screen shows them (the linked documents at once, the rest in its open data).
        app.Device.Tap("@ic_close_button");
        app.Device.Tap("android:button1");
        DocumentsTests.OpenDocument(app, "Сохранённые", $"{document["number"]} от {DateTime.Today:dd.MM.yyyy}", "ВН-12/24");
        app.Device.Tap("@icon_chevron_down_small_gray");
        app.Until(() => app.Device.Find("Докладная записка") != null && app.Device.Find("Козлова М. И.") != null);
    }

    /// <summary>Saved as it is closed, the project leaves the creation folder with its toolbar and without the file's local copy.</summary>
    [StartFact]
    public void SavedOnCloseTheProjectLeavesTheFolderWithItsToolbar()
    {
        using var app = new SignedInApp("doccreation-close");
        ApprovalList(app);
        app.Device.Tap("@ic_close_button");
        app.Device.Tap("android:button1");
        app.Until(() => app.Device.Find("chooseDocSource") != null);

        Assert.True(app.Device.Find("main_toolbar").IsShown);
        Assert.Empty(Directory.GetFiles(DataManager.Instance.PathToTemp));
    }

    [StartFact]
    public void ApproversAreRemovedMovedAndSetUpAsTheListIsSent()
    {
        using var app = new SignedInApp("doccreation-approvers");
        ApprovalList(app);
        Tap(app, "Добавить согласующего");
        foreach (var person in new[] { 0, 1, 2 })
            ResolutionFieldsAppealWebTests.Pick(app, "Козлова\nМария Игоревна", person);
        Tap(app, "Готово");

        // Сидоров (the second) taken off in the search, Козлова dragged first, Иванов given a
        // deadline and his own signature.
        Tap(app, "Добавить согласующего");
        ResolutionFieldsAppealWebTests.Pick(app, "Сидоров\nПавел Андреевич", 1);
        Tap(app, "Готово");
        app.Device.Drag("@ic_move#2", 0);
        app.Device.Tap("@ic_create#2");
        app.Device.Type("daysInputField", "4");
        app.Device.Tap("handwritten_signature_switch");
        app.Device.Tap("done_button");
        var members = Sent(app, "О ремонте склада")["csdrList"]["groups"].Single()["members"];

        Assert.Equal(new[] { "104", "101" }, members.Select(m => (string)m["user"]));
        Assert.Equal((4, "OWN_SIGNATURE"), ((int)members[1]["deadlineDay"], (string)members[1]["decisionRequirement"]));
    }

    [StartFact]
    public void ARouteFillsTheListWithItsStages()
    {
        using var app = new SignedInApp("doccreation-route");
        ApprovalList(app);
        Tap(app, "Маршрут согласования");
        Tap(app, "Согласование с бухгалтерией");
        app.Until(() => app.Device.Find("Руководство") != null);

        // The route's name on its row; its stages, each with its title and its members' names.
        Assert.NotNull(app.Device.Find("Согласование с бухгалтерией"));
        var stages = app.Device.Windows.SelectMany(w => All(w.DecorView)).OfType<PhoneBook.Droid.Modules.DocCreation.Content.CsdrStageView>()
            .Select(Texts);
        Assert.Equal(new[] { "Бухгалтерия: Сидоров П. А., Орлова Е. Н.", "Руководство: Иванов И. П." },
            stages.Select(texts => texts[0] + ": " + string.Join(", ", texts.Where(t => t.EndsWith('.')))));
    }

    [StartFact]
    public void AMemberOfAListThatForbidsForwardingIsNotOfferedIt()
    {
        using var app = new SignedInApp("doccreation-forward");
        ApprovalList(app);
        Tap(app, "Добавить согласующего");
        app.Device.Type("Кому отправить на согласование", "Петрова");
        app.Until(() => app.Device.Find("titleTv") is TextView { Text: "Петрова\nАнна Сергеевна" });
        app.Device.Item("recyclerView", 0);
        Tap(app, "Готово");
        Tap(app, "Запретить перенаправление");
        var document = Sent(app, "О ремонте склада");

        // petrova, its approver, opens it where it awaits her decision.
        app.Device.Back();
        app.Device.Back();
        DocumentsTests.OpenDocument(app, "На согласование", $"{document["number"]} от {DateTime.Today:dd.MM.yyyy}", "Подпись файла");
        app.Device.Tap("Подпись файла");
        Assert.NotNull(app.Device.Find("Согласовать"));
        Assert.Null(app.Device.Find("Переслать"));
    }

    [StartFact]
    public void QuickFilterOfTheCreationFolderShowsItsCalendar()
    {
        using var app = new SignedInApp("doccreation-quick-filter");
        Tap(app, "Я готовлю к отправке");
        Assert.DoesNotContain(Texts(app), t => t.Text == "Список документов пуст" || t.Text == "Нет документов");
        app.Device.Tap("@calendar_button_icon");

        Assert.True(app.Device.Find("root_header_calendar_view").IsShown);
    }

    [OpenCvFact]
    public void ScannedPageIsCroppedAtItsCornersAndSavedAsPdf()
    {
        using var app = new SignedInApp("doccreation-scan");
        Tap(app, "Я готовлю к отправке");
        Tap(app, "Создать проект документа");
        Tap(app, "Отсканировать документ");
        app.Until(() => app.Device.Find("surface") != null);
        // The app's storage is one per process (made on the test run's first device or on none): the
        // camera's Java side writes the scans into this device's copy of its scans folder.
        Directory.CreateDirectory(Android.Host.Device.HostPath(DataManager.Instance.PathToDocScan));

        // A dark page (300 x 410) on a light desk before the camera: it is photographed, and the
        // crop screen shows the photo across the screen.
        var page = Bitmap.CreateBitmap(400, 534, Bitmap.Config.Argb8888);
        for (int y = 0; y < page.Height; y++)
            for (int x = 0; x < page.Width; x++)
                page.SetPixel(x, y, x >= 50 && x < 350 && y >= 60 && y < 470 ? unchecked((int)0xFF202020) : unchecked((int)0xFFE0E0E0));
        app.Device.Camera.Show(page);
        app.Until(() => app.Device.Find("imagePreview") != null);
        Assert.Equal(1080, app.Device.Find("imagePreview").Width);
        Tap(app, "Оставить");
        Tap(app, "Сохранить");
        app.Until(() => Texts(app).Any(t => t.Text == "Отсканированные страницы.pdf"));

        // The PDF's page holds the page cropped at the corners the crop screen found.
        var pdf = new PdfReader(System.IO.Path.Combine(DataManager.Instance.PathToTemp, "my.pdf"));
        Assert.Equal(1, pdf.NumberOfPages);
        var images = pdf.GetPageN(1).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject);
        Assert.All(images.Keys, key =>
        {
            var image = (PdfDictionary)PdfReader.GetPdfObject(images.Get(key));
            Assert.InRange(image.GetAsNumber(PdfName.Width).IntValue, 290, 310);
            Assert.InRange(image.GetAsNumber(PdfName.Height).IntValue, 395, 420);
        });

        // Its colour image (the other is its alpha) has the page's pixels through the scanner's
        // filter, each channel 2c - 25: the dark page's 0x20 is 39.
        var picture = images.Keys.Select(key => (PrStream)PdfReader.GetPdfObject(images.Get(key))).Single(image => PdfName.Devicergb.Equals(image.Get(PdfName.Colorspace)));
        int width = picture.GetAsNumber(PdfName.Width).IntValue, middle = (picture.GetAsNumber(PdfName.Height).IntValue / 2 * width + width / 2) * 3;
        Assert.Equal([39, 39, 39], PdfReader.GetStreamBytes(picture)[middle..(middle + 3)]);
    }
}
