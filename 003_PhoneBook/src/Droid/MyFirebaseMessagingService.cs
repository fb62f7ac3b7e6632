/*
 * Handles Firebase push messages and token refreshes. Each incoming message is processed inside
 * the AndroidUtilities.RunOnUIThread callback. Messages are dropped when DataManager reports no
 * access. Folder-id and order-id payloads are passed to PushNotificationHandler events. When a
 * title and body are available, a system notification is posted, and tapping it opens the next
 * activity with every data entry as an extra. Refreshed tokens are stored in DataManager and
 * uploaded only when access exists.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Firebase.Messaging;
using Java.Util.Concurrent.Atomic;
using Microsoft.Maui.ApplicationModel;
using Newtonsoft.Json;
using PhoneBook.Core;
using PhoneBook.Droid.Utility;
using Utility;
using Utility.Logger;
using Notification = Firebase.Messaging.RemoteMessage.Notification;

namespace PhoneBook.Droid
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // Static, so it is shared by every instance of the service. Ids start at 1 and rise with
        // each notification. The same value is used as the PendingIntent request code.
        private static readonly AtomicInteger counter = new AtomicInteger(0);

        private const string LOG_TAG = "MyFirebaseMsgService";

        private Context Context => global::Android.App.Application.Context;

        private const string bodyDataKey = "body";

        private PushNotificationHandler NotificationHandler => PushNotificationHandler.Instance;

        public override void OnMessageReceived(RemoteMessage message)
        {
            AndroidUtilities.RunOnUIThread(() =>
            {
                DataManager dataManager = DataManager.Instance;
                // Without access the whole message is ignored: no event is raised and no
                // notification is shown.
                if (!dataManager.HasAccess())
                    return;
                var data = message.Data;

                if (data == null)
                    return;

                LogManager.LogDebug(LOG_TAG, $"From: {message.From}");
                LogManager.LogDebug(LOG_TAG, string.Join(";", message.Data));

                // Title and body come only from the notification part, so data-only messages keep
                // them null unless the order fallback below fills them.
                string notificationTitle = null;
                string notificationBody = null;
                var notification = message.GetNotification();
                if (notification != null)
                {
                    notificationTitle = notification.Title;
                    notificationBody = notification.Body;
                }

                // The value must deserialize as a JSON string array; for example, ["a","b"] yields
                // two ids. When both keys are present, folderIds takes precedence and the orderId
                // branch is skipped.
                if (data.ContainsKey("folderIds"))
                {
                    var array = JsonConvert.DeserializeObject<string[]>(data["folderIds"]);
                    NotificationHandler.RaiseDocumentNotificationReceived(this, array);
                }
                else if (data.ContainsKey("orderId"))
                {
                    var array = data["orderId"];
                    NotificationHandler.RaiseOrderNotificationReceived(this, array);

                    // For example, a data-only message with orderId and body "X" shows the fixed
                    // title with the text "X". If the "body" key is missing, the notification body
                    // is used when there is one.
                    if (notificationTitle == null)
                    {
                        notificationTitle = "Задание";
                        notificationBody = data.ContainsKey(bodyDataKey) ? data[bodyDataKey] : notification?.Body;
                    }
                }

                // A folder-only data message raises its event here but shows nothing, since no
                // fallback title exists for it.
                if (notificationTitle == null || notificationBody == null)
                {
                    LogManager.LogInfo(LOG_TAG, "Notification is null. Don't show");
                    return;
                }

                SendNotification(notificationTitle, notificationBody, message.Data);
            });
        }

        public override void OnNewToken(string token)
        {
            DataManager dataManager = DataManager.Instance;
            LogManager.LogDebug(LOG_TAG, "New token: " + token);
            // The token is stored even without access. Upload is attempted only when access is
            // granted, and its task is not awaited.
            dataManager.DeviceToken = token;
            if (dataManager.HasAccess())
                dataManager.DocumentsSendPushTokenIfNeeded().DoNotAwait();
        }

        private void SendNotification(string titleText, string contentText, IDictionary<string, string> data)
        {
            int notificationId = counter.IncrementAndGet();
            string channelId = NotificationUtil.ChannelId.GetBasic();

            Bundle bundle = new Bundle();
            // Every data entry is copied as a string extra, so the opened activity receives the
            // full payload.
            foreach (string key in data.Keys)
            {
                bundle.PutString(key, data[key]);
            }

            StartActivityHelper.OpenCoreIfNeeded();
            var nextActivityIntent = StartActivityHelper.GetNextActivity(Context, bundle, null);
            nextActivityIntent.AddFlags(ActivityFlags.ClearTop);
            // The request code equals the notification id, so each notification gets its own
            // PendingIntent with its own extras. OneShot allows it to be sent only once.
            var resultPendingIntent = PendingIntent.GetActivity(Context, notificationId, nextActivityIntent, PendingIntentFlags.OneShot | PendingIntentFlags.Immutable);

            var notificationBuilder = new NotificationCompat.Builder(Context, channelId)
                .SetContentTitle(titleText)
                .SetContentText(contentText)
                .SetAutoCancel(true)
                .SetDefaults((int)NotificationDefaults.All)
                .SetPriority((int)NotificationImportance.High)
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(contentText))
                .SetContentIntent(resultPendingIntent)
                .SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_notify_large_icon_round))
                .SetSmallIcon(Resource.Drawable.ic_notify_small_icon);

            NotificationManager notificationManager = (NotificationManager)Context.GetSystemService(Context.NotificationService);

            // The tag and id pair is unique per call because the counter advances, so earlier
            // notifications are not replaced.
            notificationManager.Notify(channelId, notificationId, notificationBuilder.Build());
        }
    }
}
