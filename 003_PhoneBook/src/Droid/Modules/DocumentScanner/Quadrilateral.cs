/*
 * Pairs an OpenCV contour with its corner points; both are kept exactly as passed to the
 * constructor.
 */
using OpenCV.Core;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class Quadrilateral
    {
        public MatOfPoint2f Contour { get; }
        public Point[] Points { get; }
        public Quadrilateral(MatOfPoint2f contour, Point[] points)
        {
            Contour = contour;
            Points = points;
        }
    }
}
