/*
 * Runs an onboarding screen that pages through three fixed slides and then hands off to login.
 * OnCreateView builds the pager, its dot tab strip and the buttons once. Every page change,
 * whether from the Next button, a back press or a swipe reported through OnPageSelected, ends in
 * Update, which toggles the Next and authorize buttons and the toolbar Skip item, then asks the
 * hosting AuthorizationActivity to redraw its action bar. Skip and authorize both call
 * GoToLoginFragment on that activity; under any other host AuthActivity is null and those clicks
 * do nothing.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using ViewPager = AndroidX.ViewPager.Widget.ViewPager;
using PagerAdapter = AndroidX.ViewPager.Widget.PagerAdapter;
using Google.Android.Material.Tabs;
using Android.Text;
using Android.Graphics.Drawables;
using Android.Graphics;
using Font = PhoneBook.Droid.Font;

namespace PhoneBook.Droid
{
    public class OnboardingFragment : CustomizableFragment, ViewPager.IOnPageChangeListener
    {
        Button nextButton;
        Button authorizeButton;

        ViewPager viewPager;
        TabLayout tabLayout;

        ToolbarTextButtonItem skipButtonItem;

        public OnboardingFragment() : base()
        {
        }

        AuthorizationActivity? AuthActivity => Activity as AuthorizationActivity;

        /// <summary>
        /// True before the pager exists, so IconResId and OnBackPressed treat a view that is not
        /// yet built as page zero.
        /// </summary>
        bool IsFirstPageShown => viewPager is null || viewPager.CurrentItem == 0;
        /// <summary>
        /// False before the pager exists; with the three pages of this adapter it is true only when
        /// CurrentItem is 2.
        /// </summary>
        bool IsLastPageShown => viewPager is not null && viewPager.CurrentItem == viewPager.Adapter!.Count - 1;

        /// <summary>
        /// Zero gives no navigation icon on the first page; every later page shows a back arrow.
        /// </summary>
        public override int IconResId => IsFirstPageShown ? 0 : Resource.Drawable.baseline_arrow_back_24dp;
        public override bool IsLightStatusBar => true;
        public override bool IsAppBarVisible => true;

        public override IEnumerable<ToolbarBaseItem> RightButtonItems
        {
            get
            {
                // The Skip item is always yielded; Update hides it through IsVisible instead of
                // dropping it from the sequence.
                yield return skipButtonItem;
            }
        }

        public override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Built here, before OnCreateView, because Update writes to it during view creation
            // and RightButtonItems yields it.
            skipButtonItem = new ToolbarTextButtonItem(Context!.GetText(Resource.String.skip_btn))
            {
                ClickAction = GoToLogin
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A view kept from an earlier call is returned as is, so the pager, page listener and
            // click handlers are wired only once.
            if (view is not null)
            {
                return view;
            }

            view = inflater.Inflate(Resource.Layout.fragment_onboarding, container, false)!;

            viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager)!;
            viewPager.Adapter = new PagerAdapter();
            viewPager.AddOnPageChangeListener(this);

            // Mutate gives this drawable its own state, so the tint does not spread to other users
            // of the same resource.
            Drawable tabLayoutIndicator = Context!.GetDrawable(Resource.Drawable.tablayout_indicator)!.Mutate();
            tabLayoutIndicator.SetTint(GetColor(Resource.Color.selectedTabIndicatorColor));

            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout)!;
            // The true flag keeps the tabs in sync with the adapter, one dot per page.
            tabLayout.SetupWithViewPager(viewPager, true);
            tabLayout.SetSelectedTabIndicator(tabLayoutIndicator);
            tabLayout.SetSelectedTabIndicatorHeight(Context!.Resources!.GetDimensionInt(Resource.Dimension.selected_tab_indicator_height));

            nextButton = view.FindViewById<Button>(Resource.Id.nextButton)!;
            nextButton.Click += (a, b) => GoToNextPage();

            authorizeButton = view.FindViewById<Button>(Resource.Id.authorizeButton)!;

            // The spot shadow colour setter exists only from API 28, so both the elevation and the
            // shadow colour are set only there.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.P)
            {
                authorizeButton.Elevation = Context!.Resources!.GetDimension(Resource.Dimension.app_btn_elevation)!;
                authorizeButton.SetOutlineSpotShadowColor(GetColor(Resource.Color.app_btn_shadow_color));
            }

            authorizeButton.Click += (a, b) => GoToLogin();

            // Sets the buttons and toolbar for the page the pager starts on.
            Update();

            return view;
        }

        public override bool OnBackPressed()
        {
            // Returns true on the first page without moving; on any later page it steps back one
            // page and returns false.
            if (IsFirstPageShown)
            {
                return true;
            }

            GoToPreviousPage();
            return false;
        }

        /// <summary>
        /// Authorize shows only on the last page and Next mirrors it, so exactly one of the two is
        /// visible; Skip is hidden on the last page.
        /// </summary>
        void Update()
        {
            authorizeButton.SetVisibility(IsLastPageShown);
            nextButton.SetVisibility(!authorizeButton.IsVisible());
            skipButtonItem.IsVisible = !IsLastPageShown;
            AuthActivity?.UpdateActionBar();
        }

        void GoToNextPage()
        {
            // Keeps CurrentItem within 0 to Count - 1; GoToPreviousPage guards the lower end the
            // same way.
            if (IsLastPageShown)
            {
                return;
            }

            viewPager.SetCurrentItem(viewPager.CurrentItem + 1, true);
            Update();
        }

        void GoToPreviousPage()
        {
            if (IsFirstPageShown)
            {
                return;
            }

            viewPager.SetCurrentItem(viewPager.CurrentItem - 1, true);
            Update();
        }

        void GoToLogin()
        {
            AuthActivity?.GoToLoginFragment();
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        /// <summary>
        /// Fires for swipes as well as SetCurrentItem calls, keeping the buttons in step with the
        /// visible page.
        /// </summary>
        public void OnPageSelected(int position)
        {
            Update();
        }

        class PageInfo
        {
            public PageInfo(int imageResId, string title, string text)
            {
                ImageResId = imageResId;
                Title = title;
                Text = text;
            }

            public int ImageResId { get; private set; }
            public string Title { get; private set; }
            public string Text { get; private set; }
        }

        /// <summary>
        /// Fixed three-page adapter; titles and texts are read from the application context once,
        /// when it is constructed.
        /// </summary>
        class PagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
        {
            readonly PageInfo[] pages;

            public PagerAdapter()
            {
                string getText(int resId) => Android.App.Application.Context.GetText(resId)!;

                pages = new PageInfo[]
                {
                    new PageInfo(Resource.Drawable.img_onboarding0, getText(Resource.String.first_screen_header_statements_reports), getText(Resource.String.first_screen_text_statements_reports)),
                    new PageInfo(Resource.Drawable.img_onboarding1, getText(Resource.String.first_screen_header_contracts), getText(Resource.String.first_screen_text_contracts)),
                    new PageInfo(Resource.Drawable.img_onboarding2, getText(Resource.String.first_screen_header_series_number_calculator), getText(Resource.String.first_screen_text_series_number_calculator)),
                };
            }

            public override int Count => pages.Length;

            /// <summary>
            /// InstantiateItem returns the page view itself as the key, so a reference comparison
            /// is all this needs.
            /// </summary>
            public override bool IsViewFromObject(View view, Java.Lang.Object @object)
            {
                return view == @object;
            }

            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                PageInfo info = pages[position];

                // Inflated with no root and added to the container by hand; DestroyItem later
                // removes this same view.
                View view = LayoutInflater.From(container.Context!)!.Inflate(Resource.Layout.view_onboarding_pager_item, null)!;
                container.AddView(view);

                view.FindViewById<ImageView>(Resource.Id.imageView)!.SetImageResource(info.ImageResId);
                view.FindViewById<TextView>(Resource.Id.titleTextView)!.Text = info.Title;
                view.FindViewById<TextView>(Resource.Id.textView)!.Text = info.Text;

                return view;
            }

            public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
            {
                // The key object is the view InstantiateItem returned, so the cast holds.
                container.RemoveView((View)@object);
            }
        }
    }
}
