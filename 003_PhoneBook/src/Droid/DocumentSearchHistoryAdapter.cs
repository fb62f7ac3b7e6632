/*
 * Lays rows out as an optional tip at position 0, one row per history entry in the order given,
 * then a clear row that exists only when there are entries. Every row is the same horizontal
 * layout with a text; entry rows add a remove button, and taps become events carrying the entry,
 * leaving removal and clearing to the listener.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
	/// <summary>
	/// The list of earlier document searches: the search tip on top, then the queries, newest
	/// first, each with a button that removes it, and at the end a row that clears them all.
	/// </summary>
	public class DocumentSearchHistoryAdapter : RecyclerView.Adapter
	{
		private const int TipViewType = 0;
		private const int ItemViewType = 1;
		private const int ClearViewType = 2;

		private List<SearchHistory> items = new List<SearchHistory>();
		private string tipText;

		public event EventHandler<SearchHistory> ItemClicked;
		public event EventHandler<SearchHistory> NeedToRemoveItem;
		public event EventHandler NeedToClearHistory;

		public void SetData(List<SearchHistory> history)
		{
			items = history ?? new List<SearchHistory>();
			NotifyDataSetChanged();
		}

		public void SetTipText(string text)
		{
			tipText = text;
			NotifyDataSetChanged();
		}

		private bool HasTip => !string.IsNullOrEmpty(tipText);

		private int ItemsStart => HasTip ? 1 : 0;

		/// <summary>
		/// Tip set and 3 entries: 1 + 3 + 1 = 5 rows; no entries: only the tip, or no rows at all.
		/// </summary>
		public override int ItemCount => ItemsStart + items.Count + (items.Count > 0 ? 1 : 0);

		public override int GetItemViewType(int position)
		{
			if (HasTip && position == 0)
				return TipViewType;
			// Position 4 of those 5 is past the entries (4 - 1 = 3), so it is the clear row.
			return position - ItemsStart < items.Count ? ItemViewType : ClearViewType;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var row = new LinearLayout(parent.Context) { Orientation = Orientation.Horizontal };
			var text = new TextView(parent.Context);
			row.AddView(text, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1));
			var holder = new Holder(row, text);
			if (viewType == ItemViewType)
			{
				var remove = new ImageButton(parent.Context);
				remove.SetImageResource(Resource.Drawable.ic_close);
				remove.Click += (s, e) =>
				{
					// The position is checked at tap time, as a holder being removed has none; the
					// entry index is it minus the tip offset.
					if (holder.AbsoluteAdapterPosition != RecyclerView.NoPosition)
						NeedToRemoveItem?.Invoke(this, items[holder.AbsoluteAdapterPosition - ItemsStart]);
				};
				row.AddView(remove);
				row.Click += (s, e) =>
				{
					if (holder.AbsoluteAdapterPosition != RecyclerView.NoPosition)
						ItemClicked?.Invoke(this, items[holder.AbsoluteAdapterPosition - ItemsStart]);
				};
			}
			else if (viewType == ClearViewType)
			{
				// The clear row only raises the event; the shown list changes when SetData is
				// called again.
				row.Click += (s, e) => NeedToClearHistory?.Invoke(this, EventArgs.Empty);
			}
			return holder;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var text = ((Holder)holder).Text;
			switch (GetItemViewType(position))
			{
				case TipViewType:
					text.Text = tipText;
					break;
				case ItemViewType:
					text.Text = items[position - ItemsStart].Text;
					break;
				default:
					text.Text = "Очистить историю";
					break;
			}
		}

		private class Holder : RecyclerView.ViewHolder
		{
			public Holder(View itemView, TextView text) : base(itemView)
			{
				Text = text;
			}

			public TextView Text { get; }
		}
	}
}
