// Stand-in for Google.Android.Material.Snackbar.BaseTransientBottomBar: a bar with the app's
// content view, added to its parent when shown and taken away when dismissed (or when its time is
// up, on the main looper).
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Google.Android.Material.Snackbar
{
	[Register("com/google/android/material/snackbar/ContentViewCallback", DoNotGenerateAcw = true)]
	public interface IContentViewCallback : IJavaObject
	{
		void AnimateContentIn(int p0, int p1);
		void AnimateContentOut(int p0, int p1);
	}

	[Register("com/google/android/material/snackbar/BaseTransientBottomBar", DoNotGenerateAcw = true)]
	public abstract class BaseTransientBottomBar : Java.Lang.Object
	{
		public const int LengthIndefinite = -2;
		public const int LengthShort = -1;
		public const int LengthLong = 0;

		readonly ViewGroup parent;
		int duration = LengthLong;

		protected BaseTransientBottomBar(ViewGroup parent, View content, IContentViewCallback contentViewCallback)
		{
			this.parent = parent;
			Context = parent.Context;
			View = new SnackbarLayout(Context);
			View.LayoutParameters = new global::Android.Widget.FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			View.AddView(content);
		}

		public Context Context { get; }

		public ViewGroup View { get; }

		public bool IsShown => View.Parent != null;

		public int Duration => duration;

		public BaseTransientBottomBar SetDuration(int duration)
		{
			this.duration = duration;
			return this;
		}

		public void Show()
		{
			if (View.Parent == null)
				parent.AddView(View);
			// Any duration other than LengthShort waits 2750 ms here; Material takes a positive
			// duration as milliseconds.
			if (duration != LengthIndefinite)
				View.PostDelayed(Dismiss, duration == LengthShort ? 1500 : 2750);
		}

		public void Dismiss()
		{
			if (View.Parent is ViewGroup p)
				p.RemoveView(View);
		}

		protected int GetDimensionInt(int id) => Context.Resources.GetDimensionPixelSize(id);

		protected float GetDimension(int id) => Context.Resources.GetDimension(id);

		sealed class SnackbarLayout : global::Android.Widget.FrameLayout
		{
			public SnackbarLayout(Context context) : base(context) { }
		}
	}
}
