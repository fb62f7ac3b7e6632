/*
 * Binds a Java subclass of the CMS signing binding and adds only a constructor that takes a
 * ContainerAdapter. Sign and GetResult are inherited, yet they reach Java through this class's own
 * member table, so calls are looked up against this Java class rather than the parent.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example
{
    [global::Android.Runtime.Register("ru/NortaVio/ACSPClientApp/client/example/CMSSimpleSignExample", DoNotGenerateAcw = true)]
    public class CMSSimpleSignExample : global::RU.NortaVio.ACSPClientApp.Client.Example.CMSSignExample
    {
        /// <summary>
        /// Kept separate from the parent's table so that lookups and instance creation target this
        /// Java class.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/CMSSimpleSignExample", typeof (CMSSimpleSignExample));

        internal static new nint class_ref => _members.JniPeerType.PeerReference.Handle;

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;
        
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override nint ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType => _members.ManagedPeerType;
        
        /// <summary>
        /// Lets the runtime wrap an existing Java object of this class.
        /// </summary>
        protected CMSSimpleSignExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        [global::Android.Runtime.Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
        public unsafe CMSSimpleSignExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Already set when the runtime builds this peer for an object that Java created, so no
            // second Java instance is made.
            if (Handle != IntPtr.Zero)
                return;
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null adapter becomes a zero handle, which Java sees as null; the signature
                // string below declares one object parameter to match this single slot.
                __args [0] = new JniArgumentValue ((adapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
                // The Java object is allocated, bound to this wrapper with ownership of the local
                // reference, and only then constructed.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
            } finally {
                // Holds the adapter wrapper alive until the Java constructor has returned.
                global::System.GC.KeepAlive (adapter);
            }
        }

    }
}
