// Stand-in for AndroidX.Core.App: the notification compat layer over the device's notification
// manager, NotificationCompat.Builder, and ActivityCompat.
using Android.App;
using Android.Content;
using Android.Runtime;

namespace AndroidX.Core.App
{
	[Register("androidx/core/app/NotificationManagerCompat", DoNotGenerateAcw = true)]
	public sealed class NotificationManagerCompat : Java.Lang.Object
	{
		public const int ImportanceNone = 0;
		public const int ImportanceMin = 1;
		public const int ImportanceLow = 2;
		public const int ImportanceDefault = 3;
		public const int ImportanceHigh = 4;
		public const int ImportanceMax = 5;

		readonly NotificationManager manager;

		NotificationManagerCompat(NotificationManager manager)
		{
			this.manager = manager;
		}

		public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat((NotificationManager)context.GetSystemService(Context.NotificationService));

		/// <summary>
		/// The channel's description is dropped: only id, name and importance reach the
		/// NotificationChannel, while the library's compat channel passes its description too.
		/// </summary>
		public void CreateNotificationChannel(NotificationChannelCompat channel) =>
			manager.CreateNotificationChannel(new NotificationChannel(channel.Id, channel.Name, (NotificationImportance)channel.Importance));
		public void DeleteNotificationChannel(string channelId) => manager.DeleteNotificationChannel(channelId);
		public NotificationChannel GetNotificationChannel(string channelId) => manager.GetNotificationChannel(channelId);
		public void Notify(int id, Notification notification) => manager.Notify(id, notification);
		public void Notify(string tag, int id, Notification notification) => manager.Notify(tag, id, notification);
		public void Cancel(int id) => manager.Cancel(id);
		public void CancelAll() => manager.CancelAll();
		public bool AreNotificationsEnabled() => manager.AreNotificationsEnabled();
	}

	[Register("androidx/core/app/NotificationChannelCompat", DoNotGenerateAcw = true)]
	public sealed class NotificationChannelCompat : Java.Lang.Object
	{
		public string Id { get; private set; }
		public string Name { get; private set; }
		public int Importance { get; private set; }
		public string Description { get; private set; }

		[Register("androidx/core/app/NotificationChannelCompat$Builder", DoNotGenerateAcw = true)]
		public sealed class Builder : Java.Lang.Object
		{
			readonly NotificationChannelCompat channel = new();

			public Builder(string id, int importance)
			{
				channel.Id = id;
				channel.Importance = importance;
			}

			public Builder SetName(string name) { channel.Name = name; return this; }
			public Builder SetDescription(string description) { channel.Description = description; return this; }
			public NotificationChannelCompat Build() => channel;
		}
	}

	[Register("androidx/core/app/NotificationCompat", DoNotGenerateAcw = true)]
	public class NotificationCompat : Java.Lang.Object
	{
		public const int PriorityDefault = 0;
		public const int PriorityHigh = 1;
		public const int PriorityMax = 2;

		[Register("androidx/core/app/NotificationCompat$Builder", DoNotGenerateAcw = true)]
		public class Builder : Java.Lang.Object
		{
			readonly Notification notification = new();

			public Builder(Context context, string channelId)
			{
				notification.ChannelId = channelId;
			}

			public Builder SetContentTitle(string title) { notification.Title = title; return this; }
			public Builder SetContentText(string text) { notification.Text = text; return this; }
			public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
			/// <summary>
			/// The small icon, priority, number, style, colour, defaults, sound, vibration pattern,
			/// alert-once flag and large icon setters ignore their values here.
			/// </summary>
			public Builder SetSmallIcon(int icon) => this;
			public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
			public Builder SetPriority(int pri) => this;
			public Builder SetNumber(int number) => this;
			public Builder SetStyle(Style style) => this;
			public Builder SetExtras(Android.OS.Bundle extras) { notification.Extras = extras; return this; }
			public Builder SetColor(int argb) => this;
			public Builder SetDefaults(int defaults) => this;
			public Builder SetSound(Android.Net.Uri sound) => this;
			public Builder SetVibrate(long[] pattern) => this;
			public Builder SetOnlyAlertOnce(bool onlyAlertOnce) => this;
			public Builder SetLargeIcon(Android.Graphics.Bitmap icon) => this;
			/// <summary>
			/// Build returns the one Notification the builder fills, so later setters change
			/// notifications already built; the library's Build makes a new Notification each time.
			/// </summary>
			public Notification Build() => notification;
		}

		public abstract class Style : Java.Lang.Object
		{
		}

		[Register("androidx/core/app/NotificationCompat$BigTextStyle", DoNotGenerateAcw = true)]
		public class BigTextStyle : Style
		{
			public BigTextStyle BigText(string text) => this;
			public BigTextStyle SetBigContentTitle(string title) => this;
		}
	}

	[Register("androidx/core/app/ActivityCompat", DoNotGenerateAcw = true)]
	public static class ActivityCompat
	{
		public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
		public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => activity.ShouldShowRequestPermissionRationale(permission);
		public static void FinishAffinity(Android.App.Activity activity) => activity.FinishAffinity();
	}
}
