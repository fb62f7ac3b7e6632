/*
 * Chooses and starts the activity that follows app launch. With access, the core data layer is
 * opened once and updates are scheduled. The main activity intent is then wrapped in turn by
 * certificate prolongation, PIN authentication and PIN setup, each only when required. Without
 * access the authorization screen is used.
 */
using AndroidX.AppCompat.App;
using Android.Content;
using Android.OS;
using Android.Net;
using PhoneBook.Core;
using static PhoneBook.Core.FeaturesList;

namespace PhoneBook.Droid.Utility
{
    public static class StartActivityHelper
    {
        public static void OpenCoreIfNeeded()
        {
            var dataManager = DataManager.Instance;

            if (dataManager.HasAccess())
            {
                // The core is opened only when it is not open yet, and updates are scheduled
                // either way.
                if (!dataManager.IsOpened)
                {
                    dataManager.OpenCore();
                }

                dataManager.ScheduleUpdatesIfNeeded();
            }
        }

        public static Intent GetNextActivity(Context context, Bundle bundle, Android.Net.Uri data)
        {
            Intent nextActivity;

            if (DataManager.Instance.HasAccess())
            {
                nextActivity = new Intent(context, typeof(MainActivity))
                    .AddFlags(ActivityFlags.ClearTop);

                if (bundle != null)
                {
                    nextActivity.PutExtras(bundle);
                }
                if (data != null)
                {
                    nextActivity.SetData(data);
                }

                // Each wrapper receives the intent built so far, so the last check that applies
                // supplies the intent that is actually started.
                if (AuthContainerImporter.Instance.IsCertProlongationRequired())
                {
                    nextActivity = CertProlongationActivity.GetIntent(context, nextActivity);
                }

                if (AdditionalAuthentication.Instance.IsAuthRequired)
                {
                    nextActivity = PinCodeActivity.GetAuthenticationIntent(context, nextActivity);
                }

                // PIN setup is forced only when the PIN is off and the feature list does not allow
                // it to be off.
                if (!AdditionalAuthentication.Instance.IsEnabled && !Features.Security.CodeCanBeDisabled)
                {
                    nextActivity = PinCodeActivity.GetPinCodeSettingIntent(context, true, nextActivity);
                }
            }
            else
            {
                // The bundle and data are not passed on to the authorization screen.
                nextActivity = new Intent(context, typeof(AuthorizationActivity));
            }
            return nextActivity;
        }

        public static void StartNextActivity(AppCompatActivity activity, Bundle bundle, Android.Net.Uri data)
        {
            OpenCoreIfNeeded();
            var nextActivity = GetNextActivity(activity, bundle, data);
            activity.StartActivity(nextActivity);
            activity.Finish();
        }
    }
}
