/*
 * Binds libcurl and a companion wrapper library through P/Invoke and exposes them as overrides of
 * BaseCurlTLS. Both libraries are loaded through Android's Java System.loadLibrary in the static
 * constructor. Option setters and EasyPerform go through the wrapper's typed entry points and pass
 * the resulting CURLcode to EnsureSuccessCurlCode before returning it. Handle lifetime, header
 * lists and the version string call libcurl directly. A caller creates a handle with LocalInit,
 * sets options and callbacks, runs EasyPerform, and ends with EasyReset to reuse the handle or
 * EasyCleanup to free it.
 */
using System.Runtime.InteropServices;
using PhoneBook.Core.Utility;

namespace PhoneBook.Core.Connectivity;

public class CurlTLS : BaseCurlTLS
{
    /// <summary>
    ///     Default name for native lib
    /// </summary>
    private const string libName = "curl";
    /// <summary>
    /// Names the wrapper library whose my_-prefixed exports are bound below. Unlike libcurl's
    /// variadic curl_easy_setopt, each export takes one declared argument type, so P/Invoke can
    /// call it with a fixed signature.
    /// </summary>
    private const string wrapperLibName = "curlTLS";

    // wrapper for the curlTLS
    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern int my_curl_easy_setopt_string(
        IntPtr curlHandle, int option, string param);

    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern int my_curl_easy_setopt_ptr(
        IntPtr curlHandle, int option, IntPtr param);

    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern int my_curl_easy_setopt_curl_blob(
        IntPtr curlHandle, int option, curl_blob param);

    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern int my_curl_easy_setopt_int(
        IntPtr curlHandle, int option, int param);

    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern int my_curl_easy_setopt_long(
        IntPtr curlHandle, int option, long param);

    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern int my_curl_easy_setopt_bytes(
        IntPtr curlHandle, int option, byte[] data);

    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern int my_curl_easy_perform(IntPtr curlHandle);

    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern void my_local_init(ref IntPtr handle);

