using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;

namespace PhoneBook.Droid
{
	/// <summary>
	/// A text view for a long text shown in at most MaxTruncatedTextLines lines: TruncatingText is
	/// the whole text, cut with Replacement at the end when it is longer; its spans (highlights) are
	/// kept on the part shown.
	/// </summary>
	public class TruncatedTextView : TextView
	{
		private string truncatingText;
		private List<SpanInfo> spans = new List<SpanInfo>();

		public TruncatedTextView(Context context) : base(context)
		{
		}

		public TruncatedTextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected TruncatedTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public int MaxTruncatedTextLines { get; set; } = int.MaxValue;

		public string Replacement { get; set; } = "…";

		public string TruncatingText
		{
			get => truncatingText;
			set
			{
				truncatingText = value;
				Update();
			}
		}

		public void SetSpans(List<SpanInfo> spans)
		{
			this.spans = spans ?? new List<SpanInfo>();
			Update();
		}

		private void Update()
		{
			string text = truncatingText ?? string.Empty;
			var lines = text.Split('\n');
			if (lines.Length > MaxTruncatedTextLines)
				text = string.Join("\n", lines, 0, MaxTruncatedTextLines) + Replacement;

			var formatted = new SpannableString(text);
			foreach (var span in spans)
			{
				int end = Math.Min(span.EndPosition, text.Length);
				if (span.StartPosition < end)
					formatted.SetSpan(span.Span, span.StartPosition, end, SpanTypes.ExclusiveExclusive);
			}
			TextFormatted = formatted;
		}

		/// <summary>
		/// A span over the characters from Start up to End.
		/// </summary>
		public class SpanInfo
		{
			public SpanInfo(Java.Lang.Object span, int start, int end)
			{
				Span = span;
				StartPosition = start;
				EndPosition = end;
			}

			public Java.Lang.Object Span { get; }
			public int StartPosition { get; }
			public int EndPosition { get; }
		}
	}
}
