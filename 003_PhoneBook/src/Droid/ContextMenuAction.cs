/*
 * Context menu item ids; Copy is fixed at 100.
 */
namespace PhoneBook.Droid;

public enum ContextMenuAction
{
	Copy = 100
}
