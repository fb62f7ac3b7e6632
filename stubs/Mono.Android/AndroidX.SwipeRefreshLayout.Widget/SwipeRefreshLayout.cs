// Stand-in for AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout: a pull to refresh layout;
// Refreshing is its state, the Refresh event is what a pull raises.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.SwipeRefreshLayout.Widget
{
	[Register("androidx/swiperefreshlayout/widget/SwipeRefreshLayout", DoNotGenerateAcw = true)]
	public class SwipeRefreshLayout : ViewGroup
	{
		public SwipeRefreshLayout(Context context) : base(context) { }
		public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected SwipeRefreshLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler Refresh;

		public bool Refreshing { get; set; }

		/// <summary>A person's pull: the layout shows it is refreshing and tells the app.</summary>
		public void Pull()
		{
			Refreshing = true;
			Refresh?.Invoke(this, EventArgs.Empty);
		}

		public void SetColorSchemeResources(params int[] colorResIds) { }
		public void SetColorSchemeColors(params int[] colors) { }
		public void SetProgressBackgroundColorSchemeResource(int colorRes) { }
		public void SetProgressViewOffset(bool scale, int start, int end) { }
		public void SetDistanceToTriggerSync(int distance) { }
	}
}
