/*
 * Wraps a Java object of the CAdESData type as a managed ICAdESData, forwarding the
 * isAlreadyInstalled property and the getResult method. A managed call resolves its JNI method id
 * against the object's own class on first use, caches it in an instance field, and then invokes
 * it. A call arriving from Java goes through a static handler that builds its delegate once; the
 * delegate targets an n_ method that looks up the managed peer for the Java this and forwards to
 * it. Construction checks the handle's type and pins a global class reference, which Dispose
 * releases.
 */
using System;
using Android.Runtime;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Interfaces {
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/interfaces/CAdESData", DoNotGenerateAcw=true)]
	internal class ICAdESDataInvoker : global::Java.Lang.Object, global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.ICAdESData {
		static IntPtr java_class_ref {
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
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		/// <summary>
		/// The new modifier hides Java.Lang.Object.GetObject. The nullable return allows for a null
		/// result.
		/// </summary>
		public static new global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.ICAdESData? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.ICAdESData> (handle, transfer);
		}
		static IntPtr Validate (IntPtr handle)
		{
			// A handle whose Java class is not CAdESData throws InvalidCastException here, before
			// the base constructor runs.
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "ru.NortaVio.ACSPClientApp.client.example.interfaces.CAdESData"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The reset to zero makes a repeated Dispose skip the delete.
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The order matters: the local class reference must be made global before it is deleted,
		/// or class_ref would not outlive this JNI frame.
		/// </summary>
		public ICAdESDataInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr jclass = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (jclass);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (jclass);
		}

		/// <summary>
		/// Holds the delegate once it has been built. It stays null until
		/// GetIsAlreadyInstalledHandler is first called.
		/// </summary>
		static Delegate? cb_isAlreadyInstalled;
#pragma warning disable 0169
		static Delegate GetIsAlreadyInstalledHandler ()
		{
			if (cb_isAlreadyInstalled == null)
				cb_isAlreadyInstalled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsAlreadyInstalled);
			return cb_isAlreadyInstalled;
		}

		/// <summary>
		/// DoNotTransfer is used because the caller's JNI frame owns native__this. The ! asserts
		/// that a managed peer exists for it.
		/// </summary>
		static bool n_IsAlreadyInstalled (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.ICAdESData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.ICAdESData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.IsAlreadyInstalled;
		}
#pragma warning restore 0169

		IntPtr id_isAlreadyInstalled;
		public unsafe bool IsAlreadyInstalled {
			get {
				// The signature "()Z" means no arguments and a boolean return. The id is looked up
				// on class_ref, the object's own class, and cached, so later reads skip the
				// lookup.
				if (id_isAlreadyInstalled == IntPtr.Zero)
					id_isAlreadyInstalled = JNIEnv.GetMethodID (class_ref, "isAlreadyInstalled", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isAlreadyInstalled);
			}
		}

		static Delegate? cb_getResult;
#pragma warning disable 0169
		static Delegate GetGetResultHandler ()
		{
			if (cb_getResult == null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
			return cb_getResult;
		}

		static void n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			// The call is made through the IHashData view of __this, so it reaches that
			// interface's GetResult implementation.
			global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.ICAdESData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.ICAdESData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			((global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData) __this).GetResult ();
		}
#pragma warning restore 0169

		IntPtr id_getResult;
		public unsafe void GetResult ()
		{
			// The signature "()V" means no arguments and no return value, so nothing comes back to
			// the managed caller.
			if (id_getResult == IntPtr.Zero)
				id_getResult = JNIEnv.GetMethodID (class_ref, "getResult", "()V");
			JNIEnv.CallVoidMethod (Handle, id_getResult);
		}

		/// <summary>
		/// Static state shared by all instances; java_class_ref reads the registered class handle
		/// from it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/interfaces/CAdESData", typeof (ICAdESDataInvoker));
	}
}
