/*
 * Exposes the Java LicenseInfo getters getSerialNumber and isValid as managed properties. Each
 * property reads through _members on the wrapped Java object. The matching static handler and n_
 * callback let Java reach a managed override of that getter and convert the managed result back to
 * a JNI value. Instances come only from wrapping an existing Java object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp {

	/// <summary>
	/// The provider's licence as the Java side reports it: its serial number and whether it is in
	/// force.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='LicenseInfo']"
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/LicenseInfo", DoNotGenerateAcw=true)]
	public class LicenseInfo : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/LicenseInfo", typeof (LicenseInfo));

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

		protected LicenseInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static Delegate? cb_getSerialNumber;
#pragma warning disable 0169
		static Delegate GetGetSerialNumberHandler ()
		{
			// The wrapper delegate is created once and then returned from the cache.
			if (cb_getSerialNumber is null)
				cb_getSerialNumber = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSerialNumber);
			return cb_getSerialNumber;
		}

		static IntPtr n_GetSerialNumber (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.LicenseInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// NewString gives Java a new local reference as the return value; a null SerialNumber
			// becomes a null Java string.
			return JNIEnv.NewString (__this.SerialNumber);
		}
#pragma warning restore 0169

		/// <summary>
		/// Null when no licence is installed.
		/// </summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='LicenseInfo']/method[@name='getSerialNumber' and count(parameter)=0]"
		public virtual unsafe string? SerialNumber {
			[Register ("getSerialNumber", "()Ljava/lang/String;", "GetGetSerialNumberHandler")]
			get {
				const string __id = "getSerialNumber.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString copies the Java string into a managed string and releases the local
				// reference. A null reference gives null, which is how the no-licence case
				// arrives.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_isValid;
#pragma warning disable 0169
		static Delegate GetIsValidHandler ()
		{
			if (cb_isValid is null)
				cb_isValid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsValid);
			return cb_isValid;
		}

		static bool n_IsValid (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.LicenseInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed bool is marshalled back as the JNI boolean return value.
			return __this.IsValid;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='LicenseInfo']/method[@name='isValid' and count(parameter)=0]"
		public virtual unsafe bool IsValid {
			[Register ("isValid", "()Z", "GetIsValidHandler")]
			get {
				const string __id = "isValid.()Z";
				// No conversion step is needed here, because a Java boolean comes back directly as
				// a managed bool.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}
	}
}
