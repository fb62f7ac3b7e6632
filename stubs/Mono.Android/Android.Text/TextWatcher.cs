// Stand-in for Android.Text's text watching and filtering: ITextWatcher, the text change event
// arguments, IInputFilter and InputFilter's length filter, input types.
using Android.Runtime;
using Java.Lang;

namespace Android.Text
{
	[Register("android/text/TextWatcher", DoNotGenerateAcw = true)]
	public interface ITextWatcher : IJavaObject
	{
		void AfterTextChanged(IEditable s);
		void BeforeTextChanged(ICharSequence s, int start, int count, int after);
		void OnTextChanged(ICharSequence s, int start, int before, int count);
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
		{
			Text = text;
			Start = start;
			BeforeCount = beforeCount;
			AfterCount = afterCount;
		}

		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs(IEditable editable)
		{
			Editable = editable;
		}

		public IEditable Editable { get; }
	}

	[Register("android/text/InputFilter", DoNotGenerateAcw = true)]
	public interface IInputFilter : IJavaObject
	{
		ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
	}

	[Register("android/text/InputFilter$LengthFilter", DoNotGenerateAcw = true)]
	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		public InputFilterLengthFilter(int max)
		{
			Max = max;
		}

		public int Max { get; }

		public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			int keep = Max - (dest.Length() - (dend - dstart));
			if (keep <= 0)
				return new Java.Lang.String("");
			if (keep >= end - start)
				return null;
			return source.SubSequenceFormatted(start, start + keep);
		}
	}

	[Flags]
	public enum InputTypes
	{
		Null = 0,
		ClassText = 1,
		ClassNumber = 2,
		ClassPhone = 3,
		ClassDatetime = 4,
		TextFlagCapCharacters = 4096,
		TextFlagCapWords = 8192,
		TextFlagCapSentences = 16384,
		TextFlagAutoCorrect = 32768,
		TextFlagMultiLine = 131072,
		TextFlagNoSuggestions = 524288,
		TextVariationEmailAddress = 32,
		TextVariationPassword = 128,
		TextVariationVisiblePassword = 144,
		NumberFlagSigned = 4096,
		NumberFlagDecimal = 8192,
		NumberVariationPassword = 16,
	}

	[Register("android/text/TextUtils", DoNotGenerateAcw = true)]
	public static class TextUtils
	{
		public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
		public static bool IsEmpty(ICharSequence str) => str == null || str.Length() == 0;

		/// <summary>The stand-in measures no text, so nothing is cut.</summary>
		/// <summary>
		/// The text on one line when it fits the width; else as much as fits before an ellipsis
		/// (only the end is cut here, whatever the place asked).
		/// </summary>
		public static ICharSequence Ellipsize(ICharSequence text, TextPaint p, float avail, TruncateAt where)
		{
			if (p.MeasureText(text.ToString()) <= avail)
				return text;
			int length = text.Length();
			while (length > 0 && p.MeasureText(text.SubSequenceFormatted(0, length).ToString() + "\u2026") > avail)
				length--;
			return new SpannableStringBuilder(text.SubSequenceFormatted(0, length)).Append("\u2026");
		}

		public static string Join(string delimiter, IEnumerable<object> tokens) => string.Join(delimiter, tokens);

		public enum TruncateAt
		{
			Start = 0,
			Middle = 1,
			End = 2,
			Marquee = 3,
		}
	}
}
