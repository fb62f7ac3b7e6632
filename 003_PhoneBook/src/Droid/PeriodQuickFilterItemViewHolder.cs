/*
 * Period cell that marks selection by colour and background: selected cells get a blue title and a
 * rounded stroked background, deselected ones a dimmer title and a shadowed shape.
 */
using Android.Views;
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    public class PeriodQuickFilterItemViewHolder : BaseQuickFilterItemViewHolder<PeriodQuickFilterItem, UserStatPeriod>
    {
        public PeriodQuickFilterItemViewHolder(View itemView, System.Action<PeriodQuickFilterItem> clickHandler)
            : base(itemView, clickHandler)
        {
        }

        /// <summary>
        /// Read by the base constructor to find the title TextView in the inflated cell.
        /// </summary>
        protected override int TitleViewId => Resource.Id.title;

        protected override void OnSelected()
        {
            TitleView.SetTextColor(GetColor(Resource.Color.diri_blue, null));
            ItemView.SetBackgroundResource(Resource.Drawable.cell_shape_ffffff_735AFF_stroke_corners_20px);
        }

        protected override void OnDeselected()
        {
            TitleView.SetTextColor(GetColor(Resource.Color.diri_black_62, null));
            ItemView.SetBackgroundResource(Resource.Drawable.cell_shape_solid_ffffff_d9d9d9_alpha50_stroke_corners_4px_with_shadow);
        }
    }
}
