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
