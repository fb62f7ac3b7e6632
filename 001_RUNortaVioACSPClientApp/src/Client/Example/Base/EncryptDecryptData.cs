/*
 * Binds the abstract Java class EncryptDecryptData, a subclass of SignData, to .NET. A managed
 * subclass builds its Java half through the adapter constructor, which creates the Java object
 * with the ContainerAdapter and attaches its handle to this peer. EncryptDecryptDataInvoker is the
 * concrete type the runtime can use to wrap a Java instance whose own class has no managed
 * binding, and it forwards GetResult to the Java abstract method. The two classes keep separate
 * _members tables that name the same Java class but different managed types.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example.Base
{
	/// <summary>
	/// Base of the examples that encrypt and decrypt with the container's key and certificate.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='EncryptDecryptData']"
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/base/EncryptDecryptData", DoNotGenerateAcw=true)]
	public abstract class EncryptDecryptData : global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/base/EncryptDecryptData", typeof (EncryptDecryptData));

		/// <summary>
		/// new hides SignData's class_ref, so code at this level gets the handle of the
		/// EncryptDecryptData Java class and not the base class.
		/// </summary>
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

		protected EncryptDecryptData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example.base']/class[@name='EncryptDecryptData']/constructor[@name='EncryptDecryptData' and count(parameter)=1 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.ContainerAdapter']]"
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		protected unsafe EncryptDecryptData (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter? adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			try {
				// A non-zero Handle means a Java object is already bound to this peer, for
				// instance when the Java side created it first, so no second object is made.
				if (Handle != IntPtr.Zero)
					return;

				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (adapter);
				// Passing the runtime type lets the runtime create the Java class that matches a
				// managed subclass, not only this bound class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this.GetType (), __args);
				// The peer takes over the returned local reference; the handle must be set before
				// FinishCreateInstance, which works on this object.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction with the same signature and arguments once the handle is
				// in place.
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				// This runs even when creation throws, so the adapter's wrapper cannot be
				// collected while its Java reference is still in use by the call.
				GC.KeepAlive (adapter);
			}
		}
	}

	/// <summary>
	/// Used for Java EncryptDecryptData objects that have no .NET subclass.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/base/EncryptDecryptData", DoNotGenerateAcw=true)]
	internal class EncryptDecryptDataInvoker : EncryptDecryptData {

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Pairs the Java class with the invoker type, so that calls through this table resolve
		/// against the wrapped Java object.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/base/EncryptDecryptData", typeof (EncryptDecryptDataInvoker));

		public EncryptDecryptDataInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		[Register ("getResult", "()V", "GetGetResultHandler")]
		public override unsafe void GetResult ()
		{
			const string __id = "getResult.()V";
			// The call dispatches virtually, so the getResult of whatever Java subclass the object
			// really is runs.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}
	}
}
