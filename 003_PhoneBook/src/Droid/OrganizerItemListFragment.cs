/*
 * Base for organizer list screens that show one date. It keeps the date in Arguments, builds the
 * toolbar title and subtitle, supplies the layout and view ids that the collection base inflates
 * and binds, and exposes top and bottom progress bars. Subclasses provide HeaderTitle and the
 * adapter, and decide when each indicator is shown.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using System;
using System.Globalization;

namespace PhoneBook.Droid
{
    public abstract class OrganizerItemListFragment<AdapterT> : BaseUpdatableCollectionFragment<AdapterT> where AdapterT : RecyclerView.Adapter
    {
        private const string dateTicksArgKey = "DateTicks";

        private ToolbarTitleItem titleItem;
        private ProgressBar topProgressBar;
        private ProgressBar bottomProgressBar;

        /// <summary>
        /// Read in OnCreate before any view exists, so implementations must not depend on views or
        /// loaded data.
        /// </summary>
        protected abstract string HeaderTitle { get; }

        public OrganizerItemListFragment() : base() { }

        /// <summary>
        /// The date is stored as ticks in Arguments so it survives recreation through the
        /// parameterless constructor.
        /// </summary>
        protected OrganizerItemListFragment(DateTime date) : base()
        {
            Arguments = new Bundle();
            Arguments.PutLong(dateTicksArgKey, date.Ticks);
        }

        #region Properties

        protected DateTime Date { get; private set; }

        protected BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        protected LinearLayout MainLayout { get; private set; }

        public override int IconResId => Resource.Drawable.ic_action_back;
        public override int StatusBarColorResId => AppBarColorResId;
        public override int AppBarColorResId => Resource.Color.orangeText;
        public override bool IsToolbarFreeHeight => true;

        public override ToolbarBaseItem TitleItem => titleItem;

        #endregion

        protected override int LayoutId => Resource.Layout.fragment_organizer_item_list;
        protected override int SwipeRefreshLayoutId => Resource.Id.swipeRefreshLayout;
        protected override int RecyclerViewId => Resource.Id.recyclerView;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Without the key, Date stays default(DateTime), and the subtitle is built from that
            // value.
            if (Arguments != null && Arguments.ContainsKey(dateTicksArgKey))
            {
                long ticks = Arguments.GetLong(dateTicksArgKey);
                Date = new DateTime(ticks);
            }

            string dateString = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Date.ToString("dddd, d MMMM yyyy"));

            titleItem = ToolbarTitleItem.CreateForOrganizer();
            titleItem.SetTitle(HeaderTitle);
            titleItem.SetSubtitle(dateString);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Reuses the existing view, so the base inflation and these lookups happen once per
            // fragment instance.
            if (view != null)
                return view;

            // The base inflates LayoutId and wires the swipe layout and recycler view from the ids
            // above. The lookups that follow depend on that layout.
            view = base.OnCreateView(inflater, container, savedInstanceState);

            MainLayout = view.FindViewById<LinearLayout>(Resource.Id.mainLayout);
            topProgressBar = view.FindViewById<ProgressBar>(Resource.Id.topLoadIndicator);
            bottomProgressBar = view.FindViewById<ProgressBar>(Resource.Id.bottomLoadIndicator);
            return view;
        }

        protected void ShowTopLoadIndicator()
        {
            ViewUtil.SetVisibility(topProgressBar, true);
        }

        protected void ShowBottomLoadIndicator()
        {
            ViewUtil.SetVisibility(bottomProgressBar, true);
        }

        /// <summary>
        /// Hides both bars at once. Subclasses call this before choosing which bar to show for a
        /// new load.
        /// </summary>
        protected void HideLoadIndicators()
        {
            ViewUtil.SetVisibility(topProgressBar, false);
            ViewUtil.SetVisibility(bottomProgressBar, false);
        }
    }
}
