/*
 * Feeds a RecyclerView one list made of up to three header rows (title, tab switcher, quick
 * filter), followed either by one row per object in dataList or by a single no-items row. Row
 * kinds and positions are not stored anywhere. Headers and Items rebuild them from the visibility
 * flags, IsLoaderShown and dataList on every count, type lookup and bind, so a data row's list
 * index is always its position minus HeaderNumber. The public setters and the Add, Replace and
 * Update methods change that state first and then send the matching Notify call. View holder
 * callbacks are turned into the adapter's events, and GetMarginsForItem works out each row's
 * spacing from dimension resources and shadow offsets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.CardView.Widget;
using AndroidX.Core.Content;
using PhoneBook.Core;
using PhoneBook.Core.Orders;
using Utility.Scalable;

namespace PhoneBook.Droid
{
    public class OrderControlAdapter : RecyclerView.Adapter, IItemMarginAdapter
    {
        private const int NoDataItemCount = 1;

        /// <summary>
        /// Holds Order and OrderGroup entries plus ArchiveBtn markers in display order; Items turns
        /// each entry into exactly one row, so indexes here line up with positions after the
        /// headers.
        /// </summary>
        private readonly List<object> dataList;
        private readonly Context context;
        /// <summary>
        /// Set once in the constructor; it picks which switcher OnCreateViewHolder builds and, when
        /// true, starts the adapter with the title and quick filter hidden.
        /// </summary>
        private readonly bool isForDocument;

        private bool isTitleVisible = true;
        private bool isTabSwitcherVisible = true;
        private bool isQuickFilterVisible = true;
        private bool isTodoOrders = false;

        private int todoOrderCounter = 0;
        private int myOrderCounter = 0;

        private int mainFilterBadgeNumber = 0;
        /// <summary>
        /// One selected filter per tab; the QuickFilter property reads and writes the one for the
        /// current tab, so switching tabs brings back each tab's own choice.
        /// </summary>
        private QuickFilter todoOrdersQuickFilter;
        private QuickFilter myOrdersQuickFilter;

        /// <summary>
        /// stats feeds the tab switcher and unseenStats feeds the in-work and completed counts on
        /// the quick filter row; when either is null, the total-label switcher and the quick filter
        /// counts show 0.
        /// </summary>
        private Stats stats;
        private Stats unseenStats;

        public event EventHandler<bool> SwitchValueChanged;
        public event EventHandler MainFilterClicked;
        public event EventHandler<QuickFilter> QuickFilterChanged;
        public event EventHandler<OrderGroup> OrderGroupSelected;
        public event EventHandler<Order> ItemSelected;
        public event EventHandler LastItemReached;
        public event EventHandler HidingArchivedOrders;

        public bool ShowAddingOrdersText { get; set; } = true;

        public OrderControlAdapter(
            Context context,
            bool isForDocument)
        {
            this.context = context;
            this.isForDocument = isForDocument;
            dataList = new List<object>();

            if (isForDocument)
            {
                isTitleVisible = isQuickFilterVisible = false;
            }
        }

        public bool IsTitleVisible
        {
            get => isTitleVisible;
            set
            {
                // Returning on an unchanged value keeps the adapter from reporting an insert or
                // removal that did not happen; the other visibility setters follow the same rule.
                if (isTitleVisible == value)
                {
                    return;
                }

                // The index is read before the flag changes for removal and after it for insert,
                // so each reports the position the title has while it is shown.
                var index = Headers.ToList().IndexOf(ItemViewType.Title);
                isTitleVisible = value;
                if (isTitleVisible)
                {
                    NotifyItemRangeInserted(Headers.ToList().IndexOf(ItemViewType.Title), 1);
                }
                else
                {
                    NotifyItemRangeRemoved(index, 1);
                }
            }
        }

        public bool IsTabSwitcherVisible
        {
            get => isTabSwitcherVisible;
            set
            {
                if (isTabSwitcherVisible == value)
                {
                    return;
                }

                // On hide the index is read while the switcher is still in Headers; on show it is
                // read again to get the new position.
                var index = Headers.ToList().IndexOf(ItemViewType.Switch);
                isTabSwitcherVisible = value;
                if (isTabSwitcherVisible)
                {
                    NotifyItemRangeInserted(Headers.ToList().IndexOf(ItemViewType.Switch), 1);
                }
                else
                {
                    NotifyItemRangeRemoved(index, 1);
                }
            }
        }

        public bool IsQuickFilterVisible
        {
            get => isQuickFilterVisible;
            set
            {
                if (isQuickFilterVisible == value)
                {
                    return;
                }

                // Taken before the flag flips because, once the quick filter is hidden, Headers no
                // longer contains it and IndexOf would give -1.
                var index = Headers.ToList().IndexOf(ItemViewType.QuickFilter);
                isQuickFilterVisible = value;
                if (isQuickFilterVisible)
                {
                    NotifyItemInserted(Headers.ToList().IndexOf(ItemViewType.QuickFilter));
                }
                else
                {
                    NotifyItemRemoved(index);
                }
            }
        }

        public bool IsTodoOrders
        {
            get => isTodoOrders;
            set
            {
                if (isTodoOrders == value)
                {
                    return;
                }

                // Both header rows show per-tab data (the selected tab, the quick filter stats and
                // its selection), so they are rebound after the flag changes.
                isTodoOrders = value;
                UpdateTabSwitcher();

                UpdateQuickFilter();

                // With no data the row right after the headers is the no-items row, whose content
                // depends on the tab, so it is rebound too; with 3 headers that is position 3.
                if (!HasData)
                {
                    NotifyItemRangeChanged(HeaderNumber, 1);
                }
            }
        }

        public int MainFilterBadgeNumber
        {
            get => mainFilterBadgeNumber;
            set
            {
                if (mainFilterBadgeNumber == value)
                {
                    return;
                }

                mainFilterBadgeNumber = value;

                UpdateQuickFilter();
            }
        }

        public QuickFilter QuickFilter
        {
            get => IsTodoOrders ? todoOrdersQuickFilter : myOrdersQuickFilter;
            set
            {
                // Compares against the current tab's filter only; the other tab's stored filter is
                // never touched here.
                if ((IsTodoOrders ? todoOrdersQuickFilter : myOrdersQuickFilter) == value)
                {
                    return;
                }

                if (IsTodoOrders)
                {
                    todoOrdersQuickFilter = value;
                }
                else
                {
                    myOrdersQuickFilter = value;
                }

                UpdateQuickFilter();
            }
        }

        public bool IsLoaderShown { get; private set; } = false;

        private bool HasData => dataList.Any();

        /// <summary>
        /// Counted from Headers on each call: 3 with title, switcher and quick filter all visible,
        /// and 1 while the loader shows with the title visible.
        /// </summary>
        private int HeaderNumber => Headers.Count();

        private IEnumerable<ItemViewType> Headers
        {
            get
            {
                // Fixed order Title, Switch, QuickFilter; while the loader is shown only the title
                // can appear.
                if (IsTitleVisible)
                {
                    yield return ItemViewType.Title;
                }

                if (!IsLoaderShown)
                {
                    if (IsTabSwitcherVisible)
                    {
                        yield return ItemViewType.Switch;
                    }

                    if (IsQuickFilterVisible)
                    {
                        yield return ItemViewType.QuickFilter;
                    }
                }
            }
        }

        private IEnumerable<ItemViewType> Items
        {
            get
            {
                foreach (var header in Headers)
                {
                    yield return header;
                }

                // While loading, no data rows and no no-items row are produced, so the list holds
                // at most the title.
                if (!IsLoaderShown)
                {
                    if (HasData)
                    {
                        foreach (var data in dataList)
                        {
                            // An Order, or an OrderGroup carrying an Order, becomes an order row;
                            // a group with a null Order becomes a group row; any other object
                            // becomes an archive button row. For example [Order, group with null
                            // Order, ArchiveBtn] yields Order, OrderGroup, ArchiveBtn.
                            if (data is Order)
                            {
                                yield return ItemViewType.Order;
                                continue;
                            }

                            if (data is OrderGroup group)
                            {
                                if (group.Order == null)
                                {
                                    yield return ItemViewType.OrderGroup;
                                }
                                else
                                {
                                    yield return ItemViewType.Order;
                                }
                            }
                            else
                            {
                                yield return ItemViewType.ArchiveBtn;
                            }
                        }
                    }
                    else
                    {
                        // An empty list still shows exactly one row after the headers, so outside
                        // loading ItemCount is always at least HeaderNumber + 1.
                        yield return ItemViewType.NoItems;
                    }
                }
            }
        }

        /// <summary>
        /// Re-enumerates every row on each call, so the cost grows with the list length.
        /// </summary>
        public override int ItemCount => Items.Count();

        public override int GetItemViewType(int position)
        {
            // Builds the whole row sequence and indexes into it; a position outside that range
            // throws.
            return (int)Items.ToArray()[position];
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var type = (ItemViewType)viewType;

            switch (type)
            {
                case ItemViewType.Title:
                    var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_layout_order_control_title, parent, false);
                    return new OrderControlTitleViewHolder(itemView);

                case ItemViewType.Switch:
                    TabSwitcher tabSwitcher;
                    // Document mode uses the switcher with total labels, otherwise the clock
                    // switcher; OnBindViewHolder gives each its own kind of stats.
                    if (isForDocument)
                    {
                        tabSwitcher = new TabSwitcherWithTotalLabel(parent.Context);
                    }
                    else
                    {
                        tabSwitcher = new TabClockSwitcher(parent.Context);
                    }

                    // Subscribed once per created holder; the new tab is stored in IsTodoOrders
                    // before SwitchValueChanged is raised, so listeners already see it through the
                    // adapter's state.
                    tabSwitcher.SelectedTabChanged += (a, b) =>
                    {
                        IsTodoOrders = tabSwitcher.IsLeftTabSelected;

                        UpdateQuickFilter();

                        SwitchValueChanged?.Invoke(this, IsTodoOrders);
                    };

                    return new BaseViewHolder<TabSwitcher>(tabSwitcher);

                case ItemViewType.QuickFilter:
                    var quickFilterItemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_layout_order_control_quick_filter, parent, false) as ScalableContainerLayout;

                    return new OrderControlQuickFilterViewHolder(
                        quickFilterItemView,
                        () =>
                        {
                            MainFilterClicked?.Invoke(this, EventArgs.Empty);
                        },
                        quickFilter =>
                        {
                            // Storing through the property saves the choice for the current tab
                            // and rebinds the quick filter row before listeners hear of it.
                            QuickFilter = quickFilter;

                            QuickFilterChanged?.Invoke(this, quickFilter);
                        });

                case ItemViewType.Order:
                    itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_layout_order_control_item, parent, false);
                    return new OrderControlItemViewHolder(itemView, (item) =>
                    {
                        ItemSelected?.Invoke(this, item);
                    });

                case ItemViewType.OrderGroup:
                    itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_layout_order_control_group_item, parent, false);
                    return new OrderControlGroupItemViewHolder(itemView, (orderGroup) =>
                    {
                        OrderGroupSelected?.Invoke(this, orderGroup);
                    });

                case ItemViewType.ArchiveBtn:
                    itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.button_archive, parent, false);
                    return new OrderControlArchiveButtonViewHolder(itemView);

                case ItemViewType.NoItems:
                    itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_layout_order_control_no_items, parent, false);
                    return new OrderControlNoItemsViewHolder(itemView);

                default:
                    // Only the seven ItemViewType values can be created; any other view type
                    // throws.
                    throw new NotSupportedException();
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var type = (ItemViewType)GetItemViewType(position);

            switch (type)
            {
                case ItemViewType.Title:
                    var titleHolder = holder as OrderControlTitleViewHolder;
                    // The title row also serves as the loading indicator; ShowLoader and
                    // HideLoader refresh the whole list, so it is rebound with the new state.
                    if (IsLoaderShown)
                    {
                        titleHolder.ShowLoader();
                    }
                    else
                    {
                        titleHolder.HideLoader();
                    }
                    break;

                case ItemViewType.Switch:
                    var switchHolder = holder as BaseViewHolder<TabSwitcher>;
                    // Tab selection and both badges are set on every bind, since a recycled
                    // switcher may still hold an earlier state.
                    switchHolder.ItemView.IsLeftTabSelected = isTodoOrders;
                    switchHolder.ItemView.SetBadgeNumbers(todoOrderCounter, myOrderCounter);

                    if (switchHolder.ItemView is TabClockSwitcher clockSwitcher)
                    {
                        clockSwitcher.SetStats(stats);
                    }
                    else if (switchHolder.ItemView is TabSwitcherWithTotalLabel withTotalLabelSwitcher)
                    {
                        // Executor totals go in the first argument and author totals in the
                        // second, each 0 when stats or that part of it is missing.
                        withTotalLabelSwitcher.SetTotal(stats?.WhenExecutor?.Overall ?? 0, stats?.WhenAuthor?.Overall ?? 0);
                    }
                    break;

                case ItemViewType.QuickFilter:
                    var filterHolder = holder as OrderControlQuickFilterViewHolder;
                    // The to-do tab reads the executor side of the unseen stats and the other tab
                    // the author side, in the same order used for the switcher totals.
                    var tabStats = IsTodoOrders ? unseenStats?.WhenExecutor : unseenStats?.WhenAuthor;
                    var inWork = tabStats?.InWork ?? 0;
                    var completed = tabStats?.Completed ?? 0;
                    filterHolder.SetData(MainFilterBadgeNumber, inWork, completed, QuickFilter);
                    break;

                case ItemViewType.Order:
                    // The data index is position minus the header count: with 3 headers, position
                    // 5 reads dataList[2]. Items only yields an order row for an Order or a group
                    // whose Order is set, so the next line gets an order either way.
                    var item = dataList[position - HeaderNumber];
                    var order = item is Order ? item as Order : (item as OrderGroup).Order;
                    (holder as OrderControlItemViewHolder).SetData(order, IsTodoOrders);

                    // Binding the final row raises LastItemReached, which tells listeners the end
                    // of the list is being shown.
                    if (IsLastItem(position))
                    {
                        LastItemReached?.Invoke(this, EventArgs.Empty);
                    }
                    break;

                case ItemViewType.OrderGroup:
                    (holder as OrderControlGroupItemViewHolder).SetData(dataList[position - HeaderNumber] as OrderGroup);

                    if (IsLastItem(position))
                    {
                        LastItemReached?.Invoke(this, EventArgs.Empty);
                    }
                    break;

                case ItemViewType.ArchiveBtn:
                    // The click handler below captures index and position, so it keeps the values
                    // from this bind.
                    var index = position - HeaderNumber;
                    var archiveBtn = dataList[index] as ArchiveBtn;

                    var archiveHolder = holder as OrderControlArchiveButtonViewHolder;
                    (holder as OrderControlArchiveButtonViewHolder).SetText(context.GetText(archiveBtn.IsOpen ? Resource.String.Orders_Text_HideArchivedOrders : Resource.String.Orders_Text_ShowArchivedOrders));
                    // Set again on every bind because the holder keeps only the latest handler,
                    // and that handler must act on the ArchiveBtn bound here.
                    archiveHolder.SetButtonClickHandler(() =>
                    {
                        // Opening only rebinds the button to change its text; if the button is the
                        // last row, that rebind reaches the LastItemReached check below and so
                        // asks for more rows.
                        archiveBtn.IsOpen = !archiveBtn.IsOpen;

                        if (archiveBtn.IsOpen)
                        {
                            NotifyItemChanged(position);
                        }
                        else
                        {
                            HidingArchivedOrders?.Invoke(this, EventArgs.Empty);

                            // Closing drops every entry after the button: with the button at index
                            // 4 of 10 entries, startIndex is 5 and count is 5, and rows position +
                            // 1 through position + 5 are reported removed.
                            var startIndex = index + 1;
                            var count = dataList.Count - startIndex;
                            dataList.RemoveRange(startIndex, count);

                            NotifyItemChanged(position);
                            NotifyItemRangeRemoved(position + 1, count);
                        }
                    });

                    // A closed button at the end does not raise LastItemReached; only an open one
                    // does.
                    if (IsLastItem(position) && archiveBtn.IsOpen)
                    {
                        LastItemReached?.Invoke(this, EventArgs.Empty);
                    }
                    break;

                case ItemViewType.NoItems:
                    (holder as OrderControlNoItemsViewHolder).SetData(isTodoOrders, ShowAddingOrdersText);
                    break;
            }
        }

        /// <summary>
        /// Both sets are stored before the rebinds because the switcher and the quick filter read
        /// them while binding.
        /// </summary>
        public void SetStats(Stats stats, Stats unseenStats)
        {
            this.stats = stats;
            this.unseenStats = unseenStats;
            UpdateTabSwitcher();
            UpdateQuickFilter();
        }

        public void AddData(List<object> data)
        {
            // An empty list returns without sending any notification.
            if (!data.Any())
            {
                return;
            }

            // The count is taken before adding. The old last row is then rebound and the rest are
            // reported as inserted. With 3 headers and no data, ItemCount is 4 (no-items row at
            // 3); adding 2 orders makes it 5, so position 3 changes into the first order and 1 row
            // is inserted at 4. With 8 rows before, adding 2 changes position 7 and inserts 2 at
            // 8.
            var itemCount = ItemCount;
            dataList.AddRange(data);

            NotifyItemChanged(itemCount - 1, bool.FalseString);
            NotifyItemRangeInserted(itemCount, ItemCount - itemCount);
        }

        public void ReplaceData(List<object> newData)
        {
            // Non-empty data replaces the list and redraws everything. Empty data clears only when
            // something is shown, so an adapter that is already empty sends no notification.
            if (newData.Any())
            {
                dataList.Clear();
                dataList.AddRange(newData);

                NotifyDataSetChanged();
            }
            else
            {
                if (dataList.Any())
                {
                    ClearData();
                }
            }
        }

        public void AddArchiveBtn()
        {
            // Same before-and-after count steps as AddData, for a single ArchiveBtn entry whose
            // IsOpen starts false.
            var itemCount = ItemCount;
            dataList.Add(new ArchiveBtn());

            NotifyItemChanged(itemCount - 1, bool.FalseString);
            NotifyItemRangeInserted(itemCount, ItemCount - itemCount);
        }

        public void ClearData()
        {
            if (!dataList.Any())
            {
                return;
            }

            dataList.Clear();
            NotifyDataSetChanged();
        }

        public void UpdateItem(OrderGroup item)
        {
            // Matched with List.IndexOf, which uses the group's Equals; a group not in the list is
            // ignored. The row position is the list index plus HeaderNumber.
            var index = dataList.IndexOf(item);
            if (index == -1)
            {
                return;
            }

            NotifyItemChanged(index + HeaderNumber, bool.FalseString);
        }

        public void UpdateItem(Order item)
        {
            // First looks for the same entry; if that fails, the order is matched by ServerId, put
            // in place of the old one and its row rebound.
            var index = dataList.IndexOf(item);
            if (index == -1)
            {
                // Without a ServerId there is nothing else to match on, so the update is dropped.
                if (string.IsNullOrEmpty(item.ServerId))
                {
                    return;
                }

                // Searches plain orders and orders wrapped in groups alike; with no match
                // FirstOrDefault gives null and the -1 check below ends the call.
                index = dataList.IndexOf(dataList.FirstOrDefault(x => ((x as Order)?.ServerId == item.ServerId || (x as OrderGroup)?.Order?.ServerId == item.ServerId)));
                if (index == -1)
                {
                    return;
                }

                // A plain entry is swapped for the new object, while a group keeps its place and
                // only gets the new order, so its row stays an order row.
                if (dataList[index] is Order)
                {
                    dataList[index] = item;
                }
                else if (dataList[index] is OrderGroup group)
                {
                    group.Order = item;
                }
            }

            NotifyItemChanged(index + HeaderNumber, bool.FalseString);
        }

        public void SetBadgeNumber(int todoOrderCounter, int myOrderCounter)
        {
            // Compared before storing so the switcher is rebound only when at least one count
            // differs.
            var shouldUpdateTodoOrderBadge = this.todoOrderCounter != todoOrderCounter;
            var shouldUpdateMyOrderBadge = this.myOrderCounter != myOrderCounter;
            this.todoOrderCounter = todoOrderCounter;
            this.myOrderCounter = myOrderCounter;

            if (shouldUpdateTodoOrderBadge || shouldUpdateMyOrderBadge)
            {
                UpdateTabSwitcher();
            }
        }

        public void SetTodoOrderBadgeNumber(int value)
        {
            // Unlike SetBadgeNumber, the single-count setters rebind even when the value is
            // unchanged.
            todoOrderCounter = value;

            UpdateTabSwitcher();
        }

        public void SetMyOrderBadgeNumber(int value)
        {
            myOrderCounter = value;

            UpdateTabSwitcher();
        }

        public void SetSelectedQuickFilters(QuickFilter todoOrdersQuickFilter, QuickFilter myOrdersQuickFilter)
        {
            // Sets both tabs' filters without an equality check, so the visible quick filter row
            // is always rebound.
            this.todoOrdersQuickFilter = todoOrdersQuickFilter;
            this.myOrdersQuickFilter = myOrdersQuickFilter;
            UpdateQuickFilter();
        }

        public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
        {
            int getDimension(int id) => context.Resources.GetDimensionInt(id);

            var itemPosition = viewHolder.AbsoluteAdapterPosition;
            var margin = new Rect();

            // The holder's class decides the row kind; a holder of any other class gets an empty
            // Rect.
            var header = viewHolder switch
            {
                OrderControlTitleViewHolder _ => (ItemViewType?)ItemViewType.Title,
                BaseViewHolder<TabSwitcher> _ => ItemViewType.Switch,
                OrderControlQuickFilterViewHolder _ => ItemViewType.QuickFilter,
                OrderControlItemViewHolder _ => ItemViewType.Order,
                OrderControlGroupItemViewHolder _ => ItemViewType.OrderGroup,
                OrderControlArchiveButtonViewHolder _ => ItemViewType.ArchiveBtn,
                OrderControlNoItemsViewHolder _ => ItemViewType.NoItems,
                _ => null
            };

            if (header != null)
            {
                switch (header)
                {
                    case ItemViewType.Title:
                    case ItemViewType.Switch:
                        break;
                    case ItemViewType.QuickFilter:
                        // The quick filter's top margin depends on whether the title sits above
                        // it.
                        margin.Top = IsTitleVisible ? getDimension(Resource.Dimension.control_top_margin) : getDimension(Resource.Dimension.control_top_margin_without_title);
                        break;
                    case ItemViewType.Order:
                    case ItemViewType.OrderGroup:
                    case ItemViewType.ArchiveBtn:
                        // For archive rows both offsets stay 0, so only the plain margins apply to
                        // them.
                        int xAxisOffset = 0, yAxisOffset = 0;
                        // Exclude archive button
                        if (header != ItemViewType.ArchiveBtn)
                        {
                            ViewUtil.GetShadowOffsets(getDimension(Resource.Dimension.OrderControl_OrderGroupItemShadowRadius),
                                getDimension(Resource.Dimension.OrderControl_OrderGroupItemShadowDy),
                                out xAxisOffset,
                                out yAxisOffset);
                        }

                        margin.Left = margin.Right = getDimension(Resource.Dimension.OrderControl_Item_Horizontal_Margin);
                        // The first data row, at position HeaderNumber, gets the list's top margin
                        // and later rows the spacing between items; only the last row gets a
                        // bottom margin.
                        margin.Top = getDimension(itemPosition - HeaderNumber == 0 ? Resource.Dimension.OrderControl_Top_Margin : Resource.Dimension.OrderControl_Item_Vertical_Margin);

                        if (IsLastItem(itemPosition))
                        {
                            margin.Bottom = getDimension(Resource.Dimension.OrderControl_Bottom_Margin);
                        }

                        // Subtract y-axis offset, to have place for shadow
                        margin.Bottom -= yAxisOffset;

                        // Subtract x and y axes offsets in order to have shadows offset
                        if (header == ItemViewType.Order)
                        {
                            // Order rows add their own shadow offsets to a fixed offset and
                            // subtract the larger of that sum and the group shadow offset from
                            // left and top, so only one of the two reductions applies on each
                            // side.
                            var offset1 = getDimension(Resource.Dimension.OrderControl_OrderItemViewShadowOffsetX);
                            var offset2 = getDimension(Resource.Dimension.OrderControl_OrderItemViewShadowOffsetY);
                            var shadowRadius1 = getDimension(Resource.Dimension.OrderControl_OrderItemViewShadowRadius);
                            var shadowRadius2 = getDimension(Resource.Dimension.OrderControl_OrderItemViewShadowDy);

                            ViewUtil.GetShadowOffsets(shadowRadius1, shadowRadius2, out int xOffset, out int yOffset);

                            offset1 += xOffset;
                            offset2 += yOffset;

                            margin.Left -= Math.Max(offset1, xAxisOffset);
                            margin.Top -= Math.Max(offset2, yAxisOffset);
                        }
                        else
                        {
                            margin.Left -= xAxisOffset;
                            margin.Top -= yAxisOffset;
                        }
                        // The right side always loses the group x offset, which is 0 for the
                        // archive button.
                        margin.Right -= xAxisOffset;

                        break;
                    case ItemViewType.NoItems:
                        // The no-items row gets equal left and right margins and equal top and
                        // bottom margins.
                        margin.Left = margin.Right = getDimension(Resource.Dimension.OrderControl_Item_Horizontal_Margin);
                        margin.Top = margin.Bottom = getDimension(Resource.Dimension.OrderControl_NoItems_Vertical_Margin);
                        break;
                }
            }

            return margin;
        }

        public void UpdateQuickFilter()
        {
            // Rebinds only while the row is part of the headers; its position is looked up in
            // Headers each time.
            if (IsQuickFilterVisible)
            {
                NotifyItemChanged(Headers.ToList().IndexOf(ItemViewType.QuickFilter), bool.FalseString);
            }
        }

        public void ShowLoader()
        {
            // Loading hides the switcher, the quick filter and every data row, so the whole list
            // is refreshed instead of reporting ranges.
            IsLoaderShown = true;
            NotifyDataSetChanged();
        }

        public void HideLoader()
        {
            IsLoaderShown = false;
            NotifyDataSetChanged();
        }

        private void UpdateTabSwitcher()
        {
            if (IsTabSwitcherVisible)
            {
                NotifyItemChanged(Headers.ToList().IndexOf(ItemViewType.Switch), bool.FalseString);
            }
        }

        private bool IsLastItem(int position)
        {
            // ItemCount is recomputed, so the check follows the current flags and data.
            return position == ItemCount - 1;
        }

        private enum ItemViewType
        {
            Title,
            Switch,
            QuickFilter,
            Order,
            OrderGroup,
            ArchiveBtn,
            NoItems
        }
        /// <summary>
        /// Marker entry kept in dataList for the archive button row; IsOpen starts false and the
        /// button's click handler toggles it.
        /// </summary>
        class ArchiveBtn
        {
            public bool IsOpen { get; set; }
        }
    }
}
