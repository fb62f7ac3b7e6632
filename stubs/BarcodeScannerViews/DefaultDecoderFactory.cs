// Stand-in for com.journeyapps.barcodescanner.DefaultDecoderFactory: makes the decoder that reads
// each preview frame. It hands on a plain multi-format reader: the formats, hints and character set
// it is given are kept but not passed on (zxing reads QR codes and the other formats alike).
using Android.Runtime;
using Com.Google.Zxing;

namespace Com.Journeyapps.Barcodescanner
{
	[Register("com/journeyapps/barcodescanner/DefaultDecoderFactory", DoNotGenerateAcw = true)]
	public class DefaultDecoderFactory : Java.Lang.Object, IDecoderFactory
	{
		public DefaultDecoderFactory(ICollection<BarcodeFormat> decodeFormats, IDictionary<DecodeHintType, object> hints, string characterSet, int scanType)
		{
		}

		public Decoder CreateDecoder(IDictionary<DecodeHintType, object> hints) => new Decoder(new MultiFormatReader());
	}
}
