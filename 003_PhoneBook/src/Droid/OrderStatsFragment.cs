/*
 * Shows per-user order statistics. The adapter also holds the filters: the to-do switch and the
 * period quick filter. A filter change calls SetNeedsUpdateData, and UpdateData starts ReloadData,
 * which cancels the previous load's token and starts a new load. Each load clears the list,
 * disables the period filter and shows a loader. Only a load that has not been superseded restores
 * the UI afterwards. Scrolling shows the title once the first row leaves view, and tapping a user
 * opens that user's orders filtered by a start date derived from the period.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Airbnb.Lottie;
using PhoneBook.Core;
using PhoneBook.Core.Orders;
using Utility;
using Utility.Logger;
using Utility.ThreadingPlatformDependent;

namespace PhoneBook.Droid
{
    public class OrderStatsFragment : BaseUpdatableCollectionFragment<OrderStatsAdapter>
    {
        private View noDataView;
        private FrameLayout loaderLayout;
        private LottieAnimationView animationView;
        private const string LogTag = nameof(OrderStatsFragment);

        /// <summary>
        /// Token source of the most recent load; it is replaced on each reload, so older loads see
        /// cancellation.
        /// </summary>
        private CancellationTokenSource loadCts;
        /// <summary>
        /// Whether the toolbar currently shows the title; it changes only in UpdateTitle.
        /// </summary>
        private bool titleShown;

        public static OrderStatsFragment NewInstance()
        {
            return new OrderStatsFragment();
        }

        public OrderStatsFragment()
        {
        }

        private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        public override int IconResId => Resource.Drawable.main_menu_icon;

        public override int StatusBarColorResId => AppBarColorResId;

        public override int AppBarColorResId => Resource.Color.color_purple_blue;

        /// <summary>
        /// Empty while the first row is visible, and the statistics title once it has scrolled
        /// away.
        /// </summary>
        public override string Title => titleShown ? GetText(Resource.String.title_statistics) : string.Empty;

        protected override int LayoutId => Resource.Layout.fragment_order_stats;

        protected override int SwipeRefreshLayoutId => Resource.Id.swipe_refresh;

        protected override int RecyclerViewId => Resource.Id.recycler_view_stats;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // Pull-to-refresh is turned off; reloads come only from filter changes.
            SwipeRefreshLayout.Enabled = false;

            noDataView = view.FindViewById(Resource.Id.no_data_text);
            loaderLayout = view.FindViewById<FrameLayout>(Resource.Id.loader_layout);
            animationView = view.FindViewById<LottieAnimationView>(Resource.Id.animation);
            // -1 makes the Lottie loader animation loop until HideLoader clears it.
            animationView.RepeatCount = -1;

            return view;
        }

        protected override OrderStatsAdapter CreateAdapter()
        {
            var adapter = new OrderStatsAdapter();
            adapter.SwitchValueChanged += Adapter_SwitchValueChanged;
            adapter.QuickFilterChanged += Adapter_QuickFilterChanged;
            adapter.GoToUserClicked += Adapter_GoToUserClicked;

            return adapter;
        }

        protected override void UpdateData()
        {
            // Fire-and-forget; LoadData catches and logs its own exceptions.
            ReloadData().DoNotAwait();
        }

        protected override void OnScroll()
        {
            UpdateTitle();
        }

        private void UpdateTitle()
        {

            // For example, first visible position 0 gives false (empty title), and 1 or more gives
            // true. The early return avoids resetting Activity.Title on every scroll event.
            var titleShownCurrent = LayoutManager.FindFirstVisibleItemPosition() >= 1;
            if (titleShown == titleShownCurrent)
            {
                return;
            }

            titleShown = titleShownCurrent;
            Activity.Title = Title;
        }

        private Task ReloadData()
        {
            // The token is not passed to GetUserStats, so an earlier request still finishes; that
            // load checks its token after the await and drops its result.
            loadCts?.Cancel();
            loadCts = new CancellationTokenSource();

            return LoadData(loadCts.Token);
        }

        private async Task LoadData(CancellationToken ct)
        {
            bool hasData = false;
            try
            {
                Adapter.ClearData();
                HideNoData();
                DisablePeriodFilter();
                ShowLoader();

                // Filters are read before the await, so the request uses the values in force when
                // the load began.
                var typeFilter = Adapter.IsTodoOrders;
                var periodFilter = Adapter.PeriodFilter;

                var userStats = await dataManager.OrderSynchronization.GetUserStats(typeFilter, periodFilter);
                // A superseded load returns without touching the list. Its finally block also
                // skips the UI, because the newer load owns the loader.
                if (ct.IsCancellationRequested)
                {
                    return;
                }

                // An empty stats list leaves hasData false, so the finally block shows the no-data
                // view.
                if (userStats.Stats.Any())
                {
                    Adapter.SetData(userStats.Stats, userStats.GoodThreshold);
                    hasData = true;
                }
            }
            catch (Exception e)
            {
                // After a failure, hasData stays false, so the finally block shows the no-data
                // view.
                LogManager.LogError(LogTag, e.ToString());
            }
            finally
            {
                // Only the current load re-enables the filter, hides the loader and decides on the
                // no-data view.
                if (!ct.IsCancellationRequested)
                {
                    EnablePeriodFilter();
                    HideLoader();

                    if (!hasData)
                    {
                        ShowNoData();
                    }
                }
            }
        }

        private void ShowLoader()
        {
            animationView.SetAnimation("BlueDotsLoader.json");
            animationView.PlayAnimation();
            ViewUtil.SetVisibility(loaderLayout, true);
        }

        private void HideLoader()
        {
            ViewUtil.SetVisibility(loaderLayout, false);
            animationView.ClearAnimation();
        }

        private void ShowNoData()
        {
            ViewUtil.SetVisibility(noDataView, true);
        }

        private void HideNoData()
        {
            ViewUtil.SetVisibility(noDataView, false);
        }

        private void EnablePeriodFilter()
        {
            Adapter.SetPeriodFilterState(true);
        }

        private void DisablePeriodFilter()
        {
            Adapter.SetPeriodFilterState(false);
        }

        private void Adapter_SwitchValueChanged(object sender, bool e)
        {
            SetNeedsUpdateData();
        }

        private void Adapter_QuickFilterChanged(object sender, UserStatPeriod e)
        {
            SetNeedsUpdateData();
        }

        private void Adapter_GoToUserClicked(object sender, string userServerId)
        {
            // The start date counts back from today at midnight: 30 days for Month, 90 for Quarter
            // and 365 for Year. Any other period gives null, meaning no lower date bound.
            var today = DateTime.Today;
            var fromDate =
                Adapter.PeriodFilter switch
                {
                    UserStatPeriod.Month => today.AddDays(-30),
                    UserStatPeriod.Quarter => today.AddDays(-90),
                    UserStatPeriod.Year => today.AddDays(-365),
                    _ => (DateTime?)null
                };

            var filterSearchRequest = new OrderSearchRequest() { CreatedDateFrom = fromDate };

            // Opens the group screen for this user, keeping the same to-do switch and the date
            // filter.
            var searchFragment = OrderControlGroupFragment.NewInstance(
                Adapter.IsTodoOrders, filterSearchRequest,
                new OrderGroup() { UserId = userServerId });

            FragmentActivity.AddFragment(searchFragment);
        }
    }
}
