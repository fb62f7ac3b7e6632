using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Sets up and clears the app's notifications. CreateChannels registers the basic channel under
    /// an id read from string resources, with high importance and a localized name. It also deletes
    /// two channels by fixed id. CancelNotifications removes every notification the app is showing.
    /// The ChannelId and DataKey holders keep the shared channel id and data key strings in one
    /// place.
    /// </summary>
    public static class NotificationUtil
    {
        #region Subtypes

        public static class ChannelId
        {
            public static string GetBasic()
            {
                // The channel id comes from a string resource, so code that posts notifications
                // and the channel set-up read the same value.
                return Application.Context.GetString(Resource.String.message_channel_basic);
            }
        }

        /// <summary>
        /// Fixed key names for values carried in notification data.
        /// </summary>
        public static class DataKey
        {
            public const string FolderIds = "folderIds";
            public const string DocumentId = "documentId";
            public const string OrderId = "orderId";
            public const string Badge = "badge";
        }

        #endregion


        #region Publics

        public static void CreateChannels(Context context)
        {
            var notificationManager = GetNotificationManager(context);

            CreateChannel(notificationManager, ChannelId.GetBasic(), Resource.String.notification_channel_basic_name);

            string[] legacyChannelIds = {
                "PushNotifcationChannel",
                "OrderPushNotifcationChannel"
            };
            // These deletes run on every call; deleting a channel id that does not exist leaves
            // the channel set unchanged.
            foreach (var legacy in legacyChannelIds)
            {
                notificationManager.DeleteNotificationChannel(legacy);
            }
        }

        public static void CancelNotifications(Context context)
        {
            GetNotificationManager(context).CancelAll();
        }

        #endregion


        #region Internals

        private static NotificationManagerCompat GetNotificationManager(Context context)
        {
            return NotificationManagerCompat.From(context);
        }

        private static void CreateChannel(NotificationManagerCompat notificationManager, string notificationChannelId, int notificationChannelNameResId)
        {
            // ImportanceHigh is fixed at creation. The channel name is read from resources, so it
            // follows the device language.
            var channel = new NotificationChannelCompat.Builder(notificationChannelId, NotificationManagerCompat.ImportanceHigh)
                .SetName(Application.Context.Resources.GetString(notificationChannelNameResId))
                .Build();
            notificationManager.CreateNotificationChannel(channel);
        }

        #endregion
    }
}
