using System.Runtime.CompilerServices;

namespace PhoneBook.Tests;

/// <summary>
/// The app keeps its files in the user's home folder (StorageHelper.GetPersonalPath): the tests
/// give it a fresh one of its own.
/// </summary>
static class TestHome
{
    public static readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PhoneBook.Tests-" + Guid.NewGuid());

    [ModuleInitializer]
    internal static void Init()
    {
        Directory.CreateDirectory(Path);
        Environment.SetEnvironmentVariable("HOME", Path);
    }
}

/// <summary>
/// The main thread's context for the tests that make DataManager without a device: work goes to the
/// thread pool, or, while a device runs, to its main thread, as DataManager keeps the context it was
/// made on for the whole test run.
/// </summary>
sealed class MainThreadContext : SynchronizationContext
{
    public override void Post(SendOrPostCallback d, object state)
    {
        if (Android.Host.Device.Current != null)
            new Android.OS.LooperSynchronizationContext(Android.OS.Looper.MainLooper).Post(d, state);
        else
            base.Post(d, state);
    }
}
