/*
 * Exposes OpenCV image-processing functions from the Java side to managed code by calling static
 * Java methods through JNI. Every method follows one path: it packs its arguments into a
 * stack-allocated JniArgumentValue array, turns wrapper objects into their raw handles (null
 * becomes IntPtr.Zero), invokes the Java method via _members.StaticMethods using a
 * "name.signature" key, and converts any returned object handle back into a managed wrapper.
 * Methods that pass wrapper handles keep those wrappers reachable in a finally block until the
 * call has finished. Shorter overloads call the Java overload with the matching shorter signature
 * and pass no value for the omitted trailing parameters. GetTextSize also marshals a string and an
 * int array and copies the array back after the call.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;
using OpenCV.Core;

namespace OpenCV.ImgProc
{
    public partial class Imgproc : Java.Lang.Object
    {
        /// <summary>
        /// Maps this overload to the Java floodFill with seven object parameters returning int; in
        /// the JNI signature each "Lorg/opencv/core/X;" is one object argument and the trailing "I"
        /// is the int result. Unlike the next overload, this one sends no flags value.
        /// </summary>
        [Register("floodFill", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;Lorg/opencv/core/Rect;Lorg/opencv/core/Scalar;Lorg/opencv/core/Scalar;)I", "")]
        public static unsafe int FloodFill(Mat image, Mat mask, Point seedPoint, Scalar newVal, Rect rect, Scalar loDiff, Scalar upDiff)
        {
            // The try exists so that the finally block runs even when the Java call throws,
            // keeping every wrapper alive until control has left the native call.
            try
            {
                // Seven slots, one per Java parameter in signature order; stackalloc puts them on
                // the stack, so nothing is freed by hand and the pointer must not outlive this
                // method.
                JniArgumentValue* __args = stackalloc JniArgumentValue[7];
                // A null wrapper is sent as IntPtr.Zero, which JNI reads as a Java null; the cast
                // does nothing here because the parameter is already a Mat.
                __args[0] = new JniArgumentValue(image == null ? IntPtr.Zero : ((Mat)image).Handle);
                __args[1] = new JniArgumentValue(mask == null ? IntPtr.Zero : ((Mat)mask).Handle);
                __args[2] = new JniArgumentValue(seedPoint == null ? IntPtr.Zero : ((Point)seedPoint).Handle);
                __args[3] = new JniArgumentValue(newVal == null ? IntPtr.Zero : ((Scalar)newVal).Handle);
                __args[4] = new JniArgumentValue(rect == null ? IntPtr.Zero : ((Rect)rect).Handle);
                __args[5] = new JniArgumentValue(loDiff == null ? IntPtr.Zero : ((Scalar)loDiff).Handle);
                __args[6] = new JniArgumentValue(upDiff == null ? IntPtr.Zero : ((Scalar)upDiff).Handle);
                // The lookup key is the Java method name, a dot, and the same JNI signature as in
                // the Register attribute; if the two differ, the call targets a different overload
                // or fails to resolve. The int result comes back unchanged.
                return _members.StaticMethods.InvokeInt32Method("floodFill.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;Lorg/opencv/core/Rect;Lorg/opencv/core/Scalar;Lorg/opencv/core/Scalar;)I", __args);
            }
            finally
            {
                // Only raw handles went into __args, so without these calls the managed wrappers
                // could be collected mid-call and their Java peers released while Java still uses
                // them.
                GC.KeepAlive(image);
                GC.KeepAlive(mask);
                GC.KeepAlive(seedPoint);
                GC.KeepAlive(newVal);
                GC.KeepAlive(rect);
                GC.KeepAlive(loDiff);
                GC.KeepAlive(upDiff);
            }
        }

        /// <summary>
        /// Same as the seven-argument FloodFill, with an eighth int parameter, flags, which the
        /// signature records as the "I" before ")I".
        /// </summary>
        [Register("floodFill", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;Lorg/opencv/core/Rect;Lorg/opencv/core/Scalar;Lorg/opencv/core/Scalar;I)I", "")]
        public static unsafe int FloodFill(Mat image, Mat mask, Point seedPoint, Scalar newVal, Rect rect, Scalar loDiff, Scalar upDiff, int flags)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[8];
                __args[0] = new JniArgumentValue(image == null ? IntPtr.Zero : ((Mat)image).Handle);
                __args[1] = new JniArgumentValue(mask == null ? IntPtr.Zero : ((Mat)mask).Handle);
                __args[2] = new JniArgumentValue(seedPoint == null ? IntPtr.Zero : ((Point)seedPoint).Handle);
                __args[3] = new JniArgumentValue(newVal == null ? IntPtr.Zero : ((Scalar)newVal).Handle);
                __args[4] = new JniArgumentValue(rect == null ? IntPtr.Zero : ((Rect)rect).Handle);
                __args[5] = new JniArgumentValue(loDiff == null ? IntPtr.Zero : ((Scalar)loDiff).Handle);
                __args[6] = new JniArgumentValue(upDiff == null ? IntPtr.Zero : ((Scalar)upDiff).Handle);
                // Primitive values are stored directly in the slot; no handle conversion or
                // keep-alive is needed, so flags is left out of the finally block.
                __args[7] = new JniArgumentValue(flags);
                // The key must carry the eight-argument signature, including the extra "I", or the
                // call would reach the seven-argument Java overload instead.
                return _members.StaticMethods.InvokeInt32Method("floodFill.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;Lorg/opencv/core/Rect;Lorg/opencv/core/Scalar;Lorg/opencv/core/Scalar;I)I", __args);
            }
            finally
            {
                GC.KeepAlive(image);
                GC.KeepAlive(mask);
                GC.KeepAlive(seedPoint);
                GC.KeepAlive(newVal);
                GC.KeepAlive(rect);
                GC.KeepAlive(loDiff);
                GC.KeepAlive(upDiff);
            }
        }

        /// <summary>
        /// Both arguments are MatOfPoint2f wrappers; the Java method returns a new Mat, so the call
        /// uses InvokeObjectMethod instead of an int or void variant.
        /// </summary>
        [Register("getAffineTransform", "(Lorg/opencv/core/MatOfPoint2f;Lorg/opencv/core/MatOfPoint2f;)Lorg/opencv/core/Mat;", "")]
        public static unsafe Mat GetAffineTransform(MatOfPoint2f src, MatOfPoint2f dst)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(src == null ? IntPtr.Zero : ((MatOfPoint2f)src).Handle);
                __args[1] = new JniArgumentValue(dst == null ? IntPtr.Zero : ((MatOfPoint2f)dst).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod("getAffineTransform.(Lorg/opencv/core/MatOfPoint2f;Lorg/opencv/core/MatOfPoint2f;)Lorg/opencv/core/Mat;", __args);
                // The returned JNI handle is a local reference; TransferLocalRef hands it to the
                // new Mat wrapper so that the wrapper owns and releases it. The "!" only silences
                // the nullable warning and does not stop a null return from reaching the caller.
                return Java.Lang.Object.GetObject<Mat>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                GC.KeepAlive(src);
                GC.KeepAlive(dst);
            }
        }

        /// <summary>
        /// Returns nothing; kx and ky are passed by handle, so whatever the Java method writes into
        /// those Mat objects is what the caller sees afterwards.
        /// </summary>
        [Register("getDerivKernels", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;III)V", "")]
        public static unsafe void GetDerivKernels(Mat kx, Mat ky, int dx, int dy, int ksize)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[5];
                __args[0] = new JniArgumentValue(kx == null ? IntPtr.Zero : ((Mat)kx).Handle);
                __args[1] = new JniArgumentValue(ky == null ? IntPtr.Zero : ((Mat)ky).Handle);
                __args[2] = new JniArgumentValue(dx);
                __args[3] = new JniArgumentValue(dy);
                __args[4] = new JniArgumentValue(ksize);
                // InvokeVoidMethod matches the "V" return in the signature; using an object or int
                // variant would not match the Java method.
                _members.StaticMethods.InvokeVoidMethod("getDerivKernels.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;III)V", __args);
            }
            finally
            {
                GC.KeepAlive(kx);
                GC.KeepAlive(ky);
            }
        }

        /// <summary>
        /// Adds the boolean normalize, which the signature marks as "Z" between the three ints and
        /// ")V".
        /// </summary>
        [Register("getDerivKernels", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IIIZ)V", "")]
        public static unsafe void GetDerivKernels(Mat kx, Mat ky, int dx, int dy, int ksize, bool normalize)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[6];
                __args[0] = new JniArgumentValue(kx == null ? IntPtr.Zero : ((Mat)kx).Handle);
                __args[1] = new JniArgumentValue(ky == null ? IntPtr.Zero : ((Mat)ky).Handle);
                __args[2] = new JniArgumentValue(dx);
                __args[3] = new JniArgumentValue(dy);
                __args[4] = new JniArgumentValue(ksize);
                __args[5] = new JniArgumentValue(normalize);
                _members.StaticMethods.InvokeVoidMethod("getDerivKernels.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IIIZ)V", __args);
            }
            finally
            {
                GC.KeepAlive(kx);
                GC.KeepAlive(ky);
            }
        }

        /// <summary>
        /// Adds ktype as a final int after normalize, so the signature reads "IIIZI": dx, dy,
        /// ksize, normalize, ktype in that order, and __args must keep the same order.
        /// </summary>
        [Register("getDerivKernels", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IIIZI)V", "")]
        public static unsafe void GetDerivKernels(Mat kx, Mat ky, int dx, int dy, int ksize, bool normalize, int ktype)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[7];
                __args[0] = new JniArgumentValue(kx == null ? IntPtr.Zero : ((Mat)kx).Handle);
                __args[1] = new JniArgumentValue(ky == null ? IntPtr.Zero : ((Mat)ky).Handle);
                __args[2] = new JniArgumentValue(dx);
                __args[3] = new JniArgumentValue(dy);
                __args[4] = new JniArgumentValue(ksize);
                __args[5] = new JniArgumentValue(normalize);
                __args[6] = new JniArgumentValue(ktype);
                _members.StaticMethods.InvokeVoidMethod("getDerivKernels.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IIIZI)V", __args);
            }
            finally
            {
                GC.KeepAlive(kx);
                GC.KeepAlive(ky);
            }
        }

        /// <summary>
        /// Every argument is a primitive here, so no wrapper handles are passed and the method
        /// needs no try/finally or GC.KeepAlive.
        /// </summary>
        [Register("getFontScaleFromHeight", "(II)D", "")]
        public static unsafe double GetFontScaleFromHeight(int fontFace, int pixelHeight)
        {
            // Two slots for fontFace and pixelHeight; the "(II)D" signature means two ints in and
            // a double out, which InvokeDoubleMethod returns unchanged.
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue(fontFace);
            __args[1] = new JniArgumentValue(pixelHeight);
            return _members.StaticMethods.InvokeDoubleMethod("getFontScaleFromHeight.(II)D", __args);
        }

        /// <summary>
        /// Adds thickness as a third int, so the key switches to "(III)D"; the rest follows the
        /// two-argument version.
        /// </summary>
        [Register("getFontScaleFromHeight", "(III)D", "")]
        public static unsafe double GetFontScaleFromHeight(int fontFace, int pixelHeight, int thickness)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[3];
            __args[0] = new JniArgumentValue(fontFace);
            __args[1] = new JniArgumentValue(pixelHeight);
            __args[2] = new JniArgumentValue(thickness);
            return _members.StaticMethods.InvokeDoubleMethod("getFontScaleFromHeight.(III)D", __args);
        }

        /// <summary>
        /// Only ksize is an object; the four doubles, sigma, theta, lambd and gamma, fill slots 1
        /// to 4 in the "DDDD" order of the signature.
        /// </summary>
        [Register("getGaborKernel", "(Lorg/opencv/core/Size;DDDD)Lorg/opencv/core/Mat;", "")]
        public static unsafe Mat GetGaborKernel(Size ksize, double sigma, double theta, double lambd, double gamma)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[5];
                __args[0] = new JniArgumentValue(ksize == null ? IntPtr.Zero : ((Size)ksize).Handle);
                __args[1] = new JniArgumentValue(sigma);
                __args[2] = new JniArgumentValue(theta);
                __args[3] = new JniArgumentValue(lambd);
                __args[4] = new JniArgumentValue(gamma);
                var __rm = _members.StaticMethods.InvokeObjectMethod("getGaborKernel.(Lorg/opencv/core/Size;DDDD)Lorg/opencv/core/Mat;", __args);
                // The Java method returns a new Mat whose local reference passes to the wrapper,
                // as in GetAffineTransform.
                return Java.Lang.Object.GetObject<Mat>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                GC.KeepAlive(ksize);
            }
        }

        /// <summary>
        /// Adds psi as a fifth double, which makes the signature "DDDDD"; only ksize needs a
        /// keep-alive because the doubles are copied into the slots.
        /// </summary>
        [Register("getGaborKernel", "(Lorg/opencv/core/Size;DDDDD)Lorg/opencv/core/Mat;", "")]
        public static unsafe Mat GetGaborKernel(Size ksize, double sigma, double theta, double lambd, double gamma, double psi)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[6];
                __args[0] = new JniArgumentValue(ksize == null ? IntPtr.Zero : ((Size)ksize).Handle);
                __args[1] = new JniArgumentValue(sigma);
                __args[2] = new JniArgumentValue(theta);
                __args[3] = new JniArgumentValue(lambd);
                __args[4] = new JniArgumentValue(gamma);
                __args[5] = new JniArgumentValue(psi);
                var __rm = _members.StaticMethods.InvokeObjectMethod("getGaborKernel.(Lorg/opencv/core/Size;DDDDD)Lorg/opencv/core/Mat;", __args);
                return Java.Lang.Object.GetObject<Mat>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                GC.KeepAlive(ksize);
            }
        }

        /// <summary>
        /// Adds ktype as a trailing int after psi, giving "(Lorg/opencv/core/Size;DDDDDI)"; a slot
        /// out of order would send values to the wrong Java parameter.
        /// </summary>
        [Register("getGaborKernel", "(Lorg/opencv/core/Size;DDDDDI)Lorg/opencv/core/Mat;", "")]
        public static unsafe Mat GetGaborKernel(Size ksize, double sigma, double theta, double lambd, double gamma, double psi, int ktype)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[7];
                __args[0] = new JniArgumentValue(ksize == null ? IntPtr.Zero : ((Size)ksize).Handle);
                __args[1] = new JniArgumentValue(sigma);
                __args[2] = new JniArgumentValue(theta);
                __args[3] = new JniArgumentValue(lambd);
                __args[4] = new JniArgumentValue(gamma);
                __args[5] = new JniArgumentValue(psi);
                __args[6] = new JniArgumentValue(ktype);
                var __rm = _members.StaticMethods.InvokeObjectMethod("getGaborKernel.(Lorg/opencv/core/Size;DDDDDI)Lorg/opencv/core/Mat;", __args);
                return Java.Lang.Object.GetObject<Mat>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                GC.KeepAlive(ksize);
            }
        }

        /// <summary>
        /// Takes an int size and a double sigma and returns a Mat; with no wrapper arguments there
        /// is nothing to keep alive, so no try/finally is used.
        /// </summary>
        [Register("getGaussianKernel", "(ID)Lorg/opencv/core/Mat;", "")]
        public static unsafe Mat GetGaussianKernel(int ksize, double sigma)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue(ksize);
            __args[1] = new JniArgumentValue(sigma);
            // An object return needs InvokeObjectMethod even without object arguments; the next
            // line wraps the handle and takes over its local reference.
            var __rm = _members.StaticMethods.InvokeObjectMethod("getGaussianKernel.(ID)Lorg/opencv/core/Mat;", __args);
            return Java.Lang.Object.GetObject<Mat>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
        }

        [Register("getGaussianKernel", "(IDI)Lorg/opencv/core/Mat;", "")]
        public static unsafe Mat GetGaussianKernel(int ksize, double sigma, int ktype)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[3];
            __args[0] = new JniArgumentValue(ksize);
            __args[1] = new JniArgumentValue(sigma);
            __args[2] = new JniArgumentValue(ktype);
            var __rm = _members.StaticMethods.InvokeObjectMethod("getGaussianKernel.(IDI)Lorg/opencv/core/Mat;", __args);
            return Java.Lang.Object.GetObject<Mat>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
        }

        /// <summary>
        /// Both src and dst are passed by handle; the Java method returns a new Mat, which is
        /// wrapped with ownership of its local reference.
        /// </summary>
        [Register("getPerspectiveTransform", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)Lorg/opencv/core/Mat;", "")]
        public static unsafe Mat GetPerspectiveTransform(Mat src, Mat dst)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(src == null ? IntPtr.Zero : ((Mat)src).Handle);
                __args[1] = new JniArgumentValue(dst == null ? IntPtr.Zero : ((Mat)dst).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod("getPerspectiveTransform.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)Lorg/opencv/core/Mat;", __args);
                return Java.Lang.Object.GetObject<Mat>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                GC.KeepAlive(src);
                GC.KeepAlive(dst);
            }
        }

        /// <summary>
        /// Adds solveMethod as a trailing int; the signature changes from "Mat;Mat;)" to
        /// "Mat;Mat;I)" to pick that Java overload.
        /// </summary>
        [Register("getPerspectiveTransform", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)Lorg/opencv/core/Mat;", "")]
        public static unsafe Mat GetPerspectiveTransform(Mat src, Mat dst, int solveMethod)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(src == null ? IntPtr.Zero : ((Mat)src).Handle);
                __args[1] = new JniArgumentValue(dst == null ? IntPtr.Zero : ((Mat)dst).Handle);
                __args[2] = new JniArgumentValue(solveMethod);
                var __rm = _members.StaticMethods.InvokeObjectMethod("getPerspectiveTransform.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)Lorg/opencv/core/Mat;", __args);
                return Java.Lang.Object.GetObject<Mat>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                GC.KeepAlive(src);
                GC.KeepAlive(dst);
            }
        }

        /// <summary>
        /// Returns nothing; the result is whatever the Java method writes into patch, which is
        /// passed by handle like the other three objects, so all four are kept alive.
        /// </summary>
        [Register("getRectSubPix", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Size;Lorg/opencv/core/Point;Lorg/opencv/core/Mat;)V", "")]
        public static unsafe void GetRectSubPix(Mat image, Size patchSize, Point center, Mat patch)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[4];
                __args[0] = new JniArgumentValue(image == null ? IntPtr.Zero : ((Mat)image).Handle);
                __args[1] = new JniArgumentValue(patchSize == null ? IntPtr.Zero : ((Size)patchSize).Handle);
                __args[2] = new JniArgumentValue(center == null ? IntPtr.Zero : ((Point)center).Handle);
                // patch goes into the last slot because the signature lists it fourth; swapping it
                // with image would send the source and destination the wrong way round.
                __args[3] = new JniArgumentValue(patch == null ? IntPtr.Zero : ((Mat)patch).Handle);
                _members.StaticMethods.InvokeVoidMethod("getRectSubPix.(Lorg/opencv/core/Mat;Lorg/opencv/core/Size;Lorg/opencv/core/Point;Lorg/opencv/core/Mat;)V", __args);
            }
            finally
            {
                GC.KeepAlive(image);
                GC.KeepAlive(patchSize);
                GC.KeepAlive(center);
                GC.KeepAlive(patch);
            }
        }

        /// <summary>
        /// Adds patchType as a fifth int argument; the four object handles and their keep-alive
        /// calls are the same as in the four-argument overload.
        /// </summary>
        [Register("getRectSubPix", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Size;Lorg/opencv/core/Point;Lorg/opencv/core/Mat;I)V", "")]
        public static unsafe void GetRectSubPix(Mat image, Size patchSize, Point center, Mat patch, int patchType)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[5];
                __args[0] = new JniArgumentValue(image == null ? IntPtr.Zero : ((Mat)image).Handle);
                __args[1] = new JniArgumentValue(patchSize == null ? IntPtr.Zero : ((Size)patchSize).Handle);
                __args[2] = new JniArgumentValue(center == null ? IntPtr.Zero : ((Point)center).Handle);
                __args[3] = new JniArgumentValue(patch == null ? IntPtr.Zero : ((Mat)patch).Handle);
                __args[4] = new JniArgumentValue(patchType);
                _members.StaticMethods.InvokeVoidMethod("getRectSubPix.(Lorg/opencv/core/Mat;Lorg/opencv/core/Size;Lorg/opencv/core/Point;Lorg/opencv/core/Mat;I)V", __args);
            }
            finally
            {
                GC.KeepAlive(image);
                GC.KeepAlive(patchSize);
                GC.KeepAlive(center);
                GC.KeepAlive(patch);
            }
        }

        /// <summary>
        /// center is the only object; angle and scale are doubles placed after it, matching
        /// "(Lorg/opencv/core/Point;DD)".
        /// </summary>
        [Register("getRotationMatrix2D", "(Lorg/opencv/core/Point;DD)Lorg/opencv/core/Mat;", "")]
        public static unsafe Mat GetRotationMatrix2D(Point center, double angle, double scale)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(center == null ? IntPtr.Zero : ((Point)center).Handle);
                __args[1] = new JniArgumentValue(angle);
                __args[2] = new JniArgumentValue(scale);
                var __rm = _members.StaticMethods.InvokeObjectMethod("getRotationMatrix2D.(Lorg/opencv/core/Point;DD)Lorg/opencv/core/Mat;", __args);
                return Java.Lang.Object.GetObject<Mat>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                GC.KeepAlive(center);
            }
        }

        /// <summary>
        /// shape is an int in slot 0 and ksize a Size handle in slot 1, matching the "(I" then
        /// "Lorg/opencv/core/Size;" order of the signature.
        /// </summary>
        [Register("getStructuringElement", "(ILorg/opencv/core/Size;)Lorg/opencv/core/Mat;", "")]
        public static unsafe Mat GetStructuringElement(int shape, Size ksize)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(shape);
                __args[1] = new JniArgumentValue(ksize == null ? IntPtr.Zero : ((Size)ksize).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod("getStructuringElement.(ILorg/opencv/core/Size;)Lorg/opencv/core/Mat;", __args);
                return Java.Lang.Object.GetObject<Mat>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                GC.KeepAlive(ksize);
            }
        }

        /// <summary>
        /// Adds an anchor Point after ksize; both objects are kept alive because both were passed
        /// only as raw handles.
        /// </summary>
        [Register("getStructuringElement", "(ILorg/opencv/core/Size;Lorg/opencv/core/Point;)Lorg/opencv/core/Mat;", "")]
        public static unsafe Mat GetStructuringElement(int shape, Size ksize, Point anchor)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(shape);
                __args[1] = new JniArgumentValue(ksize == null ? IntPtr.Zero : ((Size)ksize).Handle);
                __args[2] = new JniArgumentValue(anchor == null ? IntPtr.Zero : ((Point)anchor).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod("getStructuringElement.(ILorg/opencv/core/Size;Lorg/opencv/core/Point;)Lorg/opencv/core/Mat;", __args);
                return Java.Lang.Object.GetObject<Mat>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                GC.KeepAlive(ksize);
                GC.KeepAlive(anchor);
            }
        }

        /// <summary>
        /// Unlike the other methods, this one marshals a managed string and an int array rather
        /// than wrapper objects; baseLine works as an output buffer whose contents are copied back
        /// after the call.
        /// </summary>
        [Register("getTextSize", "(Ljava/lang/String;IDI[I)Lorg/opencv/core/Size;", "")]
        public static unsafe Size GetTextSize(string text, int fontFace, double fontScale, int thickness, int[] baseLine)
        {
            // Creates a Java string from text as a local reference, which the finally block
            // deletes.
            IntPtr native_text = JNIEnv.NewString(text);
            // Creates a Java int array from baseLine before the call; the Java method works on
            // this array, not on the managed one.
            IntPtr native_baseLine = JNIEnv.NewArray(baseLine);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[5];
                __args[0] = new JniArgumentValue(native_text);
                __args[1] = new JniArgumentValue(fontFace);
                __args[2] = new JniArgumentValue(fontScale);
                __args[3] = new JniArgumentValue(thickness);
                __args[4] = new JniArgumentValue(native_baseLine);
                var __rm = _members.StaticMethods.InvokeObjectMethod("getTextSize.(Ljava/lang/String;IDI[I)Lorg/opencv/core/Size;", __args);
                // The returned Size takes ownership of its local reference through
                // TransferLocalRef.
                return Java.Lang.Object.GetObject<Size>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                // The string's local reference is deleted whether the call returned or threw, so
                // repeated calls do not pile up local references.
                JNIEnv.DeleteLocalRef(native_text);
                // The copy-back and deletion only run when a managed array was supplied; with a
                // null baseLine neither step happens.
                if (baseLine != null)
                {
                    // Copies the Java array's values back into baseLine, so the caller reads
                    // whatever the Java method wrote, for example a baseline value in baseLine[0];
                    // this also runs when the call threw.
                    JNIEnv.CopyArray(native_baseLine, baseLine);
                    JNIEnv.DeleteLocalRef(native_baseLine);
                }
                // Keeps the managed array reachable until the copy-back above has finished.
                GC.KeepAlive(baseLine);
            }
        }

        /// <summary>
        /// The results go into corners, passed by handle; maxCorners is an int and qualityLevel and
        /// minDistance are doubles, matching "IDD" in the signature.
        /// </summary>
        [Register("goodFeaturesToTrack", "(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDD)V", "")]
        public static unsafe void GoodFeaturesToTrack(Mat image, MatOfPoint corners, int maxCorners, double qualityLevel, double minDistance)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[5];
                __args[0] = new JniArgumentValue(image == null ? IntPtr.Zero : ((Mat)image).Handle);
                // corners is a MatOfPoint wrapper; a null corners sends a Java null, and since the
                // method returns void the caller has no other way to get the results.
                __args[1] = new JniArgumentValue(corners == null ? IntPtr.Zero : ((MatOfPoint)corners).Handle);
                __args[2] = new JniArgumentValue(maxCorners);
                __args[3] = new JniArgumentValue(qualityLevel);
                __args[4] = new JniArgumentValue(minDistance);
                _members.StaticMethods.InvokeVoidMethod("goodFeaturesToTrack.(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDD)V", __args);
            }
            finally
            {
                GC.KeepAlive(image);
                GC.KeepAlive(corners);
            }
        }

        /// <summary>
        /// Adds a mask Mat after the three numeric arguments; mask joins image and corners in the
        /// finally block because it too is passed only as a handle.
        /// </summary>
        [Register("goodFeaturesToTrack", "(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;)V", "")]
        public static unsafe void GoodFeaturesToTrack(Mat image, MatOfPoint corners, int maxCorners, double qualityLevel, double minDistance, Mat mask)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[6];
                __args[0] = new JniArgumentValue(image == null ? IntPtr.Zero : ((Mat)image).Handle);
                __args[1] = new JniArgumentValue(corners == null ? IntPtr.Zero : ((MatOfPoint)corners).Handle);
                __args[2] = new JniArgumentValue(maxCorners);
                __args[3] = new JniArgumentValue(qualityLevel);
                __args[4] = new JniArgumentValue(minDistance);
                // A null mask is passed as a Java null, the same way as any other null wrapper in
                // this class.
                __args[5] = new JniArgumentValue(mask == null ? IntPtr.Zero : ((Mat)mask).Handle);
                _members.StaticMethods.InvokeVoidMethod("goodFeaturesToTrack.(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;)V", __args);
            }
            finally
            {
                GC.KeepAlive(image);
                GC.KeepAlive(corners);
                GC.KeepAlive(mask);
            }
        }

        /// <summary>
        /// Adds blockSize as a final int after mask, giving the signature
        /// "IDDLorg/opencv/core/Mat;I"; the keep-alive set is the same as in the six-argument
        /// overload.
        /// </summary>
        [Register("goodFeaturesToTrack", "(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;I)V", "")]
        public static unsafe void GoodFeaturesToTrack(Mat image, MatOfPoint corners, int maxCorners, double qualityLevel, double minDistance, Mat mask, int blockSize)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[7];
                __args[0] = new JniArgumentValue(image == null ? IntPtr.Zero : ((Mat)image).Handle);
                __args[1] = new JniArgumentValue(corners == null ? IntPtr.Zero : ((MatOfPoint)corners).Handle);
                __args[2] = new JniArgumentValue(maxCorners);
                __args[3] = new JniArgumentValue(qualityLevel);
                __args[4] = new JniArgumentValue(minDistance);
                __args[5] = new JniArgumentValue(mask == null ? IntPtr.Zero : ((Mat)mask).Handle);
                // blockSize is an int, so it needs no handle conversion and is not kept alive in
                // the finally block.
                __args[6] = new JniArgumentValue(blockSize);
                _members.StaticMethods.InvokeVoidMethod("goodFeaturesToTrack.(Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfPoint;IDDLorg/opencv/core/Mat;I)V", __args);
            }
            finally
            {
                GC.KeepAlive(image);
                GC.KeepAlive(corners);
                GC.KeepAlive(mask);
            }
        }
    }
}
