using System.Text.RegularExpressions;
using Android.Host;
using Android.Views;
using Android.Widget;
using Xunit;

namespace PhoneBook.Tests;

[Collection("Device")]
public class OrganizerTests
{
    // seed.json: petrova's document Вх-125/24 is due and on control that day; her order to 25 November.
    static readonly DateTime Due = new(2024, 11, 20);

    /// <summary>Signed in, the organizer tab opened and stepped back with its toolbar arrow, week by week, to the week of <see cref="Due"/>.</summary>
    static SignedInApp OpenWeekOfDue(string name)
    {
        return new SignedInApp(name).Then(app =>
        {
            app.Device.Tap("Органайзер");
            var monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
            for (int weeks = (monday - Due.AddDays(-2)).Days / 7; weeks > 0; weeks--)
                app.Device.Tap("@ic_arrow_left");
            app.Until(() => Counter(app, Due, "Документы") != "");
        });
    }

    /// <summary>A day's tile of the week (Задания, Контроль, Документы): its icon, then its title.</summary>
    static ViewGroup Tile(SignedInApp app, DateTime day, string title)
    {
        var row = (ViewGroup)app.Device.Find(day.ToString("d MMMM")).Parent;
        for (int i = 0; ; i++)
            if (row.GetChildAt(i) is ViewGroup tile && ((TextView)tile.GetChildAt(1)).Text == title)
                return tile;
    }

    /// <summary>The count drawn on a tile's icon, "" when none.</summary>
    static string Counter(SignedInApp app, DateTime day, string title) =>
        Regex.Match(Device.Describe(Tile(app, day, title).GetChildAt(0)), "drawn \"(.*?)\"").Groups[1].Value;

    [StartFact]
    public void TheWeekShowsTheDaysCountsFromTheServer()
    {
        using var app = OpenWeekOfDue("organizer-week");
        Assert.Equal("1", Counter(app, Due, "Документы"));
        Assert.Equal("1", Counter(app, Due, "Контроль"));
        Assert.Equal("", Counter(app, Due.AddDays(-1), "Документы"));
        Assert.Equal("", Counter(app, Due, "Задания"));

        // The tab tapped again goes back to the current week.
        app.Device.Tap("Органайзер");
        app.Until(() => app.Device.Find(DateTime.Today.ToString("d MMMM")) != null);
    }

    /// <summary>seed.json: petrova's Вх-210 is due and on control two days from today, her order to kozlova today.</summary>
    [StartFact]
    public void TheCurrentWeekOpensItsItems()
    {
        using var app = new SignedInApp("organizer-current");
        app.Device.Tap("Органайзер");
        app.Until(() => Counter(app, DateTime.Today, "Задания") == "1");
        var due = DateTime.Today.AddDays(2);
        if (due.DayOfWeek == DayOfWeek.Monday || due.DayOfWeek == DayOfWeek.Tuesday)
            app.Device.Tap("@ic_arrow_right");
        app.Until(() => Counter(app, due, "Контроль") == "1");
        app.Device.Tap(Tile(app, due, "Контроль"));
        app.Until(() => app.Text("titleTextView") == $"Вх-210 от {DateTime.Today.AddDays(-1):dd.MM.yyyy}");
    }

    [StartFact]
    public void ADaysListsOpenTheirDocumentsAndOrders()
    {
        using var app = OpenWeekOfDue("organizer-lists");
        // The day's control list: the document is on control, none is off it.
        app.Device.Tap(Tile(app, Due, "Контроль"));
        app.Until(() => app.Text("titleTextView") == "Вх-125/24 от 05.11.2024");
        app.Device.Tap("Снято с контроля");
        app.Until(() => app.Text("txtNoDataTitle") == "Документов\nна контроле нет");
        app.Device.Back();

        foreach (var list in new[] { "Документы", "Контроль" })
        {
            app.Device.Tap(Tile(app, Due, list));
            app.Until(() => app.Text("titleTextView") == "Вх-125/24 от 05.11.2024");
            app.Device.Tap("titleTextView");
            app.Until(() => app.Device.Find("Исполнитель") != null);
            app.Device.Back();
            app.Device.Back();
        }

        app.Device.Tap("@ic_arrow_right");
        app.Until(() => Counter(app, Due.AddDays(5), "Задания") == "1");
        app.Device.Tap(Tile(app, Due.AddDays(5), "Задания"));
        app.Until(() => app.Text("content_view") == "Подготовить приказ об отпусках");
        app.Device.Tap("content_view");
        app.Until(() => app.Text("orderCommentSubtitleView") == "Подготовить приказ об отпусках");
    }
}
