// Stand-in for com.journeyapps.barcodescanner.BarcodeView with its callback (BarcodeCallback), Size
// and camera settings (camera.CameraSettings): a view over the stand-in device's camera. While it is
// resumed, each picture put in front of the camera is a preview frame (NV21); in continuous decoding
// every frame goes through the decoder factory's decoder, and each barcode found goes to the
// callback on the main thread.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Com.Google.Zxing;

namespace Com.Journeyapps.Barcodescanner
{
	[Register("com/journeyapps/barcodescanner/BarcodeCallback", "", "")]
	public interface IBarcodeCallback : IJavaObject
	{
		void BarcodeResult(BarcodeResult result);
		void PossibleResultPoints(IList<ResultPoint> resultPoints);
	}

	[Register("com/journeyapps/barcodescanner/Size", DoNotGenerateAcw = true)]
	public class Size : Java.Lang.Object
	{
		public Size(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; }
		public int Height { get; }
	}

	[Register("com/journeyapps/barcodescanner/BarcodeView", DoNotGenerateAcw = true)]
	public class BarcodeView : Android.Widget.FrameLayout
	{
		const int Nv21 = 17;

		IBarcodeCallback callback;
		bool previewing;

		public BarcodeView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public IDecoderFactory DecoderFactory { get; set; } = new DefaultDecoderFactory(null, null, null, 0);

		public Camera.CameraSettings CameraSettings { get; } = new Camera.CameraSettings();

		public Size FramingRectSize { get; set; }

		/// <summary>The part of the preview that is scanned: the whole view once the preview runs.</summary>
		public Rect PreviewFramingRect { get; private set; }

		public event EventHandler PreviewStartedEvent;

		public void DecodeContinuous(IBarcodeCallback callback) => this.callback = callback;

		/// <summary>Opens the device's camera and starts the preview.</summary>
		public void Resume()
		{
			if (previewing)
				return;
			previewing = true;
			Android.Host.Device.Current.Camera.PreviewFrame += OnPreviewFrame;
			Post(() => {
				PreviewFramingRect = new Rect(0, 0, Width, Height);
				PreviewStartedEvent?.Invoke(this, EventArgs.Empty);
			});
		}

		/// <summary>Stops the preview and lets go of the camera.</summary>
		public void Pause()
		{
			previewing = false;
			Android.Host.Device.Current.Camera.PreviewFrame -= OnPreviewFrame;
		}

		void OnPreviewFrame(Bitmap picture)
		{
			if (callback == null)
				return;
			int width = picture.Width, height = picture.Height;
			var frame = new byte[width * height * 3 / 2];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					int c = picture.GetPixel(x, y);
					frame[y * width + x] = (byte)((((c >> 16) & 0xFF) * 299 + ((c >> 8) & 0xFF) * 587 + (c & 0xFF) * 114) / 1000);
				}
			var sourceData = new SourceData(frame, width, height, Nv21, 0);
			var result = DecoderFactory.CreateDecoder(null).Decode(sourceData.CreateSource());
			if (result != null) {
				var target = callback;
				Post(() => target.BarcodeResult(new BarcodeResult(result, sourceData)));
			}
		}
	}
}

namespace Com.Journeyapps.Barcodescanner.Camera
{
	[Register("com/journeyapps/barcodescanner/camera/CameraSettings", DoNotGenerateAcw = true)]
	public class CameraSettings : Java.Lang.Object
	{
		public bool AutoFocusEnabled { get; set; }
	}
}
