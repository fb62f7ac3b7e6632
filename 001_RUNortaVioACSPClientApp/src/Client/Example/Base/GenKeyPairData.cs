/*
 * Wraps a Java class as an abstract .NET peer. Each property and method turns its arguments into
 * JNI references, calls the Java member through the shared static `_members` table, converts the
 * result back, and frees the local references it made. Virtual members also have static `n_*`
 * callbacks that Java calls when a managed subclass overrides them. Each callback wraps the raw
 * handles in managed objects and calls the managed virtual. Handler delegates are built on first
 * request and cached in static fields. The nested `CAType` wraps a Java enum, and
 * `GenKeyPairDataInvoker` is a concrete subclass that can wrap a Java instance of this abstract
 * type.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Base {
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']"
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData", DoNotGenerateAcw=true)]
	public abstract class GenKeyPairData : global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData {
		// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/field[@name='CA_14_ADDRESS']"
		[Register ("CA_14_ADDRESS")]
		public const string Ca14Address = @"http://ca.example/certsrv/";

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/field[@name='CA_15_ADDRESS']"
		[Register ("CA_15_ADDRESS")]
		public const string Ca15Address = @"https://ca.example:5555/ui/";

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/field[@name='CA_20_ADDRESS']"
		[Register ("CA_20_ADDRESS")]
		public const string Ca20Address = @"";

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/field[@name='USER_FOLDER']"
		[Register ("USER_FOLDER")]
		public const string UserFolder = @"MainRA";

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/field[@name='defaultPassword']"
		[Register ("defaultPassword")]
		protected IList<char> DefaultPassword {
			// Reads the Java `char[]` field by an id made of the field name and its JNI signature
			// (`[C`). `TransferLocalRef` hands the local reference returned by the field read to
			// the new array wrapper, so the getter does not delete it itself.
			get {
				const string __id = "defaultPassword.[C";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Builds a new local Java array from `value` and stores it in the field. The `finally`
			// deletes only this local handle. The field holds its own reference on the Java side,
			// so the stored array is unaffected.
			set {
				const string __id = "defaultPassword.[C";
				var native_value = JavaArray<char>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/field[@name='storeName']"
		[Register ("storeName")]
		protected string StoreName {
			// Same lookup pattern as `DefaultPassword`, but the field's signature is
			// `java/lang/String`. `GetString` turns the transferred local reference into a managed
			// string.
			get {
				const string __id = "storeName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// `NewString` creates a local Java string that is only needed for the `SetValue` call.
			// The `finally` releases it even when the field write throws.
			set {
				const string __id = "storeName.Ljava/lang/String;";
				var native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// JNI class handle for the Java type, taken from `_members`. It is owned by that static
		/// table, so callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning this type's own table makes inherited helpers resolve fields and methods
			// against this Java class rather than the base class's.
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Like `ThresholdType` below, this value comes from `_members`, so both stay in step
			// with the class name the table was built with.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// One table per managed type, keyed by the JNI class name and shared by all instances.
		/// Every field id, method id and constructor call in this class goes through it. The
		/// invoker below has its own table with the same Java name but a different managed type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData", typeof (GenKeyPairData));

		/// <summary>
		/// Wraps an existing Java object. `transfer` decides whether this peer takes over the given
		/// reference or only borrows it.
		/// </summary>
		protected GenKeyPairData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Passing `IntPtr.Zero` to the base means no Java object exists yet. The body creates one
		/// using the Java constructor that takes a `ContainerAdapter`.
		/// </summary>
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		protected unsafe GenKeyPairData (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V";

			// A non-zero handle here means a Java object is already bound to this instance.
			// Creating a second one would orphan the first, so construction stops.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One argument slot on the stack. A null adapter is passed as a null JNI
				// reference, so the Java constructor receives null.
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (adapter is null ? IntPtr.Zero : adapter.Handle);
				// The handle is bound to this managed instance between the two calls. That way the
				// Java object is already tied to this peer when `FinishCreateInstance` completes
				// the construction.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps `adapter` reachable until the JNI calls that used its raw handle have
				// returned.
				global::System.GC.KeepAlive (adapter);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed `getStoreAlias` callback. It stays null until
		/// the runtime first asks for the handler.
		/// </summary>
		static Delegate? cb_getStoreAlias;
#pragma warning disable SYSLIB1096
		/// <summary>
		/// Named as the connector in the `Register` attribute on `StoreAlias`. It builds the
		/// wrapper delegate once and returns the same instance afterwards.
		/// </summary>
		static Delegate GetGetStoreAliasHandler ()
		{
			if (cb_getStoreAlias == null)
				cb_getStoreAlias = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetStoreAlias));
			return cb_getStoreAlias;
		}
#pragma warning restore SYSLIB1096

		/// <summary>
		/// Java calls this entry point when a managed subclass overrides `StoreAlias`.
		/// `DoNotTransfer` is used because the `this` reference belongs to the JNI caller. The
		/// returned string is a new local reference that the Java side receives as the method's
		/// result.
		/// </summary>
		static IntPtr n_GetStoreAlias (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var __ret = JNIEnv.NewString (__this.StoreAlias);
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/method[@name='getStoreAlias' and count(parameter)=0]"
		public virtual unsafe string StoreAlias {
			// The call is virtual, so a Java subclass's override is the one that runs. The
			// returned local reference is transferred to `GetString`, which turns it into a
			// managed string.
			[Register ("getStoreAlias", "()Ljava/lang/String;", "GetGetStoreAliasHandler")]
			get {
				const string __id = "getStoreAlias.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the `generateCertificate` callback. It follows the same lazy pattern
		/// as `cb_getStoreAlias`.
		/// </summary>
		static Delegate? cb_generateCertificate_Lru_NortaVio_ACSPClientApp_client_example_base_GenKeyPairData_CAType_Ljava_lang_String_Ljava_security_PrivateKey_Ljava_security_PublicKey_;
#pragma warning disable SYSLIB1096
		static Delegate GetGenerateCertificate_Lru_NortaVio_ACSPClientApp_client_example_base_GenKeyPairData_CAType_Ljava_lang_String_Ljava_security_PrivateKey_Ljava_security_PublicKey_Handler ()
		{
			if (cb_generateCertificate_Lru_NortaVio_ACSPClientApp_client_example_base_GenKeyPairData_CAType_Ljava_lang_String_Ljava_security_PrivateKey_Ljava_security_PublicKey_ == null)
				cb_generateCertificate_Lru_NortaVio_ACSPClientApp_client_example_base_GenKeyPairData_CAType_Ljava_lang_String_Ljava_security_PrivateKey_Ljava_security_PublicKey_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLLLL_L (n_GenerateCertificate_Lru_NortaVio_ACSPClientApp_client_example_base_GenKeyPairData_CAType_Ljava_lang_String_Ljava_security_PrivateKey_Ljava_security_PublicKey_));
			return cb_generateCertificate_Lru_NortaVio_ACSPClientApp_client_example_base_GenKeyPairData_CAType_Ljava_lang_String_Ljava_security_PrivateKey_Ljava_security_PublicKey_;
		}
#pragma warning restore SYSLIB1096

		/// <summary>
		/// Java calls this entry point when a managed subclass overrides `GenerateCertificate`. It
		/// wraps all four arguments, calls the managed override, and returns its certificate to
		/// Java as a new local reference.
		/// </summary>
		static IntPtr n_GenerateCertificate_Lru_NortaVio_ACSPClientApp_client_example_base_GenKeyPairData_CAType_Ljava_lang_String_Ljava_security_PrivateKey_Ljava_security_PublicKey_ (IntPtr jnienv, IntPtr native__this, IntPtr native_caType, IntPtr native_name, IntPtr native_privateKey, IntPtr native_publicKey)
		{
			var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Every argument is wrapped with `DoNotTransfer` because the references stay owned by
			// the Java caller. The `!` only silences the nullable check; it adds no runtime test.
			var caType = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType> (native_caType, JniHandleOwnership.DoNotTransfer)!;
			var name = JNIEnv.GetString (native_name, JniHandleOwnership.DoNotTransfer);
			var privateKey = global::Java.Lang.Object.GetObject<global::Java.Security.IPrivateKey> (native_privateKey, JniHandleOwnership.DoNotTransfer)!;
			var publicKey = global::Java.Lang.Object.GetObject<global::Java.Security.IPublicKey> (native_publicKey, JniHandleOwnership.DoNotTransfer)!;
			var __ret = JNIEnv.ToLocalJniHandle (__this.GenerateCertificate (caType, name, privateKey, publicKey));
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/method[@name='generateCertificate' and count(parameter)=4 and parameter[1][@type='ru.NortaVio.ACSPClientApp.client.example.base.GenKeyPairData.CAType'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.security.PrivateKey'] and parameter[4][@type='java.security.PublicKey']]"
		[Register ("generateCertificate", "(Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;Ljava/lang/String;Ljava/security/PrivateKey;Ljava/security/PublicKey;)Ljava/security/cert/X509Certificate;", "GetGenerateCertificate_Lru_NortaVio_ACSPClientApp_client_example_base_GenKeyPairData_CAType_Ljava_lang_String_Ljava_security_PrivateKey_Ljava_security_PublicKey_Handler")]
		protected virtual unsafe global::Java.Security.Cert.X509Certificate GenerateCertificate (global::RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType caType, string name, global::Java.Security.IPrivateKey privateKey, global::Java.Security.IPublicKey publicKey)
		{
			const string __id = "generateCertificate.(Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;Ljava/lang/String;Ljava/security/PrivateKey;Ljava/security/PublicKey;)Ljava/security/cert/X509Certificate;";
			var native_name = JNIEnv.NewString (name);
			try {
				var __args = stackalloc JniArgumentValue [4];
				// Object arguments pass their existing handles, and null becomes a null JNI
				// reference. Only `name` needs a fresh local string, which the `finally` deletes.
				__args [0] = new JniArgumentValue (caType is null ? IntPtr.Zero : ((global::Java.Lang.Object) caType).Handle);
				__args [1] = new JniArgumentValue (native_name);
				__args [2] = new JniArgumentValue (privateKey is null ? IntPtr.Zero : ((global::Java.Lang.Object) privateKey).Handle);
				__args [3] = new JniArgumentValue (publicKey is null ? IntPtr.Zero : ((global::Java.Lang.Object) publicKey).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// `GetObject` takes ownership of the returned local reference and yields the
				// managed certificate wrapper.
				return global::Java.Lang.Object.GetObject<global::Java.Security.Cert.X509Certificate> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
				// These objects have no local copies to free. They are kept alive so their handles
				// stay valid for the whole duration of the JNI call.
				global::System.GC.KeepAlive (caType);
				global::System.GC.KeepAlive (privateKey);
				global::System.GC.KeepAlive (publicKey);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/method[@name='getKeyAlgorithm' and count(parameter)=2 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.AlgorithmSelector.DefaultProviderType'] and parameter[2][@type='boolean']]"
		[Register ("getKeyAlgorithm", "(Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;Z)Ljava/lang/String;", "")]
		protected static unsafe string GetKeyAlgorithm (global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType type, bool exchange)
		{
			// Static Java method, so it runs through `StaticMethods` and needs no instance.
			// `exchange` travels as a JNI boolean.
			const string __id = "getKeyAlgorithm.(Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;Z)Ljava/lang/String;";
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (type is null ? IntPtr.Zero : ((global::Java.Lang.Object) type).Handle);
				__args [1] = new JniArgumentValue (exchange);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps `type` alive until the static call that used its raw handle has returned.
				global::System.GC.KeepAlive (type);
			}
		}

		/// <summary>
		/// Cached delegate for the `getSelfSignedCertStub` callback. It is created on the first
		/// handler request and reused afterwards.
		/// </summary>
		static Delegate? cb_getSelfSignedCertStub_Ljava_lang_String_Ljava_security_KeyPair_;
#pragma warning disable SYSLIB1096
		static Delegate GetGetSelfSignedCertStub_Ljava_lang_String_Ljava_security_KeyPair_Handler ()
		{
			if (cb_getSelfSignedCertStub_Ljava_lang_String_Ljava_security_KeyPair_ == null)
				cb_getSelfSignedCertStub_Ljava_lang_String_Ljava_security_KeyPair_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_L (n_GetSelfSignedCertStub_Ljava_lang_String_Ljava_security_KeyPair_));
			return cb_getSelfSignedCertStub_Ljava_lang_String_Ljava_security_KeyPair_;
		}
#pragma warning restore SYSLIB1096

		/// <summary>
		/// Java calls this entry point when a managed subclass overrides `GetSelfSignedCertStub`.
		/// It borrows both argument references (`DoNotTransfer`) and returns the certificate as a
		/// new local reference.
		/// </summary>
		static IntPtr n_GetSelfSignedCertStub_Ljava_lang_String_Ljava_security_KeyPair_ (IntPtr jnienv, IntPtr native__this, IntPtr native_name, IntPtr native_keyPair)
		{
			var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var name = JNIEnv.GetString (native_name, JniHandleOwnership.DoNotTransfer);
			var keyPair = global::Java.Lang.Object.GetObject<global::Java.Security.KeyPair> (native_keyPair, JniHandleOwnership.DoNotTransfer)!;
			var __ret = JNIEnv.ToLocalJniHandle (__this.GetSelfSignedCertStub (name, keyPair));
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/method[@name='getSelfSignedCertStub' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.security.KeyPair']]"
		[Register ("getSelfSignedCertStub", "(Ljava/lang/String;Ljava/security/KeyPair;)Ljava/security/cert/X509Certificate;", "GetGetSelfSignedCertStub_Ljava_lang_String_Ljava_security_KeyPair_Handler")]
		protected virtual unsafe global::Java.Security.Cert.X509Certificate GetSelfSignedCertStub (string name, global::Java.Security.KeyPair keyPair)
		{
			const string __id = "getSelfSignedCertStub.(Ljava/lang/String;Ljava/security/KeyPair;)Ljava/security/cert/X509Certificate;";
			// Only `name` gets a new local string, deleted in the `finally`. `keyPair` passes its
			// existing handle, or a null reference when null.
			var native_name = JNIEnv.NewString (name);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_name);
				__args [1] = new JniArgumentValue (keyPair is null ? IntPtr.Zero : ((global::Java.Lang.Object) keyPair).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Java.Security.Cert.X509Certificate> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
				global::System.GC.KeepAlive (keyPair);
			}
		}

		/// <summary>
		/// Cached delegate for the `setDefaultPassword` callback. It stays null until the handler
		/// is first requested.
		/// </summary>
		static Delegate? cb_setDefaultPassword_arrayC;
#pragma warning disable SYSLIB1096
		static Delegate GetSetDefaultPassword_arrayCHandler ()
		{
			if (cb_setDefaultPassword_arrayC == null)
				cb_setDefaultPassword_arrayC = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetDefaultPassword_arrayC));
			return cb_setDefaultPassword_arrayC;
		}
#pragma warning restore SYSLIB1096

		static void n_SetDefaultPassword_arrayC (IntPtr jnienv, IntPtr native__this, IntPtr native_password)
		{
			var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java `char[]` into a managed array for the override to use. A null Java
			// array gives a null managed array, which is passed on as-is.
			var password = (char[]?) JNIEnv.GetArray (native_password, JniHandleOwnership.DoNotTransfer, typeof (char));
			__this.SetDefaultPassword (password!);
			// After the managed override has run, its changes to the array are copied back into
			// the Java array so the Java caller sees them. This copy-back is skipped when the
			// array is null.
			if (password != null)
				JNIEnv.CopyArray (password, native_password);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/method[@name='setDefaultPassword' and count(parameter)=1 and parameter[1][@type='char[]']]"
		[Register ("setDefaultPassword", "([C)V", "GetSetDefaultPassword_arrayCHandler")]
		public virtual unsafe void SetDefaultPassword (char[] password)
		{
			const string __id = "setDefaultPassword.([C)V";
			// `NewArray` creates a Java `char[]` holding the characters of `password`, and that
			// array is what the Java method receives.
			var native_password = JNIEnv.NewArray (password);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_password);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Java-side changes to the array are copied back into the caller's `password`, and
				// then the local array reference is freed. Both steps are skipped when `password`
				// is null.
				if (password != null) {
					JNIEnv.CopyArray (native_password, password);
					JNIEnv.DeleteLocalRef (native_password);
				}
				global::System.GC.KeepAlive (password);
			}
		}

		/// <summary>
		/// Cached delegate for the `tryToAuthorizeByCertificateAndLoadCertList` callback. It
		/// follows the same lazy creation as the other callbacks.
		/// </summary>
		static Delegate? cb_tryToAuthorizeByCertificateAndLoadCertList_Ljava_lang_String_Ljava_lang_String_Landroid_content_Context_;
#pragma warning disable SYSLIB1096
		static Delegate GetTryToAuthorizeByCertificateAndLoadCertList_Ljava_lang_String_Ljava_lang_String_Landroid_content_Context_Handler ()
		{
			if (cb_tryToAuthorizeByCertificateAndLoadCertList_Ljava_lang_String_Ljava_lang_String_Landroid_content_Context_ == null)
				cb_tryToAuthorizeByCertificateAndLoadCertList_Ljava_lang_String_Ljava_lang_String_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLLL_V (n_TryToAuthorizeByCertificateAndLoadCertList_Ljava_lang_String_Ljava_lang_String_Landroid_content_Context_));
			return cb_tryToAuthorizeByCertificateAndLoadCertList_Ljava_lang_String_Ljava_lang_String_Landroid_content_Context_;
		}
#pragma warning restore SYSLIB1096

		/// <summary>
		/// Java calls this entry point when a managed subclass overrides the method. Both strings
		/// are copied into managed strings and `context` is wrapped, all without taking ownership
		/// of the JNI references.
		/// </summary>
		static void n_TryToAuthorizeByCertificateAndLoadCertList_Ljava_lang_String_Ljava_lang_String_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_keyStoreType, IntPtr native_keyStorePassword, IntPtr native_context)
		{
			var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var keyStoreType = JNIEnv.GetString (native_keyStoreType, JniHandleOwnership.DoNotTransfer);
			var keyStorePassword = JNIEnv.GetString (native_keyStorePassword, JniHandleOwnership.DoNotTransfer);
			var context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer)!;
			__this.TryToAuthorizeByCertificateAndLoadCertList (keyStoreType, keyStorePassword, context);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/method[@name='tryToAuthorizeByCertificateAndLoadCertList' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='android.content.Context']]"
		[Register ("tryToAuthorizeByCertificateAndLoadCertList", "(Ljava/lang/String;Ljava/lang/String;Landroid/content/Context;)V", "GetTryToAuthorizeByCertificateAndLoadCertList_Ljava_lang_String_Ljava_lang_String_Landroid_content_Context_Handler")]
		protected virtual unsafe void TryToAuthorizeByCertificateAndLoadCertList (string keyStoreType, string keyStorePassword, global::Android.Content.Context context)
		{
			const string __id = "tryToAuthorizeByCertificateAndLoadCertList.(Ljava/lang/String;Ljava/lang/String;Landroid/content/Context;)V";
			// Each string gets its own local reference. Both are deleted in the `finally`, so
			// neither leaks if the Java call throws.
			var native_keyStoreType = JNIEnv.NewString (keyStoreType);
			var native_keyStorePassword = JNIEnv.NewString (keyStorePassword);
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_keyStoreType);
				__args [1] = new JniArgumentValue (native_keyStorePassword);
				// `context` passes its existing handle, or a null reference when null, and is kept
				// alive in the `finally` until the call returns.
				__args [2] = new JniArgumentValue (context is null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_keyStoreType);
				JNIEnv.DeleteLocalRef (native_keyStorePassword);
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData.CAType']"
		[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType", DoNotGenerateAcw=true)]
		public sealed class CAType : global::Java.Lang.Enum {
			// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData.CAType']/field[@name='ca15']"
			[Register ("ca15")]
			public static global::RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType Ca15 {
				// Each of the four enum constant properties reads the Java static field on every
				// access and returns the managed wrapper that `GetObject` builds from the
				// transferred local reference.
				get {
					const string __id = "ca15.Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData.CAType']/field[@name='ca20']"
			[Register ("ca20")]
			public static global::RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType Ca20 {
				get {
					const string __id = "ca20.Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData.CAType']/field[@name='msCA']"
			[Register ("msCA")]
			public static global::RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType MsCA {
				get {
					const string __id = "msCA.Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData.CAType']/field[@name='selfSigned']"
			[Register ("selfSigned")]
			public static global::RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType SelfSigned {
				get {
					const string __id = "selfSigned.Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// JNI class handle of the Java enum type. It is owned by this nested type's own
			/// `_members` table.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData.CAType']"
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
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode", Justification = "Calling instance methods on Java types is safe due to the use of JniPeerMembers.")]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Separate member table for the enum, keyed by the nested Java class name with its `$`
			/// separator.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType", typeof (CAType));

			/// <summary>
			/// Internal, so instances are only created by wrapping Java enum constants, never by
			/// managed code creating new values.
			/// </summary>
			internal CAType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData.CAType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;", "")]
			public static unsafe global::RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType ValueOf (string name)
			{
				// Calls the Java enum's static `valueOf`. That method throws in Java when the name
				// matches none of the constants and looks names up case-sensitively.
				const string __id = "valueOf.(Ljava/lang/String;)Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;";
				var native_name = JNIEnv.NewString (name);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData.CAType']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;", "")]
			public static unsafe global::RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType[] Values ()
			{
				const string __id = "values.()[Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;";
				// Java `values()` returns a fresh array of the constants in declaration order.
				// `GetArray` takes ownership of that reference and converts it into a managed
				// `CAType[]`.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return (RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType));
			}

		}
	}

	/// <summary>
	/// Registered under the same Java class name as `GenKeyPairData`, so a Java object of that
	/// class can be wrapped in this concrete managed type when no managed subclass exists.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData", DoNotGenerateAcw=true)]
	internal class GenKeyPairDataInvoker : GenKeyPairData {
		public GenKeyPairDataInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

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
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Same Java class name as the base table, but bound to the invoker's managed type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData", typeof (GenKeyPairDataInvoker));


		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='GenKeyPairData']/method[@name='getResult' and count(parameter)=0]"
		[Register ("getResult", "()V", "GetGetResultHandler")]
		public override unsafe void GetResult ()
		{
			// Abstract dispatch forwards the call to the Java object's own `getResult`
			// implementation. It takes no arguments and returns nothing.
			const string __id = "getResult.()V";
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}
	}
}
