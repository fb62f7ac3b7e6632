// Stand-in for AndroidX.Core.View: ViewCompat and the window helpers, over the stand-in's views.
using Android.Runtime;
using Android.Views;

namespace AndroidX.Core.View
{
	[Register("androidx/core/view/ViewCompat", DoNotGenerateAcw = true)]
	public static class ViewCompat
	{
		public static string GetTransitionName(Android.Views.View view) => view.TransitionName;
		public static void SetTransitionName(Android.Views.View view, string transitionName) => view.TransitionName = transitionName;
		public static void SetElevation(Android.Views.View view, float elevation) => view.Elevation = elevation;
		public static float GetElevation(Android.Views.View view) => view.Elevation;
		public static bool IsAttachedToWindow(Android.Views.View view) => view.IsAttachedToWindow;
		/// <summary>
		/// Answers whether the view is attached to a window, unlike AndroidX, which answers whether
		/// it has been laid out since it was last attached.
		/// </summary>
		public static bool IsLaidOut(Android.Views.View view) => view.IsAttachedToWindow;
		public static void SetBackgroundTintList(Android.Views.View view, Android.Content.Res.ColorStateList tint) => view.BackgroundTintList = tint;
		public static void SetImportantForAccessibility(Android.Views.View view, int mode) => view.ImportantForAccessibility = (ImportantForAccessibility)mode;
		public static void PostOnAnimation(Android.Views.View view, Action action) => view.Post(action);
		public static int GenerateViewId() => Android.Views.View.GenerateViewId();
	}

	[Register("androidx/core/view/WindowCompat", DoNotGenerateAcw = true)]
	public static class WindowCompat
	{
		public static void SetDecorFitsSystemWindows(Window window, bool decorFitsSystemWindows) => window.SetDecorFitsSystemWindows(decorFitsSystemWindows);
	}
}
