// Stand-in for Android.Views.InputMethods: the device's soft keyboard (shown or hidden, nothing
// more) and editor actions.
using Android.Runtime;

namespace Android.Views.InputMethods
{
	[Register("android/view/inputmethod/InputMethodManager", DoNotGenerateAcw = true)]
	public class InputMethodManager : Java.Lang.Object
	{
		public bool IsKeyboardShown { get; private set; }

		/// <summary>
		/// Ignores the view and flags and always returns true, unlike Android, which can refuse the
		/// request.
		/// </summary>
		public bool ShowSoftInput(View view, ShowFlags flags) => IsKeyboardShown = true;

		public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
		{
			bool was = IsKeyboardShown;
			IsKeyboardShown = false;
			return was;
		}

		public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => IsKeyboardShown = !IsKeyboardShown;

		public bool IsActive => IsKeyboardShown;
	}

	[Flags]
	public enum ShowFlags
	{
		None = 0,
		Implicit = 1,
		Forced = 2,
	}

	[Flags]
	public enum HideSoftInputFlags
	{
		None = 0,
		ImplicitOnly = 1,
		NotAlways = 2,
	}

	[Flags]
	public enum ImeAction
	{
		Unspecified = 0,
		None = 1,
		Go = 2,
		Search = 3,
		Send = 4,
		Next = 5,
		Done = 6,
		Previous = 7,
		ImeMaskAction = 255,
		ImeFlagNoExtractUi = 268435456,
	}
}
