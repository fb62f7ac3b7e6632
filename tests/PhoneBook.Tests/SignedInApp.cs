using Android.Host;
using Microsoft.AspNetCore.Builder;
using PhoneBook.Core;
using Utility;

namespace PhoneBook.Tests;

/// <summary>
/// The app started on a fresh device against the server stand-in and signed in through its own
/// screens (onboarding skipped, login and password, a PIN code set twice, the fingerprint offered
/// then taken or not): the main screen is on top.
/// The device runs on the test's thread, as the launcher runs it.
/// </summary>
sealed class SignedInApp : IDisposable
{
    public Device Device { get; private set; }
    readonly WebApplication server;
    readonly string root;

    /// <param name="afterLogin">What the person does between the login and the PIN code (e.g. the web password).</param>
    public SignedInApp(string name, string login = "petrova", Action<SignedInApp> afterLogin = null, bool biometrics = false)
    {
        server = PhoneBook.Server.Program.Start().GetAwaiter().GetResult();
        string address = PhoneBook.Server.Program.Address(server);
        root = Path.Combine(TestHome.Path, name);
        Device = Device.Start(typeof(PhoneBook.Droid.Resource).Assembly, root);
        // As the launcher's --server does.
        DataManager.Instance.SetMainBaseAddress(address);
        File.WriteAllText(Path.Combine(StorageHelper.GetPersonalPath(), "obtenor_servers"), address);

        Device.Tap("Пропустить");
        Device.Type("login_field", login);
        Device.Type("password_field", login + "-pass");
        Device.Tap("login_btn");
        afterLogin?.Invoke(this);
        Until(() => Device.Find("fragment_pin_code_keyboard_view") != null);
        foreach (var digit in "1397")
            Device.Tap(digit.ToString());
        Until(() => Device.Find("fragment_pin_code_setting_retry_text_view") != null);
        foreach (var digit in "1397")
            Device.Tap(digit.ToString());
        // The device has a fingerprint enrolled: the app offers it for signing in.
        Until(() => Device.Find("Использовать биометрию для входа?") != null);
        Device.Tap(biometrics ? "Да" : "Нет");
        Until(() => Device.TopActivity is PhoneBook.Droid.MainActivity && Device.Find("main_tab_bar") != null);
        // The server's message for the main screen (the seed's) comes up over it.
        Until(() => Device.Find("Понятно") != null);
        Device.Tap("Понятно");
    }

    /// <summary>
    /// This app after the steps; where they fail it is disposed, as the caller gets none to dispose,
    /// so that the next test's device starts.
    /// </summary>
    public SignedInApp Then(Action<SignedInApp> steps)
    {
        try
        {
            steps(this);
            return this;
        }
        catch
        {
            Dispose();
            throw;
        }
    }

    /// <summary>Runs the device's main thread until the condition holds (replies from the server come back to it).</summary>
    public void Until(Func<bool> condition)
    {
        var end = DateTime.Now.AddSeconds(60);
        while (!condition())
        {
            if (DateTime.Now > end)
                throw new TimeoutException("Not reached; the screen:\n" + Device.Screen());
            Thread.Sleep(20);
            Device.RunUntilIdle();
        }
    }

    /// <summary>
    /// The app's process ends and the app starts again on the same device. What a new process
    /// would not know is forgotten: that the PIN code was entered (the PIN lock is made anew), the
    /// auto-lock's choices, the signing kit's loaded certificate, the main message shown.
    /// </summary>
    public void Restart()
    {
        SyncEnded();
        Device.Stop();
        Forget(typeof(PhoneBook.Droid.AdditionalAuthentication), "instance");
        Forget(typeof(AutoLockIntervalValues), "autoLockIntervalDict");
        typeof(AutoLockIntervalValues).GetProperty(nameof(AutoLockIntervalValues.AutoLockIntervalDefaultValue)).SetValue(null, 0);
        Forget(typeof(DocumentManager2.Common.Sign.SignNative), "instance");
        Forget(typeof(PhoneBook.Droid.MainActivity), "clientMessageShownFor");
        Device = Device.Start(typeof(PhoneBook.Droid.Resource).Assembly, root);
    }

    /// <summary>A private static field back to null, as a new process has it.</summary>
    static void Forget(Type type, string field) =>
        type.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);

    /// <summary>
    /// A full sync goes on on the device's main thread: it ends before the device stops, or it would
    /// never end and the next app of the test run (the same DataManager) could not sync.
    /// </summary>
    void SyncEnded() => Until(() => !DataManager.Instance.IsPerformingFullSync);

    /// <summary>The server stand-in's address, for what the organisation's staff do by a call to it.</summary>
    public string Address => PhoneBook.Server.Program.Address(server);

    /// <summary>The data the server stand-in answers from.</summary>
    public PhoneBook.Server.DataStore Data => PhoneBook.Server.Program.Data(server);

    public string Text(string id) => ((Android.Widget.TextView)Device.Find(id))?.Text;

    /// <summary>
    /// Signs out with the app's own exit (keys, storage, settings and PIN code cleared) before the
    /// device stops: DataManager and the app's other singletons are one per process, so the next
    /// signed-in app of the test run would find this user signed in.
    /// </summary>
    public void Dispose()
    {
        SyncEnded();
        var exit = PhoneBook.Droid.PhoneBookApplication.ExitAsync(((AndroidX.Fragment.App.FragmentActivity)Device.TopActivity).SupportFragmentManager, invokeLogOut: false);
        Until(() => exit.IsCompleted);
        Device.Stop();
        server.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
