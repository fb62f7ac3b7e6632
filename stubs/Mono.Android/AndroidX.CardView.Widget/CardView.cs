// Stand-in for AndroidX.CardView.Widget.CardView: a frame with a card's settings.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace AndroidX.CardView.Widget
{
	[Register("androidx/cardview/widget/CardView", DoNotGenerateAcw = true)]
	public class CardView : FrameLayout
	{
		public CardView(Context context) : base(context) { }
		public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected CardView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>
		/// Card settings are only stored and SetContentPadding ignores its values; the library's
		/// CardView draws and applies them.
		/// </summary>
		public float Radius { get; set; }
		public float CardElevation { get; set; }
		public float MaxCardElevation { get; set; }
		public bool UseCompatPadding { get; set; }
		public bool PreventCornerOverlap { get; set; }
		public Android.Content.Res.ColorStateList CardBackgroundColor { get; set; }
		public void SetCardBackgroundColor(Android.Graphics.Color color) => CardBackgroundColor = Android.Content.Res.ColorStateList.ValueOf(color);
		public void SetCardBackgroundColor(Android.Content.Res.ColorStateList color) => CardBackgroundColor = color;
		public void SetCardBackgroundColor(int color) => SetCardBackgroundColor(new Android.Graphics.Color(color));
		public void SetContentPadding(int left, int top, int right, int bottom) { }
	}
}
