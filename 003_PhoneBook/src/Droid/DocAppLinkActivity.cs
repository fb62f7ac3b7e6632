/*
 * Receives https app links for the host in its filter and always forwards the extras and link data
 * to StartActivityHelper. Without access, it only stops the TcpServer singleton first and leaves
 * the choice of the next screen to the helper.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

using PhoneBook.Droid.Ui.Views;
using PhoneBook.Droid.Utility;
using PhoneBook.Droid.Utility.msspi;

namespace PhoneBook.Droid {

    [Activity(Theme = "@style/SplashTheme", Label = "@string/app_name", Exported = true,
        ScreenOrientation = ScreenOrientation.SensorPortrait, LaunchMode = LaunchMode.SingleTask)]
    [IntentFilter(
        new [] { Android.Content.Intent.ActionView },
        AutoVerify = true,
        Categories = new [] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
        DataScheme = "https",
        DataHost = "app.docs.example")]
    public class DocAppLinkActivity : BaseActivity
    {
        protected override bool NeedToHandleIdleTimer => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (!dataManager.HasAccess())
                TcpServer.Instance.Stop();

            StartActivityHelper.StartNextActivity(this, Intent.Extras, Intent.Data);
        }
    }
}
