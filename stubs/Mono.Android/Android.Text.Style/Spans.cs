// Stand-in for Android.Text.Style's spans: each keeps what it was given; none is drawn.
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace Android.Text.Style
{
	[Register("android/text/style/CharacterStyle", DoNotGenerateAcw = true)]
	public abstract class CharacterStyle : Java.Lang.Object
	{
		/// <summary>
		/// Empty, and no span below overrides it, so nothing changes the paint; on Android, spans
		/// such as ForegroundColorSpan and UnderlineSpan set the paint's color or underline here.
		/// </summary>
		public virtual void UpdateDrawState(TextPaint tp)
		{
		}
	}

	[Register("android/text/style/MetricAffectingSpan", DoNotGenerateAcw = true)]
	public abstract class MetricAffectingSpan : CharacterStyle
	{
		public virtual void UpdateMeasureState(TextPaint textPaint)
		{
		}
	}

	[Register("android/text/style/ForegroundColorSpan", DoNotGenerateAcw = true)]
	public class ForegroundColorSpan : CharacterStyle
	{
		public ForegroundColorSpan(int color) { ForegroundColor = color; }
		public ForegroundColorSpan(Color color) { ForegroundColor = color; }
		public int ForegroundColor { get; }
	}

	[Register("android/text/style/BackgroundColorSpan", DoNotGenerateAcw = true)]
	public class BackgroundColorSpan : CharacterStyle
	{
		public BackgroundColorSpan(int color) { BackgroundColor = color; }
		public BackgroundColorSpan(Color color) { BackgroundColor = color; }
		public int BackgroundColor { get; }
	}

	[Register("android/text/style/AbsoluteSizeSpan", DoNotGenerateAcw = true)]
	public class AbsoluteSizeSpan : MetricAffectingSpan
	{
		public AbsoluteSizeSpan(int size) : this(size, false) { }
		public AbsoluteSizeSpan(int size, bool dip) { Size = size; Dip = dip; }
		public int Size { get; }
		public bool Dip { get; }
	}

	[Register("android/text/style/RelativeSizeSpan", DoNotGenerateAcw = true)]
	public class RelativeSizeSpan : MetricAffectingSpan
	{
		public RelativeSizeSpan(float proportion) { SizeChange = proportion; }
		public float SizeChange { get; }
	}

	[Register("android/text/style/StyleSpan", DoNotGenerateAcw = true)]
	public class StyleSpan : MetricAffectingSpan
	{
		public StyleSpan(TypefaceStyle style) { Style = style; }
		public TypefaceStyle Style { get; }
	}

	[Register("android/text/style/TypefaceSpan", DoNotGenerateAcw = true)]
	public class TypefaceSpan : MetricAffectingSpan
	{
		public TypefaceSpan(string family) { Family = family; }
		public string Family { get; }
	}

	[Register("android/text/style/UnderlineSpan", DoNotGenerateAcw = true)]
	public class UnderlineSpan : CharacterStyle
	{
	}

	[Register("android/text/style/StrikethroughSpan", DoNotGenerateAcw = true)]
	public class StrikethroughSpan : CharacterStyle
	{
	}

	[Register("android/text/style/ClickableSpan", DoNotGenerateAcw = true)]
	public abstract class ClickableSpan : CharacterStyle
	{
		public abstract void OnClick(View widget);
	}

	[Register("android/text/style/URLSpan", DoNotGenerateAcw = true)]
	public class URLSpan : ClickableSpan
	{
		public URLSpan(string url) { URL = url; }
		public string URL { get; }
		/// <summary>
		/// Does nothing in this stub; Android's URLSpan starts a view intent for the URL.
		/// </summary>
		public override void OnClick(View widget) { }
	}

	[Register("android/text/style/ImageSpan", DoNotGenerateAcw = true)]
	public class ImageSpan : Java.Lang.Object
	{
		public ImageSpan(Android.Graphics.Drawables.Drawable drawable) : this(drawable, 0) { }
		public ImageSpan(Android.Graphics.Drawables.Drawable drawable, int verticalAlignment) { Drawable = drawable; VerticalAlignment = verticalAlignment; }
		public ImageSpan(Android.Content.Context context, int resourceId) : this(context.GetDrawable(resourceId)) { }
		public Android.Graphics.Drawables.Drawable Drawable { get; }
		public int VerticalAlignment { get; }
		public const int AlignBottom = 0;
		public const int AlignBaseline = 1;
		public const int AlignCenter = 2;

		/// <summary>
		/// Always 0 here; Android measures the drawable's bounds.
		/// </summary>
		public virtual int GetSize(Paint paint, Java.Lang.ICharSequence text, int start, int end, Paint.FontMetricsInt fm) => 0;

		/// <summary>
		/// Draws nothing; Android draws the drawable into the canvas.
		/// </summary>
		public virtual void Draw(Canvas canvas, Java.Lang.ICharSequence text, int start, int end, float x, int top, int y, int bottom, Paint paint)
		{
		}
	}

	[Register("android/text/style/AlignmentSpan$Standard", DoNotGenerateAcw = true)]
	public class AlignmentSpanStandard : Java.Lang.Object
	{
		public AlignmentSpanStandard(Layout.Alignment align) { Alignment = align; }
		public Layout.Alignment Alignment { get; }
	}

	[Register("android/text/style/LeadingMarginSpan$Standard", DoNotGenerateAcw = true)]
	public class LeadingMarginSpanStandard : Java.Lang.Object
	{
		public LeadingMarginSpanStandard(int every) : this(every, every) { }
		public LeadingMarginSpanStandard(int first, int rest) { First = first; Rest = rest; }
		public int First { get; }
		public int Rest { get; }
	}
}
