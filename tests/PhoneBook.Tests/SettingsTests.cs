using System.Reflection;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Views;
using Android.Widget;
using Firebase.Messaging;
using PhoneBook.Droid;
using Xunit;

namespace PhoneBook.Tests;

/// <summary>The settings tab and the app's outer entries: PIN code on a new start, push, deep links.</summary>
[Collection("Device")]
public class SettingsTests
{
    /// <summary>
    /// Both conditions must hold: MainActivity on top and its tab bar present.
    /// </summary>
    static bool OnMainScreen(SignedInApp app) => app.Device.TopActivity is MainActivity && app.Device.Find("main_tab_bar") != null;

    // The value shown beside a settings row's title.
    static string RowValue(SignedInApp app, string title) =>
        ((View)app.Device.Find(title).Parent).FindViewById<TextView>(Resource.Id.detailTextView).Text;

    /// <summary>From the settings tab: the row's screen, the choice on it once shown, back.</summary>
    static void Choose(SignedInApp app, string row, string choice)
    {
        app.Device.Tap("tab_settings");
        app.Device.Tap(row);
        // Waits until the choice is on screen, because the row's screen is not yet shown when the
        // tap returns.
        app.Until(() => app.Device.Find(choice) != null);
        app.Device.Tap(choice);
        // Back returns to the settings list, where RowValue can then read the row.
        app.Device.Back();
    }

    [StartFact]
    public void ChosenSyncPeriodIsKeptInTheSettings()
    {
        using var app = new SignedInApp("settings-sync-period");
        Choose(app, "Автообновление", "1 час");
        // Leaving the tab and coming back shows the settings list anew, so the row is read from
        // the stored value.
        app.Device.Tap("tab_documents");
        app.Device.Tap("tab_settings");

        Assert.Equal("1 час", RowValue(app, "Автообновление"));
        // The choice is written to the app's default shared preferences file as "sync_1_0".
        Assert.Contains("<string name=\"AutoSyncPeriodKey\">sync_1_0</string>",
            File.ReadAllText(Path.Combine(app.Device.DataDir, "shared_prefs", app.Device.PackageName + "_preferences.xml")));
    }

    [StartFact]
    public void UrgentOnlyTextNotificationsAreKept()
    {
        using var app = new SignedInApp("settings-notifications");
        Choose(app, "Уведомления", "Только по срочным");
        // Opening the row again shows which radio button is now checked.
        app.Device.Tap("Уведомления");

        // The group's second button, "Только по срочным" (the switches' details then say so too).
        app.Until(() => app.Device.Find("По всем")?.Parent is ViewGroup group && ((RadioButton)group.GetChildAt(1)).Checked);
    }

    [StartFact]
    public void SigningSwitchTurnsSigningOn()
    {
        using var app = new SignedInApp("settings-signing");
        // "switchView" is the switch on the signing screen; Choose taps it in place of a list
        // choice.
        Choose(app, "Электронная подпись", "switchView");

        Assert.Equal("Вкл.", RowValue(app, "Электронная подпись"));
    }

    [StartFact]
    public void LogoutReturnsToTheLoginScreen()
    {
        using var app = new SignedInApp("settings-logout");
        app.Device.Tap("tab_settings");
        app.Device.Tap("Выйти");
        // Logout ends on AuthorizationActivity; skipping its first screen leads to the login form.
        app.Until(() => app.Device.TopActivity is AuthorizationActivity && app.Device.Find("Пропустить") != null);
        app.Device.Tap("Пропустить");

        Assert.NotNull(app.Device.Find("login_field"));
    }

