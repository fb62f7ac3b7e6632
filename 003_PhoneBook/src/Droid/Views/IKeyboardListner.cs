/*
 * Notified whether the soft keyboard is shown.
 */
namespace PhoneBook.Droid.Views;

public interface IKeyboardListner
{
	void OnSoftKeyboardShown(bool isShowing);
}
