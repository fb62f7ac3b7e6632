// Stand-in for Android.Content.PM: the device's package manager knows the installed app, as its
// AndroidManifest.xml describes it, and finds the activities (its own, the phone's other apps') that
// take an intent.
using Android.Runtime;

namespace Android.Content.PM
{
	[Register("android/content/pm/PackageManager", DoNotGenerateAcw = true)]
	public class PackageManager : Java.Lang.Object
	{
		readonly Android.Host.Device device;

		internal PackageManager(Android.Host.Device device)
		{
			this.device = device;
		}

		public PackageInfo GetPackageInfo(string packageName, Android.Content.PM.PackageInfoFlags flags)
		{
			// Only the app's own package is known: any other name throws NameNotFoundException,
			// where Android answers for every installed package.
			if (packageName != device.PackageName)
				throw new NameNotFoundException(packageName);
			// FirstInstallTime and LastUpdateTime stay 0 here, while Android fills both with the
			// package's install times.
			return new PackageInfo { PackageName = device.PackageName, VersionName = device.VersionName, VersionCode = device.VersionCode, LongVersionCode = device.VersionCode };
		}

		public PackageInfo GetPackageInfo(string packageName, int flags) => GetPackageInfo(packageName, (Android.Content.PM.PackageInfoFlags)flags);

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => GetPackageInfo(packageName, (Android.Content.PM.PackageInfoFlags)flags.Value);

		public ApplicationInfo GetApplicationInfo(string packageName, Android.Content.PM.PackageInfoFlags flags) =>
			packageName == device.PackageName ? device.ApplicationInfo : throw new NameNotFoundException(packageName);

		/// <summary>The intent that starts the app's launcher activity.</summary>
		public Intent GetLaunchIntentForPackage(string packageName) =>
			packageName == device.PackageName ? new Intent(Intent.ActionMain) { Component = new ComponentName(packageName, device.MainLauncher) }.AddCategory(Intent.CategoryLauncher) : null;

		/// <summary>
		/// Reports no feature at all, camera and NFC included, unlike Android, which answers from
		/// the device's hardware.
		/// </summary>
		public bool HasSystemFeature(string name) => false;

		public IList<ResolveInfo> QueryIntentActivities(Intent intent, Android.Content.PM.PackageInfoFlags flags) => device.ResolveActivities(intent);

		public ResolveInfo ResolveActivity(Intent intent, Android.Content.PM.PackageInfoFlags flags) => device.ResolveActivities(intent).FirstOrDefault();

		/// <summary>The flags of Android 13's GetPackageInfo, as a value (inside this class the enum is named in full).</summary>
		[Register("android/content/pm/PackageManager$PackageInfoFlags", DoNotGenerateAcw = true)]
		public sealed class PackageInfoFlags : Java.Lang.Object
		{
			PackageInfoFlags(long value) => Value = value;

			public long Value { get; }

			public static PackageInfoFlags Of(long value) => new PackageInfoFlags(value);
		}

		[Register("android/content/pm/PackageManager$NameNotFoundException", DoNotGenerateAcw = true)]
		public class NameNotFoundException : Java.Lang.Exception
		{
			public NameNotFoundException() { }
			public NameNotFoundException(string name) : base(name) { }
		}

		public const string FeatureCamera = "android.hardware.camera";
		public const string FeatureNfc = "android.hardware.nfc";
	}

	[Register("android/content/pm/PackageInfo", DoNotGenerateAcw = true)]
	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string VersionName { get; set; }
		public int VersionCode { get; set; }
		public long LongVersionCode { get; set; }
		public long FirstInstallTime { get; set; }
		public long LastUpdateTime { get; set; }
	}

	[Register("android/content/pm/ApplicationInfo", DoNotGenerateAcw = true)]
	public class ApplicationInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string DataDir { get; set; }
		public string NativeLibraryDir { get; set; }
		public string SourceDir { get; set; }
		public ApplicationInfoFlags Flags { get; set; }
		public int TargetSdkVersion { get; set; } = 33;
		// The first uid Android gives to an installed app.
		public int Uid { get; set; } = 10000;
	}

	[Flags]
	public enum ApplicationInfoFlags
	{
		System = 1,
		Debuggable = 2,
	}

	/// <summary>
	/// Has no members, unlike Android's ResolveInfo, which describes the matched activity.
	/// </summary>
	[Register("android/content/pm/ResolveInfo", DoNotGenerateAcw = true)]
	public class ResolveInfo : Java.Lang.Object
	{
	}

	[Flags]
	public enum PackageInfoFlags
	{
		Activities = 1,
		MetaData = 128,
		Signatures = 64,
		MatchDefaultOnly = 65536,
	}

	public enum Permission
	{
		Denied = -1,
		Granted = 0,
	}
}
