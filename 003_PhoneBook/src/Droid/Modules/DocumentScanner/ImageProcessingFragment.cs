/*
 * Decodes the image at the path passed in the arguments bundle and previews it through a
 * contrast-boosting colour filter, without writing anything to disk. The path is kept in Arguments
 * rather than in a field, so it is read back from the bundle when the view is created.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using OpenCV.Android;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class ImageProcessingFragment : BaseFragment
    {
        /// <summary>
        /// Bundle key under which the constructor stores the path and the ImagePath property reads
        /// it back.
        /// </summary>
        const string ImagePathArgKey = nameof(ImagePath);

        string ImagePath
        {
            get { return Arguments.GetString(ImagePathArgKey); }
        }

        public ImageProcessingFragment(string imagePath)
        {
            Arguments = new Bundle();
            Arguments.PutString(ImagePathArgKey, imagePath);
        }

        public static ImageProcessingFragment NewInstance(string imagePath)
        {
            return new ImageProcessingFragment(imagePath);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.image_processing_layout, container, false);

            ImageView imagePreview = view.FindViewById<ImageView>(Resource.Id.processedImagePreview);

            // If the file cannot be decoded, the preview is simply left empty and no error is
            // reported.
            Bitmap bitmap = BitmapFactory.DecodeFile(ImagePath);
            if (bitmap != null)
            {
                Bitmap outputBitmap = Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, bitmap.GetConfig());
                Canvas canvas = new Canvas(outputBitmap);
                Paint paint = new Paint();

                float contrast = 0.0f;
                ColorMatrix cm = new ColorMatrix();
                cm.SetSaturation(contrast);

                // Each colour channel c becomes 2c − 25, clamped to 0–255, with alpha unchanged;
                // for example, 60 becomes 95.
                ColorMatrix colorMatrix = new ColorMatrix(new float[]
                {
                    2, 0, 0, 0, -25,
                    0, 2, 0, 0, -25,
                    0, 0, 2, 0, -25,
                    0, 0, 0, 1, 0
                });

                cm.Set(colorMatrix);

                ColorMatrixColorFilter filter = new ColorMatrixColorFilter(cm);
                paint.SetColorFilter(filter);
                canvas.DrawBitmap(bitmap, 0, 0, paint);

                imagePreview.SetImageBitmap(outputBitmap);
            }

            return view;
        }
    }
}
