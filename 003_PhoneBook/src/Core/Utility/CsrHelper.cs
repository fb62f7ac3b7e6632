using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace PhoneBook.Core.Utility
{
	/// <summary>
	/// Gets the device its certificate: a GOST 2012 key made here, a certificate request for the
	/// subject the server's config names, and the certificate the server issues for it.
	/// </summary>
	public static class CsrHelper
	{
		/// <summary>
		/// Reads the subject from configUrl, makes the key and the request (my.csr in the key store),
		/// posts the request to generateUrl and stores the certificate it answers with (my.crt). With
		/// newKey false an existing key is reused.
		/// </summary>
		public static async Task CreateKeyAndCsr(global::Utility.IHttpClient httpClient, string generateUrl, string configUrl, bool newKey)
		{
			var configResponse = await httpClient.GetAsync(configUrl);
			configResponse.EnsureSuccessStatusCode();
			var subject = JsonConvert.DeserializeObject<CsrConfigReply>(await configResponse.Content.ReadAsStringAsync()).Config;

			if (newKey || DataManager.KeyBytes == null)
			{
				var engine = OpenSSL.ENGINE_by_id("gost");
				if (!OpenSSL.GenerateGost2012Key(engine, out byte[] keyBytes))
					throw new InvalidOperationException("The GOST key could not be made");
				DataManager.KeyBytes = keyBytes;
			}

			var key = DataManager.KeyBytes;
			Directory.CreateDirectory(Path.GetDirectoryName(DataManager.CsrPath));
			var request = OpenSSL.generate_cert_req(key, key.Length, subject.C, subject.ST, subject.L, subject.O, subject.CN);
			if (request == IntPtr.Zero || OpenSSL.save_cert_req(request, DataManager.CsrPath) <= 0)
				throw new InvalidOperationException("The certificate request could not be made");

			var csr = await File.ReadAllTextAsync(DataManager.CsrPath);
			var response = await httpClient.PostAsync(generateUrl, new StringContent(csr, Encoding.ASCII, "application/pkcs10"));
			response.EnsureSuccessStatusCode();
			await File.WriteAllTextAsync(DataManager.CrtPath, await response.Content.ReadAsStringAsync());
		}
	}
}
