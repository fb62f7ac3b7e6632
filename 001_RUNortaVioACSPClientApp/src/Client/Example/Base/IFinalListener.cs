/*
 * Maps a one-method Java completion listener onto a .NET interface and provides an invoker for
 * Java objects that implement it. When a managed class implements the interface, Java reaches it
 * through `n_OnComplete`, which finds the managed peer and calls `OnComplete`. When managed code
 * holds a Java implementation, `IFinalListenerInvoker.OnComplete` looks up the method id on the
 * object's runtime class and calls it through JNI. The invoker checks the object's type before
 * construction and holds a global class reference until `Dispose` releases it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Base {
	// Metadata.xml XPath interface reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/interface[@name='FinalListener']"
	[Register ("ru/NortaVio/ACSPClientApp/client/example/base/FinalListener", "", "RU.NortaVio.ACSPClientApp.Client.Example.Base.IFinalListenerInvoker")]
	public interface IFinalListener : IJavaObject, global::Java.Interop.IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/interface[@name='FinalListener']/method[@name='onComplete' and count(parameter)=0]"
		[Register ("onComplete", "()V", "GetOnCompleteHandler:RU.NortaVio.ACSPClientApp.Client.Example.Base.IFinalListenerInvoker, Library_NortaVio")]
		void OnComplete ();
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/interface[@name='FinalListener']"
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/base/FinalListener", DoNotGenerateAcw=true)]
	internal class IFinalListenerInvoker : global::Java.Lang.Object, IFinalListener {

		/// <summary>
		/// Class handle of the listener interface itself, owned by `_members`. `Validate` uses it
		/// for the type check.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Returns the runtime class of the wrapped object held in `class_ref`, not the
			// interface class.
			get { return class_ref; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class. Each instance owns its own, and
		/// `Dispose` deletes it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Member table keyed by the interface's JNI name and bound to the invoker's managed type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/base/FinalListener", typeof (IFinalListenerInvoker));

		public static IFinalListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IFinalListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor stores the handle. A Java object that does not
		/// implement the listener interface is rejected with an `InvalidCastException` naming both
		/// types.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "ru.NortaVio.ACSPClientApp.client.example.base.FinalListener"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference once, then zeroes it so a repeated `Dispose` does not
		/// delete it again.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IFinalListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// `GetObjectClass` yields a local reference that is only valid in the current JNI
			// frame. It is promoted to a global reference so it can outlive the frame, and then
			// the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (this.Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onComplete;
#pragma warning disable SYSLIB1096
		static Delegate GetOnCompleteHandler ()
		{
			if (cb_onComplete == null)
				cb_onComplete = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_OnComplete));
			return cb_onComplete;
		}
#pragma warning restore SYSLIB1096

		/// <summary>
		/// Java calls this entry point when a managed class implements the listener. It looks up
		/// the existing managed peer without taking the caller's reference and forwards the call.
		/// </summary>
		static void n_OnComplete (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.Base.IFinalListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnComplete ();
		}

		/// <summary>
		/// Method id cached per instance. It is looked up against the runtime class on the first
		/// call and reused on later calls.
		/// </summary>
		IntPtr id_onComplete;
		public void OnComplete ()
		{
			if (id_onComplete == IntPtr.Zero)
				id_onComplete = JNIEnv.GetMethodID (class_ref, "onComplete", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onComplete);
		}

	}
}
