/*
 * Exposes a Java class to .NET as an abstract managed peer, reaching each Java member through JNI
 * by its name and type signature in the shared _members table. Managed calls into Java go through
 * InvokeVirtualObjectMethod or the instance field accessors. Java calls into managed overrides
 * enter through the static n_ methods, whose delegates are built lazily by the Get...Handler
 * methods named in each Register attribute. A subclass must supply CreateSampleDocument, SignDoc
 * and VerifyDoc, and may override CreateDocFactory and PrepareLogXML, so Java code calling those
 * methods runs the subclass's code. The peer gets its Java handle either by wrapping an existing
 * reference or by the adapter constructor creating a new Java instance.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;


namespace RU.NortaVio.ACSPClientApp.Client.Example.Base {
	// Metadata.xml XPath class reference: path="/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']"
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/base/XMLData", DoNotGenerateAcw=true)]
	public abstract partial class XMLData : global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData {

		/// <summary>
		/// Hides the base class's member of the same name, so code in this class resolves to
		/// XMLData's own Java class handle rather than SignData's.
		/// </summary>
		internal new static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this type's member table makes base-class lookups resolve ids against
		/// XMLData's Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Both threshold members report this binding's own Java class and managed type, taken from
		/// _members.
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
		/// Ties the JNI class name to typeof(XMLData); every method id and field id below is looked
		/// up through this one table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/base/XMLData", typeof (XMLData));

		/// <summary>
		/// Wraps an existing Java object; transfer decides whether this peer takes over the given
		/// reference or leaves it to the caller.
		/// </summary>
		protected XMLData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']/constructor[@name='XMLData' and count(parameter)=1 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.ContainerAdapter']]"
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		protected unsafe XMLData (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter? adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object already exists for this peer, so no second
			// Java instance is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One stack slot holds the single constructor argument; a null adapter is passed
				// as IntPtr.Zero, which Java sees as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((adapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				// GetType() is passed instead of typeof(XMLData), so a subclass instance is
				// created as that subclass's Java class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", GetType (), __args);
				// The handle is set before FinishCreateInstance runs the Java constructor, so any
				// callback from it can find this peer; the peer owns the local reference from here
				// on.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				// Keeps adapter reachable until the JNI calls return, so its Java handle stays
				// valid while Java is using it.
				global::System.GC.KeepAlive (adapter);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed callback; it stays null until the runtime first
		/// asks for the handler.
		/// </summary>
		static Delegate? cb_createDocFactory;
#pragma warning disable 0169
		/// <summary>
		/// Builds the callback delegate on first use and returns the same instance afterwards.
		/// </summary>
		static Delegate GetCreateDocFactoryHandler ()
		{
			if (cb_createDocFactory == null)
				cb_createDocFactory = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CreateDocFactory);
			return cb_createDocFactory;
		}

		/// <summary>
		/// Resolves the existing peer for native__this without taking ownership, calls the virtual
		/// CreateDocFactory so a subclass override runs, and hands Java a new local reference to
		/// the result.
		/// </summary>
		static IntPtr n_CreateDocFactory (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.CreateDocFactory ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']/method[@name='createDocFactory' and count(parameter)=0]"
		[Register ("createDocFactory", "()Ljavax/xml/parsers/DocumentBuilderFactory;", "GetCreateDocFactoryHandler")]
		protected virtual unsafe global::Javax.Xml.Parsers.DocumentBuilderFactory? CreateDocFactory ()
		{
			const string __id = "createDocFactory.()Ljavax/xml/parsers/DocumentBuilderFactory;";
			try {
				// Passes null for the argument array because the Java method takes no parameters;
				// the returned local reference is owned and released by the wrapper created below.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Javax.Xml.Parsers.DocumentBuilderFactory> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the createSampleDocument callback, filled on first request.
		/// </summary>
		static Delegate? cb_createSampleDocument;
#pragma warning disable 0169
		static Delegate GetCreateSampleDocumentHandler ()
		{
			if (cb_createSampleDocument == null)
				cb_createSampleDocument = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CreateSampleDocument);
			return cb_createSampleDocument;
		}

		/// <summary>
		/// Lets Java reach the subclass's CreateSampleDocument; the resulting document goes back to
		/// Java as a new local reference.
		/// </summary>
		static IntPtr n_CreateSampleDocument (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.CreateSampleDocument ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']/method[@name='createSampleDocument' and count(parameter)=0]"
		[Register ("createSampleDocument", "()Lorg/w3c/dom/Document;", "GetCreateSampleDocumentHandler")]
		protected abstract global::Org.W3c.Dom.IDocument? CreateSampleDocument ();

		// Metadata.xml XPath field reference: path="/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']/field[@name='providerType' and @type='ru.NortaVio.ACSPClientApp.util.AlgorithmSelector.DefaultProviderType']"
		[Register ("providerType")]
		protected global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType ProviderType {
			// Reads the Java object field and wraps it, taking ownership of the local reference
			// JNI returned.
			get {
				const string __id = "providerType.Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;";

				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			set {
				const string __id = "providerType.Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;";

				// Creates a local reference for value, possibly IntPtr.Zero when value is null,
				// and deletes it in finally so repeated sets do not fill the JNI local reference
				// table.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for the prepareLogXML callback, filled on first request.
		/// </summary>
		static Delegate? cb_prepareLogXML_Lorg_w3c_dom_Document_;
#pragma warning disable 0169
		static Delegate GetPrepareLogXML_Lorg_w3c_dom_Document_Handler ()
		{
			if (cb_prepareLogXML_Lorg_w3c_dom_Document_ == null)
				cb_prepareLogXML_Lorg_w3c_dom_Document_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_PrepareLogXML_Lorg_w3c_dom_Document_);
			return cb_prepareLogXML_Lorg_w3c_dom_Document_;
		}

		/// <summary>
		/// The document argument is wrapped without taking ownership, because Java still owns that
		/// reference.
		/// </summary>
		static IntPtr n_PrepareLogXML_Lorg_w3c_dom_Document_ (IntPtr jnienv, IntPtr native__this, IntPtr native_doc)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.W3c.Dom.IDocument? doc = global::Java.Lang.Object.GetObject<global::Org.W3c.Dom.IDocument> (native_doc, JniHandleOwnership.DoNotTransfer);
			// NewArray copies the managed byte[] into a new Java byte array that is returned to
			// the Java caller.
			var __ret = JNIEnv.NewArray ( __this.PrepareLogXML (doc));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']/method[@name='prepareLogXML' and count(parameter)=1 and parameter[1][@type='org.w3c.dom.Document']]"
		[Register ("prepareLogXML", "(Lorg/w3c/dom/Document;)[B", "GetPrepareLogXML_Lorg_w3c_dom_Document_Handler")]
		protected virtual unsafe byte[] PrepareLogXML (global::Org.W3c.Dom.IDocument? doc)
		{
			const string __id = "prepareLogXML.(Lorg/w3c/dom/Document;)[B";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((doc == null) ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				// Invokes prepareLogXML virtually, so a Java override on the object's runtime
				// class can also handle it.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Copies the returned Java byte array into a new managed byte[] and releases the
				// Java local reference.
				return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// Keeps doc reachable until the call returns, so its Java handle is not released
				// while Java reads it.
				global::System.GC.KeepAlive (doc);
			}
		}

		/// <summary>
		/// Cached delegate for the five-argument signDoc callback, filled on first request.
		/// </summary>
		static Delegate? cb_signDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_signDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_signDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLL_V) n_SignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_);
			return cb_signDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts each of the five JNI arguments to a managed object or string without taking
		/// ownership, then calls the subclass's SignDoc; nothing is returned to Java.
		/// </summary>
		static void n_SignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.W3c.Dom.IDocument? p0 = global::Java.Lang.Object.GetObject<global::Org.W3c.Dom.IDocument> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Security.IPrivateKey? p1 = global::Java.Lang.Object.GetObject<global::Java.Security.IPrivateKey> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Security.Cert.X509Certificate? p2 = global::Java.Lang.Object.GetObject<global::Java.Security.Cert.X509Certificate> (native_p2, JniHandleOwnership.DoNotTransfer)!;
			// The two Java strings are copied into .NET strings; a Java null arrives as null even
			// though SignDoc declares these parameters non-nullable.
			string? p3 = JNIEnv.GetString (native_p3, JniHandleOwnership.DoNotTransfer);
			string? p4 = JNIEnv.GetString (native_p4, JniHandleOwnership.DoNotTransfer);
			__this.SignDoc (p0, p1, p2, p3!, p4!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']/method[@name='signDoc' and count(parameter)=5 and parameter[1][@type='org.w3c.dom.Document'] and parameter[2][@type='java.security.PrivateKey'] and parameter[3][@type='java.security.cert.X509Certificate'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String']]"
		[Register ("signDoc", "(Lorg/w3c/dom/Document;Ljava/security/PrivateKey;Ljava/security/cert/X509Certificate;Ljava/lang/String;Ljava/lang/String;)V", "GetSignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_Handler")]
		protected abstract void SignDoc (global::Org.W3c.Dom.IDocument? p0, global::Java.Security.IPrivateKey? p1, global::Java.Security.Cert.X509Certificate? p2, string p3, string p4);

		/// <summary>
		/// Cached delegate for the verifyDoc callback, filled on first request.
		/// </summary>
		static Delegate? cb_verifyDoc_Lorg_w3c_dom_Document_;
#pragma warning disable 0169
		static Delegate GetVerifyDoc_Lorg_w3c_dom_Document_Handler ()
		{
			if (cb_verifyDoc_Lorg_w3c_dom_Document_ == null)
				cb_verifyDoc_Lorg_w3c_dom_Document_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_VerifyDoc_Lorg_w3c_dom_Document_);
			return cb_verifyDoc_Lorg_w3c_dom_Document_;
		}

		/// <summary>
		/// Wraps the document without taking ownership and returns the subclass's VerifyDoc result
		/// to Java as its boolean return value.
		/// </summary>
		static bool n_VerifyDoc_Lorg_w3c_dom_Document_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.W3c.Dom.IDocument? p0 = global::Java.Lang.Object.GetObject<global::Org.W3c.Dom.IDocument> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.VerifyDoc (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']/method[@name='verifyDoc' and count(parameter)=1 and parameter[1][@type='org.w3c.dom.Document']]"
		[Register ("verifyDoc", "(Lorg/w3c/dom/Document;)Z", "GetVerifyDoc_Lorg_w3c_dom_Document_Handler")]
		protected abstract bool VerifyDoc (global::Org.W3c.Dom.IDocument? p0);
	}
}
