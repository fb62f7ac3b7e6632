using Android.Graphics;
using Android.Widget;
using Xunit;
using Xunit.Abstractions;

namespace PhoneBook.Tests;

[Collection("Device")]
public class DocCreationTests
{
    readonly ITestOutputHelper output;
    public DocCreationTests(ITestOutputHelper output) => this.output = output;

    [StartFact]
    public void NewDocumentWithAFileIsSavedAndSentForApproval()
    {
        using var app = new SignedInApp("doccreation-file");
        try
        {
        app.Until(() => app.Device.Find("Я готовлю к отправке") != null);
        app.Device.Tap("Я готовлю к отправке");
        app.Until(() => app.Device.Find("chooseDocSource") != null);
        app.Device.Tap("chooseDocSource");
        output.WriteLine(app.Device.Screen());
        app.Device.Tap("Загрузить из файлов");
        output.WriteLine(app.Device.Screen());
        var file = System.IO.Path.Combine(app.Device.Root, "sdcard", "Записка.png");
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
        using (var stream = File.Create(file))
            Bitmap.CreateBitmap(60, 80, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Png, 100, stream);
        app.Device.PickedFile = file;
        var add = Texts(app).First(t => t.Text.Contains("Добавить файл"));
        app.Device.Tap(add);
        app.Until(() => app.Device.Find("Далее") is Button { Enabled: true });
        output.WriteLine(app.Device.Screen());
        app.Device.Tap("Далее");
        app.Until(() => app.Device.Find("Далее") is Button { Enabled: true });
        output.WriteLine(app.Device.Screen());
        app.Device.Tap("Далее");
        app.Device.RunUntilIdle();
        output.WriteLine(app.Device.Screen());
        app.Device.Tap(Texts(app).First(t => t.Text.Contains("Категория")));
        output.WriteLine(app.Device.Screen());
        app.Device.Tap("Внутренний");
        app.Until(() => app.Device.Find("Краткое содержание") != null);
        app.Device.Tap("Краткое содержание");
        output.WriteLine(app.Device.Screen());
        Texts(app).OfType<EditText>().Single().Text = "О проведении инвентаризации";
        app.Device.Tap("Готово");
        output.WriteLine(app.Device.Screen());
        app.Device.Tap("Добавить адресата");
        app.Until(() => AllTexts(app).Any(t => t.Text.Contains("Сидоров")));
        app.Device.Tap(AllTexts(app).First(t => t.Text.Contains("Сидоров")));
        output.WriteLine(app.Device.Screen());
        app.Device.Tap("Сохранить");
        app.Device.RunUntilIdle();
        output.WriteLine(app.Device.Screen());
        }
        catch
        {
            output.WriteLine(app.Device.Screen());
            throw;
        }
    }

    static IEnumerable<TextView> Texts(SignedInApp app) => All(app.Device.TopActivity.Window.DecorView).OfType<TextView>();

    static IEnumerable<TextView> AllTexts(SignedInApp app) => app.Device.Windows.SelectMany(w => All(w.DecorView)).OfType<TextView>();

    static IEnumerable<Android.Views.View> All(Android.Views.View view) =>
        new[] { view }.Concat(view is Android.Views.ViewGroup g ? Enumerable.Range(0, g.ChildCount).SelectMany(i => All(g.GetChildAt(i))) : []);
}
