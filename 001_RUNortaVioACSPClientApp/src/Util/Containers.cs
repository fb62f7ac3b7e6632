/*
 * Exposes the constants and char-array static fields of one Java type to C# in two forms: the
 * abstract class Containers, marked Obsolete, and the interface IContainers that its Obsolete
 * messages point to. The container names and key aliases are C# constants, so they are copied into
 * calling code at compile time and reading them makes no JNI call. Each password property reads
 * its Java static field through JNI on every access. IContainersInvoker lets a Java object
 * registered under the same Java type name be used as IContainers by checking its class first and
 * holding a global reference to that class until it is disposed.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Util {

	/// <summary>
	/// RegisterAttribute binds this class to the Java type name given. DoNotGenerateAcw=true means
	/// no Android callable wrapper is produced for it, so the Java type has to exist in the app on
	/// its own.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("ru/NortaVio/ACSPClientApp/util/Containers", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'RU.NortaVio.ACSPClientApp.Util.IContainers' type. This class will be removed in a future release.")]
	public abstract class Containers : global::Java.Lang.Object {


		/// <summary>
		/// Each const repeats the Java constant named in its RegisterAttribute. The same name and
		/// value appear again on IContainers, so the two copies agree only while both are edited
		/// together. Because const values are embedded in callers, a change here reaches them only
		/// when they are rebuilt.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("CLIENT_CONTAINER_2012_256_NAME")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ClientContainer2012256Name'. This class will be removed in a future release.")]
		public const string ClientContainer2012256Name = "cli12256.000";

		[global::Android.Runtime.RegisterAttribute ("CLIENT_CONTAINER_2012_512_NAME")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ClientContainer2012512Name'. This class will be removed in a future release.")]
		public const string ClientContainer2012512Name = "cli12512.000";

		[global::Android.Runtime.RegisterAttribute ("CLIENT_CONTAINER_NAME")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ClientContainerName'. This class will be removed in a future release.")]
		public const string ClientContainerName = "clientTL.000";

		[global::Android.Runtime.RegisterAttribute ("CLIENT_KEY_2012_256_ALIAS")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ClientKey2012256Alias'. This class will be removed in a future release.")]
		public const string ClientKey2012256Alias = "cli12256";

		[global::Android.Runtime.RegisterAttribute ("CLIENT_KEY_2012_512_ALIAS")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ClientKey2012512Alias'. This class will be removed in a future release.")]
		public const string ClientKey2012512Alias = "cli12512";

		[global::Android.Runtime.RegisterAttribute ("CLIENT_KEY_ALIAS")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ClientKeyAlias'. This class will be removed in a future release.")]
		public const string ClientKeyAlias = "clientTLS";

		[global::Android.Runtime.RegisterAttribute ("SERVER_CONTAINER_2012_256_NAME")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ServerContainer2012256Name'. This class will be removed in a future release.")]
		public const string ServerContainer2012256Name = "ser12256.000";

		[global::Android.Runtime.RegisterAttribute ("SERVER_CONTAINER_2012_512_NAME")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ServerContainer2012512Name'. This class will be removed in a future release.")]
		public const string ServerContainer2012512Name = "ser12512.000";

		[global::Android.Runtime.RegisterAttribute ("SERVER_CONTAINER_NAME")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ServerContainerName'. This class will be removed in a future release.")]
		public const string ServerContainerName = "serverTL.000";

		[global::Android.Runtime.RegisterAttribute ("SERVER_KEY_2012_256_ALIAS")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ServerKey2012256Alias'. This class will be removed in a future release.")]
		public const string ServerKey2012256Alias = "ser12256";

		[global::Android.Runtime.RegisterAttribute ("SERVER_KEY_2012_512_ALIAS")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ServerKey2012512Alias'. This class will be removed in a future release.")]
		public const string ServerKey2012512Alias = "ser12512";

		[global::Android.Runtime.RegisterAttribute ("SERVER_KEY_ALIAS")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ServerKeyAlias'. This class will be removed in a future release.")]
		public const string ServerKeyAlias = "serverTLS";
		/// <summary>
		/// The constructor is internal, so code outside this assembly can neither create nor derive
		/// from this abstract class. Only its static members are usable from there.
		/// </summary>
		internal Containers ()
		{
		}


		/// <summary>
		/// Unlike the consts above, this value is not stored in C#; each get fetches the Java
		/// static field again.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("CLIENT_KEY_2012_256_PASSWORD")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ClientKey2012256Password'. This class will be removed in a future release.")]
		public unsafe static global::System.Collections.Generic.IList<char> ClientKey2012256Password {
			get {
				// The id joins the Java field name to its JNI type signature, where [C means
				// char[]. If either part differs from the Java field, the lookup fails at run
				// time.
				const string __id = "CLIENT_KEY_2012_256_PASSWORD.[C";
				// GetObjectValue returns a local JNI reference to the array that the Java field
				// holds at the moment of the call.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef hands that local reference to the wrapper, which takes over
				// releasing it. The caller gets an IList<char> and has no JNI reference to free.
				return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the CLIENT_KEY_2012_512_PASSWORD field in the same way as the property above.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("CLIENT_KEY_2012_512_PASSWORD")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ClientKey2012512Password'. This class will be removed in a future release.")]
		public unsafe static global::System.Collections.Generic.IList<char> ClientKey2012512Password {
			get {
				const string __id = "CLIENT_KEY_2012_512_PASSWORD.[C";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("CLIENT_KEY_PASSWORD")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ClientKeyPassword'. This class will be removed in a future release.")]
		public unsafe static global::System.Collections.Generic.IList<char> ClientKeyPassword {
			get {
				const string __id = "CLIENT_KEY_PASSWORD.[C";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The three server password properties repeat the same field read and differ only in the
		/// field id.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SERVER_KEY_2012_256_PASSWORD")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ServerKey2012256Password'. This class will be removed in a future release.")]
		public unsafe static global::System.Collections.Generic.IList<char> ServerKey2012256Password {
			get {
				const string __id = "SERVER_KEY_2012_256_PASSWORD.[C";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("SERVER_KEY_2012_512_PASSWORD")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ServerKey2012512Password'. This class will be removed in a future release.")]
		public unsafe static global::System.Collections.Generic.IList<char> ServerKey2012512Password {
			get {
				const string __id = "SERVER_KEY_2012_512_PASSWORD.[C";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("SERVER_KEY_PASSWORD")]
		[global::System.Obsolete ("Use 'RU.NortaVio.ACSPClientApp.Util.IContainers.ServerKeyPassword'. This class will be removed in a future release.")]
		public unsafe static global::System.Collections.Generic.IList<char> ServerKeyPassword {
			get {
				const string __id = "SERVER_KEY_PASSWORD.[C";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// This single member table resolves the Java class by name and serves every static field
		/// read in this class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/util/Containers", typeof (Containers));
	}

	/// <summary>
	/// The third argument names IContainersInvoker as the type used to wrap a Java object that
	/// reaches C# as IContainers.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("ru/NortaVio/ACSPClientApp/util/Containers", "", "RU.NortaVio.ACSPClientApp.Util.IContainersInvoker")]
	public interface IContainers : IJavaObject, IDisposable, IJavaPeerable
	{
		/// <summary>
		/// Assigned in the static constructor below, which runs before any static member of the
		/// interface is first used, so the getters find it already set.
		/// </summary>
		private static readonly JniPeerMembers _members;

		[global::Android.Runtime.RegisterAttribute ("CLIENT_CONTAINER_2012_256_NAME")]
		public const string ClientContainer2012256Name = "cli12256.000";

		[global::Android.Runtime.RegisterAttribute ("CLIENT_CONTAINER_2012_512_NAME")]
		public const string ClientContainer2012512Name = "cli12512.000";

		[global::Android.Runtime.RegisterAttribute ("CLIENT_CONTAINER_NAME")]
		public const string ClientContainerName = "clientTL.000";

		[global::Android.Runtime.RegisterAttribute ("CLIENT_KEY_2012_256_ALIAS")]
		public const string ClientKey2012256Alias = "cli12256";

		[global::Android.Runtime.RegisterAttribute ("CLIENT_KEY_2012_512_ALIAS")]
		public const string ClientKey2012512Alias = "cli12512";

		[global::Android.Runtime.RegisterAttribute ("CLIENT_KEY_ALIAS")]
		public const string ClientKeyAlias = "clientTLS";

		[global::Android.Runtime.RegisterAttribute ("SERVER_CONTAINER_2012_256_NAME")]
		public const string ServerContainer2012256Name = "ser12256.000";

		[global::Android.Runtime.RegisterAttribute ("SERVER_CONTAINER_2012_512_NAME")]
		public const string ServerContainer2012512Name = "ser12512.000";

		[global::Android.Runtime.RegisterAttribute ("SERVER_CONTAINER_NAME")]
		public const string ServerContainerName = "serverTL.000";

		[global::Android.Runtime.RegisterAttribute ("SERVER_KEY_2012_256_ALIAS")]
		public const string ServerKey2012256Alias = "ser12256";

		[global::Android.Runtime.RegisterAttribute ("SERVER_KEY_2012_512_ALIAS")]
		public const string ServerKey2012512Alias = "ser12512";

		[global::Android.Runtime.RegisterAttribute ("SERVER_KEY_ALIAS")]
		public const string ServerKeyAlias = "serverTLS";


		/// <summary>
		/// Same field read as on Containers, but it goes through the interface's own _members and
		/// takes ownership of the returned local reference.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("CLIENT_KEY_2012_256_PASSWORD")]
		public unsafe static global::System.Collections.Generic.IList<char> ClientKey2012256Password {
			get {
				const string __id = "CLIENT_KEY_2012_256_PASSWORD.[C";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("CLIENT_KEY_2012_512_PASSWORD")]
		public unsafe static global::System.Collections.Generic.IList<char> ClientKey2012512Password {
			get {
				const string __id = "CLIENT_KEY_2012_512_PASSWORD.[C";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("CLIENT_KEY_PASSWORD")]
		public unsafe static global::System.Collections.Generic.IList<char> ClientKeyPassword {
			get {
				const string __id = "CLIENT_KEY_PASSWORD.[C";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("SERVER_KEY_2012_256_PASSWORD")]
		public unsafe static global::System.Collections.Generic.IList<char> ServerKey2012256Password {
			get {
				const string __id = "SERVER_KEY_2012_256_PASSWORD.[C";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("SERVER_KEY_2012_512_PASSWORD")]
		public unsafe static global::System.Collections.Generic.IList<char> ServerKey2012512Password {
			get {
				const string __id = "SERVER_KEY_2012_512_PASSWORD.[C";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("SERVER_KEY_PASSWORD")]
		public unsafe static global::System.Collections.Generic.IList<char> ServerKeyPassword {
			get {
				const string __id = "SERVER_KEY_PASSWORD.[C";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<char>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// isInterface: true tells the member lookup that the Java type is to be treated as an
		/// interface rather than a class.
		/// </summary>
		static IContainers ()
		{
			_members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/util/Containers", typeof (IContainers), isInterface: true);
		}
	}

	/// <summary>
	/// Wraps a Java object of unknown concrete class so that it can be held and disposed as
	/// IContainers.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("ru/NortaVio/ACSPClientApp/util/Containers", DoNotGenerateAcw=true)]
	internal class IContainersInvoker : global::Java.Lang.Object, IContainers {
		/// <summary>
		/// Global reference to the wrapped object's actual Java class. The constructor creates it
		/// and Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The handle of the registered Java type, used by Validate for the instance check. It is
		/// the declared type, not the object's runtime class.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the object's own class rather than the registered type, so lookups through this
		/// wrapper resolve against the concrete Java class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns the managed peer for the handle through Java.Lang.Object.GetObject, applying the
		/// given ownership transfer to that handle.
		/// </summary>
		public static IContainers? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IContainers> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Throws InvalidCastException, naming the object's real Java class, when the handle
			// does not point to an instance of the registered type.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "ru.NortaVio.ACSPClientApp.util.Containers"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The reference is zeroed after deletion, so a second Dispose skips DeleteGlobalRef
			// instead of freeing the same reference twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs as the argument to the base call, so a handle of the wrong type throws
		/// before the wrapper takes it.
		/// </summary>
		public IContainersInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only within the current JNI
			// frame. It is promoted to a global reference, and then the local one is deleted.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/util/Containers", typeof (IContainersInvoker));
	}
}
