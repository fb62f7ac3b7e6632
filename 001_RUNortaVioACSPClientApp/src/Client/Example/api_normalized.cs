/*
 * Exposes four Java classes to managed code through JNI peers: three example operations that are
 * built from a ContainerAdapter and share a no-argument getResult, plus a socket client with
 * request and parsing helpers. Every type keeps one static JniPeerMembers table that resolves its
 * Java class and finds methods by name and JNI signature. The public wrappers pack managed
 * arguments into JniArgumentValue slots, call into Java, and release local references in finally
 * blocks. Calls also run the other way: for each instance method, a lazily cached delegate lets
 * Java reach a static n_ callback that finds the managed peer and calls the virtual method, so a
 * managed override answers calls made from Java. Constructors allocate the Java object, attach its
 * handle to the managed peer, and only then run the Java constructor.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example {
	/// <summary>
	/// DoNotGenerateAcw tells the Android build not to emit a Java callable wrapper, because the
	/// Java class named in Register already exists and this type only mirrors it.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/ChangePasswordExample", DoNotGenerateAcw=true)]
	public class ChangePasswordExample : RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData {


		/// <summary>
		/// The Java field name is given here, while the lookup below uses "NEW_PASSWORD.[C", which
		/// is the name plus the JNI type code for char[].
		/// </summary>
		[global::Android.Runtime.Register ("NEW_PASSWORD")]
		public static global::System.Collections.Generic.IList<char> NewPassword {
			// Each read fetches the static field again and wraps the returned local reference;
			// TransferLocalRef hands that reference to the wrapper, so this getter does not delete
			// it.
			get { return (global::System.Collections.Generic.IList<char>) global::Android.Runtime.JavaArray<char>.FromJniHandle (_members.StaticFields.GetObjectValue ("NEW_PASSWORD.[C").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		/// <summary>
		/// One peer table per type, created with the type's own Java class name, so method lookups
		/// resolve against this class and not against SignData.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/ChangePasswordExample", typeof (ChangePasswordExample));

		/// <summary>
		/// "new" hides the base type's class_ref, so code in this type that needs the raw jclass
		/// gets this class and not the parent's.
		/// </summary>
		internal static new IntPtr class_ref {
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
		/// Used by the runtime to wrap a Java object that already exists; transfer states whether
		/// the wrapper takes over javaReference.
		/// </summary>
		protected ChangePasswordExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// The empty connector string means Java has no callback route into this constructor; it is
		/// called only from managed code.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		public unsafe ChangePasswordExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when the runtime is running this constructor for a
			// Java-created object, so the method returns here instead of making a second Java
			// instance.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null adapter becomes a Java null, passed as IntPtr.Zero.
				__args [0] = new JniArgumentValue ((adapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				// Passing GetType() rather than this class lets a managed subclass get a Java
				// object of its own Java type.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this.GetType (), __args);
				// The handle is attached before the Java constructor runs, so any virtual call the
				// Java constructor makes back into managed code can already find this peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor on the object allocated by StartCreateInstance, with
				// the same signature and arguments.
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				// Keeps adapter reachable until the Java constructor has returned, since Java used
				// only its raw handle.
				global::System.GC.KeepAlive (adapter);
			}
		}

		/// <summary>
		/// Cached so every registration of getResult reuses one delegate.
		/// </summary>
		static Delegate cb_getResult;
#pragma warning disable 0169
		static Delegate GetGetResultHandler ()
		{
			// Built on the first request and then reused; JNINativeWrapper wraps n_GetResult so
			// managed exceptions are handled at the JNI boundary.
			if (cb_getResult == null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
			return cb_getResult;
		}

		/// <summary>
		/// Entry point Java calls for getResult(); it maps the Java this to its managed peer
		/// without taking over the reference and dispatches virtually, so a managed override runs.
		/// </summary>
		static void n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.ChangePasswordExample __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.ChangePasswordExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GetResult ();
		}
#pragma warning restore 0169

		/// <summary>
		/// The third argument names the handler method above, which supplies the delegate Java uses
		/// when a managed subclass overrides this method.
		/// </summary>
		[global::Android.Runtime.Register ("getResult", "()V", "GetGetResultHandler")]
		public override unsafe void GetResult ()
		{
			// No arguments, so the argument pointer is null.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("getResult.()V", this, null);
		}

		/// <summary>
		/// Separate cache for the overload that takes a listener, because each JNI signature needs
		/// its own delegate.
		/// </summary>
		static Delegate cb_getResult_Lru_NortaVio_ACSPClientApp_client_example_base_FinalListener_;
#pragma warning disable 0169
		static Delegate GetGetResult_Lru_NortaVio_ACSPClientApp_client_example_base_FinalListener_Handler ()
		{
			if (cb_getResult_Lru_NortaVio_ACSPClientApp_client_example_base_FinalListener_ == null)
				cb_getResult_Lru_NortaVio_ACSPClientApp_client_example_base_FinalListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_GetResult_Lru_NortaVio_ACSPClientApp_client_example_base_FinalListener_);
			return cb_getResult_Lru_NortaVio_ACSPClientApp_client_example_base_FinalListener_;
		}

		/// <summary>
		/// Callback for getResult(FinalListener); both references stay owned by Java
		/// (DoNotTransfer).
		/// </summary>
		static void n_GetResult_Lru_NortaVio_ACSPClientApp_client_example_base_FinalListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.ChangePasswordExample __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.ChangePasswordExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java listener is looked up as the managed IFinalListener interface, so a
			// Java-side listener comes back wrapped and a managed one comes back as itself.
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.IFinalListener listener = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.IFinalListener> (native_listener, JniHandleOwnership.DoNotTransfer)!;
			__this.GetResult (listener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Declared virtual here, since unlike the no-argument GetResult it does not override a
		/// base member.
		/// </summary>
		[global::Android.Runtime.Register ("getResult", "(Lru/NortaVio/ACSPClientApp/client/example/base/FinalListener;)V", "GetGetResult_Lru_NortaVio_ACSPClientApp_client_example_base_FinalListener_Handler")]
		public virtual unsafe void GetResult (global::RU.NortaVio.ACSPClientApp.Client.Example.Base.IFinalListener listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast to Java.Lang.Object gives the listener's JNI handle; a null listener is
				// passed as Java null.
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("getResult.(Lru/NortaVio/ACSPClientApp/client/example/base/FinalListener;)V", this, __args);
			} finally {
				// Keeps listener alive until the Java call returns, because only its handle
				// crossed into Java.
				global::System.GC.KeepAlive (listener);
			}
		}

	}
}

namespace RU.NortaVio.ACSPClientApp.Client.Example {
	/// <summary>
	/// Same shape as ChangePasswordExample but without the static field and the listener overload;
	/// it also extends SignData and is built from a ContainerAdapter.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/CheckCertStatusExample", DoNotGenerateAcw=true)]
	public class CheckCertStatusExample : RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData {

		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/CheckCertStatusExample", typeof (CheckCertStatusExample));

		internal static new IntPtr class_ref {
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

		protected CheckCertStatusExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Same creation sequence as the other example classes: skip if a handle already exists,
		/// allocate with this type, set the handle, then run the Java constructor.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		public unsafe CheckCertStatusExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((adapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (adapter);
			}
		}

		/// <summary>
		/// Each class keeps its own delegate cache, since the static fields are not shared with
		/// SignData or its other subclasses.
		/// </summary>
		static Delegate cb_getResult;
#pragma warning disable 0169
		static Delegate GetGetResultHandler ()
		{
			if (cb_getResult == null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
			return cb_getResult;
		}

		static void n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.CheckCertStatusExample __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.CheckCertStatusExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GetResult ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Overrides the base GetResult, and the call is resolved by name and signature against
		/// this class's Java type.
		/// </summary>
		[global::Android.Runtime.Register ("getResult", "()V", "GetGetResultHandler")]
		public override unsafe void GetResult ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("getResult.()V", this, null);
		}

	}
}

namespace RU.NortaVio.ACSPClientApp.Client.Example {
	/// <summary>
	/// Built from a ContainerAdapter like the signing examples, but extends EncryptDecryptData
	/// rather than SignData.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/ClassicEncryptDecryptExample", DoNotGenerateAcw=true)]
	public class ClassicEncryptDecryptExample : RU.NortaVio.ACSPClientApp.Client.Example.Base.EncryptDecryptData {

		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/ClassicEncryptDecryptExample", typeof (ClassicEncryptDecryptExample));

		internal static new IntPtr class_ref {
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

		protected ClassicEncryptDecryptExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		public unsafe ClassicEncryptDecryptExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((adapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (adapter);
			}
		}

		static Delegate cb_getResult;
#pragma warning disable 0169
		static Delegate GetGetResultHandler ()
		{
			if (cb_getResult == null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
			return cb_getResult;
		}

		static void n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.ClassicEncryptDecryptExample __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.ClassicEncryptDecryptExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GetResult ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("getResult", "()V", "GetGetResultHandler")]
		public override unsafe void GetResult ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("getResult.()V", this, null);
		}

	}
}

namespace RU.NortaVio.ACSPClientApp.Client.Example {
	/// <summary>
	/// Java.Lang.Object is the direct base, so unlike the example classes this peer has no project
	/// base class.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/Client", DoNotGenerateAcw=true)]
	public class Client : global::Java.Lang.Object {
		/// <summary>
		/// Java compile-time constants are copied into managed consts, so reading them needs no JNI
		/// call.
		/// </summary>
		[global::Android.Runtime.Register ("DEFAULT_TIMEOUT")]
		public const int DefaultTimeout = 1000;
		/// <summary>
		/// CRLF twice, the sequence that ends an HTTP header block.
		/// </summary>
		[global::Android.Runtime.Register ("http_header_separator")]
		public const string HttpHeaderSeparator = "\r\n\r\n";

		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/Client", typeof (Client));

		internal static new IntPtr class_ref {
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
		/// Wraps an existing Java Client reference; transfer says whether this wrapper owns it.
		/// </summary>
		protected Client (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Signature (String, int) void: the host name goes as a Java string and p as a JNI int.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;I)V", "")]
		public unsafe Client (string hostname, int p)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// NewString makes a local reference to a Java copy of hostname; that local reference
			// must be freed once the constructor call is done.
			IntPtr native_hostname = JNIEnv.NewString (hostname);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_hostname);
				// p is passed as a plain int, with no conversion or range check here.
				__args [1] = new JniArgumentValue (p);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;I)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;I)V", this, __args);
			} finally {
				// Freed in finally so the local reference goes away even if the Java constructor
				// throws; the managed string needs no KeepAlive because Java got its own copy.
				JNIEnv.DeleteLocalRef (native_hostname);
			}
		}

		/// <summary>
		/// Delegate cache for Java calls to get(SSLContext, String).
		/// </summary>
		static Delegate cb_get_Ljavax_net_ssl_SSLContext_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGet_Ljavax_net_ssl_SSLContext_Ljava_lang_String_Handler ()
		{
			if (cb_get_Ljavax_net_ssl_SSLContext_Ljava_lang_String_ == null)
				cb_get_Ljavax_net_ssl_SSLContext_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_I) n_Get_Ljavax_net_ssl_SSLContext_Ljava_lang_String_);
			return cb_get_Ljavax_net_ssl_SSLContext_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java arguments to managed ones and returns the managed Get result straight
		/// to Java as a JNI int.
		/// </summary>
		static int n_Get_Ljavax_net_ssl_SSLContext_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_sslContext, IntPtr native_fileName)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Client __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Client> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wrapped without taking ownership, since the reference belongs to the Java caller.
			global::Javax.Net.Ssl.SSLContext? sslContext = global::Java.Lang.Object.GetObject<global::Javax.Net.Ssl.SSLContext> (native_sslContext, JniHandleOwnership.DoNotTransfer);
			string? fileName = JNIEnv.GetString (native_fileName, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.Get (sslContext, fileName);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes an SSLContext and a file name to Java get and returns the int it gives back.
		/// </summary>
		[global::Android.Runtime.Register ("get", "(Ljavax/net/ssl/SSLContext;Ljava/lang/String;)I", "GetGet_Ljavax_net_ssl_SSLContext_Ljava_lang_String_Handler")]
		public virtual unsafe int Get (global::Javax.Net.Ssl.SSLContext? sslContext, string? fileName)
		{
			IntPtr native_fileName = JNIEnv.NewString (fileName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null context is passed as Java null.
				__args [0] = new JniArgumentValue ((sslContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sslContext).Handle);
				__args [1] = new JniArgumentValue (native_fileName);
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("get.(Ljavax/net/ssl/SSLContext;Ljava/lang/String;)I", this, __args);
				return __ret;
			} finally {
				// The string's local reference is freed and the context kept alive until this
				// point, after the Java call has returned.
				JNIEnv.DeleteLocalRef (native_fileName);
				global::System.GC.KeepAlive (sslContext);
			}
		}

		/// <summary>
		/// Static methods cannot be overridden, so no connector handler is registered and the call
		/// goes straight to Java.
		/// </summary>
		[global::Android.Runtime.Register ("parseAnswer", "(Ljava/lang/String;)I", "")]
		public static unsafe int ParseAnswer (string? str)
		{
			IntPtr native_str = JNIEnv.NewString (str);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_str);
				// Called through StaticMethods on this class, with no instance, and returns the
				// int from Java as is.
				var __rm = _members.StaticMethods.InvokeInt32Method ("parseAnswer.(Ljava/lang/String;)I", __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_str);
			}
		}

		/// <summary>
		/// Delegate cache for Java calls to proc(Socket, String).
		/// </summary>
		static Delegate cb_proc_Ljava_net_Socket_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetProc_Ljava_net_Socket_Ljava_lang_String_Handler ()
		{
			if (cb_proc_Ljava_net_Socket_Ljava_lang_String_ == null)
				cb_proc_Ljava_net_Socket_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_I) n_Proc_Ljava_net_Socket_Ljava_lang_String_);
			return cb_proc_Ljava_net_Socket_Ljava_lang_String_;
		}

		/// <summary>
		/// Turns the socket handle and file string into managed values and passes Proc's int result
		/// back to Java.
		/// </summary>
		static int n_Proc_Ljava_net_Socket_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_soc, IntPtr native_file)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Client __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Client> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Net.Socket? soc = global::Java.Lang.Object.GetObject<global::Java.Net.Socket> (native_soc, JniHandleOwnership.DoNotTransfer);
			string? @file = JNIEnv.GetString (native_file, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.Proc (soc, @file);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Java takes the socket as java.net.Socket, so it is passed by handle and not wrapped in a
		/// .NET stream.
		/// </summary>
		[global::Android.Runtime.Register ("proc", "(Ljava/net/Socket;Ljava/lang/String;)I", "GetProc_Ljava_net_Socket_Ljava_lang_String_Handler")]
		public virtual unsafe int Proc (global::Java.Net.Socket? soc, string @file)
		{
			IntPtr native_file = JNIEnv.NewString (@file);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((soc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) soc).Handle);
				__args [1] = new JniArgumentValue (native_file);
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("proc.(Ljava/net/Socket;Ljava/lang/String;)I", this, __args);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_file);
				global::System.GC.KeepAlive (soc);
			}
		}

		/// <summary>
		/// The Java parameter is an InputStream, but a .NET Stream is accepted here and adapted at
		/// the call.
		/// </summary>
		[global::Android.Runtime.Register ("readBody", "(Ljava/io/InputStream;I)[B", "")]
		public static unsafe byte[] ReadBody (global::System.IO.Stream? @in, int len)
		{
			// Wraps the .NET stream in a Java InputStream adapter and returns a local reference,
			// which is freed in finally.
			IntPtr native_in = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (@in);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_in);
				__args [1] = new JniArgumentValue (len);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("readBody.(Ljava/io/InputStream;I)[B", __args);
				// GetArray turns the returned Java byte[] into a managed byte[]; TransferLocalRef
				// means the returned local reference is released during that step.
				return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// The adapter reference is freed and the stream kept alive only after Java has
				// finished reading from it.
				JNIEnv.DeleteLocalRef (native_in);
				global::System.GC.KeepAlive (@in);
			}
		}

		/// <summary>
		/// Delegate cache for Java calls to readHeader(InputStream, byte[]).
		/// </summary>
		static Delegate cb_readHeader_Ljava_io_InputStream_arrayB;
#pragma warning disable 0169
		static Delegate GetReadHeader_Ljava_io_InputStream_arrayBHandler ()
		{
			if (cb_readHeader_Ljava_io_InputStream_arrayB == null)
				cb_readHeader_Ljava_io_InputStream_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_ReadHeader_Ljava_io_InputStream_arrayB);
			return cb_readHeader_Ljava_io_InputStream_arrayB;
		}

		/// <summary>
		/// Java arrays are not shared with managed arrays, so this callback copies end into a
		/// managed array, runs ReadHeader, and copies end back afterwards.
		/// </summary>
		static IntPtr n_ReadHeader_Ljava_io_InputStream_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native__in, IntPtr native_end)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Client __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Client> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.IO.Stream? @in = global::Android.Runtime.InputStreamInvoker.FromJniHandle (native__in, JniHandleOwnership.DoNotTransfer);
			// A Java null end gives a null managed array, and the copy-back below is then skipped.
			byte[]? end = (byte[]?) JNIEnv.GetArray (native_end, JniHandleOwnership.DoNotTransfer, typeof (byte));
			IntPtr __ret = JNIEnv.NewArray (__this.ReadHeader (@in, end));
			// Writes any changes ReadHeader made to end back into the caller's Java array, so Java
			// sees them as it would with a pass-by-reference buffer.
			if (end != null) {
				JNIEnv.CopyArray (end, native_end);
			}
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// end goes both ways: it is copied to Java before the call and copied back after, so
		/// changes Java makes to it reach the caller's array.
		/// </summary>
		[global::Android.Runtime.Register ("readHeader", "(Ljava/io/InputStream;[B)[B", "GetReadHeader_Ljava_io_InputStream_arrayBHandler")]
		public virtual unsafe byte[] ReadHeader (global::System.IO.Stream? @in, byte[]? end)
		{
			IntPtr native_in = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (@in);
			// Makes a Java copy of end; with a null end nothing is copied back below.
			IntPtr native_end = JNIEnv.NewArray (end);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_in);
				__args [1] = new JniArgumentValue (native_end);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("readHeader.(Ljava/io/InputStream;[B)[B", this, __args);
				// The returned Java byte[] is copied into a new managed array, separate from end.
				return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				JNIEnv.DeleteLocalRef (native_in);
				// The copy back has to happen before the local reference is deleted, or the Java
				// array would no longer be reachable.
				if (end != null) {
					JNIEnv.CopyArray (native_end, end);
					JNIEnv.DeleteLocalRef (native_end);
				}
				global::System.GC.KeepAlive (@in);
				global::System.GC.KeepAlive (end);
			}
		}

		/// <summary>
		/// Delegate cache for Java calls to setTimeout(int).
		/// </summary>
		static Delegate cb_setTimeout_I;
#pragma warning disable 0169
		static Delegate GetSetTimeout_IHandler ()
		{
			if (cb_setTimeout_I == null)
				cb_setTimeout_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetTimeout_I);
			return cb_setTimeout_I;
		}

		/// <summary>
		/// Primitive int arguments come across directly, so the only lookup needed is the peer.
		/// </summary>
		static void n_SetTimeout_I (IntPtr jnienv, IntPtr native__this, int t)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Client __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Client> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetTimeout (t);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes t to the Java setTimeout as is; this wrapper does no range check.
		/// </summary>
		[global::Android.Runtime.Register ("setTimeout", "(I)V", "GetSetTimeout_IHandler")]
		public virtual unsafe void SetTimeout (int t)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (t);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setTimeout.(I)V", this, __args);
		}

	}
}
