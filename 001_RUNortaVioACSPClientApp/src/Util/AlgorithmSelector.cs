/*
 * Binds the Java class ru/NortaVio/ACSPClientApp/util/AlgorithmSelector and its nested enum
 * DefaultProviderType to C#. Callers get an instance from the static GetInstance by passing a
 * provider type. That type can be one of the enum constants exposed here, or come from ValueOf,
 * Values or Find. The instance then reports its provider type, its signature algorithm name and
 * its digest algorithm name and OID. No state is held in C#: every property read and static call
 * crosses JNI each time, using its class's shared _members entry. A managed subclass can override
 * the getters, and Java reaches those overrides through the n_ methods.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Util
{
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector']"
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/util/AlgorithmSelector", DoNotGenerateAcw=true)]
	public class AlgorithmSelector : global::Java.Lang.Object {
		// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector.DefaultProviderType']"
		[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType", DoNotGenerateAcw=true)]
		public sealed class DefaultProviderType : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector.DefaultProviderType']/field[@name='pt2001']"
			[Register ("pt2001")]
			public static global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType Pt2001 {
				get {
					// The field key is the name plus the JNI type descriptor. The static field is
					// read on every access, and GetObject takes over the local reference and
					// returns the managed wrapper for that Java constant.
					const string __id = "pt2001.Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector.DefaultProviderType']/field[@name='pt2012Long']"
			[Register ("pt2012Long")]
			public static global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType Pt2012Long {
				get {
					// Same lookup as Pt2001, for the pt2012Long constant.
					const string __id = "pt2012Long.Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector.DefaultProviderType']/field[@name='pt2012Short']"
			[Register ("pt2012Short")]
			public static global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType Pt2012Short {
				get {
					// Same lookup, for pt2012Short.
					const string __id = "pt2012Short.Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector.DefaultProviderType']/field[@name='ptUnknown']"
			[Register ("ptUnknown")]
			public static global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType PtUnknown {
				get {
					// Same lookup, for ptUnknown.
					const string __id = "ptUnknown.Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// The enum has its own entry, separate from the outer class's, because it binds a
			/// different Java class; the $ in the JNI name marks the nested class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType", typeof (DefaultProviderType));

			/// <summary>
			/// JNI class handle of the enum type, for use inside this assembly.
			/// </summary>
			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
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
			/// Internal, so code outside this assembly cannot construct a constant; the runtime
			/// uses it to wrap Java references it receives.
			/// </summary>
			internal DefaultProviderType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector.DefaultProviderType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;", "")]
			public static unsafe global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType? ValueOf (string? name)
			{
				// Java's enum valueOf needs the exact constant name. An unknown name throws
				// IllegalArgumentException and a null name throws NullPointerException; either
				// comes back here as a Java exception.
				var native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;", __args);
					// TransferLocalRef hands the returned local reference to the wrapper lookup,
					// so nothing is left to delete for the result.
					return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector.DefaultProviderType']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;", "")]
			public static unsafe global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType[]? Values ()
			{
				// Java's values() returns a new array on each call, and GetArray copies it into a
				// new managed array of wrappers. Changing the result therefore affects neither
				// side, and the order is Java's declaration order.
				return (global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType[]?) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType));
			}
		}

		/// <summary>
		/// The outer class's entry; its instance and static method keys below are resolved against
		/// AlgorithmSelector, not the enum.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/util/AlgorithmSelector", typeof (AlgorithmSelector));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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
		/// Runtime wrapping constructor. It is protected, like the main constructor, so outside
		/// code gets instances through GetInstance.
		/// </summary>
		protected AlgorithmSelector (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector']/constructor[@name='AlgorithmSelector' and count(parameter)=4 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.AlgorithmSelector.DefaultProviderType'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		protected unsafe AlgorithmSelector (global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType? type, string? signAlgName, string? digestAlgName, string? digestAlgOid)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// One signature string serves both StartCreateInstance and FinishCreateInstance, so
			// both halves target the same four-argument Java constructor.
			const string __id = "(Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";

			if (Handle != IntPtr.Zero)
				return;

			// The three strings become local references before the try, and each one is released
			// in finally whatever the constructor does. type is passed by its existing handle, so
			// it is kept alive, not deleted.
			var native_signAlgName = JNIEnv.NewString (signAlgName);
			var native_digestAlgName = JNIEnv.NewString (digestAlgName);
			var native_digestAlgOid = JNIEnv.NewString (digestAlgOid);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// A null type is passed on as a null Java reference rather than rejected here.
				__args [0] = new JniArgumentValue ((type == null) ? IntPtr.Zero : ((global::Java.Lang.Object) type).Handle);
				__args [1] = new JniArgumentValue (native_signAlgName);
				__args [2] = new JniArgumentValue (native_digestAlgName);
				__args [3] = new JniArgumentValue (native_digestAlgOid);
				// GetType() lets a managed subclass receive an instance of its own Java type.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_signAlgName);
				JNIEnv.DeleteLocalRef (native_digestAlgName);
				JNIEnv.DeleteLocalRef (native_digestAlgOid);
				GC.KeepAlive (type);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector']/method[@name='getDigestAlgorithmName' and count(parameter)=0]"
		public virtual unsafe string DigestAlgorithmName {
			// The registration sits on the getter because the Java method is
			// getDigestAlgorithmName; the property name drops the get prefix.
			[Register ("getDigestAlgorithmName", "()Ljava/lang/String;", "GetGetDigestAlgorithmNameHandler")]
			get {
				// Not cached: each read calls Java again. The ! only silences the nullable
				// warning, so a null from Java would still come back as null.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getDigestAlgorithmName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate? cb_getDigestAlgorithmName;
#pragma warning disable 0169
		/// <summary>
		/// Named in the getter's Register attribute; builds the marshalling delegate once and
		/// reuses it.
		/// </summary>
		static Delegate GetGetDigestAlgorithmNameHandler ()
		{
			if (cb_getDigestAlgorithmName is null)
				cb_getDigestAlgorithmName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDigestAlgorithmName);
			return cb_getDigestAlgorithmName;
		}

		static IntPtr n_GetDigestAlgorithmName (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reads the property virtually, so a subclass override supplies the value Java sees,
			// returned as a new local string.
			return JNIEnv.NewString (__this.DigestAlgorithmName);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector']/method[@name='getDigestAlgorithmOid' and count(parameter)=0]"
		public virtual unsafe string DigestAlgorithmOid {
			[Register ("getDigestAlgorithmOid", "()Ljava/lang/String;", "GetGetDigestAlgorithmOidHandler")]
			get {
				// Like DigestAlgorithmName, this is read fresh from Java on every access.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getDigestAlgorithmOid.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate? cb_getDigestAlgorithmOid;
#pragma warning disable 0169
		static Delegate GetGetDigestAlgorithmOidHandler ()
		{
			if (cb_getDigestAlgorithmOid is null)
				cb_getDigestAlgorithmOid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDigestAlgorithmOid);
			return cb_getDigestAlgorithmOid;
		}

		static IntPtr n_GetDigestAlgorithmOid (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.DigestAlgorithmOid);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector']/method[@name='getProviderType' and count(parameter)=0]"
		public virtual unsafe global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType ProviderType {
			[Register ("getProviderType", "()Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;", "GetGetProviderTypeHandler")]
			get {
				// Wraps whichever enum constant the Java getter returns, taking over its local
				// reference.
				return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getProviderType.()Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate? cb_getProviderType;
#pragma warning disable 0169
		static Delegate GetGetProviderTypeHandler ()
		{
			if (cb_getProviderType is null)
				cb_getProviderType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetProviderType);
			return cb_getProviderType;
		}

		static IntPtr n_GetProviderType (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives Java a new local reference to the Java enum object behind the
			// override's value.
			return JNIEnv.ToLocalJniHandle (__this.ProviderType);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector']/method[@name='getSignatureAlgorithmName' and count(parameter)=0]"
		public virtual unsafe string SignatureAlgorithmName {
			[Register ("getSignatureAlgorithmName", "()Ljava/lang/String;", "GetGetSignatureAlgorithmNameHandler")]
			get {
				// Fetched from Java on each read, like the two digest properties.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSignatureAlgorithmName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate? cb_getSignatureAlgorithmName;
#pragma warning disable 0169
		static Delegate GetGetSignatureAlgorithmNameHandler ()
		{
			if (cb_getSignatureAlgorithmName is null)
				cb_getSignatureAlgorithmName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSignatureAlgorithmName);
			return cb_getSignatureAlgorithmName;
		}

		static IntPtr n_GetSignatureAlgorithmName (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Hands Java the override's signature algorithm name as a new local string.
			return JNIEnv.NewString (__this.SignatureAlgorithmName);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector']/method[@name='find' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("find", "(I)Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;", "")]
		public static unsafe global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType? Find (int val)
		{
			// Static and registered with no handler, so it cannot be overridden. The int goes to
			// Java unchanged, and the result is nullable because Java may return no constant for
			// it.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (val);
			return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType> (_members.StaticMethods.InvokeObjectMethod ("find.(I)Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;", __args).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='AlgorithmSelector']/method[@name='getInstance' and count(parameter)=1 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.AlgorithmSelector.DefaultProviderType']]"
		[Register ("getInstance", "(Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;)Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector;", "")]
		public static unsafe global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector? GetInstance (global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType? pt)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null pt is passed through as a null reference; whether Java accepts it is
				// decided on the Java side.
				__args [0] = new JniArgumentValue ((pt == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pt).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getInstance.(Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;)Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector;", __args);
				// GetObject reuses the managed wrapper if the returned Java object already has
				// one, and otherwise creates one; null stays null.
				return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps pt reachable until the static call has used its raw handle.
				GC.KeepAlive (pt);
			}
		}
	}
}
