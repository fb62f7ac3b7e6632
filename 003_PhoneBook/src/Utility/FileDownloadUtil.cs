using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Utility
{
	public static class FileDownloadUtil
	{
		/// <summary>
		/// Writes the answer's body to localFilePath in pieces of bufferSize bytes, reporting the
		/// share done (0 to 1) when the server tells the length. A non-2xx answer throws and leaves
		/// no file.
		/// </summary>
		public static async Task DownloadFileAsync(IHttpClient httpClient, string serviceUrl, string localFilePath, CancellationToken token, IProgress<double> progress, int bufferSize)
		{
			using (var response = await httpClient.GetAsync(serviceUrl, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
			{
				response.EnsureSuccessStatusCode();
				long? length = response.Content.Headers.ContentLength;
				using (var source = await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false))
				using (var target = new FileStream(localFilePath, FileMode.Create, FileAccess.Write))
				{
					var buffer = new byte[bufferSize];
					long done = 0;
					int read;
					while ((read = await source.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
					{
						await target.WriteAsync(buffer, 0, read, token).ConfigureAwait(false);
						done += read;
						if (length > 0)
							progress?.Report((double)done / length.Value);
					}
				}
			}
		}
	}
}
