/*
 * Keeps the selected index in the adapter itself: a tap stores the row's position and redraws
 * every row, and each bind marks only the row whose position matches, so the caller reads the
 * choice back through GetSelectedPosition.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid
{
	/// <summary>
	/// The values of a spinner setting, one row each; tapping a row makes it the selected one.
	/// </summary>
	public class SelectSettingValueAdapter : RecyclerView.Adapter
	{
		private readonly List<string> values;
		private int selectedPosition;

		public SelectSettingValueAdapter(List<string> values, int selectedPosition)
		{
			this.values = values;
			this.selectedPosition = selectedPosition;
		}

		public override int ItemCount => values.Count;

		public int GetSelectedPosition() => selectedPosition;

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var holder = new SettingsTitledItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_setting, parent, false));
			holder.ItemView.Click += (s, e) =>
			{
				// The position is read at tap time because a recycled holder shows other rows
				// later; redrawing all rows clears the mark from the old one.
				selectedPosition = holder.AbsoluteAdapterPosition;
				NotifyDataSetChanged();
			};
			return holder;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			((SettingsTitledItemViewHolder)holder).SetData(new RadioSettingItem(values[position], position == selectedPosition));
		}
	}
}
