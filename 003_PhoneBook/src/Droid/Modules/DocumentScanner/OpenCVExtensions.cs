/*
 * Extension helpers for OpenCV types: copying a Mat into an ARGB_8888 Bitmap of the same size, and
 * scaling contour points by a factor.
 */
using Android.Graphics;
using OpenCV.Android;
using OpenCV.Core;
using PhoneBook.Droid.Modules.DocumentScanner;
using System.Collections.Generic;
using Rect = OpenCV.Core.Rect;
using Point = OpenCV.Core.Point;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public static class OpenCVExtensions
    {
        public static Bitmap ToBitmap(this Mat mat)
        {
            Bitmap bmp = Bitmap.CreateBitmap(mat.Cols(), mat.Rows(), Bitmap.Config.Argb8888);
            Utils.MatToBitmap(mat, bmp);

            return bmp;
        }

        public static MatOfPoint2f ScaleRectangle(this MatOfPoint2f mat, double scale)
        {
            IList<Point> points = mat.ToList();
            var scaledPoints = new List<Point>();
            foreach (var point in points)
            {
                // Both coordinates are multiplied by the same factor into a new Mat, leaving the
                // input unchanged; with scale 0.5, (200, 100) becomes (100, 50).
                scaledPoints.Add(new Point(point.X * scale, point.Y * scale));
            }

            var result = new MatOfPoint2f();
            result.FromList(scaledPoints);
            return result;
        }
    }
}
