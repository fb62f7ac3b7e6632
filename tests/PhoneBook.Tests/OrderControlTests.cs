using Newtonsoft.Json.Linq;
using PhoneBook.Droid.Utility;
using Xunit;

namespace PhoneBook.Tests;

/// <summary>
/// xUnit runs tests of one collection one after another, never in parallel, so they can share the
/// single device.
/// </summary>
[Collection("Device")]
public class OrderControlTests
{
    /// <summary>
    /// The seed's order text, used both to find its row on screen and to find its record in the
    /// server data.
    /// </summary>
    const string Order = "Подготовить приказ об отпусках";

    /// <summary>The orders tab with the seed's order a1 (from ivanov to petrova) in its list.</summary>
    static SignedInApp OpenOrders(string name, string login = "petrova")
    {
        return new SignedInApp(name, login).Then(app =>
        {
            app.Device.Tap("tab_order_control");
            // The default list shows petrova's order without a filter; any other login first taps
            // "От меня" to reach it.
            if (login != "petrova")
            {
                app.Until(() => app.Device.Find("От меня") != null);
                app.Device.Tap("От меня");
            }
            app.Until(() => app.Device.Find(Order) != null);
        });
    }

    /// <summary>
    /// Single throws when no order or several orders have this text, so an added order must get a
    /// different text.
    /// </summary>
    static JToken ServerOrder(SignedInApp app, string text) =>
        app.Data["orders"].Single(x => (string)x["text"] == text);

    /// <summary>A second order from ivanov to petrova, on the server only.</summary>
    static void AddSecondOrder(SignedInApp app)
    {
        // Holds the data's lock so the clone and the add are not interleaved with other code
        // taking the same lock.
        lock (app.Data.Lock)
        {
            // The deep copy keeps the author, executor and status of a1; the new id and text let
            // the list and ServerOrder tell the two apart.
            var other = (JObject)ServerOrder(app, Order).DeepClone();
            other["id"] = "a9";
            other["text"] = "Сверить табель";
            app.Data["orders"].Add(other);
        }
    }

    [StartFact]
    public void ExecutorSendsAReportAndTheOrderGoesOnCheck()
    {
        using var app = OpenOrders("orders-report");
        app.Device.Tap(Order);
        app.Until(() => app.Device.Find("Отправить") != null);
        // Index 0 of GetCompoundDrawables is the left drawable, so the send button must show an
        // icon on its left.
        Assert.NotNull(((Android.Widget.TextView)app.Device.Find("Отправить")).GetCompoundDrawables()[0]);
        app.Device.Tap("Отправить");
        app.Device.Type("Отчёт", "Приказ подготовлен");
        app.Device.Tap("Готово");
        // The report counts as sent once the date line reads "Отправлено…"; only then does Back
        // return to the list.
        app.Until(() => app.Text("date_text_view")?.StartsWith("Отправлено") == true);
        app.Device.Back();

        app.Until(() => app.Text("status_title_view") == "На проверке");
        var order = ServerOrder(app, Order);
        // The server's status after the report is 1, which the list shows as "На проверке".
        Assert.Equal(1, (int)order["status"]);
        Assert.Equal("Приказ подготовлен", (string)order["comments"].Last["text"]);
    }

    [StartFact]
    public void OrdersDocumentLinkOpensTheDocument()
    {
        using var app = OpenOrders("orders-document-link");
        app.Device.Tap(Order);
        app.Until(() => app.Text("orderCommentDocTitleView") == "К документу №ВН-12/24 от 28.10.2024");
        app.Device.Tap("orderCommentDocTitleView");

        app.Until(() => app.Device.Find("№ВН-12/24 от 28.10.2024") != null);
    }

