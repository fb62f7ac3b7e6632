/*
 * Android Bitmap helpers that return new bitmaps rotated or scaled through a transform Matrix, or
 * convert a bitmap to an OpenCV Mat.
 */
using Android.Graphics;
using OpenCV.Android;
using OpenCV.Core;

namespace PhoneBook.Droid.Extensions
{
    public static class BitmapExtensions
    {
        public static Bitmap RotateBitmap(this Bitmap bitmap, int angle)
        {
            var matrix = new Matrix();
            matrix.PostRotate(angle);
            // Uses filtering; for angles that are not multiples of 90 the result grows to hold the
            // rotated corners.
            var rotatedBitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
            return rotatedBitmap;
        }

        public static Mat ToMat(this Bitmap bitmap)
        {
            var mat = new Mat(bitmap.Height, bitmap.Width, CvType.Cv8u, new Scalar(4));
            // Utils.BitmapToMat accepts ARGB_8888 or RGB_565 bitmaps, so the source is first
            // copied to ARGB_8888.
            var bitmap32 = bitmap.Copy(Bitmap.Config.Argb8888, true);
            Utils.BitmapToMat(bitmap32, mat);
            return mat;
        }

        public static Bitmap ScaledBitmap(this Bitmap bitmap, int width, int height)
        {
            Matrix m = new Matrix();
            // ScaleToFit.Center keeps the aspect ratio: a 400x200 bitmap fitted into 100x100
            // scales by min(0.25, 0.5) = 0.25 and comes out 100x50.
            m.SetRectToRect(new RectF(0, 0, bitmap.Width, bitmap.Height), new RectF(0, 0, width, height), Matrix.ScaleToFit.Center);
            var scaledBitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, m, true);
            return scaledBitmap;
        }
    }
}
