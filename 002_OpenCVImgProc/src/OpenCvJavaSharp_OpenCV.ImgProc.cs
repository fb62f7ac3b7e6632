/*
 * Forwards calls to static Java methods named polylines, preCornerDetect, putText, pyrDown,
 * pyrMeanShiftFiltering, pyrUp and rectangle through JNI, one C# overload per Java overload. Each
 * method follows the same path: it fills a stack buffer of JniArgumentValue slots in the order the
 * JNI descriptor lists the parameters, then calls the static method through the shared _members
 * accessor. Wrapped Java objects are passed by their Handle, with null becoming IntPtr.Zero; a
 * list or string is first turned into a temporary JNI local reference. A finally block deletes any
 * such local reference and calls GC.KeepAlive on the wrapped arguments, so no Java peer is
 * released while the call still uses its handle. Overloads of one name differ only in how many
 * trailing parameters they forward, so the descriptor string, the buffer size and the slot order
 * must always agree.
 */
using System;
using System.Collections.Generic;

using Android.Runtime;

using Java.Interop;

namespace OpenCV.ImgProc
{
    partial class Imgproc
    {

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='polylines' and count(parameter)=7 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='java.util.List<org.opencv.core.MatOfPoint>'] and parameter[3][@type='boolean'] and parameter[4][@type='org.opencv.core.Scalar'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("polylines", "(Lorg/opencv/core/Mat;Ljava/util/List;ZLorg/opencv/core/Scalar;III)V", "")]
        public unsafe static void Polylines(global::OpenCV.Core.Mat img, global::System.Collections.Generic.IList<global::OpenCV.Core.MatOfPoint> pts, bool isClosed, global::OpenCV.Core.Scalar color, int thickness, int lineType, int shift)
        {
            // Turns pts into a JNI local reference to a Java list before the try, so if this step
            // throws there is nothing yet to release. The finally block deletes it exactly once;
            // local references are a limited per-thread resource, and deleting one twice is not
            // allowed by JNI.
            IntPtr native_pts = global::Android.Runtime.JavaList<global::OpenCV.Core.MatOfPoint>.ToLocalJniHandle(pts);
            try
            {
                // Seven slots, one per entry in the descriptor: Mat, List, Z, Scalar, I, I, I.
                // stackalloc keeps the buffer on this call's stack, so the pointer must not
                // outlive the method.
                JniArgumentValue* __args = stackalloc JniArgumentValue[7];
                // A wrapped Java object is passed by its Handle. A null argument becomes
                // IntPtr.Zero, which reaches the Java method as null instead of failing here.
                __args[0] = new JniArgumentValue((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
                // Passes the list reference made above rather than pts itself, because JNI can
                // only carry Java references.
                __args[1] = new JniArgumentValue(native_pts);
                // isClosed fills the Z entry through JniArgumentValue's bool constructor.
                __args[2] = new JniArgumentValue(isClosed);
                __args[3] = new JniArgumentValue((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
                __args[4] = new JniArgumentValue(thickness);
                __args[5] = new JniArgumentValue(lineType);
                __args[6] = new JniArgumentValue(shift);
                // The string is the Java method name, a dot, then its JNI descriptor, and the
                // descriptor chooses the overload. Here "(…ZLorg/opencv/core/Scalar;III)V" reads
                // as Mat, List, boolean, Scalar and three ints, with V for a void result.
                _members.StaticMethods.InvokeVoidMethod("polylines.(Lorg/opencv/core/Mat;Ljava/util/List;ZLorg/opencv/core/Scalar;III)V", __args);
            }
            finally
            {
                // Runs whether or not the Java call throws, so the list's local reference is never
                // left behind.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_pts);
                // GC.KeepAlive keeps img, pts and color reachable up to this point. Without it,
                // the collector could finalize a wrapper and release its Java object while the JNI
                // call still holds the handle read from it.
                System.GC.KeepAlive(img);
                System.GC.KeepAlive(pts);
                System.GC.KeepAlive(color);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='preCornerDetect' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("preCornerDetect", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "")]
        public unsafe static void PreCornerDetect(global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, int ksize)
        {
            // Nothing local needs releasing here. The try exists so the KeepAlive calls in finally
            // sit after the Java call even when that call throws.
            try
            {
                // Three slots matching "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V": two Mat
                // handles, then an int.
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
                // Only dst's handle is passed, so any change the Java method makes to dst lands in
                // the Java object this wrapper refers to.
                __args[1] = new JniArgumentValue((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
                // ksize goes in as a plain int with no check here; any range rule is left to the
                // Java method.
                __args[2] = new JniArgumentValue(ksize);
                // The three-entry descriptor selects this overload over the four-entry one below,
                // although both use the Java name preCornerDetect.
                _members.StaticMethods.InvokeVoidMethod("preCornerDetect.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", __args);
            }
            finally
            {
                // Only src and dst are wrapped objects; ksize is a value copied into the buffer
                // and needs no keep-alive.
                System.GC.KeepAlive(src);
                System.GC.KeepAlive(dst);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='preCornerDetect' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("preCornerDetect", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", "")]
        public unsafe static void PreCornerDetect(global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, int ksize, int borderType)
        {
            try
            {
                // Four slots: the three of the shorter overload plus borderType, matching the "II"
                // that ends the descriptor.
                JniArgumentValue* __args = stackalloc JniArgumentValue[4];
                __args[0] = new JniArgumentValue((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
                __args[1] = new JniArgumentValue((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
                __args[2] = new JniArgumentValue(ksize);
                // borderType is forwarded unchanged in the last slot, after ksize, in descriptor
                // order.
                __args[3] = new JniArgumentValue(borderType);
                // This descriptor differs from the three-parameter one only by the extra I, which
                // is what keeps the two overloads apart on the Java side.
                _members.StaticMethods.InvokeVoidMethod("preCornerDetect.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;II)V", __args);
            }
            finally
            {
                // As in the shorter overload, only the two Mat wrappers need keeping alive; the
                // two ints were copied into the buffer.
                System.GC.KeepAlive(src);
                System.GC.KeepAlive(dst);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='putText' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='org.opencv.core.Point'] and parameter[4][@type='int'] and parameter[5][@type='double'] and parameter[6][@type='org.opencv.core.Scalar']]"
        [global::Android.Runtime.RegisterAttribute("putText", "(Lorg/opencv/core/Mat;Ljava/lang/String;Lorg/opencv/core/Point;IDLorg/opencv/core/Scalar;)V", "")]
        public unsafe static void PutText(global::OpenCV.Core.Mat img, string? text, global::OpenCV.Core.Point org, int fontFace, double fontScale, global::OpenCV.Core.Scalar color)
        {
            // Builds a Java String local reference from text before the try. The managed string
            // itself is never passed, which is why text does not appear in the KeepAlive list
            // below while the wrapped objects do.
            var native_text = global::Android.Runtime.JNIEnv.NewString(text);
            try
            {
                // Six slots in the order Mat, String, Point, int, double, Scalar, matching
                // "(Lorg/opencv/core/Mat;Ljava/lang/String;Lorg/opencv/core/Point;IDLorg/opencv/core/Scalar;)V".
                JniArgumentValue* __args = stackalloc JniArgumentValue[6];
                __args[0] = new JniArgumentValue((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
                // Slot 1 receives the Java string reference made above, not the managed string.
                __args[1] = new JniArgumentValue(native_text);
                // org is a wrapped object like img, so it is passed by handle, and null becomes
                // IntPtr.Zero.
                __args[2] = new JniArgumentValue((org == null) ? IntPtr.Zero : ((global::Java.Lang.Object)org).Handle);
                __args[3] = new JniArgumentValue(fontFace);
                // fontScale fills the D entry. JniArgumentValue has a separate constructor for
                // each primitive, so the C# type picked here must match the descriptor letter.
                __args[4] = new JniArgumentValue(fontScale);
                __args[5] = new JniArgumentValue((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
                // The descriptor ends ")V" straight after the Scalar, so this overload forwards no
                // thickness and leaves that choice to the Java method.
                _members.StaticMethods.InvokeVoidMethod("putText.(Lorg/opencv/core/Mat;Ljava/lang/String;Lorg/opencv/core/Point;IDLorg/opencv/core/Scalar;)V", __args);
            }
            finally
            {
                // Frees the Java string in every case, including when the Java call throws.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_text);
                // img, org and color are the three wrapped arguments, and each stays reachable
                // until the call has returned.
                System.GC.KeepAlive(img);
                System.GC.KeepAlive(org);
                System.GC.KeepAlive(color);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='putText' and count(parameter)=7 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='org.opencv.core.Point'] and parameter[4][@type='int'] and parameter[5][@type='double'] and parameter[6][@type='org.opencv.core.Scalar'] and parameter[7][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("putText", "(Lorg/opencv/core/Mat;Ljava/lang/String;Lorg/opencv/core/Point;IDLorg/opencv/core/Scalar;I)V", "")]
        public unsafe static void PutText(global::OpenCV.Core.Mat img, string? text, global::OpenCV.Core.Point org, int fontFace, double fontScale, global::OpenCV.Core.Scalar color, int thickness)
        {
            // Same conversion of text as the six-parameter overload. Each overload makes and frees
            // its own string reference; none is shared between calls.
            var native_text = global::Android.Runtime.JNIEnv.NewString(text);
            try
            {
                // Seven slots: the six of the shorter overload plus thickness.
                JniArgumentValue* __args = stackalloc JniArgumentValue[7];
                __args[0] = new JniArgumentValue((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
                __args[1] = new JniArgumentValue(native_text);
                __args[2] = new JniArgumentValue((org == null) ? IntPtr.Zero : ((global::Java.Lang.Object)org).Handle);
                __args[3] = new JniArgumentValue(fontFace);
                __args[4] = new JniArgumentValue(fontScale);
                __args[5] = new JniArgumentValue((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
                __args[6] = new JniArgumentValue(thickness);
                // The descriptor ends "Scalar;I)V", with one trailing int, which separates this
                // overload from the other putText overloads.
                _members.StaticMethods.InvokeVoidMethod("putText.(Lorg/opencv/core/Mat;Ljava/lang/String;Lorg/opencv/core/Point;IDLorg/opencv/core/Scalar;I)V", __args);
            }
            finally
            {
                // The string reference is deleted here, not after the invoke line, so an exception
                // thrown from Java cannot skip the release.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_text);
                // Keeps the image, point and color wrappers alive past the call; the string needs
                // no keep-alive because it was turned into its own Java object.
                System.GC.KeepAlive(img);
                System.GC.KeepAlive(org);
                System.GC.KeepAlive(color);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='putText' and count(parameter)=8 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='org.opencv.core.Point'] and parameter[4][@type='int'] and parameter[5][@type='double'] and parameter[6][@type='org.opencv.core.Scalar'] and parameter[7][@type='int'] and parameter[8][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("putText", "(Lorg/opencv/core/Mat;Ljava/lang/String;Lorg/opencv/core/Point;IDLorg/opencv/core/Scalar;II)V", "")]
        public unsafe static void PutText(global::OpenCV.Core.Mat img, string? text, global::OpenCV.Core.Point org, int fontFace, double fontScale, global::OpenCV.Core.Scalar color, int thickness, int lineType)
        {
            // Makes a new Java string for this call only; it is freed in the finally block below.
            var native_text = global::Android.Runtime.JNIEnv.NewString(text);
            try
            {
                // Eight slots. Counting the descriptor gives Mat, String, Point, I, D, Scalar, I,
                // I, that is eight entries, which sets the buffer size.
                JniArgumentValue* __args = stackalloc JniArgumentValue[8];
                __args[0] = new JniArgumentValue((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
                __args[1] = new JniArgumentValue(native_text);
                __args[2] = new JniArgumentValue((org == null) ? IntPtr.Zero : ((global::Java.Lang.Object)org).Handle);
                __args[3] = new JniArgumentValue(fontFace);
                __args[4] = new JniArgumentValue(fontScale);
                __args[5] = new JniArgumentValue((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
                __args[6] = new JniArgumentValue(thickness);
                __args[7] = new JniArgumentValue(lineType);
                // The descriptor "…Scalar;II)V" picks the eight-parameter putText on the Java
                // side.
                _members.StaticMethods.InvokeVoidMethod("putText.(Lorg/opencv/core/Mat;Ljava/lang/String;Lorg/opencv/core/Point;IDLorg/opencv/core/Scalar;II)V", __args);
            }
            finally
            {
                // Released even if Java throws, so repeated calls do not build up local
                // references.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_text);
                // The three wrapped objects stay reachable here for the same reason as in the
                // shorter overloads.
                System.GC.KeepAlive(img);
                System.GC.KeepAlive(org);
                System.GC.KeepAlive(color);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='putText' and count(parameter)=9 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='org.opencv.core.Point'] and parameter[4][@type='int'] and parameter[5][@type='double'] and parameter[6][@type='org.opencv.core.Scalar'] and parameter[7][@type='int'] and parameter[8][@type='int'] and parameter[9][@type='boolean']]"
        [global::Android.Runtime.RegisterAttribute("putText", "(Lorg/opencv/core/Mat;Ljava/lang/String;Lorg/opencv/core/Point;IDLorg/opencv/core/Scalar;IIZ)V", "")]
        public unsafe static void PutText(global::OpenCV.Core.Mat img, string? text, global::OpenCV.Core.Point org, int fontFace, double fontScale, global::OpenCV.Core.Scalar color, int thickness, int lineType, bool bottomLeftOrigin)
        {
            // Same per-call string conversion, made before the try so a failure here leaves
            // nothing to delete.
            var native_text = global::Android.Runtime.JNIEnv.NewString(text);
            try
            {
                // Nine slots; bottomLeftOrigin is the only boolean and takes the final Z.
                JniArgumentValue* __args = stackalloc JniArgumentValue[9];
                __args[0] = new JniArgumentValue((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
                __args[1] = new JniArgumentValue(native_text);
                __args[2] = new JniArgumentValue((org == null) ? IntPtr.Zero : ((global::Java.Lang.Object)org).Handle);
                __args[3] = new JniArgumentValue(fontFace);
                __args[4] = new JniArgumentValue(fontScale);
                __args[5] = new JniArgumentValue((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
                // thickness and lineType keep the same slots, 6 and 7, as in the eight-parameter
                // overload; only slot 8 is new.
                __args[6] = new JniArgumentValue(thickness);
                __args[7] = new JniArgumentValue(lineType);
                // The bool goes through JniArgumentValue's bool constructor, matching the Z that
                // ends the parameter list.
                __args[8] = new JniArgumentValue(bottomLeftOrigin);
                // The descriptor "…IIZ)V" is the longest putText form here: two ints, then a
                // boolean.
                _members.StaticMethods.InvokeVoidMethod("putText.(Lorg/opencv/core/Mat;Ljava/lang/String;Lorg/opencv/core/Point;IDLorg/opencv/core/Scalar;IIZ)V", __args);
            }
            finally
            {
                // Deletes the one local reference this method created.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_text);
                // No keep-alive is needed for the primitive arguments, which were copied into the
                // buffer.
                System.GC.KeepAlive(img);
                System.GC.KeepAlive(org);
                System.GC.KeepAlive(color);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='pyrDown' and count(parameter)=2 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat']]"
        [global::Android.Runtime.RegisterAttribute("pyrDown", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", "")]
        public unsafe static void PyrDown(global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst)
        {
            try
            {
                // Two slots only, for descriptor "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V";
                // no size or border value is passed.
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
                // dst is passed by handle, so the Java method works on the same Java object this
                // wrapper refers to.
                __args[1] = new JniArgumentValue((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
                // With no size argument, any output size is decided by the Java method, not by
                // this code.
                _members.StaticMethods.InvokeVoidMethod("pyrDown.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", __args);
            }
            finally
            {
                // The try/finally here exists only to place these keep-alives after the call.
                System.GC.KeepAlive(src);
                System.GC.KeepAlive(dst);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='pyrDown' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Size']]"
        [global::Android.Runtime.RegisterAttribute("pyrDown", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V", "")]
        public unsafe static void PyrDown(global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, global::OpenCV.Core.Size dstsize)
        {
            try
            {
                // Three slots: two Mats and a Size, which is itself a wrapped Java object.
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
                __args[1] = new JniArgumentValue((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
                // dstsize is passed by handle, and null becomes IntPtr.Zero. No size is computed
                // or checked on the C# side.
                __args[2] = new JniArgumentValue((dstsize == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dstsize).Handle);
                // The descriptor "…Lorg/opencv/core/Size;)V" separates this overload from the two-
                // and four-parameter pyrDown.
                _members.StaticMethods.InvokeVoidMethod("pyrDown.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V", __args);
            }
            finally
            {
                System.GC.KeepAlive(src);
                System.GC.KeepAlive(dst);
                // dstsize is kept alive as well, because its handle sits in slot 2 throughout the
                // call.
                System.GC.KeepAlive(dstsize);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='pyrDown' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Size'] and parameter[4][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("pyrDown", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;I)V", "")]
        public unsafe static void PyrDown(global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, global::OpenCV.Core.Size dstsize, int borderType)
        {
            try
            {
                // Four slots: the three of the Size overload plus borderType as the final I.
                JniArgumentValue* __args = stackalloc JniArgumentValue[4];
                __args[0] = new JniArgumentValue((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
                __args[1] = new JniArgumentValue((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
                __args[2] = new JniArgumentValue((dstsize == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dstsize).Handle);
                // borderType is forwarded as a plain int with no range check here.
                __args[3] = new JniArgumentValue(borderType);
                // The descriptor "…Size;I)V" selects the four-parameter pyrDown.
                _members.StaticMethods.InvokeVoidMethod("pyrDown.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;I)V", __args);
            }
            finally
            {
                // All three wrapped arguments, including dstsize, stay reachable until the call
                // ends.
                System.GC.KeepAlive(src);
                System.GC.KeepAlive(dst);
                System.GC.KeepAlive(dstsize);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='pyrMeanShiftFiltering' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='double'] and parameter[4][@type='double']]"
        [global::Android.Runtime.RegisterAttribute("pyrMeanShiftFiltering", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DD)V", "")]
        public unsafe static void PyrMeanShiftFiltering(global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, double sp, double sr)
        {
            try
            {
                // Four slots: two Mat handles, then two doubles, matching the "DD" in the
                // descriptor.
                JniArgumentValue* __args = stackalloc JniArgumentValue[4];
                __args[0] = new JniArgumentValue((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
                __args[1] = new JniArgumentValue((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
                // sp and sr fill slots 2 and 3 in that order. Both are double, so an argument swap
                // at the call site is not caught by the compiler.
                __args[2] = new JniArgumentValue(sp);
                __args[3] = new JniArgumentValue(sr);
                // The descriptor "(…Mat;DD)V" forwards no level count or stopping criteria; those
                // are left to the Java overload.
                _members.StaticMethods.InvokeVoidMethod("pyrMeanShiftFiltering.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DD)V", __args);
            }
            finally
            {
                // Only the two Mat wrappers are kept alive; sp and sr were copied.
                System.GC.KeepAlive(src);
                System.GC.KeepAlive(dst);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='pyrMeanShiftFiltering' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='double'] and parameter[4][@type='double'] and parameter[5][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("pyrMeanShiftFiltering", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)V", "")]
        public unsafe static void PyrMeanShiftFiltering(global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, double sp, double sr, int maxLevel)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[5];
                __args[0] = new JniArgumentValue((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
                __args[1] = new JniArgumentValue((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
                __args[2] = new JniArgumentValue(sp);
                __args[3] = new JniArgumentValue(sr);
                // maxLevel is passed as is; this code does not validate it.
                __args[4] = new JniArgumentValue(maxLevel);
                // The descriptor "…DDI)V" selects the five-parameter pyrMeanShiftFiltering.
                _members.StaticMethods.InvokeVoidMethod("pyrMeanShiftFiltering.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)V", __args);
            }
            finally
            {
                System.GC.KeepAlive(src);
                System.GC.KeepAlive(dst);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='pyrMeanShiftFiltering' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='double'] and parameter[4][@type='double'] and parameter[5][@type='int'] and parameter[6][@type='org.opencv.core.TermCriteria']]"
        [global::Android.Runtime.RegisterAttribute("pyrMeanShiftFiltering", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDILorg/opencv/core/TermCriteria;)V", "")]
        public unsafe static void PyrMeanShiftFiltering(global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, double sp, double sr, int maxLevel, global::OpenCV.Core.TermCriteria termcrit)
        {
            try
            {
                // Six slots; the last is a TermCriteria handle, matching the object entry after
                // "DDI".
                JniArgumentValue* __args = stackalloc JniArgumentValue[6];
                __args[0] = new JniArgumentValue((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
                __args[1] = new JniArgumentValue((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
                __args[2] = new JniArgumentValue(sp);
                __args[3] = new JniArgumentValue(sr);
                __args[4] = new JniArgumentValue(maxLevel);
                // termcrit is a wrapped object, so it is passed by handle and null becomes
                // IntPtr.Zero.
                __args[5] = new JniArgumentValue((termcrit == null) ? IntPtr.Zero : ((global::Java.Lang.Object)termcrit).Handle);
                // The descriptor "…DDILorg/opencv/core/TermCriteria;)V" is the only
                // pyrMeanShiftFiltering form that carries termination criteria.
                _members.StaticMethods.InvokeVoidMethod("pyrMeanShiftFiltering.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDILorg/opencv/core/TermCriteria;)V", __args);
            }
            finally
            {
                System.GC.KeepAlive(src);
                System.GC.KeepAlive(dst);
                // termcrit is kept alive along with the Mats because its handle is in use during
                // the call.
                System.GC.KeepAlive(termcrit);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='pyrUp' and count(parameter)=2 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat']]"
        [global::Android.Runtime.RegisterAttribute("pyrUp", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", "")]
        public unsafe static void PyrUp(global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst)
        {
            try
            {
                // Same two-slot layout as the two-parameter pyrDown; only the Java method name in
                // the invoke string differs.
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
                __args[1] = new JniArgumentValue((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
                // The descriptor is identical to pyrDown's two-parameter one, so the name before
                // the dot is all that separates the two calls.
                _members.StaticMethods.InvokeVoidMethod("pyrUp.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", __args);
            }
            finally
            {
                // Keeps both Mat wrappers reachable until the call has returned.
                System.GC.KeepAlive(src);
                System.GC.KeepAlive(dst);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='pyrUp' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Size']]"
        [global::Android.Runtime.RegisterAttribute("pyrUp", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V", "")]
        public unsafe static void PyrUp(global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, global::OpenCV.Core.Size dstsize)
        {
            try
            {
                // Three slots, with a Size handle last, as in the matching pyrDown overload.
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
                __args[1] = new JniArgumentValue((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
                // dstsize is forwarded by handle with no size check on this side.
                __args[2] = new JniArgumentValue((dstsize == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dstsize).Handle);
                // The descriptor "…Size;)V" selects the three-parameter pyrUp.
                _members.StaticMethods.InvokeVoidMethod("pyrUp.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V", __args);
            }
            finally
            {
                System.GC.KeepAlive(src);
                System.GC.KeepAlive(dst);
                // dstsize's wrapper must outlive the call because slot 2 holds its handle.
                System.GC.KeepAlive(dstsize);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='pyrUp' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Mat'] and parameter[3][@type='org.opencv.core.Size'] and parameter[4][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("pyrUp", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;I)V", "")]
        public unsafe static void PyrUp(global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, global::OpenCV.Core.Size dstsize, int borderType)
        {
            try
            {
                // Four slots: Mat, Mat, Size and the int borderType.
                JniArgumentValue* __args = stackalloc JniArgumentValue[4];
                __args[0] = new JniArgumentValue((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
                __args[1] = new JniArgumentValue((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
                __args[2] = new JniArgumentValue((dstsize == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dstsize).Handle);
                __args[3] = new JniArgumentValue(borderType);
                // The descriptor "…Size;I)V" selects the four-parameter pyrUp.
                _members.StaticMethods.InvokeVoidMethod("pyrUp.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;I)V", __args);
            }
            finally
            {
                // Three wrapped arguments are kept alive here; borderType needs no keep-alive.
                System.GC.KeepAlive(src);
                System.GC.KeepAlive(dst);
                System.GC.KeepAlive(dstsize);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='rectangle' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Point'] and parameter[3][@type='org.opencv.core.Point'] and parameter[4][@type='org.opencv.core.Scalar']]"
        [global::Android.Runtime.RegisterAttribute("rectangle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;)V", "")]
        public unsafe static void Rectangle(global::OpenCV.Core.Mat img, global::OpenCV.Core.Point pt1, global::OpenCV.Core.Point pt2, global::OpenCV.Core.Scalar color)
        {
            try
            {
                // Four slots. pt1 and pt2 are both Point handles, so the slot order alone tells
                // the Java method which point comes first.
                JniArgumentValue* __args = stackalloc JniArgumentValue[4];
                __args[0] = new JniArgumentValue((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
                // pt1 goes in slot 1; a null point becomes IntPtr.Zero and reaches Java as null.
                __args[1] = new JniArgumentValue((pt1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)pt1).Handle);
                __args[2] = new JniArgumentValue((pt2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)pt2).Handle);
                __args[3] = new JniArgumentValue((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
                // The descriptor lists two Point entries before the Scalar, which marks this as
                // the point-pair form of rectangle.
                _members.StaticMethods.InvokeVoidMethod("rectangle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;)V", __args);
            }
            finally
            {
                // All four arguments are wrapped objects, so each needs a keep-alive.
                System.GC.KeepAlive(img);
                System.GC.KeepAlive(pt1);
                System.GC.KeepAlive(pt2);
                System.GC.KeepAlive(color);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='rectangle' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Point'] and parameter[3][@type='org.opencv.core.Point'] and parameter[4][@type='org.opencv.core.Scalar'] and parameter[5][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("rectangle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;I)V", "")]
        public unsafe static void Rectangle(global::OpenCV.Core.Mat img, global::OpenCV.Core.Point pt1, global::OpenCV.Core.Point pt2, global::OpenCV.Core.Scalar color, int thickness)
        {
            try
            {
                // Five slots: the four of the shorter form plus thickness.
                JniArgumentValue* __args = stackalloc JniArgumentValue[5];
                __args[0] = new JniArgumentValue((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
                __args[1] = new JniArgumentValue((pt1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)pt1).Handle);
                __args[2] = new JniArgumentValue((pt2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)pt2).Handle);
                __args[3] = new JniArgumentValue((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
                __args[4] = new JniArgumentValue(thickness);
                // The descriptor "…Scalar;I)V" selects the five-parameter point-pair rectangle.
                _members.StaticMethods.InvokeVoidMethod("rectangle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;I)V", __args);
            }
            finally
            {
                // The int argument is copied, so only the four wrappers are kept alive.
                System.GC.KeepAlive(img);
                System.GC.KeepAlive(pt1);
                System.GC.KeepAlive(pt2);
                System.GC.KeepAlive(color);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='rectangle' and count(parameter)=6 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Point'] and parameter[3][@type='org.opencv.core.Point'] and parameter[4][@type='org.opencv.core.Scalar'] and parameter[5][@type='int'] and parameter[6][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("rectangle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;II)V", "")]
        public unsafe static void Rectangle(global::OpenCV.Core.Mat img, global::OpenCV.Core.Point pt1, global::OpenCV.Core.Point pt2, global::OpenCV.Core.Scalar color, int thickness, int lineType)
        {
            try
            {
                // Six slots; thickness and lineType follow the color handle.
                JniArgumentValue* __args = stackalloc JniArgumentValue[6];
                __args[0] = new JniArgumentValue((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
                __args[1] = new JniArgumentValue((pt1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)pt1).Handle);
                __args[2] = new JniArgumentValue((pt2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)pt2).Handle);
                __args[3] = new JniArgumentValue((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
                __args[4] = new JniArgumentValue(thickness);
                // lineType takes slot 5, after thickness, in descriptor order.
                __args[5] = new JniArgumentValue(lineType);
                // The descriptor "…Scalar;II)V" selects the six-parameter point-pair rectangle.
                _members.StaticMethods.InvokeVoidMethod("rectangle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;II)V", __args);
            }
            finally
            {
                // The same four wrappers are kept alive as in the shorter point-pair overloads.
                System.GC.KeepAlive(img);
                System.GC.KeepAlive(pt1);
                System.GC.KeepAlive(pt2);
                System.GC.KeepAlive(color);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='rectangle' and count(parameter)=7 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Point'] and parameter[3][@type='org.opencv.core.Point'] and parameter[4][@type='org.opencv.core.Scalar'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("rectangle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;III)V", "")]
        public unsafe static void Rectangle(global::OpenCV.Core.Mat img, global::OpenCV.Core.Point pt1, global::OpenCV.Core.Point pt2, global::OpenCV.Core.Scalar color, int thickness, int lineType, int shift)
        {
            try
            {
                // Seven slots, the longest rectangle form: three ints after the color.
                JniArgumentValue* __args = stackalloc JniArgumentValue[7];
                __args[0] = new JniArgumentValue((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
                __args[1] = new JniArgumentValue((pt1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)pt1).Handle);
                __args[2] = new JniArgumentValue((pt2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)pt2).Handle);
                __args[3] = new JniArgumentValue((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
                __args[4] = new JniArgumentValue(thickness);
                __args[5] = new JniArgumentValue(lineType);
                // shift takes the last slot. All three ints are positional, so their order must
                // follow the descriptor.
                __args[6] = new JniArgumentValue(shift);
                // The descriptor "…Scalar;III)V" selects the seven-parameter point-pair rectangle.
                _members.StaticMethods.InvokeVoidMethod("rectangle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;III)V", __args);
            }
            finally
            {
                // Keeps img, both points and color reachable through the call.
                System.GC.KeepAlive(img);
                System.GC.KeepAlive(pt1);
                System.GC.KeepAlive(pt2);
                System.GC.KeepAlive(color);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='rectangle' and count(parameter)=3 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Rect'] and parameter[3][@type='org.opencv.core.Scalar']]"
        [global::Android.Runtime.RegisterAttribute("rectangle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Rect;Lorg/opencv/core/Scalar;)V", "")]
        public unsafe static void Rectangle(global::OpenCV.Core.Mat img, global::OpenCV.Core.Rect rec, global::OpenCV.Core.Scalar color)
        {
            try
            {
                // Three slots. A single Rect handle replaces the two Points, and the descriptor
                // "(Mat;Rect;Scalar;)V" keeps this apart from the point-pair form even though both
                // are named rectangle.
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
                // rec is a wrapped object passed by handle, and null becomes IntPtr.Zero.
                __args[1] = new JniArgumentValue((rec == null) ? IntPtr.Zero : ((global::Java.Lang.Object)rec).Handle);
                __args[2] = new JniArgumentValue((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
                // No int follows the Scalar, so this overload forwards no thickness.
                _members.StaticMethods.InvokeVoidMethod("rectangle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Rect;Lorg/opencv/core/Scalar;)V", __args);
            }
            finally
            {
                System.GC.KeepAlive(img);
                // rec is kept alive with img and color because its handle is in slot 1 during the
                // call.
                System.GC.KeepAlive(rec);
                System.GC.KeepAlive(color);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='rectangle' and count(parameter)=4 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Rect'] and parameter[3][@type='org.opencv.core.Scalar'] and parameter[4][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("rectangle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Rect;Lorg/opencv/core/Scalar;I)V", "")]
        public unsafe static void Rectangle(global::OpenCV.Core.Mat img, global::OpenCV.Core.Rect rec, global::OpenCV.Core.Scalar color, int thickness)
        {
            try
            {
                // Four slots: Mat, Rect, Scalar and thickness.
                JniArgumentValue* __args = stackalloc JniArgumentValue[4];
                __args[0] = new JniArgumentValue((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
                __args[1] = new JniArgumentValue((rec == null) ? IntPtr.Zero : ((global::Java.Lang.Object)rec).Handle);
                __args[2] = new JniArgumentValue((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
                // thickness is forwarded without a check here.
                __args[3] = new JniArgumentValue(thickness);
                // The descriptor "…Rect;Lorg/opencv/core/Scalar;I)V" selects the four-parameter
                // Rect form.
                _members.StaticMethods.InvokeVoidMethod("rectangle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Rect;Lorg/opencv/core/Scalar;I)V", __args);
            }
            finally
            {
                // Three wrappers are kept alive; the int was copied into the buffer.
                System.GC.KeepAlive(img);
                System.GC.KeepAlive(rec);
                System.GC.KeepAlive(color);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.opencv.imgproc']/class[@name='Imgproc']/method[@name='rectangle' and count(parameter)=5 and parameter[1][@type='org.opencv.core.Mat'] and parameter[2][@type='org.opencv.core.Rect'] and parameter[3][@type='org.opencv.core.Scalar'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("rectangle", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Rect;Lorg/opencv/core/Scalar;II)V", "")]
        public unsafe static void Rectangle(global::OpenCV.Core.Mat img, global::OpenCV.Core.Rect rec, global::OpenCV.Core.Scalar color, int thickness, int lineType)
        {
            try
            {
                // Five slots: the Rect form plus thickness and lineType as two trailing ints.
                JniArgumentValue* __args = stackalloc JniArgumentValue[5];
                __args[0] = new JniArgumentValue((img == null) ? IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
                __args[1] = new JniArgumentValue((rec == null) ? IntPtr.Zero : ((global::Java.Lang.Object)rec).Handle);
                __args[2] = new JniArgumentValue((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
                __args[3] = new JniArgumentValue(thickness);
                // lineType takes slot 4, after thickness, matching the descriptor's "II".
                __args[4] = new JniArgumentValue(lineType);
                // The descriptor "…Rect;Lorg/opencv/core/Scalar;II)V" selects the five-parameter
                // Rect form.
                _members.StaticMethods.InvokeVoidMethod("rectangle.(Lorg/opencv/core/Mat;Lorg/opencv/core/Rect;Lorg/opencv/core/Scalar;II)V", __args);
            }
            finally
            {
                // These keep-alives end the last overload, holding img, rec and color until the
                // Java call has returned.
                System.GC.KeepAlive(img);
                System.GC.KeepAlive(rec);
                System.GC.KeepAlive(color);
            }
        }
    }
}
