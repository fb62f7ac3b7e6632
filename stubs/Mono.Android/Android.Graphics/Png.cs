// The image file format of what the app writes (Bitmap.Compress, whatever format it asks: the
// stand-in has no JPEG codec): PNG, which BitmapFactory reads back and PDF writers read. 8-bit,
// not interlaced, through .NET's zlib.
using System.Buffers.Binary;
using System.IO.Compression;

namespace Android.Graphics
{
	static class Png
	{
		static readonly byte[] Signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

		/// <summary>Writes the bitmap as RGBA.</summary>
		public static void Write(Bitmap bitmap, Stream stream)
		{
			stream.Write(Signature);
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, bitmap.Width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), bitmap.Height);
			(header[8], header[9]) = (8, 6);
			Chunk(stream, "IHDR", header);
			var data = new MemoryStream();
			using (var zlib = new ZLibStream(data, CompressionLevel.Fastest, true)) {
				var row = new byte[1 + bitmap.Width * 4];
				for (int y = 0; y < bitmap.Height; y++) {
					for (int x = 0, i = 1; x < bitmap.Width; x++, i += 4) {
						int c = bitmap.GetPixel(x, y);
						(row[i], row[i + 1], row[i + 2], row[i + 3]) = ((byte)(c >> 16), (byte)(c >> 8), (byte)c, (byte)(c >> 24));
					}
					zlib.Write(row);
				}
			}
			Chunk(stream, "IDAT", data.ToArray());
			Chunk(stream, "IEND", new byte[0]);
		}

		static void Chunk(Stream stream, string type, byte[] data)
		{
			var bytes = new byte[data.Length + 12];
			BinaryPrimitives.WriteInt32BigEndian(bytes, data.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, bytes, 4);
			data.CopyTo(bytes, 8);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in bytes.AsSpan(4, data.Length + 4)) {
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
			}
			BinaryPrimitives.WriteUInt32BigEndian(bytes.AsSpan(data.Length + 8), ~crc);
			stream.Write(bytes);
		}

		/// <summary>The bitmap in the file, or null when the file is not an 8-bit grey, RGB or RGBA PNG.</summary>
		public static Bitmap Read(string path)
		{
			var bytes = File.ReadAllBytes(path);
			if (bytes.Length < 33 || !bytes.AsSpan(0, 8).SequenceEqual(Signature))
				return null;
			int width = 0, height = 0, channels = 0;
			var data = new MemoryStream();
			for (int at = 8; at + 12 <= bytes.Length; at += BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(at)) + 12) {
				string type = System.Text.Encoding.ASCII.GetString(bytes, at + 4, 4);
				if (type == "IHDR") {
					width = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(at + 8));
					height = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(at + 12));
					// A bit depth other than 8, an interlaced image, or a colour type such as
					// palette gives 0 channels, so Read returns null; Android's BitmapFactory
					// decodes those files.
					channels = bytes[at + 16] != 8 || bytes[at + 20] != 0 ? 0 : bytes[at + 17] switch { 0 => 1, 2 => 3, 4 => 2, 6 => 4, _ => 0 };
				} else if (type == "IDAT") {
					data.Write(bytes, at + 8, BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(at)));
				}
			}
			if (channels == 0)
				return null;
			int stride = width * channels;
			var raw = new byte[height * (stride + 1)];
			data.Position = 0;
			using (var zlib = new ZLibStream(data, CompressionMode.Decompress))
				zlib.ReadExactly(raw);
			var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
			for (int y = 0; y < height; y++) {
				int row = y * (stride + 1) + 1, above = row - stride - 1;
				for (int i = 0; i < stride; i++) {
					int a = i >= channels ? raw[row + i - channels] : 0, b = y > 0 ? raw[above + i] : 0, c = y > 0 && i >= channels ? raw[above + i - channels] : 0;
					int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
					raw[row + i] += (byte)(raw[row - 1] switch { 1 => a, 2 => b, 3 => (a + b) / 2, 4 => pa <= pb && pa <= pc ? a : pb <= pc ? b : c, _ => 0 });
				}
				for (int x = 0; x < width; x++) {
					int i = row + x * channels;
					int alpha = channels % 2 == 0 ? raw[i + channels - 1] : 255;
					int rgb = channels < 3 ? raw[i] * 0x010101 : raw[i] << 16 | raw[i + 1] << 8 | raw[i + 2];
					bitmap.SetPixel(x, y, alpha << 24 | rgb);
				}
			}
			return bitmap;
		}
	}
}
