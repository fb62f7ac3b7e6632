/*
 * Handles VIEW intents with the custom scheme in its filter. With access granted, it forwards the
 * extras and link data to StartActivityHelper. Otherwise it stops the TcpServer singleton and
 * restarts the app at AuthorizationActivity in a fresh task.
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
        DataScheme = "mont")]
    public class DebugDeepLinkActivity : BaseActivity
    {
        protected override bool NeedToHandleIdleTimer => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (dataManager.HasAccess()) {
                StartActivityHelper.StartNextActivity(this, Intent.Extras, Intent.Data);
            }
            else {
                TcpServer.Instance.Stop();
                var mainActivity = new Android.Content.Intent(this, typeof(AuthorizationActivity))
                    .AddFlags(Android.Content.ActivityFlags.ClearTask | Android.Content.ActivityFlags.NewTask);

                // Read only from hierarchical URIs; a link whose query sets url passes that value
                // as the server extra, while a missing or empty value adds no extra.
                var linkServer = Intent.Data != null && Intent.Data.IsHierarchical ? Intent.Data.GetQueryParameter("url") : null;

                if (!string.IsNullOrEmpty(linkServer))
                {
                    mainActivity.PutExtra("server", linkServer);
                }

                StartActivity(mainActivity);

                // Closes this link activity after handing off to authorization.
                Finish();
            }
        }
    }
}
