/*
 * Exposes a Java class to managed code: each member forwards through JNI to the Java member with
 * the registered name and signature. The constructor creates the Java object from a
 * ContainerAdapter and binds its handle to this instance, after which IsAlreadyInstalled and
 * GetResult dispatch virtually to that Java object. Every class and method lookup goes through the
 * shared _members table, keyed by the JNI class name. The handler getters named in the Register
 * attributes supply static callbacks, which route calls made from Java back to this managed
 * object.
 */
using System;
using Android.Runtime;
using Java.Interop;
using RU.NortaVio.ACSPClientApp.Util;

namespace RU.NortaVio.ACSPClientApp.Client.Example
{
    /// <summary>
    /// Пример установки тестового корневого сертификата.
    /// </summary>
    // Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='InstallCAdESTestTrustCertExample']"
    [global::Android.Runtime.Register("ru/NortaVio/ACSPClientApp/client/example/InstallCAdESTestTrustCertExample", DoNotGenerateAcw=true)]
    public class InstallCAdESTestTrustCertExample : global::Java.Lang.Object, global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.ICAdESData, global::RU.NortaVio.ACSPClientApp.Client.Example.Interfaces.IHashData
    {
        /// <summary>
        /// Both values are const, so callers copy the literal; the Register attribute only links
        /// each one to its Java field name.
        /// </summary>
        public static class InterfaceConsts
        {
            // Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='InstallCAdESTestTrustCertExample']/field[@name='MAX_CLIENT_TIMEOUT']"
            [Register ("MAX_CLIENT_TIMEOUT")]
            public const int MaxClientTimeout = (int) 3600000;

            // Metadata.xml XPath field reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='InstallCAdESTestTrustCertExample']/field[@name='MAX_THREAD_TIMEOUT']"
            [Register ("MAX_THREAD_TIMEOUT")]
            public const int MaxThreadTimeout = (int) 6000000;
        }

        /// <summary>
        /// Caches the JNI class and method IDs for this type; the constructor and both members find
        /// their Java targets here by the signature strings they pass.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/InstallCAdESTestTrustCertExample", typeof (InstallCAdESTestTrustCertExample));

        /// <summary>
        /// Created on the first handler request and then reused, so later requests return the same
        /// delegate and it stays reachable.
        /// </summary>
        static Delegate? cb_isAlreadyInstalled;
        static Delegate? cb_getResult;

        /// <summary>
        /// Handle of the Java class object, resolved through _members.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Marks where this binding's Java type begins, so base-class calls resolve against this
        /// class and not a subclass.
        /// </summary>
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
        /// Wraps an existing Java object; transfer decides whether this instance takes over the
        /// reference or leaves it with the caller.
        /// </summary>
        protected InstallCAdESTestTrustCertExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='InstallCAdESTestTrustCertExample']/constructor[@name='InstallCAdESTestTrustCertExample' and count(parameter)=1 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.ContainerAdapter']]"
        [global::Android.Runtime.Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
        public unsafe InstallCAdESTestTrustCertExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle means a Java object is already attached, so creating a second one
            // is skipped.
            if (Handle != IntPtr.Zero)
                return;

            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null adapter is passed to Java as a null reference.
                __args [0] = new JniArgumentValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", GetType (), __args);
                // The new object arrives as a local reference, and this instance adopts it before
                // FinishCreateInstance runs the Java constructor with the same arguments.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
            } finally {
                // Keeps adapter reachable until the JNI calls return, so the handle copied into
                // __args stays valid.
                global::System.GC.KeepAlive (adapter);
            }
        }

        static Delegate GetIsAlreadyInstalledHandler ()
        {
            if (cb_isAlreadyInstalled == null)
                cb_isAlreadyInstalled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsAlreadyInstalled);
            return cb_isAlreadyInstalled;
        }

        /// <summary>
        /// Entry point for calls from Java: it finds the managed instance for native__this without
        /// taking ownership, then reads the virtual property so an override can answer.
        /// </summary>
        static bool n_IsAlreadyInstalled (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.InstallCAdESTestTrustCertExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.IsAlreadyInstalled;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='InstallCAdESTestTrustCertExample']/method[@name='isAlreadyInstalled' and count(parameter)=0]"
        public unsafe virtual bool IsAlreadyInstalled {
            [Register ("isAlreadyInstalled", "()Z", "GetIsAlreadyInstalledHandler")]
            get {
                const string __id = "isAlreadyInstalled.()Z";
                // No arguments are passed, and the Java boolean comes back unchanged.
                bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                return __rm;
            }
        }

        static Delegate GetGetResultHandler ()
        {
            if (cb_getResult == null)
                cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
            return cb_getResult;
        }

        /// <summary>
        /// Entry point for Java calls to getResult, which run the managed virtual method on the
        /// instance found for native__this.
        /// </summary>
        static void n_GetResult (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.InstallCAdESTestTrustCertExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.GetResult ();
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='InstallCAdESTestTrustCertExample']/method[@name='getResult' and count(parameter)=0]"
        [Register ("getResult", "()V", "GetGetResultHandler")]
        public unsafe virtual void GetResult ()
        {
            const string __id = "getResult.()V";
            // Invokes the void Java method with no arguments, so any outcome is left on the Java
            // side and nothing is returned here.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }

    }
}
