// Stand-in for Android.Text's spanned text: SpannableString, SpannableStringBuilder and the
// ISpanned/ISpannable/IEditable interfaces. Spans are kept with their ranges; none is drawn.
using Android.Runtime;
using Java.Lang;

namespace Android.Text
{
	[Register("android/text/Spanned", DoNotGenerateAcw = true)]
	public interface ISpanned : ICharSequence
	{
		Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type);
		int GetSpanStart(Java.Lang.Object tag);
		int GetSpanEnd(Java.Lang.Object tag);
		SpanTypes GetSpanFlags(Java.Lang.Object tag);
	}

	public static class ISpannedExtensions
	{
		public static string SubSequence(this ISpanned self, int start, int end) => self?.SubSequenceFormatted(start, end)?.ToString();
	}

	[Register("android/text/Spannable", DoNotGenerateAcw = true)]
	public interface ISpannable : ISpanned
	{
		void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
		void RemoveSpan(Java.Lang.Object what);
	}

	[Register("android/text/Editable", DoNotGenerateAcw = true)]
	public interface IEditable : ISpannable
	{
		IEditable Append(ICharSequence text);
		IEditable Append(string text);
		IEditable Insert(int where, ICharSequence text);
		IEditable Replace(int st, int en, ICharSequence text);
		IEditable Delete(int st, int en);
		void Clear();
		IInputFilter[] GetFilters();
		void SetFilters(IInputFilter[] filters);
	}

	[Flags]
	public enum SpanTypes
	{
		ExclusiveExclusive = 33,
		ExclusiveInclusive = 34,
		InclusiveExclusive = 17,
		InclusiveInclusive = 18,
		Paragraph = 51,
		MarkMark = 17,
		PointPoint = 34,
	}

	/// <summary>Text with spans: the shared part of the stand-in's spanned texts.</summary>
	public abstract class SpannedText : Java.Lang.Object, ISpannable
	{
		protected readonly System.Text.StringBuilder text;
		protected readonly List<(Java.Lang.Object what, int start, int end, SpanTypes flags)> spans = new();

		protected SpannedText(string source)
		{
			text = new System.Text.StringBuilder(source ?? "");
		}

		protected SpannedText(ICharSequence source) : this(source?.ToString())
		{
			if (source is ISpanned spanned && source is SpannedText other)
				spans.AddRange(other.spans);
		}

		public char CharAt(int index) => text[index];
		public int Length() => text.Length;
		/// <summary>
		/// The slice carries no spans, unlike Android, whose subSequence keeps the spans inside the
		/// range.
		/// </summary>
		public ICharSequence SubSequenceFormatted(int start, int end) => new SpannableString(text.ToString(start, end - start));
		public override string ToString() => text.ToString();
		public IEnumerator<char> GetEnumerator() => text.ToString().GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

		public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
		{
			if (start < 0 || end > text.Length || start > end)
				throw new IndexOutOfBoundsException($"setSpan ({start} ... {end}) ends beyond length {text.Length}");
			RemoveSpan(what);
			spans.Add((what, start, end, flags));
		}

		public void RemoveSpan(Java.Lang.Object what) => spans.RemoveAll(s => s.what == what);

		public Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type) =>
			spans.Where(s => s.start <= end && s.end >= start && (type == null || type.Type.IsInstanceOfType(s.what))).Select(s => s.what).ToArray();

		public T[] GetSpans<T>(int start, int end) => spans.Where(s => s.start <= end && s.end >= start && s.what is T).Select(s => (T)(object)s.what).ToArray();

		public int GetSpanStart(Java.Lang.Object tag) => spans.FirstOrDefault(s => s.what == tag, (null, -1, -1, 0)).start;
		public int GetSpanEnd(Java.Lang.Object tag) => spans.FirstOrDefault(s => s.what == tag, (null, -1, -1, 0)).end;
		public SpanTypes GetSpanFlags(Java.Lang.Object tag) => spans.FirstOrDefault(s => s.what == tag).flags;
	}

	[Register("android/text/SpannableString", DoNotGenerateAcw = true)]
	public class SpannableString : SpannedText
	{
		public SpannableString(string source) : base(source) { }
		public SpannableString(ICharSequence source) : base(source) { }

		public static SpannableString ValueOf(ICharSequence source) => source as SpannableString ?? new SpannableString(source);
	}

	[Register("android/text/SpannableStringBuilder", DoNotGenerateAcw = true)]
	public class SpannableStringBuilder : SpannedText, IEditable, IAppendable
	{
		IInputFilter[] filters = new IInputFilter[0];

		public SpannableStringBuilder() : base("") { }
		public SpannableStringBuilder(string text) : base(text) { }
		public SpannableStringBuilder(ICharSequence text) : base(text) { }

		public SpannableStringBuilder Append(string text)
		{
			this.text.Append(text);
			return this;
		}

		public SpannableStringBuilder Append(ICharSequence text)
		{
			int start = this.text.Length;
			this.text.Append(text?.ToString());
			if (text is SpannedText other)
				foreach (var s in other.GetAllSpans())
					spans.Add((s.what, s.start + start, s.end + start, s.flags));
			return this;
		}

		public SpannableStringBuilder Append(ICharSequence text, Java.Lang.Object what, SpanTypes flags)
		{
			int start = this.text.Length;
			Append(text);
			SetSpan(what, start, this.text.Length, flags);
			return this;
		}

		public SpannableStringBuilder Append(string text, Java.Lang.Object what, SpanTypes flags) => Append(new Java.Lang.String(text), what, flags);

		IEditable IEditable.Append(ICharSequence text) => Append(text);
		IEditable IEditable.Append(string text) => Append(text);

		public IEditable Insert(int where, ICharSequence text) => Replace(where, where, text);

		/// <summary>
		/// Filters given to SetFilters are never applied here; Android's SpannableStringBuilder
		/// runs them on each replace.
		/// </summary>
		public IEditable Replace(int st, int en, ICharSequence text)
		{
			string s = text?.ToString() ?? "";
			this.text.Remove(st, en - st).Insert(st, s);
			int delta = s.Length - (en - st);
			for (int i = 0; i < spans.Count; i++) {
				var span = spans[i];
				// Span ends move by the same rule whatever their flags, where Android moves
				// inclusive and exclusive ends differently at an insertion point.
				spans[i] = (span.what, span.start >= en ? span.start + delta : System.Math.Min(span.start, st + s.Length),
					span.end >= en ? span.end + delta : System.Math.Min(span.end, st + s.Length), span.flags);
			}
			return this;
		}

		public IEditable Delete(int st, int en) => Replace(st, en, new Java.Lang.String(""));

		public void Clear()
		{
			text.Clear();
			spans.Clear();
		}

		public IInputFilter[] GetFilters() => filters;
		public void SetFilters(IInputFilter[] filters) => this.filters = filters ?? new IInputFilter[0];
	}

	public interface IAppendable
	{
	}

	static class SpannedTextExtensions
	{
		public static IEnumerable<(Java.Lang.Object what, int start, int end, SpanTypes flags)> GetAllSpans(this SpannedText text) =>
			text.GetSpans(0, text.Length(), null).Select(w => (w, text.GetSpanStart(w), text.GetSpanEnd(w), text.GetSpanFlags(w))).ToList();
	}
}

namespace Java.Lang
{
	[Register("java/lang/IndexOutOfBoundsException", DoNotGenerateAcw = true)]
	public class IndexOutOfBoundsException : RuntimeException
	{
		public IndexOutOfBoundsException() { }
		public IndexOutOfBoundsException(string message) : base(message) { }
	}
}
