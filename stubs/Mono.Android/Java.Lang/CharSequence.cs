// Stand-in for Java.Lang.ICharSequence and Java.Lang.String: text as Java hands it over.
using Android.Runtime;

namespace Java.Lang
{
	[Register("java/lang/CharSequence", DoNotGenerateAcw = true)]
	public interface ICharSequence : IJavaObject, IEnumerable<char>
	{
		char CharAt(int index);
		int Length();
		ICharSequence SubSequenceFormatted(int start, int end);
		string ToString();
	}

	[Register("java/lang/String", DoNotGenerateAcw = true)]
	public sealed class String : Object, ICharSequence
	{
		readonly string value;

		public String(string value)
		{
			this.value = value ?? "";
		}

		public char CharAt(int index) => value[index];
		public int Length() => value.Length;
		public ICharSequence SubSequenceFormatted(int start, int end) => new String(value.Substring(start, end - start));
		public override string ToString() => value;
		public IEnumerator<char> GetEnumerator() => value.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => value.GetEnumerator();
		public override bool Equals(object obj) => obj is String other && other.value == value;
		/// <summary>
		/// Hashes with .NET's string hash, so the value differs from the Java String.hashCode that
		/// Mono.Android's Java.Lang.String returns.
		/// </summary>
		public override int GetHashCode() => value.GetHashCode();
	}

	public static class CharSequence
	{
		public static ICharSequence[] ArrayFromStringArray(string[] values) => values?.Select(v => (ICharSequence)new String(v)).ToArray();
	}

	public static class ICharSequenceExtensions
	{
		public static string SubSequence(this ICharSequence self, int start, int end) => self?.SubSequenceFormatted(start, end)?.ToString();
	}

	public static class StringExtensions
	{
		public static ICharSequence ToJavaString(this string value) => value == null ? null : new String(value);
	}
}
