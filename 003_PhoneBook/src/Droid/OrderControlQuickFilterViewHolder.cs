/*
 * Wraps the order quick filter row. The base holder hosts a QuickFilterAdapter and forwards chip
 * clicks as the bare QuickFilter value. SetData passes the badge number, both counters and the
 * selected filter straight to the adapter.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core.Orders;
using Utility.Scalable;

namespace PhoneBook.Droid
{
    public class OrderControlQuickFilterViewHolder : BaseQuickFilterViewHolder<
        QuickFilterAdapter, QuickFilterItem, QuickFilterItemViewHolder,
        QuickFilter>
    {
        public OrderControlQuickFilterViewHolder(
            ScalableContainerLayout itemView,
            Action mainFilterClickHandler,
            Action<QuickFilter> quickFilterChangedHandler)
            : base(itemView, item => quickFilterChangedHandler?.Invoke(item.Filter))
        {
            // The adapter reads this handler only when it creates the main-filter cell. A later
            // change does not reach a cell that already exists.
            Adapter.MainFilterClickHandler = mainFilterClickHandler;
        }

        public void SetData(int mainFilterBadgeNumber, int activeCounter, int finishedCounter, QuickFilter quickFilter)
        {
            Adapter.SetData(mainFilterBadgeNumber, activeCounter, finishedCounter, quickFilter);
        }

        protected override QuickFilterAdapter CreateAdapter() => new();
    }
}
