/*
 * Checks the document scanner's page-finding steps on a synthetic photo. A dark quadrilateral is
 * drawn pixel by pixel on a light bitmap, then found again through Canny edges, the largest
 * contour and a polygon fit. It is then warped into an upright crop that must be dark throughout.
 * The test runs only in a 64-bit x86 process, through OpenCvFactAttribute.
 */
using System.Runtime.InteropServices;
using Android.Graphics;
using Android.Runtime;
using OpenCV.Android;
using OpenCV.Core;
using OpenCV.ImgProc;
using Xunit;
using Point = OpenCV.Core.Point;
using Size = OpenCV.Core.Size;

namespace PhoneBook.Tests;

/// <summary>A test that needs OpenCvSharp's native library, which is served for linux-x64 only.</summary>
public sealed class OpenCvFactAttribute : FactAttribute
{
    public OpenCvFactAttribute()
    {
        // Any other architecture, Arm included, marks the test skipped rather than failed.
        if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
            Skip = "OpenCvSharp's native runtime is served for linux-x64 only; none for Arm";
    }
}

public class ImgprocTests
{
    const int Dark = unchecked((int)0xFF202020), Light = unchecked((int)0xFFE0E0E0);

    /// <summary>
    /// Sign of the cross product of a→b and a→point. With y growing downward and corners listed
    /// clockwise, an interior point is positive for every edge: for example, edge (60,40)→(250,55)
    /// and point (150,120) give 190·80 − 15·90 = 13850.
    /// </summary>
    static bool IsLeft(double ax, double ay, double bx, double by, double x, double y) => (bx - ax) * (y - ay) - (by - ay) * (x - ax) > 0;

    [OpenCvFact]
    public void DarkQuadrilateralGivesItsCornersAndAWarpedCrop()
    {
        // A page photographed at a slant: a dark quadrilateral (corners clockwise) on a light ground.
        double[][] corners = [[60, 40], [250, 55], [270, 200], [40, 190]];
        var photo = Bitmap.CreateBitmap(320, 240, Bitmap.Config.Argb8888);
        for (int y = 0; y < 240; y++)
            for (int x = 0; x < 320; x++)
                photo.SetPixel(x, y, Enumerable.Range(0, 4).All(i => IsLeft(corners[i][0], corners[i][1], corners[(i + 1) % 4][0], corners[(i + 1) % 4][1], x, y)) ? Dark : Light);
        var src = new Mat();
        Utils.BitmapToMat(photo, src);

        // Edges, the largest contour, and its polygon, as the document scanner finds the page.
        var edges = new Mat();
        Imgproc.Canny(src, edges, 200, 75);
        var contours = new JavaList<MatOfPoint>();
        Imgproc.FindContours(edges, contours, new Mat(), Imgproc.RetrList, Imgproc.ChainApproxSimple);
        var page = new MatOfPoint2f(contours.MaxBy(c => Imgproc.ContourArea(c)).ToArray());
        var approx = new MatOfPoint2f();
        Imgproc.ApproxPolyDP(page, approx, 0.02 * Imgproc.ArcLength(page, true), true);
        var found = approx.ToArray();
        Assert.Equal(4, found.Length);
        // Each expected corner must match exactly one found vertex within 3 px, so ordered follows
        // the clockwise list from top-left, the same order as outline below.
        var ordered = corners.Select(c => found.Single(p => Math.Abs(p.X - c[0]) <= 3 && Math.Abs(p.Y - c[1]) <= 3)).ToArray();

        // The page straightened into a 200 x 150 crop: all of it dark.
        var outline = new MatOfPoint2f(new Point(0, 0), new Point(200, 0), new Point(200, 150), new Point(0, 150));
        var crop = Mat.Zeros(new Size(200, 150), src.Type());
        Imgproc.WarpPerspective(src, crop, Imgproc.GetPerspectiveTransform(new MatOfPoint2f(ordered), outline), new Size(200, 150));
        var cropped = Bitmap.CreateBitmap(crop.Cols(), crop.Rows(), Bitmap.Config.Argb8888);
        Utils.MatToBitmap(crop, cropped);
        Assert.Equal((200, 150), (cropped.Width, cropped.Height));
        // The points sit 5 px inside each corner of the crop, plus its centre.
        Assert.All(new[] { (5, 5), (195, 5), (195, 145), (5, 145), (100, 75) }, p => Assert.Equal(Dark, cropped.GetPixel(p.Item1, p.Item2)));
    }
}
