/*
 * Hosts the document-scanning screens as fragments and hands a generated PDF path back to the
 * caller through the activity-result contract. On first creation it shows the camera screen. After
 * every fragment change, UpdateUI lets the current fragment decide the toolbar, status bar and
 * navigation bar look through the override interfaces, falling back to defaults. Saving builds the
 * PDF through the view model and returns its path with Result.Ok. Backing out of the last fragment
 * erases the images and returns Result.Canceled.
 */
using System;
using System.Drawing;
using AndroidX.AppCompat.Widget;
using AndroidX.Lifecycle;
using PhoneBook.Models;
using OpenCV.Core;
using Android.Widget;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.OS;
using Android.Views;
using System.Numerics;
using Rect = OpenCV.Core.Rect;
using Android.Text;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content.Res;
using Java.Lang;
using AndroidX.Fragment.App;
using Exception = System.Exception;
using System.Collections.Concurrent;
using Android.Graphics.Pdf;
using static Android.Graphics.Pdf.PdfDocument;
using Android.Opengl;
using PhoneBook.Droid.Utility.Lifecycle;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait)]
    public class DocumentScannerActivity : BaseFragmentActivity, OnBackPressedCallback.IHandler
    {
        const string resultDirKey = "resultDirKey";
        /// <summary>
        /// Extra key written by OnSave and read by Contract.ParseResult; the two must stay
        /// identical or the caller always receives null.
        /// </summary>
        const string pdfPathKey = "pdfPathKey";

        private AndroidX.AppCompat.Widget.Toolbar toolbar;
        private DocumentScannerViewModel viewModel;

        /// <summary>
        /// Callers register this contract to launch the scanner; the result object is the PDF path
        /// string on success and null otherwise.
        /// </summary>
        public static AndroidX.Activity.Result.Contract.ActivityResultContract CreateContract()
        {
            return new Contract();
        }

        protected override int FragmentContainerId => Resource.Id.fragment_container;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.viewModel = VMUtils.Get<DocumentScannerViewModel>(new ViewModelProvider(this));
            SetContentView(Resource.Layout.document_scanner_activity_layout);
            toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.document_toolbar);
            SetSupportActionBar(toolbar);

            // After recreation the fragment manager has already restored the previous fragment, so
            // the camera screen is only pushed on a fresh start; otherwise only the bars are
            // restyled for the restored fragment.
            if (GetCurrentFragment() == null)
            {
                // create new scan task
                ReplaceFragment(CameraScreenFragment.NewInstance());
            }
            else
            {
                UpdateUI();
            }

            // The callback is bound to this activity's lifecycle, so it stops receiving back
            // events once the activity is destroyed.
            OnBackPressedDispatcher.AddCallback(this, new OnBackPressedCallback(this));
        }

        protected override void UpdateUI()
        {
            UpdateActionBar();
            UpdateNavBarColor();
        }

        /// <summary>
        /// Called when the user confirms the scan: the PDF is created first, then the view model's
        /// images are erased, and the path is returned to the caller before closing.
        /// </summary>
        public void OnSave()
        {
            string path = viewModel.CreateResultPdf();
            viewModel.EraseImages();
            var intent = new Intent();
            intent.PutExtra(pdfPathKey, path);
            SetResult(Result.Ok, intent);
            Finish();
        }

        /// <summary>
        /// Starts from default colours, an empty title and no icon, then overrides each value only
        /// when the current fragment implements IOverrideActionBarFragment and supplies a non-null
        /// or non-zero value.
        /// </summary>
        private void UpdateActionBar()
        {
            string title = string.Empty;
            SpannableString titleFormatted = null;
            Drawable icon = null;
            // -1 marks "no resource icon", so the drawable from IconDrawable is used instead; a
            // fragment reporting 0 keeps this sentinel.
            int iconResId = -1;

            Android.Graphics.Color statusBarColor = ViewUtil.GetColor(Resource.Color.colorPrimaryDarkTransperent);
            Android.Graphics.Color appBarColor = ViewUtil.GetColor(Resource.Color.windowControlNormalDark);

            // Clears views added by the previous fragment so repeated UpdateUI calls don't stack
            // toolbar views.
            toolbar.RemoveAllViews();
            if (GetCurrentFragment() is IOverrideActionBarFragment actionBarFragment)
            {
                if (actionBarFragment.Title != null)
                {
                    title = actionBarFragment.Title;
                }

                titleFormatted = actionBarFragment.TitleFormatted;

                if (actionBarFragment.IconResId != 0)
                {
                    iconResId = actionBarFragment.IconResId;
                }

                // A direct colour value takes precedence over a colour resource id, and a resource
                // id of 0 means "use the default".
                if (actionBarFragment.StatusBarColor != null)
                {
                    statusBarColor = actionBarFragment.StatusBarColor.Value;
                }
                else if (actionBarFragment.StatusBarColorResId != 0)
                {
                    statusBarColor = ViewUtil.GetColor(actionBarFragment.StatusBarColorResId);
                }

                if (actionBarFragment.AppBarColor != null)
                {
                    appBarColor = actionBarFragment.AppBarColor.Value;
                }
                else if (actionBarFragment.AppBarColorResId != 0)
                {
                    appBarColor = ViewUtil.GetColor(actionBarFragment.AppBarColorResId);
                }

                if (actionBarFragment.IsLightStatusBar)
                {
                    Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                }
                else
                {
                    // Resetting to 0 clears the light-status-bar flag a previous fragment may have
                    // set.
                    Window.DecorView.SystemUiVisibility = (StatusBarVisibility)0;
                }

                icon = actionBarFragment.IconDrawable;
                ViewUtil.SetVisibility(toolbar, actionBarFragment.IsAppBarVisible);
                actionBarFragment.AddViews(toolbar);
            }

            // A formatted title wins over the plain string when the fragment supplies one.
            if (titleFormatted == null)
            {
                Title = title;
            }
            else
            {
                TitleFormatted = titleFormatted;
            }

            if (iconResId != -1)
            {
                toolbar.SetNavigationIcon(iconResId);
            }
            else
            {
                toolbar.NavigationIcon = icon;
            }

            toolbar.SetBackgroundColor(appBarColor);
            Window.SetStatusBarColor(statusBarColor);
        }

        /// <summary>
        /// Fragments that don't implement IOverrideNavBarFragment leave the navigation bar colour
        /// as it was; implementers without a value or resource get the dark transparent default.
        /// </summary>
        private void UpdateNavBarColor()
        {
            if (GetCurrentFragment() is IOverrideNavBarFragment navBarFragment)
            {
                Android.Graphics.Color navBarColor;
                if (navBarFragment.NavBarColor != null)
                {
                    navBarColor = navBarFragment.NavBarColor.Value;
                }
                else if (navBarFragment.NavBarColorId != 0)
                {
                    navBarColor = ViewUtil.GetColor(navBarFragment.NavBarColorId);
                }
                else
                {
                    navBarColor = ViewUtil.GetColor(Resource.Color.colorPrimaryDarkTransperent);
                }

                Window.SetNavigationBarColor(navBarColor);
            }
        }

        /// <summary>
        /// The current fragment gets first say: if its OnBackPressed returns false, it has handled
        /// the event and nothing else happens.
        /// </summary>
        void OnBackPressedCallback.IHandler.OnBackPressed()
        {
            if (GetCurrentFragment() is BaseFragment baseFragment)
            {
                if (!baseFragment.OnBackPressed())
                {
                    return;
                }
            }

            // Pops one fragment and restyles the bars for the fragment that becomes visible.
            if (relevantLinkToFragmentManager.BackStackEntryCount > 0)
            {
                relevantLinkToFragmentManager.PopBackStackImmediate();
                UpdateUI();
            }
            else
            {
                // Leaving the first screen abandons the scan, so images are erased and the caller
                // gets Canceled, which ParseResult turns into null.
                viewModel.EraseImages();
                SetResult(Result.Canceled);    
                Finish();
            }
        }

        private class Contract : AndroidX.Activity.Result.Contract.ActivityResultContract
        {
            public override Intent CreateIntent(Context context, Java.Lang.Object input)
            {
                return new Intent(context, typeof(DocumentScannerActivity));
            }

            /// <summary>
            /// Returns the PDF path only for Result.Ok; any other code or a null intent yields
            /// null.
            /// </summary>
            public override Java.Lang.Object ParseResult(int resultCode, Intent intent)
            {
                return resultCode == (int)Result.Ok ? intent?.GetStringExtra(pdfPathKey) : null;
            }
        }
    }
}
