// Stand-in for the C# peer of OpenCV's Android helpers (org.opencv.android.Utils) that the app's
// document scanner calls, in the binding's generated style; its Java side is JavaSide/Utils.cs.
using System;
using Android.Runtime;
using Java.Interop;

namespace OpenCV.Android {

	[global::Android.Runtime.Register ("org/opencv/android/Utils", DoNotGenerateAcw=true)]
	public partial class Utils : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("org/opencv/android/Utils", typeof (Utils));

		protected Utils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Only the two-argument form is bound here, unlike OpenCV's Utils, which also has
		/// bitmapToMat(Bitmap, Mat, boolean) with an unPremultiplyAlpha flag and matToBitmap(Mat,
		/// Bitmap, boolean) with a premultiplyAlpha flag.
		/// </summary>
		[Register ("bitmapToMat", "(Landroid/graphics/Bitmap;Lorg/opencv/core/Mat;)V", "")]
		public static unsafe void BitmapToMat (global::Android.Graphics.Bitmap bmp, global::OpenCV.Core.Mat mat)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((bmp == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bmp).Handle);
				__args [1] = new JniArgumentValue ((mat == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mat).Handle);
				_members.StaticMethods.InvokeVoidMethod ("bitmapToMat.(Landroid/graphics/Bitmap;Lorg/opencv/core/Mat;)V", __args);
			} finally {
				global::System.GC.KeepAlive (bmp);
				global::System.GC.KeepAlive (mat);
			}
		}

		[Register ("matToBitmap", "(Lorg/opencv/core/Mat;Landroid/graphics/Bitmap;)V", "")]
		public static unsafe void MatToBitmap (global::OpenCV.Core.Mat mat, global::Android.Graphics.Bitmap bmp)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((mat == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mat).Handle);
				__args [1] = new JniArgumentValue ((bmp == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bmp).Handle);
				_members.StaticMethods.InvokeVoidMethod ("matToBitmap.(Lorg/opencv/core/Mat;Landroid/graphics/Bitmap;)V", __args);
			} finally {
				global::System.GC.KeepAlive (mat);
				global::System.GC.KeepAlive (bmp);
			}
		}
	}
}
