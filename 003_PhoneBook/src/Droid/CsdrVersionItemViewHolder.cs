/*
 * Row for one CSDR version chip in a quick-filter list. It implements the base's selection hooks
 * by swapping the title colour, the background drawable and the elevation between a selected look
 * and a plain look.
 */
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
	public class CsdrVersionItemViewHolder : BaseQuickFilterItemViewHolder<BaseQuickFilterItemT<string>, string>
	{
		public CsdrVersionItemViewHolder(View itemView, System.Action<BaseQuickFilterItemT<string>> clickHandler) : base(itemView, clickHandler)
		{
		}

		protected override int TitleViewId => Resource.Id.csdr_version_text_view;

		/// <summary>
		/// Each hook sets all three properties, so a recycled row never keeps part of its previous
		/// state.
		/// </summary>
		protected override void OnSelected()
		{
			TitleView.SetTextColor(GetColor(Resource.Color.csdr_version_text_color));
			ItemView.SetBackgroundResource(Resource.Drawable.csdr_version_selected_bg);
			ItemView.Elevation = Context.Resources.GetDimension(Resource.Dimension.csdr_version_selected_elevation);
		}

		protected override void OnDeselected()
		{
			TitleView.SetTextColor(GetColor(Resource.Color.black_color));
			ItemView.SetBackgroundResource(Resource.Drawable.csdr_version_bg);
			ItemView.Elevation = Context.Resources.GetDimension(Resource.Dimension.csdr_version_elevation);
		}
	}
}
