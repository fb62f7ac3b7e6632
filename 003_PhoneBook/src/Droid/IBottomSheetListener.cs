/*
 * Bottom sheet callbacks for sliding, with a float, and state changes, with an int.
 */
using Android.Views;

namespace PhoneBook.Droid;

public interface IBottomSheetListener
{
	void OnBottomSheetSlide(View bottomSheet, float newState);
	void OnBottomSheetStateChanged(View bottomSheet, int newState);
}
