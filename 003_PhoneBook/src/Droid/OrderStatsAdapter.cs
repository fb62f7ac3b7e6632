/*
 * Drives the statistics list as a tree. Fixed header rows come first, then one expandable row per
 * user, each with five detail rows. The header rows are a title, a to-do/sent tab switcher, a
 * period filter, and a column header that appears only while there are stats. SetData copies the
 * stats and rebuilds the tree. Tab, period and link actions are reported through the three events.
 * IsTodoOrders and PeriodFilter live here and are written back into recycled header views on bind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Icu.Text;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;
using PhoneBook.Core.Orders;
using Utility;
using Utility.Scalable;
using Color = Android.Graphics.Color;

namespace PhoneBook.Droid
{
    public class OrderStatsAdapter : TreeRecyclerViewAdapter<UserStat>, IItemMarginAdapter
    {
        /// <summary>
        /// Starts true, so the left tab counts as selected until the user switches.
        /// </summary>
        public bool IsTodoOrders { get; private set; } = true;

        public OrderStatsAdapter()
        {
        }

        public UserStatPeriod PeriodFilter { get; set; }

        public event EventHandler<bool> SwitchValueChanged;
        public event EventHandler<UserStatPeriod> QuickFilterChanged;
        public event EventHandler<string> GoToUserClicked;
        
        /// <summary>
        /// This is three rows without stats and four with them, because Header is yielded only when
        /// stats is non-empty.
        /// </summary>
        protected override int HeadersCount => ItemsBeforeStats.Count();

        /// <summary>
        /// Returns extra margins by holder type. The period filter gets a top margin, the column
        /// header gets top and bottom margins, and every other row gets none.
        /// </summary>
        public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
        {
            int getDimension(int id) => Application.Context.Resources.GetDimensionInt(id);
            var m = new Rect();
            if (viewHolder is PeriodQuickFilterViewHolder)
            {
                m.Top = getDimension(Resource.Dimension.Stats_Quick_Filter_Spacing);
            }
            else if (viewHolder is HeaderViewHolder)
            {
                m.Top = getDimension(Resource.Dimension.Stats_Section_Indent_Top);
                m.Bottom = getDimension(Resource.Dimension.Stats_Section_Indent_Bottom);
            }

            return m;
        }

        /// <summary>
        /// The position indexes the yielded sequence, whose order matches the enum values: 0 Title,
        /// 1 Switch, 2 PeriodFilter, 3 Header.
        /// </summary>
        protected override int GetHeaderViewType(int position) => (int) ItemsBeforeStats.ToArray()[position];

        protected override RecyclerView.ViewHolder CreateViewHolderForHeader(ViewGroup parent, int viewType)
        {
            switch ((ItemBeforeStatsViewType) viewType)
            {
                case ItemBeforeStatsViewType.Title:
                    var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_title, parent, false);
                    itemView.SetBackgroundResource(Resource.Color.BackgroundLightGray);
                    return new TitleViewHolder(itemView, Resource.String.Statistics_Title, false);

                case ItemBeforeStatsViewType.Switch:
                    var tabSwitcher = new TabSwitcher(parent.Context);
                    // The tab state is stored in the adapter before the event fires, so a later
                    // rebind restores it. The event carries true for the left tab.
                    tabSwitcher.SelectedTabChanged += (_, _) =>
                    {
                        IsTodoOrders = tabSwitcher.IsLeftTabSelected;
                        SwitchValueChanged?.Invoke(this, IsTodoOrders);
                    };
                    return new BaseViewHolder<TabSwitcher>(tabSwitcher);

                case ItemBeforeStatsViewType.PeriodFilter:
                {
                    var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.stats_period_filter_item, parent, false);
                    // The inflated root must be a ScalableContainerLayout. The callback stores the
                    // period before raising QuickFilterChanged.
                    return new PeriodQuickFilterViewHolder(view as ScalableContainerLayout, filter =>
                    {
                        PeriodFilter = filter;
                        QuickFilterChanged?.Invoke(this, PeriodFilter);
                    });
                }

                case ItemBeforeStatsViewType.Header:
                    var itemView2 = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.stats_header_item, parent, false);
                    return new HeaderViewHolder(itemView2);

                default:
                    // Any view type outside the four header values is rejected.
                    throw new System.NotSupportedException();
            }
        }

        protected override RecyclerView.ViewHolder CreateViewHolderForComposite(ViewGroup parent)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.stats_user_item, parent, false);
            return new OrderStatItemViewHolder(itemView);
        }

        protected override RecyclerView.ViewHolder CreateViewHolderForNode(ViewGroup parent)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_stats_user_info, parent, false);
            return new OrderStatInfoItemViewHolder(itemView);
        }

        /// <summary>
        /// Title and Header rows need no binding. The switch and the period filter are refreshed
        /// from the adapter's state.
        /// </summary>
        protected override void BindViewHolderForHeader(RecyclerView.ViewHolder holder, int position)
        {
            switch ((ItemBeforeStatsViewType) GetHeaderViewType(position))
            {
                case ItemBeforeStatsViewType.Switch:
                    (holder as BaseViewHolder<TabSwitcher>).ItemView.IsLeftTabSelected = IsTodoOrders;
                    break;

                case ItemBeforeStatsViewType.PeriodFilter:
                    (holder as PeriodQuickFilterViewHolder).SetData(PeriodFilter, periodFilterEnabled);
                    break;
            }
        }

        protected override void BindViewHolderForComposite(RecyclerView.ViewHolder holder, Composite composite)
        {
            var stat = composite.Data;
            // Only the first user row hides its top separator.
            var index = stats.IndexOf(stat);
            (holder as OrderStatItemViewHolder).SetData(stat, goodThreshold, composite.Expanded);
            (holder as OrderStatItemViewHolder).SetTopSeparatorVisibility(index > 0);
        }

        protected override void BindViewHolderForNode(RecyclerView.ViewHolder holder, Node node)
        {
            var title = string.Empty;
            var content = string.Empty;
            // The node's position among its parent's five children decides which figure the row
            // shows.
            var nodeIndex = node.Parent.GetChildren().IndexOf(node);
            var context = Application.Context;
            var stat = node.Data;
            switch (nodeIndex)
            {
                case 0: // Заявок всего
                    // The total adds all five counters. For example, 4 accepted, 1 rejected, 2
                    // canceled, 3 in work and 0 without mark give 10.
                    var sum = stat.Accepted + stat.Rejected + stat.Canceled + stat.InWork + stat.WithoutMark;
                    title = context.GetText(Resource.String.Statistics_Total);
                    content = sum.ToString();
                    break;
                case 1: // Всего отмечено
                    var count = stat.Accepted + stat.Rejected;
                    title = context.GetText(Resource.String.Statistics_WithMark);
                    content = count.ToString();
                    break;
                case 2: // Не отмечено
                    title = context.GetText(Resource.String.Statistics_WithoutMark);
                    content = stat.WithoutMark.ToString();
                    break;
                case 3: // Отменено
                    title = context.GetText(Resource.String.Statistics_Canceled);
                    content = stat.Canceled.ToString();
                    break;
                case 4: // На проверке
                    title = context.GetText(Resource.String.Statistics_InWork);
                    content = stat.InWork.ToString();
                    break;
            }

            var infoViewHolder = holder as OrderStatInfoItemViewHolder;
            infoViewHolder.SetData(title, content);
            // The spacer shows only under the last child, which is index 4 when there are five
            // children.
            infoViewHolder.SetBottomSpaceVisibility(nodeIndex == node.Parent.GetChildren().Count - 1);
            // Only the last detail row gets the link, which raises GoToUserClicked with that
            // user's id. Other rows clear the handler, so a recycled holder keeps no stale link.
            if (nodeIndex == 4)
            {
                infoViewHolder.SetLinkButtonVisibility(true);
                infoViewHolder.SetLinkButtonClickHandler(() => GoToUserClicked?.Invoke(this, stat.UserId));
            }
            else
            {
                infoViewHolder.SetLinkButtonVisibility(false);
                infoViewHolder.SetLinkButtonClickHandler(null);
            }
        }

        public void SetData(IEnumerable<UserStat> stats, int goodThreshold)
        {
            // The stats are copied into the adapter's own list, so adding to or removing from the
            // caller's collection later does not change it.
            this.stats.Clear();
            this.stats.AddRange(stats);
            this.goodThreshold = goodThreshold;
            
            var data = new List<Node>();
            // Loops over the copy, not the argument. An enumerable that can only be read once
            // would already be used up by AddRange.
            foreach (var stat in this.stats)
            {
                var composite = new Composite {Data = stat};
                // Each user gets five children, one for each case in BindViewHolderForNode.
                for (var i = 0; i < 5; i++)
                {
                    composite.AddChild(new Node {Data = stat, Parent = composite});
                }
                data.Add(composite);
            }
            // The whole tree is replaced, and a full notify follows because the row count and the
            // Header row may both change.
            SetRootNodes(data);
            
            NotifyDataSetChanged();
        }

        /// <summary>
        /// With no stats the Header row disappears and the threshold resets to 0.
        /// </summary>
        public void ClearData() => SetData(Enumerable.Empty<UserStat>(), 0);

        /// <summary>
        /// Stores the flag and notifies only the period filter row, whose bind passes the flag to
        /// the filter holder.
        /// </summary>
        public void SetPeriodFilterState(bool enabled)
        {
            periodFilterEnabled = enabled;
            UpdatePeriodFilter();
        }

        private void UpdateTabSwitcher()
        {
            var pos = ItemsBeforeStats.ToList().IndexOf(ItemBeforeStatsViewType.Switch);
            if (pos == -1)
                return;

            NotifyItemChanged(pos, false.ToString());
        }

        private void UpdatePeriodFilter()
        {
            // A result of -1 means the row is absent. Otherwise only that position is notified,
            // with a payload string.
            var pos = ItemsBeforeStats.ToList().IndexOf(ItemBeforeStatsViewType.PeriodFilter);
            if (pos == -1)
                return;

            NotifyItemChanged(pos, false.ToString());
        }
        
        /// <summary>
        /// The sequence is rebuilt on every read, so it always reflects the current stats.
        /// </summary>
        private IEnumerable<ItemBeforeStatsViewType> ItemsBeforeStats
        {
            get
            {
                yield return ItemBeforeStatsViewType.Title;
                yield return ItemBeforeStatsViewType.Switch;
                yield return ItemBeforeStatsViewType.PeriodFilter;
                if (stats.Any())
                {
                    yield return ItemBeforeStatsViewType.Header;
                }
            }
        }

        /// <summary>
        /// The percentage below which a user's score is drawn red. It is passed to each user row on
        /// bind.
        /// </summary>
        private int goodThreshold;

        private readonly List<UserStat> stats = new();
        /// <summary>
        /// Enabled by default and sent to the period filter on every bind.
        /// </summary>
        private bool periodFilterEnabled = true;

        private enum ItemBeforeStatsViewType
        {
            Title,
            Switch,
            PeriodFilter,
            Header
        }

        /// <summary>
        /// Holder for the column header row, which is static and gets no binding.
        /// </summary>
        private class HeaderViewHolder : BaseViewHolder
        {
            public HeaderViewHolder(View itemView) : base(itemView)
            {
            }
        }
    }
}
