// Stand-in for Android.Graphics.Paint: drawing settings; text measured plainly (each character as
// wide as half the text size).
using Android.Runtime;

namespace Android.Graphics
{
	[Register("android/graphics/Paint", DoNotGenerateAcw = true)]
	public class Paint : Java.Lang.Object
	{
		public Paint() { }
		public Paint(PaintFlags flags) { Flags = flags; }
		/// <summary>
		/// Only these five settings are copied; Android's copy constructor copies every setting,
		/// including style, alignment, alpha and filters.
		/// </summary>
		public Paint(Paint other)
		{
			Color = other.Color;
			TextSize = other.TextSize;
			Typeface = other.Typeface;
			StrokeWidth = other.StrokeWidth;
			Flags = other.Flags;
		}

		public Color Color { get; set; } = Color.Black;
		public float TextSize { get; set; } = 12f;
		public Typeface Typeface { get; set; }
		public float StrokeWidth { get; set; }
		public PaintFlags Flags { get; set; }
		public bool AntiAlias { get => Flags.HasFlag(PaintFlags.AntiAlias); set => Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias; }
		public bool Dither { get => Flags.HasFlag(PaintFlags.Dither); set => Flags = value ? Flags | PaintFlags.Dither : Flags & ~PaintFlags.Dither; }
		public BlendMode BlendMode { get; set; }
		/// <summary>
		/// These are not tied to Flags, unlike AntiAlias and Dither above; on Android they read and
		/// set the FakeBoldText and UnderlineText flags.
		/// </summary>
		public bool FakeBoldText { get; set; }
		public bool UnderlineText { get; set; }
		/// <summary>
		/// Alpha is kept apart from Color, so setting one leaves the other as it was; on Android,
		/// Alpha is the alpha byte of the colour.
		/// </summary>
		public int Alpha { get; set; } = 255;
		public Style GetStyle() => style;
		Style style = Style.Fill;
		public void SetStyle(Style style) => this.style = style;
		public Align TextAlign { get; set; } = Align.Left;
		public ColorFilter ColorFilter { get; set; }
		public void SetColorFilter(ColorFilter filter) => ColorFilter = filter;
		public Cap StrokeCap { get; set; }
		public Join StrokeJoin { get; set; }
		public Shader Shader { get; set; }
		public void SetShader(Shader shader) => Shader = shader;
		public void SetTypeface(Typeface typeface) => Typeface = typeface;
		public void SetARGB(int a, int r, int g, int b) => Color = new Color(r, g, b, a);
		/// <summary>
		/// These three ignore their argument, while Android keeps each one on the paint.
		/// </summary>
		public void SetShadowLayer(float radius, float dx, float dy, Color shadowColor) { }
		public void SetPathEffect(PathEffect effect) { }
		public void SetXfermode(Xfermode xfermode) { }

		public float MeasureText(string text) => (text?.Length ?? 0) * TextSize / 2f;
		public float MeasureText(string text, int start, int end) => (end - start) * TextSize / 2f;
		public float MeasureText(Java.Lang.ICharSequence text, int start, int end) => (end - start) * TextSize / 2f;
		public float MeasureText(char[] text, int index, int count) => count * TextSize / 2f;

		public void GetTextBounds(string text, int start, int end, Rect bounds) => bounds.Set(0, -(int)TextSize, (int)MeasureText(text, start, end), 0);
		public void GetTextBounds(char[] text, int index, int count, Rect bounds) => bounds.Set(0, -(int)TextSize, (int)(count * TextSize / 2f), 0);

		public FontMetrics GetFontMetrics() => new FontMetrics { Ascent = -TextSize * 0.9f, Descent = TextSize * 0.25f, Top = -TextSize, Bottom = TextSize * 0.3f };
		public float GetFontMetrics(FontMetrics metrics)
		{
			var m = GetFontMetrics();
			if (metrics != null) {
				metrics.Ascent = m.Ascent; metrics.Descent = m.Descent; metrics.Top = m.Top; metrics.Bottom = m.Bottom;
			}
			return m.Descent - m.Ascent;
		}
		public FontMetricsInt GetFontMetricsInt() => new FontMetricsInt { Ascent = (int)(-TextSize * 0.9f), Descent = (int)(TextSize * 0.25f), Top = (int)-TextSize, Bottom = (int)(TextSize * 0.3f) };
		public float Ascent() => -TextSize * 0.9f;
		public float Descent() => TextSize * 0.25f;
		public float FontSpacing => TextSize * 1.2f;

		[Register("android/graphics/Paint$FontMetrics", DoNotGenerateAcw = true)]
		public class FontMetrics : Java.Lang.Object
		{
			public float Ascent { get; set; }
			public float Bottom { get; set; }
			public float Descent { get; set; }
			public float Leading { get; set; }
			public float Top { get; set; }
		}

		[Register("android/graphics/Paint$FontMetricsInt", DoNotGenerateAcw = true)]
		public class FontMetricsInt : Java.Lang.Object
		{
			public int Ascent { get; set; }
			public int Bottom { get; set; }
			public int Descent { get; set; }
			public int Leading { get; set; }
			public int Top { get; set; }
		}

		[Register("android/graphics/Paint$Style", DoNotGenerateAcw = true)]
		public sealed class Style : Java.Lang.Object
		{
			Style() { }
			public static readonly Style Fill = new Style();
			public static readonly Style Stroke = new Style();
			public static readonly Style FillAndStroke = new Style();
		}

		[Register("android/graphics/Paint$Align", DoNotGenerateAcw = true)]
		public sealed class Align : Java.Lang.Object
		{
			Align() { }
			public static readonly Align Left = new Align();
			public static readonly Align Center = new Align();
			public static readonly Align Right = new Align();
		}

		[Register("android/graphics/Paint$Cap", DoNotGenerateAcw = true)]
		public sealed class Cap : Java.Lang.Object
		{
			Cap() { }
			public static readonly Cap Butt = new Cap();
			public static readonly Cap Round = new Cap();
			public static readonly Cap Square = new Cap();
		}

		[Register("android/graphics/Paint$Join", DoNotGenerateAcw = true)]
		public sealed class Join : Java.Lang.Object
		{
			Join() { }
			public static readonly Join Miter = new Join();
			public static readonly Join Round = new Join();
			public static readonly Join Bevel = new Join();
		}
	}

	[Flags]
	public enum PaintFlags
	{
		AntiAlias = 1,
		FilterBitmap = 2,
		Dither = 4,
		UnderlineText = 8,
		StrikeThruText = 16,
		FakeBoldText = 32,
	}

	public class Shader : Java.Lang.Object
	{
		public enum TileMode { Clamp = 0, Repeat = 1, Mirror = 2 }
	}

	public class LinearGradient : Shader
	{
		public LinearGradient(float x0, float y0, float x1, float y1, int color0, int color1, TileMode tile) { }
		public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile) { }
	}

	public class PathEffect : Java.Lang.Object { }

	public class DashPathEffect : PathEffect
	{
		public DashPathEffect(float[] intervals, float phase) { }
	}

	public class Xfermode : Java.Lang.Object { }

	public class PorterDuffXfermode : Xfermode
	{
		public PorterDuffXfermode(PorterDuff.Mode mode) { }
	}
}
