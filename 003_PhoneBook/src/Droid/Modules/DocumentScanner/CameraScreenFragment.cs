/*
 * Runs the document camera screen. It loads the OpenCV native library once, shares a view model
 * with the rest of the activity, and asks for camera permission, starting the scan surface only
 * when that permission is granted. The surface reports back through the listener methods. A taken
 * picture becomes the view model's editing image before the crop fragment is pushed, and the
 * progress callbacks show or hide an overlay loader. View-model observers keep the auto button,
 * the thumbnail stack and the save button in step with the stored flag and images.
 */
using Android;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using OpenCV.Android;
using PhoneBook.Droid.Modules.DocumentScanner;
using PhoneBook.Droid.Modules.DocumentScanner.Lib.UI.Components.ScanSurface;
using PhoneBook.Droid.Utility.Lifecycle;
using PhoneBook.Droid.Utility;
using PhoneBook.Droid.Views;
using System;
using System.Linq;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class CameraScreenFragment : CustomizableFragment, IScanSurfaceListener
    {
        /// <summary>
        /// Static, so the native library is loaded at most once per process, however many fragments
        /// are created.
        /// </summary>
        private static bool libLoaded;
        public static CameraScreenFragment NewInstance()
        {
            if(!libLoaded)
            {
                // OpenCV's Java wrappers need this native library loaded before their first call,
                // so it is loaded here, before the fragment exists.
                Java.Lang.JavaSystem.LoadLibrary("opencv_java4");
                libLoaded = true;
            }
            return new CameraScreenFragment();
        }

        public override int StatusBarColorResId => Resource.Color.blueish;
        public override bool IsLightStatusBar => false;
        public override bool IsAppBarVisible => false;

        private string LogTag => nameof(CameraScreenFragment);

        private Button cancelButton, autoButton;
        private ScanSurfaceView scanSurfaceView;
        private LoaderView loaderView;
        
        /// <summary>
        /// Registered in OnCreate because activity-result launchers must be registered before the
        /// fragment is started; CheckForCameraPermissions only launches it.
        /// </summary>
        private AndroidX.Activity.Result.ActivityResultLauncher requestCameraPermissionLauncher;
        
        private DocumentScannerViewModel viewModel;

        private ThumbnailsView thumbnailsView;
        private View captureButton;
        private Button saveButton;

        public override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Comes from the activity's ViewModelProvider, so the instance outlives this fragment
            // and is shared with any other fragment of the activity that asks for it.
            viewModel = VMUtils.Get<DocumentScannerViewModel>(new ViewModelProvider(RequireActivity()));
            // Both observers are bound to this fragment's lifecycle. Each change re-renders
            // through the same methods that UpdateUI calls.
            viewModel.ImagesChanged.Observe(this, new LiveDataObserver<object>(arg =>
            {
                ApplyImagesToUI();
            }));
            viewModel.IsAutoCaptureOnLD.Observe(this, new LiveDataObserver<bool>(auto =>
            {
                ApplyAutoCapture();
            }));

            requestCameraPermissionLauncher = RegisterForActivityResult
            (new AndroidX.Activity.Result.Contract.ActivityResultContracts.RequestPermission(),
                new ActivityResultCallback<Java.Lang.Boolean>(result =>
                {
                    // If the permission is denied, nothing happens: the surface is never started.
                    if (result.BooleanValue())
                    {
                        // Permission is granted
                        StartCamera();
                    }
                }));
        }

        public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
              var fragview = inflater.Inflate(Resource.Layout.fragment_screen_camera, container, false) as ViewGroup;

              var menu = fragview.FindViewById<RelativeLayout>(Resource.Id.menu);
              menu.SetBackgroundColor(ViewUtil.WithAlpha(Color.Black, 0.5f));

              cancelButton = menu.FindViewById<Button>(Resource.Id.btnCancel);
              autoButton = menu.FindViewById<Button>(Resource.Id.btnAuto);

              scanSurfaceView = fragview.FindViewById<ScanSurfaceView>(Resource.Id.surface);
              // Handed over before OnViewCreated can start the surface, so the folder is known
              // before any capture.
              scanSurfaceView.ImagesFolder = viewModel.ImagesFolder;
            
              // Added as the last child, so it draws over the preview and the menu. Its visibility
              // is switched by the progress callbacks.
              loaderView = new LoaderView(Context);
              fragview.AddView(loaderView);
            
              thumbnailsView = fragview.FindViewById<ThumbnailsView>(Resource.Id.thumbsView);
              captureButton = fragview.FindViewById(Resource.Id.btnCapture);
              saveButton = fragview.FindViewById<Button>(Resource.Id.btnSave);
              saveButton.Background = ViewUtil.GetRoundedBgDrawable(Resource.Color.white, ViewUtil.DpToPxInt(14));

            return fragview;
        }

        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Owner and listener are set before the permission request can start the surface, so
            // its callbacks have a receiver.
            scanSurfaceView.LifecycleOwner = this;
            scanSurfaceView.Listener = this;

            UpdateUI();

            // If the permission is already granted, the launcher reports true without a dialog and
            // StartCamera runs at once. The request repeats whenever the view is recreated.
            CheckForCameraPermissions();
        }



        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // Every handler added here is removed in UnsubscribeEvents. Keep the two lists
            // identical so that no handler is attached twice.
            cancelButton.Click += CancelButton_Click;
            autoButton.Click += AutoButton_Click;
            thumbnailsView.Click += PreviewView_Click;
            captureButton.Click += CaptureButton_Click;
            saveButton.Click += SaveButton_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            
            cancelButton.Click -= CancelButton_Click;
            autoButton.Click -= AutoButton_Click;
            thumbnailsView.Click -= PreviewView_Click;
            captureButton.Click -= CaptureButton_Click;
            saveButton.Click -= SaveButton_Click;
        }

        private void CheckForCameraPermissions()
        {
            requestCameraPermissionLauncher.Launch(Manifest.Permission.Camera);
        }

        private void StartCamera()
        {
            scanSurfaceView.Start();
        }

        private void StartCroppingProcess(string savedPath)
        {
            // The surface callback can arrive after the fragment is detached; this guard skips the
            // fragment transaction in that case.
            if (IsAdded)
            {
                ImageModel editingImage = new ImageModel(savedPath);
                // The image reaches the crop fragment through the shared view model, not through
                // arguments, so it must be set before that fragment is added.
                viewModel.EditingImage = editingImage;
                
                ImageCropFragment fragment = ImageCropFragment.NewInstance();
                (Activity as BaseFragmentActivity).AddFragment(fragment, null);
            }
        }

        private void UpdateUI()
        {
            ApplyAutoCapture();
            ApplyImagesToUI();
        }

        private void ApplyAutoCapture()
        {
            // Reads the current LiveData value rather than the observer's argument, so UpdateUI
            // and the observer share one path.
            bool auto = viewModel.IsAutoCaptureOnLD.Value;

            scanSurfaceView.IsAutoCaptureOn = auto;

            autoButton.SetTypeface(auto ? Font.Bold : Font.Regular, TypefaceStyle.Normal);
            autoButton.SetTextColor(GetColor(auto ? Resource.Color.green : Resource.Color.white));
        }

        private void ApplyImagesToUI()
        {
            // Example: one image gives the plain save label, and three images give the label
            // followed by " (3)". With no images, both the thumbnails and the save button are
            // gone.
            if (viewModel.Images.Any())
            {
                thumbnailsView.SetData(viewModel.Images);
                ViewUtil.MakeVisible(thumbnailsView);
            
                string text = GetText(Resource.String.save);
                if (viewModel.Images.Count > 1)
                    text += $" ({viewModel.Images.Count})";
            
                saveButton.Text = text;
                ViewUtil.MakeVisible(saveButton);
            }
            else
            {
                ViewUtil.MakeGone(thumbnailsView);
                ViewUtil.MakeGone(saveButton);
            }
        }

        private void ShowLoader() => ViewUtil.MakeVisible(loaderView);
        private void HideLoader() => ViewUtil.MakeGone(loaderView);

        void IScanSurfaceListener.ScanSurfacePictureTaken(string savedPath) => StartCroppingProcess(savedPath);

        void IScanSurfaceListener.ScanSurfaceShowProgress() => ShowLoader();
        void IScanSurfaceListener.ScanSurfaceHideProgress() => HideLoader();

        void IScanSurfaceListener.OnError(Exception ex)
        {
            global::Utility.Logger.LogManager.LogError(LogTag, ex.ToString());
        }

        private void CancelButton_Click(object sender, EventArgs e) => Activity?.OnBackPressedDispatcher.OnBackPressed();

        /// <summary>
        /// Only flips the stored flag. The IsAutoCaptureOnLD observer then updates the surface and
        /// the button.
        /// </summary>
        private void AutoButton_Click(object sender, EventArgs e) => viewModel.IsAutoCaptureOnLD.SetValue(!viewModel.IsAutoCaptureOnLD.Value);

        private void PreviewView_Click(object sender, EventArgs e)
        {
            // Same attachment guard as StartCroppingProcess before the page list is pushed.
            if (IsAdded)
            {
                ScannedPagesFragment fragment = ScannedPagesFragment.NewInstance();
                (Activity as BaseFragmentActivity).AddFragment(fragment, null);
            }
        }

        void CaptureButton_Click(object sender, EventArgs e) => scanSurfaceView.TakePicture();

        /// <summary>
        /// The host activity is cast to DocumentScannerActivity, and the save itself is that
        /// activity's OnSave.
        /// </summary>
        void SaveButton_Click(object sender, EventArgs e) => (Activity as DocumentScannerActivity).OnSave();
    }
}
