/*
 * Holds two timeout constants on an obsolete abstract class and wraps Java objects of the HashData
 * type as a managed IHashData whose one forwarded call is getResult. The invoker checks the
 * handle's Java type before the base constructor takes it, keeps a global reference to the
 * object's class for method lookups, and releases that reference in Dispose. A managed GetResult
 * call looks up the method id once per instance and then invokes it. A call from Java goes through
 * a lazily built delegate to n_GetResult, which finds the managed peer and calls its GetResult.
 */
using System;
using Android.Runtime;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Interfaces {
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/interfaces/HashData", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData' type. This class will be removed in a future release.")]
	public abstract class HashData : global::Java.Lang.Object {

		/// <summary>
		/// These are const fields, so callers compile their values in; they must stay equal to the
		/// Java fields named in Register. MaxThreadTimeout (6000000) is larger than
		/// MaxClientTimeout (3600000).
		/// </summary>
		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData.MaxClientTimeout'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("MAX_CLIENT_TIMEOUT")]
		public const int MaxClientTimeout = (int) 3600000;

		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData.MaxThreadTimeout'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("MAX_THREAD_TIMEOUT")]
		public const int MaxThreadTimeout = (int) 6000000;

		/// <summary>
		/// The internal constructor stops other assemblies from deriving from this class, and since
		/// it is abstract, the class only ever serves as a holder of constants.
		/// </summary>
		internal HashData () {}
	}

	/// <summary>
	/// DoNotGenerateAcw binds this type to the existing Java HashData type instead of emitting a
	/// new Java class.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/interfaces/HashData", DoNotGenerateAcw=true)]
	internal class IHashDataInvoker : global::Java.Lang.Object, global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData {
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

		/// <summary>
		/// Starts at zero, becomes a global class reference in the constructor, and returns to zero
		/// in Dispose.
		/// </summary>
		IntPtr class_ref;

		public static new global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData> (handle, transfer);
		}
		/// <summary>
		/// Called inside the base-constructor argument, so a handle of the wrong type throws
		/// InvalidCastException before the wrapper takes ownership of it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "ru.NortaVio.ACSPClientApp.client.example.interfaces.HashData"));
			return handle;
		}

		/// <summary>
		/// The check plus the reset means only the first Dispose deletes the global reference.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The local class reference from GetObjectClass is made global before it is deleted, so
		/// class_ref stays valid after the constructor returns.
		/// </summary>
		public IHashDataInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr jclass = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (jclass);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (jclass);
		}

		/// <summary>
		/// Built on the first GetGetResultHandler call and reused after that.
		/// </summary>
		static Delegate? cb_getResult;
#pragma warning disable 0169
		static Delegate GetGetResultHandler ()
		{
			if (cb_getResult == null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
			return cb_getResult;
		}

		/// <summary>
		/// DoNotTransfer leaves ownership of native__this with the calling JNI frame. The peer it
		/// finds receives the GetResult call.
		/// </summary>
		static void n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.GetResult ();
		}
#pragma warning restore 0169

		IntPtr id_getResult;
		/// <summary>
		/// The method id is resolved against the object's own class with the signature "()V" and
		/// cached in id_getResult. Only the first call pays for the lookup.
		/// </summary>
		public unsafe void GetResult ()
		{
			if (id_getResult == IntPtr.Zero)
				id_getResult = JNIEnv.GetMethodID (class_ref, "getResult", "()V");
			JNIEnv.CallVoidMethod (Handle, id_getResult);
		}

		/// <summary>
		/// Static state shared by all instances; java_class_ref and ThresholdType both read from
		/// it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/interfaces/HashData", typeof (IHashDataInvoker));
	}
}
