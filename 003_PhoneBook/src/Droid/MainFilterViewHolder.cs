/*
 * Shows the leftmost main-filter cell of the quick filter row. The cell has an icon and a numeric
 * badge, and clicking it runs the action given at construction. The badge number decides both the
 * icon and whether the badge shows.
 */
using System;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    public class MainFilterViewHolder : BaseViewHolder
    {
        public MainFilterViewHolder(View itemView, Action clickAction) : base(itemView)
        {
            iconView = itemView.FindViewById<ImageView>(Resource.Id.icon_view);
            badgeView = itemView.FindViewById<TextView>(Resource.Id.badge_view);
            // The action is captured once here, so a handler assigned later does not reach a
            // holder that already exists.
            itemView.Click += (_, _) => clickAction?.Invoke();
        }

        public void SetBadgeNumber(int badgeNumber)
        {
            // Zero or a negative number counts as no badge. For example, 3 shows "3" with the
            // primary selector icon, and 0 hides the badge and shows the secondary icon.
            var hasBadgeNumber = badgeNumber > 0;

            iconView.SetImageResource(hasBadgeNumber
                ? Resource.Drawable.Ic_Block_Primary_Selector
                : Resource.Drawable.Ic_Block_Secondary);

            if (hasBadgeNumber)
            {
                // Text is only written for a positive number. Any stale text left behind is hidden
                // by the Gone state below.
                badgeView.Text = badgeNumber.ToString();
            }
            badgeView.Visibility = hasBadgeNumber ? ViewStates.Visible : ViewStates.Gone;
        }

        private readonly ImageView iconView;
        private readonly TextView badgeView;
    }
}
