/*
 * Wraps a camera barcode view set up to decode only QR codes, with TryHarder decoding and
 * autofocus. Scan registers continuous decoding on its first call and resumes the camera on every
 * call; Pause stops the camera. Each decoded result vibrates the device and is raised through
 * ValueDecoded. The latest result and its bitmap stay alive until the next result replaces them or
 * the view is disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Com.Google.Zxing;
using Com.Journeyapps.Barcodescanner;

using Utility;

namespace PhoneBook.Droid.Views
{
	public class QrScannerView : FrameLayout, IBarcodeCallback
	{
		private readonly BarcodeView barcodeView;
		/// <summary>
		/// Set once Start has registered the callbacks, so repeated Scan calls do not subscribe
		/// again.
		/// </summary>
		private bool isStarted;
		private readonly System.Reactive.Disposables.CompositeDisposable disposables = new System.Reactive.Disposables.CompositeDisposable();
		private readonly System.Reactive.Disposables.SerialDisposable latestResult = new System.Reactive.Disposables.SerialDisposable();

		public QrScannerView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Inflate(Context, Resource.Layout.scanner, this);
			barcodeView = FindViewById<BarcodeView>(Resource.Id.barcodeView);
			// Restricts decoding to QR codes and reads their content as UTF-8.
			barcodeView.DecoderFactory = new DefaultDecoderFactory(new List<BarcodeFormat> { BarcodeFormat.QrCode },
				new Dictionary<DecodeHintType, object> { { DecodeHintType.TryHarder, true } }, "UTF-8", default);

			barcodeView.CameraSettings.AutoFocusEnabled = true;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Releases the latest scan result and its bitmap, and anything else gathered during the view's lifetime.
			latestResult.Dispose();
			disposables.Dispose();
		}

		public async Task Scan()
		{
			if (!isStarted)
			{
				await Start();
			}

			barcodeView.Resume();
		}

		public void Pause()
		{
			barcodeView.Pause();
		}

		private async Task Start()
		{
			// With continuous decoding, each result reaches this view through BarcodeResult.
			barcodeView.DecodeContinuous(this);
			barcodeView.PreviewStartedEvent += BarcodeView_PreviewStartedEvent;

			isStarted = true;
		}

		private void BarcodeView_PreviewStartedEvent(object sender, EventArgs e)
		{
			// Once the preview starts, the framing size is set from the width and height of the
			// preview framing rectangle.
			barcodeView.FramingRectSize = new Com.Journeyapps.Barcodescanner.Size(barcodeView.PreviewFramingRect.Width(), barcodeView.PreviewFramingRect.Height());
		}

		private async Task ProcessScannedQr(BarcodeResult result)
		{
			// The latest result is held until the next one arrives or the view is disposed, so it
			// stays usable by ValueDecoded handlers.
			latestResult.Disposable = new System.Reactive.Disposables.CompositeDisposable(result, result.Bitmap);

			Vibrate();

			ValueDecoded?.Invoke(this, result);

			await Task.Delay(10);
		}

		private void Vibrate()
		{
			// On API level S and later, the vibrator comes from VibratorManager; earlier levels
			// use the older vibrator service. Either path can yield null, and then nothing
			// happens.
			using (var v = Build.VERSION.SdkInt >= BuildVersionCodes.S ? (Context?.GetSystemService(Context.VibratorManagerService) as VibratorManager)?.DefaultVibrator
					: Context?.GetSystemService(Context.VibratorService) as Vibrator)
			{
				if (v == null)
				{
					return;
				}
				// A single 100 ms pulse at the default strength.
				v.Vibrate(VibrationEffect.CreateOneShot(100, (int)VibrationEffect.DefaultAmplitude));
			}
		}

		public event EventHandler<BarcodeResult> ValueDecoded;

		/// <summary>
		/// The scanner callback returns at once, and the processing task runs without being
		/// awaited.
		/// </summary>
		public void BarcodeResult(BarcodeResult result) => ProcessScannedQr(result).DoNotAwait();

		public void PossibleResultPoints(IList<ResultPoint> p0)
		{
		}
	}
}