    [StartFact]
    public void NewStartAsksThePinCodeAndRefusesAWrongOne()
    {
        using var app = new SignedInApp("settings-pin");
        // Restart forgets that the PIN code was entered, so PinCodeActivity is on top first.
        app.Restart();
        Assert.IsType<PinCodeActivity>(app.Device.TopActivity);

        foreach (var digit in "2468")
            app.Device.Tap(digit.ToString());
        // The wrong code "2468" brings up the error text and leaves the PIN screen on top.
        app.Until(() => app.Device.Find("Неверный код-пароль") != null);
        Assert.IsType<PinCodeActivity>(app.Device.TopActivity);

        foreach (var digit in "1397")
            app.Device.Tap(digit.ToString());
        app.Until(() => OnMainScreen(app));
        // The default auto-lock ("Через 10 минут") counts from the code's entry.
        var timer = typeof(PhoneBook.Core.BaseAdditionalAuthentication).GetField("idleTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdditionalAuthentication.Instance);
        // The private idleTimer is read by reflection from the AdditionalAuthentication instance.
        // The tuple checks that it has started and that its interval is 10 minutes (a uint).
        Assert.Equal((true, 10u), ((bool)timer.GetType().GetProperty("IsStarted").GetValue(timer), (uint)timer.GetType().GetProperty("IntervalInMinutes").GetValue(timer)));
    }

    /// <summary>A new key container of petrova's on the device's card, with the signing settings open; its folder.</summary>
    static string ContainerOnTheCard(SignedInApp app)
    {
        // The container's folder lies under the device's root, in its sdcard folder.
        var folder = System.IO.Path.Combine(app.Device.Root, "sdcard", "petrova-key");
        ACSPClientApp.KeyContainer.Create(folder, "petrova-key", null, ACSPClientApp.Gost.R2012Short);
        // Leaves the signing settings screen open for the caller.
        app.Device.Tap("tab_settings");
        app.Device.Tap("Электронная подпись");
        return folder;
    }

    [StartFact]
    public void ContainerFolderPickedInTheSigningSettingsIsImported()
    {
        using var app = new SignedInApp("settings-cert-import");
        // PickedFile is set before the tap, so the picker opened by "Импорт сертификата" returns
        // this folder.
        app.Device.PickedFile = ContainerOnTheCard(app);
        app.Device.Tap("Импорт сертификата");

        app.Until(() => app.Device.Find("Новый сертификат импортирован") != null);
        Assert.Equal("petrova-key", Settings.Instance.SignCryptoContainerAlias);

        // The kit keeps the chosen container on the device: it is still loaded at the next start.
        app.Restart();
        foreach (var digit in "1397")
            app.Device.Tap(digit.ToString());
        // Restart forgot that the main message was shown, so it comes up again and must be
        // dismissed.
        app.Until(() => app.Device.Find("Понятно") != null);
        app.Device.Tap("Понятно");
        app.Device.Tap("tab_settings");
        app.Device.Tap("Электронная подпись");
        Assert.Equal("Установлен", RowValue(app, "Сертификат"));
    }

    /// <summary>A container whose certificate file is damaged is refused with the app's alert.</summary>
    [StartFact]
    public void ContainerWithADamagedCertificateIsNotImported()
    {
        using var app = new SignedInApp("settings-cert-damaged");
        app.Device.PickedFile = ContainerOnTheCard(app);
        var certificate = System.IO.Path.Combine(app.Device.PickedFile, "certificate.cer");
        // Keeps only the first 100 bytes of the certificate file.
        System.IO.File.WriteAllBytes(certificate, System.IO.File.ReadAllBytes(certificate)[..100]);
        app.Device.Tap("Импорт сертификата");

        app.Until(() => app.Device.Find("Новый сертификат не импортирован") != null);
    }

    [StartFact]
    public void FirstSessionOffersToTurnAutoLockOff()
    {
        using var app = new SignedInApp("settings-auto-lock");
        app.Device.Tap("tab_settings");
        app.Device.Tap("Код-пароль и биометрия");
        app.Device.Tap("Автоблокировка");
        Assert.NotNull(app.Device.Find("Выключена"));
    }

    [StartFact]
    public void FingerprintOfferedAfterThePinCodeOpensTheAppOnANewStart()
    {
        // With biometrics set, SignedInApp answers "Да" to the fingerprint offer.
        using var app = new SignedInApp("settings-biometrics", biometrics: true);
        app.Restart();
        Assert.Equal("Приложите палец для входа", app.Text("android:title"));

        // Finger simulates the enrolled finger on the sensor.
        app.Device.Finger();
        app.Until(() => OnMainScreen(app));
    }

    [StartFact]
    public void PushMessageShowsANotificationThatOpensTheApp()
    {
        using var app = new SignedInApp("settings-push");
        // Back closes the only activity, so none is on top.
        app.Device.Back();
        Assert.Null(app.Device.TopActivity);

        FirebaseMessaging.Send(app.Device.Application, new RemoteMessage("server", new Dictionary<string, string> { ["orderId"] = "a1", ["body"] = "Новое поручение" }, null));
        app.Device.RunUntilIdle();
        // Exactly one notification, with the title "Задание" and the message's body as its text.
        var notification = Assert.Single(app.Device.Notifications);
        Assert.Equal(("Задание", "Новое поручение"), (notification.Title, notification.Text));

        app.Device.Tap(notification);
        app.Until(() => (app.Device.TopActivity as MainActivity)?.GetCurrentFragment() is TodoOrderInWorkFragment);
        app.Until(() => app.Device.Find("Подготовить приказ об отпусках") != null);
    }

    [StartFact]
    public void DocumentLinkOpensTheDocumentInTheOpenApp()
    {
        using var app = new SignedInApp("settings-link");

        // Open returns true when an activity takes the view intent. The BROWSABLE category makes
        // it a link as a browser would send it, and its id names the seeded document.
        Assert.True(app.Device.Open(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://app.docs.example/?id=doc1")).AddCategory(Intent.CategoryBrowsable)));
        app.Until(() => (app.Device.TopActivity as MainActivity)?.GetCurrentFragment() is DocumentItemFragment);
        app.Until(() => app.Device.Find("№ Вх-125/24") != null);
    }

    [StartFact]
    public void PinCodeLengthsAreOfferedOnceEach()
    {
        using var app = new SignedInApp("settings-pin-lengths");
        app.Device.Tap("tab_settings");
        app.Device.Tap("Код-пароль и биометрия");
        app.Device.Tap("Сменить код-пароль");
        foreach (var digit in "1397")
            app.Device.Tap(digit.ToString());
        app.Until(() => app.Device.Find("fragment_pin_code_setting_select_type_button") != null);
        app.Device.Tap("fragment_pin_code_setting_select_type_button");

        // The screen dump is searched for every quoted "N-значный" label and compared as a
        // sequence, so a label offered twice fails the test.
        Assert.Equal(new[] { "4-значный", "6-значный" }, Regex.Matches(app.Device.Screen(), "\"(\\d-значный)\"").Select(m => m.Groups[1].Value));
    }

    [StartFact]
    public void CryptoSettingsTellTheCertificatesState()
    {
        using var app = new SignedInApp("settings-crypto");
        app.Device.Tap("tab_settings");
        app.Device.Tap("Электронная подпись");
        // While signing is off, the certificate's row is disabled.
        Assert.False(app.Device.Find("Сертификат").Enabled);

        // Signing on: the certificate's row is in force.
        app.Device.Tap("Настройки подписи");
        Assert.True(app.Device.Find("Сертификат").Enabled);
    }

    [StartFact]
    public void SecureConnectionAsksTheLicenceAndTheKitRefusesTheKey()
    {
        using var app = new SignedInApp("settings-licence");
        // A key container the device holds already, chosen for signing.
        var folder = Directory.CreateTempSubdirectory().FullName;
        ACSPClientApp.KeyContainer.Create(folder, "licence-test", null, ACSPClientApp.Gost.R2012Short);
        // The container is imported into the process-wide signing kit, and its alias is chosen for
        // signing.
        Settings.Instance.SignCryptoContainerAlias = DocumentManager2.Common.Sign.SignNative.Instance.ImportContainer(folder);

        app.Device.Tap("titleLabel");
        app.Device.Tap("Подключить");
        app.Until(() => app.Device.Find("Ключ лицензии") != null);
        // Twenty-five characters typed are shown as five upper-case groups of five joined by
        // hyphens.
        app.Device.Type("Ключ лицензии", "abcde12345abcde12345abcde");
        Assert.NotNull(app.Device.Find("ABCDE-12345-ABCDE-12345-ABCDE"));
        app.Device.Tap("ОК");

        Assert.NotNull(app.Device.Find("Не удалось установить лицензию"));
        app.Device.Tap("Отмена");
        // Cancelling the refused licence leaves the documents folders screen on top.
        Assert.IsType<DocumentFoldersFragment>(((MainActivity)app.Device.TopActivity).GetCurrentFragment());
        // The signing kit is one per process: the next test's device holds no container.
        DocumentManager2.Common.Sign.SignNative.Instance.DeleteCert("licence-test");
        DocumentManager2.Common.Sign.SignNative.Instance.ResetCertificate();
    }
}
