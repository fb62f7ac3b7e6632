// Stand-in for AndroidX.Fragment.App.DialogFragment: a fragment shown in a dialog of its own. Show
// adds it; the dialog is shown when the fragment starts and dismissed when its view goes; closing
// the dialog removes the fragment.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
	[Register("androidx/fragment/app/DialogFragment", DoNotGenerateAcw = true)]
	public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
	{
		bool cancelable = true;
		bool dismissed = true;
		bool viewDestroyed;

		public DialogFragment()
		{
		}

		protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public Dialog Dialog { get; private set; }

		public bool ShowsDialog { get; set; } = true;

		public virtual int Theme { get; private set; }

		public int Style { get; private set; }

		public bool Cancelable
		{
			get => cancelable;
			set {
				cancelable = value;
				Dialog?.SetCancelable(value);
			}
		}

		public void SetStyle(int style, int theme)
		{
			Style = style;
			// Only the theme is set, whereas AndroidX first picks a panel theme for StyleNoFrame
			// and StyleNoInput, which a nonzero theme then replaces.
			if (theme != 0)
				Theme = theme;
		}

		public Dialog RequireDialog() => Dialog ?? throw new Java.Lang.IllegalStateException($"DialogFragment {this} does not have a Dialog.");

		public virtual void Show(FragmentManager manager, string tag)
		{
			dismissed = false;
			manager.BeginTransaction().Add(this, tag).Commit();
		}

		public virtual int Show(FragmentTransaction transaction, string tag)
		{
			dismissed = false;
			return transaction.Add(this, tag).Commit();
		}

		public virtual void ShowNow(FragmentManager manager, string tag)
		{
			dismissed = false;
			manager.BeginTransaction().Add(this, tag).CommitNow();
		}

		public virtual void Dismiss() => DismissInternal(false);

		public virtual void DismissAllowingStateLoss() => DismissInternal(true);

		public virtual void DismissNow() => DismissInternal(false, true);

		void DismissInternal(bool allowStateLoss, bool now = false)
		{
			if (dismissed)
				return;
			dismissed = true;
			if (Dialog != null) {
				Dialog.SetOnDismissListener(null);
				Dialog.Dismiss();
			}
			if (FragmentManager != null) {
				var transaction = FragmentManager.BeginTransaction().Remove(this);
				if (now)
					transaction.CommitNow();
				else
					transaction.Commit();
			}
		}

		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(RequireContext(), Theme);

		/// <summary>
		/// Empty, so the style changes nothing, whereas AndroidX requests a window with no title
		/// for StyleNoTitle, StyleNoFrame and StyleNoInput, and makes a StyleNoInput window take
		/// neither focus nor touches.
		/// </summary>
		public virtual void SetupDialog(Dialog dialog, int style)
		{
		}

		public virtual void OnCancel(IDialogInterface dialog)
		{
		}

		public virtual void OnDismiss(IDialogInterface dialog)
		{
			if (!viewDestroyed)
				DismissInternal(true);
		}

		internal override void PerformCreateView(Android.Views.ViewGroup container)
		{
			viewDestroyed = false;
			if (ShowsDialog) {
				Dialog = OnCreateDialog(null);
				SetupDialog(Dialog, Style);
				Dialog.OwnerActivity = Activity;
				Dialog.SetCancelable(cancelable);
				Dialog.SetOnCancelListener(this);
				Dialog.SetOnDismissListener(this);
			}
			base.PerformCreateView(null);
			if (Dialog != null && View != null)
				Dialog.SetContentView(View);
		}

		internal override void PerformStart()
		{
			base.PerformStart();
			if (Dialog != null) {
				viewDestroyed = false;
				Dialog.Show();
			}
		}

		internal override void PerformStop()
		{
			base.PerformStop();
			Dialog?.Hide();
		}

		internal override void PerformDestroyView()
		{
			base.PerformDestroyView();
			if (Dialog != null) {
				viewDestroyed = true;
				Dialog.SetOnDismissListener(null);
				Dialog.Dismiss();
				if (!dismissed)
					OnDismiss(Dialog);
				Dialog = null;
			}
		}

		public const int StyleNormal = 0;
		public const int StyleNoTitle = 1;
		public const int StyleNoFrame = 2;
		public const int StyleNoInput = 3;
	}

	public enum DialogFragmentStyle
	{
		Normal = 0,
		NoTitle = 1,
		NoFrame = 2,
		NoInput = 3,
	}
}
