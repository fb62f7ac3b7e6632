/*
 * Hosts the sign-in screens as fragments in a single container. On creation it either re-places an
 * existing fragment or chooses onboarding or login from the "server" intent extra. Whenever the UI
 * updates, the toolbar title, icon, colors and status and navigation bar look are rebuilt from
 * whichever override interfaces the current fragment implements. Back navigation first asks the
 * fragment, then pops the back stack, and finishes the activity when only one entry is left.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using PhoneBook.Core.Private;
using PhoneBook.Droid;
using Color = Android.Graphics.Color;
using SpannableString = Android.Text.SpannableString;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Locked to portrait (sensor-flipped). AdjustResize lets the keyboard shrink the layout
    /// instead of covering the input fields.
    /// </summary>
    [Activity(
        ScreenOrientation = ScreenOrientation.SensorPortrait,
        WindowSoftInputMode = SoftInput.AdjustResize)]
    public class AuthorizationActivity : BaseFragmentActivity
    {
        /// <summary>
        /// One-shot request to drop a verification or password fragment on the next resume.
        /// </summary>
        public bool PopVerifyFragmentWhenResumed { get; set; }

        public const string ServerArgKey = "server";
        /// <summary>
        /// With false, the base activity neither opens the PIN screen on resume nor reacts to
        /// AuthRequired while this activity is shown.
        /// </summary>
        protected override bool NeedToHandleIdleTimer => false;

        private Toolbar toolbar;
        /// <summary>
        /// Used only to read and reset the certificate-revoked flag when choosing the first
        /// fragment.
        /// </summary>
        private DocumentsSynchronization Sync => dataManager.DocumentsSynchronization;

        protected override int FragmentContainerId => Resource.Id.FragmentContainer;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.authActivity);


            SetupToolbar();
            UpdateNavBarColor();

            // Runs after the toolbar is set up, because the fragment chosen here drives the title
            // and colors.
            SetDefaultOrCurrentFragment();

            DocumentFoldersFragment.SetNotRetrievedInitialData();
        }

        public override void OnBackPressed()
        {
            // A fragment returning false from its own OnBackPressed ends the handling here.
            BaseFragment fragment = GetCurrentFragment() as BaseFragment;
            if (fragment != null && !fragment.OnBackPressed())
            {
                return;
            }

            if (GoToPreviousFragment())
            {
                UpdateUI();
            }
            else
            {
                Finish();
            }
        }

        protected override void UpdateUI()
        {
            SetActionBarTitleIcon();
            UpdateNavBarColor();
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (PopVerifyFragmentWhenResumed)
            {
                // Cleared before popping, so the pop happens once, and only when the top fragment
                // is one of the two verification screens.
                PopVerifyFragmentWhenResumed = false;

                Fragment fragment = GetCurrentFragment();
                if (fragment is LoginVerifyFragment || (fragment is WebPasswordEntryFragment))
                {
                    PopFragment(fragment);
                }
            }
        }

        public void GoToLoginFragment()
        {
            var loginFragment = LoginFragment.NewInstance();
            AddFragment(loginFragment);
        }

        public void GoToLoginFragment(string server)
        {
            var loginFragment = LoginFragment.NewInstance(server);
            AddFragment(loginFragment);
        }

        public void GoToOnboardingFragment()
        {
            OnboardingFragment onboardingFragment = new OnboardingFragment();
            AddFragment(onboardingFragment);
        }

        public void GoToCertRevokedFragment()
        {
            CertRevokedInstructionFragment onboardingFragment = new CertRevokedInstructionFragment();
            AddFragment(onboardingFragment);
        }

        /// <summary>
        /// Keeps the last entry. With a back stack count of 1, this returns false and OnBackPressed
        /// finishes the activity.
        /// </summary>
        public bool GoToPreviousFragment()
        {
            if (relevantLinkToFragmentManager.BackStackEntryCount > 1)
            {
                return relevantLinkToFragmentManager.PopBackStackImmediate();
            }
            else
            {
                return false;
            }
        }

        public void UpdateActionBar()
        {
            UpdateUI();
        }

        private void SetupToolbar()
        {
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            SetActionBarTitleIcon();
        }

        /// <summary>
        /// Starts from defaults: empty title, no icon, hidden app bar, opaque status bar with the
        /// dark primary color. The current fragment may override each of these. For icons and
        /// colors, an explicit value wins over a resource id, and a resource id of 0 means no
        /// override.
        /// </summary>
        private void SetActionBarTitleIcon()
        {
            string title = string.Empty;
            SpannableString spannableTitle = null;
            Android.Graphics.Drawables.Drawable iconDrawable = null;
            int defaultIconResId = -1;

            Color statusBarColor = ViewUtil.GetColor(Resource.Color.colorPrimaryDark);
            Color appBarColor = ViewUtil.GetColor(Resource.Color.login_text_background);
            bool isTransparentStatusBar = false;
            bool isAppBarVisible = false;

            // Cleared each time, so views added by the previous fragment's AddViews do not build
            // up.
            toolbar.RemoveAllViews();

            if (GetCurrentFragment() is IOverrideActionBarFragment overrideActionBarFragment)
            {
                if (overrideActionBarFragment.Title != null)
                {
                    title = overrideActionBarFragment.Title;
                }
                spannableTitle = overrideActionBarFragment.TitleFormatted;
                if (overrideActionBarFragment.IconResId != 0)
                {
                    // -1 marks "no resource icon". In that case the fragment's IconDrawable
                    // (possibly null) is used below.
                    defaultIconResId = overrideActionBarFragment.IconResId;
                }

                if (overrideActionBarFragment.StatusBarColor != null)
                {
                    statusBarColor = overrideActionBarFragment.StatusBarColor.Value;
                }
                else if (overrideActionBarFragment.StatusBarColorResId != 0)
                {
                    statusBarColor = ViewUtil.GetColor(overrideActionBarFragment.StatusBarColorResId);
                }

                if (overrideActionBarFragment.AppBarColor != null)
                {
                    appBarColor = overrideActionBarFragment.AppBarColor.Value;
                }
                else if (overrideActionBarFragment.AppBarColorResId != 0)
                {
                    appBarColor = ViewUtil.GetColor(overrideActionBarFragment.AppBarColorResId);
                }

                if (overrideActionBarFragment.IsLightStatusBar)
                {
                    // A light status bar gives dark status icons; otherwise the flags are reset to
                    // the plain visible state.
                    Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)Android.Views.SystemUiFlags.LightStatusBar;
                }
                else
                {
                    Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)Android.Views.SystemUiFlags.Visible;
                }

                iconDrawable = overrideActionBarFragment.IconDrawable;
                isTransparentStatusBar = overrideActionBarFragment.IsTransparentStatusBar;
                isAppBarVisible = overrideActionBarFragment.IsAppBarVisible;

                overrideActionBarFragment.AddViews(toolbar);
            }

            if (spannableTitle == null)
            {
                Title = title;
            }
            else
            {
                TitleFormatted = spannableTitle;
            }

            if (defaultIconResId != -1)
            {
                toolbar.SetNavigationIcon(defaultIconResId);
            }
            else
            {
                toolbar.NavigationIcon = iconDrawable;
            }

            toolbar.SetBackgroundColor(appBarColor);
            ViewUtil.SetVisibility(toolbar, isAppBarVisible);

            // A translucent status bar ignores the computed status color; the color is only
            // applied when the flag is cleared.
            if (isTransparentStatusBar)
            {
                Window.SetFlags(WindowManagerFlags.TranslucentStatus, WindowManagerFlags.TranslucentStatus);
            }
            else
            {
                Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Window.SetStatusBarColor(statusBarColor);
            }
        }

        /// <summary>
        /// Changes the navigation bar only when the fragment implements IOverrideNavBarFragment;
        /// otherwise the current color stays.
        /// </summary>
        private void UpdateNavBarColor()
        {
            if (GetCurrentFragment() is IOverrideNavBarFragment overrideNavBarFragment)
            {
                Color navBarColor;
                if (overrideNavBarFragment.NavBarColor != null)
                {
                    navBarColor = overrideNavBarFragment.NavBarColor.Value;
                }
                else if (overrideNavBarFragment.NavBarColorId != 0)
                {
                    navBarColor = ViewUtil.GetColor(overrideNavBarFragment.NavBarColorId);
                }
                else
                {
                    navBarColor = ViewUtil.GetColor(Resource.Color.colorPrimaryDark);
                }

                Window.SetNavigationBarColor(navBarColor);
            }
        }

        private void SetDefaultOrCurrentFragment()
        {
            // A fragment already in the container, for example after recreation, is re-placed
            // instead of being rebuilt.
            if (GetCurrentFragment() is BaseFragment currentFragment)
            {
                ReplaceFragment(currentFragment);
            }
            else
            {
                string server = Intent?.GetStringExtra(ServerArgKey);
                if (string.IsNullOrEmpty(server))
                {
                    GoToOnboardingFragment();
                    // The certificate-revoked screen is added on top of onboarding, and the flag
                    // is reset so it shows only once.
                    if (Sync.ReceivedAuthCertRevokedStatusCode)
                    {
                        Sync.ReceivedAuthCertRevokedStatusCode = false;
                        GoToCertRevokedFragment();
                    }
                }
                else
                {
                    GoToLoginFragment(server);
                }
            }
        }
    }
}
