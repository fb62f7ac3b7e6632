// Stand-in for Firebase and Firebase.Messaging: plain, the app initialises it and may delete its
// push token; no messages come (a test may hand one to the app's messaging service).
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

		public override Android.OS.IBinder OnBind(Intent intent) => null;
	}

	[Register("com/google/firebase/messaging/RemoteMessage", DoNotGenerateAcw = true)]
	public class RemoteMessage : Java.Lang.Object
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
