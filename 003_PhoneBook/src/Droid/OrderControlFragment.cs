/*
 * Shows one screen of orders as a paged list and keeps it up to date. It reads from the shared
 * data manager and merges in orders that are still being sent. Subclasses override the virtual
 * mode properties to choose what is loaded: group view, document mode or search mode. Adapter
 * events, push notifications, order-sender events and child fragments all ask for a refresh. Every
 * load goes through DisplayOrders, which cancels the previous load so that only the newest one
 * updates the adapter and the progress indicators. Several properties read or write Adapter state,
 * so they assume the adapter already exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Orders;
using PhoneBook.Droid.Modules.OrderControl.Creation;
using Utility.Logger;
using UtilityTasks = Utility.TaskExtensions;

namespace PhoneBook.Droid
{
    public class OrderControlFragment : BaseUpdatableCollectionFragment<OrderControlAdapter>
    {
        private const string LogTag = "OrderControlFragment";
        private const string IsTodoOrdersArgKey = "IsTodoOrdersArg";
        private const string DocumentContextArgKey = "documentContextArg";
        private const bool IsTodoOrdersDefault = true;
        /// <summary>
        /// Sentinel meaning that no page with archived entries has been recorded in the current
        /// load sequence.
        /// </summary>
        private const int PageNumberWithArchiveDefault = -1;

        /// <summary>
        /// Null means no filter. UpdateFilterSearchRequest replaces an empty request with null and
        /// rewrites its server ids and text before each load.
        /// </summary>
        private OrderSearchRequest filterSearchRequest;
        /// <summary>
        /// Tracks whether the list has scrolled far enough for the toolbar title to show. The Title
        /// getter returns an empty string while this is false.
        /// </summary>
        private bool titleShown;
        /// <summary>
        /// Index of the last page requested. The next page requested is this plus one.
        /// </summary>
        private int currentPageNumber;
        /// <summary>
        /// Gate for infinite scrolling. It is cleared when a load starts, so repeated last-item
        /// signals start at most one load. A load that finishes without cancellation sets it to the
        /// reply's More flag.
        /// </summary>
        private bool canLoadMoreOrders;
        private bool needToUpdateData;
        private string searchQuery;
        /// <summary>
        /// Belongs to the newest load. Cancelling it makes an older load drop its results and leave
        /// the indicators alone.
        /// </summary>
        private CancellationTokenSource loadCts;
        private ProgressBar topProgressBar;
        private ProgressBar bottomProgressBar;
        private ImageButton addOrderButton;
        private ToolbarImageButtonItem statsButtonItem;
        private ToolbarImageButtonItem searchButtonItem;
        /// <summary>
        /// After the first full-screen loader, later loads use the small top or bottom progress
        /// bars instead.
        /// </summary>
        private bool loaderShownAtLeastOnce;
        /// <summary>
        /// First page in the current sequence whose results show archived entries. Hiding archived
        /// orders resumes paging from here.
        /// </summary>
        private int pageNumberWithArchive = PageNumberWithArchiveDefault;

        public static OrderControlFragment NewInstance()
        {
            return new OrderControlFragment();
        }

        public static OrderControlFragment NewInstance(bool isTodoOrders)
        {
            return new OrderControlFragment(isTodoOrders, null);
        }

        /// <summary>
        /// Stored in Arguments as a string so it is kept with the fragment. It is passed on to the
        /// order detail fragments opened from this list.
        /// </summary>
        protected DocumentContext DocumentContext
        {
            get => DocumentContext.FromString(Arguments?.GetString(DocumentContextArgKey));
            set
            {
                // Fragments made through the parameterless constructor may have no bundle yet.
                if (Arguments == null)
                {
                    Arguments = new Bundle();
                }

                Arguments.PutString(DocumentContextArgKey, value?.ToString());
            }
        }

        public OrderControlFragment()
        {
        }

        protected OrderControlFragment(bool isTodoOrders, OrderSearchRequest filterSearchRequest = null)
        {
            var arguments = new Bundle();
            arguments.PutBoolean(IsTodoOrdersArgKey, isTodoOrders);
            Arguments = arguments;
            this.filterSearchRequest = filterSearchRequest;
        }

        protected virtual string GroupAuthorServerId => null;
        protected virtual string GroupExecutorServerId => null;

        protected virtual bool IsGroupViewMode => false;
        protected virtual bool IsDocumentMode => false;

        protected virtual string DocGlobalId => null;
        protected virtual string DocNumber => null;

        protected virtual bool IsAddOrderButtonVisible => true;
        protected virtual bool IsSearchMode => false;

        protected bool IsTodoOrders
        {
            get => Adapter.IsTodoOrders;
            set => Adapter.IsTodoOrders = value;
        }

        protected string SearchQuery
        {
            get => searchQuery;
            // In search mode, setting a new query also asks for a data refresh. In other modes it
            // only stores the text.
            set
            {
                searchQuery = value;
                if (IsSearchMode)
                {
                    SetNeedsUpdateData();
                }
            }
        }

        public int MainFilterBadgeNumber
        {
            get => Adapter.MainFilterBadgeNumber;
            set => Adapter.MainFilterBadgeNumber = value;
        }

        private QuickFilter QuickFilter
        {
            get => Adapter.QuickFilter;
            set => Adapter.QuickFilter = value;
        }

        private bool IsTitleVisible
        {
            get => Adapter.IsTitleVisible;
            set => Adapter.IsTitleVisible = value;
        }

        private bool IsTabSwitcherVisible
        {
            get => Adapter.IsTabSwitcherVisible;
            set => Adapter.IsTabSwitcherVisible = value;
        }

        private bool IsQuickFilterVisible
        {
            get => Adapter.IsQuickFilterVisible;
            set => Adapter.IsQuickFilterVisible = value;
        }

        protected BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        private PushNotificationHandler PushNotificationHandler => PushNotificationHandler.Instance;

        private OrderSender OrderSender => OrderSender.Instance;

        private bool IsLoaderShown => Adapter.IsLoaderShown;

        /// <summary>
        /// Document mode adds the document number to a fixed prefix. The other modes use the string
        /// resource.
        /// </summary>
        public override string Title
        {
            get
            {
                if (!titleShown)
                {
                    return string.Empty;
                }

                if (IsDocumentMode)
                {
                    return "К документу №" + DocNumber;
                }

                return GetText(Resource.String.order_control_title);
            }
        }

        public override int StatusBarColorResId => AppBarColorResId;

        /// <summary>
        /// The app bar takes the loader background colour while the full-screen loader is up, so it
        /// matches the loader.
        /// </summary>
        public override int AppBarColorResId => IsLoaderShown ? Resource.Color.loader_background : Resource.Color.white;

        public override IEnumerable<ToolbarBaseItem> RightButtonItems
        {
            get
            {
                // Statistics and search buttons are only offered on the main list. The items are
                // null in group and document modes because OnCreate does not build them there.
                if (!IsGroupViewMode && !IsDocumentMode)
                {
                    yield return statsButtonItem;
                    yield return searchButtonItem;
                }
            }
        }

        public override bool IsTabBarVisible => true;

        protected override int LayoutId => Resource.Layout.fragment_order_control;

        protected override int RecyclerViewId => Resource.Id.order_control_recycler_view;

        protected override int SwipeRefreshLayoutId => Resource.Id.order_control_swipe_refresh_layout;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The notification handler and sender are singletons. These subscriptions are removed
            // in OnDestroy so they stop referring to the destroyed fragment.
            PushNotificationHandler.OrderNotificationReceived += PushNotificationHandler_OrderNotificationReceived;
            OrderSender.OrderSendingStarted += OrderSender_OrderSendingStarted;
            OrderSender.OrderSent += OrderSender_OrderSent;
            OrderSender.OrderNotSent += OrderSender_OrderNotSent;

            if (!IsGroupViewMode && !IsDocumentMode)
            {
                statsButtonItem = new ToolbarImageButtonItem(Resource.Drawable.ic_stats)
                {
                    ClickAction = () =>
                    {
                        var statsFragment = OrderStatsFragment.NewInstance();
                        FragmentActivity.AddFragment(statsFragment, null);
                    }
                };

                searchButtonItem = new ToolbarImageButtonItem(Resource.Drawable.ic_search)
                {
                    ClickAction = () =>
                    {
                        var searchFragment = OrderSearchFragment.NewInstance();
                        // A confirmed query replaces this screen with a searchable copy that keeps
                        // the current tab. It gets a copy of the current filter, so editing the
                        // search does not change this fragment's filter.
                        searchFragment.QueryEntered += (_, query) =>
                        {
                            FragmentActivity.ReplaceFragment(
                                OrderControlSearchableFragment.NewInstance(query, IsTodoOrders,
                                    new OrderSearchRequest(filterSearchRequest)), null);
                        };
                        FragmentActivity.AddFragment(searchFragment, null);
                        SetNeedsUpdateData();
                    }
                };
            }

            // Group view hides the title, tab switcher and quick filter. Document mode hides the
            // title and quick filter but keeps the tabs. Search mode hides the title and tabs.
            IsTitleVisible = !IsGroupViewMode && !IsSearchMode && !IsDocumentMode;
            IsTabSwitcherVisible = !IsGroupViewMode && !IsSearchMode;
            IsQuickFilterVisible = !IsGroupViewMode && !IsDocumentMode;

            // Falls back to the default both when Arguments is null and when the key is absent.
            // The key is removed after it has been read.
            IsTodoOrders = Arguments?.GetBoolean(IsTodoOrdersArgKey, IsTodoOrdersDefault) ?? IsTodoOrdersDefault;
            Arguments?.Remove(IsTodoOrdersArgKey);

            // A filter passed in through the constructor gets its badge count at once, without
            // waiting for FilterFragment.
            if (filterSearchRequest != null)
            {
                MainFilterBadgeNumber = GetMainFilterBadgeNumber();
            }

            if (IsGroupViewMode || IsDocumentMode)
            {
                // Group and document views have no quick-filter control, so both selections are
                // forced to All. This makes DisplayOrders skip the quick-filter branch.
                Adapter.SetSelectedQuickFilters(QuickFilter.All, QuickFilter.All);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Reusing the inflated view keeps the click handler and view setup from being applied
            // twice when the view is asked for again.
            if (view != null)
            {
                return view;
            }

            view = base.OnCreateView(inflater, container, savedInstanceState);

            if (IsSearchMode || IsGroupViewMode)
            {
                view.SetBackgroundColor(GetColor(Resource.Color.white));
            }

            topProgressBar = view.FindViewById<ProgressBar>(Resource.Id.order_control_top_progress_bar);
            bottomProgressBar = view.FindViewById<ProgressBar>(Resource.Id.order_control_bottom_progress_bar);

            UpdateRecyclerPadding();

            addOrderButton = view.FindViewById<ImageButton>(Resource.Id.order_control_add_button);
            ViewUtil.SetVisibility(addOrderButton, IsAddOrderButtonVisible);
            // The elevation and coloured shadow are only applied on API level 28 and above, where
            // SetOutlineSpotShadowColor is available.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.P)
            {
                addOrderButton.Elevation = Context.Resources.GetDimension(Resource.Dimension.add_order_button_elevation);
                addOrderButton.SetOutlineSpotShadowColor(GetColor(Resource.Color.add_order_button_shadow));
            }

            addOrderButton.Click += AddOrderButton_Click;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Document mode shows no tab badges, so the counters are only pushed to the adapter
            // outside it.
            if (!IsDocumentMode)
            {
                Adapter.SetBadgeNumber(dataManager.TodoOrderCounter, dataManager.MyOrderCounter);
            }

            // Runs a pending reload and then clears the flag.
            if (needToUpdateData)
            {
                UpdateData();
                needToUpdateData = false;
            }
        }

        public override void OnDestroy()
        {
            PushNotificationHandler.OrderNotificationReceived -= PushNotificationHandler_OrderNotificationReceived;
            OrderSender.OrderSendingStarted -= OrderSender_OrderSendingStarted;
            OrderSender.OrderSent -= OrderSender_OrderSent;
            OrderSender.OrderNotSent -= OrderSender_OrderNotSent;

            base.OnDestroy();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            dataManager.TodoOrderCounterUpdated += DataManager_TodoOrderCounterUpdated;
            dataManager.MyOrderCounterUpdated += DataManager_MyOrderCounterUpdated;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            dataManager.TodoOrderCounterUpdated -= DataManager_TodoOrderCounterUpdated;
            dataManager.MyOrderCounterUpdated -= DataManager_MyOrderCounterUpdated;
        }

        protected override OrderControlAdapter CreateAdapter()
        {
            // The flag is set when the adapter is created. Document mode hides the text about
            // adding orders.
            var adapter = new OrderControlAdapter(Context, IsDocumentMode)
            {
                ShowAddingOrdersText = !IsDocumentMode
            };

            // Switching tabs clears the list at once, so the other tab's orders are not shown
            // until the reload finishes.
            adapter.SwitchValueChanged += (sender, value) =>
            {
                adapter.ClearData();
                SetNeedsUpdateData();
            };

            adapter.MainFilterClicked += (sender, args) =>
            {
                var filterFragment = FilterFragment.NewInstance(IsTodoOrders, filterSearchRequest);
                // The applied request replaces the filter completely and the badge is recounted
                // from it.
                filterFragment.Applied += (_, searchRequest) =>
                {
                    filterSearchRequest = searchRequest;
                    MainFilterBadgeNumber = GetMainFilterBadgeNumber();
                    SetNeedsUpdateData();
                };
                FragmentActivity.AddFragment(filterFragment, null);
            };

            adapter.QuickFilterChanged += (sender, quickFilter) => SetNeedsUpdateData();

            adapter.OrderGroupSelected += Adapter_OrderGroupSelectedEv;
            adapter.ItemSelected += Adapter_ItemSelected;

            adapter.LastItemReached += (sender, args) =>
            {
                if (canLoadMoreOrders)
                {
                    // Cleared before the load starts, so later last-item events do nothing until
                    // that load sets it again.
                    canLoadMoreOrders = false;
                    UtilityTasks.DoNotAwait(DisplayNextOrders());
                }
            };

            // Rewinds paging to the page where archived entries first appeared. The next
            // DisplayNextOrders then asks for that page plus one. For example, if archives
            // appeared on page 2, the next request is page 3.
            adapter.HidingArchivedOrders += (sender, args) =>
            {
                canLoadMoreOrders = true;
                currentPageNumber = pageNumberWithArchive;
            };

            return adapter;
        }

        protected override void UpdateData()
        {
            UtilityTasks.DoNotAwait(ReloadOrders());
        }

        protected override void OnScroll()
        {
            UpdateTitle();
        }

        private void AddOrder(Order order)
        {
            var isTodoOrder = IsTodoOrder(order);
            if (IsTodoOrders != isTodoOrder)
            {
                IsTodoOrders = isTodoOrder;
                Adapter.ClearData();
            }

            UtilityTasks.DoNotAwait(OrderSender.Send(order));
        }

        private void ShowLoadIndicator(bool isBottom)
        {
            // The bottom bar marks the loading of a further page. The top bar marks a reload.
            ViewUtil.SetVisibility(isBottom ? bottomProgressBar : topProgressBar, true);
        }

        private void HideLoadIndicator(bool isBottom)
        {
            ViewUtil.SetVisibility(isBottom ? bottomProgressBar : topProgressBar, false);
        }

        private void HideLoadIndicators()
        {
            HideLoadIndicator(false);
            HideLoadIndicator(true);
        }

        /// <summary>
        /// Page 0 with reloading set replaces the whole adapter content.
        /// </summary>
        private Task ReloadOrders()
        {
            return DisplayOrders(0, true);
        }

        private Task DisplayNextOrders()
        {
            return DisplayOrders(currentPageNumber + 1, false);
        }

        /// <summary>
        /// Cancels any load still running and gives the new one its own token. Loading page 0 also
        /// forgets the archive page, because a fresh sequence starts.
        /// </summary>
        private Task DisplayOrders(int pageNumber = 0, bool isReloading = false)
        {
            loadCts?.Cancel();

            if (pageNumber == 0)
            {
                pageNumberWithArchive = PageNumberWithArchiveDefault;
            }

            loadCts = new CancellationTokenSource();
            return DisplayOrders(pageNumber, isReloading, loadCts.Token);
        }

        private async Task DisplayOrders(int pageNumber, bool isReloading, CancellationToken ct)
        {
            canLoadMoreOrders = false;
            currentPageNumber = pageNumber;

            // Picks one of three indicator styles. A swipe refresh uses only the swipe spinner.
            // The first load ever uses the full-screen loader. Later loads use the top bar when
            // reloading and the bottom bar when paging.
            var isRefreshing = SwipeRefreshLayout.Refreshing;
            if (isRefreshing)
            {
                HideLoadIndicators();
                if (IsLoaderShown)
                {
                    HideLoader();
                }
            }
            else if (!loaderShownAtLeastOnce)
            {
                HideLoadIndicators();
                ShowLoader();
                loaderShownAtLeastOnce = true;
            }
            else
            {
                if (IsLoaderShown)
                {
                    HideLoader();
                }

                ShowLoadIndicator(!isReloading);
            }

            // Must run before any request so that the search text, group ids and user server ids
            // match the current tab and mode.
            UpdateFilterSearchRequest();

            var dataList = new List<object>();
            try
            {
                var needToAddArchiveBtn = false;

                // Only the first page includes orders still being sent. They are taken from the
                // queue for the current tab and filtered by the request's author and executor ids.
                // An empty id matches everything. For example, a FromServerId of "a" keeps only
                // queued orders from "a".
                if (pageNumber == 0)
                {
                    var sendingOrders = IsTodoOrders ? dataManager.sendingIncomingOrders : dataManager.sendingOutgoingOrders;
                    dataList.AddRange(sendingOrders
                        .Where(x => (string.IsNullOrEmpty(filterSearchRequest?.FromServerId) || x.FromServerId == filterSearchRequest.FromServerId)
                                    && (string.IsNullOrEmpty(filterSearchRequest?.ToServerId) || x.ToServerId == filterSearchRequest.ToServerId))
                        .ToList());
                }

                List<Order> orders = null;
                List<OrderGroup> groupedOrders = null;
                Stats stats = null;
                Stats unseenStats = null;
                bool more = false;

                if (QuickFilter != QuickFilter.All)
                {
                    var reply = await dataManager.OrderSynchronization.GetOrdersByQuickFilter(QuickFilter, filterSearchRequest, IsTodoOrders, pageNumber);
                    dataManager.SetOrderCounter(reply.NewTodoCount, reply.NewMyCount);
                    orders = reply.Orders;
                    more = reply.More;
                    stats = reply.Stats;
                    unseenStats = reply.UnseenStats;
                }
                else if (IsGroupViewMode)
                {
                    var reply = await dataManager.OrderSynchronization.Search(filterSearchRequest, IsTodoOrders, pageNumber);
                    orders = reply.Orders;
                    unseenStats = reply.UnseenStats;
                    more = reply.More;
                }
                else if (IsDocumentMode)
                {
                    var reply = await dataManager.OrderSynchronization.OrdersByDocumentGlobalId(DocGlobalId, IsTodoOrders, pageNumber);
                    orders = reply.Orders;
                    stats = reply.Stats;
                    more = reply.More;
                }
                else if (filterSearchRequest == null)
                {
                    GetGroupedOrdersReply reply;
                    if (IsTodoOrders)
                    {
                        reply = await dataManager.OrderSynchronization.GetTodoOrders(pageNumber);
                    }
                    else
                    {
                        reply = await dataManager.OrderSynchronization.GetMyOrders(pageNumber);
                    }

                    dataManager.SetOrderCounter(reply.NewTodoCount, reply.NewMyCount);
                    groupedOrders = reply.Groups;
                    unseenStats = reply.UnseenStats;
                    more = reply.More;
                }
                else
                {
                    var reply = await dataManager.OrderSynchronization.GroupedSearch(filterSearchRequest, IsTodoOrders, pageNumber);
                    dataManager.SetOrderCounter(reply.NewTodoCount, reply.NewMyCount);
                    groupedOrders = reply.Groups;
                    unseenStats = reply.UnseenStats;
                    more = reply.More;
                }

                Adapter.SetStats(stats, unseenStats);

                // A newer load has started, so this reply is dropped and the newer load owns the
                // adapter and the indicators.
                if (ct.IsCancellationRequested)
                {
                    return;
                }

                // The paging flag is set only by a load that was not cancelled.
                canLoadMoreOrders = more;

                if (orders != null)
                {
                    dataList.AddRange(orders);
                    // The archive button is added only once per sequence, on the first page that
                    // has an archived order and still has more pages after it.
                    if (canLoadMoreOrders && pageNumberWithArchive == PageNumberWithArchiveDefault
                        && orders.FirstOrDefault(x => x.Archived) != null)
                    {
                        pageNumberWithArchive = pageNumber;
                        needToAddArchiveBtn = true;
                    }
                }
                else if (groupedOrders != null)
                {
                    dataList.AddRange(groupedOrders);
                    // A group counts as archived when all of its orders are archived, meaning
                    // ArchivedCount equals Count.
                    if (canLoadMoreOrders && pageNumberWithArchive == PageNumberWithArchiveDefault
                        && groupedOrders.FirstOrDefault(x => x.ArchivedCount == x.Count) != null)
                    {
                        pageNumberWithArchive = pageNumber;
                        needToAddArchiveBtn = true;
                    }
                }

                if (isReloading)
                {
                    Adapter.ReplaceData(dataList);
                }
                else
                {
                    Adapter.AddData(dataList);
                }

                if (needToAddArchiveBtn)
                {
                    Adapter.AddArchiveBtn();
                }
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, ex.ToString());
                // A failed reload still shows the queued orders when there are any, and clears the
                // list otherwise. A failed next page leaves the list as it was. The return still
                // runs the finally block.
                if (isReloading)
                {
                    if (dataList.Any())
                    {
                        Adapter.ReplaceData(dataList);
                        return;
                    }

                    Adapter.ClearData();
                }
            }
            finally
            {
                // Only the load that was not cancelled resets the swipe spinner, the loader and
                // the bars. Otherwise it could hide indicators that a newer load has just shown.
                if (!ct.IsCancellationRequested)
                {
                    if (isRefreshing)
                    {
                        SwipeRefreshLayout.Refreshing = false;
                    }

                    if (IsLoaderShown)
                    {
                        HideLoader();
                    }

                    HideLoadIndicators();
                }
            }
        }

        private void UpdateFilterSearchRequest()
        {
            if (filterSearchRequest != null)
            {
                if (filterSearchRequest.IsEmpty())
                {
                    filterSearchRequest = null;
                }
                else
                {
                    filterSearchRequest.FromServerId = IsTodoOrders ? filterSearchRequest.User?.ServerId : null;
                    filterSearchRequest.ToServerId = !IsTodoOrders ? filterSearchRequest.User?.ServerId : null;
                }
            }

            // Search mode returns early, so it keeps the user-derived ids and only sets the query
            // text.
            if (IsSearchMode)
            {
                if (filterSearchRequest == null)
                {
                    filterSearchRequest = new OrderSearchRequest();
                }

                filterSearchRequest.Text = SearchQuery;
                return;
            }

            // Group view overrides both ids with the group's author and executor from the
            // subclass.
            if (IsGroupViewMode)
            {
                if (filterSearchRequest == null)
                {
                    filterSearchRequest = new OrderSearchRequest();
                }

                filterSearchRequest.FromServerId = GroupAuthorServerId;
                filterSearchRequest.ToServerId = GroupExecutorServerId;
                return;
            }

            // Outside search mode, any text left over from an earlier search is cleared.
            if (filterSearchRequest != null)
            {
                filterSearchRequest.Text = null;
            }
        }

        /// <summary>
        /// Counts how many of five criteria are set: the user and the four deadline and creation
        /// date bounds. Text is not counted. For example, a user plus DeadlineDateFrom gives a
        /// badge of 2.
        /// </summary>
        private int GetMainFilterBadgeNumber()
        {
            var count = 0;
            if (filterSearchRequest != null)
            {
                if (filterSearchRequest.User != null)
                {
                    count++;
                }

                if (filterSearchRequest.DeadlineDateFrom.HasValue)
                {
                    count++;
                }

                if (filterSearchRequest.DeadlineDateTo.HasValue)
                {
                    count++;
                }

                if (filterSearchRequest.CreatedDateFrom.HasValue)
                {
                    count++;
                }

                if (filterSearchRequest.CreatedDateTo.HasValue)
                {
                    count++;
                }
            }

            return count;
        }

        private void UpdateTitle()
        {
            bool shouldShowTitle;
            if (IsDocumentMode)
            {
                shouldShowTitle = true;
            }
            else if (IsTitleVisible)
            {
                // The title appears once the first fully visible item is at position 2 or beyond.
                // At positions 0 or 1 it stays hidden.
                shouldShowTitle = LayoutManager.FindFirstCompletelyVisibleItemPosition() >= 2;
            }
            else
            {
                shouldShowTitle = false;
            }

            // Activity.Title is only written when the visibility actually changes, because this
            // runs on every scroll.
            if (titleShown == shouldShowTitle)
            {
                return;
            }

            titleShown = shouldShowTitle;
            Activity.Title = Title;
        }

        private bool IsTodoOrder(Order order)
        {
            return order.Executor == null;
        }

        private void ShowLoader()
        {
            Adapter.ShowLoader();
            FragmentActivity?.RequestUIUpdate();
            // The bottom padding depends on whether the loader is shown, so it is recomputed after
            // each change.
            UpdateRecyclerPadding();
        }

        private void HideLoader()
        {
            Adapter.HideLoader();
            FragmentActivity?.RequestUIUpdate();
            UpdateRecyclerPadding();
        }

        private void UpdateRecyclerPadding()
        {
            // Returns early when there is no context, as happens before the fragment is attached.
            if (Context == null)
            {
                return;
            }

            // Extra bottom padding is used only when the add button is visible and the loader is
            // hidden. This keeps the last item clear of the button.
            var paddingResId = IsAddOrderButtonVisible && !IsLoaderShown
                ? Resource.Dimension.order_list_bottom_padding_with_button
                : Resource.Dimension.order_list_bottom_padding;
            var bottomPadding = DimensionExtension.GetDimensionInt(Context.Resources, paddingResId);
            RecyclerView.SetPadding(RecyclerView.PaddingLeft, RecyclerView.PaddingTop, RecyclerView.PaddingRight, bottomPadding);
        }

        /// <summary>
        /// Empty here. A subclass overrides it to react when an opened order is marked as seen.
        /// </summary>
        protected virtual void HandleOrderSeen(object sender, Order e)
        {
        }

        private void Adapter_OrderGroupSelectedEv(object sender, OrderGroup orderGroup)
        {
            // The group screen gets a copy of the current filter. Its update event lets this list
            // refresh the group item in place.
            var groupFragment = OrderControlGroupFragment.NewInstance(IsTodoOrders, new OrderSearchRequest(filterSearchRequest), orderGroup);
            groupFragment.OrderGroupUpdated += OrderControlGroupFragment_OrderGroupUpdated;
            FragmentActivity.AddFragment(groupFragment, null);
        }

        private void Adapter_ItemSelected(object sender, Order order)
        {
            // Queued orders without a server id cannot be opened, unless they ended with the Error
            // status.
            if (string.IsNullOrEmpty(order.ServerId) && order.Status != OrderStatus.Error)
            {
                return;
            }

            BaseOrderInWorkFragment orderFragment;
            if (IsTodoOrders)
            {
                orderFragment = new TodoOrderInWorkFragment(order, false);
            }
            else
            {
                orderFragment = new MyOrderInWorkFragment(order, false);
            }

            orderFragment.DocumentContext = DocumentContext;
            // Changes made in the detail screen request a reload. An updated order is patched into
            // the adapter directly.
            orderFragment.DataChanged += (s, args) => SetNeedsUpdateData();
            orderFragment.OrderSeen += HandleOrderSeen;
            orderFragment.OrderUpdated += (_, updatedOrder) => Adapter.UpdateItem(updatedOrder);
            FragmentActivity.AddFragment(orderFragment, null);
        }

        private void AddOrderButton_Click(object sender, EventArgs e)
        {
            var message = "Нажат плюс на экране заданий";
            LogManager.LogTrace(LogTag, message);
            YandexMetricaPCL.YandexMetrica.Implementation.ReportEvent(message);

            var creationFragment = OrderCreationFragment.NewInstance();
            creationFragment.SaveOrder += OrderCreationFragment_SaveOrder;
            FragmentActivity.AddFragment(creationFragment, null);
        }

        private void OrderCreationFragment_SaveOrder(object sender, Order order)
        {
            var message = IsTodoOrder(order) ? "Создали зафиксированное задание мне" : "Создали задание сотруднику";
            LogManager.LogTrace(LogTag, message);
            YandexMetricaPCL.YandexMetrica.Implementation.ReportEvent(message);
            AddOrder(order);
        }

        private void OrderControlGroupFragment_OrderGroupUpdated(object sender, OrderGroup orderGroup)
        {
            Adapter.UpdateItem(orderGroup);
        }

        private void DataManager_TodoOrderCounterUpdated(object sender, int value)
        {
            if (!IsDocumentMode)
            {
                Adapter.SetTodoOrderBadgeNumber(value);
            }
        }

        private void DataManager_MyOrderCounterUpdated(object sender, int value)
        {
            if (!IsDocumentMode)
            {
                Adapter.SetMyOrderBadgeNumber(value);
            }
        }

        private void PushNotificationHandler_OrderNotificationReceived(object sender, PushNotificationHandler.OrderEventArgs e)
        {
            SetNeedsUpdateData();
        }

        private void OrderSender_OrderSendingStarted(object sender, Order order)
        {
            SetNeedsUpdateData();
        }

        private void OrderSender_OrderSent(object sender, Order order)
        {
            SetNeedsUpdateData();
        }

        private void OrderSender_OrderNotSent(object sender, Order order)
        {
            // A failed send only refreshes that item, presumably to show its error state, instead
            // of reloading the list.
            Adapter?.UpdateItem(order);
        }
    }
}
