/*
 * Forwards logging calls to static methods of a Java Logger class. Init receives Resources, an
 * EditText for the log and a TextView for the status, and hands them to the Java side. Clear, Log,
 * SetStatusOK and SetStatusFailed carry no view references of their own; whatever views they
 * affect are the ones held by the Java class. No order between Init and the other calls is
 * enforced here.
 */
using System;
using Android.Runtime;
using Android.Content.Res;
using Android.Widget;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Util {

	[global::Android.Runtime.RegisterAttribute ("ru/NortaVio/ACSPClientApp/util/Logger", DoNotGenerateAcw=true)]
	public class Logger : global::Java.Lang.Object {
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used only when wrapping an existing Java Logger object. No constructor here creates one.
		/// </summary>
		protected Logger (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.RegisterAttribute ("clear", "()V", "")]
		public unsafe static void Clear ()
		{
			const string __id = "clear.()V";
			_members.StaticMethods.InvokeVoidMethod (__id, null);
		}

		/// <summary>
		/// All three objects are passed by handle, and a null argument reaches Java as null.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("init", "(Landroid/content/res/Resources;Landroid/widget/EditText;Landroid/widget/TextView;)V", "")]
		public unsafe static void Init (global::Android.Content.Res.Resources? resources, global::Android.Widget.EditText? log, global::Android.Widget.TextView? status)
		{
			const string __id = "init.(Landroid/content/res/Resources;Landroid/widget/EditText;Landroid/widget/TextView;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((resources == null) ? IntPtr.Zero : ((global::Java.Lang.Object) resources).Handle);
				__args [1] = new JniArgumentValue ((log == null) ? IntPtr.Zero : ((global::Java.Lang.Object) log).Handle);
				__args [2] = new JniArgumentValue ((status == null) ? IntPtr.Zero : ((global::Java.Lang.Object) status).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Each wrapper is kept reachable until the Java call ends, so none of the three
				// Java peers can be collected in the middle of the call.
				global::System.GC.KeepAlive (resources);
				global::System.GC.KeepAlive (log);
				global::System.GC.KeepAlive (status);
			}
		}

		/// <summary>
		/// The JNI signature ([BZ)V selects the byte-array overload of the Java log method, taking
		/// a byte[] and a boolean. The string overload below uses a different signature.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("log", "([BZ)V", "")]
		public unsafe static void Log (byte[]? message, bool base64)
		{
			const string __id = "log.([BZ)V";
			// NewArray copies the managed bytes into a new Java byte array for the call.
			IntPtr native_message = JNIEnv.NewArray (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_message);
				__args [1] = new JniArgumentValue (base64);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// After the call, the Java array is copied back into the caller's array, so any
				// change the Java method makes to the bytes becomes visible to the caller. The
				// copy and the local reference release happen only when a non-null array was
				// passed.
				if (message != null) {
					JNIEnv.CopyArray (native_message, message);
					JNIEnv.DeleteLocalRef (native_message);
				}
				global::System.GC.KeepAlive (message);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("log", "(Ljava/lang/String;)V", "")]
		public unsafe static void Log (string? message)
		{
			const string __id = "log.(Ljava/lang/String;)V";
			// The message becomes a local Java string, which is deleted in finally whether or not
			// the call throws.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_message);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
			}
		}

		/// <summary>
		/// SetStatusFailed and SetStatusOK each call a no-argument Java method and pass no data.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("setStatusFailed", "()V", "")]
		public unsafe static void SetStatusFailed ()
		{
			const string __id = "setStatusFailed.()V";
			_members.StaticMethods.InvokeVoidMethod (__id, null);
		}

		[global::Android.Runtime.RegisterAttribute ("setStatusOK", "()V", "")]
		public unsafe static void SetStatusOK ()
		{
			const string __id = "setStatusOK.()V";
			_members.StaticMethods.InvokeVoidMethod (__id, null);
		}

		/// <summary>
		/// This single member table resolves the Java Logger class for every static call in this
		/// class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/util/Logger", typeof (Logger));
	}
}
