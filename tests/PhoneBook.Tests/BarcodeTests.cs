using Com.Google.Zxing;
using Com.Journeyapps.Barcodescanner;
using Xunit;

namespace PhoneBook.Tests;

public class BarcodeTests
{
    [Fact]
    public void QrFrameDecodesToItsTextThroughBarcodeResult()
    {
        // A series part as the QR import reads it: a JSON header line, then the data.
        const string text = "{\"Count\":2,\"Number\":1}\nMIIBAgEBMA0GCSqGSIb3DQEBAQUA";
        var matrix = new ZXing.QrCode.QRCodeWriter().encode(text, ZXing.BarcodeFormat.QR_CODE, 240, 240);
        // An NV21 camera frame: the luminance plane, then the chroma.
        var frame = new byte[matrix.Width * matrix.Height * 3 / 2];
        for (int y = 0; y < matrix.Height; y++)
            for (int x = 0; x < matrix.Width; x++)
                frame[y * matrix.Width + x] = matrix[x, y] ? (byte)0 : (byte)255;

        var source = new SourceData(frame, matrix.Width, matrix.Height, 17, 0);
        var result = new BarcodeResult(new Decoder(new MultiFormatReader()).Decode(source.CreateSource()), source);

        Assert.Equal(text, result.Text);
    }
}
