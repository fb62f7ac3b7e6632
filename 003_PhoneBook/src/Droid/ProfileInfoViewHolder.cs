/*
 * Holds the icon, title, content and separator views of one profile info row, which the adapter
 * fills, and reports clicks on the whole row by position.
 */
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using System;

namespace PhoneBook.Droid
{
	public class ProfileInfoViewHolder : RecyclerView.ViewHolder
	{
		public View View { get; private set; }

		public ImageView ImageView { get; private set; }

		public TextView TitleTv { get; private set; }

		public TextView ContentTv { get; private set; }

		public View SeparatorView { get; private set; }

		public ProfileInfoViewHolder(View itemView, Action<int> viewClick) : base(itemView)
		{
			View = itemView;
			// LayoutPosition is read at click time, so a row that has moved reports its current
			// position; a null callback is ignored.
			View.Click += (object sender, EventArgs e) => viewClick?.Invoke(LayoutPosition);

			ImageView = itemView.FindViewById<ImageView>(Resource.Id.item_icon);
			TitleTv = itemView.FindViewById<TextView>(Resource.Id.item_name);
			ContentTv = itemView.FindViewById<TextView>(Resource.Id.item_content);
			SeparatorView = itemView.FindViewById<View>(Resource.Id.item_separatorView);
		}
	}
}
