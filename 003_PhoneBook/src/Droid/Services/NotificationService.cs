/*
 * Runs as a started service that asks the system to restart it after it is killed and refuses
 * binding. When destroyed, it sends a broadcast with a fixed action that any receiver registered
 * for that action can act on.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace PhoneBook.Droid.Services
{
    [Service]
    public class NotificationService : Service
    {
        [return: GeneratedEnum]
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnDestroy()
        {
            var broadcast = new Intent("obridex.phonebook.start");
            this.SendBroadcast(broadcast);
        }
    }
}
