/*
 * Managed peer for the Java class CPCertInfo. It adds no members of its own, only what the binding
 * runtime needs to wrap a Java instance. The static _members table resolves the Java class by its
 * JNI name and backs class_ref, JniPeerMembers and both threshold overrides, so every level of the
 * peer reports the same class. Instances come only from the handle constructor, which the runtime
 * calls when it wraps an existing Java object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp {

	// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp']/class[@name='CPCertInfo']"
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/CPCertInfo", DoNotGenerateAcw=true)]
	public class CPCertInfo : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/CPCertInfo", typeof (CPCertInfo));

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

		/// <summary>
		/// transfer tells the base whether this peer takes over the given JNI reference or leaves
		/// it with the caller.
		/// </summary>
		protected CPCertInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
