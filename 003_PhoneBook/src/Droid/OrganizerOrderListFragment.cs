/*
 * Lists orders for one date in pages, under a panel that switches between two order sets through
 * IsTodoOrders. UpdateData and a panel change reload from page 0 and replace the list. Reaching
 * the last item loads the next page and appends it, allowed only while the previous reply said
 * there is more. Each load cancels the one before it through loadCts, and only a load that was not
 * cancelled changes the list, the paging flag or the indicators.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.Orders;
using Utility;
using Utility.Logger;
using YandexMetricaPCL;

namespace PhoneBook.Droid
{
    public class OrganizerOrderListFragment : OrganizerItemListFragment<OrderControlAdapter>
    {
        private OrganizerOrderTypeSelectionPanel typePanel;

        private CancellationTokenSource loadCts;

        /// <summary>
        /// Page last requested; it is set when a request starts, so the next page is this plus one
        /// even if that request failed.
        /// </summary>
        private int currentPageNumber;
        /// <summary>
        /// Cleared at the start of each load and restored from the reply, so only one page request
        /// runs at a time.
        /// </summary>
        private bool canLoadMoreOrders;

        private string LogTag => "OrganizerOrderListFragment";

        protected override string HeaderTitle => "Задания";

        public OrganizerOrderListFragment()
        {
        }

        protected OrganizerOrderListFragment(DateTime date)
            : base(date)
        {
        }

        public static OrganizerOrderListFragment NewInstance(DateTime date)
        {
            return new OrganizerOrderListFragment(date);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            if (view != null)
            {
                return view;
            }

            view = base.OnCreateView(inflater, container, savedInstanceState);

            typePanel = new OrganizerOrderTypeSelectionPanel(Context);
            typePanel.SetBackgroundResource(AppBarColorResId);
            typePanel.SetPaddingHorizontal(GetDimensionInt(Resource.Dimension.organizer_hor_padding));
            // Index 0 puts the panel above the list, and the adapter starts with the panel's
            // initial order type.
            MainLayout.AddView(typePanel, 0);

            Adapter.IsTodoOrders = typePanel.IsTodoOrders;

            return view;
        }

        protected override void UpdateData()
        {
            ReloadOrders().DoNotAwait();
        }

        protected override OrderControlAdapter CreateAdapter()
        {
            return new OrderControlAdapter(Context, isForDocument: false)
            {
                IsTitleVisible = false,
                IsQuickFilterVisible = false,
                IsTabSwitcherVisible = false,
                ShowAddingOrdersText = false
            };
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            typePanel.ValueChanged += TypePanel_ValueChanged;
            Adapter.ItemSelected += Adapter_ItemSelected;
            Adapter.LastItemReached += Adapter_LastItemReached;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            typePanel.ValueChanged -= TypePanel_ValueChanged;
            Adapter.ItemSelected -= Adapter_ItemSelected;
            Adapter.LastItemReached -= Adapter_LastItemReached;
        }

        /// <summary>
        /// Clears the rows at once so orders of the previous type are not shown while the new type
        /// is pending.
        /// </summary>
        private void TypePanel_ValueChanged(object sender, EventArgs e)
        {
            Adapter.IsTodoOrders = typePanel.IsTodoOrders;

            Adapter.ClearData();
            SetNeedsUpdateData();
        }

        private void Adapter_ItemSelected(object sender, Order order)
        {
            string yaMessage = "Открытие задания из блока Контроль";
            LogManager.LogTrace(LogTag, yaMessage);
            YandexMetrica.Implementation.ReportEvent(yaMessage);

            // The panel's current value picks the detail fragment type. DataChanged leads to a
            // full reload, while OrderUpdated replaces only one row; that lambda's order is the
            // updated order from the event.
            BaseOrderInWorkFragment fragment = typePanel.IsTodoOrders
                ? new TodoOrderInWorkFragment(order, showBottomLayout: false)
                : new MyOrderInWorkFragment(order, showBottomLayout: false);

            fragment.DataChanged += (_, _) =>
            {
                SetNeedsUpdateData();
            };

            fragment.OrderUpdated += (_, order) =>
            {
                Adapter.UpdateItem(order);
            };

            FragmentActivity.AddFragment(fragment);
        }

        private void Adapter_LastItemReached(object sender, EventArgs e)
        {
            if (canLoadMoreOrders)
            {
                // Cleared before the request, so repeated last-item events while the page loads
                // start no duplicate requests.
                canLoadMoreOrders = false;
                DisplayNextOrders().DoNotAwait();
            }
        }

        private Task ReloadOrders()
        {
            return DisplayOrders(0, true);
        }

        private Task DisplayNextOrders()
        {
            // E.g. after a reload (page 0) the first trigger asks for page 1, the next one for
            // page 2.
            return DisplayOrders(currentPageNumber + 1);
        }

        private Task DisplayOrders(int pageNumber = 0, bool isReloading = false)
        {
            // Cancels any load in progress, reload or next page alike, so a reload started during
            // paging wins.
            loadCts?.Cancel();
            loadCts = new CancellationTokenSource();
            return DisplayOrders(pageNumber, isReloading, loadCts.Token);
        }

        private async Task DisplayOrders(int pageNumber, bool isReloading, CancellationToken ct)
        {
            canLoadMoreOrders = false;
            currentPageNumber = pageNumber;

            // During a pull-to-refresh the swipe spinner is the indicator, so the others are
            // hidden; otherwise a reload shows the top indicator and a next page shows the bottom
            // one.
            bool isRefreshing = SwipeRefreshLayout.Refreshing;
            if (isRefreshing)
            {
                HideLoadIndicators();
            }
            else if (isReloading)
            {
                ShowTopLoadIndicator();
            }
            else
            {
                ShowBottomLoadIndicator();
            }

            try
            {
                bool isTodoOrders = typePanel.IsTodoOrders;
                GetOrdersReply response = await dataManager.OrderSynchronization.GetOrdersForDay(isTodoOrders, Date, pageNumber);

                List<Order> orders = response.Orders;

                if (ct.IsCancellationRequested)
                {
                    return;
                }

                // Set after the cancellation check, so a cancelled request leaves the paging flag
                // to the request that replaced it.
                canLoadMoreOrders = response.More;

                List<object> filteredOrders = new List<object>();
                if (orders != null)
                {
                    filteredOrders.AddRange(orders);
                }

                // A reload replaces the rows with page 0 and a next page appends to them; a null
                // Orders list becomes an empty page.
                if (isReloading)
                {
                    Adapter.ReplaceData(filteredOrders);
                }
                else
                {
                    Adapter.AddData(filteredOrders);
                }
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, ex.ToString());

                // A failed reload empties the list, while a failed next page keeps the items
                // already shown, and more loading stays disabled. A superseded load leaves the list
                // to the newer one.
                if (isReloading && !ct.IsCancellationRequested)
                {
                    Adapter.ClearData();
                }
            }
            finally
            {
                if (!ct.IsCancellationRequested)
                {
                    if (isRefreshing)
                    {
                        SwipeRefreshLayout.Refreshing = false;
                    }

                    HideLoadIndicators();
                }
            }
        }
    }
}
