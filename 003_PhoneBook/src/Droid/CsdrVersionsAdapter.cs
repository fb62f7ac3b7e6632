/*
 * Quick-filter adapter whose items carry a string filter value. It inflates a
 * CsdrVersionItemViewHolder for each row.
 */
using System.Collections.Generic;
using Android.Views;

namespace PhoneBook.Droid
{
	public class CsdrVersionsAdapter : BaseQuickFilterAdapter<BaseQuickFilterItemT<string>, CsdrVersionItemViewHolder, string>
	{
		protected override CsdrVersionItemViewHolder CreateQuickFilterViewHolder(ViewGroup parent, System.Action<BaseQuickFilterItemT<string>> clickHandler)
		{
			var itemView = 
				LayoutInflater.From(parent.Context).Inflate(Resource.Layout.layout_csdr_version_item, parent, false);
			
			return new CsdrVersionItemViewHolder(itemView, clickHandler);
		}

		/// <summary>
		/// The items are replaced first and the selection is applied afterwards, so the selected
		/// value is matched against the new list.
		/// </summary>
		public void SetData(List<BaseQuickFilterItemT<string>> items, string selectedFilter)
		{
			SetData(items);
			SetSelectedFilter(selectedFilter);
		}
	}
}
