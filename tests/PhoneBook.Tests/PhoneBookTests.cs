using Android.Views;
using Android.Widget;
using Xunit;

namespace PhoneBook.Tests;

/// <summary>The phone book tab ("Справочник"): the organisation tree, search and a person's profile.</summary>
[Collection("Device")]
public class PhoneBookTests
{
    /// <summary>Opens the tab and taps the rows with these texts, one screen after another.</summary>
    static void Open(SignedInApp app, params string[] rows)
    {
        // The tab reads the tree when it opens: the sync after sign-in has ended first.
        app.Until(() => PhoneBook.Core.DataManager.Instance.GetLastSyncResult() != null && !PhoneBook.Core.DataManager.Instance.IsPerformingFullSync);
        app.Device.Tap("tab_phonebook");
        foreach (var row in rows)
        {
            Shown(app, row);
            app.Device.Tap(row);
        }
    }

    static void Shown(SignedInApp app, string id) => app.Until(() => app.Device.Find(id) != null);

    /// <summary>Opens the search by the toolbar's button of that image and waits for what the query finds.</summary>
    static void Search(SignedInApp app, string button, string query)
    {
        app.Device.Tap("@" + button);
        app.Device.Type("editText", query);
        Shown(app, "titleTv");
    }

    /// <summary>The texts of the views with that id in a list's rows, in order.</summary>
    static string[] Texts(SignedInApp app, string list, string id)
    {
        var rows = (ViewGroup)app.Device.Find(list);
        return Enumerable.Range(0, rows.ChildCount).Select(i => rows.GetChildAt(i).FindViewById<TextView>((int)typeof(PhoneBook.Droid.Resource.Id).GetField(id).GetValue(null))?.Text)
            .Where(t => t != null).ToArray();
    }

    [StartFact]
    public void BrowsingTheTreeLeadsToAPersonsProfile()
    {
        using var app = new SignedInApp("phonebook-tree");
        Open(app);
        Shown(app, "textView");
        // A root with one child department shows that child in its place (DepartmentHelper): "ООО «Южная логистика»" holds only "Склад".
        Assert.Equal(new[] { "АО «Северный завод»", "Склад" }, Texts(app, "phone_book_recycler_view", "textView"));

        Open(app, "АО «Северный завод»", "Бухгалтерия", "Сидоров");
        Shown(app, "user_position");
        Assert.Equal("Павел Андреевич", app.Text("first_name"));
        Assert.Equal("Главный бухгалтер", app.Text("user_position"));
        Assert.Equal(new[] { "Рабочий", "Факс", "Адрес", "Эл. почта", "Кабинет" }, Texts(app, "profile_recyclerView", "item_name"));
        Assert.Equal(new[] { "+7 (8182) 55-02-20", "+7 (8182) 55-02-21" }, Texts(app, "profile_recyclerView", "item_content")[..2]);
    }

    [StartFact]
    public void SearchByNameOpensTheFoundPerson()
    {
        using var app = new SignedInApp("phonebook-search");
        Open(app);
        Search(app, "search_icon", "Николаев");
        Assert.Equal("Склад", app.Text("subtitleTv"));

        app.Device.Tap("titleTv");
        Shown(app, "user_position");
        Assert.Equal("Николаев", app.Text("last_name"));
        Assert.Equal("Начальник склада", app.Text("user_position"));
    }

    [StartFact]
    public void SearchInADepartmentSaysNothingIsThereAndShowsOthersBelow()
    {
        using var app = new SignedInApp("phonebook-search-context");
        Open(app, "АО «Северный завод»", "Отдел кадров");
        Shown(app, "Петрова");
        Search(app, "search", "Сидоров");
        Assert.Equal("В этом разделе по запросу «сидоров» ничего не найдено", app.Text("nothing_found_text"));
        Assert.Equal("Бухгалтерия", app.Text("subtitleTv"));
    }

    [StartFact]
    public void ProfileCallsThroughTheDialerAfterConfirmationMailsAndAddsTheContact()
    {
        using var app = new SignedInApp("phonebook-profile");
        Open(app, "АО «Северный завод»", "Бухгалтерия", "Сидоров");
        Shown(app, "user_position");

        // The fax cannot be called: the toolbar's call button goes straight to the one work phone.
        app.Device.Tap("+7 (8182) 55-02-21");
        Assert.Null(app.Device.Find("android:message"));
        app.Device.Tap("@ic_toolbar_call");
        Assert.Equal("Позвонить по номеру +7 (8182) 55-02-20?", app.Text("android:message"));
        app.Device.Tap("Да");
        var call = app.Device.OtherAppIntents.Single();
        Assert.Equal((Android.Content.Intent.ActionCall, "tel:+7 (8182) 55-02-20"), (call.Action, call.Data.ToString()));

        // The phone's mail app takes the letter (the app checks for one first).
        app.Device.Tap("sidorov@sever.example");
        app.Device.Tap("Да");
        var mail = app.Device.OtherAppIntents.Last();
        Assert.Equal((Android.Content.Intent.ActionSendto, "mailto:sidorov@sever.example"), (mail.Action, mail.Data.ToString()));

        app.Device.Tap("addContactButton");
        var contact = app.Device.OtherAppIntents.Last();
        Assert.Equal((Android.Content.Intent.ActionInsertOrEdit, "Павел Андреевич Сидоров"), (contact.Action, contact.GetStringExtra(Android.Provider.ContactsContract.Intents.Insert.Name)));
    }

    [StartFact]
    public void ToolbarBackAndCloseReturnToTheOrganisations()
    {
        using var app = new SignedInApp("phonebook-back");
        Open(app, "АО «Северный завод»", "Бухгалтерия");
        Shown(app, "Сидоров");
        app.Device.Tap("@ic_arrow_back_black_24dp");
        Shown(app, "Бухгалтерия");
        app.Device.Tap("@icon_close");

        Assert.IsType<PhoneBook.Droid.PhoneBookFragment>(((AndroidX.Fragment.App.FragmentActivity)app.Device.TopActivity).SupportFragmentManager.Fragments.Single());
    }
}
