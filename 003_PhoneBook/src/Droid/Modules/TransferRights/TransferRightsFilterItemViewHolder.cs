/*
 * Displays one reference filter item whose background changes with selection. Both backgrounds are
 * built once in the constructor with the same fill and corner radius, differing only in stroke
 * width and color. OnSelected and OnDeselected just swap which one backs the item view, so
 * selection changes create no new drawables.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.Core.Content;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;

namespace PhoneBook.Droid.Modules.TransferRights
{
    public class TransferRightsFilterItemViewHolder : BaseQuickFilterItemViewHolder<TransferRightsFilterItem, Reference>
    {
        private readonly GradientDrawable selectedDrawable;
        private readonly GradientDrawable unselectedDrawable;

        public TransferRightsFilterItemViewHolder(View itemView,
            Action<TransferRightsFilterItem> clickHandler) : base(itemView, clickHandler)
        {
            // The title color is set once and stays the same in both selection states.
            this.TitleView.SetTextColor(this.GetColor(Resource.Color.text_tertiary));

            var cornerRadius = this.GetDimensionInt(Resource.Dimension.transfer_right_filter_radius);
            // Selected look: the pressed stroke width and color around the shared fill.
            this.selectedDrawable = new GradientDrawable();
            this.selectedDrawable.SetShape(ShapeType.Rectangle);
            this.selectedDrawable.SetColor(this.GetColor(Resource.Color.input_bg).ToArgb());
            this.selectedDrawable.SetCornerRadius(cornerRadius);
            this.selectedDrawable.SetStroke(this.GetDimensionInt(Resource.Dimension.transfer_right_filter_stroke), this.GetColor(Resource.Color.pressed_stroke));
            // Unselected look: the inactive stroke width and the plain stroke color.
            this.unselectedDrawable = new GradientDrawable();
            this.unselectedDrawable.SetShape(ShapeType.Rectangle);
            this.unselectedDrawable.SetColor(this.GetColor(Resource.Color.input_bg).ToArgb());
            this.unselectedDrawable.SetCornerRadius(cornerRadius);
            this.unselectedDrawable.SetStroke(this.GetDimensionInt(Resource.Dimension.transfer_right_filter_stroke_inactive), this.GetColor(Resource.Color.stroke));
        }

        /// <summary>
        /// Tells the base holder which child view shows the item title.
        /// </summary>
        protected override int TitleViewId => Resource.Id.tvName;

        protected override void OnSelected()
        {
            this.ItemView.Background = this.selectedDrawable;
        }

        protected override void OnDeselected()
        {
            this.ItemView.Background = this.unselectedDrawable;
        }
    }
}
