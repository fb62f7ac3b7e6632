// Stand-in for Google.Android.Material.BottomSheet: a dialog whose content sits in a sheet (a frame
// with the Material id design_bottom_sheet inside a coordinator layout), the sheet's behavior
// (state, hideable, callbacks) and the dialog fragment that shows it.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;

namespace Google.Android.Material.BottomSheet
{
	[Register("com/google/android/material/bottomsheet/BottomSheetDialog", DoNotGenerateAcw = true)]
	public class BottomSheetDialog : AndroidX.AppCompat.App.AppCompatDialog
	{
		readonly FrameLayout sheet;

		public BottomSheetDialog(Context context) : this(context, 0) { }

		public BottomSheetDialog(Context context, int theme) : base(context, theme)
		{
			var coordinator = new CoordinatorLayout(context);
			sheet = new FrameLayout(context) { Id = global::Android.Content.Res.ResourceTable.Current.IdOf("id", "design_bottom_sheet") };
			var lp = new CoordinatorLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) { Behavior = new BottomSheetBehavior() };
			coordinator.AddView(sheet, lp);
			base.SetContentView(coordinator);
			Behavior = (BottomSheetBehavior)lp.Behavior;
		}

		public BottomSheetBehavior Behavior { get; }

		public override void SetContentView(View view)
		{
			sheet.RemoveAllViews();
			sheet.AddView(view);
		}

		public override void SetContentView(int layoutResId)
		{
			sheet.RemoveAllViews();
			LayoutInflater.From(Context).Inflate(layoutResId, sheet, true);
		}

		public bool DismissWithAnimation { get; set; }
	}

	[Register("com/google/android/material/bottomsheet/BottomSheetBehavior", DoNotGenerateAcw = true)]
	public class BottomSheetBehavior : CoordinatorLayout.Behavior
	{
		public const int StateDragging = 1;
		public const int StateSettling = 2;
		public const int StateExpanded = 3;
		public const int StateCollapsed = 4;
		public const int StateHidden = 5;
		public const int StateHalfExpanded = 6;
		public const int PeekHeightAuto = -1;

		readonly List<BottomSheetCallback> callbacks = new();
		int state = StateCollapsed;
		View sheet;

		public BottomSheetBehavior() { }

		public static BottomSheetBehavior From(View view)
		{
			var behavior = (view.LayoutParameters as CoordinatorLayout.LayoutParams)?.Behavior as BottomSheetBehavior
				?? throw new Java.Lang.IllegalArgumentException("The view is not associated with BottomSheetBehavior");
			behavior.sheet = view;
			return behavior;
		}

		public int State
		{
			get => state;
			set {
				if (value == state)
					return;
				state = value;
				// The sheet moves to its new place at once: the slide ends at 1 expanded, 0 collapsed.
				foreach (var c in callbacks.ToList()) {
					if (value == StateExpanded || value == StateCollapsed)
						c.OnSlide(sheet, value == StateExpanded ? 1f : 0f);
					c.OnStateChanged(sheet, value);
				}
			}
		}

		public bool Hideable { get; set; }
		public bool SkipCollapsed { get; set; }
		public int PeekHeight { get; set; } = PeekHeightAuto;
		public bool Draggable { get; set; } = true;
		public bool FitToContents { get; set; } = true;

		public void AddBottomSheetCallback(BottomSheetCallback callback) => callbacks.Add(callback);
		public void RemoveBottomSheetCallback(BottomSheetCallback callback) => callbacks.Remove(callback);

		[Register("com/google/android/material/bottomsheet/BottomSheetBehavior$BottomSheetCallback", DoNotGenerateAcw = true)]
		public abstract class BottomSheetCallback : Java.Lang.Object
		{
			public abstract void OnSlide(View bottomSheet, float slideOffset);
			public abstract void OnStateChanged(View bottomSheet, int newState);
		}
	}

	[Register("com/google/android/material/bottomsheet/BottomSheetDialogFragment", DoNotGenerateAcw = true)]
	public class BottomSheetDialogFragment : AndroidX.AppCompat.App.AppCompatDialogFragment
	{
		public BottomSheetDialogFragment() { }
		protected BottomSheetDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public override Dialog OnCreateDialog(Bundle savedInstanceState) => new BottomSheetDialog(RequireContext(), Theme);
	}
}

namespace AndroidX.AppCompat.App
{
	[Register("androidx/appcompat/app/AppCompatDialog", DoNotGenerateAcw = true)]
	public class AppCompatDialog : Dialog
	{
		public AppCompatDialog(Context context) : base(context) { }
		public AppCompatDialog(Context context, int theme) : base(context, theme) { }
	}

	[Register("androidx/appcompat/app/AppCompatDialogFragment", DoNotGenerateAcw = true)]
	public class AppCompatDialogFragment : AndroidX.Fragment.App.DialogFragment
	{
		public AppCompatDialogFragment() { }
		protected AppCompatDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public override Dialog OnCreateDialog(Bundle savedInstanceState) => new AppCompatDialog(RequireContext(), Theme);

		public override void SetupDialog(Dialog dialog, int style)
		{
		}
	}
}
