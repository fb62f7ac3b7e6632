// Stand-in for AndroidX.ExifInterface.Media.ExifInterface: a photo's EXIF tags. The stand-in
// device's photos (netpbm) carry none, so every tag asked for gives its default.
using Android.Runtime;

namespace AndroidX.ExifInterface.Media
{
	[Register("androidx/exifinterface/media/ExifInterface", DoNotGenerateAcw = true)]
	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";
		public const int OrientationUndefined = 0;
		public const int OrientationRotate180 = 3;
		public const int OrientationRotate90 = 6;
		public const int OrientationRotate270 = 8;

		public ExifInterface(string filename)
		{
		}

		public int GetAttributeInt(string tag, int defaultValue) => defaultValue;
	}
}