    [DllImport(libName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr curl_easy_init();

    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern void my_local_cleanup();

    [DllImport(libName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern void curl_easy_reset(
        IntPtr curlHandle);
    
    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern void my_set_progress_callback(
        IntPtr curlHandle, XferInfoCallback callback);
    
    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern void my_set_write_function_callback(
        IntPtr curlHandle, WriteMemoryCallback callback);

    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern void my_set_header_function_callback(
        IntPtr curlHandle, WriteMemoryCallback callback);

    [DllImport(libName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr curl_mime_init(IntPtr curlHandle);
    [DllImport(libName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr curl_mime_addpart(IntPtr mime);
    [DllImport(libName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern int curl_mime_name(IntPtr part, string name);
    [DllImport(libName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern int curl_mime_filedata(IntPtr part, string filename);
    [DllImport(libName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern int curl_mime_data(IntPtr part, string data, uint datasize);
    [DllImport(libName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern void curl_mime_free(IntPtr mime);

    [DllImport("curl", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr curl_slist_append(IntPtr list, string str);

    [DllImport(libName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern void curl_slist_free_all(IntPtr list);

    [DllImport(libName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern void curl_easy_cleanup(
        IntPtr curlHandle);
    
    [DllImport(libName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr curl_version();
    
    [DllImport(wrapperLibName, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)] private static extern uint my_curl_version_num();

    static CurlTLS()
    {
        // libcurl is loaded before the wrapper. The static constructor runs before the class is
        // first used, so both libraries are already in the process when the DllImport entry points
        // are first resolved.
        Java.Lang.JavaSystem.LoadLibrary(CurlTLS.libName);
        Java.Lang.JavaSystem.LoadLibrary(CurlTLS.wrapperLibName);
    }

    /// <summary>
    /// With CharSet.Auto on Android the string is marshalled as a null-terminated UTF-8 copy that
    /// exists only for the call. The option enum is passed as its int value.
    /// </summary>
    public override CURLcode EasySetoptString(IntPtr curlHandle, CURLoption opt, string val)
    {
        var res = (CURLcode)my_curl_easy_setopt_string(curlHandle, (int)opt, val);

        EnsureSuccessCurlCode(res);

        return res;
    }

    public override CURLcode EasySetoptPtr(IntPtr curlHandle, CURLoption opt, IntPtr val)
    {
        var res = (CURLcode)my_curl_easy_setopt_ptr(curlHandle, (int)opt, val);

        EnsureSuccessCurlCode(res);

        return res;
    }

    public override CURLcode EasySetoptInt(IntPtr curlHandle, CURLoption opt, int val)
    {
        var res = (CURLcode)my_curl_easy_setopt_int(curlHandle, (int)opt, val);

        EnsureSuccessCurlCode(res);

        return res;
    }

    public override CURLcode EasySetoptLong(IntPtr curlHandle, CURLoption opt, long val)
    {
        var res = (CURLcode)my_curl_easy_setopt_long(curlHandle, (int)opt, val);

        EnsureSuccessCurlCode(res);

        return res;
    }

    /// <summary>
    /// The byte array is pinned or copied only for the duration of the call, so native code can
    /// rely on its contents only while setopt runs.
    /// </summary>
    public override CURLcode EasySetoptBytes(IntPtr curlHandle, CURLoption opt, byte[] val)
    {
        var res = (CURLcode)my_curl_easy_setopt_bytes(curlHandle, (int)opt, val);

        EnsureSuccessCurlCode(res);

        return res;
    }

    public override CURLcode EasySetoptCurlBlob(IntPtr curlHandle, CURLoption opt, curl_blob blob)
    {
        CURLcode res = (CURLcode)my_curl_easy_setopt_curl_blob(curlHandle, (int)opt, blob);

        EnsureSuccessCurlCode(res);

        return res;
    }

    public override CURLcode EasyPerform(IntPtr curlHandle)
    {
        var res = (CURLcode)my_curl_easy_perform(curlHandle);

        EnsureSuccessCurlCode(res);

        return res;
    }

    /// <summary>
    /// curl_version returns a pointer to a string owned by libcurl. Read it with
    /// Marshal.PtrToStringAnsi and never free it.
    /// </summary>
    public override IntPtr Version()
    {
        return curl_version();
    }

    public override uint VersionNum()
    {
        return my_curl_version_num();
    }

    /// <summary>
    /// Ignores the incoming value and overwrites it with a new easy handle from curl_easy_init. A
    /// failed init yields IntPtr.Zero, which the caller must check before using the handle.
    /// </summary>
    public override void LocalInit(ref IntPtr handle)
    {
        handle = curl_easy_init();
    }

    /// <summary>
    /// curl_easy_reset returns every option on the handle to its default, including callbacks and
    /// header lists, while keeping open connections and caches. Options therefore have to be set
    /// again before the next EasyPerform.
    /// </summary>
    public override void EasyReset(IntPtr curlHandle) 
    {
        curl_easy_reset(curlHandle);
    }

    /// <summary>
    /// After curl_easy_cleanup the handle is freed and must not be passed to any other method here.
    /// Header lists attached to it are not freed by this and still need SlistFreeAll.
    /// </summary>
    public override void EasyCleanup(IntPtr curlHandle)
    {
        curl_easy_cleanup(curlHandle);
    }

    /// <summary>
    /// Pass IntPtr.Zero to start a new list. Always keep the returned pointer, which is the new
    /// list head; curl_slist_append returns NULL on failure and leaves the old list allocated. The
    /// list must outlive every transfer that uses it.
    /// </summary>
    public override IntPtr SlistAppend(IntPtr list, string str)
    {
        return curl_slist_append(list, str);
    }

    public override void SlistFreeAll(IntPtr list)
    {
        curl_slist_free_all(list);
    }
    
    /// <summary>
    /// The delegate is handed to native code, so the caller must keep a managed reference to it for
    /// as long as the handle can invoke it. Otherwise the garbage collector may collect the
    /// delegate while native code still calls it.
    /// </summary>
    public override void SetProgressCallback(IntPtr curlHandle, XferInfoCallback callback)
    {
        my_set_progress_callback(curlHandle, callback);
    }

    public override void SetWriteFunctionCallback(IntPtr curlHandle, WriteMemoryCallback callback)
    {
        my_set_write_function_callback(curlHandle, callback);
    }

    public override void SetHeaderFunctionCallback(IntPtr curlHandle, WriteMemoryCallback callback)
    {
        my_set_header_function_callback(curlHandle, callback);
    }
}
