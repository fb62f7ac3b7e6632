// Stand-in for the C# peers of OpenCV's Java core (org.opencv.core) that 002 and the app's document
// scanner name, in the binding's generated style: only the members they call. Their Java side is
// JavaSide/Core.cs.
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace OpenCV.Core {

	[global::Android.Runtime.Register ("org/opencv/core/Mat", DoNotGenerateAcw=true)]
	public partial class Mat : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/core/Mat", typeof (Mat));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected Mat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>Creates the Java object of the bound class through one of its constructors.</summary>
		protected unsafe void Create (JniPeerMembers __members, string __id, JniArgumentValue* __args)
		{
			if (Handle != IntPtr.Zero)
				return;
			var __r = __members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			__members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

		[Register (".ctor", "()V", "")]
		public unsafe Mat () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			Create (_members, "()V", null);
		}

		[Register (".ctor", "(III)V", "")]
		public unsafe Mat (int rows, int cols, int type) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (rows);
			__args [1] = new JniArgumentValue (cols);
			__args [2] = new JniArgumentValue (type);
			Create (_members, "(III)V", __args);
		}

		[Register (".ctor", "(IIILorg/opencv/core/Scalar;)V", "")]
		public unsafe Mat (int rows, int cols, int type, global::OpenCV.Core.Scalar s) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (rows);
				__args [1] = new JniArgumentValue (cols);
				__args [2] = new JniArgumentValue (type);
				__args [3] = new JniArgumentValue ((s == null) ? IntPtr.Zero : ((global::Java.Lang.Object) s).Handle);
				Create (_members, "(IIILorg/opencv/core/Scalar;)V", __args);
			} finally {
				global::System.GC.KeepAlive (s);
			}
		}

		[Register (".ctor", "(Lorg/opencv/core/Size;I)V", "")]
		public unsafe Mat (global::OpenCV.Core.Size size, int type) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((size == null) ? IntPtr.Zero : ((global::Java.Lang.Object) size).Handle);
				__args [1] = new JniArgumentValue (type);
				Create (_members, "(Lorg/opencv/core/Size;I)V", __args);
			} finally {
				global::System.GC.KeepAlive (size);
			}
		}

		[Register (".ctor", "(Lorg/opencv/core/Size;ILorg/opencv/core/Scalar;)V", "")]
		public unsafe Mat (global::OpenCV.Core.Size size, int type, global::OpenCV.Core.Scalar s) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((size == null) ? IntPtr.Zero : ((global::Java.Lang.Object) size).Handle);
				__args [1] = new JniArgumentValue (type);
				__args [2] = new JniArgumentValue ((s == null) ? IntPtr.Zero : ((global::Java.Lang.Object) s).Handle);
				Create (_members, "(Lorg/opencv/core/Size;ILorg/opencv/core/Scalar;)V", __args);
			} finally {
				global::System.GC.KeepAlive (size);
				global::System.GC.KeepAlive (s);
			}
		}

		[Register (".ctor", "(IIILjava/nio/ByteBuffer;J)V", "")]
		public unsafe Mat (int rows, int cols, int type, global::Java.Nio.ByteBuffer data, long step) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (rows);
				__args [1] = new JniArgumentValue (cols);
				__args [2] = new JniArgumentValue (type);
				__args [3] = new JniArgumentValue ((data == null) ? IntPtr.Zero : ((global::Java.Lang.Object) data).Handle);
				__args [4] = new JniArgumentValue (step);
				Create (_members, "(IIILjava/nio/ByteBuffer;J)V", __args);
			} finally {
				global::System.GC.KeepAlive (data);
			}
		}

		[Register ("dataAddr", "()J", "")]
		public virtual unsafe long DataAddr ()
		{
			return _members.InstanceMethods.InvokeVirtualInt64Method ("dataAddr.()J", this, null);
		}

		[Register ("cols", "()I", "")]
		public virtual unsafe int Cols ()
		{
			return _members.InstanceMethods.InvokeVirtualInt32Method ("cols.()I", this, null);
		}

		[Register ("rows", "()I", "")]
		public virtual unsafe int Rows ()
		{
			return _members.InstanceMethods.InvokeVirtualInt32Method ("rows.()I", this, null);
		}

		[Register ("width", "()I", "")]
		public virtual unsafe int Width ()
		{
			return _members.InstanceMethods.InvokeVirtualInt32Method ("width.()I", this, null);
		}

		[Register ("height", "()I", "")]
		public virtual unsafe int Height ()
		{
			return _members.InstanceMethods.InvokeVirtualInt32Method ("height.()I", this, null);
		}

		[Register ("type", "()I", "")]
		public virtual unsafe int Type ()
		{
			return _members.InstanceMethods.InvokeVirtualInt32Method ("type.()I", this, null);
		}

		[Register ("size", "()Lorg/opencv/core/Size;", "")]
		public virtual unsafe global::OpenCV.Core.Size Size ()
		{
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("size.()Lorg/opencv/core/Size;", this, null);
			return global::Java.Lang.Object.GetObject<global::OpenCV.Core.Size> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[Register ("release", "()V", "")]
		public virtual unsafe void Release ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("release.()V", this, null);
		}

		[Register ("put", "(II[B)I", "")]
		public virtual unsafe int Put (int row, int col, params byte[] data)
		{
			IntPtr native_data = JNIEnv.NewArray (data);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (row);
				__args [1] = new JniArgumentValue (col);
				__args [2] = new JniArgumentValue (native_data);
				return _members.InstanceMethods.InvokeVirtualInt32Method ("put.(II[B)I", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_data);
			}
		}

		[Register ("zeros", "(Lorg/opencv/core/Size;I)Lorg/opencv/core/Mat;", "")]
		public static unsafe global::OpenCV.Core.Mat Zeros (global::OpenCV.Core.Size size, int type)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((size == null) ? IntPtr.Zero : ((global::Java.Lang.Object) size).Handle);
				__args [1] = new JniArgumentValue (type);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("zeros.(Lorg/opencv/core/Size;I)Lorg/opencv/core/Mat;", __args);
				return global::Java.Lang.Object.GetObject<global::OpenCV.Core.Mat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (size);
			}
		}
	}

	/// <summary>The members that MatOfPoint and MatOfPoint2f share: their points as an array or a list.</summary>
	public abstract partial class MatOfPoints : global::OpenCV.Core.Mat {

		/// <summary>
		/// MatOfPoints has no counterpart in OpenCV, where MatOfPoint and MatOfPoint2f each derive
		/// from Mat and declare these methods themselves. Here the methods are shared and look up
		/// their Java method through the overridden JniPeerMembers of the concrete subclass, so
		/// this class has no Register attribute or members table of its own.
		/// </summary>
		protected MatOfPoints (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register ("toArray", "()[Lorg/opencv/core/Point;", "")]
		public virtual unsafe global::OpenCV.Core.Point[] ToArray ()
		{
			var __rm = JniPeerMembers.InstanceMethods.InvokeVirtualObjectMethod ("toArray.()[Lorg/opencv/core/Point;", this, null);
			return (global::OpenCV.Core.Point[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::OpenCV.Core.Point));
		}

		[Register ("fromArray", "([Lorg/opencv/core/Point;)V", "")]
		public virtual unsafe void FromArray (params global::OpenCV.Core.Point[] a)
		{
			IntPtr native_a = JNIEnv.NewArray (a);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_a);
				JniPeerMembers.InstanceMethods.InvokeVirtualVoidMethod ("fromArray.([Lorg/opencv/core/Point;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_a);
			}
		}

		[Register ("toList", "()Ljava/util/List;", "")]
		public virtual unsafe global::System.Collections.Generic.IList<global::OpenCV.Core.Point> ToList ()
		{
			var __rm = JniPeerMembers.InstanceMethods.InvokeVirtualObjectMethod ("toList.()Ljava/util/List;", this, null);
			return global::Android.Runtime.JavaList<global::OpenCV.Core.Point>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[Register ("fromList", "(Ljava/util/List;)V", "")]
		public virtual unsafe void FromList (global::System.Collections.Generic.IList<global::OpenCV.Core.Point> lp)
		{
			var native_lp = global::Android.Runtime.JavaList<global::OpenCV.Core.Point>.ToLocalJniHandle (lp);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_lp);
				JniPeerMembers.InstanceMethods.InvokeVirtualVoidMethod ("fromList.(Ljava/util/List;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_lp);
			}
		}
	}

	[global::Android.Runtime.Register ("org/opencv/core/MatOfPoint", DoNotGenerateAcw=true)]
	public partial class MatOfPoint : global::OpenCV.Core.MatOfPoints {

		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/core/MatOfPoint", typeof (MatOfPoint));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Besides the shared point methods, only the empty constructor is bound. OpenCV's
		/// MatOfPoint also has constructors from a Mat and from an array of points.
		/// </summary>
		protected MatOfPoint (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe MatOfPoint () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			Create (_members, "()V", null);
		}
	}

	[global::Android.Runtime.Register ("org/opencv/core/MatOfPoint2f", DoNotGenerateAcw=true)]
	public partial class MatOfPoint2f : global::OpenCV.Core.MatOfPoints {

		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/core/MatOfPoint2f", typeof (MatOfPoint2f));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected MatOfPoint2f (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe MatOfPoint2f () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			Create (_members, "()V", null);
		}

		[Register (".ctor", "([Lorg/opencv/core/Point;)V", "")]
		public unsafe MatOfPoint2f (params global::OpenCV.Core.Point[] a) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			IntPtr native_a = JNIEnv.NewArray (a);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_a);
				Create (_members, "([Lorg/opencv/core/Point;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_a);
			}
		}
	}

	[global::Android.Runtime.Register ("org/opencv/core/MatOfInt", DoNotGenerateAcw=true)]
	public partial class MatOfInt : global::OpenCV.Core.Mat {

		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/core/MatOfInt", typeof (MatOfInt));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Of OpenCV's MatOfInt, only the empty constructor and toList are bound here. Its
		/// constructor from ints, fromArray and toArray are absent.
		/// </summary>
		protected MatOfInt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe MatOfInt () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			Create (_members, "()V", null);
		}

		[Register ("toList", "()Ljava/util/List;", "")]
		public virtual unsafe global::System.Collections.Generic.IList<global::Java.Lang.Integer> ToList ()
		{
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("toList.()Ljava/util/List;", this, null);
			return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	[global::Android.Runtime.Register ("org/opencv/core/MatOfInt4", DoNotGenerateAcw=true)]
	public partial class MatOfInt4 : global::OpenCV.Core.Mat {

		/// <summary>
		/// Only the handle constructor is present: no public constructor or method of OpenCV's
		/// MatOfInt4 is bound, so this peer can only wrap a Java object made elsewhere.
		/// </summary>
		protected MatOfInt4 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("org/opencv/core/MatOfFloat", DoNotGenerateAcw=true)]
	public partial class MatOfFloat : global::OpenCV.Core.Mat {

		/// <summary>
		/// As with MatOfInt4, only the handle constructor is present, and none of OpenCV's
		/// MatOfFloat constructors or methods.
		/// </summary>
		protected MatOfFloat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("org/opencv/core/Point", DoNotGenerateAcw=true)]
	public partial class Point : global::Java.Lang.Object {

		/// <summary>
		/// Only a getter is bound. The Java field is public and not final, so a generated binding
		/// of OpenCV's Point would also have a setter, for Y as well. OpenCV's empty constructor
		/// and its methods are absent too.
		/// </summary>
		[Register ("x")]
		public double X {
			get { return _members.InstanceFields.GetDoubleValue ("x.D", this); }
		}

		[Register ("y")]
		public double Y {
			get { return _members.InstanceFields.GetDoubleValue ("y.D", this); }
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/core/Point", typeof (Point));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected Point (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(DD)V", "")]
		public unsafe Point (double x, double y) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(DD)V";
			if (Handle != IntPtr.Zero)
				return;
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (x);
			__args [1] = new JniArgumentValue (y);
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}
	}

	[global::Android.Runtime.Register ("org/opencv/core/Size", DoNotGenerateAcw=true)]
	public partial class Size : global::Java.Lang.Object {

		/// <summary>
		/// Getter only, as with Point, although OpenCV's width and height fields are writable.
		/// Size's empty constructor and methods such as area and empty are absent.
		/// </summary>
		[Register ("width")]
		public double Width {
			get { return _members.InstanceFields.GetDoubleValue ("width.D", this); }
		}

		[Register ("height")]
		public double Height {
			get { return _members.InstanceFields.GetDoubleValue ("height.D", this); }
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/core/Size", typeof (Size));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected Size (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		unsafe void Create (string __id, JniArgumentValue* __args)
		{
			if (Handle != IntPtr.Zero)
				return;
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

		[Register (".ctor", "(DD)V", "")]
		public unsafe Size (double width, double height) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (width);
			__args [1] = new JniArgumentValue (height);
			Create ("(DD)V", __args);
		}

		[Register (".ctor", "(Lorg/opencv/core/Point;)V", "")]
		public unsafe Size (global::OpenCV.Core.Point p) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p).Handle);
				Create ("(Lorg/opencv/core/Point;)V", __args);
			} finally {
				global::System.GC.KeepAlive (p);
			}
		}
	}

	[global::Android.Runtime.Register ("org/opencv/core/Scalar", DoNotGenerateAcw=true)]
	public partial class Scalar : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/core/Scalar", typeof (Scalar));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected Scalar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Only the one-value constructor is bound. OpenCV's Scalar also has constructors taking
		/// two, three or four values or a double array, and its public val field.
		/// </summary>
		[Register (".ctor", "(D)V", "")]
		public unsafe Scalar (double v0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(D)V";
			if (Handle != IntPtr.Zero)
				return;
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (v0);
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}
	}

	[global::Android.Runtime.Register ("org/opencv/core/Rect", DoNotGenerateAcw=true)]
	public partial class Rect : global::Java.Lang.Object {

		/// <summary>
		/// Rect, RotatedRect and TermCriteria carry only the handle constructor. None of OpenCV's
		/// constructors, fields or methods for them are bound here.
		/// </summary>
		protected Rect (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("org/opencv/core/RotatedRect", DoNotGenerateAcw=true)]
	public partial class RotatedRect : global::Java.Lang.Object {

		protected RotatedRect (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("org/opencv/core/TermCriteria", DoNotGenerateAcw=true)]
	public partial class TermCriteria : global::Java.Lang.Object {

		protected TermCriteria (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("org/opencv/core/CvType", DoNotGenerateAcw=true)]
	public sealed partial class CvType : global::Java.Lang.Object {

		/// <summary>
		/// Just three constants are present. OpenCV's CvType has one for each depth and channel
		/// count, and static helpers such as makeType, channels and depth.
		/// </summary>
		[Register ("CV_8U")]
		public const int Cv8u = (int) 0;

		[Register ("CV_8UC1")]
		public const int Cv8uc1 = (int) 0;

		[Register ("CV_8UC2")]
		public const int Cv8uc2 = (int) 8;

		internal CvType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("org/opencv/core/Core", DoNotGenerateAcw=true)]
	public sealed partial class Core : global::Java.Lang.Object {

		[Register ("NORM_MINMAX")]
		public const int NormMinmax = (int) 32;

		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/core/Core", typeof (Core));

		internal Core (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register ("normalize", "(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)V", "")]
		public static unsafe void Normalize (global::OpenCV.Core.Mat src, global::OpenCV.Core.Mat dst, double alpha, double beta, int norm_type)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				__args [1] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				__args [2] = new JniArgumentValue (alpha);
				__args [3] = new JniArgumentValue (beta);
				__args [4] = new JniArgumentValue (norm_type);
				_members.StaticMethods.InvokeVoidMethod ("normalize.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)V", __args);
			} finally {
				global::System.GC.KeepAlive (src);
				global::System.GC.KeepAlive (dst);
			}
		}
	}
}
