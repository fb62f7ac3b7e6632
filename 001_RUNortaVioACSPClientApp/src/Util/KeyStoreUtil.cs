/*
 * Wraps a Java key store helper class. It exposes the helper's DEFAULT_PROVIDER static field as a
 * java.security.Provider, a public no-argument constructor that creates a Java instance, and a
 * static Aliases call. Aliases takes a store type string and a provider type and returns the
 * matching aliases as a list of strings.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Util {

	[global::Android.Runtime.RegisterAttribute ("ru/NortaVio/ACSPClientApp/util/KeyStoreUtil", DoNotGenerateAcw=true)]
	public class KeyStoreUtil : global::Java.Lang.Object {


		[global::Android.Runtime.RegisterAttribute ("DEFAULT_PROVIDER")]
		public static global::Java.Security.Provider? DefaultProvider {
			get {
				const string __id = "DEFAULT_PROVIDER.Ljava/security/Provider;";
				var __v = _members.StaticFields.GetObjectValue (__id);
			// The field is read on every get, and its local reference is handed to the returned
			// wrapper. The result is typed as nullable, so callers handle a null provider.
			return global::Java.Lang.Object.GetObject<global::Java.Security.Provider> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps an existing Java object rather than creating one.
		/// </summary>
		protected KeyStoreUtil (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public unsafe KeyStoreUtil () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When a handle is already set, the Java object already exists, and building another
			// one here would replace it, so the constructor returns.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// The Java instance is created for the runtime type of this object, so a derived class
			// gets its own Java type rather than KeyStoreUtil.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The handle is stored before FinishCreateInstance runs, because that step calls the
			// Java constructor on an object that this wrapper already owns.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		[global::Android.Runtime.RegisterAttribute ("aliases", "(Ljava/lang/String;Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;)Ljava/util/List;", "")]
		public unsafe static global::System.Collections.Generic.IList<string>? Aliases (string? storeType, global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType? providerType)
		{
			const string __id = "aliases.(Ljava/lang/String;Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;)Ljava/util/List;";
			IntPtr native_storeType = JNIEnv.NewString (storeType);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_storeType);
				// A null providerType is passed as IntPtr.Zero, so Java receives null for that
				// argument.
				__args [1] = new JniArgumentValue ((providerType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) providerType).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// The string reference is freed and providerType is kept reachable only after the
				// Java call returns, whether it succeeded or threw.
				JNIEnv.DeleteLocalRef (native_storeType);
				global::System.GC.KeepAlive (providerType);
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/util/KeyStoreUtil", typeof (KeyStoreUtil));
	}
}
