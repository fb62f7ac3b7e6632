/*
 * Binds a Java class derived from EncryptDecryptData that handles CMS enveloping. A constructor
 * taking a ContainerAdapter and a transport switch creates the Java object, and GetResult forwards
 * to Java's getResult. A static callback handler lets Java call a managed override of GetResult.
 * Every lookup goes through one static member table, shared by all instances and keyed to this
 * Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example
{
    [global::Android.Runtime.Register("ru/NortaVio/ACSPClientApp/client/example/EnvelopedCMSExample", DoNotGenerateAcw = true)]
    public class EnvelopedCMSExample : global::RU.NortaVio.ACSPClientApp.Client.Example.Base.EncryptDecryptData
    {
        /// <summary>
        /// Member table for this Java class; all constructor and method lookups depend on this
        /// exact name.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/EnvelopedCMSExample", typeof (EnvelopedCMSExample));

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
        /// Used by the runtime to wrap a Java object that already exists, without constructing a
        /// new one.
        /// </summary>
        protected EnvelopedCMSExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        [global::Android.Runtime.Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Z)V", "")]
        public unsafe EnvelopedCMSExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter, bool useTransport)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle that is already set means the Java object exists, so creating another one
            // here would duplicate it.
            if (Handle != IntPtr.Zero)
                return;
            try {
                // Slot order follows the signature, the adapter reference first and then the
                // boolean; this is the reverse of the CMS signing constructor.
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue ((adapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
                __args [1] = new JniArgumentValue (useTransport);
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Z)V", GetType (), __args);
                // Binds the newly allocated object and takes ownership of its local reference
                // before the Java constructor runs.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Z)V", this, __args);
            } finally {
                // Only the adapter needs keeping alive; the boolean is passed by value.
                global::System.GC.KeepAlive (adapter);
            }
        }

        static Delegate? cb_getResult;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute on GetResult; it fills the delegate cache on first use
        /// and returns the same delegate afterwards.
        /// </summary>
        static Delegate GetGetResultHandler ()
        {
            if (cb_getResult == null)
                cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
            return cb_getResult;
        }

        /// <summary>
        /// Java-to-managed path: finds the managed peer for the Java this and runs GetResult, which
        /// may be a managed override.
        /// </summary>
        static void n_GetResult (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.EnvelopedCMSExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.GetResult ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Overrides the EncryptDecryptData member and calls Java's getResult through JNI with no
        /// argument buffer.
        /// </summary>
        [global::Android.Runtime.Register ("getResult", "()V", "GetGetResultHandler")]
        public override unsafe void GetResult ()
        {
            _members.InstanceMethods.InvokeVirtualVoidMethod ("getResult.()V", this, null);
        }

    }
}
