/*
 * Binds a native transfer library linked into the running process ("__Internal") and adapts it to
 * the BaseCurlTLS contract, so code written against the base class drives this library through
 * these overrides. Each setopt wrapper, and EasyPerform, casts the option enum to int, calls the
 * matching typed native export, passes the resulting code to EnsureSuccessCurlCode and only then
 * returns it. The remaining overrides forward straight through without that check. The class keeps
 * no state of its own: a raw handle from LocalInit is passed into every later call.
 */
using System;
using System.Runtime.InteropServices;
using Java.Net;
using static PhoneBook.Core.Utility.BaseCurlTLS;

namespace PhoneBook.Core.Utility
{
        /// <summary>
        /// Has no fields, so the handle argument is the only thing that ties one call to the next.
        /// </summary>
        public class DurlTLS : BaseCurlTLS
    {
        /// <summary>
        /// "__Internal" makes the runtime look these entry points up in the executable itself
        /// rather than in a separately loaded library. There is one setopt export per argument type
        /// (string, pointer, blob, int, long, bytes), so each signature fixes how its argument is
        /// marshaled.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern int dy_durl_easy_setopt_string(IntPtr durlHandle, int option, string param);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern int dy_durl_easy_setopt_ptr(IntPtr durlHandle, int option, IntPtr param);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern int dy_durl_easy_setopt_curl_blob(IntPtr durlHandle, int option, curl_blob param);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern int dy_durl_easy_setopt_int(IntPtr durlHandle, int option, int param);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern int dy_durl_easy_setopt_long(IntPtr durlHandle, int option, long param);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern int dy_durl_easy_setopt_bytes(IntPtr durlHandle, int option, byte[] data);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern int dy_durl_easy_perform(IntPtr durlHandle);
        /// <summary>
        /// The handle is passed by ref so the native side can write the new handle into the
        /// caller's variable.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern void dy_local_init(ref IntPtr handle);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern void dy_local_cleanup(IntPtr durlHandle);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern void durl_easy_reset(IntPtr durlHandle);
        /// <summary>
        /// The marshaler turns the delegate into a native function pointer but keeps no reference
        /// to it. The caller must keep the delegate alive for as long as native code may invoke it,
        /// or the garbage collector can reclaim it and a later callback will fail.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern void dy_set_progress_callback(IntPtr durlHandle, XferInfoCallback callback);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern void dy_set_write_function_callback(IntPtr durlHandle, WriteMemoryCallback callback);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern void dy_set_header_function_callback(IntPtr durlHandle, WriteMemoryCallback callback);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr durl_mime_init(IntPtr durlHandle);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr durl_mime_addpart(IntPtr mime);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern int durl_mime_name(IntPtr part, string name);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern int durl_mime_filedata(IntPtr part, string filename);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern int durl_mime_data(IntPtr part, string data, uint datasize);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern void durl_mime_free(IntPtr mime);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr durl_slist_append(IntPtr list, string str);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern void durl_slist_free_all(IntPtr list);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern void durl_easy_cleanup(IntPtr durlHandle);
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr durl_version();
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        static extern uint dy_durl_version_num();
        
        /// <summary>
        /// The string is marshaled into a temporary native buffer that exists only for this call,
        /// so the native side must copy the text if it needs it afterwards.
        /// </summary>
        public override CURLcode EasySetoptString(IntPtr curlHandle, CURLoption opt, string val)
        {
            // The int is reinterpreted as a CURLcode with no range check, so an unrecognised
            // status still reaches EnsureSuccessCurlCode.
            CURLcode code = (CURLcode)dy_durl_easy_setopt_string(curlHandle, (int)opt, val);
            // Whatever EnsureSuccessCurlCode does with a failing code happens here, before the
            // caller gets the code back.
            EnsureSuccessCurlCode(code);
            return code;
        }

        /// <summary>
        /// Only the address crosses over, so the memory it points to must stay valid for as long as
        /// the native side uses it.
        /// </summary>
        public override CURLcode EasySetoptPtr(IntPtr durlHandle, CURLoption opt, IntPtr val)
        {
            CURLcode code = (CURLcode)dy_durl_easy_setopt_ptr(durlHandle, (int)opt, val);
            EnsureSuccessCurlCode(code);
            return code;
        }

