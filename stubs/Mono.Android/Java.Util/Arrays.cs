// Stand-in for java.util.Arrays: the copy that AudioDecoder grows its samples with.
using Android.Runtime;

namespace Java.Util
{
	[Register("java/util/Arrays", DoNotGenerateAcw = true)]
	public static class Arrays
	{
		/// <summary>A copy of the given length: cut, or padded with zeros.</summary>
		public static short[] CopyOf(short[] original, int newLength)
		{
			var copy = new short[newLength];
			Array.Copy(original, copy, Math.Min(original.Length, newLength));
			return copy;
		}
	}
}
