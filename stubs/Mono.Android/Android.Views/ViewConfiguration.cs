// Stand-in for Android.Views.ViewConfiguration: the device's touch distances.
using Android.Content;

namespace Android.Views
{
	public class ViewConfiguration : Java.Lang.Object
	{
		readonly Context context;

		ViewConfiguration(Context context) { this.context = context; }

		public static ViewConfiguration Get(Context context) => new ViewConfiguration(context);

		/// <summary>Android's 8 dp, in pixels of the device.</summary>
		public int ScaledTouchSlop => (int)(8 * context.Resources.DisplayMetrics.Density + 0.5f);
	}
}