        public override CURLcode EasySetoptInt(IntPtr durlHandle, CURLoption opt, int val)
        {
            CURLcode code = (CURLcode)dy_durl_easy_setopt_int(durlHandle, (int)opt, val);
            EnsureSuccessCurlCode(code);
            return code;
        }

        /// <summary>
        /// C# long is always 64 bits, so a 64-bit value is passed on every platform.
        /// </summary>
        public override CURLcode EasySetoptLong(IntPtr durlHandle, CURLoption opt, long val)
        {
            CURLcode code = (CURLcode)dy_durl_easy_setopt_long(durlHandle, (int)opt, val);
            EnsureSuccessCurlCode(code);
            return code;
        }

        /// <summary>
        /// The array is pinned for the duration of the call and only its address is passed; no
        /// length goes with it.
        /// </summary>
        public override CURLcode EasySetoptBytes(IntPtr durlHandle, CURLoption opt, byte[] val)
        {
            CURLcode code = (CURLcode)dy_durl_easy_setopt_bytes(durlHandle, (int)opt, val);
            EnsureSuccessCurlCode(code);
            return code;
        }

        /// <summary>
        /// The blob struct is passed by value, so it is copied into the call.
        /// </summary>
        public override CURLcode EasySetoptCurlBlob(IntPtr durlHandle, CURLoption opt, curl_blob blob)
        {
            CURLcode code = (CURLcode)dy_durl_easy_setopt_curl_blob(durlHandle, (int)opt, blob);
            EnsureSuccessCurlCode(code);
            return code;
        }

        /// <summary>
        /// A failed transfer goes through the same EnsureSuccessCurlCode check as a failed setopt.
        /// </summary>
        public override CURLcode EasyPerform(IntPtr durlHandle)
        {
            CURLcode code = (CURLcode)dy_durl_easy_perform(durlHandle);
            EnsureSuccessCurlCode(code);
            return code;
        }

        /// <summary>
        /// Returns the raw native pointer without marshaling it; callers convert it themselves.
        /// </summary>
        public override IntPtr Version()
        {
            return durl_version();
        }

        public override uint VersionNum()
        {
            return dy_durl_version_num();
        }

        public override void LocalInit(ref IntPtr handle)
        {
            dy_local_init(ref handle);
        }

        /// <summary>
        /// Reset and cleanup return nothing, so unlike the setters they are never checked by
        /// EnsureSuccessCurlCode.
        /// </summary>
        public override void EasyReset(IntPtr curlHandle)
        {
            durl_easy_reset(curlHandle);
        }

        public override void EasyCleanup(IntPtr curlHandle)
        {
            durl_easy_cleanup(curlHandle);
        }

        /// <summary>
        /// Returns the native result unchanged and unchecked, so the caller decides what a zero
        /// pointer means.
        /// </summary>
        public override IntPtr SlistAppend(IntPtr list, string str)
        {
            return durl_slist_append(list, str);
        }

        public override void SlistFreeAll(IntPtr list)
        {
            durl_slist_free_all(list);
        }
        
        /// <summary>
        /// These wrappers add nothing to the call, so the duty to keep the callback delegate alive
        /// falls on their callers.
        /// </summary>
        public override void SetProgressCallback(IntPtr curlHandle, XferInfoCallback callback)
        {
            dy_set_progress_callback(curlHandle, callback);
        }

        public override void SetWriteFunctionCallback(IntPtr curlHandle, WriteMemoryCallback callback)
        {
            dy_set_write_function_callback(curlHandle, callback);
        }

        /// <summary>
        /// Headers use the same WriteMemoryCallback type as the body, so one delegate can serve
        /// both if its logic handles both kinds of data.
        /// </summary>
        public override void SetHeaderFunctionCallback(IntPtr curlHandle, WriteMemoryCallback callback)
        {
            dy_set_header_function_callback(curlHandle, callback);
        }
    }
}
