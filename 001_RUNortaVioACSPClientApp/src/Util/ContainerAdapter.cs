/*
 * Wraps the Java ContainerAdapter, which the example classes take in their constructors. The
 * four-argument constructor converts the alias and password to Java objects, creates the Java
 * instance with them, the context and the provider type, and then frees its temporary local
 * references. SetMessage copies a managed byte array into a new Java array on each call and passes
 * it to Java setMessage. n_SetMessage_arrayB does the reverse conversion when Java calls
 * setMessage on an object whose managed type overrides it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Util {

	/// <summary>
	/// What the examples work with: the provider type, the client key container (alias and
	/// password) and the message to hash, sign, verify or encrypt.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='ContainerAdapter']"
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/util/ContainerAdapter", DoNotGenerateAcw=true)]
	public class ContainerAdapter : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/util/ContainerAdapter", typeof (ContainerAdapter));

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

		protected ContainerAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='ContainerAdapter']/constructor[@name='ContainerAdapter' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='ru.NortaVio.ACSPClientApp.util.AlgorithmSelector.DefaultProviderType'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='char[]']]"
		[Register (".ctor", "(Landroid/content/Context;Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;Ljava/lang/String;[C)V", "")]
		public unsafe ContainerAdapter (global::Android.Content.Context? context, global::RU.NortaVio.ACSPClientApp.Util.AlgorithmSelector.DefaultProviderType? providerType, string? clientAlias, char[]? clientPassword)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;Lru/NortaVio/ACSPClientApp/util/AlgorithmSelector$DefaultProviderType;Ljava/lang/String;[C)V";

			// The check comes before any JNI allocation, so the early return leaves no local
			// references behind.
			if (Handle != IntPtr.Zero)
				return;

			// A null alias becomes a null Java string.
			var native_clientAlias = JNIEnv.NewString (clientAlias);
			// The password is copied into a Java array; the Java object keeps that copy.
			var native_clientPassword = JNIEnv.NewArray (clientPassword);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// context and providerType are passed by their existing handles, or as null
				// references when absent.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((providerType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) providerType).Handle);
				__args [2] = new JniArgumentValue (native_clientAlias);
				__args [3] = new JniArgumentValue (native_clientPassword);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Once the Java constructor has returned, these temporary local references are no
				// longer needed by this method.
				JNIEnv.DeleteLocalRef (native_clientAlias);
				JNIEnv.DeleteLocalRef (native_clientPassword);
				// The alias and password need no KeepAlive because they have no Java peer; context
				// and providerType do, since only their handles were passed.
				GC.KeepAlive (context);
				GC.KeepAlive (providerType);
			}
		}

		static Delegate? cb_setMessage_arrayB;
#pragma warning disable 0169
		static Delegate GetSetMessage_arrayBHandler ()
		{
			if (cb_setMessage_arrayB is null)
				cb_setMessage_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMessage_arrayB);
			return cb_setMessage_arrayB;
		}

		static void n_SetMessage_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_message)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetArray copies the Java bytes into a new managed array, or gives null for a null
			// reference. Later changes to that copy are not written back to the Java array.
			var message = (byte[]?) JNIEnv.GetArray (native_message, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetMessage (message);
		}
#pragma warning restore 0169

		/// <summary>
		/// Replaces the message the examples work on (by default the test message of Constants in
		/// its default encoding).
		/// </summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='ContainerAdapter']/method[@name='setMessage' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setMessage", "([B)V", "GetSetMessage_arrayBHandler")]
		public virtual unsafe void SetMessage (byte[]? message)
		{
			const string __id = "setMessage.([B)V";
			// Each call allocates a fresh Java array. Changes made to the managed array after the
			// call do not show up in it.
			var native_message = JNIEnv.NewArray (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_message);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
				GC.KeepAlive (message);
			}
		}
	}
}
