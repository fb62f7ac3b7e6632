/*
 * Fragment hooks for building, closing and handling a context menu.
 */
using Android.Views;

namespace PhoneBook.Droid;

public interface IContextMenuFragment
{
	void CreateContextMenu(IContextMenu menu, View v);

	void ContextMenuClosed();

	void ContextItemSelected(IMenuItem item);
}
