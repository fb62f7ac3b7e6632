/*
 * Decides whether a detected four-corner outline is usable as a document. IsNotValidImage rejects
 * the outline if any corner lies within 10 pixels of the preview border, if a corner angle or a
 * side edge is too skewed, or if the detected size is too small relative to the preview. The
 * checks run against the corner points and sizes captured in the constructor, plus the
 * approximated contour passed in.
 */
using System;
using OpenCV.Core;


namespace PhoneBook.Droid.Modules.DocumentScanner
{
    internal class ImageDetectionProperties
    {
        private double previewWidth;
        private double previewHeight;
        private Point topLeftPoint;
        private Point bottomLeftPoint;
        private Point bottomRightPoint;
        private Point topRightPoint;
        private int resultWidth;
        private int resultHeight;

        /// <summary>
        /// A corner whose absolute cosine reaches 0.172 (an angle below about 80° or above about
        /// 100°) makes the outline invalid.
        /// </summary>
        private const double SMALLEST_ANGLE_COS = 0.172;

        public ImageDetectionProperties(double previewWidth, double previewHeight, Point topLeftPoint, Point bottomLeftPoint, Point bottomRightPoint, Point topRightPoint, int resultWidth, int resultHeight)
        {
            this.previewWidth = previewWidth;
            this.previewHeight = previewHeight;
            this.topLeftPoint = topLeftPoint;
            this.bottomLeftPoint = bottomLeftPoint;
            this.bottomRightPoint = bottomRightPoint;
            this.topRightPoint = topRightPoint;
            this.resultWidth = resultWidth;
            this.resultHeight = resultHeight;
        }

        public bool IsNotValidImage(MatOfPoint2f approx)
        {
            return IsEdgeTouching() || IsAngleNotCorrect(approx) || IsDetectedAreaBelowLimits();
        }

        private bool IsAngleNotCorrect(MatOfPoint2f approx)
        {
            return GetMaxCosine(approx) || IsLeftEdgeDistorted() || IsRightEdgeDistorted();
        }

        private bool IsRightEdgeDistorted()
        {
            // Rejects the outline when the two right corners differ by more than 100 in Y, e.g. Y
            // values of 40 and 160.
            return Math.Abs(topRightPoint.Y - bottomRightPoint.Y) > 100;
        }

        private bool IsLeftEdgeDistorted()
        {
            return Math.Abs(topLeftPoint.Y - bottomLeftPoint.Y) > 100;
        }

        private bool GetMaxCosine(MatOfPoint2f approx)
        {
            double maxCosine = 0;
            Point[] approxPoints = approx.ToArray();
            // The contour must hold at least four points, because MathUtils indexes positions 0 to
            // 3.
            return MathUtils.GetMaxCosine(maxCosine, approxPoints) >= SMALLEST_ANGLE_COS;
        }

        private bool IsEdgeTouching()
        {
            return IsTopEdgeTouching() || IsBottomEdgeTouching()
                || IsLeftEdgeTouching() || IsRightEdgeTouching();
        }

        private bool IsBottomEdgeTouching()
        {
            // Top and bottom checks compare X against previewHeight, while left and right checks
            // compare Y against previewWidth, with a 10-pixel margin.
            return (bottomLeftPoint.X >= (previewHeight - 10) || bottomRightPoint.X >= (previewHeight - 10));
        }

        private bool IsTopEdgeTouching()
        {
            return (topLeftPoint.X <= 10 || topRightPoint.X <= 10);
        }

        private bool IsRightEdgeTouching()
        {
            return (topRightPoint.Y >= (previewWidth - 10) || bottomRightPoint.Y >= (previewWidth - 10));
        }

        private bool IsLeftEdgeTouching()
        {
            return (topLeftPoint.Y <= 10 || bottomLeftPoint.Y <= 10);
        }

        private bool IsDetectedAreaBelowLimits()
        {
            // The size passes if either orientation branch holds. Example: for a preview of
            // 1080x1920, the second branch applies (1920/1080 ≥ 1); a result of 800x1000 has
            // 1000/800 = 1.25 ≥ 0.9 and 800 ≥ 0.7·1080 = 756, so the area is not below limits.
            return !(previewWidth / previewHeight >= 1 && (double)resultWidth / (double)resultHeight >= 0.9 && resultHeight >= 0.7 * previewHeight)
                    && !(previewHeight / previewWidth >= 1 && (double)resultHeight / (double)resultWidth >= 0.9 && resultWidth >= 0.7 * previewWidth);
        }
    }
}
