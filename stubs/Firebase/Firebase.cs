// Stand-in for Firebase and Firebase.Messaging: plain, the app initialises it and may delete its
// push token; no messages come unless a test sends one (FirebaseMessaging.Send), which reaches the
// app's service registered for the messaging event, as the library's own delivery does.
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Firebase
{
	[Register("com/google/firebase/FirebaseApp", DoNotGenerateAcw = true)]
	public sealed class FirebaseApp : Java.Lang.Object
	{
		public static FirebaseApp Instance { get; private set; }

		public static FirebaseApp InitializeApp(Context context) => Instance ??= new FirebaseApp();
	}
}

namespace Firebase.Messaging
{
	[Register("com/google/firebase/messaging/FirebaseMessaging", DoNotGenerateAcw = true)]
	public sealed class FirebaseMessaging : Java.Lang.Object
	{
		public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

		/// <summary>The device has no token to delete: the task succeeds on the main looper.</summary>
		public Android.Gms.Tasks.Task DeleteToken() => Android.Gms.Tasks.Task.Succeeded(null);

		public Android.Gms.Tasks.Task GetToken() => Android.Gms.Tasks.Task.Failed(new Java.Lang.Exception("No push service on this device"));

		internal const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";
		internal const string MessageExtra = "message";

		/// <summary>
		/// The push service hands a message to the device: the app's service registered for the
		/// messaging event is started with it. False when the app registers none.
		/// </summary>
		public static bool Send(Context context, RemoteMessage message) =>
			context.StartService(new Intent(MessagingEvent).SetPackage(context.PackageName).PutExtra(MessageExtra, message)) != null;
	}

	[Register("com/google/firebase/messaging/FirebaseMessagingService", DoNotGenerateAcw = true)]
	public abstract class FirebaseMessagingService : Service
	{
		public virtual void OnMessageReceived(RemoteMessage message)
		{
		}

		public virtual void OnNewToken(string token)
		{
		}

		/// <summary>A messaging event carries its message, which goes to OnMessageReceived.</summary>
		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			if (intent?.Action == FirebaseMessaging.MessagingEvent && intent.GetParcelableExtra(FirebaseMessaging.MessageExtra) is RemoteMessage message)
				OnMessageReceived(message);
			return StartCommandResult.NotSticky;
		}

		public override Android.OS.IBinder OnBind(Intent intent) => null;
	}

	[Register("com/google/firebase/messaging/RemoteMessage", DoNotGenerateAcw = true)]
	public class RemoteMessage : Java.Lang.Object, Android.OS.IParcelable
	{
		readonly Notification notification;

		public RemoteMessage(string from, IDictionary<string, string> data, Notification notification)
		{
			From = from;
			Data = data;
			this.notification = notification;
		}

		public string From { get; }

		public IDictionary<string, string> Data { get; }

		public Notification GetNotification() => notification;

		[Register("com/google/firebase/messaging/RemoteMessage$Notification", DoNotGenerateAcw = true)]
		public class Notification : Java.Lang.Object
		{
			public Notification(string title, string body)
			{
				Title = title;
				Body = body;
			}

			public string Title { get; }
			public string Body { get; }
		}
	}
}

namespace Android.Gms.Tasks
{
	[Register("com/google/android/gms/tasks/OnSuccessListener", DoNotGenerateAcw = true)]
	public interface IOnSuccessListener : IJavaObject
	{
		void OnSuccess(Java.Lang.Object result);
	}

	[Register("com/google/android/gms/tasks/OnFailureListener", DoNotGenerateAcw = true)]
	public interface IOnFailureListener : IJavaObject
	{
		void OnFailure(Java.Lang.Exception e);
	}

	/// <summary>A finished task: listeners added to it are called on the main looper.</summary>
	[Register("com/google/android/gms/tasks/Task", DoNotGenerateAcw = true)]
	public class Task : Java.Lang.Object
	{
		Java.Lang.Object result;
		Java.Lang.Exception exception;

		internal static Task Succeeded(Java.Lang.Object result) => new Task { result = result, IsSuccessful = true };

		internal static Task Failed(Java.Lang.Exception exception) => new Task { exception = exception };

		public bool IsComplete => true;
		public bool IsSuccessful { get; private set; }
		public Java.Lang.Exception Exception => exception;
		public Java.Lang.Object Result => IsSuccessful ? result : throw exception;

		public Task AddOnSuccessListener(IOnSuccessListener listener)
		{
			if (IsSuccessful)
				new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => listener.OnSuccess(result));
			return this;
		}

		public Task AddOnFailureListener(IOnFailureListener listener)
		{
			if (!IsSuccessful)
				new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => listener.OnFailure(exception));
			return this;
		}
	}
}
