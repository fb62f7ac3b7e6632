using System;
using System.Runtime.InteropServices;

namespace PhoneBook.Core.Utility
{
	/// <summary>
	/// libcurl's easy interface as the app uses it; CurlTLS and DurlTLS bind it to a native
	/// library. Option and result numbers are libcurl's own.
	/// </summary>
	public abstract class BaseCurlTLS
	{
		public enum CURLcode
		{
			CURLE_OK = 0,
			CURLE_COULDNT_RESOLVE_HOST = 6,
		}

		public enum CURLoption
		{
			CURLOPT_NOPROGRESS = 43,
			CURLOPT_POST = 47,
			CURLOPT_POSTFIELDSIZE = 60,
			CURLOPT_SSL_VERIFYPEER = 64,
			CURLOPT_HTTPGET = 80,
			CURLOPT_SSL_VERIFYHOST = 81,
			CURLOPT_NOSIGNAL = 99,
			CURLOPT_URL = 10002,
			CURLOPT_HTTPHEADER = 10023,
			CURLOPT_CUSTOMREQUEST = 10036,
			CURLOPT_CAINFO = 10065,
			CURLOPT_COPYPOSTFIELDS = 10165,
		}

		/// <summary>
		/// libcurl's struct curl_blob.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct curl_blob
		{
			public IntPtr data;
			public UIntPtr len;
			public uint flags;
		}

		/// <summary>
		/// CURLOPT_XFERINFOFUNCTION; a non-zero result aborts the transfer.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate int XferInfoCallback(IntPtr clientp, long dltotal, long dlnow, long ultotal, long ulnow);

		/// <summary>
		/// CURLOPT_WRITEFUNCTION and CURLOPT_HEADERFUNCTION; the result is the number of bytes taken,
		/// anything else than size * nmemb aborts the transfer.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate UIntPtr WriteMemoryCallback(IntPtr contents, UIntPtr size, UIntPtr nmemb, IntPtr userp);

		public abstract CURLcode EasySetoptString(IntPtr curlHandle, CURLoption opt, string val);
		public abstract CURLcode EasySetoptPtr(IntPtr curlHandle, CURLoption opt, IntPtr val);
		public abstract CURLcode EasySetoptInt(IntPtr curlHandle, CURLoption opt, int val);
		public abstract CURLcode EasySetoptLong(IntPtr curlHandle, CURLoption opt, long val);
		public abstract CURLcode EasySetoptBytes(IntPtr curlHandle, CURLoption opt, byte[] val);
		public abstract CURLcode EasySetoptCurlBlob(IntPtr curlHandle, CURLoption opt, curl_blob blob);
		public abstract CURLcode EasyPerform(IntPtr curlHandle);
		public abstract IntPtr Version();
		public abstract uint VersionNum();
		public abstract void LocalInit(ref IntPtr handle);
		public abstract void EasyReset(IntPtr curlHandle);
		public abstract void EasyCleanup(IntPtr curlHandle);
		public abstract IntPtr SlistAppend(IntPtr list, string str);
		public abstract void SlistFreeAll(IntPtr list);
		public abstract void SetProgressCallback(IntPtr curlHandle, XferInfoCallback callback);
		public abstract void SetWriteFunctionCallback(IntPtr curlHandle, WriteMemoryCallback callback);
		public abstract void SetHeaderFunctionCallback(IntPtr curlHandle, WriteMemoryCallback callback);

		/// <summary>
		/// Throws CurlTLSException for every code but CURLE_OK.
		/// </summary>
		protected static void EnsureSuccessCurlCode(CURLcode code)
		{
			if (code != CURLcode.CURLE_OK)
				throw new CurlTLSException(code);
		}
	}

	public class CurlTLSException : Exception
	{
		public BaseCurlTLS.CURLcode CurlCode { get; }

		public CurlTLSException(BaseCurlTLS.CURLcode curlCode)
			: base($"curl error {(int)curlCode} ({curlCode})")
		{
			CurlCode = curlCode;
		}
	}
}
