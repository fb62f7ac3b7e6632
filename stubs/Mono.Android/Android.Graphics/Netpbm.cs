// The stand-in camera's image file format: binary netpbm (P6, RGB). The camera saves its photos
// so, and BitmapFactory reads them back; it has no JPEG codec (what the app writes is PNG, Png.cs).
namespace Android.Graphics
{
	static class Netpbm
	{
		public static void Write(Bitmap bitmap, Stream stream)
		{
			stream.Write(System.Text.Encoding.ASCII.GetBytes($"P6\n{bitmap.Width} {bitmap.Height}\n255\n"));
			var rgb = new byte[bitmap.Width * bitmap.Height * 3];
			for (int y = 0, i = 0; y < bitmap.Height; y++)
				for (int x = 0; x < bitmap.Width; x++, i += 3) {
					int c = bitmap.GetPixel(x, y);
					(rgb[i], rgb[i + 1], rgb[i + 2]) = ((byte)(c >> 16), (byte)(c >> 8), (byte)c);
				}
			stream.Write(rgb);
		}

		/// <summary>The bitmap in the file, or null when the file is not a P6 image.</summary>
		public static Bitmap Read(string path)
		{
			var bytes = File.ReadAllBytes(path);
			int at = 0;
			string Token()
			{
				while (at < bytes.Length && char.IsWhiteSpace((char)bytes[at]))
					at++;
				int start = at;
				while (at < bytes.Length && !char.IsWhiteSpace((char)bytes[at]))
					at++;
				return System.Text.Encoding.ASCII.GetString(bytes, start, at - start);
			}
			if (Token() != "P6" || !int.TryParse(Token(), out int width) || !int.TryParse(Token(), out int height) || Token() != "255"
				|| bytes.Length < ++at + width * height * 3)
				return null;
			var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++, at += 3)
					bitmap.SetPixel(x, y, unchecked((int)0xFF000000) | bytes[at] << 16 | bytes[at + 1] << 8 | bytes[at + 2]);
			return bitmap;
		}
	}
}
