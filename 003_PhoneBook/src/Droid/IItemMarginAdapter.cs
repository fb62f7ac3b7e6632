/*
 * Adapter giving per-item margins as a Rect for each view holder.
 */
using Android.Graphics;
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid;

public interface IItemMarginAdapter
{
	Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder);
}
