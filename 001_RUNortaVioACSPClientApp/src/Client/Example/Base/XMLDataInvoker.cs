/*
 * Lets managed code call a Java object whose class extends the abstract XMLData when no managed
 * subclass is known for it. The runtime builds an XMLDataInvoker around the existing Java handle.
 * Each override then forwards its call across JNI through the shared static _members, so the Java
 * implementation runs the real logic. The Java signature strings must match the Register
 * attributes exactly for lookup to succeed. Arguments are turned into JNI values, and their
 * references are released or kept alive until the Java call returns.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Base {
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']"
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/base/XMLData", DoNotGenerateAcw=true)]
	internal class XMLDataInvoker : global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData {

		/// <summary>
		/// One instance per type caches the Java class reference and the method IDs resolved by
		/// signature, for every instance of this invoker.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/base/XMLData", typeof (XMLDataInvoker));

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
		/// The runtime uses this constructor to wrap a handle that already exists; transfer says
		/// whether the wrapper takes over that JNI reference.
		/// </summary>
		public XMLDataInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']/method[@name='createSampleDocument' and count(parameter)=0]"
		[Register ("createSampleDocument", "()Lorg/w3c/dom/Document;", "GetCreateSampleDocumentHandler")]
		protected override unsafe global::Org.W3c.Dom.IDocument CreateSampleDocument ()
		{
			// InvokeAbstractObjectMethod dispatches virtually to the Java override.
			// TransferLocalRef hands ownership of the returned local reference to the managed
			// IDocument wrapper.
			return global::Java.Lang.Object.GetObject<global::Org.W3c.Dom.IDocument> (_members.InstanceMethods.InvokeAbstractObjectMethod ("createSampleDocument.()Lorg/w3c/dom/Document;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']/method[@name='signDoc' and count(parameter)=5 and parameter[1][@type='org.w3c.dom.Document'] and parameter[2][@type='java.security.PrivateKey'] and parameter[3][@type='java.security.cert.X509Certificate'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String']]"
		[Register ("signDoc", "(Lorg/w3c/dom/Document;Ljava/security/PrivateKey;Ljava/security/cert/X509Certificate;Ljava/lang/String;Ljava/lang/String;)V", "GetSignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_Handler")]
		protected override unsafe void SignDoc (global::Org.W3c.Dom.IDocument p0, global::Java.Security.IPrivateKey p1, global::Java.Security.Cert.X509Certificate p2, string p3, string p4)
		{
			// The strings become JNI local references before the try, so the finally block can
			// delete both once the Java call is done, whether it returns or throws.
			var native_p3 = global::Android.Runtime.JNIEnv.NewString (p3);
			var native_p4 = global::Android.Runtime.JNIEnv.NewString (p4);
			try {
				// There are five slots, and their order must match the parameter order in the JNI
				// signature: Document, PrivateKey, X509Certificate, String, String.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				// A null managed argument becomes IntPtr.Zero, so the Java method receives null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				__args [3] = new JniArgumentValue (native_p3);
				__args [4] = new JniArgumentValue (native_p4);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("signDoc.(Lorg/w3c/dom/Document;Ljava/security/PrivateKey;Ljava/security/cert/X509Certificate;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p3);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p4);
				// KeepAlive holds the managed peers until after the call, so their handles are not
				// collected while Java is still using them.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
				global::System.GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']/method[@name='verifyDoc' and count(parameter)=1 and parameter[1][@type='org.w3c.dom.Document']]"
		[Register ("verifyDoc", "(Lorg/w3c/dom/Document;)Z", "GetVerifyDoc_Lorg_w3c_dom_Document_Handler")]
		protected override unsafe bool VerifyDoc (global::Org.W3c.Dom.IDocument p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The Java boolean comes back as a C# bool with no further conversion.
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("verifyDoc.(Lorg/w3c/dom/Document;)Z", this, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='XMLData']/method[@name='getResult' and count(parameter)=0]"
		[Register ("getResult", "()V", "GetGetResultHandler")]
		public override unsafe void GetResult ()
		{
			// getResult takes no arguments, so a null argument pointer is passed.
			_members.InstanceMethods.InvokeAbstractVoidMethod ("getResult.()V", this, null);
		}

	}
}
