// Stand-in for Android.Graphics.Bitmap: plain ARGB pixels in memory; it draws nothing.
using Android.Runtime;

namespace Android.Graphics
{
	[Register("android/graphics/Bitmap", DoNotGenerateAcw = true)]
	public partial class Bitmap : Java.Lang.Object
	{
		public sealed class Config
		{
			public static readonly Config Argb8888 = new Config("ARGB_8888");
			public static readonly Config Rgb565 = new Config("RGB_565");
			public string Name { get; }
			Config(string name) => Name = name;
			public override string ToString() => Name;
		}

		int[] pixels;

		public int Width { get; private set; }
		public int Height { get; private set; }
		public bool IsRecycled { get; private set; }

		Config config;

		public static Bitmap CreateBitmap(int width, int height, Config config) =>
			new Bitmap { Width = width, Height = height, config = config, pixels = new int[width * height] };

		public Config GetConfig() => config;

		/// <summary>
		/// The pixels are copied unchanged whatever config is asked for, and isMutable is ignored;
		/// Android converts the pixels to the new config.
		/// </summary>
		public Bitmap Copy(Config config, bool isMutable)
		{
			var copy = CreateBitmap(Width, Height, config);
			Array.Copy(pixels, copy.pixels, pixels.Length);
			return copy;
		}

		/// <summary>
		/// The part (x, y, width, height) of the source through the matrix: the result is the
		/// bounds of the mapped part, each pixel taken from the source point it maps back to.
		/// </summary>
		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			m ??= new Matrix();
			var bounds = new RectF(0, 0, width, height);
			m.MapRect(bounds);
			var result = CreateBitmap((int)Math.Round(bounds.Width()), (int)Math.Round(bounds.Height()), source.config);
			var inverse = new Matrix();
			if (!m.Invert(inverse))
				return result;
			var point = new float[2];
			for (int row = 0; row < result.Height; row++)
				for (int col = 0; col < result.Width; col++) {
					point[0] = bounds.Left + col + 0.5f;
					point[1] = bounds.Top + row + 0.5f;
					inverse.MapPoints(point);
					int sx = (int)Math.Floor(point[0]), sy = (int)Math.Floor(point[1]);
					if (sx >= 0 && sx < width && sy >= 0 && sy < height)
						result.pixels[row * result.Width + col] = source.pixels[(y + sy) * source.Width + x + sx];
				}
			return result;
		}

		public int GetPixel(int x, int y) => pixels[y * Width + x];

		public void SetPixel(int x, int y, int color) => pixels[y * Width + x] = color;

		public void GetPixels(int[] destination, int offset, int stride, int x, int y, int width, int height)
		{
			for (int row = 0; row < height; row++)
				Array.Copy(pixels, (y + row) * Width + x, destination, offset + row * stride, width);
		}

		public void SetPixels(int[] source, int offset, int stride, int x, int y, int width, int height)
		{
			for (int row = 0; row < height; row++)
				Array.Copy(source, offset + row * stride, pixels, (y + row) * Width + x, width);
		}

		/// <summary>
		/// This only sets the flag, so the pixels stay readable afterwards; on Android, reading the
		/// pixels of a recycled bitmap throws IllegalStateException.
		/// </summary>
		public void Recycle()
		{
			IsRecycled = true;
		}
	}
}
