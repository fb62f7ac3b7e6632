/*
 * Base activity for the app: it applies the saved font scale and forwards user interaction to the
 * application. It also handles additional authentication. On resume it can open the PIN screen or
 * exit once the attempt limit is reached. It listens for authentication events only while in the
 * foreground.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using AndroidX.AppCompat.App;
using PhoneBook.Core;
using PhoneBook.Core.Client;
using PhoneBook.Droid;
using Utility;

namespace PhoneBook.Droid
{
    public class BaseActivity : AppCompatActivity
    {
        protected DataManager dataManager = DataManager.Instance;

        protected virtual bool NeedToHandleIdleTimer => true;

        AdditionalAuthentication AdditionalAuth => AdditionalAuthentication.Instance;

        /// <summary>
        /// The saved font scale is put into the configuration before the base context is attached,
        /// so all resources of the activity use it.
        /// </summary>
        protected override void AttachBaseContext(Context @base)
        {
            Configuration overrideConfiguration = @base.Resources.Configuration;
            overrideConfiguration.FontScale = Settings.Instance.FontScale;
            Context context = @base.CreateConfigurationContext(overrideConfiguration);
            base.AttachBaseContext(context);
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (NeedToHandleIdleTimer)
            {
                if (AdditionalAuth.IsAuthRequired)
                {
                    ShowPinCodeActivity();
                }
            }

            // Exits once the attempt count reaches the limit, but only when limiting is enabled.
            // This check runs even when NeedToHandleIdleTimer is false.
            if (AdditionalAuth.NeedToLimitAttempsNumber && AdditionalAuth.AttemptsNumber >= AdditionalAuth.AttemptsLimit)
            {
                ExitAsync().DoNotAwait();
            }

            // Subscribed on resume and removed in OnPause, so only the foreground activity reacts,
            // and each subscription is removed once.
            AdditionalAuth.AuthRequired += HandleAuthRequired;
            AdditionalAuth.AuthFailed += HandleAuthFailed;
        }

        protected override void OnPause()
        {
            base.OnPause();

            AdditionalAuth.AuthRequired -= HandleAuthRequired;
            AdditionalAuth.AuthFailed -= HandleAuthFailed;
        }

        public override void OnUserInteraction()
        {
            base.OnUserInteraction();
            PhoneBookApplication.OnUserInteraction();
        }

        /// <summary>
        /// Finishes the activity only when the application's exit reports true.
        /// </summary>
        protected async Task ExitAsync(bool invokeLogOut = true)
        {
            if (await PhoneBookApplication.ExitAsync(SupportFragmentManager, invokeLogOut))
            {
                Finish();
            }
        }

        void ShowPinCodeActivity()
        {
            this.StartActivity(PinCodeActivity.GetAuthenticationIntent(this));
        }

        private void HandleAuthRequired(object sender, EventArgs e)
        {
            if (NeedToHandleIdleTimer)
            {
                ShowPinCodeActivity();
            }
        }

        private void HandleAuthFailed(object sender, EventArgs e)
        {
            ExitAsync().DoNotAwait();
        }
    }
}
