// Stand-in for OpenCV's org.opencv.imgproc.Imgproc on the Java side of the bridge: the members of
// 002's Imgproc that the app's document scanner calls, handing on to OpenCvSharp with the Java
// API's defaults for the arguments an overload leaves out.
using Java.Interop;
using OpenCvSharp;
using CvMat = OpenCvSharp.Mat;

namespace JavaSide.OpenCV
{
	[JavaClass("org/opencv/imgproc/Imgproc")]
	public static class Imgproc
	{
		[JavaMember("cvtColor.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V")]
		public static void CvtColor(Mat src, Mat dst, int code, int dstCn) =>
			Cv2.CvtColor(src.Native, dst.Native, (ColorConversionCodes)code, dstCn);

		[JavaMember("cvtColorTwoPlane.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V")]
		public static void CvtColorTwoPlane(Mat src1, Mat src2, Mat dst, int code) =>
			Cv2.CvtColorTwoPlane(src1.Native, src2.Native, dst.Native, (ColorConversionCodes)code);

		[JavaMember("blur.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V")]
		public static void Blur(Mat src, Mat dst, Size ksize) =>
			Cv2.Blur(src.Native, dst.Native, ksize.Native);

		[JavaMember("Canny.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DD)V")]
		public static void Canny(Mat image, Mat edges, double threshold1, double threshold2) =>
			Cv2.Canny(image.Native, edges.Native, threshold1, threshold2);

		[JavaMember("threshold.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)D")]
		public static double Threshold(Mat src, Mat dst, double thresh, double maxval, int type) =>
			Cv2.Threshold(src.Native, dst.Native, thresh, maxval, (ThresholdTypes)type);

		[JavaMember("morphologyEx.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;Lorg/opencv/core/Point;I)V")]
		public static void MorphologyEx(Mat src, Mat dst, int op, Mat kernel, Point anchor, int iterations) =>
			Cv2.MorphologyEx(src.Native, dst.Native, (MorphTypes)op, kernel.Native, anchor.Native, iterations);

		[JavaMember("resize.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V")]
		public static void Resize(Mat src, Mat dst, Size dsize) =>
			Cv2.Resize(src.Native, dst.Native, dsize.Native);

		/// <summary>The contours found, as MatOfPoint, replace what the list held.</summary>
		[JavaMember("findContours.(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Mat;II)V")]
		public static void FindContours(Mat image, List<object> contours, Mat hierarchy, int mode, int method)
		{
			Cv2.FindContours(image.Native, out CvMat[] found, hierarchy.Native, (RetrievalModes)mode, (ContourApproximationModes)method);
			contours.Clear();
			contours.AddRange(found.Select(c => new MatOfPoint(c)));
		}

		/// <summary>The indices of the hull's points in the contour.</summary>
		[JavaMember("convexHull.(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;)V")]
		public static void ConvexHull(MatOfPoint points, MatOfInt hull) =>
			Cv2.ConvexHull(points.Native, hull.Native, false, false);

		[JavaMember("contourArea.(Lorg/opencv/core/Mat;)D")]
		public static double ContourArea(Mat contour) => Cv2.ContourArea(contour.Native);

		[JavaMember("arcLength.(Lorg/opencv/core/MatOfPoint2f;Z)D")]
		public static double ArcLength(MatOfPoint2f curve, bool closed) => Cv2.ArcLength(curve.Native, closed);

		[JavaMember("approxPolyDP.(Lorg/opencv/core/MatOfPoint2f;Lorg/opencv/core/MatOfPoint2f;DZ)V")]
		public static void ApproxPolyDP(MatOfPoint2f curve, MatOfPoint2f approxCurve, double epsilon, bool closed) =>
			Cv2.ApproxPolyDP(curve.Native, approxCurve.Native, epsilon, closed);

		[JavaMember("getPerspectiveTransform.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)Lorg/opencv/core/Mat;")]
		public static Mat GetPerspectiveTransform(Mat src, Mat dst) =>
			new Mat(Cv2.GetPerspectiveTransform(src.Native, dst.Native));

		[JavaMember("warpPerspective.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V")]
		public static void WarpPerspective(Mat src, Mat dst, Mat m, Size dsize) =>
			Cv2.WarpPerspective(src.Native, dst.Native, m.Native, dsize.Native);
	}
}
