using Android.App;
using Android.Graphics;
using Android.Host;
using PhoneBook.Droid.Modules.DocumentScanner;
using PhoneBook.Droid.Modules.DocumentScanner.Lib.UI.Components.ScanSurface;
using PhoneBook.Droid.Views;
using Xunit;

namespace PhoneBook.Tests;

/// <summary>Tests that start the stand-in device: it is one per process and owns HOME, so they run alone.</summary>
[CollectionDefinition("Device", DisableParallelization = true)]
public class DeviceCollection
{
}

[Collection("Device")]
public class ScannerTests
{
    const int Dark = unchecked((int)0xFF202020), Light = unchecked((int)0xFFE0E0E0);

    sealed class Listener : IScanSurfaceListener
    {
        public string SavedPath;
        public Exception Error;
        public void ScanSurfacePictureTaken(string savedPath) => SavedPath = savedPath;
        public void ScanSurfaceShowProgress() { }
        public void ScanSurfaceHideProgress() { }
        public void OnError(Exception ex) => Error = ex;
    }

    static Device StartDevice() =>
        // The app's own start screens are not in the build yet: the device opens a bare activity
        // to hold the scanner's views, as the scanner's screens do.
        Device.Start(typeof(PhoneBook.Droid.Resource).Assembly, System.IO.Path.Combine(TestHome.Path, "device"), launcher: typeof(Activity));

    static bool IsLeft(float[] a, float[] b, int x, int y) => (b[0] - a[0]) * (y - a[1]) - (b[1] - a[1]) * (x - a[0]) > 0;

    /// <summary>A camera frame: a dark quadrilateral page (corners clockwise) on a light ground.</summary>
    static Bitmap Page(float[][] corners)
    {
        var page = Bitmap.CreateBitmap(400, 534, Bitmap.Config.Argb8888);
        for (int y = 0; y < page.Height; y++)
            for (int x = 0; x < page.Width; x++)
                page.SetPixel(x, y, Enumerable.Range(0, 4).All(i => IsLeft(corners[i], corners[(i + 1) % 4], x, y)) ? Dark : Light);
        return page;
    }

    [OpenCvFact]
    public void CameraFrameOfAPageIsCapturedAndCroppedToThePage()
    {
        var device = StartDevice();
        try
        {
            var listener = new Listener();
            var surface = new ScanSurfaceView(device.TopActivity) { ImagesFolder = Directory.CreateDirectory(System.IO.Path.Combine(device.DataDir, "docscan")).FullName, Listener = listener };
            surface.Layout(0, 0, 1080, 1440);
            surface.Start();
            device.RunUntilIdle();

            // A page too far away (under 70% of the frame's width) is not photographed.
            device.Camera.Show(Page([[120, 150], [280, 155], [278, 380], [122, 376]]));
            device.RunUntilIdle();
            Assert.Null(listener.SavedPath);

            // A page held slightly askew: the page is found, stays for the countdown and is photographed.
            device.Camera.Show(Page([[50, 60], [350, 70], [345, 470], [55, 465]]));
            device.RunUntilIdle();
            Assert.Null(listener.Error);
            Assert.NotNull(listener.SavedPath);

            // The crop as ImageCropFragment does it: the page's corners in the photo, then the warp.
            var photo = BitmapFactory.DecodeFile(listener.SavedPath);
            var bridge = new OpenCvNativeBridge();
            var p = bridge.GetContourEdgePoints(photo);
            Assert.Equal(4, p.Count);
            var cropped = bridge.GetScannedBitmap(photo, p[0].X, p[0].Y, p[1].X, p[1].Y, p[2].X, p[2].Y, p[3].X, p[3].Y);
            Assert.InRange(cropped.Width, 290, 310);
            Assert.InRange(cropped.Height, 390, 410);
            Assert.All(new[] { (8, 8), (cropped.Width - 8, 8), (cropped.Width - 8, cropped.Height - 8), (8, cropped.Height - 8), (150, 200) },
                c => Assert.Equal(Dark, cropped.GetPixel(c.Item1, c.Item2)));
        }
        finally
        {
            device.Stop();
        }
    }

    [Fact]
    public void QrCodeInFrontOfTheCameraGivesItsTextToTheScannersHandler()
    {
        var device = StartDevice();
        try
        {
            // A part of a QR series as QrScanFragment reads it: a JSON header line, then the data.
            const string text = "{\"Count\":2,\"Number\":1}\nMIIBAgEBMA0GCSqGSIb3DQEBAQUA";
            var matrix = new ZXing.QrCode.QRCodeWriter().encode(text, ZXing.BarcodeFormat.QR_CODE, 240, 240);
            var code = Bitmap.CreateBitmap(matrix.Width, matrix.Height, Bitmap.Config.Argb8888);
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    code.SetPixel(x, y, matrix[x, y] ? Dark : Light);

            var scanner = new QrScannerView(device.TopActivity, null);
            string decoded = null;
            scanner.ValueDecoded += (sender, result) => decoded = result.Text;
            _ = scanner.Scan();
            device.RunUntilIdle();
            device.Camera.Show(code);
            device.RunUntilIdle();
            Assert.Equal(text, decoded);

            // Paused, the scanner lets go of the camera and reads nothing more.
            decoded = null;
            scanner.Pause();
            device.Camera.Show(code);
            device.RunUntilIdle();
            Assert.Null(decoded);
        }
        finally
        {
            device.Stop();
        }
    }
}
