// Stand-in for AndroidX.Core.Widget: NestedScrollView and TextViewCompat.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Core.Widget
{
	[Register("androidx/core/widget/NestedScrollView", DoNotGenerateAcw = true)]
	public class NestedScrollView : FrameLayout
	{
		public NestedScrollView(Context context) : base(context) { }
		public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public NestedScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected NestedScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public bool FillViewport { get; set; }
		public bool SmoothScrollingEnabled { get; set; } = true;
		/// <summary>
		/// Jumps straight to the position, where AndroidX animates the scroll.
		/// </summary>
		public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
		public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);
		public bool FullScroll(FocusSearchDirection direction) => true;
		/// <summary>
		/// Drops the listener, so it is not called, unlike AndroidX, which calls it whenever the
		/// scroll position changes.
		/// </summary>
		public void SetOnScrollChangeListener(IOnScrollChangeListener listener) { }

		public interface IOnScrollChangeListener : IJavaObject
		{
			void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
		}
	}

	[Register("androidx/core/widget/TextViewCompat", DoNotGenerateAcw = true)]
	public static class TextViewCompat
	{
		public static void SetTextAppearance(TextView textView, int resId) => textView.SetTextAppearance(resId);
		public static void SetAutoSizeTextTypeWithDefaults(TextView textView, int autoSizeTextType) { }
		public static void SetCompoundDrawableTintList(TextView textView, Android.Content.Res.ColorStateList tint) { }
	}

	[Register("androidx/core/widget/ImageViewCompat", DoNotGenerateAcw = true)]
	public static class ImageViewCompat
	{
		public static void SetImageTintList(ImageView view, Android.Content.Res.ColorStateList tintList) => view.ImageTintList = tintList;
	}
}
