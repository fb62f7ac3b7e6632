/*
 * Shows a department row, made of a text, an arrow icon and a separator. The text colour, the
 * background and the arrow tint switch between a default scheme and a pressed scheme. SetData
 * fills the views, stores the background the row returns to when released, and repaints without
 * animation. Later press events from the base class repaint with animation. The text and
 * background animators are kept in fields so that the next repaint can cancel them.
 */
using Android.Animation;
using Android.Graphics;
using Android.Widget;

using PhoneBook.Core.Utility;

namespace PhoneBook.Droid
{
    /// <summary>
    /// ViewHolder для подразделения.
    /// </summary>
    public class DepartmentViewHolder : BaseViewHolderWithSelectionAnim
    {
        private const int defaultTextColorId = Resource.Color.storage_blue;
        private const int defaultTintColorId = Resource.Color.department_tint;
        private const int selectedContentColorId = Resource.Color.white_semi_transparent;
        private const int selectedBackgroundColorId = Resource.Color.storage_blue_selected;
        private const int defaultBackgroundColorId = Android.Resource.Color.Transparent;

        private readonly TextView textView;
        private readonly ImageView arrowImageView;
        private readonly Android.Views.View separator;

        private ObjectAnimator textColorAnim;
        private ObjectAnimator backgroundColorAnim;
        /// <summary>
        /// The background used while the row is not pressed; each SetData call replaces it, with
        /// transparent as the default.
        /// </summary>
        private int backgroundColorId = defaultBackgroundColorId;

        public DepartmentViewHolder(Android.Views.View itemView, System.Action<int> onItemClick) : base(itemView, itemView as CustomLinearLayout)
        {
            // LayoutPosition is read when the click happens, so the callback gets the row's
            // current position rather than its position at creation.
            ItemView.Click += (a, b) => onItemClick?.Invoke(LayoutPosition);

            textView = ItemView.FindViewById<TextView>(Resource.Id.textView);
            arrowImageView = ItemView.FindViewById<ImageView>(Resource.Id.arrowImageView);
            separator = ItemView.FindViewById(Resource.Id.viewSeparator);
        }

        protected override void UpdateUI(bool animate, bool pressed = false)
        {
            // Both animators are cancelled first so that an unfinished fade cannot overwrite the
            // colours chosen below.
            textColorAnim?.Cancel();
            backgroundColorAnim?.Cancel();

            var newTextColorId = pressed ? selectedContentColorId : defaultTextColorId;
            var newBackgroundColorId = pressed ? selectedBackgroundColorId : backgroundColorId;

            if (animate)
            {
                var oldTextColorId = pressed ? defaultTextColorId : selectedContentColorId;
                // Each fade starts from the opposite state: a press goes from the stored
                // background to the selected blue, and a release goes from the selected blue back
                // to the stored background.
                var oldBackgroundColorId = pressed ? backgroundColorId : selectedBackgroundColorId;

                StartAnimation(textView, "textColor", oldTextColorId, newTextColorId, out textColorAnim);
                StartAnimation(CustomLinearLayout, "backgroundColor", oldBackgroundColorId, newBackgroundColorId, out backgroundColorAnim);
            }
            else
            {
                // Without animation the background is set as a resource, so every value stored in
                // backgroundColorId must be a colour resource id.
                CustomLinearLayout.SetBackgroundResource(newBackgroundColorId);
                textView.SetTextColor(GetColor(newTextColorId));
            }

            // The arrow tint is not animated; it switches at once in both cases.
            arrowImageView.SetColorFilter(GetColor(pressed ? selectedContentColorId : defaultTintColorId));
        }

        public void SetData(string text, bool isBottomSeparatorVisible, int backgroundColorId = defaultBackgroundColorId)
        {
            textView.Text = text;
            separator.SetVisibility(isBottomSeparatorVisible);

            // The background is stored before UpdateUI so that the repaint already uses the new
            // value.
            this.backgroundColorId = backgroundColorId;
            UpdateUI(false);
        }
    }
}
