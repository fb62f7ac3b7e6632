/*
 * Exposes a Java CMS signing class to C# by forwarding its constructor and methods through JNI,
 * and lets Java reach managed overrides through static callback handlers. A caller builds an
 * instance from a signing flag and a ContainerAdapter, then calls either Sign overload with the
 * data and three switches, or GetResult. Each call packs its arguments into a stack buffer, turns
 * managed arrays and strings into Java references, invokes the Java method by name and JNI
 * signature, and converts the result back. One static member table, shared by all instances, ties
 * every lookup to this Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;
using RU.NortaVio.ACSPClientApp.Util;

namespace RU.NortaVio.ACSPClientApp.Client.Example
{
    [global::Android.Runtime.Register("ru/NortaVio/ACSPClientApp/client/example/CMSSignExample", DoNotGenerateAcw = true)]
    public class CMSSignExample : global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData
    {
        /// <summary>
        /// Object identifier strings in dotted form, mirroring the Java static fields registered
        /// under the same names; as const fields their values are compiled into any code that reads
        /// them.
        /// </summary>
        [global::Android.Runtime.Register("STR_CMS_OID_CONT_TYP_ATTR")]
        public const string StrCmsOidContTypAttr = "1.2.840.113549.1.9.3";

        [global::Android.Runtime.Register("STR_CMS_OID_DATA")]
        public const string StrCmsOidData = "1.2.840.113549.1.7.1";

        [global::Android.Runtime.Register("STR_CMS_OID_DIGEST_ATTR")]
        public const string StrCmsOidDigestAttr = "1.2.840.113549.1.9.4";

        [global::Android.Runtime.Register("STR_CMS_OID_SIGNED")]
        public const string StrCmsOidSigned = "1.2.840.113549.1.7.2";

        [global::Android.Runtime.Register("STR_CMS_OID_SIGN_TYM_ATTR")]
        public const string StrCmsOidSignTymAttr = "1.2.840.113549.1.9.5";

        /// <summary>
        /// Member table bound to this Java class name; constructors, method calls and the
        /// overridden properties below all resolve through it, so the string must match the Java
        /// class exactly.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/CMSSignExample", typeof (CMSSignExample));

        /// <summary>
        /// Raw JNI handle of the Java class; new hides the base binding's member of the same name
        /// so that each class reports its own handle.
        /// </summary>
        internal static new nint class_ref => _members.JniPeerType.PeerReference.Handle;

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;
        
        /// <summary>
        /// Together with ThresholdType, lets the runtime tell whether an instance is exactly this
        /// binding type or a managed subclass when it chooses how to dispatch virtual calls.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override nint ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType => _members.ManagedPeerType;
        
        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists; transfer says whether
        /// this wrapper takes over the given reference.
        /// </summary>
        protected CMSSignExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        [global::Android.Runtime.Register (".ctor", "(ZLru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
        public unsafe CMSSignExample (bool signAttributes, global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Handle is already set when the runtime builds this managed peer for an object that
            // Java created, and returning here stops a second Java instance from being made.
            if (Handle != IntPtr.Zero)
                return;
            try {
                // Slot order must follow the signature, the boolean first and then the adapter; a
                // null adapter is passed as a zero handle, which Java sees as null.
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (signAttributes);
                __args [1] = new JniArgumentValue ((adapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
                // StartCreateInstance allocates the Java object, SetHandle binds it to this
                // wrapper and takes ownership of the local reference, and only after that does
                // FinishCreateInstance run the Java constructor.
                var __r = _members.InstanceMethods.StartCreateInstance ("(ZLru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(ZLru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
            } finally {
                // Keeps the adapter wrapper reachable until the Java call returns, so its handle
                // is not released mid-call.
                global::System.GC.KeepAlive (adapter);
            }
        }

        static Delegate? cb_Sign_arrayBZZZ;
#pragma warning disable 0169
        /// <summary>
        /// Named in the Register attribute on Sign; builds the marshalling delegate on first
        /// request and hands the cached one back afterwards.
        /// </summary>
        static Delegate GetSign_arrayBZZZHandler ()
        {
            if (cb_Sign_arrayBZZZ == null)
                cb_Sign_arrayBZZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZZZ_L) n_Sign_arrayBZZZ);
            return cb_Sign_arrayBZZZ;
        }

        /// <summary>
        /// Entry point from Java: finds the managed peer for the Java this, copies the Java byte
        /// array into a managed one, runs Sign, and returns its result as a new Java array.
        /// </summary>
        static IntPtr n_Sign_arrayBZZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_data, bool detached, bool isExternalDigest, bool addSignCertV2)
        {
            var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.CMSSignExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var data = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
            var __ret = global::Android.Runtime.JNIEnv.NewArray (__this.Sign (data, detached, isExternalDigest, addSignCertV2));
            // Copies the managed array back so that any bytes an override changed appear in the
            // caller's Java array.
            if (data != null)
                global::Android.Runtime.JNIEnv.CopyArray (data, native_data);
            return __ret;
        }
#pragma warning restore 0169

        [global::Android.Runtime.Register ("Sign", "([BZZZ)[B", "GetSign_arrayBZZZHandler")]
        public virtual unsafe byte[] Sign (byte[] data, bool detached, bool isExternalDigest, bool addSignCertV2)
        {
            // Copies data into a fresh Java byte array; Java works on that copy, not on the
            // managed array.
            var native_data = global::Android.Runtime.JNIEnv.NewArray (data);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue (native_data);
                __args [1] = new JniArgumentValue (detached);
                __args [2] = new JniArgumentValue (isExternalDigest);
                __args [3] = new JniArgumentValue (addSignCertV2);
                // ([BZZZ)[B means a byte array plus three booleans, returning a byte array, which
                // is the same order as the argument slots above.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("Sign.([BZZZ)[B", this, __args);
                // TransferLocalRef lets GetArray release the returned local reference once the
                // bytes are copied into a managed array.
                return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
            } finally {
                if (data != null) {
                    // Writes back any changes Java made to its copy and then frees the local
                    // reference; because this sits in finally, it also runs when the call throws.
                    global::Android.Runtime.JNIEnv.CopyArray (native_data, data);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (native_data);
                }

                global::System.GC.KeepAlive (data);
            }
        }

        static Delegate? cb_Sign_Ljava_lang_String_arrayBZZZ;
#pragma warning disable 0169
        static Delegate GetSign_Ljava_lang_String_arrayBZZZHandler ()
        {
            if (cb_Sign_Ljava_lang_String_arrayBZZZ == null)
                cb_Sign_Ljava_lang_String_arrayBZZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLZZZ_L) n_Sign_Ljava_lang_String_arrayBZZZ);
            return cb_Sign_Ljava_lang_String_arrayBZZZ;
        }

        /// <summary>
        /// Same path as the shorter entry point, with the Java key store type string turned into a
        /// managed string before the override is called.
        /// </summary>
        static IntPtr n_Sign_Ljava_lang_String_arrayBZZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_keyStoreType, IntPtr native_data, bool detached, bool isExternalDigest, bool addSignCertV2)
        {
            var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.CMSSignExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var keyStoreType = global::Android.Runtime.JNIEnv.GetString (native_keyStoreType, JniHandleOwnership.DoNotTransfer);
            var data = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
            var __ret = global::Android.Runtime.JNIEnv.NewArray (__this.Sign (keyStoreType, data, detached, isExternalDigest, addSignCertV2));
            if (data != null)
                global::Android.Runtime.JNIEnv.CopyArray (data, native_data);
            return __ret;
        }
#pragma warning restore 0169

        [global::Android.Runtime.Register ("Sign", "(Ljava/lang/String;[BZZZ)[B", "GetSign_Ljava_lang_String_arrayBZZZHandler")]
        public virtual unsafe byte[] Sign (string? keyStoreType, byte[] data, bool detached, bool isExternalDigest, bool addSignCertV2)
        {
            var native_keyStoreType = global::Android.Runtime.JNIEnv.NewString (keyStoreType);
            var native_data = global::Android.Runtime.JNIEnv.NewArray (data);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                // The string comes first in this signature, so it takes slot 0 and the other
                // arguments shift by one compared with the shorter overload.
                __args [0] = new JniArgumentValue (native_keyStoreType);
                __args [1] = new JniArgumentValue (native_data);
                __args [2] = new JniArgumentValue (detached);
                __args [3] = new JniArgumentValue (isExternalDigest);
                __args [4] = new JniArgumentValue (addSignCertV2);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("Sign.(Ljava/lang/String;[BZZZ)[B", this, __args);
                return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
            } finally {
                // The Java string reference is freed on every exit, whether or not data is null.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_keyStoreType);
                if (data != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (native_data, data);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (native_data);
                }

                global::System.GC.KeepAlive (data);
            }
        }

        static Delegate? cb_getResult;
#pragma warning disable 0169
        static Delegate GetGetResultHandler ()
        {
            if (cb_getResult == null)
                cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
            return cb_getResult;
        }

        /// <summary>
        /// Called from Java with no arguments; it only finds the managed peer and runs GetResult on
        /// it, which may be a managed override.
        /// </summary>
        static void n_GetResult (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<RU.NortaVio.ACSPClientApp.Client.Example.CMSSignExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.GetResult ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Overrides the base class member; Java's getResult takes and returns nothing, so no
        /// argument buffer is passed.
        /// </summary>
        [global::Android.Runtime.Register ("getResult", "()V", "GetGetResultHandler")]
        public override unsafe void GetResult ()
        {
            _members.InstanceMethods.InvokeVirtualVoidMethod ("getResult.()V", this, null);
        }

    }
}
