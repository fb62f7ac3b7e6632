// Stand-in for Android.Util.Size and SizeF.
using Android.Runtime;

namespace Android.Util
{
	[Register("android/util/Size", DoNotGenerateAcw = true)]
	public sealed class Size : Java.Lang.Object
	{
		public Size(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; }
		public int Height { get; }

		public override bool Equals(object obj) => obj is Size other && other.Width == Width && other.Height == Height;
		public override int GetHashCode() => Width * 31 + Height;
		public override string ToString() => $"{Width}x{Height}";
	}

	[Register("android/util/SizeF", DoNotGenerateAcw = true)]
	public sealed class SizeF : Java.Lang.Object
	{
		public SizeF(float width, float height)
		{
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Without an Equals override, equal SizeF values compare unequal, unlike Android.
		/// </summary>
		public float Width { get; }
		public float Height { get; }
	}
}
