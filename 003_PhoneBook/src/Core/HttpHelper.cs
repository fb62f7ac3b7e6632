/*
 * Creates HTTP clients through a factory assigned elsewhere. It adds a User-Agent header when one
 * is configured and a Device-Number header when a number is known.
 */
using System;
using System.Net.Http;

namespace PhoneBook.Core
{
	public static class HttpHelper
	{
		public static Func<global::Utility.IHttpClient> CreateCurlHttpClientFunc { get; set; }

		public static string UserAgent { get; set; }

		static void SetUserAgentHeader(global::Utility.IHttpClient httpClient)
		{
			if (!string.IsNullOrEmpty(UserAgent))
			{
				httpClient.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", UserAgent);
			}
		}

		static void SetDeviceNumberHeader(global::Utility.IHttpClient httpClient, int? deviceNumber)
		{
			if (deviceNumber.HasValue)
			{
				httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Device-Number", deviceNumber.Value.ToString());
			}
		}

		public static global::Utility.IHttpClient CreateNewHttpClientCurlTLS(int? deviceNumber = null)
		{
			var client = CreateCurlHttpClientFunc?.Invoke();

			SetUserAgentHeader(client);
			// An explicit device number wins; otherwise the number from the saved QR auth reply is
			// used, and no header is added if neither exists.
			SetDeviceNumberHeader(client, deviceNumber ?? QrAuthReply.Load()?.DeviceNumber);

			return client;
		}
	}
}
