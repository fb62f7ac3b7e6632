// Stand-in for the system services of Android.App that the app asks for: ActivityManager (the
// running process), AlarmManager and PendingIntent (alarms are kept, none fires), the notification
// manager and channels (notifications are kept), and Service.
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
	[Register("android/app/ActivityManager", DoNotGenerateAcw = true)]
	public class ActivityManager : Java.Lang.Object
	{
		readonly Context context;

		internal ActivityManager(Context context)
		{
			this.context = context;
		}

		/// <summary>The app runs in one process, named after its package.</summary>
		public IList<RunningAppProcessInfo> RunningAppProcesses =>
			new List<RunningAppProcessInfo> { new RunningAppProcessInfo { Pid = Android.OS.Process.MyPid(), ProcessName = context.PackageName } };

		/// <summary>
		/// These are fixed values: the device is never low on RAM and its memory class is always
		/// 256 megabytes. Android reports both from the device.
		/// </summary>
		public bool IsLowRamDevice => false;

		public int MemoryClass => 256;

		/// <summary>The device's memory is this machine's.</summary>
		public void GetMemoryInfo(MemoryInfo outInfo) => outInfo.TotalMem = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;

		[Register("android/app/ActivityManager$MemoryInfo", DoNotGenerateAcw = true)]
		public class MemoryInfo : Java.Lang.Object
		{
			public long TotalMem { get; set; }
		}

		[Register("android/app/ActivityManager$RunningAppProcessInfo", DoNotGenerateAcw = true)]
		public class RunningAppProcessInfo : Java.Lang.Object
		{
			public int Pid { get; set; }
			public string ProcessName { get; set; }
			public Importance Importance { get; set; } = Importance.Foreground;
		}
	}

	public enum Importance
	{
		Foreground = 100,
		Visible = 200,
		Service = 300,
		Background = 400,
	}

	[Register("android/app/PendingIntent", DoNotGenerateAcw = true)]
	public sealed class PendingIntent : Java.Lang.Object
	{
		PendingIntent(Context context, int requestCode, Intent intent, PendingIntentFlags flags, string kind)
		{
			Context = context;
			RequestCode = requestCode;
			Intent = intent;
			Flags = flags;
			Kind = kind;
		}

		internal Context Context { get; }
		internal int RequestCode { get; }
		internal Intent Intent { get; }
		internal PendingIntentFlags Flags { get; }
		internal string Kind { get; }

		/// <summary>
		/// The flags are only stored. Each call makes a new object, so NoCreate never gives null
		/// and UpdateCurrent changes no earlier intent. Android returns the matching pending
		/// intent, or null for NoCreate when none exists.
		/// </summary>
		public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags) => new PendingIntent(context, requestCode, intent, flags, "broadcast");
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags) => new PendingIntent(context, requestCode, intent, flags, "activity");
		public static PendingIntent GetService(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags) => new PendingIntent(context, requestCode, intent, flags, "service");

		/// <summary>Pending intents match when kind, request code, action, data and component match.</summary>
		public override bool Equals(object obj) => obj is PendingIntent other && other.Kind == Kind && other.RequestCode == RequestCode &&
			other.Intent?.Action == Intent?.Action && Equals(other.Intent?.Data, Intent?.Data) && other.Intent?.Component?.Type == Intent?.Component?.Type;

		public override int GetHashCode() => HashCode.Combine(Kind, RequestCode, Intent?.Action, Intent?.Component?.Type);

		/// <summary>
		/// The body is empty, so the intent stays usable and alarms set with it stay in the list.
		/// Android cancels it so it can no longer be sent.
		/// </summary>
		public void Cancel()
		{
		}
	}

	[Flags]
	public enum PendingIntentFlags
	{
		OneShot = 1073741824,
		NoCreate = 536870912,
		CancelCurrent = 268435456,
		UpdateCurrent = 134217728,
		Immutable = 67108864,
		Mutable = 33554432,
	}

	[Register("android/app/AlarmManager", DoNotGenerateAcw = true)]
	public class AlarmManager : Java.Lang.Object
	{
		/// <summary>The alarms set on the device; the stand-in fires none.</summary>
		public List<(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)> Alarms { get; } = new();

		public void Set([GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation) => Replace(type, triggerAtMillis, 0, operation);
		public void SetExact([GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation) => Replace(type, triggerAtMillis, 0, operation);
		public void SetExactAndAllowWhileIdle([GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation) => Replace(type, triggerAtMillis, 0, operation);
		public void SetRepeating([GeneratedEnum] AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => Replace(type, triggerAtMillis, intervalMillis, operation);
		public void SetInexactRepeating([GeneratedEnum] AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => Replace(type, triggerAtMillis, intervalMillis, operation);

		void Replace(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
		{
			Cancel(operation);
			Alarms.Add((type, triggerAtMillis, intervalMillis, operation));
		}

		public void Cancel(PendingIntent operation) => Alarms.RemoveAll(a => a.operation.Equals(operation));
	}

	public enum AlarmType
	{
		RtcWakeup = 0,
		Rtc = 1,
		ElapsedRealtimeWakeup = 2,
		ElapsedRealtime = 3,
	}

	[Register("android/app/NotificationManager", DoNotGenerateAcw = true)]
	public class NotificationManager : Java.Lang.Object
	{
		/// <summary>The notifications the app shows, by id; and its channels, by id.</summary>
		public Dictionary<(string tag, int id), Notification> Active { get; } = new();
		public Dictionary<string, NotificationChannel> Channels { get; } = new();

		public void Notify(int id, Notification notification) => Active[(null, id)] = notification;
		public void Notify(string tag, int id, Notification notification) => Active[(tag, id)] = notification;
		public void Cancel(int id) => Active.Remove((null, id));
		public void Cancel(string tag, int id) => Active.Remove((tag, id));
		public void CancelAll() => Active.Clear();
		/// <summary>
		/// The whole channel object is replaced here. Android keeps an existing channel and takes
		/// only its name, its description and, in some cases, a lower importance.
		/// </summary>
		public void CreateNotificationChannel(NotificationChannel channel) => Channels[channel.Id] = channel;
		public void DeleteNotificationChannel(string channelId) => Channels.Remove(channelId);
		public NotificationChannel GetNotificationChannel(string channelId) => Channels.TryGetValue(channelId, out var c) ? c : null;
		/// <summary>
		/// This is always true here, whatever the user or the channels would say on Android.
		/// </summary>
		public bool AreNotificationsEnabled() => true;
	}

	[Register("android/app/NotificationChannel", DoNotGenerateAcw = true)]
	public class NotificationChannel : Java.Lang.Object
	{
		public NotificationChannel(string id, string name, [GeneratedEnum] NotificationImportance importance)
		{
			Id = id;
			Name = name;
			Importance = importance;
		}

		public string Id { get; }
		public string Name { get; set; }
		public NotificationImportance Importance { get; set; }
		public string Description { get; set; }
	}

	public enum NotificationImportance
	{
		Unspecified = -1000,
		None = 0,
		Min = 1,
		Low = 2,
		Default = 3,
		High = 4,
		Max = 5,
	}

	[Flags]
	public enum NotificationDefaults
	{
		Sound = 1,
		Vibrate = 2,
		Lights = 4,
		All = -1,
	}

	[Register("android/app/Notification", DoNotGenerateAcw = true)]
	public class Notification : Java.Lang.Object
	{
		public string ChannelId { get; set; }
		public string Title { get; set; }
		public string Text { get; set; }
		public PendingIntent ContentIntent { get; set; }
		public Bundle Extras { get; set; } = new Bundle();
		/// <summary>A tap on it takes it off the status bar.</summary>
		public bool AutoCancel { get; set; }
	}

	[Register("android/app/Service", DoNotGenerateAcw = true)]
	public abstract class Service : ContextWrapper
	{
		protected Service()
		{
		}

		protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public virtual void OnCreate()
		{
		}

		[return: GeneratedEnum]
		public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

		public abstract IBinder OnBind(Intent intent);

		public virtual void OnDestroy()
		{
		}

		public void StopSelf() => Android.Host.Device.Current?.StopService(this);
	}

	public enum StartCommandResult
	{
		StickyCompatibility = 0,
		Sticky = 1,
		NotSticky = 2,
		RedeliverIntent = 3,
	}

	[Flags]
	public enum StartCommandFlags
	{
		Redelivery = 1,
		Retry = 2,
	}
}
