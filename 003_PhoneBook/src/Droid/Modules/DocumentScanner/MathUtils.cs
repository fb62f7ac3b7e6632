/*
 * Geometry helpers for contour checks: Euclidean distance and the largest absolute corner cosine
 * of a four-point outline.
 */
using OpenCV.Core;
using System;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    internal static class MathUtils
    {
        private static double Angle(Point p1, Point p2, Point p0)
        {
            double dx1 = p1.X - p0.X;
            double dy1 = p1.Y - p0.Y;
            double dx2 = p2.X - p0.X;
            double dy2 = p2.Y - p0.Y;
            // Cosine of the angle at p0 between the rays to p1 and p2; the 1e-10 term keeps the
            // division finite when a point coincides with p0.
            return (dx1 * dx2 + dy1 * dy2) / Math.Sqrt((dx1 * dx1 + dy1 * dy1) * (dx2 * dx2 + dy2 * dy2) + 1e-10);
        }

        public static double GetDistance(Point p1, Point p2)
        {
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            return Math.Sqrt((dx * dx) + (dy * dy));
        }

        public static double GetMaxCosine(double maxCosine, Point[] approxPoints)
        {
            // j = 2..4 tests the corners at indices 1, 2 and 3, each with its two neighbours;
            // index 4 % 4 wraps to 0. For a perfect rectangle every cosine is 0, so the result is
            // the seed value.
            for (int j = 2; j <= 4; j++)
            {
                double cosine = Math.Abs(Angle(approxPoints[j % 4], approxPoints[j - 2], approxPoints[j - 1]));
                maxCosine = Math.Max(cosine, maxCosine);
            }

            return maxCosine;
        }
    }
}
