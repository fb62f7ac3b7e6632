/*
 * Exposes the integer ids and action strings for a set of intents, plus three storage names, as
 * constants on an abstract holder class; each constant is tied by Register to the Java field of
 * the same name. The class is marked obsolete in favour of the IACSPIntent interface.
 * IACSPIntentInvoker gives a Java object of the registered type a managed IACSPIntent peer: its
 * constructor checks the handle's Java class and pins a global reference to it, and Dispose
 * releases that reference. The invoker makes no method calls into Java.
 */
using System;
using Android.Runtime;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Interfaces {
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/interfaces/ACSPIntent", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent' type. This class will be removed in a future release.")]
	public abstract class ACSPIntent : global::Java.Lang.Object {

		/// <summary>
		/// The six operation ids are the distinct values 1 to 6, listed here alphabetically rather
		/// than in numeric order. Because these are const fields, callers compile the values in, so
		/// they must keep matching the Java fields named in Register.
		/// </summary>
		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentIdBuildChain'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_ID_BUILD_CHAIN")]
		public const int IntentIdBuildChain = (int) 3;

		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentIdCopyContainer'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_ID_COPY_CONTAINER")]
		public const int IntentIdCopyContainer = (int) 1;

		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentIdCreateContainer'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_ID_CREATE_CONTAINER")]
		public const int IntentIdCreateContainer = (int) 6;

		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentIdInstallCert'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_ID_INSTALL_CERT")]
		public const int IntentIdInstallCert = (int) 2;

		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentIdInstallCertOffset'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_ID_INSTALL_CERT_OFFSET")]
		public const int IntentIdInstallCertOffset = (int) 1000;

		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentIdSignData'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_ID_SIGN_DATA")]
		public const int IntentIdSignData = (int) 4;

		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentIdVerifySign'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_ID_VERIFY_SIGN")]
		public const int IntentIdVerifySign = (int) 5;

		/// <summary>
		/// Action strings for the operations above. The create-container action ends in GEN_CONT,
		/// not CREATE_CONTAINER, so it cannot be found by matching on the field name.
		/// </summary>
		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentNameBuildChain'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_NAME_BUILD_CHAIN")]
		public const string IntentNameBuildChain = (string) "ru.cprocsp.intent.BUILD_CHAIN";

		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentNameCopyContainer'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_NAME_COPY_CONTAINER")]
		public const string IntentNameCopyContainer = (string) "ru.cprocsp.intent.COPY_CONTAINER";

		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentNameCreateContainer'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_NAME_CREATE_CONTAINER")]
		public const string IntentNameCreateContainer = (string) "ru.cprocsp.intent.GEN_CONT";

		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentNameInstallCert'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_NAME_INSTALL_CERT")]
		public const string IntentNameInstallCert = (string) "ru.cprocsp.intent.INSTALL_CERTIFICATE";

		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentNameSignData'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_NAME_SIGN_DATA")]
		public const string IntentNameSignData = (string) "ru.cprocsp.intent.SIGN_DATA";

		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.IntentNameVerifySign'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("INTENT_NAME_VERIFY_SIGN")]
		public const string IntentNameVerifySign = (string) "ru.cprocsp.intent.VERIFY_SIGN";

		/// <summary>Java field <c>STORAGE_INTERMEDIATE</c>.</summary>
		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.StorageIntermediate'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("STORAGE_INTERMEDIATE")]
		public const string StorageIntermediate = (string) "Intermediate";

		/// <summary>Java field <c>STORAGE_PERSONAL</c>.</summary>
		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.StoragePersonal'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("STORAGE_PERSONAL")]
		public const string StoragePersonal = (string) "Personal";

		/// <summary>Java field <c>STORAGE_TRUST</c>.</summary>
		[Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent.StorageTrust'. This class will be removed in a future release.")]
		[global::Android.Runtime.Register ("STORAGE_TRUST")]
		public const string StorageTrust = (string) "Trust";

		/// <summary>
		/// With an internal constructor, no other assembly can derive from this class, and since
		/// the class is abstract it has no instances; it serves only to hold constants.
		/// </summary>
		internal ACSPIntent () {}
	}

	/// <summary>
	/// DoNotGenerateAcw means no new Java class is emitted for this type. The invoker binds to the
	/// existing Java type named in Register.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/interfaces/ACSPIntent", DoNotGenerateAcw=true)]
	internal class IACSPIntentInvoker : global::Java.Lang.Object, global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent {
		/// <summary>
		/// This is the class handle of the registered Java type, taken from the static _members.
		/// Validate needs it before any instance or class_ref exists.
		/// </summary>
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
			// Returns the runtime class of the wrapped object, which can be a subclass of the
			// registered type, rather than the static java_class_ref.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference that the constructor sets. Dispose deletes it and sets it back to
		/// IntPtr.Zero.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hands off to Java.Lang.Object.GetObject, which returns the managed wrapper for the
		/// handle. The transfer argument says who owns the handle afterwards.
		/// </summary>
		public static global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IACSPIntent> (handle, transfer);
		}
		/// <summary>
		/// Runs as the base-constructor argument, so a handle of the wrong Java type throws before
		/// the wrapper takes ownership of it. The message names both the actual class and the
		/// expected class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "ru.NortaVio.ACSPClientApp.client.example.interfaces.ACSPIntent"));
			return handle;
		}

		/// <summary>
		/// The zero check together with the reset makes a second Dispose skip DeleteGlobalRef, so
		/// the same global reference is never deleted twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference that stays valid only within the current JNI
		/// frame. It is promoted to a global reference for class_ref, and the local one is then
		/// deleted right away.
		/// </summary>
		public IACSPIntentInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr jclass = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (jclass);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (jclass);
		}

		/// <summary>
		/// Static state shared by every instance. java_class_ref, JniPeerMembers and ThresholdType
		/// all read from it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/interfaces/ACSPIntent", typeof (IACSPIntentInvoker));
	}
}
