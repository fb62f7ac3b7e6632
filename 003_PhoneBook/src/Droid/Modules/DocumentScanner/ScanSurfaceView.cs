/*
 * Runs a CameraX back-camera preview with a frame analyser and still-image capture, drawing the
 * detected document outline on an overlay. Each analysed frame is converted to an RGBA Mat, and
 * the native bridge looks for the largest quadrilateral. A valid shape is drawn and starts a 1500
 * ms countdown, while a missing or invalid one clears the overlay and cancels the countdown. When
 * the countdown ends, a JPEG is captured into ImagesFolder, frame analysis is unbound and the file
 * path is sent to Listener. Start must be called after LifecycleOwner, Listener and ImagesFolder
 * are set.
 */
using AndroidX.Camera.Core;
using AndroidX.Camera.Lifecycle;
using AndroidX.Camera.View;
using AndroidX.Core.Content;
using AndroidX.Lifecycle;
using OpenCV.Core;
using PhoneBook.Droid.Modules.DocumentScanner.Lib.UI.Components.ScanSurface;
using System;
using Google.Common.Util.Concurrent;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class ScanSurfaceView : Android.Widget.FrameLayout, ImageAnalysis.IAnalyzer, ImageCapture.IOnImageSavedCallback
    {
        /// <summary>
        /// Adapts Android's CountDownTimer to delegates so the tick and finish logic can live in
        /// ScheduleAutoCapture.
        /// </summary>
        private class MyTimer : Android.OS.CountDownTimer
        {
            readonly Action<long> onTick;
            readonly Action onFinish;

            public MyTimer(long millisInFuture, long countDownInterval, Action<long> onTick, Action onFinish) : base(millisInFuture, countDownInterval)
            {
                this.onTick = onTick;
                this.onFinish = onFinish;
            }

            public override void OnFinish()
            {
                onFinish();
            }

            public override void OnTick(long millisUntilFinished)
            {
                onTick(millisUntilFinished);
            }
        }

        /// <summary>
        /// Target width of analysis frames; the height is derived from the preview's aspect ratio
        /// in SetUseCases.
        /// </summary>
        const int IMAGE_ANALYSIS_SCALE_WIDTH = 400;
        /// <summary>
        /// Delay after a saved picture before isCapturing is cleared and auto capture can fire
        /// again.
        /// </summary>
        const long TIME_POST_PICTURE = 1500;

        OpenCvNativeBridge nativeClass = new OpenCvNativeBridge();
        int flashMode = ImageCapture.FlashModeOff;
        const long DEFAULT_TIME_POST_PICTURE = 1500L;
        MyTimer autoCaptureTimer;
        long millisLeft = 0;
        /// <summary>
        /// Keeps each valid frame from restarting the countdown; only the first valid frame after a
        /// cancel schedules it.
        /// </summary>
        bool isAutoCaptureScheduled;

        public ILifecycleOwner LifecycleOwner { get; set; }
        public IScanSurfaceListener Listener { get; set; }
        public bool IsAutoCaptureOn { get; set; } = true;
        public string ImagesFolder { get; set; }

        /// <summary>
        /// Set in TakePicture. AutoCapture skips while it is true, and it is cleared by a capture
        /// error or TIME_POST_PICTURE ms after a save.
        /// </summary>
        bool isCapturing;
        PreviewView viewFinder;
        ScanCanvasView scanCanvasView;
        ImageAnalysis imageAnalysis;
        ICamera camera;
        ImageCapture imageCapture;
        Preview preview;
        ProcessCameraProvider cameraProvider;
        Android.Util.Size previewSize;

        public ScanSurfaceView(Android.Content.Context context) : base(context)
        {
            Init();
        }

        public ScanSurfaceView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public ScanSurfaceView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        public ScanSurfaceView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        public ScanSurfaceView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init();
        }

        /// <summary>
        /// The overlay is added after the preview, so the FrameLayout draws it on top.
        /// </summary>
        void Init()
        {
            viewFinder = new PreviewView(Context);
            AddView(viewFinder);
            scanCanvasView = new ScanCanvasView(Context);
            AddView(scanCanvasView);
        }

        /// <summary>
        /// Unbinds every use case on the provider and rebuilds them all, so a repeated call does
        /// not bind duplicates.
        /// </summary>
        void BindCamera()
        {
            cameraProvider?.UnbindAll();
            camera = null;
            SetUseCases();
        }

        void SetImageCapture()
        {
            if (imageCapture != null)
            {
                if (cameraProvider?.IsBound(imageCapture) == true)
                {
                    cameraProvider?.Unbind(imageCapture);
                }
            }
            imageCapture = null;
            imageCapture = new ImageCapture.Builder().SetFlashMode(flashMode).Build();
        }

        void UnbindCamera()
        {
            cameraProvider?.Unbind(imageAnalysis);
        }

        /// <summary>
        /// The preview is 3:4 from the view width with integer division first: a width of 1080
        /// gives 1080 / 3 * 4 = 1440, and 1000 gives 333 * 4 = 1332. The analyser's ratio is then
        /// 0.75, so its height is ceil(400 / 0.75) = 534. With the analyser on the main executor,
        /// Analyze runs on the UI thread. KeepOnlyLatest drops frames that arrive while one is
        /// still being processed.
        /// </summary>
        void SetUseCases()
        {
            previewSize = new Android.Util.Size(Width, Width / 3 * 4);

            viewFinder.LayoutParameters = scanCanvasView.LayoutParameters = new LayoutParams(previewSize.Width, previewSize.Height, Android.Views.GravityFlags.CenterVertical);

            preview = new Preview.Builder().SetTargetResolution(previewSize).Build();
            preview.SetSurfaceProvider(viewFinder.SurfaceProvider);

            SetImageCapture();
            
            float ratio = (float)previewSize.Width / previewSize.Height;
            int width = IMAGE_ANALYSIS_SCALE_WIDTH;
            int height = (int)Math.Ceiling(width / ratio);
            imageAnalysis = new ImageAnalysis.Builder().SetBackpressureStrategy(ImageAnalysis.StrategyKeepOnlyLatest).SetTargetResolution(new Android.Util.Size(width, height)).Build();
            imageAnalysis.SetAnalyzer(ContextCompat.GetMainExecutor(Context), this);
            
            camera = cameraProvider.BindToLifecycle(LifecycleOwner, CameraSelector.DefaultBackCamera, preview, imageAnalysis, imageCapture);
        }

        /// <summary>
        /// Derives the outline's height from Y distances measured up from the bottom edge and its
        /// width from the X spread of the points, assuming points 0 to 3 come in the detector's
        /// order. An invalid shape clears the overlay and stops any countdown.
        /// </summary>
        void DrawLargestRect(MatOfPoint2f approx, Point[] points, Size stdSize)
        {
            var previewHeight = (float)stdSize.Height;
            var previewWidth = (float)stdSize.Width;
            //image height of Detected document
            var ratioHeight = (float)(Math.Max(previewHeight - points[0].Y, previewHeight - points[1].Y) - Math.Min(previewHeight - points[2].Y, previewHeight - points[3].Y));
            //image width of Detected document
            var ratioWidth = (float)(Math.Max(points[1].X, points[2].X) - Math.Min(points[0].X, points[3].X));
            var imageDetectionProperties = new ImageDetectionProperties(previewHeight, previewWidth, points[0], points[1], points[2], points[3], (int)ratioHeight, (int)ratioWidth);
            if (imageDetectionProperties.IsNotValidImage(approx))
            {
                scanCanvasView.ClearShape();
                CancelAutoCapture();
                return;
            }
            if (!isAutoCaptureScheduled)
                ScheduleAutoCapture();
            scanCanvasView.ShowShape(previewHeight, previewWidth, points);
        }

        /// <summary>
        /// Counts down DEFAULT_TIME_POST_PICTURE ms in 100 ms ticks. Any invalid or empty frame in
        /// between calls CancelAutoCapture, so a capture needs about 1.5 s of continuous valid
        /// detection.
        /// </summary>
        void ScheduleAutoCapture()
        {
            isAutoCaptureScheduled = true;
            millisLeft = 0L;
            autoCaptureTimer = new MyTimer(DEFAULT_TIME_POST_PICTURE, 100L,
                (long millisUntilFinished) =>
                {
                    if (millisUntilFinished != millisLeft)
                    {
                        millisLeft = millisUntilFinished;
                    }
                },
                () =>
                {
                    isAutoCaptureScheduled = false;
                    AutoCapture();
                }
                );
            autoCaptureTimer.Start();
        }

        /// <summary>
        /// An already running capture wins, and a finished countdown is dropped rather than queued.
        /// </summary>
        void AutoCapture()
        {
            if (isCapturing)
                return;
            CancelAutoCapture();
            TakePicture();
        }

        void CancelAutoCapture()
        {
            if (isAutoCaptureScheduled)
            {
                isAutoCaptureScheduled = false;
                autoCaptureTimer?.Cancel();
            }
        }

        void ClearAndInvalidateCanvas()
        {
            scanCanvasView.ClearShape();
        }

        /// <summary>
        /// The provider arrives asynchronously; the listener runs on the main executor, and
        /// cameraProvider is assigned before BindCamera, which dereferences it in SetUseCases.
        /// Binding failures go to Listener.OnError instead of propagating.
        /// </summary>
        void OpenCamera()
        {
            var cameraProviderFuture = ProcessCameraProvider.GetInstance(Context);

            cameraProviderFuture.AddListener(new MyRunnable(() =>
            {
                cameraProvider = (ProcessCameraProvider)cameraProviderFuture.Get();
                try
                {
                    BindCamera();
                }
                catch (Exception ex)
                {
                    Listener.OnError(ex);
                }
            }), ContextCompat.GetMainExecutor(Context));
        }

        /// <summary>
        /// The proxy is closed on every path, because an exception is caught rather than rethrown.
        /// CameraX delivers the next frame only after the current one is closed. The Mat is
        /// released right after detection, since only its size and the detected quad are needed
        /// afterwards.
        /// </summary>
        void ImageAnalysis.IAnalyzer.Analyze(IImageProxy image)
        {
            if (IsAutoCaptureOn)
            {
                try
                {
                    var tempMat = image.YuvToRgba();
                    var stdSize = tempMat.Size();
                    var quad = nativeClass.DetectLargestQuadrilateral(tempMat);
                    tempMat.Release();
                    if (quad != null)
                    {
                        DrawLargestRect(quad.Contour, quad.Points, stdSize);
                    }
                    else
                    {
                        ClearAndInvalidateCanvas();
                        CancelAutoCapture();
                    }
                }
                catch (Exception ex)
                {
                    Listener.OnError(ex);
                    ClearAndInvalidateCanvas();
                }
            }
            else
            {
                ClearAndInvalidateCanvas();
            }
            image.Close();
        }

        public Android.Util.Size DefaultTargetResolution => previewSize;

        /// <summary>
        /// The file name carries a timestamp to the second, and any existing file with that name is
        /// deleted first. The result comes back through this object's IOnImageSavedCallback on the
        /// main executor.
        /// </summary>
        public void TakePicture()
        {
            Listener.ScanSurfaceShowProgress();
            isCapturing = true;
            if (imageCapture == null)
                return;
            if (string.IsNullOrEmpty(ImagesFolder))
                return;
            var imageFile = new Java.IO.File(System.IO.Path.Combine(ImagesFolder, DateTime.Now.ToString("yyyyMMddTHHmmss") + ".jpeg"));
            imageFile.Delete();
            var outputOption = new ImageCapture.OutputFileOptions.Builder(imageFile).Build();
            imageCapture.TakePicture(outputOption, ContextCompat.GetMainExecutor(Context), this);
        }

        void ImageCapture.IOnImageSavedCallback.OnError(ImageCaptureException ex)
        {
            isCapturing = false;
            Listener.ScanSurfaceHideProgress();
            Listener.OnError(ex);
        }

        /// <summary>
        /// Unbinding analysis stops detection and further auto captures while the preview keeps
        /// running. isCapturing is cleared only after TIME_POST_PICTURE ms.
        /// </summary>
        void ImageCapture.IOnImageSavedCallback.OnImageSaved(ImageCapture.OutputFileResults results)
        {
            Listener.ScanSurfaceHideProgress();
            UnbindCamera();
            ClearAndInvalidateCanvas();
            Listener.ScanSurfacePictureTaken(results.SavedUri.Path);
            PostDelayed(() => { isCapturing = false;} , TIME_POST_PICTURE);
        }

        /// <summary>
        /// Posting waits until viewFinder can be measured. previewSize is set here first and then
        /// replaced in SetUseCases by the 3:4 size derived from this view's width.
        /// </summary>
        public void Start()
        {
            viewFinder.Post(() =>
            {
                ViewUtil.Measure(viewFinder);
                previewSize = new Android.Util.Size(viewFinder.Width, viewFinder.Height);
                OpenCamera();
            });
        }
    }
}
