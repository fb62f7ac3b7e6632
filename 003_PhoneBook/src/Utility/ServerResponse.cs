using System.Net;
using System.Net.Http.Headers;

namespace Utility
{
	/// <summary>
	/// A server's answer: its status code and headers.
	/// </summary>
	public class ServerResponse
	{
		public HttpStatusCode StatusCode { get; private set; }

		public HttpResponseHeaders Headers { get; private set; }

		public ServerResponse(HttpStatusCode statusCode, HttpResponseHeaders headers)
		{
			StatusCode = statusCode;
			Headers = headers;
		}

		/// <summary>
		/// Throws a ServerResponseException carrying this response unless the status is 2xx.
		/// </summary>
		public void EnsureSuccessfullStatusCode()
		{
			if ((int)StatusCode < 200 || (int)StatusCode > 299)
				throw new ServerResponseException($"Response status code does not indicate success: {(int)StatusCode} ({StatusCode}).", this);
		}
	}
}
