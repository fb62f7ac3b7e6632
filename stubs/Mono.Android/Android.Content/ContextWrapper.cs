// Stand-in for Android.Content.ContextWrapper: a context that answers through its base context.
using Android.Runtime;

namespace Android.Content
{
	[Register("android/content/ContextWrapper", DoNotGenerateAcw = true)]
	public class ContextWrapper : Context
	{
		public ContextWrapper(Context @base)
		{
			BaseContext = @base;
		}

		protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		protected ContextWrapper()
		{
		}

		public Context BaseContext { get; private set; }

		protected virtual void AttachBaseContext(Context @base)
		{
			// Overwrites any context already attached, whereas Android's
			// ContextWrapper.attachBaseContext throws IllegalStateException when a base context is
			// already set.
			BaseContext = @base;
		}

		/// <summary>The stand-in host attaches the device's context to a component it creates.</summary>
		internal void Attach(Context @base) => AttachBaseContext(@base);

		public override Res.Resources Resources => BaseContext.Resources;
		public override string PackageName => BaseContext.PackageName;
		public override PM.PackageManager PackageManager => BaseContext.PackageManager;
		public override Context ApplicationContext => BaseContext.ApplicationContext;
		public override PM.ApplicationInfo ApplicationInfo => BaseContext.ApplicationInfo;
		public override Res.Resources.Theme Theme => BaseContext.Theme;
		public override Res.AssetManager Assets => BaseContext.Assets;
		public override ContentResolver ContentResolver => BaseContext.ContentResolver;
		public override Java.IO.File FilesDir => BaseContext.FilesDir;
		public override Java.IO.File CacheDir => BaseContext.CacheDir;
		public override Java.IO.File ExternalCacheDir => BaseContext.ExternalCacheDir;
		public override Java.IO.File GetExternalFilesDir(string type) => BaseContext.GetExternalFilesDir(type);
		public override Java.IO.File GetDir(string name, FileCreationMode mode) => BaseContext.GetDir(name, mode);
		public override Java.IO.File GetDatabasePath(string name) => BaseContext.GetDatabasePath(name);
		public override Android.OS.Looper MainLooper => BaseContext.MainLooper;
		public override Java.Lang.Object GetSystemService(string name) => BaseContext.GetSystemService(name);
		public override void StartActivity(Intent intent) => BaseContext.StartActivity(intent);
		public override ComponentName StartService(Intent service) => BaseContext.StartService(service);
		public override bool StopService(Intent service) => BaseContext.StopService(service);
		public override void SendBroadcast(Intent intent) => BaseContext.SendBroadcast(intent);
		public override Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => BaseContext.RegisterReceiver(receiver, filter);
		public override void UnregisterReceiver(BroadcastReceiver receiver) => BaseContext.UnregisterReceiver(receiver);
		public override ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => BaseContext.GetSharedPreferences(name, mode);
		public override Context CreateConfigurationContext(Res.Configuration overrideConfiguration) => BaseContext.CreateConfigurationContext(overrideConfiguration);
		public override PM.Permission CheckSelfPermission(string permission) => BaseContext.CheckSelfPermission(permission);
	}
}
