/*
 * Drives a horizontal list of selectable quick filters: an optional run of extra cells on the
 * left, then one cell per filter item. Filter cells report clicks to QuickFilterClickHandler. When
 * the adapter is enabled and the clicked item is not already selected, that handler updates
 * SelectedItem, rebinds the old and new cells, then calls ItemChosenHandler. SetSelectedFilter
 * selects by filter value and skips that callback. Subclasses build the filter cells and fill
 * Items through SetData, and every position is offset by AdditionalLeftItemCount.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace PhoneBook.Droid
{
    public abstract class BaseQuickFilterAdapter<ItemT, QfViewHolderT, FilterT> : RecyclerView.Adapter, IItemMarginAdapter
        where ItemT : BaseQuickFilterItemT<FilterT>
        where QfViewHolderT : BaseQuickFilterItemViewHolder<ItemT, FilterT>
    {
        /// <summary>
        /// View type codes: positions below AdditionalLeftItemCount use 0, every later position
        /// uses 1.
        /// </summary>
        private const int AdditionalLeftItemViewType = 0;
        private const int QfItemViewType = 1;

        protected abstract QfViewHolderT CreateQuickFilterViewHolder(ViewGroup parent, Action<ItemT> clickHandler);
        public bool Enabled { get; set; } = true;
        /// <summary>
        /// Filter items in display order; the adapter position of an item is
        /// AdditionalLeftItemCount plus its index here.
        /// </summary>
        private List<ItemT> Items { get; } = new List<ItemT>();

        public Action<ItemT> ItemChosenHandler { get; set; }
        /// <summary>
        /// Compared by reference in IsItemSelected; null until the first selection.
        /// </summary>
        protected ItemT SelectedItem { get; private set; }

        protected Context Context => Android.App.Application.Context;

        protected virtual int AdditionalLeftItemCount => 0;
        /// <summary>
        /// Extra left cells come first, so counts and positions always include that offset.
        /// </summary>
        public override int ItemCount => AdditionalLeftItemCount + Items.Count;

        public override int GetItemViewType(int position)
        {
            if (position < AdditionalLeftItemCount)
                return AdditionalLeftItemViewType;

            return QfItemViewType;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == AdditionalLeftItemViewType)
                return CreateAdditionalLeftItemViewHolder(parent);

            return CreateQuickFilterViewHolder(parent, QuickFilterClickHandler);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (position < AdditionalLeftItemCount)
            {
                BindAdditionalLeftItemViewHolder(holder, position);
            }
            else
            {
                BindQuickFilterViewHolder(holder as QfViewHolderT, position);
            }
        }

        /// <summary>
        /// GetQuickFilterItem uses First, so a filter value with no matching item throws
        /// InvalidOperationException. ItemChosenHandler is not invoked on this path.
        /// </summary>
        public bool SetSelectedFilter(FilterT filter) => SetSelectedItem(GetQuickFilterItem(filter));

        /// <summary>
        /// Position 0 gets a 16dp left margin and all others 4dp; the last position also gets 16dp
        /// on the right; every cell gets 8dp top and bottom. With three cells and no extra ones,
        /// positions 0, 1, 2 get left 16, 4, 4 and only position 2 gets right 16.
        /// </summary>
        public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
        {
            var position = viewHolder.AbsoluteAdapterPosition;
            var rect = new Rect
            {
                Left = position == 0 ? GetDimensionInt(Resource.Dimension.cell_distance_16dp) : GetDimensionInt(Resource.Dimension.cell_distance_4dp)
            };

            if (position == (ItemCount - 1))
                rect.Right = GetDimensionInt(Resource.Dimension.cell_distance_16dp);

            rect.Top = rect.Bottom = GetDimensionInt(Resource.Dimension.cell_distance_8dp);

            return rect;
        }

        protected int GetDimensionInt(int id) => Context.Resources.GetDimensionInt(id);
        /// <summary>
        /// A null sequence leaves the list empty. NotifyDataSetChanged rebinds every cell, and
        /// SelectedItem is not cleared here.
        /// </summary>
        protected void SetData(IEnumerable<ItemT> items)
        {
            Items.Clear();
            if (items != null)
                Items.AddRange(items);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Returns false without notifying when the item is already selected (by reference). Both
        /// positions are read before SelectedItem is replaced, so the previously selected cell is
        /// rebound with the deselected look.
        /// </summary>
        protected bool SetSelectedItem(ItemT item)
        {
            if (IsItemSelected(item))
                return false;

            var oldSelectedItemPosition = GetQuickFilterItemIndex(SelectedItem);
            var newSelectedItemPosition = GetQuickFilterItemIndex(item);

            SelectedItem = item;
            NotifyItemChanged(oldSelectedItemPosition);
            NotifyItemChanged(newSelectedItemPosition);
            return true;
        }

        /// <summary>
        /// Removes the leading extra cells from the position; with one extra cell, position 3 reads
        /// Items[2].
        /// </summary>
        protected ItemT GetItem(int position) => Items[position - AdditionalLeftItemCount];

        /// <summary>
        /// Reference comparison, so an equal-looking but different item instance counts as not
        /// selected.
        /// </summary>
        protected bool IsItemSelected(ItemT item) => (object)item == SelectedItem;

        protected ItemT GetQuickFilterItem(FilterT filter) => Items.First(x => EqualityComparer<FilterT>.Default.Equals(x.Filter, filter));

        protected int GetQuickFilterItemIndex(ItemT item) => AdditionalLeftItemCount + Items.IndexOf(item);

        /// <summary>
        /// Returns null by default; subclasses that raise AdditionalLeftItemCount must override
        /// this and the bind method.
        /// </summary>
        protected virtual RecyclerView.ViewHolder CreateAdditionalLeftItemViewHolder(ViewGroup parent) => null;

        protected virtual void BindAdditionalLeftItemViewHolder(RecyclerView.ViewHolder holder, int position)
        {

        }

        protected virtual void BindQuickFilterViewHolder(QfViewHolderT viewHolder, int position)
        {
            var item = GetItem(position);
            viewHolder.SetData(item, IsItemSelected(item));
        }

        /// <summary>
        /// Clicks are dropped while Enabled is false, and re-clicking the selected cell makes
        /// SetSelectedItem return false, so the handler fires only on a real change.
        /// </summary>
        private void QuickFilterClickHandler(ItemT item)
        {
            if (Enabled && SetSelectedItem(item))
            {
                ItemChosenHandler?.Invoke(item);
            }
        }
    }
}
