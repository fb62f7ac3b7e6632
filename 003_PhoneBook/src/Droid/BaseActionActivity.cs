/*
 * Base for activities that show one fragment built from an optional follow-up Intent carried as an
 * extra. Subclasses choose the fragment in CreateFragment. A fragment that already exists is
 * reused, and the screen always gets a white, light status bar.
 */
using Android.Content;

namespace PhoneBook.Droid
{
    public abstract class BaseActionActivity : BaseFragmentActivity
    {
        protected const string NextIntentArgKey = "NextIntent";

        protected override int FragmentContainerId => Resource.Id.FragmentContainer;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.actionActivity);
            Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)Android.Views.SystemUiFlags.LightStatusBar;
            Window.SetStatusBarColor(Android.Graphics.Color.White);

            BaseFragment existedFragment = GetCurrentFragment() as BaseFragment;
            if (existedFragment != null)
            {
                ReplaceFragment(existedFragment);
                UpdateUI();
            }
            else
            {
                // When the extra is absent, the Intent is null and CreateFragment receives null.
                Intent nextActivityIntent = (Intent)Intent.GetParcelableExtra(NextIntentArgKey);
                BaseFragment fragment = CreateFragment(nextActivityIntent);
                ReplaceFragment(fragment);
            }
        }

        protected abstract BaseFragment CreateFragment(Intent nextIntent);

        protected override void UpdateUI()
        {
            
        }
    }
}
