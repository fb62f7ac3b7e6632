/*
 * Exposes Java-side image-processing statics to C#: drawing contours, markers and ellipses,
 * approximating an ellipse arc by points, histogram equalization, and erosion. Every overload
 * follows the same path. It packs its arguments into a stack-allocated JNI argument array in the
 * exact order of its JNI signature, using each wrapper's Handle or IntPtr.Zero for null. It then
 * calls the matching static void Java method through the class's _members table, and in a finally
 * block keeps the managed wrappers reachable until the call has returned. Only the DrawContours
 * overloads also convert a .NET list into a temporary Java list reference and release it
 * afterwards.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace OpenCV.ImgProc {

	public partial class Imgproc : global::Java.Lang.Object {

		/// <summary>
		/// The Register attribute ties this overload to the Java method name and its JNI signature.
		/// Reading that signature, Mat, List, int, Scalar, int, int, Mat, returning void (V), gives
		/// the seven slots filled below, so the attribute, the array size and the invoke key must
		/// change together.
		/// </summary>
		[global::Android.Runtime.Register ("drawContours", "(Lorg/opencv/core/Mat;Ljava/util/List;ILorg/opencv/core/Scalar;IILorg/opencv/core/Mat;)V", "")]
		public static unsafe void DrawContours (global::OpenCV.Core.Mat image, global::System.Collections.Generic.IList<global::OpenCV.Core.MatOfPoint> contours, int contourIdx, global::OpenCV.Core.Scalar color, int thickness, int lineType, global::OpenCV.Core.Mat hierarchy)
		{
			// Converts the .NET list of MatOfPoint into a local JNI reference to a Java list,
			// because JNI cannot take a managed IList directly. This runs before the try, so the
			// finally block deletes a handle only after one has actually been produced.
			var native_contours = global::Android.Runtime.JavaList<global::OpenCV.Core.MatOfPoint>.ToLocalJniHandle (contours);

			// The try/finally makes the cleanup below run even when the Java call throws, so the
			// local reference is never leaked on failure.
			try {
				// The array lives on the stack and is sized to the parameter count of the
				// signature. An index beyond 6 would write past the buffer, and an unfilled slot
				// would be passed as garbage.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				// A null wrapper is sent as IntPtr.Zero, which JNI treats as a Java null. Any
				// handling of that null is left to the Java side.
				__args [0] = new JniArgumentValue ((image == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				// Slot 1 carries the converted list handle rather than the managed list, matching
				// the Ljava/util/List; entry in the signature.
				__args [1] = new JniArgumentValue (native_contours);
				// Primitive ints are copied by value into the slot, so no cleanup is needed for
				// them in the finally block.
				__args [2] = new JniArgumentValue (contourIdx);
				__args [3] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [4] = new JniArgumentValue (thickness);
				__args [5] = new JniArgumentValue (lineType);
				__args [6] = new JniArgumentValue ((hierarchy == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) hierarchy).Handle);
				// The key is the method name, a dot, then the full JNI signature. It must match
				// the Java method exactly, or the lookup through _members fails at run time
				// instead of at compile time.
				_members.StaticMethods.InvokeVoidMethod ("drawContours.(Lorg/opencv/core/Mat;Ljava/util/List;ILorg/opencv/core/Scalar;IILorg/opencv/core/Mat;)V", __args);
			} finally {
				// Local references occupy a limited per-frame JNI table, so the temporary list
				// reference is released as soon as the call is over rather than left to accumulate
				// across repeated calls.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contours);
				// Keeps each wrapper alive until this point, so the garbage collector cannot
				// reclaim it, and release its Java object, while the Handle read above is still in
				// use by the call.
				GC.KeepAlive (image);
				GC.KeepAlive (contours);
				GC.KeepAlive (color);
				GC.KeepAlive (hierarchy);
			}
		}

		[global::Android.Runtime.Register ("drawContours", "(Lorg/opencv/core/Mat;Ljava/util/List;ILorg/opencv/core/Scalar;IILorg/opencv/core/Mat;I)V", "")]
		public static unsafe void DrawContours (global::OpenCV.Core.Mat image, global::System.Collections.Generic.IList<global::OpenCV.Core.MatOfPoint> contours, int contourIdx, global::OpenCV.Core.Scalar color, int thickness, int lineType, global::OpenCV.Core.Mat hierarchy, int maxLevel)
		{
			// Same conversion as in the shorter overload. The list handle here is equally
			// temporary and is deleted in this method's finally block.
			var native_contours = global::Android.Runtime.JavaList<global::OpenCV.Core.MatOfPoint>.ToLocalJniHandle (contours);

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue ((image == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue (native_contours);
				__args [2] = new JniArgumentValue (contourIdx);
				__args [3] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [4] = new JniArgumentValue (thickness);
				__args [5] = new JniArgumentValue (lineType);
				__args [6] = new JniArgumentValue ((hierarchy == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) hierarchy).Handle);
				// The extra int, maxLevel, goes in the last slot, because JNI arguments are
				// positional and must follow the signature order.
				__args [7] = new JniArgumentValue (maxLevel);
				_members.StaticMethods.InvokeVoidMethod ("drawContours.(Lorg/opencv/core/Mat;Ljava/util/List;ILorg/opencv/core/Scalar;IILorg/opencv/core/Mat;I)V", __args);
			} finally {
				// The list reference is deleted before the KeepAlive calls, and the managed
				// contours list itself is still kept alive below.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contours);
				GC.KeepAlive (image);
				GC.KeepAlive (contours);
				GC.KeepAlive (color);
				GC.KeepAlive (hierarchy);
			}
		}

		/// <summary>
		/// Adds a Point after maxLevel, so this signature ends in Lorg/opencv/core/Point; and the
		/// array grows to nine slots.
		/// </summary>
		[global::Android.Runtime.Register ("drawContours", "(Lorg/opencv/core/Mat;Ljava/util/List;ILorg/opencv/core/Scalar;IILorg/opencv/core/Mat;ILorg/opencv/core/Point;)V", "")]
		public static unsafe void DrawContours (global::OpenCV.Core.Mat image, global::System.Collections.Generic.IList<global::OpenCV.Core.MatOfPoint> contours, int contourIdx, global::OpenCV.Core.Scalar color, int thickness, int lineType, global::OpenCV.Core.Mat hierarchy, int maxLevel, global::OpenCV.Core.Point offset)
		{
			var native_contours = global::Android.Runtime.JavaList<global::OpenCV.Core.MatOfPoint>.ToLocalJniHandle (contours);

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue ((image == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue (native_contours);
				__args [2] = new JniArgumentValue (contourIdx);
				__args [3] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [4] = new JniArgumentValue (thickness);
				__args [5] = new JniArgumentValue (lineType);
				__args [6] = new JniArgumentValue ((hierarchy == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) hierarchy).Handle);
				__args [7] = new JniArgumentValue (maxLevel);
				// The offset wrapper follows the same null rule as the other object arguments:
				// null becomes IntPtr.Zero.
				__args [8] = new JniArgumentValue ((offset == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) offset).Handle);
				_members.StaticMethods.InvokeVoidMethod ("drawContours.(Lorg/opencv/core/Mat;Ljava/util/List;ILorg/opencv/core/Scalar;IILorg/opencv/core/Mat;ILorg/opencv/core/Point;)V", __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contours);
				GC.KeepAlive (image);
				GC.KeepAlive (contours);
				GC.KeepAlive (color);
				GC.KeepAlive (hierarchy);
				// Offset is an object argument, so unlike the int parameters it needs its own
				// KeepAlive to keep its handle valid during the call.
				GC.KeepAlive (offset);
			}
		}

		/// <summary>
		/// The shortest marker overload passes only an image, a position and a colour, with three
		/// object slots and no primitives. The longer overloads each append one int.
		/// </summary>
		[global::Android.Runtime.Register ("drawMarker", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;)V", "")]
		public static unsafe void DrawMarker (global::OpenCV.Core.Mat img, global::OpenCV.Core.Point position, global::OpenCV.Core.Scalar color)
		{
			try {
				// Unlike DrawContours, no list conversion takes place here, so there is no local
				// reference to delete, and the finally block only keeps the wrappers alive.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((position == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) position).Handle);
				__args [2] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				// Java picks the overload by this exact signature, so each C# overload must name
				// its own signature string, not a shared one.
				_members.StaticMethods.InvokeVoidMethod ("drawMarker.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;)V", __args);
			} finally {
				// All three arguments are wrapper objects whose handles were placed in the array,
				// so each one is kept reachable until after the invoke.
				GC.KeepAlive (img);
				GC.KeepAlive (position);
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// Adds markerType as an int. The signature becomes Mat, Point, Scalar, I, with four slots.
		/// </summary>
		[global::Android.Runtime.Register ("drawMarker", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;I)V", "")]
		public static unsafe void DrawMarker (global::OpenCV.Core.Mat img, global::OpenCV.Core.Point position, global::OpenCV.Core.Scalar color, int markerType)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((position == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) position).Handle);
				__args [2] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				// The int is appended after the three object slots, mirroring its position in the
				// signature.
				__args [3] = new JniArgumentValue (markerType);
				_members.StaticMethods.InvokeVoidMethod ("drawMarker.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;I)V", __args);
			} finally {
				GC.KeepAlive (img);
				GC.KeepAlive (position);
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// Adds markerSize after markerType. With two ints the signature ends in II and the array
		/// holds five slots.
		/// </summary>
		[global::Android.Runtime.Register ("drawMarker", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;II)V", "")]
		public static unsafe void DrawMarker (global::OpenCV.Core.Mat img, global::OpenCV.Core.Point position, global::OpenCV.Core.Scalar color, int markerType, int markerSize)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((position == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) position).Handle);
				__args [2] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [3] = new JniArgumentValue (markerType);
				__args [4] = new JniArgumentValue (markerSize);
				_members.StaticMethods.InvokeVoidMethod ("drawMarker.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;II)V", __args);
			} finally {
				GC.KeepAlive (img);
				GC.KeepAlive (position);
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// Adds thickness after markerSize. The signature ends in III, and the array holds six
		/// slots.
		/// </summary>
		[global::Android.Runtime.Register ("drawMarker", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;III)V", "")]
		public static unsafe void DrawMarker (global::OpenCV.Core.Mat img, global::OpenCV.Core.Point position, global::OpenCV.Core.Scalar color, int markerType, int markerSize, int thickness)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((position == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) position).Handle);
				__args [2] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [3] = new JniArgumentValue (markerType);
				__args [4] = new JniArgumentValue (markerSize);
				__args [5] = new JniArgumentValue (thickness);
				_members.StaticMethods.InvokeVoidMethod ("drawMarker.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;III)V", __args);
			} finally {
				GC.KeepAlive (img);
				GC.KeepAlive (position);
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// The longest marker overload, whose signature ends in IIII for markerType, markerSize,
		/// thickness and line_type, and takes seven slots.
		/// </summary>
		[global::Android.Runtime.Register ("drawMarker", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;IIII)V", "")]
		public static unsafe void DrawMarker (global::OpenCV.Core.Mat img, global::OpenCV.Core.Point position, global::OpenCV.Core.Scalar color, int markerType, int markerSize, int thickness, int line_type)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((position == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) position).Handle);
				__args [2] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [3] = new JniArgumentValue (markerType);
				__args [4] = new JniArgumentValue (markerSize);
				__args [5] = new JniArgumentValue (thickness);
				// line_type is the fourth int and goes last. Swapping it with thickness would
				// compile but pass the values to the wrong Java parameters.
				__args [6] = new JniArgumentValue (line_type);
				_members.StaticMethods.InvokeVoidMethod ("drawMarker.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;IIII)V", __args);
			} finally {
				// Only the three wrapper objects need KeepAlive. The four ints were copied into
				// the array by value.
				GC.KeepAlive (img);
				GC.KeepAlive (position);
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// This ellipse form takes a centre Point, an axes Size, three doubles and a Scalar. The
		/// DDD in the signature stands for the three double parameters.
		/// </summary>
		[global::Android.Runtime.Register ("ellipse", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Size;DDDLorg/opencv/core/Scalar;)V", "")]
		public static unsafe void Ellipse (global::OpenCV.Core.Mat img, global::OpenCV.Core.Point center, global::OpenCV.Core.Size axes, double angle, double startAngle, double endAngle, global::OpenCV.Core.Scalar color)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((center == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
				__args [2] = new JniArgumentValue ((axes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) axes).Handle);
				// Doubles are stored in their own JniArgumentValue slots. The signature's D
				// entries must line up with slots 3 to 5, or JNI would read the values with the
				// wrong type.
				__args [3] = new JniArgumentValue (angle);
				__args [4] = new JniArgumentValue (startAngle);
				__args [5] = new JniArgumentValue (endAngle);
				__args [6] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				// Both ellipse families share the Java name ellipse, so only the signature string
				// tells the Point-and-Size form apart from the RotatedRect form.
				_members.StaticMethods.InvokeVoidMethod ("ellipse.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Size;DDDLorg/opencv/core/Scalar;)V", __args);
			} finally {
				// Four wrapper objects are in play here (img, center, axes and color), and each is
				// kept alive. The three doubles need no such step.
				GC.KeepAlive (img);
				GC.KeepAlive (center);
				GC.KeepAlive (axes);
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// Adds thickness after color, so the signature ends in Scalar followed by I, with eight
		/// slots.
		/// </summary>
		[global::Android.Runtime.Register ("ellipse", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Size;DDDLorg/opencv/core/Scalar;I)V", "")]
		public static unsafe void Ellipse (global::OpenCV.Core.Mat img, global::OpenCV.Core.Point center, global::OpenCV.Core.Size axes, double angle, double startAngle, double endAngle, global::OpenCV.Core.Scalar color, int thickness)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue ((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((center == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
				__args [2] = new JniArgumentValue ((axes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) axes).Handle);
				__args [3] = new JniArgumentValue (angle);
				__args [4] = new JniArgumentValue (startAngle);
				__args [5] = new JniArgumentValue (endAngle);
				__args [6] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [7] = new JniArgumentValue (thickness);
				_members.StaticMethods.InvokeVoidMethod ("ellipse.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Size;DDDLorg/opencv/core/Scalar;I)V", __args);
			} finally {
				GC.KeepAlive (img);
				GC.KeepAlive (center);
				GC.KeepAlive (axes);
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// Adds lineType after thickness: the signature ends in II and the array has nine slots.
		/// </summary>
		[global::Android.Runtime.Register ("ellipse", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Size;DDDLorg/opencv/core/Scalar;II)V", "")]
		public static unsafe void Ellipse (global::OpenCV.Core.Mat img, global::OpenCV.Core.Point center, global::OpenCV.Core.Size axes, double angle, double startAngle, double endAngle, global::OpenCV.Core.Scalar color, int thickness, int lineType)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue ((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((center == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
				__args [2] = new JniArgumentValue ((axes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) axes).Handle);
				__args [3] = new JniArgumentValue (angle);
				__args [4] = new JniArgumentValue (startAngle);
				__args [5] = new JniArgumentValue (endAngle);
				__args [6] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [7] = new JniArgumentValue (thickness);
				__args [8] = new JniArgumentValue (lineType);
				_members.StaticMethods.InvokeVoidMethod ("ellipse.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Size;DDDLorg/opencv/core/Scalar;II)V", __args);
			} finally {
				GC.KeepAlive (img);
				GC.KeepAlive (center);
				GC.KeepAlive (axes);
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// The longest Point-and-Size ellipse overload appends shift, making the signature end in
		/// III with ten slots in total.
		/// </summary>
		[global::Android.Runtime.Register ("ellipse", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Size;DDDLorg/opencv/core/Scalar;III)V", "")]
		public static unsafe void Ellipse (global::OpenCV.Core.Mat img, global::OpenCV.Core.Point center, global::OpenCV.Core.Size axes, double angle, double startAngle, double endAngle, global::OpenCV.Core.Scalar color, int thickness, int lineType, int shift)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [10];
				__args [0] = new JniArgumentValue ((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((center == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
				__args [2] = new JniArgumentValue ((axes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) axes).Handle);
				__args [3] = new JniArgumentValue (angle);
				__args [4] = new JniArgumentValue (startAngle);
				__args [5] = new JniArgumentValue (endAngle);
				__args [6] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [7] = new JniArgumentValue (thickness);
				__args [8] = new JniArgumentValue (lineType);
				// shift takes the final slot, index 9, which is the last valid index for an array
				// of ten.
				__args [9] = new JniArgumentValue (shift);
				_members.StaticMethods.InvokeVoidMethod ("ellipse.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Size;DDDLorg/opencv/core/Scalar;III)V", __args);
			} finally {
				GC.KeepAlive (img);
				GC.KeepAlive (center);
				GC.KeepAlive (axes);
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// This ellipse form takes a RotatedRect in place of the centre, axes and angles, so it
		/// needs only three object slots.
		/// </summary>
		[global::Android.Runtime.Register ("ellipse", "(Lorg/opencv/core/Mat;Lorg/opencv/core/RotatedRect;Lorg/opencv/core/Scalar;)V", "")]
		public static unsafe void Ellipse (global::OpenCV.Core.Mat img, global::OpenCV.Core.RotatedRect box, global::OpenCV.Core.Scalar color)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				// The box wrapper is passed by handle like the others. Null becomes a Java null.
				__args [1] = new JniArgumentValue ((box == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) box).Handle);
				__args [2] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				_members.StaticMethods.InvokeVoidMethod ("ellipse.(Lorg/opencv/core/Mat;Lorg/opencv/core/RotatedRect;Lorg/opencv/core/Scalar;)V", __args);
			} finally {
				GC.KeepAlive (img);
				GC.KeepAlive (box);
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// Adds thickness to the RotatedRect form, so the signature ends in Scalar followed by I.
		/// </summary>
		[global::Android.Runtime.Register ("ellipse", "(Lorg/opencv/core/Mat;Lorg/opencv/core/RotatedRect;Lorg/opencv/core/Scalar;I)V", "")]
		public static unsafe void Ellipse (global::OpenCV.Core.Mat img, global::OpenCV.Core.RotatedRect box, global::OpenCV.Core.Scalar color, int thickness)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((box == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) box).Handle);
				__args [2] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [3] = new JniArgumentValue (thickness);
				_members.StaticMethods.InvokeVoidMethod ("ellipse.(Lorg/opencv/core/Mat;Lorg/opencv/core/RotatedRect;Lorg/opencv/core/Scalar;I)V", __args);
			} finally {
				GC.KeepAlive (img);
				GC.KeepAlive (box);
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// Adds lineType after thickness for the RotatedRect form, giving five slots.
		/// </summary>
		[global::Android.Runtime.Register ("ellipse", "(Lorg/opencv/core/Mat;Lorg/opencv/core/RotatedRect;Lorg/opencv/core/Scalar;II)V", "")]
		public static unsafe void Ellipse (global::OpenCV.Core.Mat img, global::OpenCV.Core.RotatedRect box, global::OpenCV.Core.Scalar color, int thickness, int lineType)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) img).Handle);
				__args [1] = new JniArgumentValue ((box == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) box).Handle);
				__args [2] = new JniArgumentValue ((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
				__args [3] = new JniArgumentValue (thickness);
				__args [4] = new JniArgumentValue (lineType);
				_members.StaticMethods.InvokeVoidMethod ("ellipse.(Lorg/opencv/core/Mat;Lorg/opencv/core/RotatedRect;Lorg/opencv/core/Scalar;II)V", __args);
			} finally {
				GC.KeepAlive (img);
				GC.KeepAlive (box);
				GC.KeepAlive (color);
			}
		}

		/// <summary>
		/// Takes a centre and axes as objects, four ints, and a MatOfPoint. The method returns
		/// void, so any point data produced can only come back through the pts object passed in.
		/// </summary>
		[global::Android.Runtime.Register ("ellipse2Poly", "(Lorg/opencv/core/Point;Lorg/opencv/core/Size;IIIILorg/opencv/core/MatOfPoint;)V", "")]
		public static unsafe void Ellipse2Poly (global::OpenCV.Core.Point center, global::OpenCV.Core.Size axes, int angle, int arcStart, int arcEnd, int delta, global::OpenCV.Core.MatOfPoint pts)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((center == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
				__args [1] = new JniArgumentValue ((axes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) axes).Handle);
				// In this signature the angle and arc values are ints (IIII), unlike the doubles
				// in Ellipse, so callers must pass whole numbers.
				__args [2] = new JniArgumentValue (angle);
				__args [3] = new JniArgumentValue (arcStart);
				__args [4] = new JniArgumentValue (arcEnd);
				__args [5] = new JniArgumentValue (delta);
				// pts is the last argument and is passed by handle. The caller keeps ownership of
				// the object and can read it after the call.
				__args [6] = new JniArgumentValue ((pts == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) pts).Handle);
				_members.StaticMethods.InvokeVoidMethod ("ellipse2Poly.(Lorg/opencv/core/Point;Lorg/opencv/core/Size;IIIILorg/opencv/core/MatOfPoint;)V", __args);
			} finally {
				// pts is kept alive along with center and axes, so the MatOfPoint whose handle was
				// passed cannot be reclaimed during the call.
				GC.KeepAlive (center);
				GC.KeepAlive (axes);
				GC.KeepAlive (pts);
			}
		}

		/// <summary>
		/// Passes a source Mat and a destination Mat. With a void return, the destination object is
		/// the only channel for a result.
		/// </summary>
		[global::Android.Runtime.Register ("equalizeHist", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", "")]
		public static unsafe void EqualizeHist (global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				// dst must be an existing wrapper for the Java side to write into. A null dst is
				// passed as IntPtr.Zero.
				__args [1] = new JniArgumentValue ((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				_members.StaticMethods.InvokeVoidMethod ("equalizeHist.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", __args);
			} finally {
				GC.KeepAlive (src);
				GC.KeepAlive (dst);
			}
		}

		/// <summary>
		/// The base erode overload takes source, destination and kernel Mats, all three passed as
		/// handles.
		/// </summary>
		[global::Android.Runtime.Register ("erode", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", "")]
		public static unsafe void Erode (global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, global::OpenCV.Core.Mat kernel)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue ((kernel == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) kernel).Handle);
				// The key carries the full three-Mat signature, so each of the four Erode
				// overloads binds to a different Java overload.
				_members.StaticMethods.InvokeVoidMethod ("erode.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", __args);
			} finally {
				GC.KeepAlive (src);
				GC.KeepAlive (dst);
				GC.KeepAlive (kernel);
			}
		}

		/// <summary>
		/// Adds an anchor Point after the kernel. The signature gains Lorg/opencv/core/Point; and
		/// the array gains a fourth slot.
		/// </summary>
		[global::Android.Runtime.Register ("erode", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;)V", "")]
		public static unsafe void Erode (global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, global::OpenCV.Core.Mat kernel, global::OpenCV.Core.Point anchor)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue ((kernel == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) kernel).Handle);
				// The anchor follows the same null rule as the Mats.
				__args [3] = new JniArgumentValue ((anchor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.StaticMethods.InvokeVoidMethod ("erode.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;)V", __args);
			} finally {
				GC.KeepAlive (src);
				GC.KeepAlive (dst);
				GC.KeepAlive (kernel);
				GC.KeepAlive (anchor);
			}
		}

		/// <summary>
		/// Adds iterations as an int after the anchor, so the signature ends in Point followed by
		/// I.
		/// </summary>
		[global::Android.Runtime.Register ("erode", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;I)V", "")]
		public static unsafe void Erode (global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, global::OpenCV.Core.Mat kernel, global::OpenCV.Core.Point anchor, int iterations)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue ((kernel == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) kernel).Handle);
				__args [3] = new JniArgumentValue ((anchor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// iterations is a plain int copied into slot 4. No range check is made here, so
				// any value is forwarded unchanged to Java.
				__args [4] = new JniArgumentValue (iterations);
				_members.StaticMethods.InvokeVoidMethod ("erode.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;I)V", __args);
			} finally {
				GC.KeepAlive (src);
				GC.KeepAlive (dst);
				GC.KeepAlive (kernel);
				GC.KeepAlive (anchor);
			}
		}

		/// <summary>
		/// The longest erode overload appends borderType, so its signature ends in II with six
		/// slots.
		/// </summary>
		[global::Android.Runtime.Register ("erode", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;II)V", "")]
		public static unsafe void Erode (global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, global::OpenCV.Core.Mat kernel, global::OpenCV.Core.Point anchor, int iterations, int borderType)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue ((kernel == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) kernel).Handle);
				__args [3] = new JniArgumentValue ((anchor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [4] = new JniArgumentValue (iterations);
				// borderType is forwarded as a raw int. The C# side does not check it against any
				// set of allowed values.
				__args [5] = new JniArgumentValue (borderType);
				_members.StaticMethods.InvokeVoidMethod ("erode.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;II)V", __args);
			} finally {
				// The four wrapper objects (src, dst, kernel and anchor) are kept alive until the
				// Java call has returned, just as in the shorter overloads.
				GC.KeepAlive (src);
				GC.KeepAlive (dst);
				GC.KeepAlive (kernel);
				GC.KeepAlive (anchor);
			}
		}
	}
}
