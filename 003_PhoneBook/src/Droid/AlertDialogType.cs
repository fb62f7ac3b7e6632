/*
 * Alert dialog layouts, SimpleMessage at zero through ThreeButtons at six.
 */
namespace PhoneBook.Droid;

public enum AlertDialogType
{
	SimpleMessage,
	YesNo,
	MultiplyItems,
	MultiplyItemsCancel,
	RadioButtons,
	ViewMessage,
	ThreeButtons
}
