namespace OpenCV.ImgProc;

public partial class Imgproc
{
    /// <summary>
    /// <para>Applies a GNU Octave/MATLAB equivalent colormap on a given image.</para>
    /// <para>param src The source image, grayscale or colored of type CV_8UC1 or CV_8UC3.</para>
    /// <para>param dst The result is the colormapped source image. Note: Mat::create is called on dst.</para>
    /// <para>param userColor The colormap to apply of type CV_8UC1 or CV_8UC3 and size 256</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d3/d50/group__imgproc__colormap.html#ga9a805d8262bcbe273f16be9ea2055a65"> org.opencv.imgproc.Imgproc.applyColorMap(Mat,Mat,Mat)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("applyColorMap", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V", "")]
    public static unsafe void ApplyColorMap(OpenCV.Core.Mat src, OpenCV.Core.Mat dst, OpenCV.Core.Mat userColor)
    {
        // The JNI name and signature must match the Java method exactly, including the order and
        // type of every parameter. The Java method is looked up by this key, so any mismatch only
        // fails at run time.
        const string __id = "applyColorMap.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;)V";
        try
        {
            // Exactly one slot per Java parameter. The slot count and the order in which they are
            // filled must follow the descriptor in __id.
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[3];
            // A null managed argument is passed to Java as a null reference (IntPtr.Zero) instead
            // of throwing here. Any null check therefore happens on the Java side.
            __args[0] = new Java.Interop.JniArgumentValue((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
            __args[2] = new Java.Interop.JniArgumentValue((userColor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)userColor).Handle);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            // Each managed peer is kept alive until the Java call returns. Without this, the
            // garbage collector could collect a peer after its Handle was read but before the call
            // finished, leaving Java with a stale reference. Because this sits in finally, it also
            // holds when the call throws.
            global::System.GC.KeepAlive((global::Java.Lang.Object)src);
            global::System.GC.KeepAlive((global::Java.Lang.Object)dst);
            global::System.GC.KeepAlive((global::Java.Lang.Object)userColor);
        }
    }

    /// <summary>
    /// <para>Approximates a polygonal curve(s) with the specified precision.</para>
    /// <para>param curve A vector of 2D points stored in MatOfPoint2f that needs to be approximated.</para>
    /// <para>param approxCurve Result of the approximation. The type should match the type of the input curve.</para>
    /// <para>param epsilon Parameter specifying the approximation accuracy. This is the maximum distance  between the original curve and its approximation.</para>
    /// <para>param closed If true, the approximated curve is closed (its first and last vertices are  connected). Otherwise, it's not closed.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d3/dc0/group__imgproc__shape.html#ga0012a5fdaea70b8a9970165d98722b4c"> org.opencv.imgproc.Imgproc.approxPolyDP(MatOfPoint2f,MatOfPoint2f,double,boolean)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("approxPolyDP", "(Lorg/opencv/core/MatOfPoint2f;Lorg/opencv/core/MatOfPoint2f;DZ)V", "")]
    public static unsafe void ApproxPolyDP(OpenCV.Core.MatOfPoint2f curve, OpenCV.Core.MatOfPoint2f approxCurve, double epsilon, bool closed)
    {
        // The descriptor ends in DZ, a Java double then boolean. The epsilon and closed slots must
        // stay in that order.
        const string __id = "approxPolyDP.(Lorg/opencv/core/MatOfPoint2f;Lorg/opencv/core/MatOfPoint2f;DZ)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[4];
            __args[0] = new Java.Interop.JniArgumentValue((curve == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)curve).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((approxCurve == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)approxCurve).Handle);
            // epsilon is passed as a Java double. Per the summary, it is the largest allowed
            // distance between the original curve and its approximation.
            __args[2] = new Java.Interop.JniArgumentValue(epsilon);
            // A C# bool is marshalled as a JNI boolean (Z). If it is true, the first and last
            // vertices of the result are joined.
            __args[3] = new Java.Interop.JniArgumentValue(closed);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)curve);
            global::System.GC.KeepAlive((global::Java.Lang.Object)approxCurve);
        }
    }

    /// <summary>
    /// <para>Calculates a contour perimeter or a curve length.</para>
    /// <para>param curve A vector of 2D points, stored in MatOfPoint2f.</para>
    /// <para>param closed Flag indicating whether the curve is closed or not.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d3/dc0/group__imgproc__shape.html#ga8d26483c636be6b35c3ec6335798a47c"> org.opencv.imgproc.Imgproc.arcLength(MatOfPoint2f,boolean)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("arcLength", "(Lorg/opencv/core/MatOfPoint2f;Z)D", "")]
    public static unsafe double ArcLength(OpenCV.Core.MatOfPoint2f curve, bool closed)
    {
        // The trailing D in the descriptor means the Java method returns a primitive double, so it
        // is read with InvokeDoubleMethod.
        const string __id = "arcLength.(Lorg/opencv/core/MatOfPoint2f;Z)D";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[2];
            __args[0] = new Java.Interop.JniArgumentValue((curve == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)curve).Handle);
            __args[1] = new Java.Interop.JniArgumentValue(closed);
            // The primitive result comes back directly. No handle is created, so nothing needs
            // releasing.
            var __rm = _members.StaticMethods.InvokeDoubleMethod(__id, __args);
            return __rm;
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)curve);
        }
    }
    
    /// <summary>
    /// <para>Draws an arrow segment pointing from the first point to the second one.</para>
    /// <para>param img Image.</para>
    /// <para>param pt1 The point the arrow starts from.</para>
    /// <para>param pt2 The point the arrow points to.</para>
    /// <para>param color Line color.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d6/d6e/group__imgproc__draw.html#ga0a165a3ca093fd488ac709fdf10c05b0"> org.opencv.imgproc.Imgproc.arrowedLine(Mat,Point,Point,Scalar)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("arrowedLine", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;)V", "")]
    public static unsafe void ArrowedLine(OpenCV.Core.Mat img, OpenCV.Core.Point pt1, OpenCV.Core.Point pt2, OpenCV.Core.Scalar color)
    {
        // arrowedLine has five overloads that differ only in their trailing primitive parameters.
        // Each one keeps its own descriptor so that the matching Java overload is bound.
        const string __id = "arrowedLine.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[4];
            __args[0] = new Java.Interop.JniArgumentValue((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((pt1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)pt1).Handle);
            __args[2] = new Java.Interop.JniArgumentValue((pt2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)pt2).Handle);
            __args[3] = new Java.Interop.JniArgumentValue((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)img);
            global::System.GC.KeepAlive((global::Java.Lang.Object)pt1);
            global::System.GC.KeepAlive((global::Java.Lang.Object)pt2);
            global::System.GC.KeepAlive((global::Java.Lang.Object)color);
        }
    }
    
    /// <summary>
    /// <para>Draws an arrow segment pointing from the first point to the second one.</para>
    /// <para>param img Image.</para>
    /// <para>param pt1 The point the arrow starts from.</para>
    /// <para>param pt2 The point the arrow points to.</para>
    /// <para>param color Line color.</para>
    /// <para>param thickness Line thickness.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d6/d6e/group__imgproc__draw.html#gae25e2bc60e02bb2d121bd228aef029af"> org.opencv.imgproc.Imgproc.arrowedLine(Mat,Point,Point,Scalar,int)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("arrowedLine", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;I)V", "")]
    public static unsafe void ArrowedLine(OpenCV.Core.Mat img, OpenCV.Core.Point pt1, OpenCV.Core.Point pt2, OpenCV.Core.Scalar color, int thickness)
    {
        const string __id = "arrowedLine.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;I)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[5];
            __args[0] = new Java.Interop.JniArgumentValue((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((pt1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)pt1).Handle);
            __args[2] = new Java.Interop.JniArgumentValue((pt2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)pt2).Handle);
            __args[3] = new Java.Interop.JniArgumentValue((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
            // thickness is copied by value into the argument slot, so it needs no KeepAlive.
            __args[4] = new Java.Interop.JniArgumentValue(thickness);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            // Only reference-typed arguments need KeepAlive. The int parameters are copied into
            // the slots.
            global::System.GC.KeepAlive((global::Java.Lang.Object)img);
            global::System.GC.KeepAlive((global::Java.Lang.Object)pt1);
            global::System.GC.KeepAlive((global::Java.Lang.Object)pt2);
            global::System.GC.KeepAlive((global::Java.Lang.Object)color);
        }
    }

    /// <summary>
    /// <para>Draws an arrow segment pointing from the first point to the second one.</para>
    /// <para>param img Image.</para>
    /// <para>param pt1 The point the arrow starts from.</para>
    /// <para>param pt2 The point the arrow points to.</para>
    /// <para>param color Line color.</para>
    /// <para>param thickness Line thickness.</para>
    /// <para>param line_type Type of the line. See #LineTypes</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d6/d6e/group__imgproc__draw.html#ga7c086f8cf0bf36f560b9c4fbc404497c"> org.opencv.imgproc.Imgproc.arrowedLine(Mat,Point,Point,Scalar,int,int)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("arrowedLine", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;II)V", "")]
    public static unsafe void ArrowedLine(OpenCV.Core.Mat img, OpenCV.Core.Point pt1, OpenCV.Core.Point pt2, OpenCV.Core.Scalar color, int thickness, int line_type)
    {
        // Descriptor II: thickness comes first, then line_type, both Java ints.
        const string __id = "arrowedLine.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;II)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[6];
            __args[0] = new Java.Interop.JniArgumentValue((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((pt1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)pt1).Handle);
            __args[2] = new Java.Interop.JniArgumentValue((pt2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)pt2).Handle);
            __args[3] = new Java.Interop.JniArgumentValue((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
            __args[4] = new Java.Interop.JniArgumentValue(thickness);
            __args[5] = new Java.Interop.JniArgumentValue(line_type);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)img);
            global::System.GC.KeepAlive((global::Java.Lang.Object)pt1);
            global::System.GC.KeepAlive((global::Java.Lang.Object)pt2);
            global::System.GC.KeepAlive((global::Java.Lang.Object)color);
        }
    }

    /// <summary>
    /// <para>Draws an arrow segment pointing from the first point to the second one.</para>
    /// <para>param img Image.</para>
    /// <para>param pt1 The point the arrow starts from.</para>
    /// <para>param pt2 The point the arrow points to.</para>
    /// <para>param color Line color.</para>
    /// <para>param thickness Line thickness.</para>
    /// <para>param line_type Type of the line. See #LineTypes</para>
    /// <para>param shift Number of fractional bits in the point coordinates.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d6/d6e/group__imgproc__draw.html#gaa15c3a8c9a6d7c16333332ec3ec18f0e"> org.opencv.imgproc.Imgproc.arrowedLine(Mat,Point,Point,Scalar,int,int,int)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("arrowedLine", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;III)V", "")]
    public static unsafe void ArrowedLine(OpenCV.Core.Mat img, OpenCV.Core.Point pt1, OpenCV.Core.Point pt2, OpenCV.Core.Scalar color, int thickness, int line_type, int shift)
    {
        // Descriptor III: thickness, line_type, then shift. Per the summary, shift is the number
        // of fractional bits in the point coordinates.
        const string __id = "arrowedLine.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;III)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[7];
            __args[0] = new Java.Interop.JniArgumentValue((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((pt1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)pt1).Handle);
            __args[2] = new Java.Interop.JniArgumentValue((pt2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)pt2).Handle);
            __args[3] = new Java.Interop.JniArgumentValue((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
            __args[4] = new Java.Interop.JniArgumentValue(thickness);
            __args[5] = new Java.Interop.JniArgumentValue(line_type);
            __args[6] = new Java.Interop.JniArgumentValue(shift);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)img);
            global::System.GC.KeepAlive((global::Java.Lang.Object)pt1);
            global::System.GC.KeepAlive((global::Java.Lang.Object)pt2);
            global::System.GC.KeepAlive((global::Java.Lang.Object)color);
        }
    }

    /// <summary>
    /// <para>Draws an arrow segment pointing from the first point to the second one.</para>
    /// <para>param img Image.</para>
    /// <para>param pt1 The point the arrow starts from.</para>
    /// <para>param pt2 The point the arrow points to.</para>
    /// <para>param color Line color.</para>
    /// <para>param thickness Line thickness.</para>
    /// <para>param line_type Type of the line. See #LineTypes</para>
    /// <para>param shift Number of fractional bits in the point coordinates.</para>
    /// <para>param tipLength The length of the arrow tip in relation to the arrow length</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d6/d6e/group__imgproc__draw.html#ga50c5213bbd6d2f909eb09e91ed3a9a97"> org.opencv.imgproc.Imgproc.arrowedLine(Mat,Point,Point,Scalar,int,int,int,double)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("arrowedLine", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;IIID)V", "")]
    public static unsafe void ArrowedLine(OpenCV.Core.Mat img, OpenCV.Core.Point pt1, OpenCV.Core.Point pt2, OpenCV.Core.Scalar color, int thickness, int line_type, int shift, double tipLength)
    {
        // Descriptor IIID: three ints followed by the double tipLength. Reordering the slots would
        // bind the wrong values to the wrong parameters.
        const string __id = "arrowedLine.(Lorg/opencv/core/Mat;Lorg/opencv/core/Point;Lorg/opencv/core/Point;Lorg/opencv/core/Scalar;IIID)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[8];
            __args[0] = new Java.Interop.JniArgumentValue((img == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)img).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((pt1 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)pt1).Handle);
            __args[2] = new Java.Interop.JniArgumentValue((pt2 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)pt2).Handle);
            __args[3] = new Java.Interop.JniArgumentValue((color == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)color).Handle);
            __args[4] = new Java.Interop.JniArgumentValue(thickness);
            __args[5] = new Java.Interop.JniArgumentValue(line_type);
            __args[6] = new Java.Interop.JniArgumentValue(shift);
            // tipLength is a double. Per the summary, it is the tip length in relation to the
            // arrow length.
            __args[7] = new Java.Interop.JniArgumentValue(tipLength);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)img);
            global::System.GC.KeepAlive((global::Java.Lang.Object)pt1);
            global::System.GC.KeepAlive((global::Java.Lang.Object)pt2);
            global::System.GC.KeepAlive((global::Java.Lang.Object)color);
        }
    }
    
    /// <summary>
    /// <para>Applies the bilateral filter to an image.</para>
    /// <para>param src Source 8-bit or floating-point, 1-channel or 3-channel image.</para>
    /// <para>param dst Destination image of the same size and type as src .</para>
    /// <para>param d Diameter of each pixel neighborhood that is used during filtering. If it is non-positive,  it is computed from sigmaSpace.</para>
    /// <para>param sigmaColor Filter sigma in the color space. A larger value of the parameter means that    farther colors within the pixel neighborhood (see sigmaSpace) will be mixed together, resulting    in larger areas of semi-equal color.</para>
    /// <para>param sigmaSpace Filter sigma in the coordinate space. A larger value of the parameter means that    farther pixels will influence each other as long as their colors are close enough (see sigmaColor    ). When d>0, it specifies the neighborhood size regardless of sigmaSpace. Otherwise, d is    proportional to sigmaSpace.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d4/d86/group__imgproc__filter.html#ga9d7064d478c95d60003cf839430737ed"> org.opencv.imgproc.Imgproc.bilateralFilter(Mat,Mat,int,double,double)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("bilateralFilter", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDD)V", "")]
    public static unsafe void BilateralFilter(OpenCV.Core.Mat src, OpenCV.Core.Mat dst, int d, double sigmaColor, double sigmaSpace)
    {
        // Descriptor IDD: d is an int, followed by the doubles sigmaColor and sigmaSpace.
        const string __id = "bilateralFilter.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDD)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[5];
            __args[0] = new Java.Interop.JniArgumentValue((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
            // Per the summary, a non-positive d makes the neighbourhood size come from sigmaSpace.
            __args[2] = new Java.Interop.JniArgumentValue(d);
            __args[3] = new Java.Interop.JniArgumentValue(sigmaColor);
            __args[4] = new Java.Interop.JniArgumentValue(sigmaSpace);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)src);
            global::System.GC.KeepAlive((global::Java.Lang.Object)dst);
        }
    }

    /// <summary>
    /// <para>Applies the bilateral filter to an image.</para>
    /// <para>param src Source 8-bit or floating-point, 1-channel or 3-channel image.</para>
    /// <para>param dst Destination image of the same size and type as src.</para>
    /// <para>param d Diameter of each pixel neighborhood that is used during filtering. If it is non-positive,  it is computed from sigmaSpace.</para>
    /// <para>param sigmaColor Filter sigma in the color space. A larger value of the parameter means that    farther colors within the pixel neighborhood (see sigmaSpace) will be mixed together, resulting    in larger areas of semi-equal color.</para>
    /// <para>param sigmaSpace Filter sigma in the coordinate space. A larger value of the parameter means that    farther pixels will influence each other as long as their colors are close enough (see sigmaColor    ). When d>0, it specifies the neighborhood size regardless of sigmaSpace. Otherwise, d is    proportional to sigmaSpace.</para>
    /// <para>param borderType border mode used to extrapolate pixels outside of the image, see #BorderTypes</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d4/d86/group__imgproc__filter.html#ga3a95b0ad32a07e00625bf245cdce10db"> org.opencv.imgproc.Imgproc.bilateralFilter(Mat,Mat,int,double,double,int)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("bilateralFilter", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDI)V", "")]
    public static unsafe void BilateralFilter(OpenCV.Core.Mat src, OpenCV.Core.Mat dst, int d, double sigmaColor, double sigmaSpace, int borderType)
    {
        // This overload adds a trailing int borderType, so its descriptor ends in IDDI.
        const string __id = "bilateralFilter.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDI)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[6];
            __args[0] = new Java.Interop.JniArgumentValue((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
            __args[2] = new Java.Interop.JniArgumentValue(d);
            __args[3] = new Java.Interop.JniArgumentValue(sigmaColor);
            __args[4] = new Java.Interop.JniArgumentValue(sigmaSpace);
            // borderType is the last slot, after both sigma values, matching the order of the
            // descriptor.
            __args[5] = new Java.Interop.JniArgumentValue(borderType);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            // src and dst must both stay alive until filtering completes, because the Java side
            // reads one and writes the other.
            global::System.GC.KeepAlive((global::Java.Lang.Object)src);
            global::System.GC.KeepAlive((global::Java.Lang.Object)dst);
        }
    }

    /// <summary>
    /// <para>Blurs an image using the normalized box filter.</para>
    /// <para>param src Source image.</para>
    /// <para>param dst Destination Image.</para>
    /// <para>param ksize Blurring kernel size.</para>
    /// </summary>
    [global::Android.Runtime.Register("blur", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V", "")]
    public static unsafe void Blur(OpenCV.Core.Mat src, OpenCV.Core.Mat dst, OpenCV.Core.Size ksize)
    {
        // ksize is a Java Size object, not a pair of ints, so it is passed as a handle and kept
        // alive.
        const string __id = "blur.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[3];
            __args[0] = new Java.Interop.JniArgumentValue((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
            // A null ksize is passed through to Java as null.
            __args[2] = new Java.Interop.JniArgumentValue((ksize == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)ksize).Handle);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)src);
            global::System.GC.KeepAlive((global::Java.Lang.Object)dst);
            global::System.GC.KeepAlive((global::Java.Lang.Object)ksize);
        }
    }

    /// <summary>
    /// <para>Blurs an image using the normalized box filter.</para>
    /// <para>param src Source image.&lt;</para>
    /// <para>param dst Destination Image.&lt;</para>
    /// <para>param ksize Blurring Kernel Size.</para>
    /// <para>param anchor Anchor point; default value Point.(-1,-1) means that the anchor is at the kernel    center.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d4/d86/group__imgproc__filter.html#gacf6c8f30503f70e0a911e1337577c349"> org.opencv.imgproc.Imgproc.blur(Mat,Mat,Size,Point)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("blur", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;Lorg/opencv/core/Point;)V", "")]
    public static unsafe void Blur(OpenCV.Core.Mat src, OpenCV.Core.Mat dst, OpenCV.Core.Size ksize, OpenCV.Core.Point anchor)
    {
        // anchor is a Java Point object. Per the summary, Point(-1,-1) puts the anchor at the
        // kernel centre.
        const string __id = "blur.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;Lorg/opencv/core/Point;)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[4];
            __args[0] = new Java.Interop.JniArgumentValue((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
            __args[2] = new Java.Interop.JniArgumentValue((ksize == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)ksize).Handle);
            __args[3] = new Java.Interop.JniArgumentValue((anchor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)anchor).Handle);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)src);
            global::System.GC.KeepAlive((global::Java.Lang.Object)dst);
            global::System.GC.KeepAlive((global::Java.Lang.Object)ksize);
            global::System.GC.KeepAlive((global::Java.Lang.Object)anchor);
        }
    }

    /// <summary>
    /// <para>Blurs an image using the normalized box filter.</para>
    /// <para>param src Source image.&lt;/li&gt;</para>
    /// <para>param dst Destination Image.</para>
    /// <para>param ksize Blurring kernel size.</para>
    /// <para>param anchor Anchor point; default value Point.(-1,-1) means that the anchor is at the kernel    center.</para>
    /// <para>param borderType border mode used to extrapolate pixels outside of the image.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d4/d86/group__imgproc__filter.html#ga27c049795ce870216ddfb366086b5a04"> org.opencv.imgproc.Imgproc.blur(Mat,Mat,Size,Point,int)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("blur", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;Lorg/opencv/core/Point;I)V", "")]
    public static unsafe void Blur(OpenCV.Core.Mat src, OpenCV.Core.Mat dst, OpenCV.Core.Size ksize, OpenCV.Core.Point anchor, int borderType)
    {
        // borderType follows the anchor point, so the descriptor ends in Point then I.
        const string __id = "blur.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;Lorg/opencv/core/Point;I)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[5];
            __args[0] = new Java.Interop.JniArgumentValue((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
            __args[2] = new Java.Interop.JniArgumentValue((ksize == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)ksize).Handle);
            __args[3] = new Java.Interop.JniArgumentValue((anchor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)anchor).Handle);
            __args[4] = new Java.Interop.JniArgumentValue(borderType);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)src);
            global::System.GC.KeepAlive((global::Java.Lang.Object)dst);
            global::System.GC.KeepAlive((global::Java.Lang.Object)ksize);
            global::System.GC.KeepAlive((global::Java.Lang.Object)anchor);
        }
    }

    /// <summary>
    /// <para>Calculates the up-right bounding rectangle of a point set or non-zero pixels of gray-scale image.</para>
    /// <para>The function calculates and returns the minimal up-right bounding rectangle for the specified    point set or non-zero pixels of gray-scale image.</para>
    /// <para>param array Input gray-scale image or 2D point set, stored in std::vector or Mat.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d3/dc0/group__imgproc__shape.html#gaef9d1ac5e0a2a7046ac19b3214c5c749"> org.opencv.imgproc.Imgproc.boundingRect(Mat)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("boundingRect", "(Lorg/opencv/core/Mat;)Lorg/opencv/core/Rect;", "")]
    public static unsafe OpenCV.Core.Rect BoundingRect(OpenCV.Core.Mat array)
    {
        // The descriptor returns an object (Rect), unlike the void-returning wrappers around it.
        const string __id = "boundingRect.(Lorg/opencv/core/Mat;)Lorg/opencv/core/Rect;";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[1];
            __args[0] = new Java.Interop.JniArgumentValue((array == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)array).Handle);
            // Object-returning calls go through InvokeObjectMethod. Its result is a local
            // reference that only stays valid on this thread until it is wrapped on the next line.
            var __rm = _members.StaticMethods.InvokeObjectMethod(__id, __args);
            // TransferLocalRef hands ownership of the returned local reference to the new Rect
            // wrapper. The reference must not be deleted here as well, or the wrapper would hold a
            // dead handle.
            return global::Java.Lang.Object.GetObject<OpenCV.Core.Rect>(__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
        }
        finally
        {
            // array is kept alive until boundingRect has returned its Rect.
            global::System.GC.KeepAlive((global::Java.Lang.Object)array);
        }
    }
    
    /// <summary>
    /// <para>Blurs an image using the box filter.</para>
    /// <para>param src input image.</para>
    /// <para>param dst output image of the same size and type as src.</para>
    /// <para>param ddepth the output image depth (-1 to use src.depth()).</para>
    /// <para>param ksize blurring kernel size.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d4/d86/group__imgproc__filter.html#ga8c45db9afe636703801b0b2e440fce37"> org.opencv.imgproc.Imgproc.boxFilter(Mat,Mat,int,Size)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("boxFilter", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;)V", "")]
    public static unsafe void BoxFilter(OpenCV.Core.Mat src, OpenCV.Core.Mat dst, int ddepth, OpenCV.Core.Size ksize)
    {
        // ddepth is an int slot placed between dst and ksize. Per the summary, -1 keeps the source
        // depth.
        const string __id = "boxFilter.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[4];
            __args[0] = new Java.Interop.JniArgumentValue((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
            __args[2] = new Java.Interop.JniArgumentValue(ddepth);
            __args[3] = new Java.Interop.JniArgumentValue((ksize == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)ksize).Handle);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)src);
            global::System.GC.KeepAlive((global::Java.Lang.Object)dst);
            global::System.GC.KeepAlive((global::Java.Lang.Object)ksize);
        }
    }

    /// <summary>
    /// <para>Blurs an image using the box filter.</para>
    /// <para>param src input image.</para>
    /// <para>param dst output image of the same size and type as src.</para>
    /// <para>param ddepth the output image depth (-1 to use src.depth()).</para>
    /// <para>param ksize blurring kernel size.</para>
    /// <para>param anchor anchor point; default value Point(-1,-1) means that the anchor is at the kernel        center.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d4/d86/group__imgproc__filter.html#gae64968386187ef1982ff33ecd07ac99b"> org.opencv.imgproc.Imgproc.boxFilter(Mat,Mat,int,Size,Point)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("boxFilter", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;Lorg/opencv/core/Point;)V", "")]
    public static unsafe void BoxFilter(OpenCV.Core.Mat src, OpenCV.Core.Mat dst, int ddepth, OpenCV.Core.Size ksize, OpenCV.Core.Point anchor)
    {
        const string __id = "boxFilter.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;Lorg/opencv/core/Point;)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[5];
            __args[0] = new Java.Interop.JniArgumentValue((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
            __args[2] = new Java.Interop.JniArgumentValue(ddepth);
            __args[3] = new Java.Interop.JniArgumentValue((ksize == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)ksize).Handle);
            __args[4] = new Java.Interop.JniArgumentValue((anchor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)anchor).Handle);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)src);
            global::System.GC.KeepAlive((global::Java.Lang.Object)dst);
            global::System.GC.KeepAlive((global::Java.Lang.Object)ksize);
            global::System.GC.KeepAlive((global::Java.Lang.Object)anchor);
        }
    }

    /// <summary>
    /// <para>Blurs an image using the box filter.</para>
    /// <para>param src input image.</para>
    /// <para>param dst output image of the same size and type as src.</para>
    /// <para>param ddepth the output image depth (-1 to use src.depth()).</para>
    /// <para>param ksize blurring kernel size.</para>
    /// <para>param anchor anchor point; default value Point(-1,-1) means that the anchor is at the kernel        center.</para>
    /// <para>param normalize flag, specifying whether the kernel is normalized by its area or not.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d4/d86/group__imgproc__filter.html#ga803e96cbd384a26f81996968cd1345d2"> org.opencv.imgproc.Imgproc.boxFilter(Mat,Mat,int,Size,Point,boolean)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("boxFilter", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;Lorg/opencv/core/Point;Z)V", "")]
    public static unsafe void BoxFilter(OpenCV.Core.Mat src, OpenCV.Core.Mat dst, int ddepth, OpenCV.Core.Size ksize, OpenCV.Core.Point anchor, bool normalize)
    {
        // normalize is marshalled as a JNI boolean (Z) after the anchor Point.
        const string __id = "boxFilter.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;Lorg/opencv/core/Point;Z)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[6];
            __args[0] = new Java.Interop.JniArgumentValue((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
            __args[2] = new Java.Interop.JniArgumentValue(ddepth);
            __args[3] = new Java.Interop.JniArgumentValue((ksize == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)ksize).Handle);
            __args[4] = new Java.Interop.JniArgumentValue((anchor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)anchor).Handle);
            // Per the summary, normalize controls whether the kernel is normalized by its area.
            __args[5] = new Java.Interop.JniArgumentValue(normalize);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)src);
            global::System.GC.KeepAlive((global::Java.Lang.Object)dst);
            global::System.GC.KeepAlive((global::Java.Lang.Object)ksize);
            global::System.GC.KeepAlive((global::Java.Lang.Object)anchor);
        }
    }


    /// <summary>
    /// <para>Blurs an image using the box filter.</para>
    /// <para>param src input image.</para>
    /// <para>param dst output image of the same size and type as src.</para>
    /// <para>param ddepth the output image depth (-1 to use src.depth()).</para>
    /// <para>param ksize blurring kernel size.</para>
    /// <para>param anchor anchor point; default value Point(-1,-1) means that the anchor is at the kernel        center.</para>
    /// <para>param normalize flag, specifying whether the kernel is normalized by its area or not.</para>
    /// <para>param borderType border mode used to extrapolate pixels outside of the image.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d4/d86/group__imgproc__filter.html#gaf152a88ed2c28061265888c37f4f70fb"> org.opencv.imgproc.Imgproc.boxFilter(Mat,Mat,int,Size,Point,boolean,int)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("boxFilter", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;Lorg/opencv/core/Point;ZI)V", "")]
    public static unsafe void BoxFilter(OpenCV.Core.Mat src, OpenCV.Core.Mat dst, int ddepth, OpenCV.Core.Size ksize, OpenCV.Core.Point anchor, bool normalize, int borderType)
    {
        // Descriptor ZI: normalize, then borderType, as the last two slots.
        const string __id = "boxFilter.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Size;Lorg/opencv/core/Point;ZI)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[7];
            __args[0] = new Java.Interop.JniArgumentValue((src == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)src).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
            __args[2] = new Java.Interop.JniArgumentValue(ddepth);
            __args[3] = new Java.Interop.JniArgumentValue((ksize == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)ksize).Handle);
            __args[4] = new Java.Interop.JniArgumentValue((anchor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)anchor).Handle);
            __args[5] = new Java.Interop.JniArgumentValue(normalize);
            __args[6] = new Java.Interop.JniArgumentValue(borderType);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            global::System.GC.KeepAlive((global::Java.Lang.Object)src);
            global::System.GC.KeepAlive((global::Java.Lang.Object)dst);
            global::System.GC.KeepAlive((global::Java.Lang.Object)ksize);
            global::System.GC.KeepAlive((global::Java.Lang.Object)anchor);
        }
    }

    /// <summary>
    /// <para>Finds the four vertices of a rotated rect. Useful to draw the rotated rectangle.</para>
    /// <para>The function finds the four vertices of a rotated rectangle. This function is useful to draw the    rectangle. In C++, instead of using this function, you can directly use RotatedRect::points method. Please    visit the <a href="https://docs.opencv.org/4.10.0/db/dd6/classcv_1_1RotatedRect.html#a8f986d23aecf99c6c48472d97e95fe14" docid="RotatedRect::points">tutorial</a> on Creating Bounding rotated boxes and    ellipses for contours for more information.</para>
    /// <para>param box The input rotated rectangle. It may be the output of</para>
    /// <para>param points The output array of four vertices of rectangles.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d3/dc0/group__imgproc__shape.html#gaf78d467e024b4d7936cf9397185d2f5c"> org.opencv.imgproc.Imgproc.boxPoints(RotatedRect,Mat)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("boxPoints", "(Lorg/opencv/core/RotatedRect;Lorg/opencv/core/Mat;)V", "")]
    public static unsafe void BoxPoints(OpenCV.Core.RotatedRect box, OpenCV.Core.Mat points)
    {
        // box is a Java RotatedRect handle. points is the output Mat, which the Java side fills
        // with the four vertices.
        const string __id = "boxPoints.(Lorg/opencv/core/RotatedRect;Lorg/opencv/core/Mat;)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[2];
            __args[0] = new Java.Interop.JniArgumentValue((box == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)box).Handle);
            __args[1] = new Java.Interop.JniArgumentValue((points == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)points).Handle);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            // box and points are both kept alive until the vertices have been written.
            global::System.GC.KeepAlive((global::Java.Lang.Object)box);
            global::System.GC.KeepAlive((global::Java.Lang.Object)points);
        }
    }
    
    /// <summary>
    /// <para>Calculates the back projection of a histogram.</para>
    /// <para>The function cv::calcBackProject calculates the back project of the histogram. That is, similarly to calcHist ,  at each location (x, y) the function collects the values from the selected channels in the input image and finds the corresponding histogram bin.    But instead of incrementing it, the function reads the bin value, scales it by scale , and stores in backProject(x,y) .    In terms of statistics, the function computes probability of each element value in respect with the empirical probability distribution represented by the histogram.     See how, for example, you can find and track a bright-colored object in a scene:</para>
    /// <para>param images Source arrays. They all should have the same depth, CV_8U or CV_32F , and the same size. Each of them can have an arbitrary number of channels.</para>
    /// <para>param channels The list of channels used to compute the back projection. The number of channels must match the histogram dimensionality. The first array channels are numerated from 0 to images[0].channels()-1 , the second array channels are counted from images[0].channels() to images[0].channels() + images[1].channels()-1, and so on.</para>
    /// <para>param hist Input histogram that can be dense or sparse.</para>
    /// <para>param dst Destination back projection array that is a single-channel array of the same size and depth as images[0] .</para>
    /// <para>param ranges Array of arrays of the histogram bin boundaries in each dimension. See calcHist .</para>
    /// <para>param scale Optional scale factor for the output back projection.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d9/dc0/group__imgproc__hist.html#ga68cb694a4f13e334115ee7f86531b09c"> org.opencv.imgproc.Imgproc.calcBackProject(List,MatOfInt,Mat,Mat,MatOfFloat,double)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("calcBackProject", "(Ljava/util/List;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfFloat;D)V", "")]
    public static unsafe void CalcBackProject(global::System.Collections.Generic.IList<OpenCV.Core.Mat> images, OpenCV.Core.MatOfInt channels, OpenCV.Core.Mat hist, OpenCV.Core.Mat dst, OpenCV.Core.MatOfFloat ranges, double scale)
    {
        // The list is copied into a Java list and a JNI local reference is taken before the try
        // block. If this line threw, there would be no reference for the finally block to release.
        var lblimages = global::Android.Runtime.JavaList<OpenCV.Core.Mat>.ToLocalJniHandle(images);
        // The images list goes in as a java.util.List, so it needs the converted handle instead of
        // a peer's Handle property.
        const string __id = "calcBackProject.(Ljava/util/List;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfFloat;D)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[6];
            // The slot takes the converted list handle made above, not a managed peer.
            __args[0] = new Java.Interop.JniArgumentValue(lblimages);
            __args[1] = new Java.Interop.JniArgumentValue((channels == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)channels).Handle);
            __args[2] = new Java.Interop.JniArgumentValue((hist == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)hist).Handle);
            __args[3] = new Java.Interop.JniArgumentValue((dst == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)dst).Handle);
            __args[4] = new Java.Interop.JniArgumentValue((ranges == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)ranges).Handle);
            // scale is a double in the last slot. Per the summary, it multiplies each bin value
            // before it is stored in dst.
            __args[5] = new Java.Interop.JniArgumentValue(scale);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            // Release the local reference made from the images list. Local references are a
            // limited per-thread resource, so leaking one on each call would soon exhaust the
            // table when this runs in a loop. It sits in finally so it is released even when the
            // Java call throws.
            global::Android.Runtime.JNIEnv.DeleteLocalRef(lblimages);
            // Keep the managed list reachable until the Java call has finished, because the Mat
            // objects it holds back the Java list's elements.
            global::System.GC.KeepAlive(images);
            global::System.GC.KeepAlive((global::Java.Lang.Object)channels);
            global::System.GC.KeepAlive((global::Java.Lang.Object)hist);
            global::System.GC.KeepAlive((global::Java.Lang.Object)dst);
            global::System.GC.KeepAlive((global::Java.Lang.Object)ranges);
        }
    }
    
    /// <summary>
    /// <para>Calculates a histogram of a set of arrays.</para>
    /// <para>The function cv::calcHist calculates the histogram of one or more arrays. The elements of a tuple used to increment a histogram bin are taken from the corresponding input arrays at the same location. The sample below shows how to compute a 2D Hue-Saturation histogram for a color image. :</para>
    /// <para>param images Source arrays. They all should have the same depth, CV_8U , CV_16U or CV_32F , and the same size. Each of them can have an arbitrary number of channels.</para>
    /// <para>param channels List of the dims channels used to compute the histogram. The first array channels are numerated from 0 to images[0].channels()-1 , the second array channels are counted from images[0].channels() to images[0].channels() + images[1].channels()-1, and so on.</para>
    /// <para>param mask Optional mask. If the matrix is not empty, it must be an 8-bit array of the same size as images[i] . The non-zero mask elements mark the array elements counted in the histogram.</para>
    /// <para>param hist Output histogram, which is a dense or sparse dims -dimensional array.</para>
    /// <para>param histSize Array of histogram sizes in each dimension.</para>
    /// <para>param ranges Array of the dims arrays of the histogram bin boundaries in each dimension. When the histogram is uniform (uniform =true), then for each dimension i it is enough to specify the lower (inclusive) boundary L_0 of the 0-th histogram bin and the upper (exclusive) boundary U_{\texttt{histSize}[i]-1} for the last histogram bin histSize[i]-1 . That is, in case of a uniform histogram each of ranges[i] is an array of 2 elements. When the histogram is not uniform (uniform=false), then each of ranges[i] contains histSize[i]+1 elements: L_0, U_0=L_1, U_1=L_2, ..., U_{\texttt{histSize[i]}-2}=L_{\texttt{histSize[i]}-1}, U_{\texttt{histSize[i]-1}} . The array elements, that are not between L_0 and U_{\texttt{histSize[i]}-1} , are not counted in the histogram.</para>
    /// <para>see <a href="https://docs.opencv.org/4.10.0/d9/dc0/group__imgproc__hist.html#ga0a113d9f32375fb770a44dc211e9fe09"> org.opencv.imgproc.Imgproc.calcHist(List,MatOfInt,Mat,Mat,MatOfInt,MatOfFloat)</a></para>
    /// </summary>
    [global::Android.Runtime.Register("calcHist", "(Ljava/util/List;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/MatOfFloat;)V", "")]
    public static unsafe void CalcHist(global::System.Collections.Generic.IList<OpenCV.Core.Mat> images, OpenCV.Core.MatOfInt channels, OpenCV.Core.Mat mask, OpenCV.Core.Mat hist, OpenCV.Core.MatOfInt histSize, OpenCV.Core.MatOfFloat ranges)
    {
        // The Java list is built and its local reference taken before the try block, so the
        // finally block only ever deletes a reference that exists.
        var lblimages = global::Android.Runtime.JavaList<OpenCV.Core.Mat>.ToLocalJniHandle(images);
        // The descriptor lists channels, mask, hist, histSize and ranges in exactly this order
        // after the list, and the slots below must follow it.
        const string __id = "calcHist.(Ljava/util/List;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/MatOfInt;Lorg/opencv/core/MatOfFloat;)V";
        try
        {
            Java.Interop.JniArgumentValue* __args = stackalloc Java.Interop.JniArgumentValue[6];
            __args[0] = new Java.Interop.JniArgumentValue(lblimages);
            __args[1] = new Java.Interop.JniArgumentValue((channels == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)channels).Handle);
            // A null mask is passed to Java as null.
            __args[2] = new Java.Interop.JniArgumentValue((mask == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)mask).Handle);
            __args[3] = new Java.Interop.JniArgumentValue((hist == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)hist).Handle);
            __args[4] = new Java.Interop.JniArgumentValue((histSize == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)histSize).Handle);
            __args[5] = new Java.Interop.JniArgumentValue((ranges == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object)ranges).Handle);
            _members.StaticMethods.InvokeVoidMethod(__id, __args);
        }
        finally
        {
            // Release the local reference made from the images list on every path, including when
            // calcHist throws. Otherwise each call leaks one entry from the thread's local
            // reference table.
            global::Android.Runtime.JNIEnv.DeleteLocalRef(lblimages);
            // Keep the managed list and its Mat elements reachable until the native histogram pass
            // has returned.
            global::System.GC.KeepAlive(images);
            global::System.GC.KeepAlive((global::Java.Lang.Object)channels);
            global::System.GC.KeepAlive((global::Java.Lang.Object)mask);
            global::System.GC.KeepAlive((global::Java.Lang.Object)hist);
            // histSize and ranges are kept alive alongside the other Mat arguments until calcHist
            // returns.
            global::System.GC.KeepAlive((global::Java.Lang.Object)histSize);
            global::System.GC.KeepAlive((global::Java.Lang.Object)ranges);
        }
    }
}
