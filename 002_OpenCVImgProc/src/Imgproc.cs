/*
 * Exposes static OpenCV image-processing calls to .NET by forwarding each one through JNI to the
 * matching static method of the Java class org.opencv.imgproc.Imgproc. Every wrapper takes the
 * same path: it packs its arguments into a stack-allocated JniArgumentValue array in declaration
 * order, turns each wrapped Java object into its JNI handle (or IntPtr.Zero for null) and each
 * primitive into its value, then invokes the static method named by Java name plus JNI descriptor
 * and returns its primitive result, if any. A finally block keeps every reference argument
 * reachable until the call has returned. CalcHist also releases the temporary Java list it
 * creates.
 */
using System;
using Java.Interop;

namespace OpenCV.ImgProc {

	/// <summary>
	///  <code> public class Imgproc extends Object</code>
	/// </summary>
	/// <remarks>
	///  <code> package org.opencv.imgproc
	/// public class Imgproc extends Object{.end  }</code> 
	/// </remarks>
	public partial class Imgproc : global::Java.Lang.Object {

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='calcHist' and count(parameter)=7 and parameter[1][@type='java.util.List&lt;org.opencv.core.Mat&gt;'] and parameter[2][@type='org.opencv.core.MatOfInt'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='org.opencv.core.MatOfInt'] and parameter[6][@type='org.opencv.core.MatOfFloat'] and parameter[7][@type='boolean']]"
		[global::Android.Runtime.Register ("calcHist", "(Ljava/util/List;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/MatOfFloat;Z)V", "")]
		public static unsafe void CalcHist (global::System.Collections.Generic.IList<global::OpenCV.Core.Mat>? images, global::OpenCV.Core.MatOfInt? channels, global::OpenCV.Core.Mat? mask, global::OpenCV.Core.Mat? hist, global::OpenCV.Core.MatOfInt? histSize, global::OpenCV.Core.MatOfFloat? ranges, bool accumulate) {
			// The .NET list cannot be handed to Java as is, so ToLocalJniHandle yields a local JNI
			// reference to a Java-side list built from images. It is obtained before the try, so
			// the finally block runs only once there is a handle to release.
			var native_images = global::Android.Runtime.JavaList<global::OpenCV.Core.Mat>.ToLocalJniHandle (images);
			// Everything from here on is covered by the finally below, so the list reference is
			// freed and the wrappers stay alive even if the Java call throws.
			try {
				// There are seven slots, one per parameter in the descriptor: List, MatOfInt, Mat,
				// Mat, MatOfInt, MatOfFloat, Z. The stackalloc memory lives only for this call, so
				// the pointer must not be kept past it.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				// Slot 0 carries the local list reference, not a wrapper handle, because the list
				// was converted just above.
				__args [0] = new JniArgumentValue (native_images);
				// Null becomes IntPtr.Zero, which JNI delivers to Java as a null reference. The
				// cast to Java.Lang.Object exposes the Handle of the wrapper.
				__args [1] = new JniArgumentValue ((channels == null) ? IntPtr.Zero : ((global::Java.Lang.Object) channels).Handle);
				// If mask is null, Java receives null in this position. This layer does not check
				// for that and does not substitute anything else.
				__args [2] = new JniArgumentValue ((mask == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mask).Handle);
				// hist goes by handle, so whatever Java writes into that Mat is visible through
				// the same .NET wrapper after the call returns.
				__args [3] = new JniArgumentValue ((hist == null) ? IntPtr.Zero : ((global::Java.Lang.Object) hist).Handle);
				__args [4] = new JniArgumentValue ((histSize == null) ? IntPtr.Zero : ((global::Java.Lang.Object) histSize).Handle);
				__args [5] = new JniArgumentValue ((ranges == null) ? IntPtr.Zero : ((global::Java.Lang.Object) ranges).Handle);
				// accumulate is a bool and matches the Z at the end of the descriptor. JNI reads
				// arguments by position, so moving this slot would misalign every argument after
				// the change.
				__args [6] = new JniArgumentValue (accumulate);
				// The lookup key is the Java name, a dot, and the JNI descriptor. It must equal
				// the descriptor in the Register attribute, or a different overload or none at all
				// would be resolved.
				_members.StaticMethods.InvokeVoidMethod ("calcHist.(Ljava/util/List;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/MatOfFloat;Z)V", __args);
			} finally {
				// Local references occupy a bounded per-thread table, so the list reference is
				// released even when Java throws. Without this, repeated calls on a long-lived
				// thread could fill that table.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_images);
				// The handles in __args are plain IntPtr values that the GC does not track, so
				// each wrapper is kept reachable until after the call. Otherwise a wrapper could
				// be collected, and its Java reference released, while Java still uses it.
				global::System.GC.KeepAlive (images);
				global::System.GC.KeepAlive (channels);
				global::System.GC.KeepAlive (mask);
				global::System.GC.KeepAlive (hist);
				global::System.GC.KeepAlive (histSize);
				global::System.GC.KeepAlive (ranges);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='circle' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Point'] and parameter[3][@type='int'] and parameter[4][@type='org.opencv.core.Scalar']]"
		[global::Android.Runtime.Register ("circle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;)V", "")]
		public static unsafe void Circle (global::OpenCV.Core.Mat? img, global::OpenCV.Core.Point? center, int radius, global::OpenCV.Core.Scalar? color) {
			// Only the reference parameters need protection in the finally block. radius is an int
			// whose value is copied straight into its slot.
			try {
				// There are four slots, in descriptor order: Mat, Point, I, Scalar.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((center == null) ? IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
				// The int is passed verbatim. No range check happens here, so a negative radius
				// reaches Java unchanged.
				__args [2] = new JniArgumentValue (radius);
				__args [3] = new JniArgumentValue ((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				// This call returns nothing. Its effect lands in the Java object behind img, which
				// Java reaches through the handle in slot 0.
				_members.StaticMethods.InvokeVoidMethod ("circle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;)V", __args);
			} finally {
				// img, center and color stay reachable until the call ends. The int radius needs
				// no KeepAlive because its value already sits in the array.
				global::System.GC.KeepAlive (img);
				global::System.GC.KeepAlive (center);
				global::System.GC.KeepAlive (color);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='circle' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Point'] and parameter[3][@type='int'] and parameter[4][@type='org.opencv.core.Scalar'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("circle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;I)V", "")]
		public static unsafe void Circle (global::OpenCV.Core.Mat? img, global::OpenCV.Core.Point? center, int radius, global::OpenCV.Core.Scalar? color, int thickness) {
			try {
				// There are five slots, since this overload adds thickness after color. The
				// descriptor accordingly ends in Scalar;I)V.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((center == null) ? IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
				__args [2] = new JniArgumentValue (radius);
				__args [3] = new JniArgumentValue ((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [4] = new JniArgumentValue (thickness);
				// Example: the descriptor lists Mat, Point, I, Scalar and I, which is five
				// arguments and equal to the stackalloc size. Adding a parameter requires changing
				// the attribute, this string, the array size and the slot indexes together.
				_members.StaticMethods.InvokeVoidMethod ("circle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;I)V", __args);
			} finally {
				// The primitive arguments thickness and radius need no KeepAlive. Only the three
				// wrapper objects do.
				global::System.GC.KeepAlive (img);
				global::System.GC.KeepAlive (center);
				global::System.GC.KeepAlive (color);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='circle' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Point'] and parameter[3][@type='int'] and parameter[4][@type='org.opencv.core.Scalar'] and parameter[5][@type='int'] and parameter[6][@type='int']]"
		[global::Android.Runtime.Register ("circle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;II)V", "")]
		public static unsafe void Circle (global::OpenCV.Core.Mat? img, global::OpenCV.Core.Point? center, int radius, global::OpenCV.Core.Scalar? color, int thickness, int lineType) {
			try {
				// Six slots match the descriptor Mat, Point, I, Scalar, I, I. lineType is the
				// sixth.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((center == null) ? IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
				__args [2] = new JniArgumentValue (radius);
				__args [3] = new JniArgumentValue ((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [4] = new JniArgumentValue (thickness);
				// lineType is passed as a raw int. Any value, valid or not, goes to Java
				// unchanged.
				__args [5] = new JniArgumentValue (lineType);
				// The key ends in II)V, meaning two ints after the Scalar. That distinguishes this
				// overload from the five- and seven-argument forms, which share the Java name
				// circle.
				_members.StaticMethods.InvokeVoidMethod ("circle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;II)V", __args);
			} finally {
				// The same three references are kept alive as in the shorter overloads, since the
				// extra parameters are all ints.
				global::System.GC.KeepAlive (img);
				global::System.GC.KeepAlive (center);
				global::System.GC.KeepAlive (color);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='circle' and count(parameter)=7 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Point'] and parameter[3][@type='int'] and parameter[4][@type='org.opencv.core.Scalar'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int']]"
		[global::Android.Runtime.Register ("circle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;III)V", "")]
		public static unsafe void Circle (global::OpenCV.Core.Mat? img, global::OpenCV.Core.Point? center, int radius, global::OpenCV.Core.Scalar? color, int thickness, int lineType, int shift) {
			try {
				// Seven slots, because shift joins thickness and lineType as a third trailing int.
				// The descriptor ends in III)V.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((center == null) ? IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
				__args [2] = new JniArgumentValue (radius);
				__args [3] = new JniArgumentValue ((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [4] = new JniArgumentValue (thickness);
				__args [5] = new JniArgumentValue (lineType);
				__args [6] = new JniArgumentValue (shift);
				// Overload resolution on the Java side depends entirely on this descriptor string,
				// not on the C# parameter names.
				_members.StaticMethods.InvokeVoidMethod ("circle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;ILorg/opencv/core/Scalar;III)V", __args);
			} finally {
				// KeepAlive calls placed after the invoke extend the lifetime of each wrapper past
				// the point where Java might still read its handle.
				global::System.GC.KeepAlive (img);
				global::System.GC.KeepAlive (center);
				global::System.GC.KeepAlive (color);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='clipLine' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Rect'] and parameter[2][@type='org.opencv.core.Point'] and parameter[3][@type='org.opencv.core.Point']]"
		[global::Android.Runtime.Register ("clipLine", "(Lorg/opencv/core/Rect;Lorg/opencv/core/Point;Lorg/opencv/core/Point;)Z", "")]
		public static unsafe bool ClipLine (global::OpenCV.Core.Rect? imgRect, global::OpenCV.Core.Point? pt1, global::OpenCV.Core.Point? pt2) {
			// Three reference arguments and no primitives, so every slot comes from a handle or
			// IntPtr.Zero.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((imgRect == null) ? IntPtr.Zero : ((global::Java.Lang.Object) imgRect).Handle);
				// pt1 and pt2 go by handle, so any change Java makes to those Point objects is
				// seen through the same wrappers after the call.
				__args [1] = new JniArgumentValue ((pt1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pt1).Handle);
				__args [2] = new JniArgumentValue ((pt2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pt2).Handle);
				// InvokeBooleanMethod matches the Z return in the descriptor. Its result is
				// returned directly, and the finally block still runs after that value has been
				// produced.
				return _members.StaticMethods.InvokeBooleanMethod ("clipLine.(Lorg/opencv/core/Rect;Lorg/opencv/core/Point;Lorg/opencv/core/Point;)Z", __args);
			} finally {
				// All three wrappers stay reachable until the boolean has come back from Java.
				global::System.GC.KeepAlive (imgRect);
				global::System.GC.KeepAlive (pt1);
				global::System.GC.KeepAlive (pt2);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='compareHist' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("compareHist", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)D", "")]
		public static unsafe double CompareHist (global::OpenCV.Core.Mat? H1, global::OpenCV.Core.Mat? H2, int method) {
			// Two histogram Mats plus an int selector. Only the two Mats need protection below.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((H1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) H1).Handle);
				__args [1] = new JniArgumentValue ((H2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) H2).Handle);
				// method is forwarded as a plain int with no validation here. The Java side
				// decides what each value means.
				__args [2] = new JniArgumentValue (method);
				// InvokeDoubleMethod matches the D return. Using an invoke method whose return
				// kind differs from the descriptor would not match the Java method's return type.
				return _members.StaticMethods.InvokeDoubleMethod ("compareHist.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)D", __args);
			} finally {
				// H1 and H2 are kept alive because only their raw handles were placed in the
				// array.
				global::System.GC.KeepAlive (H1);
				global::System.GC.KeepAlive (H2);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='connectedComponents' and count(parameter)=2 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat']]"
		[global::Android.Runtime.Register ("connectedComponents", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)I", "")]
		public static unsafe int ConnectedComponents (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? labels) {
			// This is the shortest ConnectedComponents form: two Mats and no int options.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				// labels goes by handle, so results Java stores in that Mat remain reachable
				// through the caller's wrapper.
				__args [1] = new JniArgumentValue ((labels == null) ? IntPtr.Zero : ((global::Java.Lang.Object) labels).Handle);
				return _members.StaticMethods.InvokeInt32Method ("connectedComponents.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)I", __args);
			} finally {
				// image and labels are protected for the whole call, because Java reads and may
				// write through their handles.
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (labels);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='connectedComponents' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("connectedComponents", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)I", "")]
		public static unsafe int ConnectedComponents (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? labels, int connectivity) {
			try {
				// A third slot carries connectivity, matching the descriptor (Mat, Mat, I)I.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((labels == null) ? IntPtr.Zero : ((global::Java.Lang.Object) labels).Handle);
				// connectivity is passed as given. This layer does not restrict it to any
				// particular set of values.
				__args [2] = new JniArgumentValue (connectivity);
				return _members.StaticMethods.InvokeInt32Method ("connectedComponents.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)I", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (labels);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='connectedComponents' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("connectedComponents", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)I", "")]
		public static unsafe int ConnectedComponents (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? labels, int connectivity, int ltype) {
			try {
				// Four slots in the order Mat, Mat, I, I.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((labels == null) ? IntPtr.Zero : ((global::Java.Lang.Object) labels).Handle);
				__args [2] = new JniArgumentValue (connectivity);
				// ltype takes slot 3, after connectivity. Swapping these two ints would still
				// type-check in JNI but would send each value to the other parameter.
				__args [3] = new JniArgumentValue (ltype);
				// This call returns Java's int result unchanged.
				return _members.StaticMethods.InvokeInt32Method ("connectedComponents.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)I", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (labels);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='connectedComponentsWithAlgorithm' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("connectedComponentsWithAlgorithm", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;III)I", "")]
		public static unsafe int ConnectedComponentsWithAlgorithm (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? labels, int connectivity, int ltype, int ccltype) {
			try {
				// Five slots: two Mats followed by connectivity, ltype and ccltype.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((labels == null) ? IntPtr.Zero : ((global::Java.Lang.Object) labels).Handle);
				__args [2] = new JniArgumentValue (connectivity);
				__args [3] = new JniArgumentValue (ltype);
				__args [4] = new JniArgumentValue (ccltype);
				// The Java method name differs from connectedComponents, so this key resolves a
				// separate Java method, not another overload of the same name.
				return _members.StaticMethods.InvokeInt32Method ("connectedComponentsWithAlgorithm.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;III)I", __args);
			} finally {
				// Only the two Mat wrappers are kept alive. The three ints were copied into the
				// array by value.
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (labels);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='connectedComponentsWithStats' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat']]"
		[global::Android.Runtime.Register ("connectedComponentsWithStats", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)I", "")]
		public static unsafe int ConnectedComponentsWithStats (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? labels, global::OpenCV.Core.Mat? stats, global::OpenCV.Core.Mat? centroids) {
			try {
				// Four Mat handles in descriptor order: image, labels, stats, centroids.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((labels == null) ? IntPtr.Zero : ((global::Java.Lang.Object) labels).Handle);
				// stats and centroids are passed as handles like the input, so whatever Java
				// writes into them is visible through the same .NET wrappers afterwards.
				__args [2] = new JniArgumentValue ((stats == null) ? IntPtr.Zero : ((global::Java.Lang.Object) stats).Handle);
				__args [3] = new JniArgumentValue ((centroids == null) ? IntPtr.Zero : ((global::Java.Lang.Object) centroids).Handle);
				// The int returned by Java is passed back as is.
				return _members.StaticMethods.InvokeInt32Method ("connectedComponentsWithStats.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)I", __args);
			} finally {
				// All four Mats are kept reachable, because each handle in the array refers to one
				// of them.
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (labels);
				global::System.GC.KeepAlive (stats);
				global::System.GC.KeepAlive (centroids);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='connectedComponentsWithStats' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("connectedComponentsWithStats", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)I", "")]
		public static unsafe int ConnectedComponentsWithStats (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? labels, global::OpenCV.Core.Mat? stats, global::OpenCV.Core.Mat? centroids, int connectivity) {
			try {
				// Five slots: four Mats plus connectivity, matching the descriptor ending in I)I.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((labels == null) ? IntPtr.Zero : ((global::Java.Lang.Object) labels).Handle);
				__args [2] = new JniArgumentValue ((stats == null) ? IntPtr.Zero : ((global::Java.Lang.Object) stats).Handle);
				__args [3] = new JniArgumentValue ((centroids == null) ? IntPtr.Zero : ((global::Java.Lang.Object) centroids).Handle);
				// connectivity sits after all four Mat handles. Inserting a new reference
				// parameter before it would shift this index.
				__args [4] = new JniArgumentValue (connectivity);
				// The returned int comes straight from Java.
				return _members.StaticMethods.InvokeInt32Method ("connectedComponentsWithStats.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)I", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (labels);
				global::System.GC.KeepAlive (stats);
				global::System.GC.KeepAlive (centroids);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='connectedComponentsWithStats' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='int'] and parameter[6][@type='int']]"
		[global::Android.Runtime.Register ("connectedComponentsWithStats", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)I", "")]
		public static unsafe int ConnectedComponentsWithStats (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? labels, global::OpenCV.Core.Mat? stats, global::OpenCV.Core.Mat? centroids, int connectivity, int ltype) {
			try {
				// Six slots: four Mats, then connectivity and ltype.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((labels == null) ? IntPtr.Zero : ((global::Java.Lang.Object) labels).Handle);
				__args [2] = new JniArgumentValue ((stats == null) ? IntPtr.Zero : ((global::Java.Lang.Object) stats).Handle);
				__args [3] = new JniArgumentValue ((centroids == null) ? IntPtr.Zero : ((global::Java.Lang.Object) centroids).Handle);
				__args [4] = new JniArgumentValue (connectivity);
				// ltype fills slot 5 and corresponds to the second trailing I.
				__args [5] = new JniArgumentValue (ltype);
				// The descriptor ends in II)I, which separates this overload from the
				// five-argument one.
				return _members.StaticMethods.InvokeInt32Method ("connectedComponentsWithStats.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)I", __args);
			} finally {
				// The same four Mat wrappers are protected as in the shorter forms, since the
				// added parameters are ints.
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (labels);
				global::System.GC.KeepAlive (stats);
				global::System.GC.KeepAlive (centroids);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='connectedComponentsWithStatsWithAlgorithm' and count(parameter)=7 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int']]"
		[global::Android.Runtime.Register ("connectedComponentsWithStatsWithAlgorithm", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;III)I", "")]
		public static unsafe int ConnectedComponentsWithStatsWithAlgorithm (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? labels, global::OpenCV.Core.Mat? stats, global::OpenCV.Core.Mat? centroids, int connectivity, int ltype, int ccltype) {
			try {
				// Seven slots: four Mats and three ints. This matches the seven-parameter
				// descriptor that ends in III)I.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((labels == null) ? IntPtr.Zero : ((global::Java.Lang.Object) labels).Handle);
				__args [2] = new JniArgumentValue ((stats == null) ? IntPtr.Zero : ((global::Java.Lang.Object) stats).Handle);
				__args [3] = new JniArgumentValue ((centroids == null) ? IntPtr.Zero : ((global::Java.Lang.Object) centroids).Handle);
				__args [4] = new JniArgumentValue (connectivity);
				__args [5] = new JniArgumentValue (ltype);
				__args [6] = new JniArgumentValue (ccltype);
				// This key names connectedComponentsWithStatsWithAlgorithm, so it reaches a Java
				// method that is distinct from the WithStats overloads.
				return _members.StaticMethods.InvokeInt32Method ("connectedComponentsWithStatsWithAlgorithm.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;III)I", __args);
			} finally {
				// The four wrappers must outlive the call because Java may write into stats,
				// labels and centroids through their handles.
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (labels);
				global::System.GC.KeepAlive (stats);
				global::System.GC.KeepAlive (centroids);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='contourArea' and count(parameter)=1 and parameter[1][@type='org.opencv.core.Mat']]"
		[global::Android.Runtime.Register ("contourArea", "(Lorg/opencv/core/Mat;)D", "")]
		public static unsafe double ContourArea (global::OpenCV.Core.Mat? contour) {
			// A single Mat argument and a double result.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null contour becomes IntPtr.Zero, so Java receives null. How Java handles that
				// is outside this wrapper.
				__args [0] = new JniArgumentValue ((contour == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contour).Handle);
				// InvokeDoubleMethod pairs with the D return in the descriptor (Mat)D.
				return _members.StaticMethods.InvokeDoubleMethod ("contourArea.(Lorg/opencv/core/Mat;)D", __args);
			} finally {
				// contour stays reachable until Java has returned the double.
				global::System.GC.KeepAlive (contour);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='contourArea' and count(parameter)=2 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("contourArea", "(Lorg/opencv/core/Mat;Z)D", "")]
		public static unsafe double ContourArea (global::OpenCV.Core.Mat? contour, bool oriented) {
			try {
				// Two slots: the contour handle and the oriented flag.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((contour == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contour).Handle);
				// oriented maps to the Z in the descriptor. A C# bool becomes a JNI boolean here.
				__args [1] = new JniArgumentValue (oriented);
				// The descriptor (Mat;Z)D chooses this overload over the one-argument form.
				return _members.StaticMethods.InvokeDoubleMethod ("contourArea.(Lorg/opencv/core/Mat;Z)D", __args);
			} finally {
				global::System.GC.KeepAlive (contour);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='convertMaps' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("convertMaps", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
		public static unsafe void ConvertMaps (global::OpenCV.Core.Mat? map1, global::OpenCV.Core.Mat? map2, global::OpenCV.Core.Mat? dstmap1, global::OpenCV.Core.Mat? dstmap2, int dstmap1type) {
			try {
				// Five slots: four Mats and the int dstmap1type.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((map1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map1).Handle);
				__args [1] = new JniArgumentValue ((map2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map2).Handle);
				// dstmap1 and dstmap2 go as handles, so the Java objects behind these wrappers are
				// the ones Java reads or writes.
				__args [2] = new JniArgumentValue ((dstmap1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dstmap1).Handle);
				__args [3] = new JniArgumentValue ((dstmap2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dstmap2).Handle);
				// dstmap1type is forwarded untouched. No check of its value happens before the
				// call.
				__args [4] = new JniArgumentValue (dstmap1type);
				// This returns nothing, so all results travel through the Mats passed by handle.
				_members.StaticMethods.InvokeVoidMethod ("convertMaps.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", __args);
			} finally {
				// All four map wrappers are kept alive, since each contributed a handle to the
				// array.
				global::System.GC.KeepAlive (map1);
				global::System.GC.KeepAlive (map2);
				global::System.GC.KeepAlive (dstmap1);
				global::System.GC.KeepAlive (dstmap2);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='convertMaps' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Mat'] and parameter[4][@type='org.opencv.core.Mat'] and parameter[5][@type='int'] and parameter[6][@type='boolean']]"
		[global::Android.Runtime.Register ("convertMaps", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IZ)V", "")]
		public static unsafe void ConvertMaps (global::OpenCV.Core.Mat? map1, global::OpenCV.Core.Mat? map2, global::OpenCV.Core.Mat? dstmap1, global::OpenCV.Core.Mat? dstmap2, int dstmap1type, bool nninterpolation) {
			try {
				// Six slots: the same five as the shorter overload, plus nninterpolation.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((map1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map1).Handle);
				__args [1] = new JniArgumentValue ((map2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) map2).Handle);
				__args [2] = new JniArgumentValue ((dstmap1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dstmap1).Handle);
				__args [3] = new JniArgumentValue ((dstmap2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dstmap2).Handle);
				__args [4] = new JniArgumentValue (dstmap1type);
				// nninterpolation matches the trailing Z, so the descriptor ends IZ)V.
				__args [5] = new JniArgumentValue (nninterpolation);
				// The only difference from the five-argument key is the Z, and that difference is
				// what selects this Java overload.
				_members.StaticMethods.InvokeVoidMethod ("convertMaps.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IZ)V", __args);
			} finally {
				// map1 through dstmap2 stay reachable until Java is done with their handles.
				global::System.GC.KeepAlive (map1);
				global::System.GC.KeepAlive (map2);
				global::System.GC.KeepAlive (dstmap1);
				global::System.GC.KeepAlive (dstmap2);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='convexHull' and count(parameter)=2 and parameter[1][@type='org.opencv.core.MatOfPoint'] and parameter[2][@type='org.opencv.core.MatOfInt']]"
		[global::Android.Runtime.Register ("convexHull", "(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;)V", "")]
		public static unsafe void ConvexHull (global::OpenCV.Core.MatOfPoint? points, global::OpenCV.Core.MatOfInt? hull) {
			try {
				// Two slots hold the MatOfPoint input and the MatOfInt receiving the hull.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((points == null) ? IntPtr.Zero : ((global::Java.Lang.Object) points).Handle);
				// hull is passed by handle, so Java's output becomes visible through the caller's
				// MatOfInt wrapper.
				__args [1] = new JniArgumentValue ((hull == null) ? IntPtr.Zero : ((global::Java.Lang.Object) hull).Handle);
				// The descriptor uses the specific types MatOfPoint and MatOfInt, not Mat. It must
				// name the exact Java parameter types for the lookup to succeed.
				_members.StaticMethods.InvokeVoidMethod ("convexHull.(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;)V", __args);
			} finally {
				// Both wrappers are kept alive because only their raw handles went into the array.
				global::System.GC.KeepAlive (points);
				global::System.GC.KeepAlive (hull);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='convexHull' and count(parameter)=3 and parameter[1][@type='org.opencv.core.MatOfPoint'] and parameter[2][@type='org.opencv.core.MatOfInt'] and parameter[3][@type='boolean']]"
		[global::Android.Runtime.Register ("convexHull", "(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;Z)V", "")]
		public static unsafe void ConvexHull (global::OpenCV.Core.MatOfPoint? points, global::OpenCV.Core.MatOfInt? hull, bool clockwise) {
			try {
				// Three slots: points, hull and the clockwise flag.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((points == null) ? IntPtr.Zero : ((global::Java.Lang.Object) points).Handle);
				__args [1] = new JniArgumentValue ((hull == null) ? IntPtr.Zero : ((global::Java.Lang.Object) hull).Handle);
				// clockwise is converted to a JNI boolean and fills the Z slot.
				__args [2] = new JniArgumentValue (clockwise);
				// The descriptor ending in Z)V resolves the three-argument Java overload.
				_members.StaticMethods.InvokeVoidMethod ("convexHull.(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;Z)V", __args);
			} finally {
				global::System.GC.KeepAlive (points);
				global::System.GC.KeepAlive (hull);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='convexityDefects' and count(parameter)=3 and parameter[1][@type='org.opencv.core.MatOfPoint'] and parameter[2][@type='org.opencv.core.MatOfInt'] and parameter[3][@type='org.opencv.core.MatOfInt4']]"
		[global::Android.Runtime.Register ("convexityDefects", "(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/MatOfInt4;)V", "")]
		public static unsafe void ConvexityDefects (global::OpenCV.Core.MatOfPoint? contour, global::OpenCV.Core.MatOfInt? convexhull, global::OpenCV.Core.MatOfInt4? convexityDefects) {
			try {
				// Three reference slots: the contour, the hull indices and the defects output.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((contour == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contour).Handle);
				__args [1] = new JniArgumentValue ((convexhull == null) ? IntPtr.Zero : ((global::Java.Lang.Object) convexhull).Handle);
				// convexityDefects is a MatOfInt4 passed by handle, so Java writes its results
				// into the object the caller supplied.
				__args [2] = new JniArgumentValue ((convexityDefects == null) ? IntPtr.Zero : ((global::Java.Lang.Object) convexityDefects).Handle);
				// The descriptor lists MatOfPoint, MatOfInt and MatOfInt4. Changing any C#
				// parameter type requires updating this string to the matching Java type.
				_members.StaticMethods.InvokeVoidMethod ("convexityDefects.(Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/MatOfInt4;)V", __args);
			} finally {
				// All three wrappers remain reachable until Java has returned.
				global::System.GC.KeepAlive (contour);
				global::System.GC.KeepAlive (convexhull);
				global::System.GC.KeepAlive (convexityDefects);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='cornerEigenValsAndVecs' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("cornerEigenValsAndVecs", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", "")]
		public static unsafe void CornerEigenValsAndVecs (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? dst, int blockSize, int ksize) {
			try {
				// Four slots: src, dst, blockSize and ksize.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				// blockSize and ksize are plain ints copied into their slots, with no validation
				// here.
				__args [2] = new JniArgumentValue (blockSize);
				__args [3] = new JniArgumentValue (ksize);
				// This returns nothing. The computed data is found in dst afterwards, through its
				// handle.
				_members.StaticMethods.InvokeVoidMethod ("cornerEigenValsAndVecs.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", __args);
			} finally {
				// src and dst are kept alive for the whole call. The ints need no such protection.
				global::System.GC.KeepAlive (src);
				global::System.GC.KeepAlive (dst);
			}
		}

		// Metadata.xml XPath method reference: path="/class[@jni-signature='Lorg/opencv/imgproc/Imgproc;']/method[@name='cornerEigenValsAndVecs' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("cornerEigenValsAndVecs", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;III)V", "")]
		public static unsafe void CornerEigenValsAndVecs (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? dst, int blockSize, int ksize, int borderType) {
			try {
				// Five slots: this overload adds borderType after ksize.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue (blockSize);
				__args [3] = new JniArgumentValue (ksize);
				__args [4] = new JniArgumentValue (borderType);
				// The key differs from the four-argument form only by the extra I, which is enough
				// to pick this overload.
				_members.StaticMethods.InvokeVoidMethod ("cornerEigenValsAndVecs.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;III)V", __args);
			} finally {
				// As in every wrapper here, the KeepAlive calls run after the invoke, whether it
				// returned or threw.
				global::System.GC.KeepAlive (src);
				global::System.GC.KeepAlive (dst);
			}
		}
	}
}
