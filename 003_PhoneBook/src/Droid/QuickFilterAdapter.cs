/*
 * Feeds the order quick filter row. Position 0 is an extra main-filter cell with a badge, followed
 * by the Active, Finished and All chips. SetData updates the badge, the selection and the two
 * counters. The badge and counter setters notify only their own position, and only when the value
 * changed. All has no counter setter, so its Counter stays 0 and its counter stays hidden.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    public class QuickFilterAdapter : BaseQuickFilterAdapter<QuickFilterItem, QuickFilterItemViewHolder, QuickFilter>
    {
        /// <summary>
        /// Read when the main-filter cell is created, so it must be set before the list lays out
        /// that cell.
        /// </summary>
        public Action MainFilterClickHandler { get; set; }
        
        public QuickFilterAdapter()
        {
            activeFilterItem = new QuickFilterItem(Context.GetText(Resource.String.OrderQuickFilter_Active), QuickFilter.Active);
            finishedFilterItem = new QuickFilterItem(Context.GetText(Resource.String.OrderQuickFilter_Finished), QuickFilter.Finished);
            allFilterItem = new QuickFilterItem(Context.GetText(Resource.String.OrderQuickFilter_All), QuickFilter.All);
            // The order of this list is the chip order after the main-filter cell.
            SetData(new List<QuickFilterItem> {activeFilterItem, finishedFilterItem, allFilterItem});
        }

        /// <summary>
        /// One extra cell sits ahead of the chips, which is why the badge update notifies position
        /// 0.
        /// </summary>
        protected override int AdditionalLeftItemCount => 1;

        protected override RecyclerView.ViewHolder CreateAdditionalLeftItemViewHolder(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_main_filter, parent, false);
            // The handler's current value is handed over here and captured by the cell.
            return new MainFilterViewHolder(view, MainFilterClickHandler);
        }

        protected override void BindAdditionalLeftItemViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as MainFilterViewHolder).SetBadgeNumber(mainFilterBadgeNumber);
        }

        protected override QuickFilterItemViewHolder CreateQuickFilterViewHolder(ViewGroup parent, Action<QuickFilterItem> clickHandler)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.tasks_quick_filter_item, parent, false);
            return new QuickFilterItemViewHolder(view, clickHandler);
        }

        /// <summary>
        /// The badge and counter setters return early on unchanged values, so repeating a call with
        /// the same numbers notifies none of those rows.
        /// </summary>
        public void SetData(int mainFilterBadgeNumber, int activeCounter, int finishedCounter, QuickFilter filter)
        {
            SetMainFilterBadgeNumber(mainFilterBadgeNumber);
            SetSelectedFilter(filter);
            SetActiveCounter(activeCounter);
            SetFinishedCounter(finishedCounter);
        }

        private bool SetMainFilterBadgeNumber(int badgeNumber)
        {
            // An unchanged badge returns false and skips the notify.
            if (mainFilterBadgeNumber == badgeNumber)
                return false;

            mainFilterBadgeNumber = badgeNumber;
            NotifyItemChanged(0);
            return true;
        }

        private bool SetActiveCounter(int counter)
        {
            if (activeFilterItem.Counter == counter)
                return false;

            activeFilterItem.Counter = counter;
            // The position comes from the base's lookup for this chip, so only the Active chip's
            // row is redrawn.
            NotifyItemChanged(GetQuickFilterItemIndex(activeFilterItem));
            return true;
        }

        private bool SetFinishedCounter(int counter)
        {
            if (finishedFilterItem.Counter == counter)
                return false;

            finishedFilterItem.Counter = counter;
            // Same rule as the Active counter, applied to the Finished chip.
            NotifyItemChanged(GetQuickFilterItemIndex(finishedFilterItem));
            return true;
        }

        private readonly QuickFilterItem activeFilterItem;
        private readonly QuickFilterItem finishedFilterItem;
        private readonly QuickFilterItem allFilterItem;

        private int mainFilterBadgeNumber;
    }
}
