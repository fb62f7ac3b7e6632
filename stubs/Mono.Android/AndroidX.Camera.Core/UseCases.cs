// Stand-in for AndroidX.Camera.Core (CameraX): the use cases (preview, image analysis, image
// capture), the camera selector and the frames. They work on the stand-in device's camera
// (Android.Host.Camera): analysis gets the pictures it is shown, a capture saves the picture in front
// of it.
using Android.Graphics;
using Android.Runtime;
using Java.Nio;
using Java.Util.Concurrent;

namespace AndroidX.Camera.Core
{
	[Register("androidx/camera/core/UseCase", DoNotGenerateAcw = true)]
	public abstract class UseCase : Java.Lang.Object
	{
	}

	[Register("androidx/camera/core/Camera", "", "")]
	public interface ICamera : IJavaObject
	{
	}

	[Register("androidx/camera/core/CameraSelector", DoNotGenerateAcw = true)]
	public sealed class CameraSelector : Java.Lang.Object
	{
		public static CameraSelector DefaultBackCamera { get; } = new CameraSelector();
	}

	[Register("androidx/camera/core/Preview", DoNotGenerateAcw = true)]
	public sealed class Preview : UseCase
	{
		public ISurfaceProvider SurfaceProvider { get; private set; }

		public void SetSurfaceProvider(ISurfaceProvider provider) => SurfaceProvider = provider;

		[Register("androidx/camera/core/Preview$SurfaceProvider", "", "")]
		public interface ISurfaceProvider : IJavaObject
		{
		}

		[Register("androidx/camera/core/Preview$Builder", DoNotGenerateAcw = true)]
		public sealed class Builder : Java.Lang.Object
		{
			public Builder SetTargetResolution(Android.Util.Size resolution) => this;

			public Preview Build() => new Preview();
		}
	}

	[Register("androidx/camera/core/ImageProxy", "", "")]
	public interface IImageProxy : IJavaObject
	{
		int Format { get; }
		int Width { get; }
		int Height { get; }
		IImageProxyPlaneProxy[] GetPlanes();
		void Close();
	}

	[Register("androidx/camera/core/ImageProxy$PlaneProxy", "", "")]
	public interface IImageProxyPlaneProxy : IJavaObject
	{
		ByteBuffer Buffer { get; }
		int RowStride { get; }
		int PixelStride { get; }
	}

	[Register("androidx/camera/core/ImageAnalysis", DoNotGenerateAcw = true)]
	public sealed class ImageAnalysis : UseCase
	{
		public const int StrategyKeepOnlyLatest = 0;

		IExecutor executor;
		IAnalyzer analyzer;

		public void SetAnalyzer(IExecutor executor, IAnalyzer analyzer)
		{
			this.executor = executor;
			this.analyzer = analyzer;
		}

		/// <summary>
		/// The picture to the analyzer as a YUV_420_888 frame (BT.601) laid out as most cameras
		/// give it: the chroma interleaved (NV21), U and V planes over the same bytes, pixel stride 2.
		/// </summary>
		internal void Deliver(Bitmap picture)
		{
			if (analyzer == null)
				return;
			var frame = new Frame(picture);
			var target = analyzer;
			executor.Execute(new Java.Lang.Runnable(() => target.Analyze(frame)));
		}

		[Register("androidx/camera/core/ImageAnalysis$Analyzer", "", "")]
		public interface IAnalyzer : IJavaObject
		{
			void Analyze(IImageProxy image);
		}

		[Register("androidx/camera/core/ImageAnalysis$Builder", DoNotGenerateAcw = true)]
		public sealed class Builder : Java.Lang.Object
		{
			/// <summary>
			/// Backpressure strategy and target resolution are ignored: each Deliver call gives a
			/// new frame the size of the picture, rounded down to even width and height (a 641 by
			/// 481 picture gives 640 by 480).
			/// </summary>
			public Builder SetBackpressureStrategy(int strategy) => this;

			public Builder SetTargetResolution(Android.Util.Size resolution) => this;

			public ImageAnalysis Build() => new ImageAnalysis();
		}

		sealed class Frame : Java.Lang.Object, IImageProxy
		{
			readonly Plane[] planes;

