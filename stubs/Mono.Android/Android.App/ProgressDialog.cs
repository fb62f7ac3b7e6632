// Stand-in for Android.App.ProgressDialog: an alert dialog with a spinning progress bar.
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Android.App
{
	[Register("android/app/ProgressDialog", DoNotGenerateAcw = true)]
	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog(Context context) : base(context)
		{
			SetView(new ProgressBar(context) { Indeterminate = true });
		}

		/// <summary>
		/// The one button, as Android's deprecated form sets it: the positive one.
		/// </summary>
		public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Positive, text, handler);
	}
}
