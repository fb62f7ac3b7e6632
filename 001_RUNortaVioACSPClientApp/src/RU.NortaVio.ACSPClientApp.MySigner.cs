/*
 * Exposes the Java class ru/NortaVio/ACSPClientApp/MySigner to C# as an abstract managed peer, so
 * C# code can call its Java methods and can also subclass it. Each instance member turns its
 * arguments into JNI local references, invokes the Java method through the shared _members cache
 * using a name-plus-signature id, converts the result back, and deletes the references in a
 * finally block. In the other direction, each overridable member names a Get...Handler method in
 * its Register attribute. That handler builds, once, a delegate over a static n_ method that Java
 * invokes when a managed subclass overrides the member. The n_ method rebuilds managed arguments,
 * calls the virtual member and marshals the result back. Array arguments are copied in both
 * directions, so either side sees in-place changes; static members have no handler and only call
 * into Java.
 */
using System;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp;

/// <summary>
/// Binds this managed type to the Java class name given here. DoNotGenerateAcw tells the build not
/// to emit a Java wrapper for this type, because calls go to the Java class that the name refers
/// to.
/// </summary>
[global::Android.Runtime.Register("ru/NortaVio/ACSPClientApp/MySigner", DoNotGenerateAcw=true)]
public abstract class MySigner : global::Java.Lang.Object {

	/// <summary>
	/// Reads and writes the Java instance field "context" directly through JNI, without calling any
	/// Java getter or setter.
	/// </summary>
	[Register ("context")]
	protected Context Context {
		get {
			// Field ids use the form "name.JNI-type"; here the field is named context and its type
			// descriptor is android.content.Context.
			const string __id = "context.Landroid/content/Context;";
			// GetObjectValue returns a fresh JNI local reference to whatever object the Java field
			// currently holds.
			var __v = _members.InstanceFields.GetObjectValue (__id, this);
			// TransferLocalRef gives that local reference to the returned wrapper, which takes
			// over releasing it. The trailing ! only silences the nullable warning and performs no
			// check.
			return global::Java.Lang.Object.GetObject<global::Android.Content.Context> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
		// The setter stores the handle into the Java field; the field then holds its own
		// reference, independent of the temporary created below.
		set {
			const string __id = "context.Landroid/content/Context;";
			// ToLocalJniHandle creates a new local reference for the value, which only needs to
			// live for the duration of the SetValue call.
			IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
			try {
				_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
			} finally {
				// Deleting the temporary in finally keeps repeated assignments from filling the
				// JNI local reference table, even when SetValue throws.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
	}

	/// <summary>
	/// Per-class cache of the JNI class handle and of field and method ids, looked up by the __id
	/// strings; every member in this type routes its JNI calls through this single instance.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/MySigner", typeof (MySigner));

	/// <summary>
	/// Raw JNI handle of the Java class, taken from the same cache that the member calls use.
	/// </summary>
	internal static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// Hands _members to the Java.Lang.Object base, so that the base class resolves calls against
	/// MySigner instead of its own Java class.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// Together with ThresholdType, this lets the InvokeVirtual* calls decide how to dispatch. When
	/// the instance is a managed subclass, they call this Java class's implementation
	/// non-virtually, so a C# override that calls base does not loop back into itself.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// This is the managed type that InvokeVirtual* compares against the instance's runtime type
	/// when it picks virtual or non-virtual dispatch.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get {
			return _members.ManagedPeerType;
		}
	}

	/// <summary>Creates a new instance of the managed peer for the specified Java object.</summary>
	protected MySigner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	/// <summary>Creates a new peer instance of the managed type.</summary>
	/// <remarks>
	///   <para>This method allocates a new peer instance of the specified managed type and invokes the specified constructor.</para>
	/// </remarks>
	[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
	public unsafe MySigner (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// A non-zero Handle means a Java object already exists for this peer, for example when
		// Java created the object first; in that case the constructor must not create a second
		// Java instance.
		if (Handle != IntPtr.Zero)
			return;

		try {
			// One slot, matching the single Context parameter in the signature
			// (Landroid/content/Context;)V.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null context is passed to Java as a null reference, because IntPtr.Zero stands for
			// no object.
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			// Passing GetType() makes a managed subclass get an instance of its own Java
			// counterpart instead of plain MySigner.
			var __o = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", this.GetType (), __args);
			// The handle is attached before FinishCreateInstance runs the Java constructor. If
			// that constructor calls overridden methods, they dispatch back to this fully
			// registered peer.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
		} finally {
			// Keeps the managed context wrapper, and with it the Java reference whose raw handle
			// was copied into __args, alive until the Java call returns.
			global::System.GC.KeepAlive (context);
		}
	}

	/// <summary>
	/// Cached delegate for getAliases; it stays null until the runtime first asks for the handler
	/// named in the property's Register attribute.
	/// </summary>
	static Delegate? cb_getAliases;
	/// <summary>
	/// Builds the delegate on first use and returns the same instance after that. The runtime uses
	/// it to connect the Java method to n_GetAliases for managed subclasses that override Aliases.
	/// </summary>
	static Delegate GetGetAliasesHandler ()
	{
		if (cb_getAliases == null)
			cb_getAliases = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetAliases));
		return cb_getAliases;
	}

