// Stand-in for zxing's core (com.google.zxing) on the Java side of the bridge: the objects that the
// peers in Com.Google.Zxing.cs stand for, handing on to ZXing.Net.
using Java.Interop;

namespace JavaSide.Zxing
{
	[JavaClass("com/google/zxing/BarcodeFormat")]
	public sealed class BarcodeFormat
	{
		[JavaMember("QR_CODE.Lcom/google/zxing/BarcodeFormat;")]
		public static readonly BarcodeFormat QR_CODE = new BarcodeFormat(ZXing.BarcodeFormat.QR_CODE);

		public ZXing.BarcodeFormat Value { get; }

		BarcodeFormat(ZXing.BarcodeFormat value) => Value = value;
	}

	[JavaClass("com/google/zxing/DecodeHintType")]
	public sealed class DecodeHintType
	{
		[JavaMember("TRY_HARDER.Lcom/google/zxing/DecodeHintType;")]
		public static readonly DecodeHintType TRY_HARDER = new DecodeHintType(ZXing.DecodeHintType.TRY_HARDER);

		public ZXing.DecodeHintType Value { get; }

		DecodeHintType(ZXing.DecodeHintType value) => Value = value;
	}

	[JavaClass("com/google/zxing/Result")]
	public sealed class Result
	{
		public ZXing.Result Value { get; }

		public Result(ZXing.Result value) => Value = value;
	}

	[JavaClass("com/google/zxing/LuminanceSource")]
	public abstract class LuminanceSource
	{
		public abstract ZXing.LuminanceSource Value { get; }
	}

	[JavaClass("com/google/zxing/PlanarYUVLuminanceSource")]
	public sealed class PlanarYUVLuminanceSource : LuminanceSource
	{
		public override ZXing.LuminanceSource Value { get; }

		public PlanarYUVLuminanceSource(byte[] yuvData, int dataWidth, int dataHeight, int left, int top, int width, int height, bool reverseHorizontal) =>
			Value = new ZXing.PlanarYUVLuminanceSource(yuvData, dataWidth, dataHeight, left, top, width, height, reverseHorizontal);
	}

	[JavaClass("com/google/zxing/Reader")]
	public interface Reader
	{
		ZXing.Reader Value { get; }
	}

	[JavaClass("com/google/zxing/MultiFormatReader")]
	public sealed class MultiFormatReader : Reader
	{
		/// <summary>
		/// Each reader wraps its own ZXing.Net MultiFormatReader with no hints set, and this stub
		/// offers neither zxing's decode nor its setHints.
		/// </summary>
		public ZXing.Reader Value { get; } = new ZXing.MultiFormatReader();

		[JavaMember("<init>.()V")]
		public MultiFormatReader()
		{
		}
	}
}
