/*
 * Binds a Java hashing class that derives straight from Java.Lang.Object and implements IHashData,
 * rather than extending one of the example base classes. A constructor taking a ContainerAdapter
 * creates the Java object, and GetResult calls Java's getResult. A static callback path lets Java
 * reach a managed override of GetResult. The interface's constants are mirrored in the nested
 * InterfaceConsts class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example
{
    [global::Android.Runtime.Register("ru/NortaVio/ACSPClientApp/client/example/HashExample", DoNotGenerateAcw = true)]
    public class HashExample : global::Java.Lang.Object, global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData
    {
        /// <summary>
        /// Member table keyed to this Java class name; creation and the getResult call resolve
        /// through it.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/HashExample", typeof (HashExample));

        internal static new nint class_ref => _members.JniPeerType.PeerReference.Handle;

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;
        
        /// <summary>
        /// Paired with ThresholdType so the runtime can tell this exact type from a managed
        /// subclass when it dispatches calls.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override nint ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType => _members.ManagedPeerType;
        
        /// <summary>
        /// Wraps a Java object that already exists; transfer decides whether this wrapper owns the
        /// reference.
        /// </summary>
        protected HashExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        [global::Android.Runtime.Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
        public unsafe HashExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when the runtime has already bound a Java object to this peer.
            if (Handle != IntPtr.Zero)
                return;
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null adapter is sent as a zero handle, which Java sees as null.
                __args [0] = new JniArgumentValue ((adapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
                // Allocation, binding with ownership of the local reference, and the Java
                // constructor run in that order.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
            } finally {
                // Keeps the adapter wrapper reachable for the length of the JNI constructor call.
                global::System.GC.KeepAlive (adapter);
            }
        }

        static Delegate? cb_getResult;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute on GetResult; builds the delegate on first request and
        /// then reuses it.
        /// </summary>
        static Delegate GetGetResultHandler ()
        {
            if (cb_getResult == null)
                cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
            return cb_getResult;
        }

        /// <summary>
        /// Finds the managed peer for the Java this and runs GetResult on it.
        /// </summary>
        static void n_GetResult (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.HashExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.GetResult ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Declared virtual rather than override, because Java.Lang.Object has no GetResult;
        /// managed subclasses may still override it.
        /// </summary>
        [global::Android.Runtime.Register ("getResult", "()V", "GetGetResultHandler")]
        public virtual unsafe void GetResult ()
        {
            _members.InstanceMethods.InvokeVirtualVoidMethod ("getResult.()V", this, null);
        }

        /// <summary>
        /// Mirrors the IHashData Java constants registered under the names below; as const fields
        /// their values are compiled into any code that reads them.
        /// </summary>
        public static class InterfaceConsts
        {
            [global::Android.Runtime.Register ("MAX_CLIENT_TIMEOUT")]
            public const int MaxClientTimeout = 3600000;

            [global::Android.Runtime.Register ("MAX_THREAD_TIMEOUT")]
            public const int MaxThreadTimeout = 6000000;
        }
    }
}
