// Part of the stand-in for Android.Graphics.Bitmap: writing a bitmap out. The stand-in has no
// JPEG codec, so every format asked for is written as PNG (see Png.cs).
using Android.Runtime;

namespace Android.Graphics
{
	public partial class Bitmap
	{
		[Register("android/graphics/Bitmap$CompressFormat", DoNotGenerateAcw = true)]
		public sealed class CompressFormat : Java.Lang.Object
		{
			public static readonly CompressFormat Jpeg = new CompressFormat();
			public static readonly CompressFormat Png = new CompressFormat();
		}

		public bool Compress(CompressFormat format, int quality, System.IO.Stream stream)
		{
			Png.Write(this, stream);
			return true;
		}
	}
}
