// Stand-in for Android.Graphics' colour filters: PorterDuff modes, PorterDuffColorFilter,
// ColorMatrix and ColorMatrixColorFilter.
using Android.Runtime;

namespace Android.Graphics
{
	[Register("android/graphics/ColorFilter", DoNotGenerateAcw = true)]
	public class ColorFilter : Java.Lang.Object
	{
	}

	[Register("android/graphics/PorterDuffColorFilter", DoNotGenerateAcw = true)]
	public class PorterDuffColorFilter : ColorFilter
	{
		public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
		public Color Color { get; }
		public PorterDuff.Mode Mode { get; }
	}

	[Register("android/graphics/PorterDuff", DoNotGenerateAcw = true)]
	public class PorterDuff : Java.Lang.Object
	{
		[Register("android/graphics/PorterDuff$Mode", DoNotGenerateAcw = true)]
		public sealed class Mode : Java.Lang.Object
		{
			Mode(string name) { Name = name; }
			public string Name { get; }
			public static readonly Mode Clear = new Mode("CLEAR");
			public static readonly Mode Src = new Mode("SRC");
			public static readonly Mode SrcOver = new Mode("SRC_OVER");
			public static readonly Mode SrcIn = new Mode("SRC_IN");
			public static readonly Mode SrcAtop = new Mode("SRC_ATOP");
			public static readonly Mode DstIn = new Mode("DST_IN");
			public static readonly Mode DstOut = new Mode("DST_OUT");
			public static readonly Mode Multiply = new Mode("MULTIPLY");
			public static readonly Mode Screen = new Mode("SCREEN");
		}
	}

	[Register("android/graphics/ColorMatrix", DoNotGenerateAcw = true)]
	public class ColorMatrix : Java.Lang.Object
	{
		float[] array = { 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0 };

		public ColorMatrix() { }
		public ColorMatrix(float[] src) { Set(src); }

		public float[] GetArray() => array;
		public void Set(float[] src) => array = (float[])src.Clone();
		public void Set(ColorMatrix src) => array = (float[])src.array.Clone();
		public void Reset() => array = new float[] { 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0 };

		public void SetSaturation(float sat)
		{
			float invSat = 1 - sat, r = 0.213f * invSat, g = 0.715f * invSat, b = 0.072f * invSat;
			array = new[] { r + sat, g, b, 0, 0, r, g + sat, b, 0, 0, r, g, b + sat, 0, 0, 0, 0, 0, 1f, 0 };
		}
	}

	[Register("android/graphics/ColorMatrixColorFilter", DoNotGenerateAcw = true)]
	public class ColorMatrixColorFilter : ColorFilter
	{
		/// <summary>
		/// The filter keeps the given matrix itself, so later changes to the matrix change the
		/// filter; Android copies the matrix at construction.
		/// </summary>
		public ColorMatrixColorFilter(ColorMatrix matrix) { Matrix = matrix; }
		public ColorMatrixColorFilter(float[] array) { Matrix = new ColorMatrix(array); }
		public ColorMatrix Matrix { get; }

		/// <summary>A colour through the matrix: each of R, G, B, A is its row of the four and the offset, within 0..255.</summary>
		internal int Filter(int color)
		{
			var m = Matrix.GetArray();
			int[] c = { (color >> 16) & 0xFF, (color >> 8) & 0xFF, color & 0xFF, (color >> 24) & 0xFF };
			int Row(int i) => (int)Math.Clamp(Math.Round(m[i * 5] * c[0] + m[i * 5 + 1] * c[1] + m[i * 5 + 2] * c[2] + m[i * 5 + 3] * c[3] + m[i * 5 + 4]), 0, 255);
			return Row(3) << 24 | Row(0) << 16 | Row(1) << 8 | Row(2);
		}
	}

	[Register("android/graphics/BitmapFactory", DoNotGenerateAcw = true)]
	public static class BitmapFactory
	{
		/// <summary>
		/// The stand-in reads its own photos (netpbm, see Netpbm.cs) and PNG: any other file gives a 1 x 1
		/// bitmap, no file null.
		/// </summary>
		public static Bitmap DecodeFile(string pathName)
		{
			var path = new Java.IO.File(pathName).AbsolutePath;
			return System.IO.File.Exists(path) ? Netpbm.Read(path) ?? Png.Read(path) ?? Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888) : null;
		}

		/// <summary>
		/// opts is ignored, so InJustDecodeBounds still decodes the whole image and OutWidth and
		/// OutHeight stay unset; Android fills them in.
		/// </summary>
		public static Bitmap DecodeFile(string pathName, Options opts) => DecodeFile(pathName);

		/// <summary>
		/// These decoders read no data: each gives a blank 1 x 1 bitmap, where Android decodes the
		/// data or gives null if it cannot.
		/// </summary>
		public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888);

		public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => length > 0 ? Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888) : null;

		public static Bitmap DecodeStream(System.IO.Stream stream) => stream != null ? Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888) : null;

		[Register("android/graphics/BitmapFactory$Options", DoNotGenerateAcw = true)]
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
			public Bitmap.Config InPreferredConfig { get; set; }
			public bool InMutable { get; set; }
		}
	}

	[Register("android/graphics/Outline", DoNotGenerateAcw = true)]
	public sealed class Outline : Java.Lang.Object
	{
		public void SetRect(int left, int top, int right, int bottom) { }
		public void SetRoundRect(int left, int top, int right, int bottom, float radius) { }
		public void SetOval(int left, int top, int right, int bottom) { }
		public float Alpha { get; set; }
	}
}
