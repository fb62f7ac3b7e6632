/*
 * Shows one user's summary row in the statistics list. It holds the name, the marked and accepted
 * counts as "all/accepted", the acceptance percentage, and an arrow for the expanded state. A
 * percentage below the given threshold turns red. Both arrow drawables are tinted once in the
 * constructor and reused on every bind.
 */
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Color = Android.Graphics.Color;
using Android.Graphics.Drawables;
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    public class OrderStatItemViewHolder : BaseViewHolder
    {
        public OrderStatItemViewHolder(View itemView) : base(itemView)
        {
            topSeparator = ItemView.FindViewById(Resource.Id.top_separator);
            userNameView = ItemView.FindViewById<TextView>(Resource.Id.user_name_view);
            withMarkSlashAcceptedView = ItemView.FindViewById<TextView>(Resource.Id.with_mark_slash_accepted_view);
            scoreView = ItemView.FindViewById<TextView>(Resource.Id.score_view);
            iconView = ItemView.FindViewById<ImageView>(Resource.Id.icon_view);
            defaultIcon = ViewUtil.GetColoredDrawable(Resource.Drawable.Ic_Arrow_Down_S, GetColor(Resource.Color.Icon_Black));
            expandedIcon = ViewUtil.GetColoredDrawable(Resource.Drawable.Ic_Arrow_Up_S, GetColor(Resource.Color.Icon_Black));
        }

        public void SetData(UserStat stat, int goodThreshold, bool expanded)
        {
            userNameView.Text = stat.ShortName;

            var accepted = stat.Accepted;
            // Here all counts only marked orders, which is accepted plus rejected.
            var all = accepted + stat.Rejected;

            var withMark = all.ToString();
            var span = new SpannableString($"{withMark}{"/"}{stat.Accepted}");
            // Only "all/" gets the secondary color, while the whole string is bold monospace. For
            // example, 7 accepted and 3 rejected show "10/7", with "10/" colored.
            span.SetSpan(new ForegroundColorSpan(GetColor(Resource.Color.Secondary)), 0, withMark.Length + "/".Length, SpanTypes.ExclusiveExclusive);
            span.SetSpan(new CustomTypefaceSpan(MonoFont.Bold), 0, span.Length(), SpanTypes.ExclusiveExclusive);
            withMarkSlashAcceptedView.TextFormatted = span;

            var score = "-";
            var scoreColor = GetColor(Resource.Color.Text_Dark);
            // With no marked orders, the score stays "-" in the dark color and no division
            // happens.
            if (all > 0)
            {
                // The cast truncates. For example, 2 accepted out of 3 gives 66.67, shown as
                // "66%", and it turns red when goodThreshold is 70.
                var value = (int) (accepted * 100.0f / all);
                score = $"{value}%";
                if (value < goodThreshold)
                {
                    scoreColor = Color.Red;
                }
            }

            scoreView.Text = score;
            scoreView.SetTextColor(scoreColor);

            // The arrow points up for an expanded row and down otherwise.
            iconView.SetImageDrawable(expanded ? expandedIcon : defaultIcon);
        }

        public void SetTopSeparatorVisibility(bool visible)
        {
            ViewUtil.SetVisibility(topSeparator, visible);
        }

        private readonly View topSeparator;
        private readonly TextView userNameView;
        private readonly TextView withMarkSlashAcceptedView;
        private readonly TextView scoreView;
        private readonly ImageView iconView;
        private readonly Drawable defaultIcon;
        private readonly Drawable expandedIcon;
    }
}
