/*
 * Shows the soft keyboard for an EditText after giving it focus, or hides it for a window token,
 * through the InputMethodManager system service.
 */
using Android.Content;
using Android.OS;
using Android.Views.InputMethods;
using Android.Widget;

namespace PhoneBook.Droid.Utility
{
    public static class KeyboardHelper
    {
        public static void ShowKeyboard(this EditText editText)
        {
            ShowKeyboard(editText.Context, editText);
        }

        public static void ShowKeyboard(Context context, EditText editText)
        {
            // The field is focused first because the input method is shown for the view that has
            // focus.
            editText.RequestFocus();
            var inputMethodManager = context.GetSystemService("input_method") as InputMethodManager;
            inputMethodManager.ShowSoftInput(editText, ShowFlags.Implicit);
        }

        public static void HideKeyboard(Context context, IBinder windowToken)
        {
            var inputMethodManager = context.GetSystemService("input_method") as InputMethodManager;
            inputMethodManager.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);
        }
    }
}
