/*
 * Displays a user group row in search results. The title is highlighted, and a tint on the icon
 * follows the pressed state. UpdateUI first lets the base class refresh, then cancels any running
 * tint animation before picking the title text and the target tint. With animation it starts from
 * the opposite colour and stores the animator so the next call can cancel it.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using PhoneBook.Core;
using System;

namespace PhoneBook.Droid
{
    public class SearchGroupViewHolder : BaseSearchViewHolder<IUser>
    {
        protected const int defaultIconTintTextColorId = Resource.Color.light_gray_3_color;
        protected const int selectedIconTintTextColorId = Resource.Color.primary_color;

        private readonly ImageView iconView;
        private ObjectAnimator iconTintColorAnim;

        public SearchGroupViewHolder(View itemView, Action<BaseSearchViewHolder<IUser>> viewClick) : base(itemView, viewClick)
        {
            TopSeparator = itemView.FindViewById<View>(Resource.Id.root_search_item_employee_group_item_top_separator);
            TitleTv = itemView.FindViewById<TextView>(Resource.Id.root_search_item_employee_group_item_title_text_view);
            BottomSeparator = itemView.FindViewById<View>(Resource.Id.root_search_item_employee_group_item_bottom_separator);
            iconView = itemView.FindViewById<ImageView>(Resource.Id.root_search_item_employee_group_item_title_icon);
        }

        protected override string LabelEmptyString => "Название группы неизвестно";

        protected override void UpdateUI(bool animate, bool pressed = false)
        {
            base.UpdateUI(animate, pressed);

            iconTintColorAnim?.Cancel();

            // An empty name shows the fixed placeholder. A pressed row shows the plain name, and
            // otherwise the name is shown with the search highlighting.
            var title = Model.Name;
            if (string.IsNullOrEmpty(title))
                TitleTv.Text = LabelEmptyString;
            else if (pressed)
                TitleTv.Text = title;
            else
                TitleTv.TextFormatted = GetHighlightedText(title, Highlighter);

            // Pressed gives the primary colour and unpressed the light grey. The animation start
            // is the other colour, so pressing animates from grey to primary and releasing
            // animates back.
            var iconTintColorId = pressed ? selectedIconTintTextColorId : defaultIconTintTextColorId;
            if (animate)
            {
                var iconStartColorId = !pressed ? selectedIconTintTextColorId : defaultIconTintTextColorId;
                // The animator is returned through the field, so the Cancel call at the top of the
                // next UpdateUI can stop it before a new tint is applied.
                StartAnimation(this.iconView, "colorFilter", iconStartColorId, iconTintColorId, out this.iconTintColorAnim);
            }
            else
                iconView.SetColorFilter(new Color(ContextCompat.GetColor(Context, iconTintColorId)));
        }
    }
}
