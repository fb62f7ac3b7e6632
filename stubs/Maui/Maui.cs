// Stand-in for Microsoft.Maui's ApplicationModel, Devices and Networking members that the app calls:
// the stand-in device (a phone, Android 13) on this machine's network.
namespace Microsoft.Maui.ApplicationModel
{
	public static class VersionTracking
	{
		static readonly List<string> versions = new();

		public static bool IsFirstLaunchEver { get; private set; }

		/// <summary>Remembers the app's version (for this run).</summary>
		public static void Track()
		{
			// The history is kept in memory only, so IsFirstLaunchEver is true on the first Track
			// of every process, whereas MAUI keeps the history in preferences across launches.
			var context = Android.App.Application.Context;
			string version = context?.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
			IsFirstLaunchEver = versions.Count == 0;
			if (!versions.Contains(version))
				versions.Add(version);
		}

		public static IEnumerable<string> VersionHistory => versions;
	}
}

namespace Microsoft.Maui.ApplicationModel.DataTransfer
{
	public static class Clipboard
	{
		public static Task SetTextAsync(string text)
		{
			var manager = (Android.Content.ClipboardManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.ClipboardService);
			manager.PrimaryClip = Android.Content.ClipData.NewPlainText("text", text);
			return Task.CompletedTask;
		}
	}
}

namespace Microsoft.Maui.Devices
{
	public readonly struct DeviceIdiom
	{
		readonly string name;
		DeviceIdiom(string name) { this.name = name; }
		public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");
		public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");
		public override string ToString() => name;
	}

	public readonly struct DevicePlatform
	{
		readonly string name;
		DevicePlatform(string name) { this.name = name; }
		public static DevicePlatform Android { get; } = new DevicePlatform("Android");
		public override string ToString() => name;
	}

	public static class DeviceInfo
	{
		public static DeviceIdiom Idiom => DeviceIdiom.Phone;
		public static DevicePlatform Platform => DevicePlatform.Android;
		public static string VersionString => Android.OS.Build.VERSION.Release;
		public static string Model => Android.OS.Build.Model;
		public static string Manufacturer => Android.OS.Build.Manufacturer;
	}
}

namespace Microsoft.Maui.Networking
{
	public enum NetworkAccess
	{
		Unknown = 0,
		None = 1,
		Local = 2,
		ConstrainedInternet = 3,
		Internet = 4,
	}

	public interface IConnectivity
	{
		NetworkAccess NetworkAccess { get; }
	}

	public static class Connectivity
	{
		public static IConnectivity Current { get; } = new DeviceConnectivity();

		/// <summary>The device is on this machine's network.</summary>
		sealed class DeviceConnectivity : IConnectivity
		{
			/// <summary>
			/// This is always Internet, unlike MAUI, which reports the device's actual connection.
			/// </summary>
			public NetworkAccess NetworkAccess => NetworkAccess.Internet;
		}
	}
}
