/*
 * Finds the outline of a document in a bitmap and warps that region flat. GetPoint shrinks the
 * bitmap so its longer side is 600 pixels. DetectLargestQuadrilateral turns the copy into a
 * cleaned edge map, and FindLargestContours keeps the convex hulls of up to ten of the biggest
 * contours. FindQuadrilateral then simplifies each hull and returns the first with four corners,
 * or with five corners reduced to four. The corners are scaled back to the bitmap's size, and
 * GetScannedBitmap hands four corners to PerspectiveTransformation. The resized copy, the edge map
 * and the contours are released by hand once read.
 */
using OpenCV.Android;
using OpenCV.Core;
using OpenCV.ImgProc;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Runtime;
using PhoneBook.Droid.Extensions;
using OpenCV.Core;
using OpenCV.ImgProc;
using OpenCV.Utils;
using System;
using System.Collections.Generic;
using Java.Util;
using Point = OpenCV.Core.Point;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class OpenCvNativeBridge
    {
        const double ANGLES_NUMBER = 4;
        /// <summary>
        /// Tolerance of the polygon approximation as a fraction of the perimeter: a 1000-pixel
        /// perimeter lets points deviate by 20 pixels.
        /// </summary>
        const double EPSILON_CONSTANT = 2.0e-2f;
        const double CLOSE_KERNEL_SIZE = 10;
        const double CANNY_THRESHOLD_LOW = 75;
        const double CANNY_THRESHOLD_HIGH = 200;
        const double CUTOFF_THRESHOLD = 155;
        const double TRUNCATE_THRESHOLD = 150;
        const double NORMALIZATION_MIN_VALUE = 0;
        const double NORMALIZATION_MAX_VALUE = 255;
        const double BLURRING_KERNEL_SIZE = 5;
        /// <summary>
        /// Longest side after downscaling, so detection runs at this size whatever the camera
        /// resolution.
        /// </summary>
        const double DOWNSCALE_IMAGE_SIZE = 600;
        const double FIRST_MAX_CONTOURS = 10;

        private double Distance(Point p1, Point p2)
        {
            return Java.Lang.Math.Sqrt(Java.Lang.Math.Pow(p1.X - p2.X, 2) + Java.Lang.Math.Pow(p1.Y - p2.Y, 2));
        }

        /// <summary>
        /// Orders four corners as top-left, top-right, bottom-right, bottom-left, with Y growing
        /// downward. x+y is smallest at the top-left and largest at the bottom-right; y−x is
        /// smallest at the top-right and largest at the bottom-left. Example: (10,10), (200,12),
        /// (205,300), (8,290) come out in exactly that order.
        /// </summary>
        private Point[] SortPoints(Point[] src)
        {

            List<Point> srcPoints = new(src);

            Point[] result = {
                    
                    // Верхний левый угол
                    srcPoints.MinBy(point => point.Y + point.X),

                    //Верхний правый угол
                    srcPoints.MinBy(point => point.Y - point.X),

                    //Нижний правый угол
                    srcPoints.MaxBy(point => point.Y + point.X),

                    //Нижний левый угол
                    srcPoints.MaxBy(point => point.Y - point.X)};
            return result.ToArray();
        }

        /// <summary>
        /// Returns up to ten convex hulls sorted by area, largest first, or null when the edge map
        /// has no contours. RetrList collects every contour without nesting, so inner outlines
        /// compete with outer ones.
        /// </summary>
        private List<MatOfPoint> FindLargestContours(Mat inputMat)
        {
            Mat hierarchy = new Mat();
            JavaList<MatOfPoint> contours = new JavaList<MatOfPoint>();

            Imgproc.FindContours(inputMat, contours, hierarchy, Imgproc.RetrList, Imgproc.ChainApproxSimple);

            List<MatOfPoint> largestContours = new List<MatOfPoint>();
            MatOfInt hull = new MatOfInt();

            for (int i = 0; i < contours.Count; i++)
            {
                // One hull Mat is reused for every contour. It holds indexes into that contour,
                // which Hull2Points turns into coordinates before the next iteration overwrites
                // it.
                Imgproc.ConvexHull(contours[i], hull);
                largestContours.Add(Hull2Points(hull, contours[i]));
            }

            // The originals can be released because each hull was copied into a new MatOfPoint.
            foreach (MatOfPoint contour in contours)
            {
                contour.Release();
            }
            hull.Release();
            hierarchy.Release();

            if (largestContours.Count != 0)
            {
                // Comparing rhs to lhs gives descending order by area.
                largestContours.Sort((lhs, rhs) => Imgproc.ContourArea(rhs).CompareTo(Imgproc.ContourArea(lhs)));
                return largestContours.GetRange(0, (int) Math.Min(largestContours.Count, FIRST_MAX_CONTOURS));
            }
            return null;
        }

        /// <summary>
        /// Maps hull indexes to the contour's points in hull order; for example, indexes [3,0,7]
        /// pick the fourth, first and eighth points.
        /// </summary>
        private MatOfPoint Hull2Points(MatOfInt hull, MatOfPoint contour)
        {
            IList<Java.Lang.Integer> indexes = hull.ToList();
            List<Point> points = new List<Point>();
            var listPo = contour.ToList();

            foreach (Java.Lang.Integer index in indexes)
            {
                int integerValue = index.IntValue();  // Получаем int значение из Integer
                points.Add(listPo[integerValue]);
            }

            MatOfPoint result = new MatOfPoint();
            result.FromList(points);
            
            return result;
        }

        /// <summary>
        /// Walks the hulls largest first and returns the first whose simplified polygon has four or
        /// five vertices. It returns null if none does, including when the list is empty.
        /// </summary>
        private Quadrilateral FindQuadrilateral(List<MatOfPoint> mContourList)
        {
            foreach (MatOfPoint c in mContourList)
            {
                var c2f = new MatOfPoint2f(c.ToArray());
                var peri = Imgproc.ArcLength(c2f, true);
                MatOfPoint2f approx = new MatOfPoint2f();

                Imgproc.ApproxPolyDP(c2f, approx, EPSILON_CONSTANT * peri, true);

                Point[] points = approx.ToArray();
                // select biggest 4 angles polygon
                if (approx.Rows() == ANGLES_NUMBER)
                {
                    // With four vertices, the simplified polygon is kept as the contour and its
                    // points are ordered for the corner array.
                    Point[] foundPoints = SortPoints(points);
                    return new Quadrilateral(approx, foundPoints);
                }
                else if (approx.Rows() == 5)
                {
                    // Five vertices are treated as a rectangle with one corner cut off. The
                    // closest pair is taken as the cut corner and the farthest pair as a diagonal.
                    // The leftover point is the fourth corner, and a replacement corner is built
                    // from the cut pair.
                    double minDistance = double.MaxValue;
                    Point toDelete1 = null;
                    Point toDelete2 = null;
                    double maxDistance = 0;
                    Point diag11 = null;
                    Point diag21 = null;

// Цикл для расчета минимального и максимального расстояния
                    for (int i = 0; i < 4; i++)
                    {
                        // Visits each of the ten unordered pairs of the five points once.
                        for (int j = i + 1; j < 5; j++)
                        {
                            var distance = Distance(points[i], points[j]);
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                toDelete1 = points[i];
                                toDelete2 = points[j];
                            }

                            if (distance > maxDistance)
                            {
                                maxDistance = distance;
                                diag11 = points[i];
                                diag21 = points[j];
                            }
                        }
                    }

                    // Except removes the closest and the farthest pair, and First takes the vertex
                    // that remains.
                    Point toDelete3 = points.Except(new List<Point>() { toDelete1, toDelete2, diag11, diag21 }).First();

                    // The replacement takes, from the cut pair, the coordinates on the side facing
                    // away from the leftover point. Example: with the cut pair (0,10) and (10,0)
                    // and the leftover (100,100), the leftover lies right of and below both
                    // points, so the first branch gives (min X, min Y) = (0,0).
                    var newPoint = (toDelete3.X > toDelete1.X && toDelete3.X > toDelete2.X && toDelete3.Y > toDelete1.Y && toDelete3.Y > toDelete2.Y)
                        ? new Point(Math.Min(toDelete1.X, toDelete2.X), Math.Min(toDelete1.Y, toDelete2.Y))
                        : (toDelete3.X < toDelete1.X && toDelete3.X < toDelete2.X && toDelete3.Y > toDelete1.Y && toDelete3.Y > toDelete2.Y)
                        ? new Point(Math.Max(toDelete1.X, toDelete2.X), Math.Min(toDelete1.Y, toDelete2.Y))
                        : (toDelete3.X < toDelete1.X && toDelete3.X < toDelete2.X && toDelete3.Y < toDelete1.Y && toDelete3.Y < toDelete2.Y)
                        ? new Point(Math.Max(toDelete1.X, toDelete2.X), Math.Max(toDelete1.Y, toDelete2.Y))
                        : (toDelete3.X > toDelete1.X && toDelete3.X > toDelete2.X && toDelete3.Y < toDelete1.Y && toDelete3.Y < toDelete2.Y)
                        ? new Point(Math.Min(toDelete1.X, toDelete2.X), Math.Max(toDelete1.Y, toDelete2.Y))
                        : new Point(0, 0);

                    // The new corner replaces the cut pair. A fresh MatOfPoint2f holds the four
                    // points, since approx still has five rows.
                    Point[] foundPoints = SortPoints(new Point[] { toDelete3, diag11, diag21, newPoint });

                    MatOfPoint2f quad = new MatOfPoint2f();
                    quad.FromArray(foundPoints);
                    return new Quadrilateral(quad, foundPoints);
                }
            }

            return null;
        }

        /// <summary>
        /// Works on src in place, so the caller's Mat ends up blurred and thresholded; GetPoint
        /// passes in its own downscaled copy.
        /// </summary>
        public Quadrilateral DetectLargestQuadrilateral(Mat src)
        {
            Mat mCannyEdges = new Mat();

            Imgproc.Blur(src, src, new Size(BLURRING_KERNEL_SIZE, BLURRING_KERNEL_SIZE));
            OpenCV.Core.Core.Normalize(src, src, NORMALIZATION_MIN_VALUE, NORMALIZATION_MAX_VALUE, OpenCV.Core.Core.NormMinmax);
            // Truncation caps every pixel at 150, and the second normalisation spreads 0–150 back
            // over 0–255; for example, a pixel at 75 becomes about 128.
            Imgproc.Threshold(src, src, TRUNCATE_THRESHOLD, NORMALIZATION_MAX_VALUE, Imgproc.ThreshTrunc);
            OpenCV.Core.Core.Normalize(src, src, NORMALIZATION_MIN_VALUE, NORMALIZATION_MAX_VALUE, OpenCV.Core.Core.NormMinmax);

            Imgproc.Canny(src, mCannyEdges, CANNY_THRESHOLD_HIGH, CANNY_THRESHOLD_LOW);
            
            Imgproc.Threshold(mCannyEdges,mCannyEdges,CUTOFF_THRESHOLD,NORMALIZATION_MAX_VALUE,Imgproc.ThreshTozero);
          
            // Closing with a 10×10 kernel of 255s bridges small gaps in the edge lines, so a
            // border can form one closed contour. The anchor (-1,-1) means the kernel centre,
            // applied in one iteration.
            Imgproc.MorphologyEx(mCannyEdges,mCannyEdges,Imgproc.MorphClose,new Mat(new Size(CLOSE_KERNEL_SIZE,CLOSE_KERNEL_SIZE),CvType.Cv8uc1,new Scalar(NORMALIZATION_MAX_VALUE)),new Point(-1,-1),1);

            var largestContours = FindLargestContours(mCannyEdges);
            mCannyEdges.Release();
            if(largestContours != null){
                var quad = FindQuadrilateral(largestContours);
              return quad;
            }
            return null;
        }
        
        
        /// <summary>
        /// The corners may arrive in any order because Transform sorts them. The output size comes
        /// from the averaged side lengths of the quadrilateral.
        /// </summary>
        public Android.Graphics.Bitmap GetScannedBitmap(Android.Graphics.Bitmap bitmap,
            float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
        {
            var approx = new MatOfPoint2f();
            approx.FromArray(new Point(x1, y1),new Point(x2, y2),new Point(x3, y3),new Point(x4, y4));
            var srcMat = bitmap.ToMat();
            var newMat = PerspectiveTransformation.Transform(srcMat, approx);
            srcMat.Release();
            var scanned = newMat.ToBitmap();
            newMat.Release();
            return scanned;
        }
        
        
        public List<PointF> GetContourEdgePoints(Android.Graphics.Bitmap tempBitmap)
        {
            // A null result becomes an empty MatOfPoint2f, so callers get an empty list instead of
            // null.
            MatOfPoint2f contour = GetPoint(tempBitmap) ?? new MatOfPoint2f();
            List<OpenCV.Core.Point> points = contour.ToArray().ToList();
            List<PointF> result = new List<PointF>();
            for (int i = 0; i < points.Count; i++)
            {
                result.Add(new PointF((float) (points[i].X), (float) (points[i].Y)));
            }

            return result;
        }

        public MatOfPoint2f GetPoint(Android.Graphics.Bitmap bitmap)
        {

            Mat srcMat = bitmap.ToMat();

            // Example: a 3000×4000 bitmap gives a ratio of 600/4000 = 0.15 and a 450×600 working
            // copy. Bitmaps smaller than 600 pixels get a ratio above 1 and are enlarged.
            double ratio = DOWNSCALE_IMAGE_SIZE / (double)Java.Lang.Math.Max(srcMat.Width(), srcMat.Height());

            Size downscaledSize = new Size(srcMat.Width() * ratio, srcMat.Height() * ratio);

            Mat downscaled = new Mat(downscaledSize, srcMat.Type());

            Imgproc.Resize(srcMat,downscaled,downscaledSize);
            srcMat.Release();

            Quadrilateral largestQuadrilateral = DetectLargestQuadrilateral(downscaled);
            downscaled.Release();
            if (largestQuadrilateral == null)
            {
                return null;
            }

            MatOfPoint2f contour = largestQuadrilateral.Contour;
            if (contour == null)
            {
                return null;
            }

            // The corners are in downscaled coordinates, so 1/ratio (about 6.67 in the example
            // above) is passed to ScaleRectangle for the bitmap's own size.
            return contour.ScaleRectangle(1 / (float) ratio);
        }
    }

    /// <summary>
    /// These return the element itself, not the key. OrderBy is stable, so ties go to the earliest
    /// element, and an empty source gives default, which is null for OpenCV points.
    /// </summary>
    public static class EnumerableExtensions
    {
        public static TSource? MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            return source.OrderBy(keySelector).FirstOrDefault();
        }

        public static TSource? MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            return source.OrderByDescending(keySelector).FirstOrDefault();
        }
    }
}
