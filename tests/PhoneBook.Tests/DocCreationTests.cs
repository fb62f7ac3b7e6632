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

    /// <summary>The shown text views of every window, topmost first.</summary>
    static IEnumerable<TextView> Texts(SignedInApp app) =>
        app.Device.Windows.SelectMany(w => All(w.DecorView)).OfType<TextView>().Where(t => t.IsShown);

    /// <summary>Waits for a text (a button's may follow its icon) and taps it.</summary>
    static void Tap(SignedInApp app, string text)
    {
        app.Until(() => Texts(app).Any(t => t.Text.Contains(text)));
        app.Device.Tap(Texts(app).First(t => t.Text.Contains(text)));
    }

    [StartFact]
    public void NewDocumentWithAFileIsSavedAndSentForApproval()
    {
        using var app = new SignedInApp("doccreation-file");
        var file = System.IO.Path.Combine(app.Device.Root, "sdcard", "Записка.png");
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
        using (var stream = File.Create(file))
            Bitmap.CreateBitmap(60, 80, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Png, 100, stream);
        app.Device.PickedFile = file;

        // The create-document folder, its sheet: a file from the device, its pages.
        Tap(app, "Я готовлю к отправке");
        Tap(app, "Создать проект документа");
        Tap(app, "Загрузить из файлов");
        Tap(app, "Добавить файл");
        app.Until(() => Texts(app).Any(t => t.Text == "Записка.png"));
        Tap(app, "Далее");
        app.Until(() => app.Device.Find("containerLayout") != null && app.Device.Find("Далее") is Button { Enabled: true });
        Tap(app, "Далее");

        // The card: category, short content, a recipient; saved, the document is on the server.
        Tap(app, "Категория документа");
        Tap(app, "Внутренний");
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
        Tap(app, "Отправить");
        Tap(app, "Отправить");
        var document = app.Data["documents"].OfType<JObject>().Single(d => (string)d["shortContent"] == "О проведении инвентаризации");
        app.Until(() => (bool?)document["csdrList"]?["isActive"] == true);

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
        Tap(app, "Отправить");
        Tap(app, "Отправить");
        var document = app.Data.Find("documents", "doc12");
        app.Until(() => (bool?)document["csdrList"]?["isActive"] == true);

        Assert.Equal(("ВН-47", "О выдаче спецодежды рабочим склада"), ((string)document["number"], (string)document["shortContent"]));
        Assert.Equal(count, app.Data["documents"].Count());
        Assert.Contains("dc_3", document["folderIds"].Values<string>());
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
