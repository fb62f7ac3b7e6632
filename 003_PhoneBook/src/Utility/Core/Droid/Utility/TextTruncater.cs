using Android.Text;
using Java.Lang;

namespace Utility.Core.Droid.Utility
{
	public static class TextTruncater
	{
		/// <summary>
		/// Cuts the text, spans kept, to at most maxLines lines at this width, its last line ending
		/// with an ellipsis and leaving reservedWidth free for what follows it. True when the text
		/// was cut; otherwise the text is given back whole.
		/// </summary>
		public static bool TruncateText(ICharSequence text, TextPaint paint, int width, int maxLines, int reservedWidth, out ICharSequence truncatedText)
		{
			var layout = new StaticLayout(text, paint, width, Layout.Alignment.AlignNormal, 1f, 0f, false);
			if (maxLines <= 0 || layout.LineCount <= maxLines)
			{
				truncatedText = text;
				return false;
			}

			int lastLineStart = layout.GetLineStart(maxLines - 1);
			var lastLine = TextUtils.Ellipsize(text.SubSequenceFormatted(lastLineStart, text.Length()), paint, width - reservedWidth, TextUtils.TruncateAt.End);
			truncatedText = new SpannableStringBuilder(text.SubSequenceFormatted(0, lastLineStart)).Append(lastLine);
			return true;
		}
	}
}
