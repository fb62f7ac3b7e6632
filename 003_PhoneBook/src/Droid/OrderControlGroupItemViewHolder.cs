/*
 * Binds an OrderGroup to a row of three stacked card views that show the group's name, its order
 * count and an unseen badge. The click handler is attached once in the constructor and reports the
 * group stored by the latest SetData, so a recycled holder reports the group it currently shows.
 * Groups whose orders are all archived get the archived card colors and a half-transparent content
 * layout.
 */
using System;
using Android.Content.Res;
using Android.Widget;
using Android.Views;
using AndroidX.CardView.Widget;
using AndroidX.Core.Content;
using PhoneBook.Core;
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    public class OrderControlGroupItemViewHolder : BaseViewHolder
    {
        private readonly CardView cardView1;
        private readonly CardView cardView2;
        private readonly CardView cardView3;
        private readonly LinearLayout contentLayout;
        private readonly TextView titleTextView;
        private readonly TextView countTextView;
        private readonly TextView badgeTextView;

        private OrderGroup orderGroup;

        public OrderControlGroupItemViewHolder(View itemView, Action<OrderGroup> clickHandler) : base(itemView)
        {
            itemView.Click += (a, b) =>
            {
                clickHandler?.Invoke(orderGroup);
            };

            cardView1 = itemView.FindViewById<CardView>(Resource.Id.bottom_card_view);
            cardView2 = itemView.FindViewById<CardView>(Resource.Id.middle_card_view);
            cardView3 = itemView.FindViewById<CardView>(Resource.Id.top_card_view);
            contentLayout = itemView.FindViewById<LinearLayout>(Resource.Id.content_layout);
            titleTextView = itemView.FindViewById<TextView>(Resource.Id.title_text_view);
            countTextView = itemView.FindViewById<TextView>(Resource.Id.count_text_view);
            badgeTextView = itemView.FindViewById<TextView>(Resource.Id.badge_text_view);
        }

        public void SetData(OrderGroup orderGroup)
        {
            // Colors are loaded as state lists from the holder's Context, so CardBackgroundColor
            // can take them directly.
            ColorStateList getColor(int colorResId) => ContextCompat.GetColorStateList(Context, colorResId);

            this.orderGroup = orderGroup;
            // This test is also true for a group with 0 orders and 0 archived orders, which then
            // gets the archived look.
            var isAllArchived = orderGroup.ArchivedCount == orderGroup.Count;
            var color1 = isAllArchived ? Resource.Color.OrderControl_OrderGroupItemBottomCardViewColor_Archived : Resource.Color.OrderControl_OrderGroupItemBottomCardViewColor;
            var color2 = isAllArchived ? Resource.Color.OrderControl_OrderGroupItemMiddleCardViewColor_Archived : Resource.Color.OrderControl_OrderGroupItemMiddleCardViewColor;
            var color3 = isAllArchived ? Resource.Color.OrderControl_OrderGroupItemTopCardViewColor_Archived : Resource.Color.OrderControl_OrderGroupItemTopCardViewColor;
            cardView1.CardBackgroundColor = getColor(color1);
            cardView2.CardBackgroundColor = getColor(color2);
            cardView3.CardBackgroundColor = getColor(color3);
            contentLayout.Alpha = isAllArchived ? 0.5f : 1f;

            titleTextView.Text = orderGroup.UserShortName;
            countTextView.Text = orderGroup.Count.ToString();

            // The badge text comes from BadgeHelper with a two-digit limit, and the badge is
            // hidden whenever that text is empty.
            badgeTextView.Text = BadgeHelper.GetBadgeText(orderGroup.UnseenCount, BadgeHelper.BadgeNumberLength.TwoDigits);
            ViewUtil.SetVisibility(badgeTextView, !string.IsNullOrEmpty(badgeTextView.Text));
        }
    }
}
