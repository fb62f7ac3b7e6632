/*
 * Shows a scanned photo with an adjustable four-corner outline so the user can crop it, then
 * writes a cropped and a high-contrast copy to disk. On creation it reads the image being edited
 * from the activity-scoped DocumentScannerViewModel. Once the view exists, it decodes and
 * EXIF-rotates the file, and after layout it scales the image into the preview and seeds the
 * outline with natively detected edges. On confirm, the outline is mapped back to full-resolution
 * coordinates and cropped natively. Both bitmaps are saved as JPEG, and a new image is then added
 * to the view model's list.
 */
using Android.Graphics;
using AndroidX.ExifInterface.Media;
using AndroidX.Lifecycle;
using Utility.Logger;
using PhoneBook.Droid.Extensions;
using PhoneBook.Droid.Utility.Lifecycle;
using System;
using System.IO;
using System.Linq;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    /// <summary>
    /// Holds per-screen state. editNewImage decides which output paths are written and whether the
    /// image joins viewModel.Images on confirm.
    /// </summary>
    public class ImageCropFragment : CustomizableFragment
    {
        string LogTag => nameof(ImageCropFragment);
        readonly OpenCvNativeBridge nativeClass = new OpenCvNativeBridge();
        Android.Widget.FrameLayout holderImageView, holderImageCrop;
        Android.Widget.ImageView imagePreview;
        /// <summary>
        /// Full-resolution bitmap after EXIF rotation; stays null when the file could not be
        /// decoded, which InitializeCropping and TrySaveCroppedImage both check.
        /// </summary>
        Android.Graphics.Bitmap selectedImage;
        PolygonView polygonView;
        Android.Widget.Button cancelBtn, confirmBtn;
        DocumentScannerViewModel viewModel;
        ImageModel editingImage;
        /// <summary>
        /// True when the edited image is not yet in viewModel.Images. It is set in OnCreate, which
        /// runs before OnCreateView reads it for the button labels.
        /// </summary>
        bool editNewImage;

        public ImageCropFragment()
        {
        }

        public static ImageCropFragment NewInstance()
        {
            return new ImageCropFragment();
        }

        /// <summary>
        /// Runs from a post on holderImageView so the holder views have been laid out. Before
        /// layout holderImageCrop would report zero size to ScaledBitmap. Edge detection runs on
        /// the displayed bitmap, so the outline's points are in preview coordinates; the polygon
        /// view is then sized to that bitmap plus padding and centred over it.
        /// </summary>
        private void InitializeCropping()
        {
            if (selectedImage != null && (selectedImage.Width > 0 && selectedImage.Height > 0))
            {
                Android.Graphics.Bitmap scaledBackgroundImg = selectedImage.ScaledBitmap(holderImageCrop.Width, holderImageCrop.Height);
                imagePreview.SetImageBitmap(scaledBackgroundImg);
                var tempBitmap = ((Android.Graphics.Drawables.BitmapDrawable)imagePreview.Drawable).Bitmap;
                var pointFs = GetEdgePoints(tempBitmap);
                polygonView.SetPoints(pointFs);
                polygonView.Visibility = Android.Views.ViewStates.Visible;
                var padding = (int)Resources.GetDimension(Resource.Dimension.scanPolygonPadding);

                var layoutParams = new Android.Widget.FrameLayout.LayoutParams(tempBitmap.Width + padding, tempBitmap.Height + padding);
                layoutParams.Gravity = Android.Views.GravityFlags.Center;
                polygonView.LayoutParameters = layoutParams;
            }
        }

        /// <summary>
        /// Takes raw contour points from the native bridge and lets polygonView order and validate
        /// them into the keyed map that SetPoints accepts.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, PointF> GetEdgePoints(Android.Graphics.Bitmap tempBitmap)
        {
            System.Collections.Generic.List<PointF> pointFs = nativeClass.GetContourEdgePoints(tempBitmap);
            return polygonView.GetOrderedValidEdgePoints(tempBitmap, pointFs);
        }

        /// <summary>
        /// A false result with a null error means the outline shape was rejected; ConfirmBtn_Click
        /// shows no alert in that case and the screen stays open. Any exception during cropping or
        /// saving is logged and turned into a user-facing message instead.
        /// </summary>
        private bool TrySaveCroppedImage(out string error)
        {
            if (selectedImage != null)
            {
                try
                {
                    var points = polygonView.GetPoints();
                    if (!polygonView.IsValidShape(points))
                    {
                        error = null;
                        return false;
                    }
                    // Maps preview coordinates back to the full bitmap: with a 3000 px wide image
                    // shown 1000 px wide, xRatio is 3, so a corner at X 100 with padding 10
                    // becomes (100 + 10) * 3 = 330.
                    var xRatio = (float)selectedImage.Width / imagePreview.Width;
                    var yRatio = (float)selectedImage.Height / imagePreview.Height;

                    var padding = (int)Resources.GetDimension(Resource.Dimension.scanPadding);
                    var point1X = (points[0].X + padding) * xRatio;
                    var point2X = (points[1].X + padding) * xRatio;
                    var point3X = (points[2].X + padding) * xRatio;
                    var point4X = (points[3].X + padding) * xRatio;
                    var point1Y = (points[0].Y + padding) * yRatio;
                    var point2Y = (points[1].Y + padding) * yRatio;
                    var point3Y = (points[2].Y + padding) * yRatio;
                    var point4Y = (points[3].Y + padding) * yRatio;

                    // Corners are passed in the order polygonView.GetPoints returns them, index 0
                    // through 3.
                    var croppedBitmap = nativeClass.GetScannedBitmap(selectedImage, point1X, point1Y, point2X, point2Y, point3X, point3Y, point4X, point4Y);
                    // A new image writes straight to its final paths, while an existing one writes
                    // to its temp paths and leaves the saved files untouched.
                    string croppedPath = editNewImage ? viewModel.EditingImage.CroppedImagePath : viewModel.EditingImage.TempCroppedImagePath;
                    SaveBitmap(croppedBitmap, croppedPath);

                    // The filtered copy is derived from the cropped bitmap, not the full image, so
                    // both files share the same crop.
                    var filtered = CreateFilteredImage(croppedBitmap);
                    string filteredPath = editNewImage ? viewModel.EditingImage.FilteredImagePath : viewModel.EditingImage.TempFilteredImagePath;
                    SaveBitmap(filtered, filteredPath);

                    error = null;
                    return true;
                }
                catch (Exception ex)
                {
                    LogManager.LogError(LogTag, ex.ToString());
                    error = "Не удалось сохранить изменения: " + ex.Message;
                    return false;
                }
            }
            else
            {
                LogManager.LogError(LogTag, "GetCroppedImage: invalid image");
                error = "Не удалось сохранить изменения: недопустимое изображение";
                return false;
            }
        }

        /// <summary>
        /// Reads the orientation tag from the file's EXIF data. The values for 90, 180 and 270
        /// degrees rotate the bitmap; any other value, including undefined, leaves the identity
        /// matrix and keeps the pixels as decoded.
        /// </summary>
        private Android.Graphics.Bitmap DetermineImageRotation(string imagePath, Android.Graphics.Bitmap bitmap)
        {
            var exif = new ExifInterface(imagePath);
            int orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, (int)ExifInterface.OrientationUndefined);

            var matrix = new Matrix();
            switch (orientation)
            {
                case ExifInterface.OrientationRotate90:
                    matrix.PostRotate(90);
                    break;
                case ExifInterface.OrientationRotate180:
                    matrix.PostRotate(180);
                    break;
                case ExifInterface.OrientationRotate270:
                    matrix.PostRotate(270);
                    break;
            }

            return Android.Graphics.Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
        }

        /// <summary>
        /// Draws the source into a new bitmap of the same size and config through a colour filter,
        /// leaving the source bitmap unchanged.
        /// </summary>
        private Android.Graphics.Bitmap CreateFilteredImage(Android.Graphics.Bitmap sourceBitmap)
        {
            Android.Graphics.Bitmap creteBitmap = Android.Graphics.Bitmap.CreateBitmap(sourceBitmap.Width, sourceBitmap.Height, sourceBitmap.GetConfig());
            Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(creteBitmap);
            Android.Graphics.Paint paint = new Android.Graphics.Paint();

            float contrast = 0.0f;
            Android.Graphics.ColorMatrix cm = new Android.Graphics.ColorMatrix();
            cm.SetSaturation(contrast);

            // Maps each red, green and blue value c to 2c − 25, clamped to 0–255, while alpha is
            // kept: 100 becomes 175, 150 would be 275 and clamps to 255, and 10 clamps to 0.
            Android.Graphics.ColorMatrix colorMatrix = new Android.Graphics.ColorMatrix(new float[]
            {
                2, 0, 0, 0, -25,
                0, 2, 0, 0, -25,
                0, 0, 2, 0, -25,
                0, 0, 0, 1, 0
            });

            cm.Set(colorMatrix);

            Android.Graphics.ColorMatrixColorFilter filter = new Android.Graphics.ColorMatrixColorFilter(cm);
            paint.SetColorFilter(filter);
            canvas.DrawBitmap(sourceBitmap, 0, 0, paint);

            return creteBitmap;
        }

        /// <summary>
        /// FileMode.Create replaces any existing file at the path. The using declaration closes the
        /// stream when the method returns, after Compress has written the JPEG at quality 100.
        /// </summary>
        private void SaveBitmap(Android.Graphics.Bitmap image, string imagePath)
        {
            using var outputStream = new FileStream(imagePath, FileMode.Create);
            image.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, outputStream);
        }

        private void CloseFragment()
        {
            (Activity as BaseFragmentActivity).PopFragment(this);
        }

        #region Overrides

        public override int StatusBarColorResId => Resource.Color.backgroundMain;

        public override bool IsLightStatusBar => false;

        public override bool IsAppBarVisible => false;

        /// <summary>
        /// The view model comes from a provider scoped to the activity, so EditingImage and Images
        /// are shared with the other screens of that activity.
        /// </summary>
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var provider = new ViewModelProvider(RequireActivity());
            viewModel = VMUtils.Get<DocumentScannerViewModel>(provider);
            editingImage = viewModel.EditingImage;
            editNewImage = !viewModel.Images.Contains(editingImage);
        }

        /// <summary>
        /// If decoding fails, closing is posted to the main looper so the fragment is popped after
        /// this lifecycle callback returns. The cropping setup is still posted, but it does nothing
        /// while selectedImage is null.
        /// </summary>
        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var imagePath = editingImage?.ImagePath;
            Android.Graphics.Bitmap bitmap = BitmapFactory.DecodeFile(imagePath);
            if (bitmap != null)
            {
                selectedImage = DetermineImageRotation(imagePath, bitmap);
            }
            else
            {
                LogManager.LogError(LogTag, $"{nameof(OnViewCreated)}: invalid image");
                new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
                {
                    CloseFragment();
                });
            }

            holderImageView.Post(() =>
            {
                InitializeCropping();
            });
        }

        /// <summary>
        /// For a new image the two buttons get different captions; their handlers stay the same.
        /// </summary>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.image_crop_layout, container, false);

            holderImageView = view.FindViewById<Android.Widget.FrameLayout>(Resource.Id.holderImageView);
            imagePreview = view.FindViewById<Android.Widget.ImageView>(Resource.Id.imagePreview);
            holderImageCrop = view.FindViewById<Android.Widget.FrameLayout>(Resource.Id.holderImageCrop);
            polygonView = view.FindViewById<PolygonView>(Resource.Id.polygonView);
            cancelBtn = view.FindViewById<Android.Widget.Button>(Resource.Id.cancelBtn);
            confirmBtn = view.FindViewById<Android.Widget.Button>(Resource.Id.confirmBtn);

            if (editNewImage)
            {
                cancelBtn.Text = "Переснять";
                confirmBtn.Text = "Оставить";
            }

            return view;
        }

        /// <summary>
        /// Clearing EditingImage discards a new image that was never added to Images; an existing
        /// image is left as it is. True is returned in both cases.
        /// </summary>
        public override bool OnBackPressed()
        {
            if (editNewImage)
            {
                viewModel.EditingImage = null;
            }
            return true;
        }

        /// <summary>
        /// Handlers are attached here and removed in UnsubscribeEvents, so these two methods must
        /// stay paired to avoid double subscription.
        /// </summary>
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            cancelBtn.Click += CancelBtn_Click;
            confirmBtn.Click += ConfirmBtn_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            cancelBtn.Click -= CancelBtn_Click;
            confirmBtn.Click -= ConfirmBtn_Click;
        }
        #endregion

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            CloseFragment();
        }

        /// <summary>
        /// Only after a successful save is a new image added to Images and ImagesChanged raised; an
        /// existing image is already in the list, so only the screen closes.
        /// </summary>
        private void ConfirmBtn_Click(object sender, EventArgs e)
        {
            if (TrySaveCroppedImage(out var error))
            {
                if (editNewImage)
                {
                    viewModel.Images.Add(editingImage);
                    viewModel.ImagesChanged.Invoke();
                }
                CloseFragment();
            }
            else
            {
                if (!string.IsNullOrEmpty(error))
                {
                    (Activity as BaseFragmentActivity)?.Alert(Context.GetText(Resource.String.alert_title_error), error, Context.GetText(Resource.String.alert_btn_ok_title));
                }
            }
        }
    }
}
