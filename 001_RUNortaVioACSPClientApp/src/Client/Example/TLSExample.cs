/*
 * Peer for the Java TLSExample, a concrete subclass of TLSData that is built from a
 * ContainerAdapter. Construction uses the same start, SetHandle and finish sequence as the other
 * bound constructors. GetResult works in both directions. A managed call invokes Java getResult.
 * When Java calls getResult on an object whose managed type overrides it, the runtime reaches
 * n_GetResult through the cached delegate from GetGetResultHandler, and that method finds the
 * managed peer and calls its GetResult.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example
{
	/// <summary>
	/// Peer for the Java TLS sample: a connection to a GOST TLS server with the client container.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='TLSExample']"
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/TLSExample", DoNotGenerateAcw=true)]
	public class TLSExample : global::RU.NortaVio.ACSPClientApp.Client.Example.Base.TLSData
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/TLSExample", typeof (TLSExample));

		internal static new IntPtr class_ref {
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

		protected TLSExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='TLSExample']/constructor[@name='TLSExample' and count(parameter)=1 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.ContainerAdapter']]"
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		public unsafe TLSExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter? adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When the check returns early, nothing has been allocated yet and the finally block
			// is never entered.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null adapter is passed to Java as a null reference; otherwise its existing
				// handle is passed.
				__args [0] = new JniArgumentValue ((adapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				GC.KeepAlive (adapter);
			}
		}

		/// <summary>
		/// The delegate is built on the first request and reused afterwards.
		/// </summary>
		static Delegate? cb_getResult;
#pragma warning disable 0169
		/// <summary>
		/// Named as the connector in GetResult's Register attribute, which is how the runtime finds
		/// the callback for a managed override.
		/// </summary>
		static Delegate GetGetResultHandler ()
		{
			if (cb_getResult == null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
			return cb_getResult;
		}

		static void n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer: the this reference belongs to the JNI caller, so GetObject finds or
			// makes the managed peer without taking the reference over.
			var __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.TLSExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GetResult ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='TLSExample']/method[@name='getResult' and count(parameter)=0]"
		[Register ("getResult", "()V", "GetGetResultHandler")]
		public override unsafe void GetResult ()
		{
			// Called on an object whose type is exactly TLSExample, this dispatches virtually in
			// Java. Called from a managed subclass, for example as base.GetResult(), the runtime
			// invokes TLSExample's Java method non-virtually, so the call does not loop back into
			// the override.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("getResult.()V", this, null);
		}
	}
}
