using System;
using System.Threading.Tasks;

namespace PhoneBook.Core.Utility
{
	/// <summary>
	/// The device's authentication certificate: checking that the server accepts it, and getting a
	/// new one when it runs out. The platform says how the licence is checked and when the
	/// certificate must be prolonged.
	/// </summary>
	public abstract class BaseAuthContainerImporter
	{
		public abstract void CheckLicense();

		public abstract bool IsCertProlongationRequired();

		/// <summary>
		/// Asks the server at checkUri, over the certificate's connection, whether it takes the
		/// certificate; anything but success throws.
		/// </summary>
		public async Task CheckCert(string host, string baseAddress, string checkUri, int? deviceNumber)
		{
			var httpClient = HttpHelper.CreateNewHttpClientCurlTLS(deviceNumber);
			var response = await httpClient.GetAsync(checkUri);
			if (!response.IsSuccessStatusCode)
				throw new InvalidOperationException($"The server {host} ({baseAddress}) did not accept the certificate: {(int)response.StatusCode} {response.ReasonPhrase}");
		}

		/// <summary>
		/// Gets a new certificate for the reply's certificate settings, with a new key when
		/// newKey is true; progress, when given, hears the steps done (key and request, certificate).
		/// </summary>
		public async Task ProlongCert(QrAuthReply qrAuthReply, bool newKey, IProgress<int> progress)
		{
			CheckLicense();
			var httpClient = HttpHelper.CreateNewHttpClientCurlTLS(qrAuthReply.DeviceNumber);
			await CsrHelper.CreateKeyAndCsr(httpClient, qrAuthReply.Cert.GenerateUrl, qrAuthReply.Cert.ConfigUrl, newKey);
			progress?.Report(1);
			await CheckCert(qrAuthReply.Host, qrAuthReply.Cert.Host, qrAuthReply.Cert.CheckUri, qrAuthReply.DeviceNumber);
			progress?.Report(2);
		}
	}
}
