// Stand-in for Android.Text.Layout, StaticLayout and TextPaint: text measured plainly (every
// character as wide as half the text size; a line per newline).
using Android.Graphics;
using Android.Runtime;
using Java.Lang;

namespace Android.Text
{
	[Register("android/text/TextPaint", DoNotGenerateAcw = true)]
	public class TextPaint : Paint
	{
		public TextPaint() { }
		public TextPaint(PaintFlags flags) : base(flags) { }
		public TextPaint(Paint p) : base(p) { }

		public int LinkColor { get; set; }
		public int BgColor { get; set; }
		public float Density { get; set; } = 1f;
	}

	[Register("android/text/Layout", DoNotGenerateAcw = true)]
	public abstract class Layout : Java.Lang.Object
	{
		protected Layout(ICharSequence text, TextPaint paint, int width, Alignment align, float spacingMult, float spacingAdd)
		{
			Text = text?.ToString() ?? "";
			Paint = paint;
			Width = width;
			Lines = Text.Split('\n');
		}

		readonly string[] Lines;

		public string Text { get; }
		public TextPaint Paint { get; }
		public int Width { get; }
		public int LineCount => Lines.Length;
		public int Height => (int)(LineCount * Paint.TextSize * 1.2f);

		int LineHeight => (int)(Paint.TextSize * 1.2f);

		public int GetLineTop(int line) => line * LineHeight;
		public int GetLineBottom(int line) => (line + 1) * LineHeight;
		public int GetLineBaseline(int line) => GetLineBottom(line) - LineHeight / 5;
		public int GetLineStart(int line) => Lines.Take(line).Sum(l => l.Length + 1);
		public int GetLineEnd(int line) => GetLineStart(line) + Lines[line].Length + (line < Lines.Length - 1 ? 1 : 0);
		public int GetLineVisibleEnd(int line) => GetLineStart(line) + Lines[line].Length;
		public float GetLineWidth(int line) => Paint.MeasureText(Lines[line]);
		public float GetLineLeft(int line) => 0;
		public float GetLineRight(int line) => GetLineWidth(line);
		public float GetLineMax(int line) => GetLineWidth(line);
		public int GetLineBounds(int line, Rect bounds) { bounds?.Set(0, GetLineTop(line), (int)GetLineWidth(line), GetLineBottom(line)); return GetLineBaseline(line); }
		public int GetLineForOffset(int offset) { int line = 0, pos = 0; while (line < Lines.Length - 1 && pos + Lines[line].Length < offset) pos += Lines[line++].Length + 1; return line; }
		public int GetLineForVertical(int vertical) => System.Math.Clamp(vertical / System.Math.Max(1, LineHeight), 0, Lines.Length - 1);
		public int GetOffsetForHorizontal(int line, float horiz) => GetLineStart(line) + System.Math.Clamp((int)(horiz / System.Math.Max(1f, Paint.TextSize / 2)), 0, Lines[line].Length);
		public float GetPrimaryHorizontal(int offset) { int line = GetLineForOffset(offset); return Paint.MeasureText(Text.Substring(GetLineStart(line), offset - GetLineStart(line))); }
		public int GetEllipsisCount(int line) => 0;
		public int GetEllipsisStart(int line) => 0;

		public void Draw(Canvas canvas)
		{
		}

		public static float GetDesiredWidth(ICharSequence source, TextPaint paint) => source.ToString().Split('\n').Max(l => paint.MeasureText(l));

		public enum Alignment
		{
			AlignNormal = 0,
			AlignOpposite = 1,
			AlignCenter = 2,
		}
	}

	[Register("android/text/StaticLayout", DoNotGenerateAcw = true)]
	public class StaticLayout : Layout
	{
		public StaticLayout(ICharSequence source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
			: base(source, paint, width, align, spacingmult, spacingadd)
		{
		}

		public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
			: base(new Java.Lang.String(source), paint, width, align, spacingmult, spacingadd)
		{
		}

		[Register("android/text/StaticLayout$Builder", DoNotGenerateAcw = true)]
		public sealed class Builder : Java.Lang.Object
		{
			ICharSequence source;
			TextPaint paint;
			int width;
			Alignment alignment;

			public static Builder Obtain(ICharSequence source, int start, int end, TextPaint paint, int width) =>
				new Builder { source = source.SubSequenceFormatted(start, end), paint = paint, width = width };
			public static Builder Obtain(string source, int start, int end, TextPaint paint, int width) => Obtain(new Java.Lang.String(source), start, end, paint, width);

			public Builder SetAlignment(Alignment alignment) { this.alignment = alignment; return this; }
			public Builder SetLineSpacing(float spacingAdd, float spacingMult) => this;
			public Builder SetIncludePad(bool includePad) => this;
			public Builder SetMaxLines(int maxLines) => this;
			public Builder SetEllipsize(TextUtils.TruncateAt ellipsize) => this;
			public Builder SetEllipsizedWidth(int width) => this;
			public Builder SetBreakStrategy(int breakStrategy) => this;
			public StaticLayout Build() => new StaticLayout(source, paint, width, alignment, 1, 0, false);
		}
	}

	[Register("android/text/Html", DoNotGenerateAcw = true)]
	public static class Html
	{
		/// <summary>The text of some HTML, its tags taken out and line breaks kept.</summary>
		public static ISpanned FromHtml(string source, FromHtmlOptions flags = FromHtmlOptions.ModeLegacy)
		{
			string s = System.Text.RegularExpressions.Regex.Replace(source ?? "", @"<br\s*/?>|</p>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			s = System.Text.RegularExpressions.Regex.Replace(s, "<[^>]+>", "");
			return new SpannableString(System.Net.WebUtility.HtmlDecode(s).TrimEnd('\n'));
		}
	}

	public enum FromHtmlOptions
	{
		ModeLegacy = 0,
		ModeCompact = 63,
	}
}
