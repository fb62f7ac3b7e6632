/*
 * Binds a Java key-pair generation class derived from GenKeyPairData. The constructor takes a
 * ContainerAdapter, a CAType nested in GenKeyPairData and an Android Context. After that,
 * GenKeyAndChangePassword and GetResult each invoke the Java method of the same name with no
 * arguments. Each of those two methods has its own cached callback delegate and static entry
 * point, so Java can reach a managed override. All JNI lookups go through one static member table
 * bound to this Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example
{
    [global::Android.Runtime.Register("ru/NortaVio/ACSPClientApp/client/example/GenKeyPairExample", DoNotGenerateAcw = true)]
    public class GenKeyPairExample : global::RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData
    {
        /// <summary>
        /// Member table keyed to this Java class name; instance creation and both method calls
        /// resolve through it.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/GenKeyPairExample", typeof (GenKeyPairExample));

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
        /// Wraps an existing Java object; the runtime uses this instead of the public constructor
        /// for such objects.
        /// </summary>
        protected GenKeyPairExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        [global::Android.Runtime.Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;Landroid/content/Context;)V", "")]
        public unsafe GenKeyPairExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter, global::RU.NortaVio.ACSPClientApp.Client.Example.Base.GenKeyPairData.CAType caType, global::Android.Content.Context context)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returns early when the runtime is activating this peer for an object Java already
            // created.
            if (Handle != IntPtr.Zero)
                return;
            try {
                // Three reference slots in signature order (adapter, CA type, context); any null
                // argument is passed as a zero handle.
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue ((adapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
                __args [1] = new JniArgumentValue ((caType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) caType).Handle);
                __args [2] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                // CAType appears in the signature as GenKeyPairData$CAType, which is the JNI form
                // of a nested Java class name.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;Landroid/content/Context;)V", GetType (), __args);
                // Takes ownership of the allocated object's local reference before
                // FinishCreateInstance runs the Java constructor.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Lru/NortaVio/ACSPClientApp/client/example/base/GenKeyPairData$CAType;Landroid/content/Context;)V", this, __args);
            } finally {
                // Each of the three wrappers stays alive until the Java constructor has returned,
                // so none of their handles is released mid-call.
                global::System.GC.KeepAlive (adapter);
                global::System.GC.KeepAlive (caType);
                global::System.GC.KeepAlive (context);
            }
        }

        static Delegate? cb_genKeyAndChangePassword;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute of GenKeyAndChangePassword, which is how the runtime
        /// finds it; the delegate is built once and then reused.
        /// </summary>
        static Delegate GetGenKeyAndChangePasswordHandler ()
        {
            if (cb_genKeyAndChangePassword == null)
                cb_genKeyAndChangePassword = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GenKeyAndChangePassword);
            return cb_genKeyAndChangePassword;
        }

        /// <summary>
        /// Finds the managed peer for the Java this and runs GenKeyAndChangePassword on it; the
        /// Java caller keeps ownership of its reference.
        /// </summary>
        static void n_GenKeyAndChangePassword (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.GenKeyPairExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.GenKeyAndChangePassword ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Virtual, so a managed subclass can override it; the call itself goes to Java's
        /// genKeyAndChangePassword with no argument buffer.
        /// </summary>
        [global::Android.Runtime.Register ("genKeyAndChangePassword", "()V", "GetGenKeyAndChangePasswordHandler")]
        public virtual unsafe void GenKeyAndChangePassword ()
        {
            _members.InstanceMethods.InvokeVirtualVoidMethod ("genKeyAndChangePassword.()V", this, null);
        }

        /// <summary>
        /// Kept separate from the cache above, since each Java method has its own delegate.
        /// </summary>
        static Delegate? cb_getResult;
#pragma warning disable 0169
        static Delegate GetGetResultHandler ()
        {
            if (cb_getResult == null)
                cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
            return cb_getResult;
        }

        /// <summary>
        /// Same path as for genKeyAndChangePassword, but it runs GetResult on the managed peer.
        /// </summary>
        static void n_GetResult (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.GenKeyPairExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.GetResult ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Overrides the GenKeyPairData member and calls Java's getResult by name and signature.
        /// </summary>
        [global::Android.Runtime.Register ("getResult", "()V", "GetGetResultHandler")]
        public override unsafe void GetResult ()
        {
            _members.InstanceMethods.InvokeVirtualVoidMethod ("getResult.()V", this, null);
        }

    }
}
