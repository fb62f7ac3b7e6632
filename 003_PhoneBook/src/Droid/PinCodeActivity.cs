/*
 * Hosts the PIN code screens in one of three modes: authenticate, set a PIN, or turn the PIN off.
 * The mode comes from an int extra that the static intent builders write and CurrentState reads
 * back. OnCreate either reuses a fragment restored by the fragment manager or picks the entry or
 * setting fragment for the mode. Fragment events then drive what happens next. A successful entry
 * leads to the setting fragment, disables additional authentication, or starts the optional next
 * intent and finishes, depending on the mode. Toolbar, status bar and navigation bar styling are
 * read from the current fragment through its interfaces whenever UpdateUI runs.
 */
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using System;
using Utility;
using static PhoneBook.Droid.PinCodeActivity;
using PhoneBook.Droid.Utility;
using PhoneBook.Droid.Interface;
using Android.Graphics;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using Utility.Logger;
using Android.Views;
using Android.Text;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.App;
using Android.Content.PM;

namespace PhoneBook.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class PinCodeActivity : BaseFragmentActivity
    {
        public enum ActivityState
        {
            Authentication,
            Setting,
            Off
        }

        /// <summary>
        /// Extra keys written by the intent builders below and read back by CurrentState,
        /// NextActivityIntent and IsFirstPinCodeSetting.
        /// </summary>
        private const string ActivityStateArgKey = "StateArg";
        private const string NextActivityIntentArgKey = "NextActivityIntentArg";

        private const string IsFirstPinCodeSettingArgKey = "IsFirstPinCodeSettingArg";

        private AdditionalAuthentication AdditionalAuth => AdditionalAuthentication.Instance;

        private Toolbar toolbar;

        /// <summary>
        /// 認証用画面のインテントを取得する
        /// </summary>
        /// <param name="packageContext"></param>
        /// <param name="nextActivityIntent">認証成功後に遷移する画面のインテント</param>
        /// <returns></returns>
        public static Intent GetAuthenticationIntent(Context packageContext, Intent nextActivityIntent = null)
        {
            Intent intent = GetIntent(packageContext);
            intent.PutExtra(ActivityStateArgKey, (int)ActivityState.Authentication);
            if (nextActivityIntent != null)
                intent.PutExtra(NextActivityIntentArgKey, nextActivityIntent);
            return intent;
        }

        /// <summary>
        /// PINコード設定用画面のインテントを取得する
        /// </summary>
        /// <param name="packageContext"></param>
        /// <param name="isFirstSetting">初回設定かどうか</param>
        /// <param name="nextActivityIntent">PINコード設定、または初回設定のスキップ終了後に遷移する画面のインテント</param>
        /// <returns></returns>
        public static Intent GetPinCodeSettingIntent(Context packageContext, bool isFirstSetting, Intent nextActivityIntent)
        {
            // PutExtra returns the same intent, so the calls chain.
            Intent intent = GetIntent(packageContext)
                .PutExtra(ActivityStateArgKey, (int)ActivityState.Setting)
                .PutExtra(IsFirstPinCodeSettingArgKey, isFirstSetting);
            if (nextActivityIntent != null)
                intent.PutExtra(NextActivityIntentArgKey, nextActivityIntent);
            return intent;
        }

        /// <summary>
        /// PINコード解除用画面のインテントを取得する
        /// </summary>
        /// <param name="packageContext"></param>
        /// <returns></returns>
        public static Intent GetPinCodeOffIntent(Context packageContext)
        {
            Intent intent = GetIntent(packageContext)
                .PutExtra(ActivityStateArgKey, (int)ActivityState.Off);
            return intent;
        }

        private static Intent GetIntent(Context packageContext)
        {
            return new Intent(packageContext, typeof(PinCodeActivity));
        }

        /// <summary>
        /// With no state extra the default is Authentication, so a bare intent to this activity
        /// asks for the PIN.
        /// </summary>
        private ActivityState CurrentState => (ActivityState)Intent.GetIntExtra(ActivityStateArgKey, (int)ActivityState.Authentication);
        /// <summary>
        /// Null when the builder got no next intent; every handler checks for null before starting
        /// it.
        /// </summary>
        private Intent NextActivityIntent => (Intent)Intent.GetParcelableExtra(NextActivityIntentArgKey);

        private bool IsFirstPinCodeSetting => Intent.GetBooleanExtra(IsFirstPinCodeSettingArgKey, false);

        /// <summary>
        /// The base class's idle-timer handling is switched off only while the PIN entry fragment
        /// is on screen.
        /// </summary>
        protected override bool NeedToHandleIdleTimer => !(GetCurrentFragment() is PinCodeEntryFragment);
        protected override int FragmentContainerId => Resource.Id.pin_code_frame;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.pin_code_activity);
            SetupToolbar();

            UpdateNavBarColor();

            Fragment currentFragment = GetCurrentFragment();
            if (currentFragment is BaseFragment fragment)
            {
                // Event handlers hooked in GoTo... are re-attached on this path, since a restored
                // fragment carries no subscribers.
                if (currentFragment is PinCodeEntryFragment entryFragment)
                {
                    entryFragment.AuthSucceeded += PinCodeEntryFragment_AuthSucceeded;
                    entryFragment.LogoutRequired += PinCodeEntryFragment_LogoutRequired;
                }
                else if (currentFragment is PinCodeSettingFragment settingFragment)
                {
                    settingFragment.Skipped += PinCodeSettingFragment_Skipped;
                    settingFragment.PinCodeConfigured += PinCodeSettingFragment_PinCodeConfigured;
                }
                // The restored fragment is put back into the container, and UpdateUI then
                // reapplies its toolbar and bar colors, which are not carried over by the restore.
                ReplaceFragment(fragment);
                UpdateUI();
            }
            else if (CurrentState == ActivityState.Authentication || (CurrentState == ActivityState.Setting && AdditionalAuth.IsEnabled) || CurrentState == ActivityState.Off)
            {
                GoToPinCodeEntryFragment();
            }
            else
            {
                GoToPinCodeSettingFragment();
            }
        }

        protected override void UpdateUI()
        {
            SetActionBarTitleIcon();
            UpdateNavBarColor();
        }

        public override void OnBackPressed()
        {
            // In Authentication mode the back key does nothing, so the screen cannot be left
            // without entering the PIN; the other modes simply finish.
            if (CurrentState != ActivityState.Authentication)
                Finish();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Fragment currentFragment = GetCurrentFragment();
            // Only fragments that own the action bar receive the menu item; the item is reported
            // as handled either way.
            if (currentFragment is IOverrideActionBarFragment)
            {
                currentFragment.OnOptionsItemSelected(item);
                return true;
            }
            return true;
        }

        private void SetupToolbar()
        {
            toolbar = FindViewById<Toolbar>(Resource.Id.pin_code_toolbar);
            SetSupportActionBar(toolbar);
            SetActionBarTitleIcon();
        }

        private void SetActionBarTitleIcon()
        {
            string title = string.Empty;
            SpannableString titleFormatted = null;
            Drawable navigationIcon = null;
            // -1 marks "no icon resource chosen", since a fragment's IconResId of 0 means it has
            // none.
            int navigationIconResId = -1;

            Color statusBarColor = ViewUtil.GetColor(Resource.Color.navigation_bar_color);
            Color appBarColor = ViewUtil.GetColor(Resource.Color.app_bar_color);

            // Views a previous fragment added to the toolbar are cleared before the current
            // fragment adds its own, so they do not pile up across fragment changes.
            toolbar.RemoveAllViews();

            if (GetCurrentFragment() is IOverrideActionBarFragment fragment)
            {

                if (fragment.Title != null)
                {
                    title = fragment.Title;
                }

                titleFormatted = fragment.TitleFormatted;

                if (fragment.IconResId != 0)
                {
                    navigationIconResId = fragment.IconResId;
                }

                // An explicit Color takes priority over a resource id, and a resource id of 0
                // means unset. If neither is given, the navigation_bar_color default read above
                // stays. The app bar color below follows the same order.
                if (fragment.StatusBarColor.HasValue)
                {
                    statusBarColor = fragment.StatusBarColor.Value;
                }
                else if (fragment.StatusBarColorResId != 0)
                {
                    statusBarColor = ViewUtil.GetColor(fragment.StatusBarColorResId);
                }

                if (fragment.AppBarColor.HasValue)
                {
                    appBarColor = fragment.AppBarColor.Value;
                }
                else if (fragment.AppBarColorResId != 0)
                {
                    appBarColor = ViewUtil.GetColor(fragment.AppBarColorResId);
                }



                // The flag is set or reset every time, so a light status bar from one fragment
                // does not carry over to the next.
                if (fragment.IsLightStatusBar)
                {
                    Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                }
                else
                {
                    Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.Visible;
                }

                navigationIcon = fragment.IconDrawable;
                fragment.AddViews(toolbar);
            }

            // A formatted title, when the fragment gives one, wins over the plain title.
            if (titleFormatted != null)
            {
                TitleFormatted = titleFormatted;
            }
            else
            {
                #pragma warning disable CS0618 // 型またはメンバーが旧類です
                Title = title;
                #pragma warning restore CS0618 // 型またはメンバーが旧類です
            }

            // A resource id wins over the drawable; if neither was given, the drawable is null and
            // the toolbar shows no navigation icon.
            if (navigationIconResId != -1)
            {
                toolbar.SetNavigationIcon(navigationIconResId);
            }
            else
            {
                toolbar.NavigationIcon = navigationIcon;
            }

            toolbar.SetBackgroundColor(appBarColor);
            Window.SetStatusBarColor(statusBarColor);

        }

        private void UpdateNavBarColor()
        {
            // Fragments without this interface leave the navigation bar color as it was.
            if (GetCurrentFragment() is IOverrideNavBarFragment fragment)
            {
                Color navBarColor;
                if (fragment.NavBarColor.HasValue)
                {
                    navBarColor = fragment.NavBarColor.Value;
                }
                else if (fragment.NavBarColorId != 0)
                {
                    navBarColor = ViewUtil.GetColor(fragment.NavBarColorId);
                }
                else
                {
                    navBarColor = ViewUtil.GetColor(Resource.Color.navigation_bar_color);
                }
                Window.SetNavigationBarColor(navBarColor);
            }
        }

        private void GoToPinCodeEntryFragment()
        {
            // The two flags are always opposites: Authentication passes (false, true), while
            // Setting and Off pass (true, false).
            PinCodeEntryFragment fragment = PinCodeEntryFragment.NewInstance(CurrentState != ActivityState.Authentication, CurrentState == ActivityState.Authentication);
            // Handlers are attached here and again in OnCreate, since OnCreate covers the restore
            // path that skips this method.
            fragment.AuthSucceeded += PinCodeEntryFragment_AuthSucceeded;
            fragment.LogoutRequired += PinCodeEntryFragment_LogoutRequired;
            ReplaceFragment(fragment);
        }

        private void GoToPinCodeSettingFragment()
        {
            PinCodeSettingFragment fragment = PinCodeSettingFragment.NewInstance(IsFirstPinCodeSetting);
            fragment.Skipped += PinCodeSettingFragment_Skipped;
            fragment.PinCodeConfigured += PinCodeSettingFragment_PinCodeConfigured;
            ReplaceFragment(fragment);
        }

        /// <summary>
        /// The mode, not the fragment, decides the outcome of a correct PIN, so the same entry
        /// fragment serves all three modes.
        /// </summary>
        private void PinCodeEntryFragment_AuthSucceeded(object sender, System.EventArgs e)
        {
            switch (CurrentState)
            {
                case ActivityState.Setting:
                    GoToPinCodeSettingFragment();
                    break;
                case ActivityState.Off:
                    // Additional authentication is disabled before finishing, so the next launch
                    // no longer asks for a PIN.
                    AdditionalAuth.Disable();
                    Finish();
                    break;
                case ActivityState.Authentication:
                    // The next screen is started before this activity finishes, so the PIN screen
                    // is not left behind it.
                    if (NextActivityIntent != null)
                        StartActivity(NextActivityIntent);
                    Finish();
                    break;
            }
        }

        private void PinCodeEntryFragment_LogoutRequired(object sender, System.EventArgs e)
        {
            // The first callback runs ExitAsync(true) without awaiting it; the second callback is
            // null.
            Alert(Resource.String.alert_title_pin_code_num, Resource.String.alert_message_pin_code_num, Resource.String.alert_ok_button, Resource.String.alert_cancel_button,
                () => ExitAsync(true).DoNotAwait(), null, true);
        }

        private void PinCodeSettingFragment_Skipped(object sender, System.EventArgs e)
        {
            // Skipping the first-time setting ends the same way as a finished setting: the
            // optional next screen starts, then this activity closes.
            if (NextActivityIntent != null)
                StartActivity(NextActivityIntent);
            Finish();
        }

        private void PinCodeSettingFragment_PinCodeConfigured(object sender, System.EventArgs e)
        {
            if (NextActivityIntent != null)
                StartActivity(NextActivityIntent);
            Finish();
        }
    }
}
