/*
 * Exposes a Java signing-data class and a concrete invoker for it to managed code through JNI.
 * Every property and method looks up a Java field or method by a "name.signature" id in the shared
 * static _members table. It then converts managed arguments to JNI references, makes the call and
 * converts the result back. Each overridable Java method is paired with a lazily cached static
 * delegate and an n_ entry point, so a Java call on an object whose managed subclass overrides
 * that method comes back into the managed override. A peer comes from Java and is wrapped through
 * the handle constructor, or is created from managed code through the adapter constructor, which
 * builds the Java object.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Base
{
	/// <summary>
	/// Binds this abstract managed class to the Java class with this JNI name. DoNotGenerateAcw
	/// means no Java wrapper class is produced for it, so the existing Java class is used directly.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/base/SignData", DoNotGenerateAcw=true)]
	public abstract class SignData : global::Java.Lang.Object, global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData, global::RU.NortaVio.ACSPClientApp.Util.IContainers
	{

		/// <summary>
		/// Backed by the Java instance field rather than a managed field: each get and set goes
		/// through JNI, so reads always see the Java object's current value.
		/// </summary>
		[Register ("algorithmSelector")]
		protected global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector? AlgorithmSelector {
			get {
				// The id joins the field name and its JNI type signature. Both must match the Java
				// declaration exactly, or the field lookup fails at run time.
				const string __id = "algorithmSelector.Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// TransferLocalRef hands the local reference returned by the field read to the
				// wrapper, which releases it, so repeated reads do not build up local references.
				return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "algorithmSelector.Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector;";
				// A fresh local reference is made for the value and deleted in the finally block,
				// so a SetValue that throws does not leak it.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[Register ("askPinInDialog")]
		protected bool AskPinInDialog {
			get {
				// Signature Z marks a Java boolean, which is passed by value with no reference to
				// create or free; that is why the finally blocks here are empty.
				const string __id = "askPinInDialog.Z";
				var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}
			set {
				const string __id = "askPinInDialog.Z";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Read-only view of a Java static field. Each read does a new JNI field read on the class
		/// rather than caching the factory on the managed side.
		/// </summary>
		[Register ("CERT_FACTORY")]
		protected static global::Java.Security.Cert.CertificateFactory? CertFactory {
			get {
				const string __id = "CERT_FACTORY.Ljava/security/cert/CertificateFactory;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Java.Security.Cert.CertificateFactory> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same reference handling as AlgorithmSelector: a local ref is made for the set value and
		/// deleted afterwards, and the get ref is handed to the wrapper.
		/// </summary>
		[Register ("containerAdapter")]
		protected global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter? ContainerAdapter {
			get {
				const string __id = "containerAdapter.Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "containerAdapter.Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Boolean Java field, read and written through the same Z-signature path as
		/// AskPinInDialog.
		/// </summary>
		[Register ("needSignAttributes")]
		protected bool NeedSignAttributes {
			get {
				const string __id = "needSignAttributes.Z";
				var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}
			set {
				const string __id = "needSignAttributes.Z";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Raw JNI class handle for the bound Java class, taken from the shared member table.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns this class's own member table, so field and method ids resolve against the
		/// SignData Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class handle the runtime compares against when deciding how to dispatch calls made
		/// through this binding.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type this binding stands for. When an instance's actual type differs, i.e. it is
		/// a managed subclass, calls from these wrappers go non-virtually to the Java
		/// implementation, so a subclass calling base does not loop back into its own override.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object. The transfer argument says whether
		/// this wrapper takes over the given reference or must copy it.
		/// </summary>
		protected SignData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Creates a new Java object through the Java constructor that takes a ContainerAdapter and
		/// a boolean, and binds it to this instance.
		/// </summary>
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Z)V", "")]
		protected unsafe SignData (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter? adapter, bool signAttributes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			try {
				// A non-zero handle means the Java object already exists, for example because Java
				// constructed it and activated this managed peer. In that case a second Java
				// object must not be created.
				if (Handle != IntPtr.Zero)
					return;

				// The two arguments are packed on the stack in the order of the JNI signature:
				// adapter first, then the boolean.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (adapter);
				__args [1] = new JniArgumentValue (signAttributes);
				// Allocates the Java object for the runtime type of this, so a managed subclass
				// gets its own registered Java class instead of the abstract SignData.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Z)V", this.GetType (), __args);
				// The handle is attached before the Java constructor runs. This lets any callback
				// that the constructor makes into an overridden method find this managed instance.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Z)V", this, __args);
			} finally {
				// Keeps the managed adapter wrapper reachable until both JNI calls finish, so its
				// Java reference cannot be released in the middle of the call.
				GC.KeepAlive (adapter);
			}
		}

		/// <summary>
		/// Created on first request and then reused. The handler name in the Certificate getter's
		/// Register attribute is how the runtime finds GetGetCertificateHandler when it registers a
		/// managed override.
		/// </summary>
		static Delegate? cb_getCertificate;
#pragma warning disable 0169
		static Delegate GetGetCertificateHandler ()
		{
			if (cb_getCertificate is null)
				cb_getCertificate = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCertificate);
			return cb_getCertificate;
		}

		/// <summary>
		/// Runs when Java calls getCertificate on an object with a managed override. The Java this
		/// becomes its managed wrapper without taking the caller's reference, the virtual property
		/// runs, and the result goes back as a new local reference for Java to own.
		/// </summary>
		static IntPtr n_GetCertificate (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Certificate);
		}
#pragma warning restore 0169

		public virtual unsafe global::Java.Security.Cert.X509Certificate? Certificate {
			[Register ("getCertificate", "()Ljava/security/cert/X509Certificate;", "GetGetCertificateHandler")]
			get {
				const string __id = "getCertificate.()Ljava/security/cert/X509Certificate;";
				// No arguments are passed. The member table decides between virtual dispatch and a
				// direct call to the Java base implementation, using ThresholdType.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// A Java null comes back as a zero handle and so as a managed null.
				return global::Java.Lang.Object.GetObject<global::Java.Security.Cert.X509Certificate> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same callback wiring as for the certificate, here routing Java calls to getPrivateKey
		/// into a managed override.
		/// </summary>
		static Delegate? cb_getPrivateKey;
#pragma warning disable 0169
		static Delegate GetGetPrivateKeyHandler ()
		{
			if (cb_getPrivateKey is null)
				cb_getPrivateKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPrivateKey);
			return cb_getPrivateKey;
		}

		static IntPtr n_GetPrivateKey (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.PrivateKey);
		}
#pragma warning restore 0169

		/// <summary>
		/// Returned as the Java PrivateKey interface type. The local reference from the call is
		/// handed to the wrapper.
		/// </summary>
		public virtual unsafe global::Java.Security.IPrivateKey? PrivateKey {
			[Register ("getPrivateKey", "()Ljava/security/PrivateKey;", "GetGetPrivateKeyHandler")]
			get {
				const string __id = "getPrivateKey.()Ljava/security/PrivateKey;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Security.IPrivateKey> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Static form that passes a Context and a task to the Java static method. Unlike the
		/// instance overload it cannot be overridden and has no callback handler.
		/// </summary>
		[global::Android.Runtime.Register ("getThreadResult", "(Landroid/content/Context;Lru/NortaVio/ACSPClientApp/client/example/interfaces/ThreadExecuted;)V", "")]
		public static unsafe void GetThreadResult (global::Android.Content.Context? context, global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IThreadExecuted? task)
		{
			const string __id = "getThreadResult.(Landroid/content/Context;Lru/NortaVio/ACSPClientApp/client/example/interfaces/ThreadExecuted;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (context);
			__args [1] = new JniArgumentValue (task);
			try {
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (context);
				GC.KeepAlive (task);
			}
		}

		/// <summary>
		/// Delegate for the instance GetThreadResult callback, built once and reused.
		/// </summary>
		static Delegate? cb_getThreadResult_Lru_NortaVio_ACSPClientApp_client_example_interfaces_ThreadExecuted_;
#pragma warning disable 0169
		static Delegate GetGetThreadResult_Lru_NortaVio_ACSPClientApp_client_example_interfaces_ThreadExecuted_Handler ()
		{
			if (cb_getThreadResult_Lru_NortaVio_ACSPClientApp_client_example_interfaces_ThreadExecuted_ is null)
				cb_getThreadResult_Lru_NortaVio_ACSPClientApp_client_example_interfaces_ThreadExecuted_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_GetThreadResult_Lru_NortaVio_ACSPClientApp_client_example_interfaces_ThreadExecuted_);
			return cb_getThreadResult_Lru_NortaVio_ACSPClientApp_client_example_interfaces_ThreadExecuted_;
		}

		/// <summary>
		/// Runs when Java calls getThreadResult on an object with a managed override. The task is
		/// wrapped with DoNotTransfer because the Java caller still owns that reference.
		/// </summary>
		static void n_GetThreadResult_Lru_NortaVio_ACSPClientApp_client_example_interfaces_ThreadExecuted_ (IntPtr jnienv, IntPtr native__this, IntPtr native_task)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IThreadExecuted? task = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IThreadExecuted> (native_task, JniHandleOwnership.DoNotTransfer)!;
			__this.GetThreadResult (task);
		}
#pragma warning restore 0169

		/// <summary>
		/// Instance overload taking only the task, dispatched virtually on this object. The task is
		/// kept alive until the call returns.
		/// </summary>
		[global::Android.Runtime.Register ("getThreadResult", "(Lru/NortaVio/ACSPClientApp/client/example/interfaces/ThreadExecuted;)V", "GetGetThreadResult_Lru_NortaVio_ACSPClientApp_client_example_interfaces_ThreadExecuted_Handler")]
		public virtual unsafe void GetThreadResult (global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IThreadExecuted? task)
		{
			const string __id = "getThreadResult.(Lru/NortaVio/ACSPClientApp/client/example/interfaces/ThreadExecuted;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (task);
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (task);
			}
		}

		static Delegate? cb_load_ZLjava_lang_String_Ljava_lang_String_arrayC;
#pragma warning disable 0169
		static Delegate GetLoad_ZLjava_lang_String_Ljava_lang_String_arrayCHandler ()
		{
			if (cb_load_ZLjava_lang_String_Ljava_lang_String_arrayC is null)
				cb_load_ZLjava_lang_String_Ljava_lang_String_arrayC = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZLLL_V) n_Load_ZLjava_lang_String_Ljava_lang_String_arrayC);
			return cb_load_ZLjava_lang_String_Ljava_lang_String_arrayC;
		}

		/// <summary>
		/// Callback for load: the Java strings become managed strings and the char array becomes a
		/// managed array before the managed override runs.
		/// </summary>
		static void n_Load_ZLjava_lang_String_Ljava_lang_String_arrayC (IntPtr jnienv, IntPtr native__this, bool askPinInWindow, IntPtr native_storeType, IntPtr native_alias, IntPtr native_password)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? storeType = JNIEnv.GetString (native_storeType, JniHandleOwnership.DoNotTransfer);
			string? alias = JNIEnv.GetString (native_alias, JniHandleOwnership.DoNotTransfer);
			char[]? password = (char[]?) JNIEnv.GetArray (native_password, JniHandleOwnership.DoNotTransfer, typeof (char));
			__this.Load (askPinInWindow, storeType, alias, password);
			// Anything the override writes into the managed password array is copied back into the
			// Java array, because the Java caller still holds that array after the call.
			if (password != null)
				JNIEnv.CopyArray (password, native_password);
		}
#pragma warning restore 0169

		/// <summary>
		/// Overridable Java method taking a flag, two strings and a char array. The array travels
		/// both ways, so the caller's password array may be changed by the call.
		/// </summary>
		[global::Android.Runtime.Register ("load", "(ZLjava/lang/String;Ljava/lang/String;[C)V", "GetLoad_ZLjava_lang_String_Ljava_lang_String_arrayCHandler")]
		public virtual unsafe void Load (bool askPinInWindow, string? storeType, string? alias, char[]? password)
		{
			// Each string and the password array become new Java objects held by local references.
			// All of them are deleted in the finally block, even when the call throws.
			IntPtr native_storeType = JNIEnv.NewString (storeType);
			IntPtr native_alias = JNIEnv.NewString (alias);
			IntPtr native_password = JNIEnv.NewArray (password);
			const string __id = "load.(ZLjava/lang/String;Ljava/lang/String;[C)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [4];
			__args [0] = new JniArgumentValue (askPinInWindow);
			__args [1] = new JniArgumentValue (native_storeType);
			__args [2] = new JniArgumentValue (native_alias);
			__args [3] = new JniArgumentValue (native_password);
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_storeType);
				JNIEnv.DeleteLocalRef (native_alias);
				// For a null password there is no array to copy back or delete, so both steps are
				// skipped.
				if (password != null) {
					// Copies the Java array back into the caller's managed array after the call,
					// so writes the Java method made to the password are visible to the caller.
					JNIEnv.CopyArray (native_password, password);
					JNIEnv.DeleteLocalRef (native_password);
				}
				GC.KeepAlive (password);
			}
		}

		/// <summary>
		/// Callback wiring so that Java calls to resetCertificate reach a managed override.
		/// </summary>
		static Delegate? cb_resetCertificate;
#pragma warning disable 0169
		static Delegate GetResetCertificateHandler ()
		{
			if (cb_resetCertificate is null)
				cb_resetCertificate = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ResetCertificate);
			return cb_resetCertificate;
		}

		static void n_ResetCertificate (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ResetCertificate ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Void Java call with no arguments, dispatched virtually like the other instance methods.
		/// </summary>
		[global::Android.Runtime.Register ("resetCertificate", "()V", "GetResetCertificateHandler")]
		public virtual unsafe void ResetCertificate ()
		{
			const string __id = "resetCertificate.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_getResult;
		/// <summary>
		/// Abstract, so every managed subclass must implement it. The attribute still names
		/// GetGetResultHandler, so Java calls to getResult reach that managed implementation
		/// through n_GetResult.
		/// </summary>
		[global::Android.Runtime.Register ("getResult", "()V", "GetGetResultHandler")]
		public abstract void GetResult ();

#pragma warning disable 0169
		static Delegate GetGetResultHandler ()
		{
			if (cb_getResult is null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
			return cb_getResult;
		}

		static void n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GetResult ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Single member table for the class, keyed by the JNI class name. Every field and method
		/// accessor above, and those in InterfaceConsts, resolve their ids through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/base/SignData", typeof (SignData));

		/// <summary>
		/// Constants and static fields reachable on this Java class through the interfaces it
		/// implements. The string and int values are fixed in this file, while each char-array
		/// property reads its Java static field on every access.
		/// </summary>
		public static class InterfaceConsts
		{

			[Register ("MAX_CLIENT_TIMEOUT")]
			public const int MaxClientTimeout = (int) 3600000;

			[Register ("MAX_THREAD_TIMEOUT")]
			public const int MaxThreadTimeout = (int) 6000000;

			[global::Android.Runtime.Register ("CLIENT_CONTAINER_2012_256_NAME")]
			public const string ClientContainer2012256Name = (string) "cli12256.000";

			[global::Android.Runtime.Register ("CLIENT_CONTAINER_2012_512_NAME")]
			public const string ClientContainer2012512Name = (string) "cli12512.000";

			[global::Android.Runtime.Register ("CLIENT_CONTAINER_NAME")]
			public const string ClientContainerName = (string) "clientTL.000";

			[global::Android.Runtime.Register ("CLIENT_KEY_2012_256_ALIAS")]
			public const string ClientKey2012256Alias = (string) "cli12256";

			[global::Android.Runtime.Register ("CLIENT_KEY_2012_512_ALIAS")]
			public const string ClientKey2012512Alias = (string) "cli12512";

			[global::Android.Runtime.Register ("CLIENT_KEY_ALIAS")]
			public const string ClientKeyAlias = (string) "clientTLS";

			[global::Android.Runtime.Register ("SERVER_CONTAINER_2012_256_NAME")]
			public const string ServerContainer2012256Name = (string) "ser12256.000";

			[global::Android.Runtime.Register ("SERVER_CONTAINER_2012_512_NAME")]
			public const string ServerContainer2012512Name = (string) "ser12512.000";

			[global::Android.Runtime.Register ("SERVER_CONTAINER_NAME")]
			public const string ServerContainerName = (string) "serverTL.000";

			[global::Android.Runtime.Register ("SERVER_KEY_2012_256_ALIAS")]
			public const string ServerKey2012256Alias = (string) "ser12256";

			[global::Android.Runtime.Register ("SERVER_KEY_2012_512_ALIAS")]
			public const string ServerKey2012512Alias = (string) "ser12512";

			[global::Android.Runtime.Register ("SERVER_KEY_ALIAS")]
			public const string ServerKeyAlias = (string) "serverTLS";

			/// <summary>
			/// Looked up through the outer class's member table, so JNI resolves the static field
			/// on SignData and finds it through an implemented interface.
			/// </summary>
			[global::Android.Runtime.Register ("CLIENT_KEY_2012_256_PASSWORD")]
			public static IList<char> ClientKey2012256Password {
				get {
					const string __id = "CLIENT_KEY_2012_256_PASSWORD.[C";
					var __v = _members.StaticFields.GetObjectValue (__id);
					// Turns the returned local reference into a list of chars, handing ownership
					// of that reference to the wrapper.
					return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			[global::Android.Runtime.Register ("CLIENT_KEY_2012_512_PASSWORD")]
			public static IList<char> ClientKey2012512Password {
				get {
					const string __id = "CLIENT_KEY_2012_512_PASSWORD.[C";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			[global::Android.Runtime.Register ("CLIENT_KEY_PASSWORD")]
			public static IList<char> ClientKeyPassword {
				get {
					const string __id = "CLIENT_KEY_PASSWORD.[C";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			[global::Android.Runtime.Register ("SERVER_KEY_2012_256_PASSWORD")]
			public static IList<char> ServerKey2012256Password {
				get {
					const string __id = "SERVER_KEY_2012_256_PASSWORD.[C";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			[global::Android.Runtime.Register ("SERVER_KEY_2012_512_PASSWORD")]
			public static IList<char> ServerKey2012512Password {
				get {
					const string __id = "SERVER_KEY_2012_512_PASSWORD.[C";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			[global::Android.Runtime.Register ("SERVER_KEY_PASSWORD")]
			public static IList<char> ServerKeyPassword {
				get {
					const string __id = "SERVER_KEY_PASSWORD.[C";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
		}
	}

	/// <summary>
	/// Concrete type the runtime uses when a Java SignData object has to be wrapped and no managed
	/// subclass matches it, because the abstract class cannot be instantiated.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/base/SignData", DoNotGenerateAcw=true)]
	internal class SignDataInvoker : SignData {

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
		/// Registered with the invoker type, so ThresholdType equals the instance's own type and
		/// calls dispatch virtually to the Java object's real implementation.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/base/SignData", typeof (SignDataInvoker));

		public SignDataInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		[Register ("getResult", "()V", "GetGetResultHandler")]
		public override unsafe void GetResult ()
		{
			const string __id = "getResult.()V";
			try {
				// InvokeAbstractVoidMethod makes a virtual call, reaching whichever concrete Java
				// class implements getResult for the wrapped object.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
			} finally {
			}
		}

	}
}
