// The stand-in host's device: it plays Android's part for one app. It reads the app's manifest and
// resources, makes the [Application] and runs it, starts activities from intents and runs their
// lifecycle, keeps the windows on the screen (activities and dialogs), services and broadcast
// receivers, and the device's own environment, locale and files: a folder of this machine stands for
// the device's file system.
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.Host
{
	public sealed partial class Device
	{
		/// <summary>The PATH of an Android device.</summary>
		public const string DefaultPath = "/product/bin:/apex/com.android.runtime/bin:/apex/com.android.art/bin:/system_ext/bin:/system/bin:/system/xbin:/odm/bin:/vendor/bin:/vendor/xbin";

		static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

		readonly List<Activity> activities = new();
		readonly List<(Window window, Activity owner)> dialogs = new();
		readonly List<Service> services = new();
		readonly List<(BroadcastReceiver receiver, IntentFilter filter)> receivers = new();
		readonly Dictionary<string, Java.Lang.Object> systemServices = new();

		Device(Assembly app, string root, IDictionary<string, string> environment, Type launcher = null)
		{
			App = app;
			Root = Path.GetFullPath(root);
			roots.Add(Root);
			Environment = new Dictionary<string, string>(environment ?? new Dictionary<string, string>());
			Environment.TryAdd("PATH", DefaultPath);
			AppFolder = Path.GetDirectoryName(app.Location);
			var manifest = XDocument.Load(Path.Combine(AppFolder, "AndroidManifest.xml")).Root;
			PackageName = (string)manifest.Attribute("package");
			VersionName = (string)manifest.Attribute(AndroidNs + "versionName");
			VersionCode = int.TryParse((string)manifest.Attribute(AndroidNs + "versionCode"), out int code) ? code : 1;
			DataDir = Path.Combine(Root, "data", "user", "0", PackageName);
			ExternalDataDir = Path.Combine(Root, "storage", "emulated", "0", "Android", "data", PackageName);
			PackageManager = new PackageManager(this);
			ApplicationInfo = new ApplicationInfo { PackageName = PackageName, DataDir = DataDir, SourceDir = app.Location, NativeLibraryDir = AppFolder };
			var types = app.GetTypes();
			ApplicationType = types.FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null) ?? typeof(Application);
			MainLauncher = launcher ?? types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
				?? throw new InvalidOperationException("The app has no [Activity(MainLauncher = true)].");
		}

		/// <summary>The running device, if any.</summary>
		public static Device Current { get; private set; }

		/// <summary>The app's assembly and the folder it runs from (with its resources).</summary>
		public Assembly App { get; }
		public string AppFolder { get; }

		/// <summary>The folder of this machine that holds the device's file system.</summary>
		public string Root { get; }

		/// <summary>The device's environment variables.</summary>
		public Dictionary<string, string> Environment { get; }

		public string PackageName { get; }
		public string VersionName { get; }
		public int VersionCode { get; }
		public string DataDir { get; }
		public string ExternalDataDir { get; }
		public PackageManager PackageManager { get; }
		public ApplicationInfo ApplicationInfo { get; }
		public Type ApplicationType { get; }
		public Type MainLauncher { get; }
		public Application Application { get; private set; }

		/// <summary>The activities, bottom to top.</summary>
		public IReadOnlyList<Activity> Activities => activities;

		public Activity TopActivity => activities.LastOrDefault();

		/// <summary>Intents that no component of the app handles (another app's job); none is run.</summary>
		public List<Intent> OtherAppIntents { get; } = new();

		string toast;
		DateTime toastEnd;

		/// <summary>The last toast shown, while it is on the screen.</summary>
		public string LastToast => DateTime.Now < toastEnd ? toast : null;

		internal List<Application.IActivityLifecycleCallbacks> LifecycleCallbacks { get; } = new();

		/// <summary>
		/// Starts the app on a new device whose file system is the folder <paramref name="root"/>:
		/// makes the main thread's looper on the calling thread, runs the [Application], then opens the
		/// main launcher activity (or <paramref name="launcher"/>) and runs until idle. Every later
		/// call comes from this thread.
		/// </summary>
		public static Device Start(Assembly app, string root, IDictionary<string, string> environment = null, Type launcher = null)
		{
			var device = new Device(app, root, environment, launcher);
			Current = device;
			// The device's locale (Java's default) is .NET's culture on its threads, as on a phone.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture =
				new CultureInfo(Java.Util.Locale.Default.ToLanguageTag());
			Looper.PrepareMainLooper();
			SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(Looper.MainLooper));
			Directory.CreateDirectory(device.DataDir);
			Directory.CreateDirectory(device.ExternalDataDir);
			// .NET's own folders (Personal, LocalApplicationData) are the device's: the app's files.
			if (System.Environment.GetEnvironmentVariable("HOME") is { Length: > 1 } home)
				roots.Add(home);
			System.Environment.SetEnvironmentVariable("HOME", Path.Combine(device.DataDir, "files"));
			System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(device.DataDir, "files"));
			Directory.CreateDirectory(Path.Combine(device.DataDir, "files"));
			Android.Content.Res.ResourceTable.Load(app, Path.Combine(device.AppFolder, "Resources"));
			var application = (Application)(device.ApplicationType.GetConstructor(new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) }) is ConstructorInfo ctor
				? ctor.Invoke(new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer })
				: Activator.CreateInstance(device.ApplicationType));
			application.Attach(new DeviceContext(device, new Android.Content.Res.Configuration()));
			device.Application = application;
			Application.Context = application;
			application.OnCreate();
			// The device has booted: the receivers that the app declares for it hear so.
			device.SendBroadcast(new Intent(Intent.ActionBootCompleted));
			device.StartActivity(null, application.PackageManager.GetLaunchIntentForPackage(device.PackageName), null);
			device.RunUntilIdle();
			return device;
		}

		/// <summary>Runs the main thread's posted work until the app is idle.</summary>
		public void RunUntilIdle()
		{
			SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(Looper.MainLooper));
			Looper.MainLooper.RunUntilIdle();
		}

		/// <summary>
		/// The folders of the devices started in this process and the home folders they replaced: a
		/// path in one is a path of this machine already (the app's singletons keep the paths of the
		/// device, or the process, they were made on).
		/// </summary>
		static readonly List<string> roots = new();

		/// <summary>A device path as a path of this machine: inside the device's folder.</summary>
		public static string HostPath(string path)
		{
			var device = Current;
			if (device == null || string.IsNullOrEmpty(path))
				return path;
			if (!Path.IsPathRooted(path))
				path = "/" + path;
			if (roots.Any(root => path == root || path.StartsWith(root + "/")))
				return path;
			return device.Root + path;
		}

		public static string Getenv(string name) => Current != null && Current.Environment.TryGetValue(name, out var value) ? value : null;

		public bool IsTaskRoot(Activity activity) => activities.FirstOrDefault() == activity;

		#region Activities

		internal void StartActivity(Activity from, Intent intent, int? requestCode)
		{
			var type = intent?.Component?.Type ?? ResolveComponent(intent, typeof(Activity));
			if (type != null && typeof(Service).IsAssignableFrom(type)) {
				StartService(intent);
				return;
			}
			if (type == null || !typeof(Activity).IsAssignableFrom(type)) {
				OtherAppIntents.Add(intent);
				if (from != null && requestCode != null) {
					var picked = Picked(intent);
					Looper.MainLooper.Enqueue(() => from.DeliverResult(requestCode.Value, picked != null ? Result.Ok : Result.Canceled, picked));
				}
				return;
			}
			Looper.MainLooper.Enqueue(() => Launch(type, new Intent(intent), from, requestCode));
		}

		/// <summary>Starts an activity whose result goes to a callback (AndroidX's result API).</summary>
		internal void StartActivityForCallback(Activity from, Intent intent, Action<int, Intent> callback)
		{
			var type = intent?.Component?.Type;
			if (type == null || !typeof(Activity).IsAssignableFrom(type)) {
				OtherAppIntents.Add(intent);
				var picked = Picked(intent);
				Looper.MainLooper.Enqueue(() => callback((int)(picked != null ? Result.Ok : Result.Canceled), picked));
				return;
			}
			Looper.MainLooper.Enqueue(() => Launch(type, new Intent(intent), null, null, callback));
		}

		void Launch(Type type, Intent intent, Activity from, int? requestCode, Action<int, Intent> resultCallback = null)
		{
			if (intent.Flags.HasFlag(ActivityFlags.ClearTask)) {
				foreach (var old in activities.ToList())
					Destroy(old);
			} else if (intent.Flags.HasFlag(ActivityFlags.ClearTop)) {
				int index = activities.FindLastIndex(a => a.GetType() == type);
				// A single-top activity stays and gets the intent as a new one.
				bool singleTop = intent.Flags.HasFlag(ActivityFlags.SingleTop) || type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop;
				if (index >= 0)
					foreach (var old in activities.Skip(singleTop ? index + 1 : index).Reverse().ToList())
						Destroy(old);
				if (index >= 0 && singleTop) {
					var kept = activities[index];
					kept.DeliverNewIntent(intent);
					if (kept.State == LifecycleState.Stopped)
						kept.PerformRestart();
					if (kept.State != LifecycleState.Resumed)
						kept.PerformResume();
					return;
				}
			}
			var previous = TopActivity;
			if (previous != null && previous.State == LifecycleState.Resumed)
				previous.PerformPause();
			var activity = (Activity)Activator.CreateInstance(type);
			activity.Intent = intent;
			activity.Application = Application;
			if (from != null && requestCode != null)
				activity.ResultTarget = (from, requestCode.Value);
			activity.ResultCallback = resultCallback;
			activity.Attach(new DeviceContext(this, new Android.Content.Res.Configuration()));
			activities.Add(activity);
			activity.PerformCreate(null);
			foreach (var c in LifecycleCallbacks.ToList())
				c.OnActivityCreated(activity, null);
			if (!activity.IsFinishing) {
				activity.PerformStart();
				activity.PerformResume();
				activity.Window.Attach();
			}
			if (previous != null && activities.Contains(previous)) {
				if (previous.IsFinishing)
					Destroy(previous);
				else if (previous.State == LifecycleState.Paused)
					previous.PerformStop();
			}
		}

		internal void FinishActivity(Activity activity) => Looper.MainLooper.Enqueue(() => {
			if (!activities.Contains(activity))
				return;
			bool wasTop = activity == TopActivity;
			if (activity.State == LifecycleState.Resumed)
				activity.PerformPause();
			activities.Remove(activity);
			if (activity.ResultTarget is var (caller, code) && activities.Contains(caller))
				caller.DeliverResult(code, activity.ResultCode, activity.ResultData);
			activity.ResultCallback?.Invoke((int)activity.ResultCode, activity.ResultData);
			if (wasTop && TopActivity is Activity next) {
				if (next.State == LifecycleState.Stopped)
					next.PerformRestart();
				if (next.State != LifecycleState.Resumed)
					next.PerformResume();
			}
			activities.Add(activity);
			Destroy(activity);
		});

		void Destroy(Activity activity)
		{
			if (activity.State == LifecycleState.Resumed)
				activity.PerformPause();
			if (activity.State == LifecycleState.Paused || activity.State == LifecycleState.Started)
				activity.PerformStop();
			foreach (var d in dialogs.Where(d => d.owner == activity).ToList())
				HideWindow(d.window);
			if (activity.State != LifecycleState.Destroyed)
				activity.PerformDestroy();
			if (activity.Window.IsAttached)
				activity.Window.Detach();
			activities.Remove(activity);
		}

		#endregion

		#region Windows

		/// <summary>Puts a window (a dialog's, a popup's) on the screen over its activity.</summary>
		public void ShowWindow(Window window, Activity owner)
		{
			dialogs.Add((window, owner ?? TopActivity));
			window.Attach();
		}

		public void HideWindow(Window window)
		{
			if (dialogs.RemoveAll(d => d.window == window) > 0)
				window.Detach();
		}

		/// <summary>The windows of the top activity, topmost first (its dialogs, then its own).</summary>
		public IReadOnlyList<Window> Windows
		{
			get {
				var top = TopActivity;
				var list = dialogs.Where(d => d.owner == top || d.owner == null).Select(d => d.window).Reverse().ToList();
				if (top != null)
					list.Add(top.Window);
				return list;
			}
		}

		internal void ShowToast(string text, TimeSpan duration) => (toast, toastEnd) = (text, DateTime.Now + duration);

		#endregion

		#region Services and broadcasts

		internal Java.Lang.Object GetSystemService(Context context, string name)
		{
			switch (name) {
				case Context.ActivityService:
					return new ActivityManager(context);
				case Context.LayoutInflaterService:
					return LayoutInflater.From(context);
			}
			if (!systemServices.TryGetValue(name, out var service)) {
				service = name switch {
					Context.AlarmService => new AlarmManager(),
					Context.NotificationService => new NotificationManager(),
					Context.ClipboardService => new ClipboardManager(),
					Context.InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
					Context.ConnectivityService => new Android.Net.ConnectivityManager(),
					_ => null,
				};
				systemServices[name] = service;
			}
			return service;
		}

		internal ComponentName StartService(Intent intent)
		{
			// An implicit service intent must name the app's package, as on Android.
			var type = intent?.Component?.Type ?? (intent?.Package != null ? ResolveComponent(intent, typeof(Service)) : null);
			if (type == null)
				return null;
			Looper.MainLooper.Enqueue(() => {
				var service = services.FirstOrDefault(s => s.GetType() == type);
				if (service == null) {
					service = (Service)Activator.CreateInstance(type);
					service.Attach(new DeviceContext(this, new Android.Content.Res.Configuration()));
					services.Add(service);
					service.OnCreate();
				}
				service.OnStartCommand(intent, 0, services.Count);
			});
			return intent.Component ?? new ComponentName(PackageName, type);
		}

		internal bool StopService(Intent intent)
		{
			var service = services.FirstOrDefault(s => s.GetType() == intent?.Component?.Type);
			if (service == null)
				return false;
			StopService(service);
			return true;
		}

		internal void StopService(Service service)
		{
			if (services.Remove(service))
				service.OnDestroy();
		}

		internal Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
		{
			receivers.Add((receiver, filter));
			return null;
		}

		internal void UnregisterReceiver(BroadcastReceiver receiver) => receivers.RemoveAll(r => r.receiver == receiver);

		/// <summary>Delivers a broadcast to the receivers registered for its action, or to its component or the app's receiver whose [IntentFilter] matches it.</summary>
		internal void SendBroadcast(Intent intent)
		{
			var targets = receivers.Where(r => intent.Action != null && r.filter.HasAction(intent.Action)).Select(r => r.receiver).ToList();
			var type = intent.Component?.Type ?? ResolveComponent(intent, typeof(BroadcastReceiver));
			if (type != null && typeof(BroadcastReceiver).IsAssignableFrom(type))
				targets.Add((BroadcastReceiver)Activator.CreateInstance(type));
			foreach (var receiver in targets)
				Looper.MainLooper.Enqueue(() => receiver.OnReceive(Application, intent));
		}

		#endregion
	}
}
