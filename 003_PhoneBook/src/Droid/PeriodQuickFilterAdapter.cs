/*
 * Filter adapter for user statistics periods, holding three fixed items (month, quarter, year, in
 * that order) with titles taken from string resources. Each cell is inflated from
 * cell_quick_filter and wired to the base click handler.
 */
using Android.Views;
using System;
using System.Collections.Generic;
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    public class PeriodQuickFilterAdapter : BaseQuickFilterAdapter<PeriodQuickFilterItem, PeriodQuickFilterItemViewHolder, UserStatPeriod>
    {
        public PeriodQuickFilterAdapter()
        {
            var data = new List<PeriodQuickFilterItem>();
            var items = new[]
            {
                (Resource.String.user_stat_period_month, UserStatPeriod.Month),
                (Resource.String.user_stat_period_quarter, UserStatPeriod.Quarter),
                (Resource.String.user_stat_period_year, UserStatPeriod.Year)
            };
            // Titles are resolved once here through the application context, and the items keep
            // the resolved strings.
            foreach ((int titleId, UserStatPeriod filter) in items)
            {
                string title = Context.GetText(titleId);
                data.Add(new PeriodQuickFilterItem(title, filter));
            }
            SetData(data);
        }

        protected override PeriodQuickFilterItemViewHolder CreateQuickFilterViewHolder(ViewGroup parent, Action<PeriodQuickFilterItem> clickHandler) =>
            new PeriodQuickFilterItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_quick_filter, parent, false), clickHandler);
    }
}
