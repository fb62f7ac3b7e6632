/*
 * Row holder for the period filter that turns the chosen item back into its UserStatPeriod for the
 * caller.
 */
using PhoneBook.Core.Orders;
using System;
using Utility.Scalable;

namespace PhoneBook.Droid
{
    public class PeriodQuickFilterViewHolder : BaseQuickFilterViewHolder<PeriodQuickFilterAdapter, PeriodQuickFilterItem, PeriodQuickFilterItemViewHolder, UserStatPeriod>
    {
        public PeriodQuickFilterViewHolder(ScalableContainerLayout itemView, Action<UserStatPeriod> quickFilterChangedHandler)
            : base(itemView, item => quickFilterChangedHandler?.Invoke(item.Filter))
        {
        }

        protected override PeriodQuickFilterAdapter CreateAdapter() => new PeriodQuickFilterAdapter();

        /// <summary>
        /// Selecting through SetSelectedFilter does not fire the change callback. When the row is
        /// disabled, the adapter drops clicks, the list is drawn at half opacity and its layout is
        /// suppressed.
        /// </summary>
        public void SetData(UserStatPeriod filter, bool enabled)
        {
            Adapter.Enabled = enabled;
            Adapter.SetSelectedFilter(filter);

            RecyclerView.Alpha = enabled ? 1f : 0.5f;
            RecyclerView.SuppressLayout(!enabled);
        }
    }
}
