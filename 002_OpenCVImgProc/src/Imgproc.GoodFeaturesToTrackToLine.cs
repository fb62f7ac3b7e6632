/*
 * Forwards calls to a set of static functions of the Java Imgproc class (corner detection, grabCut
 * segmentation, integral images, convex intersection, affine inversion, convexity test and line
 * drawing) through JNI, one C# method for each Java overload. Each method builds a constant id
 * naming the Java method and its JNI descriptor. It then fills a stack-allocated argument array in
 * declaration order, reducing object arguments to their handles and copying primitives by value.
 * The id and array go to _members.StaticMethods for a void, float or boolean invocation, and a
 * finally block keeps every object argument reachable until that call has finished. The methods
 * share nothing but _members, and the shown code sets no call order between them.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace OpenCV.ImgProc {

	public partial class Imgproc : global::Java.Lang.Object {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='goodFeaturesToTrack' and count(parameter)=8 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.MatOfPoint'] and parameter[3][@type='int'] and parameter[4][@type='double'] and parameter[5][@type='double'] and parameter[6][@type='org.opencv.core.Mat'] and parameter[7][@type='int'] and parameter[8][@type='boolean']]"
		[global::Android.Runtime.Register ("goodFeaturesToTrack", "(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;IZ)V", "")]
		public static unsafe void GoodFeaturesToTrack (global::OpenCV.Core.Mat? image, global::OpenCV.Core.MatOfPoint? corners, int maxCorners, double qualityLevel, double minDistance, global::OpenCV.Core.Mat? mask, int blockSize, bool useHarrisDetector)
		{
			// The id joins the Java method name and its JNI descriptor with a dot, repeating the
			// Register attribute above. The descriptor reads Mat, MatOfPoint, int (I), double,
			// double (DD), Mat, int, boolean (Z), returning void (V). The lookup matches this
			// exact text, so any change to parameter order or types must be mirrored here, in the
			// attribute and in the argument array, or a different or missing Java overload is
			// selected.
			const string __id = "goodFeaturesToTrack.(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;IZ)V";
			try {
				// One slot for each of the eight parameters in the descriptor, in the same order.
				// The pointer is unchecked, so the count must match the highest index written
				// below. The buffer lives on the stack and is released when the method returns, so
				// a call allocates no heap memory for its arguments.
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				// A null wrapper becomes IntPtr.Zero, which JNI delivers to Java as null. A
				// non-null wrapper passes its Handle, a reference to the Java object behind it, so
				// the Java method works on that same object and not on a copy.
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				// MatOfPoint is cast to Java.Lang.Object to read its Handle, so it crosses the
				// boundary as a reference in the same way as image.
				__args [1] = new JniArgumentValue ((corners == null) ? IntPtr.Zero : ((global::Java.Lang.Object) corners).Handle);
				// Primitives are copied into the slot by value, which is why they need no
				// GC.KeepAlive in the finally block.
				__args [2] = new JniArgumentValue (maxCorners);
				// Slots 3 and 4 both hold doubles. Swapping qualityLevel and minDistance at a call
				// site would still compile and run, but each value would land in the other's
				// place.
				__args [3] = new JniArgumentValue (qualityLevel);
				__args [4] = new JniArgumentValue (minDistance);
				// mask is optional on the C# side. Passing null sends Java null in slot 5 and does
				// not raise an error here.
				__args [5] = new JniArgumentValue ((mask == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mask).Handle);
				__args [6] = new JniArgumentValue (blockSize);
				// The boolean in slot 7 matches the trailing Z. It is the only thing that tells
				// this overload apart from the one at 61, which puts an int in the same position.
				__args [7] = new JniArgumentValue (useHarrisDetector);
			// Java method is static, so the call goes through StaticMethods with only the id and
			// the argument pointer and no instance handle.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Slots 0, 1 and 5 hold raw handles, which do not keep the managed wrappers alive.
				// Without these calls a wrapper could be collected and its Java reference released
				// while the call is still using it. Because they sit in finally, they run whether
				// the call returns or throws.
				GC.KeepAlive (image);
				GC.KeepAlive (corners);
				GC.KeepAlive (mask);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='goodFeaturesToTrack' and count(parameter)=9 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.MatOfPoint'] and parameter[3][@type='int'] and parameter[4][@type='double'] and parameter[5][@type='double'] and parameter[6][@type='org.opencv.core.Mat'] and parameter[7][@type='int'] and parameter[8][@type='boolean'] and parameter[9][@type='double']]"
		[global::Android.Runtime.Register ("goodFeaturesToTrack", "(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;IZD)V", "")]
		public static unsafe void GoodFeaturesToTrack (global::OpenCV.Core.Mat? image, global::OpenCV.Core.MatOfPoint? corners, int maxCorners, double qualityLevel, double minDistance, global::OpenCV.Core.Mat? mask, int blockSize, bool useHarrisDetector, double k)
		{
			// Same as the eight-argument boolean overload, with a trailing D for k. The descriptor
			// ends Z then D, so useHarrisDetector must stay in slot 7 and k in slot 8.
			const string __id = "goodFeaturesToTrack.(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;IZD)V";
			try {
				// Nine slots: the eight shared with the overload above plus k.
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((corners == null) ? IntPtr.Zero : ((global::Java.Lang.Object) corners).Handle);
				__args [2] = new JniArgumentValue (maxCorners);
				__args [3] = new JniArgumentValue (qualityLevel);
				__args [4] = new JniArgumentValue (minDistance);
				__args [5] = new JniArgumentValue ((mask == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mask).Handle);
				__args [6] = new JniArgumentValue (blockSize);
				__args [7] = new JniArgumentValue (useHarrisDetector);
				// k is last, at index 8, matching the final D before the closing parenthesis of
				// the descriptor.
				__args [8] = new JniArgumentValue (k);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Only the three object arguments are kept alive; maxCorners, the doubles,
				// blockSize, the flag and k were already copied into the buffer.
				GC.KeepAlive (image);
				GC.KeepAlive (corners);
				GC.KeepAlive (mask);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='goodFeaturesToTrack' and count(parameter)=8 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.MatOfPoint'] and parameter[3][@type='int'] and parameter[4][@type='double'] and parameter[5][@type='double'] and parameter[6][@type='org.opencv.core.Mat'] and parameter[7][@type='int'] and parameter[8][@type='int']]"
		[global::Android.Runtime.Register ("goodFeaturesToTrack", "(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;II)V", "")]
		public static unsafe void GoodFeaturesToTrack (global::OpenCV.Core.Mat? image, global::OpenCV.Core.MatOfPoint? corners, int maxCorners, double qualityLevel, double minDistance, global::OpenCV.Core.Mat? mask, int blockSize, int gradientSize)
		{
			// Descriptor ends II, for blockSize then gradientSize. C# picks between this and the
			// overload at 14 by the static type of the eighth argument: a call ending (…, mask, 3,
			// true) binds to the boolean overload, while (…, mask, 3, 3) binds here.
			const string __id = "goodFeaturesToTrack.(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((corners == null) ? IntPtr.Zero : ((global::Java.Lang.Object) corners).Handle);
				__args [2] = new JniArgumentValue (maxCorners);
				__args [3] = new JniArgumentValue (qualityLevel);
				__args [4] = new JniArgumentValue (minDistance);
				__args [5] = new JniArgumentValue ((mask == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mask).Handle);
				__args [6] = new JniArgumentValue (blockSize);
				// gradientSize occupies slot 7, the same index where the overload at 14 places its
				// boolean.
				__args [7] = new JniArgumentValue (gradientSize);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (image);
				GC.KeepAlive (corners);
				GC.KeepAlive (mask);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='goodFeaturesToTrack' and count(parameter)=9 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.MatOfPoint'] and parameter[3][@type='int'] and parameter[4][@type='double'] and parameter[5][@type='double'] and parameter[6][@type='org.opencv.core.Mat'] and parameter[7][@type='int'] and parameter[8][@type='int'] and parameter[9][@type='boolean']]"
		[global::Android.Runtime.Register ("goodFeaturesToTrack", "(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;IIZ)V", "")]
		public static unsafe void GoodFeaturesToTrack (global::OpenCV.Core.Mat? image, global::OpenCV.Core.MatOfPoint? corners, int maxCorners, double qualityLevel, double minDistance, global::OpenCV.Core.Mat? mask, int blockSize, int gradientSize, bool useHarrisDetector)
		{
			// Descriptor IIZ: blockSize, gradientSize, then the flag. It extends the overload at
			// 61 by one trailing boolean.
			const string __id = "goodFeaturesToTrack.(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;IIZ)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((corners == null) ? IntPtr.Zero : ((global::Java.Lang.Object) corners).Handle);
				__args [2] = new JniArgumentValue (maxCorners);
				__args [3] = new JniArgumentValue (qualityLevel);
				__args [4] = new JniArgumentValue (minDistance);
				__args [5] = new JniArgumentValue ((mask == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mask).Handle);
				__args [6] = new JniArgumentValue (blockSize);
				__args [7] = new JniArgumentValue (gradientSize);
				// The flag moves to slot 8 here because gradientSize now takes slot 7.
				__args [8] = new JniArgumentValue (useHarrisDetector);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (image);
				GC.KeepAlive (corners);
				GC.KeepAlive (mask);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='goodFeaturesToTrack' and count(parameter)=10 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.MatOfPoint'] and parameter[3][@type='int'] and parameter[4][@type='double'] and parameter[5][@type='double'] and parameter[6][@type='org.opencv.core.Mat'] and parameter[7][@type='int'] and parameter[8][@type='int'] and parameter[9][@type='boolean'] and parameter[10][@type='double']]"
		[global::Android.Runtime.Register ("goodFeaturesToTrack", "(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;IIZD)V", "")]
		public static unsafe void GoodFeaturesToTrack (global::OpenCV.Core.Mat? image, global::OpenCV.Core.MatOfPoint? corners, int maxCorners, double qualityLevel, double minDistance, global::OpenCV.Core.Mat? mask, int blockSize, int gradientSize, bool useHarrisDetector, double k)
		{
			// The fullest variant, with ten parameters ending IIZD: blockSize, gradientSize, flag,
			// k.
			const string __id = "goodFeaturesToTrack.(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;IIZD)V";
			try {
				// Ten slots, indices 0 through 9, one for each descriptor entry.
				JniArgumentValue* __args = stackalloc JniArgumentValue [10];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((corners == null) ? IntPtr.Zero : ((global::Java.Lang.Object) corners).Handle);
				__args [2] = new JniArgumentValue (maxCorners);
				__args [3] = new JniArgumentValue (qualityLevel);
				__args [4] = new JniArgumentValue (minDistance);
				__args [5] = new JniArgumentValue ((mask == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mask).Handle);
				__args [6] = new JniArgumentValue (blockSize);
				__args [7] = new JniArgumentValue (gradientSize);
				__args [8] = new JniArgumentValue (useHarrisDetector);
				// k sits at index 9, after the flag, matching the descriptor's final D.
				__args [9] = new JniArgumentValue (k);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (image);
				GC.KeepAlive (corners);
				GC.KeepAlive (mask);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='grabCut' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Rect'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='org.opencv.core.Mat'] and parameter[6][@type='int']]"
		[global::Android.Runtime.Register ("grabCut", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Rect;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
		public static unsafe void GrabCut (global::OpenCV.Core.Mat? img, global::OpenCV.Core.Mat? mask, global::OpenCV.Core.Rect? rect, global::OpenCV.Core.Mat? bgdModel, global::OpenCV.Core.Mat? fgdModel, int iterCount)
		{
			// Descriptor reads Mat, Mat, Rect, Mat, Mat, int, returning void. Rect is an object
			// type here and not a value type, so it is passed by handle like the Mats.
			const string __id = "grabCut.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Rect;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((mask == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mask).Handle);
				// rect goes through the same null-to-Zero conversion, so a null rectangle reaches
				// Java as null and not as an empty rectangle.
				__args [2] = new JniArgumentValue ((rect == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rect).Handle);
				__args [3] = new JniArgumentValue ((bgdModel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bgdModel).Handle);
				__args [4] = new JniArgumentValue ((fgdModel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) fgdModel).Handle);
				// iterCount is the only primitive, placed last at index 5 to match the trailing I.
				__args [5] = new JniArgumentValue (iterCount);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// All five object arguments, including rect, are kept alive because each is
				// present in the buffer only as a handle.
				GC.KeepAlive (img);
				GC.KeepAlive (mask);
				GC.KeepAlive (rect);
				GC.KeepAlive (bgdModel);
				GC.KeepAlive (fgdModel);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='grabCut' and count(parameter)=7 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Rect'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='org.opencv.core.Mat'] and parameter[6][@type='int'] and parameter[7][@type='int']]"
		[global::Android.Runtime.Register ("grabCut", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Rect;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", "")]
		public static unsafe void GrabCut (global::OpenCV.Core.Mat? img, global::OpenCV.Core.Mat? mask, global::OpenCV.Core.Rect? rect, global::OpenCV.Core.Mat? bgdModel, global::OpenCV.Core.Mat? fgdModel, int iterCount, int mode)
		{
			const string __id = "grabCut.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Rect;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((mask == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mask).Handle);
				__args [2] = new JniArgumentValue ((rect == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rect).Handle);
				__args [3] = new JniArgumentValue ((bgdModel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bgdModel).Handle);
				__args [4] = new JniArgumentValue ((fgdModel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) fgdModel).Handle);
				__args [5] = new JniArgumentValue (iterCount);
				// mode follows iterCount. Both are ints, so reversing them at a call site compiles
				// without warning.
				__args [6] = new JniArgumentValue (mode);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (img);
				GC.KeepAlive (mask);
				GC.KeepAlive (rect);
				GC.KeepAlive (bgdModel);
				GC.KeepAlive (fgdModel);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='integral' and count(parameter)=2 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat']]"
		[global::Android.Runtime.Register ("integral", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", "")]
		public static unsafe void Integral (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? sum)
		{
			// Simplest integral variant: two Mats in, void out (Mat;Mat;)V.
			const string __id = "integral.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V";
			try {
				// Two slots: src at 0 and sum at 1.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((sum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sum).Handle);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (src);
				GC.KeepAlive (sum);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='integral' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("integral", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
		public static unsafe void Integral (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? sum, int sdepth)
		{
			const string __id = "integral.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((sum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sum).Handle);
				// sdepth is copied as a jint into the last slot.
				__args [2] = new JniArgumentValue (sdepth);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (src);
				GC.KeepAlive (sum);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='integral2' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat']]"
		[global::Android.Runtime.Register ("integral2", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", "")]
		public static unsafe void Integral2 (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? sum, global::OpenCV.Core.Mat? sqsum)
		{
			// integral2 takes three Mats: src, sum and sqsum, in that order in both the descriptor
			// and the buffer.
			const string __id = "integral2.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((sum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sum).Handle);
				// sqsum uses the same null-to-Zero rule as the other Mat arguments.
				__args [2] = new JniArgumentValue ((sqsum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sqsum).Handle);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (src);
				GC.KeepAlive (sum);
				GC.KeepAlive (sqsum);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='integral2' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("integral2", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
		public static unsafe void Integral2 (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? sum, global::OpenCV.Core.Mat? sqsum, int sdepth)
		{
			// Adds one trailing int, sdepth, after the three Mats.
			const string __id = "integral2.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((sum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sum).Handle);
				__args [2] = new JniArgumentValue ((sqsum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sqsum).Handle);
				__args [3] = new JniArgumentValue (sdepth);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (src);
				GC.KeepAlive (sum);
				GC.KeepAlive (sqsum);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='integral2' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("integral2", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", "")]
		public static unsafe void Integral2 (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? sum, global::OpenCV.Core.Mat? sqsum, int sdepth, int sqdepth)
		{
			// Two trailing ints, sdepth then sqdepth. Because both are int, their order is fixed
			// only by position.
			const string __id = "integral2.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((sum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sum).Handle);
				__args [2] = new JniArgumentValue ((sqsum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sqsum).Handle);
				__args [3] = new JniArgumentValue (sdepth);
				// sqdepth takes the last slot, index 4, after sdepth at index 3.
				__args [4] = new JniArgumentValue (sqdepth);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (src);
				GC.KeepAlive (sum);
				GC.KeepAlive (sqsum);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='integral3' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat']]"
		[global::Android.Runtime.Register ("integral3", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", "")]
		public static unsafe void Integral3 (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? sum, global::OpenCV.Core.Mat? sqsum, global::OpenCV.Core.Mat? tilted)
		{
			// integral3 adds a fourth Mat, tilted, after sum and sqsum.
			const string __id = "integral3.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((sum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sum).Handle);
				__args [2] = new JniArgumentValue ((sqsum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sqsum).Handle);
				// tilted is passed as a handle in slot 3, after the three Mats shared with
				// integral2.
				__args [3] = new JniArgumentValue ((tilted == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tilted).Handle);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (src);
				GC.KeepAlive (sum);
				GC.KeepAlive (sqsum);
				GC.KeepAlive (tilted);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='integral3' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("integral3", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
		public static unsafe void Integral3 (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? sum, global::OpenCV.Core.Mat? sqsum, global::OpenCV.Core.Mat? tilted, int sdepth)
		{
			// One trailing int, sdepth, after the four Mats.
			const string __id = "integral3.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((sum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sum).Handle);
				__args [2] = new JniArgumentValue ((sqsum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sqsum).Handle);
				__args [3] = new JniArgumentValue ((tilted == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tilted).Handle);
				// sdepth takes index 4, directly after tilted.
				__args [4] = new JniArgumentValue (sdepth);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (src);
				GC.KeepAlive (sum);
				GC.KeepAlive (sqsum);
				GC.KeepAlive (tilted);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='integral3' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='int'] and parameter[6][@type='int']]"
		[global::Android.Runtime.Register ("integral3", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", "")]
		public static unsafe void Integral3 (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? sum, global::OpenCV.Core.Mat? sqsum, global::OpenCV.Core.Mat? tilted, int sdepth, int sqdepth)
		{
			// Two trailing ints after the four Mats, with sdepth before sqdepth, as in the
			// integral2 overload with five parameters.
			const string __id = "integral3.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((sum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sum).Handle);
				__args [2] = new JniArgumentValue ((sqsum == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sqsum).Handle);
				__args [3] = new JniArgumentValue ((tilted == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tilted).Handle);
				__args [4] = new JniArgumentValue (sdepth);
				// sqdepth is last, at index 5.
				__args [5] = new JniArgumentValue (sqdepth);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// All four Mats are held until the call ends; the two depth ints need nothing,
				// having been copied.
				GC.KeepAlive (src);
				GC.KeepAlive (sum);
				GC.KeepAlive (sqsum);
				GC.KeepAlive (tilted);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='intersectConvexConvex' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat']]"
		[global::Android.Runtime.Register ("intersectConvexConvex", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)F", "")]
		public static unsafe float IntersectConvexConvex (global::OpenCV.Core.Mat? _p1, global::OpenCV.Core.Mat? _p2, global::OpenCV.Core.Mat? _p12)
		{
			// The descriptor ends in F, so the Java method returns a float. That is why this
			// method calls InvokeSingleMethod and not InvokeVoidMethod.
			const string __id = "intersectConvexConvex.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)F";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((_p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _p1).Handle);
				__args [1] = new JniArgumentValue ((_p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _p2).Handle);
				__args [2] = new JniArgumentValue ((_p12 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _p12).Handle);
				// The return sits inside try: the float is obtained first, then the finally block
				// runs, and only then does the caller receive the value.
				return _members.StaticMethods.InvokeSingleMethod (__id, __args);
			} finally {
				// The three wrappers must survive until InvokeSingleMethod returns, since only
				// their handles are in the buffer.
				GC.KeepAlive (_p1);
				GC.KeepAlive (_p2);
				GC.KeepAlive (_p12);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='intersectConvexConvex' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='boolean']]"
		[global::Android.Runtime.Register ("intersectConvexConvex", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Z)F", "")]
		public static unsafe float IntersectConvexConvex (global::OpenCV.Core.Mat? _p1, global::OpenCV.Core.Mat? _p2, global::OpenCV.Core.Mat? _p12, bool handleNested)
		{
			// Adds a trailing Z for handleNested and still returns F.
			const string __id = "intersectConvexConvex.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Z)F";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((_p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _p1).Handle);
				__args [1] = new JniArgumentValue ((_p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _p2).Handle);
				__args [2] = new JniArgumentValue ((_p12 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _p12).Handle);
				// handleNested is converted to a JNI boolean in slot 3.
				__args [3] = new JniArgumentValue (handleNested);
				// Returns the Java float unchanged as a C# float.
				return _members.StaticMethods.InvokeSingleMethod (__id, __args);
			} finally {
				GC.KeepAlive (_p1);
				GC.KeepAlive (_p2);
				GC.KeepAlive (_p12);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='invertAffineTransform' and count(parameter)=2 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat']]"
		[global::Android.Runtime.Register ("invertAffineTransform", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", "")]
		public static unsafe void InvertAffineTransform (global::OpenCV.Core.Mat? M, global::OpenCV.Core.Mat? iM)
		{
			// Two Mats in and void out. M goes in slot 0 and iM in slot 1, the same order as the
			// descriptor.
			const string __id = "invertAffineTransform.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((M == null) ? IntPtr.Zero : ((global::Java.Lang.Object) M).Handle);
				__args [1] = new JniArgumentValue ((iM == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iM).Handle);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Both Mats are kept alive for the duration of the call.
				GC.KeepAlive (M);
				GC.KeepAlive (iM);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='isContourConvex' and count(parameter)=1 and parameter[1][@type='org.opencv.core.MatOfPoint']]"
		[global::Android.Runtime.Register ("isContourConvex", "(Lorg/opencv/core/MatOfPoint;)Z", "")]
		public static unsafe bool IsContourConvex (global::OpenCV.Core.MatOfPoint? contour)
		{
			// Descriptor takes a single MatOfPoint and ends in Z, so the result is a boolean.
			const string __id = "isContourConvex.(Lorg/opencv/core/MatOfPoint;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null contour is passed to Java as null, with no check on the C# side.
				__args [0] = new JniArgumentValue ((contour == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contour).Handle);
				// InvokeBooleanMethod matches the Z return and yields a C# bool. It is returned
				// from inside try, so the finally block still runs afterwards.
				return _members.StaticMethods.InvokeBooleanMethod (__id, __args);
			} finally {
				// contour is the only argument and the only one that needs keeping alive.
				GC.KeepAlive (contour);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='line' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Point'] and parameter[3][@type='org.opencv.core.Point'] and parameter[4][@type='org.opencv.core.Scalar']]"
		[global::Android.Runtime.Register ("line", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;)V", "")]
		public static unsafe void Line (global::OpenCV.Core.Mat? img, global::OpenCV.Core.Point? pt1, global::OpenCV.Core.Point? pt2, global::OpenCV.Core.Scalar? color)
		{
			// Descriptor reads Mat, Point, Point, Scalar, returning void. Point and Scalar are
			// object types here and travel by handle.
			const string __id = "line.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				// Both endpoints are passed as references to Java objects. A null point becomes
				// Java null in slot 1 or 2.
				__args [1] = new JniArgumentValue ((pt1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pt1).Handle);
				__args [2] = new JniArgumentValue ((pt2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pt2).Handle);
				// color is a Scalar object passed by handle, not a list of channel values.
				__args [3] = new JniArgumentValue ((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Four object arguments are held: the image, both points and the color.
				GC.KeepAlive (img);
				GC.KeepAlive (pt1);
				GC.KeepAlive (pt2);
				GC.KeepAlive (color);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='line' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Point'] and parameter[3][@type='org.opencv.core.Point'] and parameter[4][@type='org.opencv.core.Scalar'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("line", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;I)V", "")]
		public static unsafe void Line (global::OpenCV.Core.Mat? img, global::OpenCV.Core.Point? pt1, global::OpenCV.Core.Point? pt2, global::OpenCV.Core.Scalar? color, int thickness)
		{
			const string __id = "line.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((pt1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pt1).Handle);
				__args [2] = new JniArgumentValue ((pt2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pt2).Handle);
				__args [3] = new JniArgumentValue ((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				// thickness is copied by value into index 4.
				__args [4] = new JniArgumentValue (thickness);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (img);
				GC.KeepAlive (pt1);
				GC.KeepAlive (pt2);
				GC.KeepAlive (color);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='line' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Point'] and parameter[3][@type='org.opencv.core.Point'] and parameter[4][@type='org.opencv.core.Scalar'] and parameter[5][@type='int'] and parameter[6][@type='int']]"
		[global::Android.Runtime.Register ("line", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;II)V", "")]
		public static unsafe void Line (global::OpenCV.Core.Mat? img, global::OpenCV.Core.Point? pt1, global::OpenCV.Core.Point? pt2, global::OpenCV.Core.Scalar? color, int thickness, int lineType)
		{
			// Two trailing ints, thickness then lineType. Their order is fixed only by position,
			// because both are int.
			const string __id = "line.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((pt1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pt1).Handle);
				__args [2] = new JniArgumentValue ((pt2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pt2).Handle);
				__args [3] = new JniArgumentValue ((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [4] = new JniArgumentValue (thickness);
				// lineType takes the last slot, index 5, after thickness.
				__args [5] = new JniArgumentValue (lineType);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Only the four object arguments need to stay reachable; thickness and lineType
				// were copied into the buffer.
				GC.KeepAlive (img);
				GC.KeepAlive (pt1);
				GC.KeepAlive (pt2);
				GC.KeepAlive (color);
			}
		}
	}
}