    [StartFact]
    public void AuthorEvaluatesTheOrderAsGood()
    {
        using var app = OpenOrders("orders-evaluate", "ivanov");
        app.Device.Tap(Order);
        app.Until(() => app.Device.Find("Оценить") != null);
        app.Device.Tap("Оценить");
        app.Device.Tap("Хорошо");
        app.Until(() => app.Device.Find("@ic_check_circle_24dp_highlighted") != null);
        app.Device.Back();
        app.Device.Tap("Завершённые");

        app.Until(() => app.Text("status_title_view") == "Хорошо");
        Assert.Equal(3, (int)ServerOrder(app, Order)["status"]);
    }

    [StartFact]
    public void OrderCreatedFromTheListGoesToTheServer()
    {
        using var app = OpenOrders("orders-create");
        app.Device.Tap("order_control_add_button");
        app.Device.Type("Что нужно сделать?", "Сверить табель");
        app.Device.Tap("Исполнитель");
        app.Device.Type("Исполнитель", "Козлова");
        app.Until(() => app.Device.Find("titleTv") != null);
        app.Device.Tap("titleTv");
        app.Device.Tap("order_creation_send_button");

        app.Until(() => app.Device.Find("Сверить табель") != null && app.Text("status_title_view") == "В работе");
        var order = ServerOrder(app, "Сверить табель");
        // Compared as one pair, so a failure shows both ids at once.
        Assert.Equal(("102", "104"), ((string)order["authorId"], (string)order["executorId"]));
    }

