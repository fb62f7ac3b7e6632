// Stand-in for Android.Views.ViewConfiguration: the touch distances of the stand-in screen.
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
	[Register("android/view/ViewConfiguration", DoNotGenerateAcw = true)]
	public class ViewConfiguration : Java.Lang.Object
	{
		const int TouchSlopDp = 8;

		readonly float density;

		ViewConfiguration(float density)
		{
			this.density = density;
		}

		public static ViewConfiguration Get(Context context) => new ViewConfiguration(context.Resources.DisplayMetrics.Density);

		/// <summary>
		/// How far a touch moves before it is a scroll, in pixels.
		/// </summary>
		public int ScaledTouchSlop => (int)(TouchSlopDp * density + 0.5f);
	}
}
