// Part of the stand-in host: the device's own context (Android's ContextImpl), which every
// application, activity and service context answers through.
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Host
{
	sealed class DeviceContext : Context
	{
		readonly Device device;
		readonly Configuration configuration;
		Resources resources;
		Resources.Theme theme;

		public DeviceContext(Device device, Configuration configuration)
		{
			this.device = device;
			this.configuration = configuration;
		}

		public override Resources Resources => resources ??= new Resources(configuration, Android.Util.DisplayMetrics.Device);
		public override string PackageName => device.PackageName;
		public override PackageManager PackageManager => device.PackageManager;
		public override Context ApplicationContext => device.Application;
		public override ApplicationInfo ApplicationInfo => device.ApplicationInfo;
		public override Resources.Theme Theme => theme ??= new Resources.Theme();
		public override AssetManager Assets => new AssetManager(Path.Combine(device.AppFolder, "Assets"));
		public override ContentResolver ContentResolver => new ContentResolver();
		public override Java.IO.File FilesDir => Folder(device.DataDir, "files");
		public override Java.IO.File CacheDir => Folder(device.DataDir, "cache");
		public override Java.IO.File ExternalCacheDir => Folder(device.ExternalDataDir, "cache");
		public override Java.IO.File GetExternalFilesDir(string type) => Folder(device.ExternalDataDir, type == null ? "files" : Path.Combine("files", type));
		/// <summary>
		/// The mode argument is ignored in this stub; Android uses it to set the access mode of the
		/// folder it creates.
		/// </summary>
		public override Java.IO.File GetDir(string name, FileCreationMode mode) => Folder(device.DataDir, "app_" + name);
		public override Java.IO.File GetDatabasePath(string name) => new Java.IO.File(Folder(device.DataDir, "databases"), name);
		public override Android.OS.Looper MainLooper => Android.OS.Looper.MainLooper;
		public override Java.Lang.Object GetSystemService(string name) => device.GetSystemService(this, name);
		public override void StartActivity(Intent intent) => device.StartActivity(null, intent, null);
		public override ComponentName StartService(Intent service) => device.StartService(service);
		public override bool StopService(Intent service) => device.StopService(service);
		public override void SendBroadcast(Intent intent) => device.SendBroadcast(intent);
		public override Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => device.RegisterReceiver(receiver, filter);
		public override void UnregisterReceiver(BroadcastReceiver receiver) => device.UnregisterReceiver(receiver);
		public override ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) =>
			FileSharedPreferences.Open(Path.Combine(device.DataDir, "shared_prefs", name + ".xml"));
		public override Context CreateConfigurationContext(Configuration overrideConfiguration) => new DeviceContext(device, new Configuration(overrideConfiguration));
		/// <summary>
		/// Every permission counts as granted here, unlike Android, which answers Denied for a
		/// dangerous permission the user has not granted.
		/// </summary>
		public override Permission CheckSelfPermission(string permission) => Permission.Granted;

		static Java.IO.File Folder(string parent, string name)
		{
			string path = Path.Combine(parent, name);
			Directory.CreateDirectory(path);
			return new Java.IO.File(path);
		}
	}
}
