// The stand-in device's status bar: the notifications the app shows and a person's tap on one.
using Android.App;
using Android.Content;

namespace Android.Host
{
	public sealed partial class Device
	{
		/// <summary>The notifications the app shows, as the status bar lists them.</summary>
		public IEnumerable<Notification> Notifications => StatusBar.Active.Values;

		NotificationManager StatusBar => (NotificationManager)GetSystemService(Application, Context.NotificationService);

		/// <summary>The status bar as text: each notification with its number (from 0), title and text.</summary>
		IEnumerable<string> NotificationLines() => Notifications.Select((n, i) => $"notification {i} \"{n.Title}\" \"{n.Text}\"");

		/// <summary>A tap on the notification with that number (from 0).</summary>
		public void TapNotification(int index) =>
			Tap(Notifications.ElementAtOrDefault(index) ?? throw new ArgumentException($"The status bar has {Notifications.Count()} notifications."));

		/// <summary>A tap on a notification: the activity of its content intent starts, in a new task (an auto-cancel one leaves the status bar).</summary>
		public void Tap(Notification notification)
		{
			if (notification.AutoCancel)
				foreach (var key in StatusBar.Active.Where(n => n.Value == notification).Select(n => n.Key).ToList())
					StatusBar.Active.Remove(key);
			StartActivity(null, new Intent(notification.ContentIntent.Intent).AddFlags(ActivityFlags.NewTask), null);
			RunUntilIdle();
		}
	}
}
