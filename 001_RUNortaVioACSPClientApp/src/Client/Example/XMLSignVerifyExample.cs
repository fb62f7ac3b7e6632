/*
 * Wraps a Java class so managed code can create it from a ContainerAdapter and call its four
 * overridable XML operations. These operations build a sample DOM document, sign a document with a
 * private key, an X.509 certificate and named signature and digest methods, verify a document, and
 * produce a result. Calls from .NET go through the shared _members table, which finds each Java
 * method by its JNI name and signature and dispatches it virtually. Calls from Java enter the
 * static n_ methods, whose delegates the Get...Handler methods named in each Register attribute
 * build lazily, and these forward to the managed override.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example {
	/// <summary>
	/// DoNotGenerateAcw makes the runtime use the Java class named here as it stands instead of
	/// producing a new Java wrapper class for this type.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/XMLSignVerifyExample", DoNotGenerateAcw=true)]
	public class XMLSignVerifyExample : global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData {
		/// <summary>
		/// Caches the Java class lookup and method IDs for every JNI call in this type, keyed by
		/// the JNI names and signatures in the __id constants.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/XMLSignVerifyExample", typeof (XMLSignVerifyExample));

		/// <summary>
		/// Hides the base class_ref so code in this type reaches this Java class, not the base Java
		/// class.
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

		/// <summary>
		/// Together with ThresholdType, ties dispatch for this peer to this Java class and managed
		/// type.
		/// </summary>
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
		/// Wraps an existing Java object; transfer decides whether this wrapper takes ownership of
		/// javaReference.
		/// </summary>
		protected XMLSignVerifyExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		public unsafe XMLSignVerifyExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V";

			// A nonzero Handle means a Java object is already bound to this instance, so creating
			// another would leave two Java objects for one peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null adapter is passed to Java as a null reference.
				__args [0] = new JniArgumentValue (adapter == null ? IntPtr.Zero : adapter.Handle);
				// The Java object is allocated and bound to this managed instance before its
				// constructor runs, so callbacks made during construction can find this peer.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				// TransferLocalRef lets this wrapper take over the local reference returned by
				// creation.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps adapter reachable until the Java constructor has finished using its
				// handle.
				GC.KeepAlive (adapter);
			}
		}

		/// <summary>
		/// Stays null until Java first needs the createSampleDocument callback; later requests
		/// reuse the same delegate.
		/// </summary>
		static Delegate? cb_createSampleDocument;
#pragma warning disable 0169
		static Delegate GetCreateSampleDocumentHandler ()
		{
			if (cb_createSampleDocument is null)
				cb_createSampleDocument = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CreateSampleDocument);
			return cb_createSampleDocument;
		}

		/// <summary>
		/// Entry point when Java calls createSampleDocument. DoNotTransfer looks up the managed
		/// peer without taking ownership of the caller's reference.
		/// </summary>
		static IntPtr n_CreateSampleDocument (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.XMLSignVerifyExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Hands Java a new local reference to the returned document.
			return JNIEnv.ToLocalJniHandle (__this.CreateSampleDocument ());
		}
#pragma warning restore 0169

		[Register ("createSampleDocument", "()Lorg/w3c/dom/Document;", "GetCreateSampleDocumentHandler")]
		protected override unsafe global::Org.W3c.Dom.IDocument CreateSampleDocument ()
		{
			const string __id = "createSampleDocument.()Lorg/w3c/dom/Document;";

			// Virtual dispatch lets a Java-side override run. The argument pointer is null because
			// the method takes no parameters.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The returned local reference becomes owned by the managed wrapper.
			return global::Java.Lang.Object.GetObject<global::Org.W3c.Dom.IDocument> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		static Delegate? cb_getResult;
#pragma warning disable 0169
		static Delegate GetGetResultHandler ()
		{
			if (cb_getResult is null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
			return cb_getResult;
		}

		/// <summary>
		/// Entry point when Java calls getResult. It forwards to the managed override, which may be
		/// a subclass override.
		/// </summary>
		static void n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.XMLSignVerifyExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GetResult ();
		}
#pragma warning restore 0169

		[Register ("getResult", "()V", "GetGetResultHandler")]
		public override unsafe void GetResult ()
		{
			const string __id = "getResult.()V";

			// Takes no arguments and returns nothing, so the call is only for its Java-side
			// effects.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_signDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_signDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_ is null)
				cb_signDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLL_V) n_SignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_);
			return cb_signDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point when Java calls signDoc. Each object handle becomes a managed wrapper
		/// without taking ownership, and the two strings are read into .NET strings before the
		/// override is called.
		/// </summary>
		static void n_SignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, IntPtr native_privateKey, IntPtr native_cert, IntPtr native_signMethod, IntPtr native_digestMethod)
		{
			var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.XMLSignVerifyExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var doc = global::Java.Lang.Object.GetObject<global::Org.W3c.Dom.IDocument> (native_doc, JniHandleOwnership.DoNotTransfer)!;
			var privateKey = global::Java.Lang.Object.GetObject<global::Java.Security.IPrivateKey> (native_privateKey, JniHandleOwnership.DoNotTransfer)!;
			var cert = global::Java.Lang.Object.GetObject<global::Java.Security.Cert.X509Certificate> (native_cert, JniHandleOwnership.DoNotTransfer)!;
			string? signMethod = JNIEnv.GetString (native_signMethod, JniHandleOwnership.DoNotTransfer);
			string? digestMethod = JNIEnv.GetString (native_digestMethod, JniHandleOwnership.DoNotTransfer);
			__this.SignDoc (doc, privateKey, cert, signMethod!, digestMethod!);
		}
#pragma warning restore 0169

		[Register ("signDoc", "(Lorg/w3c/dom/Document;Ljava/security/PrivateKey;Ljava/security/cert/X509Certificate;Ljava/lang/String;Ljava/lang/String;)V", "GetSignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_Handler")]
		protected override unsafe void SignDoc (global::Org.W3c.Dom.IDocument doc, global::Java.Security.IPrivateKey privateKey, global::Java.Security.Cert.X509Certificate cert, string signMethod, string digestMethod)
		{
			const string __id = "signDoc.(Lorg/w3c/dom/Document;Ljava/security/PrivateKey;Ljava/security/cert/X509Certificate;Ljava/lang/String;Ljava/lang/String;)V";
			// The method names must be Java strings for the call. These new local references are
			// deleted in the finally block so repeated calls do not fill the local reference
			// table.
			IntPtr native_signMethod = JNIEnv.NewString (signMethod);
			IntPtr native_digestMethod = JNIEnv.NewString (digestMethod);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				// The interface types are cast to Java.Lang.Object to reach their handles. A null
				// argument becomes a null Java reference.
				__args [0] = new JniArgumentValue (doc == null ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue (privateKey == null ? IntPtr.Zero : ((global::Java.Lang.Object) privateKey).Handle);
				__args [2] = new JniArgumentValue (cert == null ? IntPtr.Zero : ((global::Java.Lang.Object) cert).Handle);
				__args [3] = new JniArgumentValue (native_signMethod);
				__args [4] = new JniArgumentValue (native_digestMethod);
				// Argument order must match the JNI signature: document, key, certificate, sign
				// method, digest method.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_signMethod);
				JNIEnv.DeleteLocalRef (native_digestMethod);
				// Keeps the wrapped objects alive until Java has returned, because only their raw
				// handles were passed.
				GC.KeepAlive (doc);
				GC.KeepAlive (privateKey);
				GC.KeepAlive (cert);
			}
		}

		static Delegate? cb_verifyDoc_Lorg_w3c_dom_Document_;
#pragma warning disable 0169
		static Delegate GetVerifyDoc_Lorg_w3c_dom_Document_Handler ()
		{
			if (cb_verifyDoc_Lorg_w3c_dom_Document_ is null)
				cb_verifyDoc_Lorg_w3c_dom_Document_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_VerifyDoc_Lorg_w3c_dom_Document_);
			return cb_verifyDoc_Lorg_w3c_dom_Document_;
		}

		/// <summary>
		/// Entry point when Java calls verifyDoc. It returns the managed override's verdict to Java
		/// as its boolean result.
		/// </summary>
		static bool n_VerifyDoc_Lorg_w3c_dom_Document_ (IntPtr jnienv, IntPtr native__this, IntPtr native_doc)
		{
			var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.XMLSignVerifyExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var doc = global::Java.Lang.Object.GetObject<global::Org.W3c.Dom.IDocument> (native_doc, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.VerifyDoc (doc);
			return __ret;
		}
#pragma warning restore 0169

		[Register ("verifyDoc", "(Lorg/w3c/dom/Document;)Z", "GetVerifyDoc_Lorg_w3c_dom_Document_Handler")]
		protected override unsafe bool VerifyDoc (global::Org.W3c.Dom.IDocument doc)
		{
			const string __id = "verifyDoc.(Lorg/w3c/dom/Document;)Z";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (doc == null ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				// Returns the Java method's boolean directly. The finally block still runs to keep
				// doc alive through the call.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				GC.KeepAlive (doc);
			}
		}

	}
}