	/// <summary>
	/// Entry point from Java. native__this is borrowed, so DoNotTransfer leaves its ownership with
	/// the caller.
	/// </summary>
	static IntPtr n_GetAliases (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The managed result becomes a new local reference, which Java receives as the method's
		// return value.
		return JNIEnv.ToLocalJniHandle (__this.Aliases);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='getAliases' and count(parameter)=0]"
	public virtual unsafe global::Java.Util.IEnumeration Aliases {
		// The third Register argument names GetGetAliasesHandler; that name is what connects an
		// override of this getter back to Java callers.
		[Register ("getAliases", "()Ljava/util/Enumeration;", "GetGetAliasesHandler")]
		get {
			const string __id = "getAliases.()Ljava/util/Enumeration;";
			// null means there are no arguments; the id (L...;) names the java.util.Enumeration
			// return type.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The Java local result is wrapped as IEnumeration and released by the wrapper. A null
			// Java result passes through unchecked, because the ! only affects the compiler.
			return global::Java.Lang.Object.GetObject<global::Java.Util.IEnumeration> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}

	/// <summary>
	/// Same pattern as cb_getAliases, but for getCertInfo, whose return type is CPCertInfo.
	/// </summary>
	static Delegate? cb_getCertInfo;
	static Delegate GetGetCertInfoHandler ()
	{
		if (cb_getCertInfo == null)
			cb_getCertInfo = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetCertInfo));
		return cb_getCertInfo;
	}

	static IntPtr n_GetCertInfo (IntPtr jnienv, IntPtr native__this)
	{
		// The peer is looked up from the Java this, so the CertInfo property that actually runs is
		// the subclass's override.
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.CertInfo);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='getCertInfo' and count(parameter)=0]"
	public virtual unsafe CPCertInfo CertInfo {
		// The descriptor Lru/NortaVio/ACSPClientApp/CPCertInfo; is the Java class that the managed
		// CPCertInfo stands for.
		[Register ("getCertInfo", "()Lru/NortaVio/ACSPClientApp/CPCertInfo;", "GetGetCertInfoHandler")]
		get {
			const string __id = "getCertInfo.()Lru/NortaVio/ACSPClientApp/CPCertInfo;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The returned local reference is wrapped as CPCertInfo and released by that wrapper.
			return global::Java.Lang.Object.GetObject<CPCertInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}

	/// <summary>
	/// Cached delegate for getCertificate, created on first request.
	/// </summary>
	static Delegate? cb_getCertificate;
	static Delegate GetGetCertificateHandler ()
	{
		if (cb_getCertificate == null)
			cb_getCertificate = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetCertificate));
		return cb_getCertificate;
	}

	static IntPtr n_GetCertificate (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// ToLocalJniHandle receives the nullable X509Certificate returned by the override.
		return JNIEnv.ToLocalJniHandle (__this.Certificate);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='getCertificate' and count(parameter)=0]"
	public virtual unsafe global::Java.Security.Cert.X509Certificate? Certificate {
		// Unlike the other getters, this one is declared nullable and omits !, so callers must
		// handle a Java method that returns null.
		[Register ("getCertificate", "()Ljava/security/cert/X509Certificate;", "GetGetCertificateHandler")]
		get {
			const string __id = "getCertificate.()Ljava/security/cert/X509Certificate;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Wraps the result as a Java X509Certificate; no non-null assertion is applied here.
			return global::Java.Lang.Object.GetObject<global::Java.Security.Cert.X509Certificate> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	/// Cached delegate for getLicence, created on first request.
	/// </summary>
	static Delegate? cb_getLicence;
	static Delegate GetGetLicenceHandler ()
	{
		if (cb_getLicence == null)
			cb_getLicence = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetLicence));
		return cb_getLicence;
	}

	static IntPtr n_GetLicence (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The LicenseInfo from the override is handed back to Java as a new local reference.
		return JNIEnv.ToLocalJniHandle (__this.Licence);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='getLicence' and count(parameter)=0]"
	public virtual unsafe LicenseInfo Licence {
		// The Java method name keeps the spelling getLicence; the binding relies on that exact
		// name and signature.
		[Register ("getLicence", "()Lru/NortaVio/ACSPClientApp/LicenseInfo;", "GetGetLicenceHandler")]
		get {
			const string __id = "getLicence.()Lru/NortaVio/ACSPClientApp/LicenseInfo;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The local result is wrapped as LicenseInfo, which takes ownership of the reference.
			return global::Java.Lang.Object.GetObject<LicenseInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}

	/// <summary>
	/// Cached delegate for the five-argument CMSSignData overload; the suffix in its name follows
	/// the overload's parameter list.
	/// </summary>
	static Delegate? cb_CMSSignData_Ljava_lang_String_arrayBZZZ;
	static Delegate GetCMSSignData_Ljava_lang_String_arrayBZZZHandler ()
	{
		if (cb_CMSSignData_Ljava_lang_String_arrayBZZZ == null)
			cb_CMSSignData_Ljava_lang_String_arrayBZZZ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLLZZZ_L (n_CMSSignData_Ljava_lang_String_arrayBZZZ));
		return cb_CMSSignData_Ljava_lang_String_arrayBZZZ;
	}

	/// <summary>
	/// Java-to-managed entry for the five-argument overload; the boolean parameters arrive already
	/// as bool and need no conversion.
	/// </summary>
	static IntPtr n_CMSSignData_Ljava_lang_String_arrayBZZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_containerAlias, IntPtr native_data, bool detached, bool isExternalDigest, bool addSignCertV2)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Both incoming references are borrowed, so DoNotTransfer leaves their release to the JNI
		// caller.
		var containerAlias = JNIEnv.GetString (native_containerAlias, JniHandleOwnership.DoNotTransfer);
		// GetArray copies the Java byte array into a new managed byte[]. The override then works
		// on that copy, not on Java memory.
		var data = (byte[]) JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
		// The override runs first, and its byte[] result is turned into a new Java array for the
		// return value.
		IntPtr __ret = JNIEnv.NewArray (__this.CMSSignData (containerAlias, data, detached, isExternalDigest, addSignCertV2));
		// Copying data back after the call makes the override's in-place edits visible in the
		// caller's Java array; a null array has nothing to copy.
		if (data != null)
			JNIEnv.CopyArray (data, native_data);
		return __ret;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='CMSSignData' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='byte[]'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean'] and parameter[5][@type='boolean']]"
	[Register ("CMSSignData", "(Ljava/lang/String;[BZZZ)[B", "GetCMSSignData_Ljava_lang_String_arrayBZZZHandler")]
	public virtual unsafe byte[] CMSSignData (string? containerAlias, byte[] data, bool detached, bool isExternalDigest, bool addSignCertV2)
	{
		// Decoded, the signature (Ljava/lang/String;[BZZZ)[B means a String, a byte array and
		// three booleans, returning a byte array.
		const string __id = "CMSSignData.(Ljava/lang/String;[BZZZ)[B";

		// Each of these JNI local references is released in the finally block below.
		var native_containerAlias = JNIEnv.NewString (containerAlias);
		var native_data = JNIEnv.NewArray (data);
		try {
			// Five slots in the same order as the signature: alias, data, then the three flags.
			JniArgumentValue* __args = stackalloc JniArgumentValue [5];
			__args [0] = new JniArgumentValue (native_containerAlias);
			__args [1] = new JniArgumentValue (native_data);
			__args [2] = new JniArgumentValue (detached);
			__args [3] = new JniArgumentValue (isExternalDigest);
			__args [4] = new JniArgumentValue (addSignCertV2);
			// Dispatch is virtual or non-virtual depending on ThresholdType, as described above.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// The Java result array is copied into a new managed byte[], and TransferLocalRef
			// releases the Java reference.
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		} finally {
			JNIEnv.DeleteLocalRef (native_containerAlias);
			// Copying native_data back into data lets the caller see any in-place changes the Java
			// method made to the array. The copy is skipped when data is null, since there is no
			// managed array to fill.
			if (data is not null) {
				JNIEnv.CopyArray (native_data, data);
				JNIEnv.DeleteLocalRef (native_data);
			}
			// Keeps the managed array reachable until the copy-back has finished.
			global::System.GC.KeepAlive (data);
		}
	}

	/// <summary>
	/// Cached delegate for the eight-argument CMSSignData overload, which also takes the key store
	/// type, key algorithm and password.
	/// </summary>
	static Delegate? cb_CMSSignData_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayCarrayBZZZ;
	static Delegate GetCMSSignData_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayCarrayBZZZHandler ()
	{
		if (cb_CMSSignData_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayCarrayBZZZ == null)
			cb_CMSSignData_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayCarrayBZZZ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLLLLLZZZ_L (n_CMSSignData_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayCarrayBZZZ));
		return cb_CMSSignData_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayCarrayBZZZ;
	}

	static IntPtr n_CMSSignData_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayCarrayBZZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_keyStoreType, IntPtr native_keyAlgorithm, IntPtr native_containerAlias, IntPtr native_password, IntPtr native_data, bool detached, bool isExternalDigest, bool addSignCertV2)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var keyStoreType = JNIEnv.GetString (native_keyStoreType, JniHandleOwnership.DoNotTransfer);
		var keyAlgorithm = JNIEnv.GetString (native_keyAlgorithm, JniHandleOwnership.DoNotTransfer);
		var containerAlias = JNIEnv.GetString (native_containerAlias, JniHandleOwnership.DoNotTransfer);
		// The password arrives as a Java char[] and is copied into a managed char[] before the
		// override sees it.
		var password = (char[]) JNIEnv.GetArray (native_password, JniHandleOwnership.DoNotTransfer, typeof (char));
		var data = (byte[]) JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
		IntPtr __ret = JNIEnv.NewArray (__this.CMSSignData (keyStoreType, keyAlgorithm, containerAlias, password, data, detached, isExternalDigest, addSignCertV2));
		// Both arrays are copied back after the call, so Java sees any changes the override made
		// to the password or the data.
		if (password != null)
			JNIEnv.CopyArray (password, native_password);
		if (data != null)
			JNIEnv.CopyArray (data, native_data);
		return __ret;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='CMSSignData' and count(parameter)=8 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='char[]'] and parameter[5][@type='byte[]'] and parameter[6][@type='boolean'] and parameter[7][@type='boolean'] and parameter[8][@type='boolean']]"
	[Register ("CMSSignData", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;[C[BZZZ)[B", "GetCMSSignData_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayCarrayBZZZHandler")]
	public virtual unsafe byte[] CMSSignData (string? keyStoreType, string? keyAlgorithm, string? containerAlias, char[]? password, byte[] data, bool detached, bool isExternalDigest, bool addSignCertV2)
	{
		// Decoded: three Strings, a char array, a byte array and three booleans, returning a byte
		// array.
		const string __id = "CMSSignData.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;[C[BZZZ)[B";

		var native_keyStoreType = JNIEnv.NewString (keyStoreType);
		var native_keyAlgorithm = JNIEnv.NewString (keyAlgorithm);
		var native_containerAlias = JNIEnv.NewString (containerAlias);
		// The password is nullable in this overload; a null value goes through as-is.
		var native_password = JNIEnv.NewArray (password);
		var native_data = JNIEnv.NewArray (data);
		try {
			// Eight slots, matching the parameter order of the Java method.
			JniArgumentValue* __args = stackalloc JniArgumentValue [8];
			__args [0] = new JniArgumentValue (native_keyStoreType);
			__args [1] = new JniArgumentValue (native_keyAlgorithm);
			__args [2] = new JniArgumentValue (native_containerAlias);
			__args [3] = new JniArgumentValue (native_password);
			__args [4] = new JniArgumentValue (native_data);
			__args [5] = new JniArgumentValue (detached);
			__args [6] = new JniArgumentValue (isExternalDigest);
			__args [7] = new JniArgumentValue (addSignCertV2);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// Same conversion as the five-argument overload: the Java byte[] becomes a managed
			// copy.
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		} finally {
			// The string references are always released, because their managed strings never need
			// updating.
			JNIEnv.DeleteLocalRef (native_keyStoreType);
			JNIEnv.DeleteLocalRef (native_keyAlgorithm);
			JNIEnv.DeleteLocalRef (native_containerAlias);
			// Each array is copied back into the caller's array before its reference is deleted,
			// so Java-side changes reach the caller; each array is handled only if it is non-null.
			if (password is not null) {
				JNIEnv.CopyArray (native_password, password);
				JNIEnv.DeleteLocalRef (native_password);
			}
			if (data is not null) {
				JNIEnv.CopyArray (native_data, data);
				JNIEnv.DeleteLocalRef (native_data);
			}
			// Both managed arrays stay reachable until their copy-back is finished.
			global::System.GC.KeepAlive (password);
			global::System.GC.KeepAlive (data);
		}
	}

	/// <summary>
	/// Cached delegate for DisableWarning2001, which takes a String and returns a boolean.
	/// </summary>
	static Delegate? cb_DisableWarning2001_Ljava_lang_String_;
	static Delegate GetDisableWarning2001_Ljava_lang_String_Handler ()
	{
		if (cb_DisableWarning2001_Ljava_lang_String_ == null)
			cb_DisableWarning2001_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_Z (n_DisableWarning2001_Ljava_lang_String_));
		return cb_DisableWarning2001_Ljava_lang_String_;
	}

	/// <summary>
	/// Both the Java-bound name and the managed name are DisableWarning2001, so an override on the
	/// managed side replaces the Java method for subclasses.
	/// </summary>
	static bool n_DisableWarning2001_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_configIniPath)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var configIniPath = JNIEnv.GetString (native_configIniPath, JniHandleOwnership.DoNotTransfer);
		// The bool result goes straight back to Java, since booleans need no reference handling.
		bool __ret = __this.DisableWarning2001 (configIniPath);
		return __ret;
	}

	/// <summary>
	/// This member is protected, so only subclasses can call or override it; it still dispatches to
	/// Java like the public members.
	/// </summary>
	[Register ("DisableWarning2001", "(Ljava/lang/String;)Z", "GetDisableWarning2001_Ljava_lang_String_Handler")]
	protected virtual unsafe bool DisableWarning2001 (string? configIniPath)
	{
		const string __id = "DisableWarning2001.(Ljava/lang/String;)Z";

		var native_configIniPath = JNIEnv.NewString (configIniPath);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_configIniPath);
			// InvokeVirtualBooleanMethod returns a plain bool, so there is no result reference to
			// release.
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
			JNIEnv.DeleteLocalRef (native_configIniPath);
		}
	}

	/// <summary>
	/// Cached delegate for ResetCertificate, which takes no arguments and returns nothing.
	/// </summary>
	static Delegate? cb_ResetCertificate;
	static Delegate GetResetCertificateHandler ()
	{
		if (cb_ResetCertificate == null)
			cb_ResetCertificate = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_ResetCertificate));
		return cb_ResetCertificate;
	}

	static void n_ResetCertificate (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// A void call, so there is nothing to marshal back to Java.
		__this.ResetCertificate ();
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='ResetCertificate' and count(parameter)=0]"
	[Register ("ResetCertificate", "()V", "GetResetCertificateHandler")]
	public virtual unsafe void ResetCertificate ()
	{
		const string __id = "ResetCertificate.()V";
		// With null args and a void return, the JNI call allocates no local references and needs
		// no finally block.
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	/// <summary>
	/// Cached delegate for the seven-argument XAdESBESSign overload. Unlike the four-argument
	/// overload, this one puts data first.
	/// </summary>
	static Delegate? cb_XAdESBESSign_arrayBLjava_lang_String_ZLjava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayC;
	static Delegate GetXAdESBESSign_arrayBLjava_lang_String_ZLjava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayCHandler ()
	{
		if (cb_XAdESBESSign_arrayBLjava_lang_String_ZLjava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayC == null)
			cb_XAdESBESSign_arrayBLjava_lang_String_ZLjava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayC = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLLZLLLL_L (n_XAdESBESSign_arrayBLjava_lang_String_ZLjava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayC));
		return cb_XAdESBESSign_arrayBLjava_lang_String_ZLjava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayC;
	}

	/// <summary>
	/// Java-to-managed entry for the seven-argument overload: the data and password arrays are
	/// copied in, and the strings are converted.
	/// </summary>
	static IntPtr n_XAdESBESSign_arrayBLjava_lang_String_ZLjava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayC (IntPtr jnienv, IntPtr native__this, IntPtr native_data, IntPtr native_signNodeTag, bool needReturnOnlySignature, IntPtr native_keyStoreType, IntPtr native_keyAlgorithm, IntPtr native_containerAlias, IntPtr native_password)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var data = (byte[]) JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
		var signNodeTag = JNIEnv.GetString (native_signNodeTag, JniHandleOwnership.DoNotTransfer);
		var keyStoreType = JNIEnv.GetString (native_keyStoreType, JniHandleOwnership.DoNotTransfer);
		var keyAlgorithm = JNIEnv.GetString (native_keyAlgorithm, JniHandleOwnership.DoNotTransfer);
		var containerAlias = JNIEnv.GetString (native_containerAlias, JniHandleOwnership.DoNotTransfer);
		var password = (char[]) JNIEnv.GetArray (native_password, JniHandleOwnership.DoNotTransfer, typeof (char));
		// The override runs before the copy-backs below, so those copies carry whatever it left in
		// data and password.
		IntPtr __ret = JNIEnv.NewArray (__this.XAdESBESSign (data, signNodeTag, needReturnOnlySignature, keyStoreType, keyAlgorithm, containerAlias, password));
		// Copy-back keeps the Java arrays in step with edits the override made to its managed
		// copies.
		if (data != null)
			JNIEnv.CopyArray (data, native_data);
		if (password != null)
			JNIEnv.CopyArray (password, native_password);
		return __ret;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='XAdESBESSign' and count(parameter)=7 and parameter[1][@type='byte[]'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='boolean'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String'] and parameter[7][@type='char[]']]"
	[Register ("XAdESBESSign", "([BLjava/lang/String;ZLjava/lang/String;Ljava/lang/String;Ljava/lang/String;[C)[B", "GetXAdESBESSign_arrayBLjava_lang_String_ZLjava_lang_String_Ljava_lang_String_Ljava_lang_String_arrayCHandler")]
	public virtual unsafe byte[] XAdESBESSign (byte[] data, string? signNodeTag, bool needReturnOnlySignature, string? keyStoreType, string? keyAlgorithm, string? containerAlias, char[] password)
	{
		// Decoded: a byte array, a String, a boolean, three Strings and a char array, returning a
		// byte array.
		const string __id = "XAdESBESSign.([BLjava/lang/String;ZLjava/lang/String;Ljava/lang/String;Ljava/lang/String;[C)[B";

		var native_data = JNIEnv.NewArray (data);
		var native_signNodeTag = JNIEnv.NewString (signNodeTag);
		var native_keyStoreType = JNIEnv.NewString (keyStoreType);
		var native_keyAlgorithm = JNIEnv.NewString (keyAlgorithm);
		var native_containerAlias = JNIEnv.NewString (containerAlias);
		// password is not marked nullable here, but the finally block below still checks it for
		// null before copying it back.
		var native_password = JNIEnv.NewArray (password);
		try {
			// Seven slots; the boolean sits third, matching the Z in the signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [7];
			__args [0] = new JniArgumentValue (native_data);
			__args [1] = new JniArgumentValue (native_signNodeTag);
			__args [2] = new JniArgumentValue (needReturnOnlySignature);
			__args [3] = new JniArgumentValue (native_keyStoreType);
			__args [4] = new JniArgumentValue (native_keyAlgorithm);
			__args [5] = new JniArgumentValue (native_containerAlias);
			__args [6] = new JniArgumentValue (native_password);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// The Java byte[] result becomes a new managed array.
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		} finally {
			// Data is copied back before its reference is deleted, so the caller sees in-place
			// changes from Java.
			if (data is not null) {
				JNIEnv.CopyArray (native_data, data);
				JNIEnv.DeleteLocalRef (native_data);
			}
			JNIEnv.DeleteLocalRef (native_signNodeTag);
			JNIEnv.DeleteLocalRef (native_keyStoreType);
			JNIEnv.DeleteLocalRef (native_keyAlgorithm);
			JNIEnv.DeleteLocalRef (native_containerAlias);
			// The password array gets the same copy-back, so the caller's char[] matches what Java
			// left in it after the call.
			if (password is not null) {
				JNIEnv.CopyArray (native_password, password);
				JNIEnv.DeleteLocalRef (native_password);
			}
			// Both arrays stay alive until the JNI copy-back has finished reading into them.
			global::System.GC.KeepAlive (data);
			global::System.GC.KeepAlive (password);
		}
	}

	/// <summary>
	/// Cached delegate for the four-argument XAdESBESSign overload, which carries no key store,
	/// algorithm or password.
	/// </summary>
	static Delegate? cb_XAdESBESSign_Ljava_lang_String_arrayBLjava_lang_String_Z;
	static Delegate GetXAdESBESSign_Ljava_lang_String_arrayBLjava_lang_String_ZHandler ()
	{
		if (cb_XAdESBESSign_Ljava_lang_String_arrayBLjava_lang_String_Z == null)
			cb_XAdESBESSign_Ljava_lang_String_arrayBLjava_lang_String_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLLLZ_L (n_XAdESBESSign_Ljava_lang_String_arrayBLjava_lang_String_Z));
		return cb_XAdESBESSign_Ljava_lang_String_arrayBLjava_lang_String_Z;
	}

	static IntPtr n_XAdESBESSign_Ljava_lang_String_arrayBLjava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_containerAlias, IntPtr native_data, IntPtr native_signNodeTag, bool needReturnOnlySignature)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var containerAlias = JNIEnv.GetString (native_containerAlias, JniHandleOwnership.DoNotTransfer);
		var data = (byte[]) JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
		var signNodeTag = JNIEnv.GetString (native_signNodeTag, JniHandleOwnership.DoNotTransfer);
		// The override's byte[] result becomes the Java return value, and after that data is
		// copied back.
		IntPtr __ret = JNIEnv.NewArray (__this.XAdESBESSign (containerAlias, data, signNodeTag, needReturnOnlySignature));
		if (data != null)
			JNIEnv.CopyArray (data, native_data);
		return __ret;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='XAdESBESSign' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='byte[]'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='boolean']]"
	[Register ("XAdESBESSign", "(Ljava/lang/String;[BLjava/lang/String;Z)[B", "GetXAdESBESSign_Ljava_lang_String_arrayBLjava_lang_String_ZHandler")]
	public virtual unsafe byte[] XAdESBESSign (string? containerAlias, byte[] data, string? signNodeTag, bool needReturnOnlySignature)
	{
		// Decoded: a String, a byte array, a String and a boolean, returning a byte array.
		const string __id = "XAdESBESSign.(Ljava/lang/String;[BLjava/lang/String;Z)[B";

		// The argument order here differs from the seven-argument overload, and the two must not
		// be confused when editing either one.
		var native_containerAlias = JNIEnv.NewString (containerAlias);
		var native_data = JNIEnv.NewArray (data);
		var native_signNodeTag = JNIEnv.NewString (signNodeTag);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [4];
			__args [0] = new JniArgumentValue (native_containerAlias);
			__args [1] = new JniArgumentValue (native_data);
			__args [2] = new JniArgumentValue (native_signNodeTag);
			__args [3] = new JniArgumentValue (needReturnOnlySignature);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// The result is copied into a new managed byte[], and the Java reference is released.
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		} finally {
			JNIEnv.DeleteLocalRef (native_containerAlias);
			// Only data needs a copy-back; the two strings just have their references deleted.
			if (data is not null) {
				JNIEnv.CopyArray (native_data, data);
				JNIEnv.DeleteLocalRef (native_data);
			}
			JNIEnv.DeleteLocalRef (native_signNodeTag);
			global::System.GC.KeepAlive (data);
		}
	}

	/// <summary>
	/// Cached delegate for checkAndInstallCertInStore, which takes two Strings and returns nothing.
	/// </summary>
	static Delegate? cb_checkAndInstallCertInStore_Ljava_lang_String_Ljava_lang_String_;
	static Delegate GetCheckAndInstallCertInStore_Ljava_lang_String_Ljava_lang_String_Handler ()
	{
		if (cb_checkAndInstallCertInStore_Ljava_lang_String_Ljava_lang_String_ == null)
			cb_checkAndInstallCertInStore_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_V (n_CheckAndInstallCertInStore_Ljava_lang_String_Ljava_lang_String_));
		return cb_checkAndInstallCertInStore_Ljava_lang_String_Ljava_lang_String_;
	}

	static void n_CheckAndInstallCertInStore_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_certPath, IntPtr native_alias)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var certPath = JNIEnv.GetString (native_certPath, JniHandleOwnership.DoNotTransfer);
		// The @ prefix lets the contextual keyword alias be used as a variable name.
		var @alias = JNIEnv.GetString (native_alias, JniHandleOwnership.DoNotTransfer);
		__this.CheckAndInstallCertInStore (certPath, @alias);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='checkAndInstallCertInStore' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
	[Register ("checkAndInstallCertInStore", "(Ljava/lang/String;Ljava/lang/String;)V", "GetCheckAndInstallCertInStore_Ljava_lang_String_Ljava_lang_String_Handler")]
	public virtual unsafe void CheckAndInstallCertInStore (string? certPath, string? @alias)
	{
		// The Java method name begins lowercase (checkAndInstallCertInStore), while the managed
		// name is Pascal-cased.
		const string __id = "checkAndInstallCertInStore.(Ljava/lang/String;Ljava/lang/String;)V";

		var native_certPath = JNIEnv.NewString (certPath);
		var native_alias = JNIEnv.NewString (@alias);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_certPath);
			__args [1] = new JniArgumentValue (native_alias);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Both string references are released even if the Java call throws.
			JNIEnv.DeleteLocalRef (native_certPath);
			JNIEnv.DeleteLocalRef (native_alias);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='convertStreamToString' and count(parameter)=2 and parameter[1][@type='java.io.InputStream'] and parameter[2][@type='int']]"
	[Register ("convertStreamToString", "(Ljava/io/InputStream;I)Ljava/lang/String;", "")]
	public static unsafe string? ConvertStreamToString (global::System.IO.Stream? @is, int skipBytes)
	{
		// Static, and its Register attribute names no handler, so this member cannot be overridden
		// and is only ever called from C#.
		const string __id = "convertStreamToString.(Ljava/io/InputStream;I)Ljava/lang/String;";
		// InputStreamAdapter exposes the .NET Stream to Java as a java.io.InputStream and returns
		// a local reference to that adapter.
		IntPtr native_is = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (@is);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_is);
			__args [1] = new JniArgumentValue (skipBytes);
			// StaticMethods calls through the class rather than through an instance, so no
			// ThresholdType dispatch is involved.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// The returned Java string is converted to a .NET string, which may be null, and its
			// reference is released.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_is);
			// Keeps the Stream alive while Java may still be reading through the adapter.
			global::System.GC.KeepAlive (@is);
		}
	}

	/// <summary>
	/// Cached delegate for deleteCert, which takes one String.
	/// </summary>
	static Delegate? cb_deleteCert_Ljava_lang_String_;
	static Delegate GetDeleteCert_Ljava_lang_String_Handler ()
	{
		if (cb_deleteCert_Ljava_lang_String_ == null)
			cb_deleteCert_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_DeleteCert_Ljava_lang_String_));
		return cb_deleteCert_Ljava_lang_String_;
	}

	static void n_DeleteCert_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_containerAlias)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var containerAlias = JNIEnv.GetString (native_containerAlias, JniHandleOwnership.DoNotTransfer);
		// The alias is passed to the override exactly as received; a null Java string becomes
		// null.
		__this.DeleteCert (containerAlias);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='deleteCert' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("deleteCert", "(Ljava/lang/String;)V", "GetDeleteCert_Ljava_lang_String_Handler")]
	public virtual unsafe void DeleteCert (string? containerAlias)
	{
		// The descriptor (Ljava/lang/String;)V means one String argument and a void return.
		const string __id = "deleteCert.(Ljava/lang/String;)V";

		var native_containerAlias = JNIEnv.NewString (containerAlias);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_containerAlias);
			// A void call; the only cleanup needed is releasing the alias string.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_containerAlias);
		}
	}

	/// <summary>
	/// Cached delegate for deleteCerts, which takes no arguments.
	/// </summary>
	static Delegate? cb_deleteCerts;
	static Delegate GetDeleteCertsHandler ()
	{
		if (cb_deleteCerts == null)
			cb_deleteCerts = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_DeleteCerts));
		return cb_deleteCerts;
	}

	static void n_DeleteCerts (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Forwards to the subclass override with no arguments to convert.
		__this.DeleteCerts ();
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='deleteCerts' and count(parameter)=0]"
	[Register ("deleteCerts", "()V", "GetDeleteCertsHandler")]
	public virtual unsafe void DeleteCerts ()
	{
		const string __id = "deleteCerts.()V";
		// A no-argument void call, with no JNI references to clean up.
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	/// <summary>
	/// Cached delegate for errorMessage. Because ErrorMessage is abstract, every concrete subclass
	/// is reached through this path when Java calls errorMessage.
	/// </summary>
	static Delegate? cb_errorMessage_Ljava_lang_String_;
	static Delegate GetErrorMessage_Ljava_lang_String_Handler ()
	{
		if (cb_errorMessage_Ljava_lang_String_ == null)
			cb_errorMessage_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_ErrorMessage_Ljava_lang_String_));
		return cb_errorMessage_Ljava_lang_String_;
	}

	/// <summary>
	/// The parameter name p0 is kept exactly as declared.
	/// </summary>
	static void n_ErrorMessage_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
		// Java calls to errorMessage end here, in the managed subclass's implementation.
		__this.ErrorMessage (p0);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='errorMessage' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("errorMessage", "(Ljava/lang/String;)V", "GetErrorMessage_Ljava_lang_String_Handler")]
	public abstract void ErrorMessage (string? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='getStringFromFile' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
	[Register ("getStringFromFile", "(Ljava/lang/String;I)Ljava/lang/String;", "")]
	public static unsafe string? GetStringFromFile (string? filePath, int skipBytes)
	{
		// Static and not overridable, like ConvertStreamToString, but it takes a file path string
		// instead of a stream.
		const string __id = "getStringFromFile.(Ljava/lang/String;I)Ljava/lang/String;";
		var native_filePath = JNIEnv.NewString (filePath);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_filePath);
			__args [1] = new JniArgumentValue (skipBytes);
			// A class-level static call; skipBytes is passed as a Java int.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// A null Java result converts to a null string.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_filePath);
		}
	}

	/// <summary>
	/// Cached delegate for initCSPProviders, which returns a boolean.
	/// </summary>
	static Delegate? cb_initCSPProviders;
	static Delegate GetInitCSPProvidersHandler ()
	{
		if (cb_initCSPProviders == null)
			cb_initCSPProviders = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_InitCSPProviders));
		return cb_initCSPProviders;
	}

	static bool n_InitCSPProviders (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The override's bool result is returned to Java directly.
		return __this.InitCSPProviders ();
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='initCSPProviders' and count(parameter)=0]"
	[Register ("initCSPProviders", "()Z", "GetInitCSPProvidersHandler")]
	protected virtual unsafe bool InitCSPProviders ()
	{
		// The descriptor ()Z means no arguments and a boolean return.
		const string __id = "initCSPProviders.()Z";
		bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
		return __rm;
	}

	/// <summary>
	/// Cached delegate for initJavaProviders, which takes no arguments and returns nothing.
	/// </summary>
	static Delegate? cb_initJavaProviders;
	static Delegate GetInitJavaProvidersHandler ()
	{
		if (cb_initJavaProviders == null)
			cb_initJavaProviders = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_InitJavaProviders));
		return cb_initJavaProviders;
	}

	static void n_InitJavaProviders (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.InitJavaProviders ();
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='initJavaProviders' and count(parameter)=0]"
	[Register ("initJavaProviders", "()V", "GetInitJavaProvidersHandler")]
	protected virtual unsafe void InitJavaProviders ()
	{
		const string __id = "initJavaProviders.()V";
		// Protected and void; subclasses may override it, and the base version calls into Java.
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	/// <summary>
	/// Cached delegate for installContainer, which takes one String and returns a String.
	/// </summary>
	static Delegate? cb_installContainer_Ljava_lang_String_;
	static Delegate GetInstallContainer_Ljava_lang_String_Handler ()
	{
		if (cb_installContainer_Ljava_lang_String_ == null)
			cb_installContainer_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_L (n_InstallContainer_Ljava_lang_String_));
		return cb_installContainer_Ljava_lang_String_;
	}

	static IntPtr n_InstallContainer_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_containerPath)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var containerPath = JNIEnv.GetString (native_containerPath, JniHandleOwnership.DoNotTransfer);
		// NewString turns the override's string result into a new Java string reference, which is
		// returned to the caller.
		IntPtr __ret = JNIEnv.NewString (__this.InstallContainer (containerPath));
		return __ret;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='installContainer' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("installContainer", "(Ljava/lang/String;)Ljava/lang/String;", "GetInstallContainer_Ljava_lang_String_Handler")]
	protected virtual unsafe string? InstallContainer (string? containerPath)
	{
		// Decoded: one String argument, returning a String.
		const string __id = "installContainer.(Ljava/lang/String;)Ljava/lang/String;";

		var native_containerPath = JNIEnv.NewString (containerPath);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_containerPath);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// The Java string is converted to a .NET string and released.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_containerPath);
		}
	}

	/// <summary>
	/// Cached delegate for loadCert, which takes one String.
	/// </summary>
	static Delegate? cb_loadCert_Ljava_lang_String_;
	static Delegate GetLoadCert_Ljava_lang_String_Handler ()
	{
		if (cb_loadCert_Ljava_lang_String_ == null)
			cb_loadCert_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_LoadCert_Ljava_lang_String_));
		return cb_loadCert_Ljava_lang_String_;
	}

	static void n_LoadCert_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_containerAlias)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var containerAlias = JNIEnv.GetString (native_containerAlias, JniHandleOwnership.DoNotTransfer);
		// The alias goes to the override as a managed string.
		__this.LoadCert (containerAlias);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='loadCert' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("loadCert", "(Ljava/lang/String;)V", "GetLoadCert_Ljava_lang_String_Handler")]
	public virtual unsafe void LoadCert (string? containerAlias)
	{
		// The descriptor (Ljava/lang/String;)V is the same as deleteCert's, but the method name
		// differs.
		const string __id = "loadCert.(Ljava/lang/String;)V";

		var native_containerAlias = JNIEnv.NewString (containerAlias);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_containerAlias);
			// A void call; the only reference to release is the alias.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_containerAlias);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='readContainerName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("readContainerName", "(Ljava/lang/String;)Ljava/lang/String;", "")]
	public static unsafe string? ReadContainerName (string? keyFilePath)
	{
		// Static and not overridable; it takes a key file path and returns a String.
		const string __id = "readContainerName.(Ljava/lang/String;)Ljava/lang/String;";
		var native_keyFilePath = JNIEnv.NewString (keyFilePath);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_keyFilePath);
			// Calls through the class, with no instance involved.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			// The path reference is released after the call, whether it succeeded or threw.
			JNIEnv.DeleteLocalRef (native_keyFilePath);
		}
	}

	/// <summary>
	/// Cached delegate for readProviderType, whose return type is a nested Java class.
	/// </summary>
	static Delegate? cb_readProviderType_Ljava_lang_String_;
	static Delegate GetReadProviderType_Ljava_lang_String_Handler ()
	{
		if (cb_readProviderType_Ljava_lang_String_ == null)
			cb_readProviderType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_L (n_ReadProviderType_Ljava_lang_String_));
		return cb_readProviderType_Ljava_lang_String_;
	}

	static IntPtr n_ReadProviderType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_keyAlgorithm)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var keyAlgorithm = JNIEnv.GetString (native_keyAlgorithm, JniHandleOwnership.DoNotTransfer);
		// The returned nested-type object goes back to Java as a new local reference.
		IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.ReadProviderType (keyAlgorithm));
		return __ret;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='readProviderType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("readProviderType", "(Ljava/lang/String;)Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;", "GetReadProviderType_Ljava_lang_String_Handler")]
	public virtual unsafe RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType? ReadProviderType (string? keyAlgorithm)
	{
		// The $ in AlgorithmSelector$DefaultProviderType marks a nested Java class, which matches
		// the nested managed type in the return declaration.
		const string __id = "readProviderType.(Ljava/lang/String;)Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;";

		var native_keyAlgorithm = JNIEnv.NewString (keyAlgorithm);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_keyAlgorithm);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// The result is nullable and is wrapped without a non-null assertion.
			return global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_keyAlgorithm);
		}
	}

	/// <summary>
	/// Cached delegate for registerActivityContext, which takes an android.content.Context.
	/// </summary>
	static Delegate? cb_registerActivityContext_Landroid_content_Context_;
	static Delegate GetRegisterActivityContext_Landroid_content_Context_Handler ()
	{
		if (cb_registerActivityContext_Landroid_content_Context_ == null)
			cb_registerActivityContext_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_RegisterActivityContext_Landroid_content_Context_));
		return cb_registerActivityContext_Landroid_content_Context_;
	}

	static void n_RegisterActivityContext_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// This overload of GetObject takes no jnienv argument; the reference stays borrowed
		// because of DoNotTransfer.
		var context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
		__this.RegisterActivityContext (context);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='registerActivityContext' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
	[Register ("registerActivityContext", "(Landroid/content/Context;)V", "GetRegisterActivityContext_Landroid_content_Context_Handler")]
	public virtual unsafe void RegisterActivityContext (global::Android.Content.Context? context)
	{
		// This method passes a Context as an argument; it does not set the Context property above.
		const string __id = "registerActivityContext.(Landroid/content/Context;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null context is passed as a null Java reference; otherwise the existing handle is
			// used without creating a new reference.
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Keeps the context wrapper alive while Java uses its raw handle.
			global::System.GC.KeepAlive (context);
		}
	}

	/// <summary>
	/// Cached delegate for setLicense, which takes a String and returns a boolean.
	/// </summary>
	static Delegate? cb_setLicense_Ljava_lang_String_;
	static Delegate GetSetLicense_Ljava_lang_String_Handler ()
	{
		if (cb_setLicense_Ljava_lang_String_ == null)
			cb_setLicense_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_Z (n_SetLicense_Ljava_lang_String_));
		return cb_setLicense_Ljava_lang_String_;
	}

	static bool n_SetLicense_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_newLicense)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var newLicense = JNIEnv.GetString (native_newLicense, JniHandleOwnership.DoNotTransfer);
		// The override's bool result goes back to Java unchanged.
		bool __ret = __this.SetLicense (newLicense);
		return __ret;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='setLicense' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("setLicense", "(Ljava/lang/String;)Z", "GetSetLicense_Ljava_lang_String_Handler")]
	public virtual unsafe bool SetLicense (string? newLicense)
	{
		// Decoded: one String argument, returning a boolean.
		const string __id = "setLicense.(Ljava/lang/String;)Z";

		var native_newLicense = JNIEnv.NewString (newLicense);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_newLicense);
			// The boolean result carries no reference, so only the argument string needs cleanup.
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
			JNIEnv.DeleteLocalRef (native_newLicense);
		}
	}

	/// <summary>
	/// Cached delegate for unRegisterActivityContext, which takes no arguments.
	/// </summary>
	static Delegate? cb_unRegisterActivityContext;
	static Delegate GetUnRegisterActivityContextHandler ()
	{
		if (cb_unRegisterActivityContext == null)
			cb_unRegisterActivityContext = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_UnRegisterActivityContext));
		return cb_unRegisterActivityContext;
	}

	static void n_UnRegisterActivityContext (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<MySigner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The call is forwarded with no arguments to convert.
		__this.UnRegisterActivityContext ();
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='unRegisterActivityContext' and count(parameter)=0]"
	[Register ("unRegisterActivityContext", "()V", "GetUnRegisterActivityContextHandler")]
	public virtual unsafe void UnRegisterActivityContext ()
	{
		const string __id = "unRegisterActivityContext.()V";
		// A void, argument-free call that allocates no references.
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='MySigner']/method[@name='userName2Dir' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
	[Register ("userName2Dir", "(Landroid/content/Context;)Ljava/lang/String;", "")]
	protected static unsafe string? UserName2Dir (global::Android.Content.Context? context)
	{
		// Protected and static, so subclasses can call it; it has no handler and cannot be
		// overridden.
		const string __id = "userName2Dir.(Landroid/content/Context;)Ljava/lang/String;";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The context handle is passed directly, with null becoming a null Java reference.
			__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// The Java string result is converted and released; it may be null.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			// Keeps the context wrapper alive until the static call has returned.
			global::System.GC.KeepAlive (context);
		}
	}
}
