// Stand-in for Android.Widget.ScrollView, HorizontalScrollView and Space.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	[Register("android/widget/ScrollView", DoNotGenerateAcw = true)]
	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public bool FillViewport { get; set; }
		public bool SmoothScrollingEnabled { get; set; } = true;
		/// <summary>
		/// Jumps at once through ScrollTo; Android animates the smooth scroll.
		/// </summary>
		public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
		public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);
		/// <summary>
		/// Scrolls nothing and always gives true, unlike Android, which scrolls to the top or
		/// bottom edge.
		/// </summary>
		public bool FullScroll(FocusSearchDirection direction) => true;
	}

	[Register("android/widget/HorizontalScrollView", DoNotGenerateAcw = true)]
	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context) : base(context) { }
		public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected HorizontalScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public bool FillViewport { get; set; }
		public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
		public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);
		public bool FullScroll(FocusSearchDirection direction) => true;
	}

	[Register("android/widget/Space", DoNotGenerateAcw = true)]
	public sealed class Space : View
	{
		public Space(Context context) : base(context) { }
		public Space(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}