    /// <summary>A note on the device's card, as the file picker hands it.</summary>
    static void PickNote(SignedInApp app, string name)
    {
        // The file is written under the device's root, and PickedFile makes the picker hand it
        // back.
        var file = Path.Combine(app.Device.Root, "sdcard", name);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, "Табель за ноябрь");
        app.Device.PickedFile = file;
    }

    /// <summary>
    /// The list must hold exactly one id; that file's bytes are read back as UTF-8 text.
    /// </summary>
    static string ServerFileText(SignedInApp app, JToken fileIds) =>
        System.Text.Encoding.UTF8.GetString(app.Data.GetFile((string)fileIds.Single()).Value.Bytes);

    /// <summary>
    /// The microphone records from one tap to the next: the server holds the voice note as WAV of
    /// that length (16-bit mono, 16 kHz), and the picked file.
    /// </summary>
    [StartFact]
    public void OrderWithAVoiceNoteAndAFileIsOnTheServer()
    {
        using var app = OpenOrders("orders-voice");
        PickNote(app, "Табель.txt");
        app.Device.Tap("order_control_add_button");
        app.Device.Tap("@ic_microphone");
        // About one second of 16 kHz mono 16-bit audio is 16000 × 2 = 32000 bytes; the range below
        // allows up to three seconds of tap timing.
        Thread.Sleep(1000);
        app.Device.Tap("@ic_microphone");
        app.Until(() => app.Device.Find("@ic_trash") != null);
        app.Device.Tap("Добавить файл");
        app.Until(() => app.Device.Find("Табель.txt") != null);
        app.Device.Tap("Зафиксировать себе");
        app.Device.Tap("order_creation_send_button");

        // Only the new order has a non-null audio field, which Single then requires.
        app.Until(() => app.Data["orders"].Any(x => x["audio"].Type != JTokenType.Null));
        var order = app.Data["orders"].Single(x => x["audio"].Type != JTokenType.Null);
        var audio = app.Data.GetFile((string)order["audio"]).Value.Bytes;
        Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(audio, 0, 4));
        // The 44 subtracted is the standard WAV header, leaving only the sample bytes.
        Assert.InRange(audio.Length - 44, 32000, 96000);
        Assert.Equal("Табель за ноябрь", ServerFileText(app, order["fileIds"]));
    }

    [StartFact]
    public void AuthorsCommentWithAFileIsOnTheServer()
    {
        using var app = OpenOrders("orders-comment-file", "ivanov");
        PickNote(app, "Замечания.txt");
        app.Device.Tap(Order);
        app.Until(() => app.Device.Find("Комментарий с файлом") != null);
        app.Device.Tap("Комментарий с файлом");
        app.Device.Tap("Готово");

        // Waits for any comment with files; the check then reads the last comment, the one just
        // added.
        app.Until(() => ServerOrder(app, Order)["comments"].Any(x => x["fileIds"].Any()));
        Assert.Equal("Табель за ноябрь", ServerFileText(app, ServerOrder(app, Order)["comments"].Last["fileIds"]));
    }

    [StartFact]
    public void SearchShowsOnlyTheMatchingOrders()
    {
        using var app = OpenOrders("orders-search");
        // The second text "Сверить табель" lacks "приказ", so the search must hide it and keep the
        // seed's order.
        AddSecondOrder(app);
        app.Device.Tap("@ic_search");
        app.Device.Type("searchbar_edittext", "приказ");
        // Sends the keyboard's editor action, which runs the search.
        app.Device.Action("searchbar_edittext");

        app.Until(() => app.Device.Find(Order) != null);
        Assert.Null(app.Device.Find("Сверить табель"));
    }

    [StartFact]
    public void SearchingForTheLogOpensTheLogViewer()
    {
        using var app = OpenOrders("orders-log-viewer");
        app.Device.Tap("@ic_search");
        app.Device.Type("searchbar_edittext", "Журнал");
        app.Until(() => app.Device.Find("TagText") != null);
        // The first row of the found log opens the viewer, whose text must not be empty.
        app.Device.Item("listView1", 0);

        Assert.False(string.IsNullOrEmpty(app.Text("txt_dev2")));
    }

    [StartFact]
    public void StatisticsCountThePartnersOrders()
    {
        using var app = OpenOrders("orders-stats");
        lock (app.Data.Lock)
            ServerOrder(app, Order)["createdAt"] = DateTime.Now;
        app.Device.Tap("@ic_stats");
        app.Until(() => app.Device.Find("Иванов И. П.") != null);
        app.Device.Tap("Иванов И. П.");

        // The one seed order from Иванов gives the total row "Всего" with value "1".
        Assert.Equal(("Всего", "1"), (app.Text("title_view"), app.Text("value_view")));
    }

    /// <summary>
    /// Under "all" the orders of one partner are a group, which opens on its orders.
    /// </summary>
    [StartFact]
    public void OrdersOfOnePartnerOpenThroughTheirGroup()
    {
        using var app = OpenOrders("orders-group");
        AddSecondOrder(app);
        app.Device.Tap("Все");
        // Both orders share one partner, so the "all" list shows them as one group with count 2.
        app.Until(() => app.Text("count_text_view") == "2");
        app.Device.Tap("Иванов И. П.");
        app.Until(() => app.Device.Find("Сверить табель") != null);
        app.Device.Tap("Сверить табель");

        app.Until(() => app.Text("orderCommentSubtitleView") == "Сверить табель");
    }

    /// <summary>
    /// A voice note written as 16-bit stereo WAV reads back for the waveform as its first channel,
    /// every frame and nothing of the header.
    /// </summary>
    [Fact]
    public void VoiceNoteReadsBackItsFirstChannel()
    {
        var path = Path.Combine(TestHome.Path, "voice.wav");
        // Stereo 16-bit, so each frame is two shorts, left then right.
        var writer = new PcmWaveWriter(path, 2, 8000, 16);
        // The six shorts are three frames: the left samples are 100, -200 and 300, and the right
        // ones are 1, 2 and 3.
        writer.WriteSample16(new short[] { 100, 1, -200, 2, 300, 3 });
        writer.Close();

        var reader = new PcmWaveReader(path);
        var samples = reader.Read();
        reader.Close();

        Assert.Equal(new short[] { 100, -200, 300 }, samples);
        // 44 header bytes plus 3 frames × 2 channels × 2 bytes = 12 data bytes.
        Assert.Equal(44 + 12, new FileInfo(path).Length);
    }
}
