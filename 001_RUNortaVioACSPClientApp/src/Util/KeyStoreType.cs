/*
 * Calls static methods of a Java key store type class from C#. Each method converts its arguments
 * to JNI values, invokes the Java method by name and signature, and converts the result back into
 * a managed list, string or bool. Any state these calls share is held by the Java class, because
 * the wrapper keeps none of its own.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Util {

	[global::Android.Runtime.RegisterAttribute ("ru/NortaVio/ACSPClientApp/util/KeyStoreType", DoNotGenerateAcw=true)]
	public sealed class KeyStoreType : ArrayResourceSelector {
		internal static new IntPtr class_ref {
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
		/// The only constructor is internal and wraps an existing JNI reference, so C# code cannot
		/// create a new Java instance of this type.
		/// </summary>
		internal KeyStoreType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}


		/// <summary>
		/// Calls the Java getter anew on each access, so each read returns a fresh list wrapper.
		/// </summary>
		public unsafe static global::System.Collections.Generic.IList<string> KeyStoreTypeList {
			[global::Android.Runtime.RegisterAttribute ("getKeyStoreTypeList", "()Ljava/util/List;", "")]
			get {
				const string __id = "getKeyStoreTypeList.()Ljava/util/List;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// TransferLocalRef gives the returned local reference to the JavaList wrapper,
				// which releases it.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("currentType", "()Ljava/lang/String;", "")]
		public unsafe static string CurrentType ()
		{
			const string __id = "currentType.()Ljava/lang/String;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// The ! only silences the nullable warning and adds no run-time check.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;

		}

		[global::Android.Runtime.RegisterAttribute ("init", "(Landroid/content/Context;)V", "")]
		public unsafe static void Init (global::Android.Content.Context? context)
		{
			const string __id = "init.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed as IntPtr.Zero, which reaches Java as null.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// KeepAlive holds the managed context wrapper alive until the Java call has
				// returned, so its peer cannot be collected while the call is in progress.
				global::System.GC.KeepAlive (context);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("saveCurrentType", "(Ljava/lang/String;)Z", "")]
		public unsafe static bool SaveCurrentType (string? type)
		{
			// NewString creates a local Java string, which the finally block deletes even when the
			// call throws.
			IntPtr native_type = JNIEnv.NewString (type);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_type);
				const string __id = "saveCurrentType.(Ljava/lang/String;)Z";
				bool __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_type);
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/util/KeyStoreType", typeof (KeyStoreType));
	}
}
