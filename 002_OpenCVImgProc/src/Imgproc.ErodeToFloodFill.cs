/*
 * Static JNI bindings on the partial Imgproc class that forward erosion, polygon filling, 2D
 * filtering, contour finding, ellipse and line fitting, and flood fill to static Java OpenCV
 * methods. Each overload packs its arguments into a stack array of JniArgumentValue in the exact
 * order of the Java signature. Wrapper objects become their Java handles and null wrappers become
 * a zero handle, and the static Java method is then invoked by its name-and-descriptor key.
 * Overloads taking an IList of MatOfPoint first turn the list into a local JNI handle and delete
 * that reference in finally. Methods with results either pass an int straight through or wrap the
 * returned Java reference as a RotatedRect.
 */
using Android.Runtime;
using Java.Interop;
using Java.Util;
using OpenCV.Core;
using System;
using System.Collections;
using System.Collections.Generic;

namespace OpenCV.ImgProc
{
    public partial class Imgproc : Java.Lang.Object {

        /// <summary>
        /// The Register attribute ties this managed method to the Java static erode and its JNI
        /// descriptor, and the empty third argument means no connector method. The descriptor reads
        /// as three Mat and one Point, then II for iterations and borderType as Java ints, then one
        /// Scalar, and V for a void return.
        /// </summary>
        [Register ("erode", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;IILorg/opencv/core/Scalar;)V", "")]
        public unsafe static void Erode (OpenCV.Core.Mat src, OpenCV.Core.Mat dst, OpenCV.Core.Mat kernel, OpenCV.Core.Point anchor, int iterations, int borderType, OpenCV.Core.Scalar borderValue)
        {
            // try/finally makes the KeepAlive calls run even if the Java call throws, so the
            // wrappers stay reachable through the whole invocation.
            try {
                // There are seven slots, one per Java parameter, and the slot count must equal the
                // number of parameters in the descriptor. stackalloc puts them on the stack, so
                // they vanish when the method returns and create no garbage.
                JniArgumentValue* __args = stackalloc JniArgumentValue [7];
                // A null wrapper becomes a zero handle, which JNI delivers to Java as null.
                // Otherwise the wrapper's Handle is the reference to its Java peer.
                __args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : src.Handle);
                __args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : dst.Handle);
                __args [2] = new JniArgumentValue ((kernel == null) ? IntPtr.Zero : kernel.Handle);
                __args [3] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : anchor.Handle);
                // Value-type arguments like these ints are stored directly in their slots and need
                // no handle or KeepAlive.
                __args [4] = new JniArgumentValue (iterations);
                __args [5] = new JniArgumentValue (borderType);
                __args [6] = new JniArgumentValue ((borderValue == null) ? IntPtr.Zero : borderValue.Handle);
                // The key is the Java name, a dot, and the exact descriptor from the Register
                // attribute. The slots must follow the same order, because JNI matches arguments
                // by position and not by name. Changing either string on its own makes the method
                // lookup fail.
                _members.StaticMethods.InvokeVoidMethod ("erode.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;IILorg/opencv/core/Scalar;)V", __args);
            } finally {
                // Without these, a wrapper could become unreachable once its handle was read, and
                // a finalizer could release the Java peer while the call still uses it.
                GC.KeepAlive (src);
                GC.KeepAlive (dst);
                GC.KeepAlive (kernel);
                GC.KeepAlive (anchor);
                GC.KeepAlive (borderValue);
            }
        }

        [Register ("fillConvexPoly", "(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/Scalar;)V", "")]
        public unsafe static void FillConvexPoly (OpenCV.Core.Mat img, OpenCV.Core.MatOfPoint points, OpenCV.Core.Scalar color)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : img.Handle);
                __args [1] = new JniArgumentValue ((points == null) ? IntPtr.Zero : points.Handle);
                __args [2] = new JniArgumentValue ((color == null) ? IntPtr.Zero : color.Handle);
                _members.StaticMethods.InvokeVoidMethod ("fillConvexPoly.(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/Scalar;)V", __args);
            } finally {
                GC.KeepAlive (img);
                GC.KeepAlive (points);
                GC.KeepAlive (color);
            }
        }

        /// <summary>
        /// The forwarding matches the three-argument overload, with lineType appended as the fourth
        /// slot.
        /// </summary>
        [Register ("fillConvexPoly", "(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/Scalar;I)V", "")]
        public unsafe static void FillConvexPoly (OpenCV.Core.Mat img, OpenCV.Core.MatOfPoint points, OpenCV.Core.Scalar color, int lineType)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : img.Handle);
                __args [1] = new JniArgumentValue ((points == null) ? IntPtr.Zero : points.Handle);
                __args [2] = new JniArgumentValue ((color == null) ? IntPtr.Zero : color.Handle);
                __args [3] = new JniArgumentValue (lineType);
                _members.StaticMethods.InvokeVoidMethod ("fillConvexPoly.(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/Scalar;I)V", __args);
            } finally {
                GC.KeepAlive (img);
                GC.KeepAlive (points);
                GC.KeepAlive (color);
            }
        }

        /// <summary>
        /// shift is added after lineType, so the descriptor ends in II.
        /// </summary>
        [Register ("fillConvexPoly", "(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/Scalar;II)V", "")]
        public unsafe static void FillConvexPoly (OpenCV.Core.Mat img, OpenCV.Core.MatOfPoint points, OpenCV.Core.Scalar color, int lineType, int shift)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : img.Handle);
                __args [1] = new JniArgumentValue ((points == null) ? IntPtr.Zero : points.Handle);
                __args [2] = new JniArgumentValue ((color == null) ? IntPtr.Zero : color.Handle);
                __args [3] = new JniArgumentValue (lineType);
                // shift goes last in slot 4, matching the second I.
                __args [4] = new JniArgumentValue (shift);
                _members.StaticMethods.InvokeVoidMethod ("fillConvexPoly.(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;Lorg/opencv/core/Scalar;II)V", __args);
            } finally {
                GC.KeepAlive (img);
                GC.KeepAlive (points);
                GC.KeepAlive (color);
            }
        }

        /// <summary>
        /// JNI cannot pass a managed list of polygons directly. The descriptor therefore uses
        /// Ljava/util/List; and the list is converted to a Java handle first.
        /// </summary>
        [Register ("fillPoly", "(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Scalar;)V", "")]
        public unsafe static void FillPoly (OpenCV.Core.Mat img, IList<OpenCV.Core.MatOfPoint> pts, OpenCV.Core.Scalar color)
        {
            // The conversion runs before the try, so if it throws there is no handle to release.
            // Once it succeeds, the finally below owns the local reference.
            IntPtr native_pts = JavaList<OpenCV.Core.MatOfPoint>.ToLocalJniHandle (pts);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : img.Handle);
                // The list goes in as a raw handle rather than through a wrapper's Handle, so the
                // null-to-zero check used for the other arguments does not apply here.
                __args [1] = new JniArgumentValue (native_pts);
                __args [2] = new JniArgumentValue ((color == null) ? IntPtr.Zero : color.Handle);
                _members.StaticMethods.InvokeVoidMethod ("fillPoly.(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Scalar;)V", __args);
            } finally {
                // Local JNI references are limited in number. Deleting this one keeps them from
                // accumulating when FillPoly is called repeatedly on the same thread.
                JNIEnv.DeleteLocalRef (native_pts);
                GC.KeepAlive (img);
                // The managed list is kept reachable for the length of the call, alongside its
                // local handle.
                GC.KeepAlive (pts);
                GC.KeepAlive (color);
            }
        }

        /// <summary>
        /// List handling is the same as in the three-argument FillPoly, plus lineType as a trailing
        /// Java int.
        /// </summary>
        [Register ("fillPoly", "(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Scalar;I)V", "")]
        public unsafe static void FillPoly (OpenCV.Core.Mat img, IList<OpenCV.Core.MatOfPoint> pts, OpenCV.Core.Scalar color, int lineType)
        {
            IntPtr native_pts = JavaList<OpenCV.Core.MatOfPoint>.ToLocalJniHandle (pts);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : img.Handle);
                __args [1] = new JniArgumentValue (native_pts);
                __args [2] = new JniArgumentValue ((color == null) ? IntPtr.Zero : color.Handle);
                __args [3] = new JniArgumentValue (lineType);
                _members.StaticMethods.InvokeVoidMethod ("fillPoly.(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Scalar;I)V", __args);
            } finally {
                // This is released in finally as in the other list overloads, on both normal
                // return and exception.
                JNIEnv.DeleteLocalRef (native_pts);
                GC.KeepAlive (img);
                GC.KeepAlive (pts);
                GC.KeepAlive (color);
            }
        }

        /// <summary>
        /// shift is added after lineType, and the descriptor ends in II to match slots 3 and 4.
        /// </summary>
        [Register ("fillPoly", "(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Scalar;II)V", "")]
        public unsafe static void FillPoly (OpenCV.Core.Mat img, IList<OpenCV.Core.MatOfPoint> pts, OpenCV.Core.Scalar color, int lineType, int shift)
        {
            IntPtr native_pts = JavaList<OpenCV.Core.MatOfPoint>.ToLocalJniHandle (pts);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : img.Handle);
                __args [1] = new JniArgumentValue (native_pts);
                __args [2] = new JniArgumentValue ((color == null) ? IntPtr.Zero : color.Handle);
                __args [3] = new JniArgumentValue (lineType);
                __args [4] = new JniArgumentValue (shift);
                _members.StaticMethods.InvokeVoidMethod ("fillPoly.(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Scalar;II)V", __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_pts);
                GC.KeepAlive (img);
                GC.KeepAlive (pts);
                GC.KeepAlive (color);
            }
        }

        /// <summary>
        /// This is the widest FillPoly overload. After lineType and shift, an offset Point is
        /// passed by handle, so the descriptor ends IILorg/opencv/core/Point;)V.
        /// </summary>
        [Register ("fillPoly", "(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Scalar;IILorg/opencv/core/Point;)V", "")]
        public unsafe static void FillPoly (OpenCV.Core.Mat img, IList<OpenCV.Core.MatOfPoint> pts, OpenCV.Core.Scalar color, int lineType, int shift, OpenCV.Core.Point offset)
        {
            IntPtr native_pts = JavaList<OpenCV.Core.MatOfPoint>.ToLocalJniHandle (pts);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [6];
                __args [0] = new JniArgumentValue ((img == null) ? IntPtr.Zero : img.Handle);
                __args [1] = new JniArgumentValue (native_pts);
                __args [2] = new JniArgumentValue ((color == null) ? IntPtr.Zero : color.Handle);
                __args [3] = new JniArgumentValue (lineType);
                __args [4] = new JniArgumentValue (shift);
                // offset follows the same null-to-zero-handle rule as the other wrapper arguments.
                __args [5] = new JniArgumentValue ((offset == null) ? IntPtr.Zero : offset.Handle);
                _members.StaticMethods.InvokeVoidMethod ("fillPoly.(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Scalar;IILorg/opencv/core/Point;)V", __args);
            } finally {
                // The local reference is deleted only after the Java call has returned, so the
                // call never sees a freed list handle.
                JNIEnv.DeleteLocalRef (native_pts);
                GC.KeepAlive (img);
                GC.KeepAlive (pts);
                GC.KeepAlive (color);
                GC.KeepAlive (offset);
            }
        }

        /// <summary>
        /// The Filter2D overloads grow from four to seven parameters by appending anchor (a Point),
        /// delta (D, a Java double) and borderType (I), in that order.
        /// </summary>
        [Register ("filter2D", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;)V", "")]
        public unsafe static void Filter2D (OpenCV.Core.Mat src, OpenCV.Core.Mat dst, int ddepth, OpenCV.Core.Mat kernel)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : src.Handle);
                __args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : dst.Handle);
                __args [2] = new JniArgumentValue (ddepth);
                __args [3] = new JniArgumentValue ((kernel == null) ? IntPtr.Zero : kernel.Handle);
                _members.StaticMethods.InvokeVoidMethod ("filter2D.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;)V", __args);
            } finally {
                GC.KeepAlive (src);
                GC.KeepAlive (dst);
                GC.KeepAlive (kernel);
            }
        }

        /// <summary>
        /// This overload adds anchor as a Point handle after the kernel.
        /// </summary>
        [Register ("filter2D", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;Lorg/opencv/core/Point;)V", "")]
        public unsafe static void Filter2D (OpenCV.Core.Mat src, OpenCV.Core.Mat dst, int ddepth, OpenCV.Core.Mat kernel, OpenCV.Core.Point anchor)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : src.Handle);
                __args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : dst.Handle);
                __args [2] = new JniArgumentValue (ddepth);
                __args [3] = new JniArgumentValue ((kernel == null) ? IntPtr.Zero : kernel.Handle);
                __args [4] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : anchor.Handle);
                _members.StaticMethods.InvokeVoidMethod ("filter2D.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;Lorg/opencv/core/Point;)V", __args);
            } finally {
                GC.KeepAlive (src);
                GC.KeepAlive (dst);
                GC.KeepAlive (kernel);
                GC.KeepAlive (anchor);
            }
        }

        /// <summary>
        /// delta is a C# double carried as a Java double, shown as D in the descriptor.
        /// </summary>
        [Register ("filter2D", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;Lorg/opencv/core/Point;D)V", "")]
        public unsafe static void Filter2D (OpenCV.Core.Mat src, OpenCV.Core.Mat dst, int ddepth, OpenCV.Core.Mat kernel, OpenCV.Core.Point anchor, double delta)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [6];
                __args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : src.Handle);
                __args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : dst.Handle);
                __args [2] = new JniArgumentValue (ddepth);
                __args [3] = new JniArgumentValue ((kernel == null) ? IntPtr.Zero : kernel.Handle);
                __args [4] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : anchor.Handle);
                // A double fills one JniArgumentValue slot like any other argument, so the array
                // still holds exactly one slot per parameter.
                __args [5] = new JniArgumentValue (delta);
                _members.StaticMethods.InvokeVoidMethod ("filter2D.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;Lorg/opencv/core/Point;D)V", __args);
            } finally {
                // delta is a value type, so only the four reference arguments are kept alive.
                GC.KeepAlive (src);
                GC.KeepAlive (dst);
                GC.KeepAlive (kernel);
                GC.KeepAlive (anchor);
            }
        }

        /// <summary>
        /// borderType is appended last as I, and the six earlier slots match the previous overload.
        /// </summary>
        [Register ("filter2D", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;Lorg/opencv/core/Point;DI)V", "")]
        public unsafe static void Filter2D (OpenCV.Core.Mat src, OpenCV.Core.Mat dst, int ddepth, OpenCV.Core.Mat kernel, OpenCV.Core.Point anchor, double delta, int borderType)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [7];
                __args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : src.Handle);
                __args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : dst.Handle);
                __args [2] = new JniArgumentValue (ddepth);
                __args [3] = new JniArgumentValue ((kernel == null) ? IntPtr.Zero : kernel.Handle);
                __args [4] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : anchor.Handle);
                __args [5] = new JniArgumentValue (delta);
                __args [6] = new JniArgumentValue (borderType);
                _members.StaticMethods.InvokeVoidMethod ("filter2D.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;Lorg/opencv/core/Point;DI)V", __args);
            } finally {
                GC.KeepAlive (src);
                GC.KeepAlive (dst);
                GC.KeepAlive (kernel);
                GC.KeepAlive (anchor);
            }
        }

        /// <summary>
        /// The contours are passed as an IList of MatOfPoint converted to a Java list handle, and
        /// hierarchy as a plain Mat. mode and method follow as two Java ints.
        /// </summary>
        [Register ("findContours", "(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Mat;II)V", "")]
        public unsafe static void FindContours (OpenCV.Core.Mat image, IList<OpenCV.Core.MatOfPoint> contours, OpenCV.Core.Mat hierarchy, int mode, int method)
        {
            // As with FillPoly, the handle is created before the try and deleted in finally.
            IntPtr native_contours = JavaList<OpenCV.Core.MatOfPoint>.ToLocalJniHandle (contours);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : image.Handle);
                // Slot 1 holds the list handle, and hierarchy follows in slot 2 as the descriptor
                // requires.
                __args [1] = new JniArgumentValue (native_contours);
                __args [2] = new JniArgumentValue ((hierarchy == null) ? IntPtr.Zero : hierarchy.Handle);
                __args [3] = new JniArgumentValue (mode);
                __args [4] = new JniArgumentValue (method);
                _members.StaticMethods.InvokeVoidMethod ("findContours.(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Mat;II)V", __args);
            } finally {
                // This releases only the JNI handle. The managed contours list is kept alive
                // separately below.
                JNIEnv.DeleteLocalRef (native_contours);
                GC.KeepAlive (image);
                GC.KeepAlive (contours);
                GC.KeepAlive (hierarchy);
            }
        }

        /// <summary>
        /// This matches the five-argument overload with an offset Point appended.
        /// </summary>
        [Register ("findContours", "(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Mat;IILorg/opencv/core/Point;)V", "")]
        public unsafe static void FindContours (OpenCV.Core.Mat image, IList<OpenCV.Core.MatOfPoint> contours, OpenCV.Core.Mat hierarchy, int mode, int method, OpenCV.Core.Point offset)
        {
            IntPtr native_contours = JavaList<OpenCV.Core.MatOfPoint>.ToLocalJniHandle (contours);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [6];
                __args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : image.Handle);
                __args [1] = new JniArgumentValue (native_contours);
                __args [2] = new JniArgumentValue ((hierarchy == null) ? IntPtr.Zero : hierarchy.Handle);
                __args [3] = new JniArgumentValue (mode);
                __args [4] = new JniArgumentValue (method);
                // offset is the sixth slot, matching the trailing Point in the descriptor.
                __args [5] = new JniArgumentValue ((offset == null) ? IntPtr.Zero : offset.Handle);
                _members.StaticMethods.InvokeVoidMethod ("findContours.(Lorg/opencv/core/Mat;Ljava/util/List;Lorg/opencv/core/Mat;IILorg/opencv/core/Point;)V", __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_contours);
                GC.KeepAlive (image);
                GC.KeepAlive (contours);
                GC.KeepAlive (hierarchy);
                GC.KeepAlive (offset);
            }
        }

        /// <summary>
        /// FitEllipse and its AMS and Direct variants each take one argument and return a Java
        /// object. This one's descriptor names MatOfPoint2f, while the other two take a plain Mat.
        /// </summary>
        [Register ("fitEllipse", "(Lorg/opencv/core/MatOfPoint2f;)Lorg/opencv/core/RotatedRect;", "")]
        public unsafe static OpenCV.Core.RotatedRect FitEllipse (OpenCV.Core.MatOfPoint2f points)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // One slot is enough because the descriptor has a single parameter.
                __args [0] = new JniArgumentValue ((points == null) ? IntPtr.Zero : points.Handle);
                // InvokeObjectMethod returns a JNI object reference, here to a Java RotatedRect,
                // rather than a managed object.
                Java.Interop.JniObjectReference native__ret = _members.StaticMethods.InvokeObjectMethod ("fitEllipse.(Lorg/opencv/core/MatOfPoint2f;)Lorg/opencv/core/RotatedRect;", __args);
                // TransferLocalRef hands ownership of the returned local reference to the new
                // wrapper, so this method must not delete it. Deleting it here too would leave the
                // wrapper holding a freed reference.
                return Java.Lang.Object.GetObject<OpenCV.Core.RotatedRect> (native__ret.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                GC.KeepAlive (points);
            }
        }

        /// <summary>
        /// This has the same shape as FitEllipse, but the Java method is fitEllipseAMS and its
        /// descriptor takes a Mat.
        /// </summary>
        [Register ("fitEllipseAMS", "(Lorg/opencv/core/Mat;)Lorg/opencv/core/RotatedRect;", "")]
        public unsafe static OpenCV.Core.RotatedRect FitEllipseAMS (OpenCV.Core.Mat points)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((points == null) ? IntPtr.Zero : points.Handle);
                Java.Interop.JniObjectReference native__ret = _members.StaticMethods.InvokeObjectMethod ("fitEllipseAMS.(Lorg/opencv/core/Mat;)Lorg/opencv/core/RotatedRect;", __args);
                // Ownership of the returned reference passes to the RotatedRect wrapper, as in
                // FitEllipse.
                return Java.Lang.Object.GetObject<OpenCV.Core.RotatedRect> (native__ret.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                GC.KeepAlive (points);
            }
        }

        /// <summary>
        /// Only the Java method name differs from FitEllipseAMS; the descriptor is identical.
        /// </summary>
        [Register ("fitEllipseDirect", "(Lorg/opencv/core/Mat;)Lorg/opencv/core/RotatedRect;", "")]
        public unsafe static OpenCV.Core.RotatedRect FitEllipseDirect (OpenCV.Core.Mat points)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((points == null) ? IntPtr.Zero : points.Handle);
                // The key must name fitEllipseDirect. Because both variants share a descriptor,
                // reusing the AMS key here would silently call the other method.
                Java.Interop.JniObjectReference native__ret = _members.StaticMethods.InvokeObjectMethod ("fitEllipseDirect.(Lorg/opencv/core/Mat;)Lorg/opencv/core/RotatedRect;", __args);
                return Java.Lang.Object.GetObject<OpenCV.Core.RotatedRect> (native__ret.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                GC.KeepAlive (points);
            }
        }

        /// <summary>
        /// The result is written into the line Mat instead of being returned. In the descriptor,
        /// IDDD is distType as an int followed by param, reps and aeps as three doubles.
        /// </summary>
        [Register ("fitLine", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDD)V", "")]
        public unsafe static void FitLine (OpenCV.Core.Mat points, OpenCV.Core.Mat line, int distType, double param, double reps, double aeps)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [6];
                __args [0] = new JniArgumentValue ((points == null) ? IntPtr.Zero : points.Handle);
                __args [1] = new JniArgumentValue ((line == null) ? IntPtr.Zero : line.Handle);
                // Slots 2 to 5 must follow I, D, D, D. Swapping distType with one of the doubles
                // would pass the wrong type to the Java method.
                __args [2] = new JniArgumentValue (distType);
                __args [3] = new JniArgumentValue (param);
                __args [4] = new JniArgumentValue (reps);
                __args [5] = new JniArgumentValue (aeps);
                // This is a void call, so output reaches the caller only through the line Mat.
                _members.StaticMethods.InvokeVoidMethod ("fitLine.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDD)V", __args);
            } finally {
                GC.KeepAlive (points);
                GC.KeepAlive (line);
            }
        }

        [Register ("floodFill", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;)I", "")]
        public unsafe static int FloodFill (OpenCV.Core.Mat image, OpenCV.Core.Mat mask, OpenCV.Core.Point seedPoint, OpenCV.Core.Scalar newVal)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : image.Handle);
                __args [1] = new JniArgumentValue ((mask == null) ? IntPtr.Zero : mask.Handle);
                __args [2] = new JniArgumentValue ((seedPoint == null) ? IntPtr.Zero : seedPoint.Handle);
                __args [3] = new JniArgumentValue ((newVal == null) ? IntPtr.Zero : newVal.Handle);
                var __rm = _members.StaticMethods.InvokeInt32Method ("floodFill.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;)I", __args);
                // Returning from inside the try still runs the finally, so the KeepAlive calls
                // happen after the Java call completes.
                return __rm;
            } finally {
                GC.KeepAlive (image);
                GC.KeepAlive (mask);
                GC.KeepAlive (seedPoint);
                GC.KeepAlive (newVal);
            }
        }

        /// <summary>
        /// This overload adds a Rect after newVal, passed by handle like the other wrapper
        /// arguments.
        /// </summary>
        [Register ("floodFill", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;Lorg/opencv/core/Rect;)I", "")]
        public unsafe static int FloodFill (OpenCV.Core.Mat image, OpenCV.Core.Mat mask, OpenCV.Core.Point seedPoint, OpenCV.Core.Scalar newVal, OpenCV.Core.Rect rect)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : image.Handle);
                __args [1] = new JniArgumentValue ((mask == null) ? IntPtr.Zero : mask.Handle);
                __args [2] = new JniArgumentValue ((seedPoint == null) ? IntPtr.Zero : seedPoint.Handle);
                __args [3] = new JniArgumentValue ((newVal == null) ? IntPtr.Zero : newVal.Handle);
                // rect is the fifth slot, matching the Rect that follows the Scalar in the
                // descriptor.
                __args [4] = new JniArgumentValue ((rect == null) ? IntPtr.Zero : rect.Handle);
                var __rm = _members.StaticMethods.InvokeInt32Method ("floodFill.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;Lorg/opencv/core/Rect;)I", __args);
                return __rm;
            } finally {
                GC.KeepAlive (image);
                GC.KeepAlive (mask);
                GC.KeepAlive (seedPoint);
                GC.KeepAlive (newVal);
                GC.KeepAlive (rect);
            }
        }

        /// <summary>
        /// This overload adds loDiff, a Scalar, after rect. The descriptor lists Rect then Scalar
        /// in that order.
        /// </summary>
        [Register ("floodFill", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;Lorg/opencv/core/Rect;Lorg/opencv/core/Scalar;)I", "")]
        public unsafe static int FloodFill (OpenCV.Core.Mat image, OpenCV.Core.Mat mask, OpenCV.Core.Point seedPoint, OpenCV.Core.Scalar newVal, OpenCV.Core.Rect rect, OpenCV.Core.Scalar loDiff)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [6];
                __args [0] = new JniArgumentValue ((image == null) ? IntPtr.Zero : image.Handle);
                __args [1] = new JniArgumentValue ((mask == null) ? IntPtr.Zero : mask.Handle);
                __args [2] = new JniArgumentValue ((seedPoint == null) ? IntPtr.Zero : seedPoint.Handle);
                __args [3] = new JniArgumentValue ((newVal == null) ? IntPtr.Zero : newVal.Handle);
                __args [4] = new JniArgumentValue ((rect == null) ? IntPtr.Zero : rect.Handle);
                // loDiff takes slot 5, the last of six.
                __args [5] = new JniArgumentValue ((loDiff == null) ? IntPtr.Zero : loDiff.Handle);
                var __rm = _members.StaticMethods.InvokeInt32Method ("floodFill.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;Lorg/opencv/core/Rect;Lorg/opencv/core/Scalar;)I", __args);
                return __rm;
            } finally {
                GC.KeepAlive (image);
                GC.KeepAlive (mask);
                GC.KeepAlive (seedPoint);
                GC.KeepAlive (newVal);
                GC.KeepAlive (rect);
                // All six arguments of this overload are references, so each one appears in the
                // finally.
                GC.KeepAlive (loDiff);
            }
        }
    }
}
