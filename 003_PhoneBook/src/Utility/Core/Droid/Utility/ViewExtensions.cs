using Android.Views;

namespace Utility.Core.Droid.Utility
{
	/// <summary>
	/// Shorthands for measuring, placing and showing views. A width or height of int.MaxValue means
	/// "no limit"; sizes are upper limits unless exact is asked for.
	/// </summary>
	public static class ViewExtensions
	{
		public static bool IsVisible(this View view)
		{
			return view.Visibility == ViewStates.Visible;
		}

		/// <summary>
		/// Visible when true, gone (taking no space) when false.
		/// </summary>
		public static void SetVisibility(this View view, bool visible)
		{
			view.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
		}

		public static void Measure(this View view)
		{
			view.Measure(int.MaxValue, int.MaxValue, false, false);
		}

		public static void Measure(this View view, int width)
		{
			view.Measure(width, int.MaxValue, false, false);
		}

		public static void Measure(this View view, int width, int height)
		{
			view.Measure(width, height, false, false);
		}

		/// <summary>
		/// Measures the view within width and height (int.MaxValue: unbounded), exactly in the
		/// dimensions asked. needsRemeasuring makes the view measure again even with the same specs;
		/// allowOversizing gives it exactly width and height even beyond its parent.
		/// </summary>
		public static void Measure(this View view, int width, int height, bool exactWidth = false, bool exactHeight = false, bool needsRemeasuring = false, bool allowOversizing = false)
		{
			if (needsRemeasuring)
				view.ForceLayout();
			if (allowOversizing)
				exactWidth = exactHeight = true;
			view.Measure(Spec(width, exactWidth), Spec(height, exactHeight));
		}

		static int Spec(int size, bool exact)
		{
			if (size == int.MaxValue)
				return View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
			return View.MeasureSpec.MakeMeasureSpec(size, exact ? MeasureSpecMode.Exactly : MeasureSpecMode.AtMost);
		}

		/// <summary>
		/// Places the view with its top left corner at (x, y) in its measured size.
		/// </summary>
		public static void Layout(this View view, int x, int y)
		{
			view.Layout(x, y, x + view.MeasuredWidth, y + view.MeasuredHeight);
		}

		public static void SetPadding(this View view, int padding)
		{
			view.SetPadding(padding, padding, padding, padding);
		}
	}
}