			public Frame(Bitmap picture)
			{
				Width = picture.Width / 2 * 2;
				Height = picture.Height / 2 * 2;
				byte[] y = new byte[Width * Height], vu = new byte[Width * Height / 2];
				for (int row = 0; row < Height; row++)
					for (int col = 0; col < Width; col++) {
						int c = picture.GetPixel(col, row), r = (c >> 16) & 0xFF, g = (c >> 8) & 0xFF, b = c & 0xFF;
						y[row * Width + col] = (byte)Math.Clamp((66 * r + 129 * g + 25 * b + 128 >> 8) + 16, 0, 255);
						if (row % 2 == 0 && col % 2 == 0) {
							int i = row / 2 * Width + col;
							vu[i] = (byte)Math.Clamp((112 * r - 94 * g - 18 * b + 128 >> 8) + 128, 0, 255);
							vu[i + 1] = (byte)Math.Clamp((-38 * r - 74 * g + 112 * b + 128 >> 8) + 128, 0, 255);
						}
					}
				var chroma = ByteBuffer.AllocateDirect(vu.Length + 1).Put(vu).Position(0);
				planes = new[] {
					new Plane(ByteBuffer.AllocateDirect(y.Length).Put(y).Position(0), Width, 1),
					new Plane(chroma.Position(1).Slice(), Width, 2),
					new Plane(chroma.Position(0).Slice(), Width, 2),
				};
			}

			public int Format => (int)ImageFormatType.Yuv420888;
			public int Width { get; }
			public int Height { get; }
			public IImageProxyPlaneProxy[] GetPlanes() => planes;
			/// <summary>
			/// Close does nothing, and frames keep coming before it is called, unlike CameraX,
			/// which holds back further images until the analyzer closes the current one.
			/// </summary>
			public void Close() { }
		}

		sealed class Plane : Java.Lang.Object, IImageProxyPlaneProxy
		{
			public Plane(ByteBuffer buffer, int rowStride, int pixelStride)
			{
				Buffer = buffer;
				RowStride = rowStride;
				PixelStride = pixelStride;
			}

			public ByteBuffer Buffer { get; }
			public int RowStride { get; }
			public int PixelStride { get; }
		}
	}

	[Register("androidx/camera/core/ImageCaptureException", DoNotGenerateAcw = true)]
	public class ImageCaptureException : Java.Lang.Exception
	{
		public ImageCaptureException(string message) : base(message) { }
	}

	[Register("androidx/camera/core/ImageCapture", DoNotGenerateAcw = true)]
	public sealed class ImageCapture : UseCase
	{
		public const int FlashModeOff = 2;

		/// <summary>
		/// Saves the picture in front of the device's camera into the options' file, as a binary
		/// netpbm image (P6, the stand-in has no JPEG encoder); no picture gives the callback an error.
		/// </summary>
		public void TakePicture(OutputFileOptions options, IExecutor executor, IOnImageSavedCallback callback)
		{
			var picture = Android.Host.Device.Current?.Camera.Picture;
			if (picture == null) {
				executor.Execute(new Java.Lang.Runnable(() => callback.OnError(new ImageCaptureException("The camera sees nothing"))));
				return;
			}
			using (var stream = System.IO.File.Create(options.File.AbsolutePath))
				Android.Graphics.Netpbm.Write(picture, stream);
			var results = new OutputFileResults(Android.Net.Uri.FromFile(options.File));
			executor.Execute(new Java.Lang.Runnable(() => callback.OnImageSaved(results)));
		}

		[Register("androidx/camera/core/ImageCapture$OnImageSavedCallback", "", "")]
		public interface IOnImageSavedCallback : IJavaObject
		{
			void OnImageSaved(OutputFileResults outputFileResults);
			void OnError(ImageCaptureException exception);
		}

		[Register("androidx/camera/core/ImageCapture$OutputFileOptions", DoNotGenerateAcw = true)]
		public sealed class OutputFileOptions : Java.Lang.Object
		{
			internal Java.IO.File File { get; init; }

			[Register("androidx/camera/core/ImageCapture$OutputFileOptions$Builder", DoNotGenerateAcw = true)]
			public sealed class Builder : Java.Lang.Object
			{
				readonly Java.IO.File file;

				public Builder(Java.IO.File file) => this.file = file;

				public OutputFileOptions Build() => new OutputFileOptions { File = file };
			}
		}

		[Register("androidx/camera/core/ImageCapture$OutputFileResults", DoNotGenerateAcw = true)]
		public sealed class OutputFileResults : Java.Lang.Object
		{
			internal OutputFileResults(Android.Net.Uri savedUri) => SavedUri = savedUri;

			public Android.Net.Uri SavedUri { get; }
		}

		[Register("androidx/camera/core/ImageCapture$Builder", DoNotGenerateAcw = true)]
		public sealed class Builder : Java.Lang.Object
		{
			/// <summary>
			/// The flash mode is ignored.
			/// </summary>
			public Builder SetFlashMode(int flashMode) => this;

			public ImageCapture Build() => new ImageCapture();
		}
	}
}
