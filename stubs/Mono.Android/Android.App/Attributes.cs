// Stand-in for the component attributes of Android.App (Application, Activity, Service,
// BroadcastReceiver, IntentFilter, MetaData): the stand-in host reads MainLauncher and the
// [Application] class from them, and resolves intents that name no component by the intent filters
// (and Exported, for other apps' intents).
using Android.Content.PM;
using Android.Views;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool AllowBackup { get; set; }
		public bool Debuggable { get; set; }
		public bool LargeHeap { get; set; }
		public bool UsesCleartextTraffic { get; set; }
		public string NetworkSecurityConfig { get; set; }
		public string Name { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public string Name { get; set; }
		public bool Exported { get; set; }
		public bool NoHistory { get; set; }
		public bool ExcludeFromRecents { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
		public string TaskAffinity { get; set; }
		public bool AlwaysRetainTaskState { get; set; }
		public bool ClearTaskOnLaunch { get; set; }
		public bool FinishOnTaskLaunch { get; set; }
		public bool ResizeableActivity { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ServiceAttribute : Attribute
	{
		public string Name { get; set; }
		public bool Exported { get; set; }
		public bool Enabled { get; set; }
		public string Permission { get; set; }
		public string Process { get; set; }
		public ForegroundService ForegroundServiceType { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public string Name { get; set; }
		public bool Exported { get; set; }
		public bool Enabled { get; set; }
		public string Permission { get; set; }
		public string Label { get; set; }
		public bool DirectBootAware { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions)
		{
			Actions = actions;
		}

		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataHost { get; set; }
		public string DataPathPrefix { get; set; }
		public string DataPath { get; set; }
		public string DataPathPattern { get; set; }
		public string[] DataSchemes { get; set; }
		public string[] DataHosts { get; set; }
		public string[] DataPathPrefixes { get; set; }
		public string DataMimeType { get; set; }
		public bool AutoVerify { get; set; }
		public int Priority { get; set; }
		public string Label { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
	public sealed class MetaDataAttribute : Attribute
	{
		public MetaDataAttribute(string name) { Name = name; }
		public string Name { get; }
		public string Value { get; set; }
		public string Resource { get; set; }
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class UsesPermissionAttribute : Attribute
	{
		public UsesPermissionAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3,
	}

	/// <summary>
	/// Only the none and data-sync types are defined here; Android's enum has further foreground
	/// service types such as location and media playback.
	/// </summary>
	[Flags]
	public enum ForegroundService
	{
		TypeNone = 0,
		TypeDataSync = 1,
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
		User = 2,
		Behind = 3,
		Sensor = 4,
		Nosensor = 5,
		SensorLandscape = 6,
		SensorPortrait = 7,
		ReverseLandscape = 8,
		ReversePortrait = 9,
		FullSensor = 10,
		UserLandscape = 11,
		UserPortrait = 12,
		FullUser = 13,
		Locked = 14,
	}

	/// <summary>
	/// This holds a subset of Android's configuration-change flags, with the same values. The
	/// keyboard, navigation, touchscreen, layout-direction, mcc and mnc flags are not defined here.
	/// </summary>
	[Flags]
	public enum ConfigChanges
	{
		Orientation = 128,
		KeyboardHidden = 32,
		ScreenSize = 1024,
		UiMode = 512,
		Locale = 4,
		FontScale = 1073741824,
		ScreenLayout = 256,
		SmallestScreenSize = 2048,
		Density = 4096,
	}
}
