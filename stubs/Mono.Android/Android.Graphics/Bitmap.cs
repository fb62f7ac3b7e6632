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

		public void Recycle()
		{
			IsRecycled = true;
		}
	}
}
