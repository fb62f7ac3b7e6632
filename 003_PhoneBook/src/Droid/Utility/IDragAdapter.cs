/*
 * Drag support: move items, allow drag per position, interaction end.
 */
namespace PhoneBook.Droid.Utility;

public interface IDragAdapter
{
	bool OnItemMove(int fromPosition, int toPosition);
	bool IsDragEnabled(int position);
	void OnInteractionEnded();
}
