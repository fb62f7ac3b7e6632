/*
 * Exposes a Java TLS-data class, derived from EncryptDecryptData, to managed code through JNI,
 * with its own member table keyed by the TLS class name. Managed code can create a Java peer from
 * a ContainerAdapter and override createSSLContext; Java calls to that method return into the
 * override through a cached callback delegate. A .NET Stream can be passed to the static logData
 * method as a Java InputStream. TLSDataInvoker is the concrete type used to wrap Java instances
 * when no managed subclass applies.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Base
{
	/// <summary>
	/// Binds this abstract class to the existing Java class of the same JNI name, with no Java
	/// wrapper class produced.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/base/TLSData", DoNotGenerateAcw=true)]
	public abstract class TLSData : global::RU.NortaVio.ACSPClientApp.Client.Example.Base.EncryptDecryptData
	{
		/// <summary>
		/// Callback delegate for createSSLContext, created on first use by
		/// GetCreateSSLContextHandler.
		/// </summary>
		static Delegate? cb_createSSLContext;

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. The transfer argument decides whether the reference is
		/// taken over.
		/// </summary>
		protected TLSData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Creates the Java object through the constructor that takes only a ContainerAdapter. The
		/// early return and the allocate, attach, construct order match the SignData constructor.
		/// </summary>
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		protected unsafe TLSData (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter? adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			try {
				if (Handle != IntPtr.Zero)
					return;

				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (adapter);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				GC.KeepAlive (adapter);
			}
		}

#pragma warning disable 0169
		static Delegate GetCreateSSLContextHandler ()
		{
			if (cb_createSSLContext is null)
				cb_createSSLContext = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CreateSSLContext);
			return cb_createSSLContext;
		}

		/// <summary>
		/// Java-to-managed entry for createSSLContext. It resolves this without taking the caller's
		/// reference, runs the managed override and returns its SSLContext as a new local
		/// reference.
		/// </summary>
		static IntPtr n_CreateSSLContext (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.TLSData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.TLSData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.CreateSSLContext ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Protected and virtual, so a subclass can supply its own SSL context. Without an override
		/// the call goes to the Java implementation.
		/// </summary>
		[Register ("createSSLContext", "()Ljavax/net/ssl/SSLContext;", "GetCreateSSLContextHandler")]
		protected virtual unsafe global::Javax.Net.Ssl.SSLContext? CreateSSLContext ()
		{
			const string __id = "createSSLContext.()Ljavax/net/ssl/SSLContext;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Javax.Net.Ssl.SSLContext> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[global::Android.Runtime.Register ("logData", "(Ljava/io/InputStream;)V", "")]
		public static unsafe void LogData (global::System.IO.Stream? inputStream)
		{
			// Wraps the managed stream as a Java InputStream and yields a local reference to it
			// for the call.
			IntPtr native_inputStream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (inputStream);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_inputStream);
				_members.StaticMethods.InvokeVoidMethod ("logData.(Ljava/io/InputStream;)V", __args);
			} finally {
				// Deletes only the local reference. The managed stream is kept reachable until the
				// Java call has returned.
				JNIEnv.DeleteLocalRef (native_inputStream);
				GC.KeepAlive (inputStream);
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/base/TLSData", typeof (TLSData));
	}

	/// <summary>
	/// Concrete type the runtime uses to wrap a Java TLSData object when no managed subclass
	/// matches.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/base/TLSData", DoNotGenerateAcw=true)]
	internal class TLSDataInvoker : TLSData {

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Member table registered with the invoker type, so calls on an invoker dispatch
		/// virtually.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/base/TLSData", typeof (TLSDataInvoker));

		public TLSDataInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Implements the abstract getResult by calling the Java method virtually on the wrapped
		/// object.
		/// </summary>
		[Register ("getResult", "()V", "GetGetResultHandler")]
		public override unsafe void GetResult ()
		{
			const string __id = "getResult.()V";
			try {
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
			} finally {
			}
		}

	}
}
