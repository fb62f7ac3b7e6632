// Stand-in for Android.Widget.ImageView and ImageButton: keep the image they are given (resource,
// drawable or bitmap) and its scale type; wrap_content measures the image's own size.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	[Register("android/widget/ImageView", DoNotGenerateAcw = true)]
	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			int src = LayoutInflater.ReadReference(attrs, "src");
			if (src != 0)
				SetImageResource(src);
		}
		protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>The resource id of the image, or 0 when it was not given as a resource.</summary>
		public int ImageResource { get; private set; }

		public Drawable Drawable { get; private set; }

		public virtual void SetImageResource(int resId)
		{
			ImageResource = resId;
			Drawable = resId == 0 ? null : Context.GetDrawable(resId);
			RequestLayout();
		}

		public virtual void SetImageDrawable(Drawable drawable)
		{
			ImageResource = 0;
			Drawable = drawable;
			RequestLayout();
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
			SetMeasuredDimension(ResolveSize(Math.Max(Math.Max(0, Drawable?.IntrinsicWidth ?? 0) + PaddingLeft + PaddingRight, SuggestedMinimumWidth), widthMeasureSpec),
				ResolveSize(Math.Max(Math.Max(0, Drawable?.IntrinsicHeight ?? 0) + PaddingTop + PaddingBottom, SuggestedMinimumHeight), heightMeasureSpec));

		/// <summary>As Android does, a null bitmap too gives a drawable (one with no bitmap, of no size).</summary>
		public virtual void SetImageBitmap(Bitmap bm) => SetImageDrawable(new BitmapDrawable(Context.Resources, bm));

		/// <summary>
		/// The URI is ignored and the image is cleared in this stub, unlike Android, which loads
		/// the image from it.
		/// </summary>
		public void SetImageURI(Android.Net.Uri uri) => SetImageDrawable(null);

		public virtual ScaleType GetScaleType() => scaleType;
		ScaleType scaleType = ScaleType.FitCenter;
		/// <summary>
		/// A null scale type is kept here, unlike Android, which throws NullPointerException.
		/// </summary>
		public virtual void SetScaleType(ScaleType scaleType) => this.scaleType = scaleType;

		public void SetColorFilter(Color color) => ColorFilter = new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop);
		public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
		public void SetColorFilter(ColorFilter cf) => ColorFilter = cf;
		public void ClearColorFilter() => ColorFilter = null;
		public ColorFilter ColorFilter { get; private set; }
		public Android.Content.Res.ColorStateList ImageTintList { get; set; }
		public bool AdjustViewBounds { get; set; }
		public void SetAdjustViewBounds(bool adjustViewBounds) => AdjustViewBounds = adjustViewBounds;
		public Matrix ImageMatrix { get; set; } = new Matrix();
		public int ImageAlpha { get; set; } = 255;
		/// <summary>
		/// Both limits are ignored in this stub, unlike Android, which caps the measured size with
		/// them when AdjustViewBounds is on.
		/// </summary>
		public void SetMaxHeight(int maxHeight) { }
		public void SetMaxWidth(int maxWidth) { }

		[Register("android/widget/ImageView$ScaleType", DoNotGenerateAcw = true)]
		public sealed class ScaleType : Java.Lang.Object
		{
			ScaleType(string name) { Name = name; }
			public string Name { get; }
			public override string ToString() => Name;
			public static readonly ScaleType Matrix = new ScaleType("MATRIX");
			public static readonly ScaleType FitXy = new ScaleType("FIT_XY");
			public static readonly ScaleType FitStart = new ScaleType("FIT_START");
			public static readonly ScaleType FitCenter = new ScaleType("FIT_CENTER");
			public static readonly ScaleType FitEnd = new ScaleType("FIT_END");
			public static readonly ScaleType Center = new ScaleType("CENTER");
			public static readonly ScaleType CenterCrop = new ScaleType("CENTER_CROP");
			public static readonly ScaleType CenterInside = new ScaleType("CENTER_INSIDE");
		}
	}

	[Register("android/widget/ImageButton", DoNotGenerateAcw = true)]
	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { Clickable = true; Focusable = true; }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; Focusable = true; }
		public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; Focusable = true; }
		protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}
}
