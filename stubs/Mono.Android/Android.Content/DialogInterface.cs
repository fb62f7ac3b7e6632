// Stand-in for Android.Content.IDialogInterface and its listeners and event arguments.
using Android.Runtime;

namespace Android.Content
{
	[Register("android/content/DialogInterface", DoNotGenerateAcw = true)]
	public interface IDialogInterface : IJavaObject
	{
		void Cancel();
		void Dismiss();
	}

	public interface IDialogInterfaceOnClickListener : IJavaObject
	{
		void OnClick(IDialogInterface dialog, int which);
	}

	public interface IDialogInterfaceOnDismissListener : IJavaObject
	{
		void OnDismiss(IDialogInterface dialog);
	}

	public interface IDialogInterfaceOnCancelListener : IJavaObject
	{
		void OnCancel(IDialogInterface dialog);
	}

	public interface IDialogInterfaceOnShowListener : IJavaObject
	{
		void OnShow(IDialogInterface dialog);
	}

	public interface IDialogInterfaceOnKeyListener : IJavaObject
	{
		bool OnKey(IDialogInterface dialog, Android.Views.Keycode keyCode, Android.Views.KeyEvent e);
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which)
		{
			Which = which;
		}

		public int Which { get; }
	}

	/// <summary>
	/// These are int constants here, where Xamarin.Android has an enum, and the values match
	/// Android's BUTTON_POSITIVE, BUTTON_NEGATIVE and BUTTON_NEUTRAL.
	/// </summary>
	public static class DialogButtonType
	{
		public const int Positive = -1;
		public const int Negative = -2;
		public const int Neutral = -3;
	}
}
