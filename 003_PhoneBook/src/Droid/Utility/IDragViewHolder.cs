/*
 * View holder hooks for when drag selection starts and clears.
 */
namespace PhoneBook.Droid.Utility;

public interface IDragViewHolder
{
	void OnItemSelected();
	void OnItemClear();
}
