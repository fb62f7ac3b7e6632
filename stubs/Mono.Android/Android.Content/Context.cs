// Stand-in for Android.Content.Context: the app's environment on the stand-in device. Everything a
// context answers comes from its base context; the device's own context (DeviceContext) holds it.
using Android.Runtime;

namespace Android.Content
{
	[Register("android/content/Context", DoNotGenerateAcw = true)]
	public abstract partial class Context : Java.Lang.Object
	{
		public const string ActivityService = "activity";
		public const string AlarmService = "alarm";
		public const string NotificationService = "notification";
		public const string ClipboardService = "clipboard";
		public const string ConnectivityService = "connectivity";
		public const string VibratorService = "vibrator";
		public const string VibratorManagerService = "vibrator_manager";
		public const string InputMethodService = "input_method";
		public const string WindowService = "window";
		public const string LayoutInflaterService = "layout_inflater";
		public const string TelephonyService = "phone";
		public const string DownloadService = "download";
		public const string AudioService = "audio";
		public const string CameraService = "camera";
		public const string WifiService = "wifi";

		protected Context()
		{
		}

		protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public abstract Res.Resources Resources { get; }
		public abstract string PackageName { get; }
		public abstract PM.PackageManager PackageManager { get; }
		public abstract Context ApplicationContext { get; }
		public abstract PM.ApplicationInfo ApplicationInfo { get; }
		public abstract Res.Resources.Theme Theme { get; }
		public abstract Res.AssetManager Assets { get; }
		public abstract ContentResolver ContentResolver { get; }
		public abstract Java.IO.File FilesDir { get; }
		public abstract Java.IO.File CacheDir { get; }
		public abstract Java.IO.File ExternalCacheDir { get; }
		public abstract Java.IO.File GetExternalFilesDir(string type);
		public abstract Java.IO.File GetDir(string name, FileCreationMode mode);
		public abstract Java.IO.File GetDatabasePath(string name);
		public abstract Android.OS.Looper MainLooper { get; }
		public abstract Java.Lang.Object GetSystemService(string name);
		public abstract void StartActivity(Intent intent);
		public abstract ComponentName StartService(Intent service);
		public abstract bool StopService(Intent service);
		public abstract void SendBroadcast(Intent intent);
		public abstract Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter);
		public abstract void UnregisterReceiver(BroadcastReceiver receiver);
		public abstract ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode);
		public abstract Context CreateConfigurationContext(Res.Configuration overrideConfiguration);
		public abstract PM.Permission CheckSelfPermission(string permission);

		public string GetString(int resId) => Resources.GetString(resId);

		public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

		public string GetText(int resId) => Resources.GetText(resId);

		/// <summary>
		/// The text is a plain string, so any styling markup in the resource is lost, where
		/// Android's getText keeps it as spans.
		/// </summary>
		public Java.Lang.ICharSequence GetTextFormatted(int resId) => new Java.Lang.String(Resources.GetText(resId));

		public Android.Graphics.Color GetColor(int id) => Resources.GetColor(id, Theme);

		public Res.ColorStateList GetColorStateList(int id) => Resources.GetColorStateList(id, Theme);

		public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id, Theme);

		public Res.TypedArray ObtainStyledAttributes(int[] attrs) => new Res.TypedArray(this, attrs);

		/// <summary>
		/// The attribute set and both style arguments are ignored, so the array gives only
		/// defaults, while Android reads the values from the set and the theme.
		/// </summary>
		public Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr = 0, int defStyleRes = 0) => new Res.TypedArray(this, attrs);
	}

	public enum FileCreationMode
	{
		Private = 0,
		Append = 32768,
	}
}
