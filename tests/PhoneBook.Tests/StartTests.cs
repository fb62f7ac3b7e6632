/*
 * Drives the app's start on a Device: each test starts the app in its own folder under TestHome,
 * taps views by id or by their text, and checks which screen follows. The plain tests stop the
 * device in finally, and the others dispose their SignedInApp. All of them are in the Device
 * collection, which xUnit does not run in parallel, and StartFact skips them while the app
 * assembly has no MainLauncher activity.
 */
using Android.App;
using Android.Host;
using Android.Widget;
using Xunit;
using R = PhoneBook.Droid.Resource;

namespace PhoneBook.Tests;

/// <summary>A test of the app's start: it runs once the app's MainLauncher activity is in the build.</summary>
sealed class StartFactAttribute : FactAttribute
{
    public StartFactAttribute()
    {
        // Scans every type of the app's assembly for an Activity attribute with MainLauncher set,
        // and with none xUnit reports these tests as skipped.
        if (!typeof(R).Assembly.GetTypes().Any(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).OfType<ActivityAttribute>().Any(a => a.MainLauncher)))
            Skip = "The app's MainLauncher activity is not in the build yet.";
    }
}

[Collection("Device")]
public class StartTests
{
    // Started as the launcher starts it: the app's [Application], then its MainLauncher activity.
    static Device Start(string name, IDictionary<string, string> environment = null) =>
        Device.Start(typeof(R).Assembly, Path.Combine(TestHome.Path, name), environment);

    /// <summary>
    /// Throws if the view is missing or is not a TextView, which fails the test.
    /// </summary>
    static string Text(Device device, string id) => ((TextView)device.Find(id)).Text;

    [StartFact]
    public void NewUserGetsTheOnboardingWhoseButtonsLeadToLogin()
    {
        var device = Start("start-new-user");
        try
        {
            var app = device.TopActivity;
            // Expected texts come from the app's string resources, so the test follows whatever
            // language they hold.
            Assert.Equal(app.GetString(R.String.first_screen_header_statements_reports), Text(device, "titleTextView"));

            device.Tap("nextButton");
            Assert.Equal(app.GetString(R.String.first_screen_header_contracts), Text(device, "titleTextView"));

            // Tap takes a view id, as above, or a visible text, here the skip button's label.
            device.Tap(app.GetString(R.String.skip_btn));
            Assert.NotNull(device.Find("login_field"));
        }
        finally
        {
            device.Stop();
        }
    }

    [StartFact]
    public void DeviceWithSuOnItsPathIsRefused()
    {
        // Start uses this same folder under TestHome, so the empty su file is in place before the
        // app starts, and the PATH given to the device names /sbin.
        var root = Path.Combine(TestHome.Path, "start-rooted");
        Directory.CreateDirectory(Path.Combine(root, "sbin"));
        File.WriteAllText(Path.Combine(root, "sbin", "su"), "");
        var device = Start("start-rooted", new Dictionary<string, string> { ["PATH"] = "/system/bin:/sbin" });
        try
        {
            // The check uses StartsWith because the dialog's message may carry more after the
            // resource text.
            Assert.StartsWith(device.TopActivity.GetString(R.String.error_root_detected), Text(device, "android:message"));
            Assert.Null(device.Find("titleTextView"));
        }
        finally
        {
            device.Stop();
        }
    }

    [StartFact]
    public void LoginInformationListsTheStepsUntilClosed()
    {
        var device = Start("start-login-info");
        try
        {
            var app = device.TopActivity;
            device.Tap(app.GetString(R.String.skip_btn));
            device.Tap("info_btn");
            Assert.Equal("1.", Text(device, "number"));
            Assert.NotNull(device.Find(app.GetString(R.String.login_instruction_step_3)));

            device.Tap("confirmButton");
            Assert.Null(device.Find("instructionStep"));
        }
        finally
        {
            device.Stop();
        }
    }

    /// <summary>kozlova's new device waits, showing its code, until she confirms it (as on the web: a call to the server).</summary>
    [StartFact]
    public void NewDeviceConfirmedWithItsCodeSignsIn()
    {
        // The callback waits for the three code fields, joins their texts and posts them with the
        // login to the test server. EnsureSuccessStatusCode throws on a non-success reply, which
        // fails the test.
        using var app = new SignedInApp("start-device-confirmation", "kozlova", app =>
        {
            app.Until(() => app.Device.Find("verify_first_code_number") != null);
            string code = app.Text("verify_first_code_number") + app.Text("verify_second_code_number") + app.Text("verify_third_code_number");
            using var http = new HttpClient();
            http.PostAsync(app.Address + "/auth/confirm", new StringContent("{\"login\":\"kozlova\",\"password\":\"kozlova-pass\",\"code\":\"" + code + "\"}")).Result.EnsureSuccessStatusCode();
        });
    }

    [StartFact]
    public void WebPasswordAskedAtSignInLetsTheUserIn()
    {
        using var app = new SignedInApp("start-web-password", "sidorov", app =>
        {
            // Until polls until the password field appears, and the name field must already show
            // the account holder's full name.
            app.Until(() => app.Device.Find("passwordInput") != null);
            Assert.Equal("Сидоров Павел Андреевич", app.Text("fioInput"));
            app.Device.Type("passwordInput", "sidorov-web");
            app.Device.Tap("loginBtn");
        });
    }

    /// <summary>nikolaev's certificate ends within days: the next start, past the PIN code, offers to prolong it.</summary>
    [StartFact]
    public void CertificateNearItsEndIsOfferedForProlongation()
    {
        using var app = new SignedInApp("start-prolongation", "nikolaev");
        // Restart brings the app back to the PIN screen, where the digits are tapped by their
        // text.
        app.Restart();
        foreach (var digit in "1397")
            app.Device.Tap(digit.ToString());
        app.Until(() => app.Device.TopActivity is PhoneBook.Droid.CertProlongationActivity);
    }

    [StartFact]
    public void RevokedCertificateSignsOutToItsInstruction()
    {
        // The certificate is revoked on the server after sign-in, and opening the organizer tab is
        // then expected to lead to the revocation instruction fragment.
        using var app = new SignedInApp("start-revoked");
        using (var http = new HttpClient())
            http.PostAsync(app.Address + "/cert/revoke", new StringContent("{\"login\":\"petrova\"}")).Result.EnsureSuccessStatusCode();
        app.Device.Tap("tab_organizer");
        app.Until(() => app.Device.Screen().Contains("CertRevokedInstructionFragment"));
    }

    [StartFact]
    public void LoginAndPinCodeOpenTheMainScreenWithTheUsersFolders()
    {
        using var app = new SignedInApp("start-login");
        // Until waits for the folder list to load before its first title is read.
        app.Until(() => app.Device.Find("document_folder_item_title") != null);
        Assert.Equal("На рассмотрение", app.Text("document_folder_item_title"));
        // The device's certificate, issued at sign-in, names the user.
        Assert.Contains("CN=Петрова", new System.Security.Cryptography.X509Certificates.X509Certificate2(PhoneBook.Core.DataManager.CrtPath).Subject);
    }
}
