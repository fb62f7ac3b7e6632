/*
 * Broadcast receiver, not exported, that starts the application's push service once the device
 * reports that booting has completed.
 */
using Android.Content;
using Android.Widget;
using Android.App;
using Android.OS;
using AndroidX.Core.App;

namespace PhoneBook.Droid
{
    [BroadcastReceiver(Exported = false, Name = "obridex.phonebook.start")]
    [IntentFilter(new[] { "android.intent.action.BOOT_COMPLETED" })]
    public class BootReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            PhoneBookApplication.StartPushService();
        }    
    }
}
