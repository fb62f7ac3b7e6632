/*
 * Binds another Java subclass of the CMS signing binding. Apart from its own member table and
 * class handle, it adds only a constructor that takes a ContainerAdapter; every signing and result
 * call comes from the parent binding and is dispatched against this Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example
{
    [global::Android.Runtime.Register("ru/NortaVio/ACSPClientApp/client/example/CMSWithAttributesSignExample", DoNotGenerateAcw = true)]
    public class CMSWithAttributesSignExample : global::RU.NortaVio.ACSPClientApp.Client.Example.CMSSignExample
    {
        /// <summary>
        /// Own member table, so that inherited Sign and GetResult calls resolve against this Java
        /// class name.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/CMSWithAttributesSignExample", typeof (CMSWithAttributesSignExample));

        /// <summary>
        /// Hides the parent's class_ref and reports this class's handle instead.
        /// </summary>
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
        /// Wrapping constructor the runtime uses for Java objects that already exist.
        /// </summary>
        protected CMSWithAttributesSignExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        [global::Android.Runtime.Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
        public unsafe CMSWithAttributesSignExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when a Java object is already bound, as happens when Java itself made
            // the instance.
            if (Handle != IntPtr.Zero)
                return;
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The single slot holds the adapter handle, or zero for null, matching the one
                // parameter in the signature.
                __args [0] = new JniArgumentValue ((adapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
                // Allocation, binding with ownership of the local reference, and the Java
                // constructor run in that order.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
            } finally {
                // Stops the adapter from being collected while the JNI constructor call is still
                // running.
                global::System.GC.KeepAlive (adapter);
            }
        }

    }
}
