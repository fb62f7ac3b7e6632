/*
 * Binds one order quick filter chip. The base sets the title and the selection state. This class
 * adds the counter and swaps the background between the selected and normal drawables. The counter
 * shows as two-digit badge text and hides when it is zero or less.
 */
using System;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    public class QuickFilterItemViewHolder : BaseQuickFilterItemViewHolder<QuickFilterItem, QuickFilter>
    {
        public QuickFilterItemViewHolder(View itemView, Action<QuickFilterItem> clickHandler) : base(itemView, clickHandler)
        {
            // TitleView is used here, so it must already be found by the base constructor using
            // TitleViewId.
            TitleView.SetTextColor(GetColor(Resource.Color.Text_Dark));
            CounterView = itemView.FindViewById<TextView>(Resource.Id.counter_view);
        }

        protected TextView CounterView { get; private set; }

        protected override int TitleViewId => Resource.Id.title_view;

        protected override void UpdateData(QuickFilterItem item, bool isSelected)
        {
            // The base runs first, then the counter text and visibility are refreshed on every
            // bind.
            base.UpdateData(item, isSelected);
            
            CounterView.Text = BadgeHelper.GetBadgeText(item.Counter, BadgeHelper.BadgeNumberLength.TwoDigits);
            CounterView.Visibility = item.Counter > 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        protected override void OnSelected()
        {
            ItemView.SetBackgroundResource(Resource.Drawable.Quickfilter_Background_Selected);
        }

        protected override void OnDeselected()
        {
            ItemView.SetBackgroundResource(Resource.Drawable.Quickfilter_Background_Normal);
        }
    }
}
