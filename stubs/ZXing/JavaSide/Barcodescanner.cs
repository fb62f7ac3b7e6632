// Stand-in for the zxing Android scanner library (com.journeyapps.barcodescanner) on the Java side
// of the bridge: a camera frame, its decoder and the result that 004's BarcodeResult stands for,
// over ZXing.Net.
using Android.Graphics;
using Java.Interop;
using JavaSide.Zxing;

namespace JavaSide.Barcodescanner
{
	/// <summary>A camera preview frame: its luminance plane comes first (NV21).</summary>
	[JavaClass("com/journeyapps/barcodescanner/SourceData")]
	public class SourceData
	{
		readonly byte[] data;
		readonly int dataWidth, dataHeight;

		[JavaMember("<init>.([BIIII)V")]
		public SourceData(byte[] data, int dataWidth, int dataHeight, int imageFormat, int rotation)
		{
			this.data = data;
			this.dataWidth = dataWidth;
			this.dataHeight = dataHeight;
		}

		/// <summary>
		/// The whole frame as a luminance source: no crop rectangle is ever set here, and the
		/// rotation is not applied (a barcode reads the same turned).
		/// </summary>
		[JavaMember("createSource.()Lcom/google/zxing/PlanarYUVLuminanceSource;")]
		public PlanarYUVLuminanceSource CreateSource() =>
			new PlanarYUVLuminanceSource(data, dataWidth, dataHeight, 0, 0, dataWidth, dataHeight, false);

		/// <summary>The frame as a grey bitmap, every scaleFactor-th pixel of each row and column.</summary>
		public Bitmap GetBitmap(int scaleFactor)
		{
			int width = dataWidth / scaleFactor, height = dataHeight / scaleFactor;
			var pixels = new int[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					int luminance = data[y * scaleFactor * dataWidth + x * scaleFactor];
					pixels[y * width + x] = unchecked((int)0xFF000000) | luminance << 16 | luminance << 8 | luminance;
				}
			var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
			bitmap.SetPixels(pixels, 0, width, 0, 0, width, height);
			return bitmap;
		}
	}

	[JavaClass("com/journeyapps/barcodescanner/Decoder")]
	public class Decoder
	{
		readonly ZXing.Reader reader;

		[JavaMember("<init>.(Lcom/google/zxing/Reader;)V")]
		public Decoder(Reader reader) => this.reader = reader.Value;

		/// <summary>The barcode found in the source, or null.</summary>
		[JavaMember("decode.(Lcom/google/zxing/LuminanceSource;)Lcom/google/zxing/Result;")]
		public Result Decode(LuminanceSource source)
		{
			var bitmap = new ZXing.BinaryBitmap(new ZXing.Common.HybridBinarizer(source.Value));
			try {
				var result = reader is ZXing.MultiFormatReader multi ? multi.decodeWithState(bitmap) : reader.decode(bitmap);
				return result == null ? null : new Result(result);
			} finally {
				reader.reset();
			}
		}
	}

	[JavaClass("com/journeyapps/barcodescanner/BarcodeResult")]
	public class BarcodeResult
	{
		const int ScaleFactor = 2;

		readonly Result result;
		readonly SourceData sourceData;

		[JavaMember("<init>.(Lcom/google/zxing/Result;Lcom/journeyapps/barcodescanner/SourceData;)V")]
		public BarcodeResult(Result result, SourceData sourceData)
		{
			this.result = result;
			this.sourceData = sourceData;
		}

		[JavaMember("getText.()Ljava/lang/String;")]
		public string GetText() => result.Value.Text;

		[JavaMember("getBitmap.()Landroid/graphics/Bitmap;")]
		public Bitmap GetBitmap() => sourceData.GetBitmap(ScaleFactor);
	}
}
