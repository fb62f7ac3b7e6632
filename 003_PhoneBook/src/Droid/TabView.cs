using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    /// <summary>
    /// One tab of a TabSwitcher: its title with a badge of new items beside it. The badge is
    /// hidden while there is nothing new.
    /// </summary>
    public class TabView : LinearLayout
    {
        private readonly TextView titleView;
        private readonly TextView badgeView;

        public TabView(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;

            var titleLayout = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            titleView = new TextView(context);
            titleView.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            titleView.SetTextSize(ComplexUnitType.Sp, 17);
            titleLayout.AddView(titleView);

            badgeView = new TextView(context);
            badgeView.MakeGone();
            titleLayout.AddView(badgeView);

            AddView(titleLayout);
        }

        public string Title
        {
            set => titleView.Text = value;
        }

        public void SetBadgeNumber(int number)
        {
            badgeView.Text = BadgeHelper.GetBadgeText(number, BadgeHelper.BadgeNumberLength.TwoDigits);
            badgeView.SetVisibility(!string.IsNullOrEmpty(badgeView.Text));
        }
    }
}
