using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Utility
{
	/// <summary>
	/// The HTTP client the synchronizations talk through: the part of HttpClient they call, so that
	/// another transport (the app's own curl client) can stand behind it.
	/// </summary>
	public interface IHttpClient : IDisposable
	{
		Uri BaseAddress { get; set; }

		HttpRequestHeaders DefaultRequestHeaders { get; }

		void CancelPendingRequests();

		Task<HttpResponseMessage> GetAsync(string requestUri);

		Task<HttpResponseMessage> GetAsync(string requestUri, HttpCompletionOption completionOption, CancellationToken cancellationToken);

		Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content);

		Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content, CancellationToken cancellationToken);

		Task<HttpResponseMessage> PutAsync(string requestUri, HttpContent content, CancellationToken cancellationToken);

		Task<HttpResponseMessage> DeleteAsync(string requestUri, CancellationToken cancellationToken);

		Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken);
	}
}
