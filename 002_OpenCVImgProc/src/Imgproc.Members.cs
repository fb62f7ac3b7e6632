/*
 * Static entry points to OpenCV's Java Imgproc class, plus the flag values those calls take. Every
 * method packs its arguments into a stack array of JNI values: Java handles for Mat, Point and
 * Size, and raw values for ints and doubles. It then calls the static Java method through _members
 * and keeps the managed wrappers alive in a finally block until the call returns. The methods hold
 * no state of their own. Results land in the dst Mat the caller supplies, and Threshold also
 * returns a double.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace OpenCV.ImgProc {

	// Metadata.xml XPath class reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']"
	[global::Android.Runtime.Register ("org/opencv/imgproc/Imgproc", DoNotGenerateAcw=true)]
	public partial class Imgproc : global::Java.Lang.Object {

		/// <summary>
		/// Contour approximation mode for contour finding: it compresses straight horizontal,
		/// vertical and diagonal runs to their end points.
		/// </summary>
		[Register ("CHAIN_APPROX_SIMPLE")]
		public const int ChainApproxSimple = (int) 2;

		/// <summary>
		/// cvtColor code for a single-plane I420 frame whose Mat has height × 3/2 rows. For
		/// example, a 640×480 frame comes in as a 720×640 one-channel Mat and comes out as 480×640
		/// with four channels.
		/// </summary>
		[Register ("COLOR_YUV2RGBA_I420")]
		public const int ColorYuv2rgbaI420 = (int) 104;

		/// <summary>
		/// NV12 code; with CvtColorTwoPlane, the Y plane and the interleaved UV plane are passed as
		/// separate Mats.
		/// </summary>
		[Register ("COLOR_YUV2RGBA_NV12")]
		public const int ColorYuv2rgbaNv12 = (int) 94;

		/// <summary>
		/// NV21 code; the same as NV12 except that the chroma plane interleaves V before U.
		/// </summary>
		[Register ("COLOR_YUV2RGBA_NV21")]
		public const int ColorYuv2rgbaNv21 = (int) 96;

		/// <summary>
		/// morphologyEx operation: a dilation followed by an erosion, which fills small dark gaps
		/// and holes.
		/// </summary>
		[Register ("MORPH_CLOSE")]
		public const int MorphClose = (int) 3;

		/// <summary>
		/// Contour retrieval mode that returns all contours as a flat list with no hierarchy.
		/// </summary>
		[Register ("RETR_LIST")]
		public const int RetrList = (int) 1;

		/// <summary>
		/// Threshold type that keeps a pixel above thresh and sets it to 0 otherwise; maxval is not
		/// used.
		/// </summary>
		[Register ("THRESH_TOZERO")]
		public const int ThreshTozero = (int) 3;

		/// <summary>
		/// Threshold type that caps each pixel at thresh; maxval is not used.
		/// </summary>
		[Register ("THRESH_TRUNC")]
		public const int ThreshTrunc = (int) 2;

		/// <summary>
		/// StaticMethods looks up each Java method by its "name.signature" key and caches the
		/// method ID for later calls.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/imgproc/Imgproc", typeof (Imgproc));

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='cvtColor' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("cvtColor", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", "")]
		public static unsafe void CvtColor (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? dst, int code, int dstCn)
		{
			// A dstCn of 0 lets OpenCV derive the channel count from code, for example four for
			// the RGBA codes above.
			const string __id = "cvtColor.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue (code);
				__args [3] = new JniArgumentValue (dstCn);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Without these calls, a wrapper could be collected after its Handle was read, and
				// its Java reference released while the call still uses it.
				global::System.GC.KeepAlive (src);
				global::System.GC.KeepAlive (dst);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='cvtColorTwoPlane' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("cvtColorTwoPlane", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
		public static unsafe void CvtColorTwoPlane (global::OpenCV.Core.Mat? src1, global::OpenCV.Core.Mat? src2, global::OpenCV.Core.Mat? dst, int code)
		{
			// src1 holds the Y plane, src2 the chroma plane, and code selects the two-plane
			// layout, such as ColorYuv2rgbaNv12 or ColorYuv2rgbaNv21.
			const string __id = "cvtColorTwoPlane.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((src1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src1).Handle);
				__args [1] = new JniArgumentValue ((src2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src2).Handle);
				__args [2] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [3] = new JniArgumentValue (code);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (src1);
				global::System.GC.KeepAlive (src2);
				global::System.GC.KeepAlive (dst);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='morphologyEx' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='org.opencv.core.Point'] and parameter[6][@type='int']]"
		[global::Android.Runtime.Register ("morphologyEx", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;Lorg/opencv/core/Point;I)V", "")]
		public static unsafe void MorphologyEx (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? dst, int op, global::OpenCV.Core.Mat? kernel, global::OpenCV.Core.Point? anchor, int iterations)
		{
			// op selects the operation, such as MorphClose, and kernel is the structuring element.
			// The operation is repeated iterations times.
			const string __id = "morphologyEx.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;Lorg/opencv/core/Point;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue (op);
				__args [3] = new JniArgumentValue ((kernel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) kernel).Handle);
				__args [4] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [5] = new JniArgumentValue (iterations);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (src);
				global::System.GC.KeepAlive (dst);
				global::System.GC.KeepAlive (kernel);
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='resize' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Size']]"
		[global::Android.Runtime.Register ("resize", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V", "")]
		public static unsafe void Resize (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? dst, global::OpenCV.Core.Size? dsize)
		{
			// dsize gives width before height, so Size(320, 240) yields a Mat of 240 rows by 320
			// columns.
			const string __id = "resize.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue ((dsize == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dsize).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (src);
				global::System.GC.KeepAlive (dst);
				global::System.GC.KeepAlive (dsize);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='threshold' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='double'] and parameter[4][@type='double'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("threshold", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)D", "")]
		public static unsafe double Threshold (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? dst, double thresh, double maxval, int type)
		{
			// With thresh 100, a pixel of 150 becomes 100 under ThreshTrunc and stays 150 under
			// ThreshTozero. A pixel of 80 stays 80 under ThreshTrunc and becomes 0 under
			// ThreshTozero. The returned double is the threshold value that was used.
			const string __id = "threshold.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)D";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue (thresh);
				__args [3] = new JniArgumentValue (maxval);
				__args [4] = new JniArgumentValue (type);
				// The return value comes from the Java call itself; the finally block still runs
				// afterwards.
				return _members.StaticMethods.InvokeDoubleMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (src);
				global::System.GC.KeepAlive (dst);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='warpPerspective' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Size']]"
		[global::Android.Runtime.Register ("warpPerspective", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V", "")]
		public static unsafe void WarpPerspective (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? dst, global::OpenCV.Core.Mat? M, global::OpenCV.Core.Size? dsize)
		{
			// M is the 3×3 perspective matrix, and dsize sets the output size independently of the
			// source size.
			const string __id = "warpPerspective.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue ((M == null) ? IntPtr.Zero : ((global::Java.Lang.Object) M).Handle);
				__args [3] = new JniArgumentValue ((dsize == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dsize).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (src);
				global::System.GC.KeepAlive (dst);
				global::System.GC.KeepAlive (M);
				global::System.GC.KeepAlive (dsize);
			}
		}
	}
}
