/*
 * Told when dragging of a view holder should start.
 */
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid.Utility;

public interface IDragStartListener
{
	void OnStartDrag(RecyclerView.ViewHolder viewHolder);
}
