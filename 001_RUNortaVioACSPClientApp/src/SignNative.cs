/*
 * Exposes the Java class ru/NortaVio/ACSPClientApp/SignNative to C# as a subclass of MySigner. A
 * static JniPeerMembers entry resolves the Java class once, and every call shares it. The
 * constructor creates the Java object and binds it to this managed instance. ErrorMessage and
 * ImportContainer forward to the Java methods by name and signature. Each n_ method is the reverse
 * route: Java calls it through the delegate that its Get...Handler builds, it finds the managed
 * peer and calls the C# method virtually, so a managed subclass can replace either method.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp
{
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='SignNative']"
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/SignNative", DoNotGenerateAcw=true)]
	public class SignNative : global::RU.NortaVio.ACSPClientApp.MySigner {
		/// <summary>
		/// Keyed by the JNI class name. Method lookups below pass "name.signature" strings to this
		/// entry, and those strings must match the Java declarations exactly or the lookup fails
		/// when the call is made.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/SignNative", typeof (SignNative));

		/// <summary>
		/// Raw JNI class handle of the Java type, taken from the same shared entry, for code in
		/// this assembly that needs the class reference itself.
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
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether
		/// this instance takes over the reference it is given.
		/// </summary>
		protected SignNative (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='SignNative']/constructor[@name='SignNative' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe SignNative (global::Android.Content.Context? context)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means the Java object already exists and this peer is only being
			// bound to it, so creating a second Java object is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Passing GetType() instead of SignNative lets a managed subclass get an instance
				// of its own Java type.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", this.GetType (), __args);
				// TransferLocalRef hands the local reference to this peer. FinishCreateInstance
				// then completes construction with the same signature and arguments.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps context reachable until the JNI call has finished, since only its raw
				// Handle was passed.
				GC.KeepAlive (context);
			}
		}

		static Delegate? cb_errorMessage_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetErrorMessage_Ljava_lang_String_Handler ()
		{
			if (cb_errorMessage_Ljava_lang_String_ is null)
				cb_errorMessage_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ErrorMessage_Ljava_lang_String_);
			return cb_errorMessage_Ljava_lang_String_;
		}

		/// <summary>
		/// Both references belong to the Java caller (DoNotTransfer). The call dispatches
		/// virtually, so a subclass override runs.
		/// </summary>
		static void n_ErrorMessage_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_paramString)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.SignNative> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var paramString = JNIEnv.GetString (native_paramString, JniHandleOwnership.DoNotTransfer)!;
			__this.ErrorMessage (paramString);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='SignNative']/method[@name='errorMessage' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("errorMessage", "(Ljava/lang/String;)V", "GetErrorMessage_Ljava_lang_String_Handler")]
		public override unsafe void ErrorMessage (string? paramString)
		{
			// The local Java string is released in finally, so an exception from the Java method
			// does not leak it.
			var native_paramString = JNIEnv.NewString (paramString);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_paramString);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("errorMessage.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_paramString);
			}
		}

		static Delegate? cb_importContainer_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetImportContainer_Ljava_lang_String_Handler ()
		{
			if (cb_importContainer_Ljava_lang_String_ is null)
				cb_importContainer_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_ImportContainer_Ljava_lang_String_);
			return cb_importContainer_Ljava_lang_String_;
		}

		static IntPtr n_ImportContainer_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_containerPath)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.SignNative> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var containerPath = JNIEnv.GetString (native_containerPath, JniHandleOwnership.DoNotTransfer)!;
			// The override's result goes back to Java as a new local string; a null result becomes
			// a null reference.
			IntPtr __ret = JNIEnv.NewString (__this.ImportContainer (containerPath));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='SignNative']/method[@name='importContainer' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("importContainer", "(Ljava/lang/String;)Ljava/lang/String;", "GetImportContainer_Ljava_lang_String_Handler")]
		public virtual unsafe string? ImportContainer (string? containerPath)
		{
			var native_containerPath = JNIEnv.NewString (containerPath);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_containerPath);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("importContainer.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// TransferLocalRef lets GetString release the returned reference after copying the
				// text; a null Java result yields null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_containerPath);
			}
		}
	}
}
