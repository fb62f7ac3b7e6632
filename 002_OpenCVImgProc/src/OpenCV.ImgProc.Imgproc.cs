/*
 * Exposes static image-processing operations on OpenCV Mat and Size objects to .NET by forwarding
 * each call through JNI to a static method of the Java class held in _members. Every wrapper
 * follows the same path. It packs each argument into a stack-allocated JniArgumentValue array in
 * the order its JNI signature lists them, and it passes a zero handle for any null object. It then
 * invokes the static method by a name-and-signature key and keeps every object argument reachable
 * until the call returns. Overloads of one operation differ only in how many trailing parameters
 * they pass on. The void wrappers return nothing, so any result reaches the caller only through
 * the Mat arguments they pass; EMD alone returns a float.
 */
#pragma warning disable 1591
#nullable enable

using System;
using Android.Runtime;
using Java.Interop;

	namespace OpenCV.ImgProc {
	public partial class Imgproc : global::Java.Lang.Object {

		/// <summary>
		/// Returns the raw JNI handle of the Java class behind _members. The new modifier hides the
		/// inherited member of the same name, so code that reaches class_ref through Imgproc gets
		/// this class and not the base class's.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hidden from the debugger and editor. It hands back the same _members object whose
		/// InstanceMethods and StaticMethods every constructor and wrapper in this class uses, so
		/// all of them resolve against one Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reads the same peer type as class_ref, so the Java class reported to the
		/// Java.Lang.Object base always matches the one the static wrappers call into.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Pairs with ThresholdClass by reporting the managed type recorded in _members. The base
		/// class can then compare it with the runtime type of an instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one. The transfer value
		/// tells the base class whether the wrapper takes over javaReference or leaves its
		/// ownership with the caller.
		/// </summary>
		protected Imgproc (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// The base constructor starts with a zero handle and DoNotTransfer, so the body alone
		/// decides whether to create a Java object through the no-argument "()V" constructor.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Imgproc () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";
			// A non-zero Handle means a Java object is already attached to this wrapper. Creating
			// another would orphan that peer, so the constructor returns at once.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing GetType() instead of typeof(Imgproc) lets a managed subclass be matched
				// with its own Java type when one is registered. The call returns a local
				// reference to the new object.
				var __result = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
				// TransferLocalRef hands the local reference to the wrapper, which becomes
				// responsible for it. The reference must not be used or deleted separately after
				// this point.
				SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor on the object allocated above. It is the second half
				// of the two-step creation and must come after SetHandle so the object is already
				// tied to this wrapper.
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// In the signature, two Mat object types come first, then two D entries for the two
		/// doubles, and V for a void return. The managed parameter list must follow that order
		/// exactly.
		/// </summary>
		[global::Android.Runtime.Register ("Canny", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DD)V", "")]
		public static unsafe void Canny (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? edges, double threshold1, double threshold2)
		{

			try {
				// The array length must equal the number of parameters in the JNI signature, four
				// here. The array lives on the stack, so it costs no heap allocation and is only
				// valid until this method returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// A null Mat is sent as a zero handle, which JNI treats as a Java null. Otherwise
				// the cast to Java.Lang.Object exposes the raw handle of the Java object the Mat
				// wraps.
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((edges is null) ? IntPtr.Zero : ((global::Java.Lang.Object) edges).Handle);
				__args [2] = new JniArgumentValue (threshold1);
				__args [3] = new JniArgumentValue (threshold2);
				// The key is the Java method name, a dot, then the full JNI signature. It must
				// match the Register attribute above character for character, or no method is
				// found.
				_members.StaticMethods.InvokeVoidMethod ("Canny.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DD)V", __args);
			} finally {
				// Only the raw handles sit in __args. Without these calls the garbage collector
				// could finalize image or edges during the JNI call and release the Java
				// references still in use.
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (edges);
			}
		}

		[global::Android.Runtime.Register ("Canny", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)V", "")]
		public static unsafe void Canny (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? edges, double threshold1, double threshold2, int apertureSize)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((edges is null) ? IntPtr.Zero : ((global::Java.Lang.Object) edges).Handle);
				__args [2] = new JniArgumentValue (threshold1);
				__args [3] = new JniArgumentValue (threshold2);
				__args [4] = new JniArgumentValue (apertureSize);
				_members.StaticMethods.InvokeVoidMethod ("Canny.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (edges);
			}
		}

		/// <summary>
		/// Z is the JNI code for boolean. The JniArgumentValue(bool) constructor turns L2gradient
		/// into the one-byte JNI boolean in slot five.
		/// </summary>
		[global::Android.Runtime.Register ("Canny", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDIZ)V", "")]
		public static unsafe void Canny (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? edges, double threshold1, double threshold2, int apertureSize, bool L2gradient)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((edges is null) ? IntPtr.Zero : ((global::Java.Lang.Object) edges).Handle);
				__args [2] = new JniArgumentValue (threshold1);
				__args [3] = new JniArgumentValue (threshold2);
				__args [4] = new JniArgumentValue (apertureSize);
				__args [5] = new JniArgumentValue (L2gradient);
				_members.StaticMethods.InvokeVoidMethod ("Canny.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDIZ)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (edges);
			}
		}

		/// <summary>
		/// Has five parameters like the apertureSize overload, but its third is a Mat, not a
		/// double. That is why its signature, "(...Mat;Mat;Mat;DD)V", selects a different Java
		/// method.
		/// </summary>
		[global::Android.Runtime.Register ("Canny", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DD)V", "")]
		public static unsafe void Canny (global::OpenCV.Core.Mat? dx, global::OpenCV.Core.Mat? dy, global::OpenCV.Core.Mat? edges, double threshold1, double threshold2)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((dx is null) ? IntPtr.Zero : ((global::Java.Lang.Object) dx).Handle);
				__args [1] = new JniArgumentValue ((dy is null) ? IntPtr.Zero : ((global::Java.Lang.Object) dy).Handle);
				// edges moves to index 2 here because dx and dy take the first two slots. Each
				// index must line up with the position of its parameter in the signature.
				__args [2] = new JniArgumentValue ((edges is null) ? IntPtr.Zero : ((global::Java.Lang.Object) edges).Handle);
				__args [3] = new JniArgumentValue (threshold1);
				__args [4] = new JniArgumentValue (threshold2);
				_members.StaticMethods.InvokeVoidMethod ("Canny.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DD)V", __args);
			} finally {
				// All three Mat wrappers are kept alive, one KeepAlive for each handle placed in
				// __args. A new object parameter needs its own call here.
				global::System.GC.KeepAlive (dx);
				global::System.GC.KeepAlive (dy);
				global::System.GC.KeepAlive (edges);
			}
		}

		/// <summary>
		/// Adds only the Z flag after the two doubles. There is no int slot, so this overload
		/// cannot pass an aperture size.
		/// </summary>
		[global::Android.Runtime.Register ("Canny", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDZ)V", "")]
		public static unsafe void Canny (global::OpenCV.Core.Mat? dx, global::OpenCV.Core.Mat? dy, global::OpenCV.Core.Mat? edges, double threshold1, double threshold2, bool L2gradient)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((dx is null) ? IntPtr.Zero : ((global::Java.Lang.Object) dx).Handle);
				__args [1] = new JniArgumentValue ((dy is null) ? IntPtr.Zero : ((global::Java.Lang.Object) dy).Handle);
				__args [2] = new JniArgumentValue ((edges is null) ? IntPtr.Zero : ((global::Java.Lang.Object) edges).Handle);
				__args [3] = new JniArgumentValue (threshold1);
				__args [4] = new JniArgumentValue (threshold2);
				__args [5] = new JniArgumentValue (L2gradient);
				_members.StaticMethods.InvokeVoidMethod ("Canny.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDZ)V", __args);
			} finally {
				global::System.GC.KeepAlive (dx);
				global::System.GC.KeepAlive (dy);
				global::System.GC.KeepAlive (edges);
			}
		}

		/// <summary>
		/// The F return code makes this call InvokeSingleMethod, which returns a single-precision
		/// float. InvokeVoidMethod would discard the value.
		/// </summary>
		[global::Android.Runtime.Register ("EMD", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)F", "")]
		public static unsafe float EMD (global::OpenCV.Core.Mat? signature1, global::OpenCV.Core.Mat? signature2, int distType)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((signature1 is null) ? IntPtr.Zero : ((global::Java.Lang.Object) signature1).Handle);
				__args [1] = new JniArgumentValue ((signature2 is null) ? IntPtr.Zero : ((global::Java.Lang.Object) signature2).Handle);
				__args [2] = new JniArgumentValue (distType);
				// The result is stored before returning. The finally block runs after the native
				// call has completed and before control leaves the method, so the KeepAlive calls
				// still cover the whole call.
				var __result = _members.StaticMethods.InvokeSingleMethod ("EMD.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)F", __args);
				return __result;
			} finally {
				global::System.GC.KeepAlive (signature1);
				global::System.GC.KeepAlive (signature2);
			}
		}

		/// <summary>
		/// cost is appended after the int distType as one more object handle. A null cost is passed
		/// as a zero handle like the other Mat parameters.
		/// </summary>
		[global::Android.Runtime.Register ("EMD", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;)F", "")]
		public static unsafe float EMD (global::OpenCV.Core.Mat? signature1, global::OpenCV.Core.Mat? signature2, int distType, global::OpenCV.Core.Mat? cost)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((signature1 is null) ? IntPtr.Zero : ((global::Java.Lang.Object) signature1).Handle);
				__args [1] = new JniArgumentValue ((signature2 is null) ? IntPtr.Zero : ((global::Java.Lang.Object) signature2).Handle);
				__args [2] = new JniArgumentValue (distType);
				__args [3] = new JniArgumentValue ((cost is null) ? IntPtr.Zero : ((global::Java.Lang.Object) cost).Handle);
				var __result = _members.StaticMethods.InvokeSingleMethod ("EMD.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;)F", __args);
				return __result;
			} finally {
				global::System.GC.KeepAlive (signature1);
				global::System.GC.KeepAlive (signature2);
				global::System.GC.KeepAlive (cost);
			}
		}

		/// <summary>
		/// flow becomes the fifth argument, so the array grows to five entries and a fourth
		/// KeepAlive covers it in the finally block.
		/// </summary>
		[global::Android.Runtime.Register ("EMD", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;Lorg/opencv/core/Mat;)F", "")]
		public static unsafe float EMD (global::OpenCV.Core.Mat? signature1, global::OpenCV.Core.Mat? signature2, int distType, global::OpenCV.Core.Mat? cost, global::OpenCV.Core.Mat? flow)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((signature1 is null) ? IntPtr.Zero : ((global::Java.Lang.Object) signature1).Handle);
				__args [1] = new JniArgumentValue ((signature2 is null) ? IntPtr.Zero : ((global::Java.Lang.Object) signature2).Handle);
				__args [2] = new JniArgumentValue (distType);
				__args [3] = new JniArgumentValue ((cost is null) ? IntPtr.Zero : ((global::Java.Lang.Object) cost).Handle);
				__args [4] = new JniArgumentValue ((flow is null) ? IntPtr.Zero : ((global::Java.Lang.Object) flow).Handle);
				var __result = _members.StaticMethods.InvokeSingleMethod ("EMD.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;ILorg/opencv/core/Mat;Lorg/opencv/core/Mat;)F", __args);
				return __result;
			} finally {
				global::System.GC.KeepAlive (signature1);
				global::System.GC.KeepAlive (signature2);
				global::System.GC.KeepAlive (cost);
				global::System.GC.KeepAlive (flow);
			}
		}

		/// <summary>
		/// ksize is a Java-backed Size object, not a value type, so its handle goes into slot 2
		/// just like a Mat handle. A null ksize is sent as a zero handle.
		/// </summary>
		[global::Android.Runtime.Register ("GaussianBlur", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;D)V", "")]
		public static unsafe void GaussianBlur (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? dst, global::OpenCV.Core.Size? ksize, double sigmaX)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((src is null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst is null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue ((ksize is null) ? IntPtr.Zero : ((global::Java.Lang.Object) ksize).Handle);
				__args [3] = new JniArgumentValue (sigmaX);
				_members.StaticMethods.InvokeVoidMethod ("GaussianBlur.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;D)V", __args);
			} finally {
				global::System.GC.KeepAlive (src);
				global::System.GC.KeepAlive (dst);
				// ksize is kept alive as well as both Mats because its raw handle is in __args
				// during the call.
				global::System.GC.KeepAlive (ksize);
			}
		}

		/// <summary>
		/// sigmaY is added as a second D after sigmaX. The first four slots are built the same way
		/// as in the four-argument overload.
		/// </summary>
		[global::Android.Runtime.Register ("GaussianBlur", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;DD)V", "")]
		public static unsafe void GaussianBlur (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? dst, global::OpenCV.Core.Size? ksize, double sigmaX, double sigmaY)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((src is null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst is null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue ((ksize is null) ? IntPtr.Zero : ((global::Java.Lang.Object) ksize).Handle);
				__args [3] = new JniArgumentValue (sigmaX);
				__args [4] = new JniArgumentValue (sigmaY);
				_members.StaticMethods.InvokeVoidMethod ("GaussianBlur.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;DD)V", __args);
			} finally {
				global::System.GC.KeepAlive (src);
				global::System.GC.KeepAlive (dst);
				global::System.GC.KeepAlive (ksize);
			}
		}

		/// <summary>
		/// borderType is an int appended after both sigmas, so the signature ends in "DDI" and the
		/// array holds six entries.
		/// </summary>
		[global::Android.Runtime.Register ("GaussianBlur", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;DDI)V", "")]
		public static unsafe void GaussianBlur (global::OpenCV.Core.Mat? src, global::OpenCV.Core.Mat? dst, global::OpenCV.Core.Size? ksize, double sigmaX, double sigmaY, int borderType)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((src is null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst is null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue ((ksize is null) ? IntPtr.Zero : ((global::Java.Lang.Object) ksize).Handle);
				__args [3] = new JniArgumentValue (sigmaX);
				__args [4] = new JniArgumentValue (sigmaY);
				__args [5] = new JniArgumentValue (borderType);
				_members.StaticMethods.InvokeVoidMethod ("GaussianBlur.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;Lorg/opencv/core/Size;DDI)V", __args);
			} finally {
				global::System.GC.KeepAlive (src);
				global::System.GC.KeepAlive (dst);
				global::System.GC.KeepAlive (ksize);
			}
		}

		/// <summary>
		/// The signature "IDD" puts the int method right after the two Mats and before the doubles
		/// dp and minDist. The slots follow that order: 2 is method, 3 is dp, 4 is minDist.
		/// </summary>
		[global::Android.Runtime.Register ("HoughCircles", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDD)V", "")]
		public static unsafe void HoughCircles (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? circles, int method, double dp, double minDist)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((circles is null) ? IntPtr.Zero : ((global::Java.Lang.Object) circles).Handle);
				__args [2] = new JniArgumentValue (method);
				__args [3] = new JniArgumentValue (dp);
				__args [4] = new JniArgumentValue (minDist);
				_members.StaticMethods.InvokeVoidMethod ("HoughCircles.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDD)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (circles);
			}
		}

		/// <summary>
		/// param1 is a double appended after minDist, giving "IDDD" and six slots. Each longer
		/// HoughCircles overload keeps every slot of the shorter one and adds one at the end.
		/// </summary>
		[global::Android.Runtime.Register ("HoughCircles", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDD)V", "")]
		public static unsafe void HoughCircles (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? circles, int method, double dp, double minDist, double param1)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((circles is null) ? IntPtr.Zero : ((global::Java.Lang.Object) circles).Handle);
				__args [2] = new JniArgumentValue (method);
				__args [3] = new JniArgumentValue (dp);
				__args [4] = new JniArgumentValue (minDist);
				__args [5] = new JniArgumentValue (param1);
				_members.StaticMethods.InvokeVoidMethod ("HoughCircles.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDD)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (circles);
			}
		}

		/// <summary>
		/// Adds param2 as a fourth double, so the array grows to seven entries and the signature
		/// becomes "IDDDD".
		/// </summary>
		[global::Android.Runtime.Register ("HoughCircles", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDDD)V", "")]
		public static unsafe void HoughCircles (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? circles, int method, double dp, double minDist, double param1, double param2)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((circles is null) ? IntPtr.Zero : ((global::Java.Lang.Object) circles).Handle);
				__args [2] = new JniArgumentValue (method);
				__args [3] = new JniArgumentValue (dp);
				__args [4] = new JniArgumentValue (minDist);
				__args [5] = new JniArgumentValue (param1);
				__args [6] = new JniArgumentValue (param2);
				_members.StaticMethods.InvokeVoidMethod ("HoughCircles.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDDD)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (circles);
			}
		}

		[global::Android.Runtime.Register ("HoughCircles", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDDDI)V", "")]
		public static unsafe void HoughCircles (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? circles, int method, double dp, double minDist, double param1, double param2, int minRadius)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((circles is null) ? IntPtr.Zero : ((global::Java.Lang.Object) circles).Handle);
				__args [2] = new JniArgumentValue (method);
				__args [3] = new JniArgumentValue (dp);
				__args [4] = new JniArgumentValue (minDist);
				__args [5] = new JniArgumentValue (param1);
				__args [6] = new JniArgumentValue (param2);
				__args [7] = new JniArgumentValue (minRadius);
				_members.StaticMethods.InvokeVoidMethod ("HoughCircles.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDDDI)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (circles);
			}
		}

		/// <summary>
		/// This is the longest HoughCircles form. Its nine slots hold two Mat handles, one int,
		/// four doubles and two ints, in that order, matching "IDDDDII".
		/// </summary>
		[global::Android.Runtime.Register ("HoughCircles", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDDDII)V", "")]
		public static unsafe void HoughCircles (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? circles, int method, double dp, double minDist, double param1, double param2, int minRadius, int maxRadius)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((circles is null) ? IntPtr.Zero : ((global::Java.Lang.Object) circles).Handle);
				__args [2] = new JniArgumentValue (method);
				__args [3] = new JniArgumentValue (dp);
				__args [4] = new JniArgumentValue (minDist);
				__args [5] = new JniArgumentValue (param1);
				__args [6] = new JniArgumentValue (param2);
				__args [7] = new JniArgumentValue (minRadius);
				__args [8] = new JniArgumentValue (maxRadius);
				_members.StaticMethods.InvokeVoidMethod ("HoughCircles.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;IDDDDII)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (circles);
			}
		}

		/// <summary>
		/// The parameter order differs from HoughCircles: rho and theta are doubles and come before
		/// the int threshold, so the signature reads "DDI" after the two Mats.
		/// </summary>
		[global::Android.Runtime.Register ("HoughLines", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)V", "")]
		public static unsafe void HoughLines (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? lines, double rho, double theta, int threshold)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((lines is null) ? IntPtr.Zero : ((global::Java.Lang.Object) lines).Handle);
				__args [2] = new JniArgumentValue (rho);
				__args [3] = new JniArgumentValue (theta);
				__args [4] = new JniArgumentValue (threshold);
				_members.StaticMethods.InvokeVoidMethod ("HoughLines.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (lines);
			}
		}

		/// <summary>
		/// srn is a double placed after the int threshold, giving "DDID". It takes slot 5, so only
		/// the value packing at the end differs from the five-argument form.
		/// </summary>
		[global::Android.Runtime.Register ("HoughLines", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDID)V", "")]
		public static unsafe void HoughLines (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? lines, double rho, double theta, int threshold, double srn)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((lines is null) ? IntPtr.Zero : ((global::Java.Lang.Object) lines).Handle);
				__args [2] = new JniArgumentValue (rho);
				__args [3] = new JniArgumentValue (theta);
				__args [4] = new JniArgumentValue (threshold);
				__args [5] = new JniArgumentValue (srn);
				_members.StaticMethods.InvokeVoidMethod ("HoughLines.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDID)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (lines);
			}
		}

		/// <summary>
		/// stn follows srn as another double, so there are seven entries and the signature is
		/// "DDIDD".
		/// </summary>
		[global::Android.Runtime.Register ("HoughLines", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDIDD)V", "")]
		public static unsafe void HoughLines (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? lines, double rho, double theta, int threshold, double srn, double stn)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((lines is null) ? IntPtr.Zero : ((global::Java.Lang.Object) lines).Handle);
				__args [2] = new JniArgumentValue (rho);
				__args [3] = new JniArgumentValue (theta);
				__args [4] = new JniArgumentValue (threshold);
				__args [5] = new JniArgumentValue (srn);
				__args [6] = new JniArgumentValue (stn);
				_members.StaticMethods.InvokeVoidMethod ("HoughLines.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDIDD)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (lines);
			}
		}

		/// <summary>
		/// min_theta adds an eighth slot, a double, at index 7. Every earlier slot keeps its
		/// position from the shorter overloads.
		/// </summary>
		[global::Android.Runtime.Register ("HoughLines", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDIDDD)V", "")]
		public static unsafe void HoughLines (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? lines, double rho, double theta, int threshold, double srn, double stn, double min_theta)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((lines is null) ? IntPtr.Zero : ((global::Java.Lang.Object) lines).Handle);
				__args [2] = new JniArgumentValue (rho);
				__args [3] = new JniArgumentValue (theta);
				__args [4] = new JniArgumentValue (threshold);
				__args [5] = new JniArgumentValue (srn);
				__args [6] = new JniArgumentValue (stn);
				__args [7] = new JniArgumentValue (min_theta);
				_members.StaticMethods.InvokeVoidMethod ("HoughLines.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDIDDD)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (lines);
			}
		}

		/// <summary>
		/// This is the longest HoughLines form, with nine slots. It is also the largest
		/// stack-allocated argument array in the class, tied with the longest HoughCircles
		/// overload.
		/// </summary>
		[global::Android.Runtime.Register ("HoughLines", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDIDDDD)V", "")]
		public static unsafe void HoughLines (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? lines, double rho, double theta, int threshold, double srn, double stn, double min_theta, double max_theta)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((lines is null) ? IntPtr.Zero : ((global::Java.Lang.Object) lines).Handle);
				__args [2] = new JniArgumentValue (rho);
				__args [3] = new JniArgumentValue (theta);
				__args [4] = new JniArgumentValue (threshold);
				__args [5] = new JniArgumentValue (srn);
				__args [6] = new JniArgumentValue (stn);
				__args [7] = new JniArgumentValue (min_theta);
				__args [8] = new JniArgumentValue (max_theta);
				_members.StaticMethods.InvokeVoidMethod ("HoughLines.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDIDDDD)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (lines);
			}
		}

		/// <summary>
		/// The signature and argument packing are the same as the shortest HoughLines overload.
		/// Only the method name in the key differs, and that alone selects the HoughLinesP Java
		/// method.
		/// </summary>
		[global::Android.Runtime.Register ("HoughLinesP", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)V", "")]
		public static unsafe void HoughLinesP (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? lines, double rho, double theta, int threshold)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((lines is null) ? IntPtr.Zero : ((global::Java.Lang.Object) lines).Handle);
				__args [2] = new JniArgumentValue (rho);
				__args [3] = new JniArgumentValue (theta);
				__args [4] = new JniArgumentValue (threshold);
				_members.StaticMethods.InvokeVoidMethod ("HoughLinesP.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (lines);
			}
		}

		/// <summary>
		/// minLineLength is a double appended after threshold, giving "DDID". The HoughLinesP
		/// overloads shown stop at this six-argument form.
		/// </summary>
		[global::Android.Runtime.Register ("HoughLinesP", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDID)V", "")]
		public static unsafe void HoughLinesP (global::OpenCV.Core.Mat? image, global::OpenCV.Core.Mat? lines, double rho, double theta, int threshold, double minLineLength)
		{

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((image is null) ? IntPtr.Zero : ((global::Java.Lang.Object) image).Handle);
				__args [1] = new JniArgumentValue ((lines is null) ? IntPtr.Zero : ((global::Java.Lang.Object) lines).Handle);
				__args [2] = new JniArgumentValue (rho);
				__args [3] = new JniArgumentValue (theta);
				__args [4] = new JniArgumentValue (threshold);
				__args [5] = new JniArgumentValue (minLineLength);
				_members.StaticMethods.InvokeVoidMethod ("HoughLinesP.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDID)V", __args);
			} finally {
				global::System.GC.KeepAlive (image);
				global::System.GC.KeepAlive (lines);
			}
		}
	}
}
