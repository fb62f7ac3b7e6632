// Stand-in for Android.Graphics.Bitmap, the members the app's own code calls: copies, and a bitmap
// made from part of another (the matrix is not applied: pixels are not drawn here).
namespace Android.Graphics
{
	public partial class Bitmap
	{
		public Bitmap Copy(Config config, bool isMutable) => CreateBitmap(this, 0, 0, Width, Height, null, false);

		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			var copy = CreateBitmap(width, height, source.GetConfig());
			int[] row = new int[width * height];
			source.GetPixels(row, 0, width, x, y, width, height);
			copy.SetPixels(row, 0, width, 0, 0, width, height);
			return copy;
		}
	}
}
