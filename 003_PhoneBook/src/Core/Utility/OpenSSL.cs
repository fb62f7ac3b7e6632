/*
 * Runs GOST key generation through two native libraries: crypto provides ENGINE_by_id, and the
 * opensslExt wrapper provides the key, request and file helpers. The static constructor loads
 * crypto and then opensslExt through Java's loader before any of these methods can run.
 * GenerateGost2012Key takes an engine pointer, lets the native side fill in a buffer pointer and
 * its length, and copies that buffer into a managed array.
 */
using static PhoneBook.Core.Utility.BaseCurlTLS;
using static PhoneBook.Core.Utility.BaseOpenSSL;
using System;
using System.Runtime.InteropServices;
using Java.Interop;

namespace PhoneBook.Core.Utility
{
    public class OpenSSL
    {
        private const string libName = "crypto";
        private const string wrapperLibName = "opensslExt";

        [DllImport(libName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern /*ENGINE**/ IntPtr ENGINE_by_id(string id);
        [DllImport(wrapperLibName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern /*X509_REQ**/ IntPtr generate_cert_req(byte[] key, int key_len, string C, string ST, string L, string O, string CN);
        [DllImport(wrapperLibName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern void generate_gost_2012_key(/*ENGINE**/IntPtr gost_engine, out IntPtr dataOut, ref uint dataOutLen);
        [DllImport(wrapperLibName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool write_private_key_to_file(/*EVP_PKEY**/IntPtr key, string key_path);
        [DllImport(wrapperLibName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int save_cert_req(/*X509_REQ**/IntPtr cert_req, string path);

        /// <summary>
        /// Both libraries are loaded before the first access to any static member, and the extern
        /// calls count as such access.
        /// </summary>
        static OpenSSL()
        {
            Java.Lang.JavaSystem.LoadLibrary(libName);
            Java.Lang.JavaSystem.LoadLibrary(wrapperLibName);
        }

        /// <summary>
        /// Returns false with keyBytes left null when the native call reports a zero length.
        /// Otherwise it copies exactly keySize bytes, so a reported length of 64 gives a 64-byte
        /// array.
        /// </summary>
        public static bool GenerateGost2012Key(IntPtr gostEngine, out byte[] keyBytes)
        {
            keyBytes = null;

            // Starting at zero means that if the native side never writes the length, the call is
            // read as a failure.
            uint keySize = 0;
            
            generate_gost_2012_key(gostEngine, out IntPtr dataOutPtr, ref keySize);

            if (keySize == 0)
                return false;

            keyBytes = new byte[keySize];
            Marshal.Copy(dataOutPtr, keyBytes, 0, (int) keySize);

            return true;
        }
    }
}
