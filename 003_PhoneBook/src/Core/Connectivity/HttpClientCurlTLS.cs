using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PhoneBook.Core.Connectivity;
using static PhoneBook.Core.Utility.BaseCurlTLS;

namespace PhoneBook.Core
{
	/// <summary>
	/// An HttpClient whose requests go through libcurl (CurlTLS) instead of the platform's stack.
	/// </summary>
	public class HttpClientCurlTLS : HttpClient, global::Utility.IHttpClient
	{
		/// <summary>
		/// verifyPeer false accepts any server certificate.
		/// </summary>
		public HttpClientCurlTLS(bool verifyPeer)
			: base(new CurlTLSHandler(new CurlTLS(), verifyPeer))
		{
		}

		/// <summary>
		/// Runs each request as one curl easy transfer on a pool thread.
		/// </summary>
		private class CurlTLSHandler : HttpMessageHandler
		{
			private readonly CurlTLS curl;
			private readonly bool verifyPeer;

			public CurlTLSHandler(CurlTLS curl, bool verifyPeer)
			{
				this.curl = curl;
				this.verifyPeer = verifyPeer;
			}

			protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
			{
				// The body is read here, on the caller's async path, before the blocking transfer
				// runs on a pool thread. A request without content has a null body.
				byte[] body = request.Content == null ? null : await request.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false);
				return await Task.Run(() => Perform(request, body, cancellationToken), cancellationToken).ConfigureAwait(false);
			}

			private HttpResponseMessage Perform(HttpRequestMessage request, byte[] body, CancellationToken cancellationToken)
			{
				var received = new MemoryStream();
				var headerLines = new List<string>();
				WriteMemoryCallback onBody = (contents, size, nmemb, userp) =>
				{
					// checked makes a chunk over int.MaxValue throw instead of wrapping to a wrong
					// length. For example, size 1 and nmemb 16384 give 16384 bytes.
					int length = checked((int)((ulong)size * (ulong)nmemb));
					var chunk = new byte[length];
					Marshal.Copy(contents, chunk, 0, length);
					received.Write(chunk, 0, length);
					// A cancelled request answers a short count, which makes curl abort.
					return cancellationToken.IsCancellationRequested ? UIntPtr.Zero : (UIntPtr)length;
				};
				WriteMemoryCallback onHeader = (contents, size, nmemb, userp) =>
				{
					int length = checked((int)((ulong)size * (ulong)nmemb));
					headerLines.Add(Marshal.PtrToStringUTF8(contents, length).TrimEnd('\r', '\n'));
					return (UIntPtr)length;
				};

				IntPtr handle = IntPtr.Zero;
				IntPtr headers = IntPtr.Zero;
				// A failed init leaves the handle zero, and there is nothing to clean up yet.
				curl.LocalInit(ref handle);
				if (handle == IntPtr.Zero)
					throw new HttpRequestException("curl_easy_init failed");
				try
				{
					curl.EasySetoptString(handle, CURLoption.CURLOPT_URL, request.RequestUri.AbsoluteUri);
					// Keeps curl from using signals for its timeouts, which matters because
					// transfers run on pool threads.
					curl.EasySetoptLong(handle, CURLoption.CURLOPT_NOSIGNAL, 1);
					if (!verifyPeer)
					{
						curl.EasySetoptLong(handle, CURLoption.CURLOPT_SSL_VERIFYPEER, 0);
						curl.EasySetoptLong(handle, CURLoption.CURLOPT_SSL_VERIFYHOST, 0);
					}

					if (request.Method == HttpMethod.Get)
						curl.EasySetoptLong(handle, CURLoption.CURLOPT_HTTPGET, 1);
					else if (request.Method == HttpMethod.Post)
						curl.EasySetoptLong(handle, CURLoption.CURLOPT_POST, 1);
					else
						curl.EasySetoptString(handle, CURLoption.CURLOPT_CUSTOMREQUEST, request.Method.Method);
					// A POST with no content still sends an empty body of size 0, so curl never
					// falls back to its read callback for data.
					if (body != null || request.Method == HttpMethod.Post)
					{
						body ??= Array.Empty<byte>();
						// The size is set before COPYPOSTFIELDS, so curl copies exactly
						// body.Length bytes, zero bytes included, instead of stopping at the first
						// zero byte.
						curl.EasySetoptLong(handle, CURLoption.CURLOPT_POSTFIELDSIZE, body.Length);
						curl.EasySetoptBytes(handle, CURLoption.CURLOPT_COPYPOSTFIELDS, body);
					}

					var requestHeaders = request.Headers.AsEnumerable();
					if (request.Content != null)
						requestHeaders = requestHeaders.Concat(request.Content.Headers);
					foreach (var header in requestHeaders)
						headers = curl.SlistAppend(headers, $"{header.Key}: {string.Join(", ", header.Value)}");
					// No "Expect: 100-continue" round trip before a body.
					headers = curl.SlistAppend(headers, "Expect:");
					curl.EasySetoptPtr(handle, CURLoption.CURLOPT_HTTPHEADER, headers);

					curl.SetWriteFunctionCallback(handle, onBody);
					curl.SetHeaderFunctionCallback(handle, onHeader);
					try
					{
						curl.EasyPerform(handle);
					}
					catch (Utility.CurlTLSException) when (cancellationToken.IsCancellationRequested)
					{
						throw new OperationCanceledException(cancellationToken);
					}
				}
				finally
				{
					// This runs even when a setopt throws, so the handle and the header list are
					// always freed.
					curl.EasyCleanup(handle);
					if (headers != IntPtr.Zero)
						curl.SlistFreeAll(headers);
					// Native curl holds only function pointers to these delegates, so they must
					// stay alive until the transfer and the cleanup are over.
					GC.KeepAlive(onBody);
					GC.KeepAlive(onHeader);
				}
				return CreateResponse(request, headerLines, received.ToArray());
			}

			/// <summary>
			/// The header lines of every response curl went through arrive in order (a 100 Continue, a
			/// redirect); the last status line and the lines after it belong to the answer.
			/// </summary>
			private static HttpResponseMessage CreateResponse(HttpRequestMessage request, List<string> headerLines, byte[] body)
			{
				int statusIndex = headerLines.FindLastIndex(x => x.StartsWith("HTTP/", StringComparison.Ordinal));
				if (statusIndex < 0)
					throw new HttpRequestException("No HTTP status line in the answer");
				// "HTTP/1.1 404 Not Found" splits into "HTTP/1.1", "404" and "Not Found". "HTTP/2
				// 200" splits into two parts only, so there is no reason phrase.
				var statusParts = headerLines[statusIndex].Split(' ', 3);
				var response = new HttpResponseMessage((HttpStatusCode)int.Parse(statusParts[1]))
				{
					RequestMessage = request,
					ReasonPhrase = statusParts.Length > 2 ? statusParts[2] : null,
					Content = new ByteArrayContent(body)
				};
				foreach (var line in headerLines.Skip(statusIndex + 1))
				{
					int colon = line.IndexOf(':');
					// Skips the blank line that ends a header block, and any line with no name
					// before its colon.
					if (colon <= 0)
						continue;
					string name = line.Substring(0, colon).Trim();
					string value = line.Substring(colon + 1).Trim();
					// Headers the response refuses, such as Content-Type, are content headers and
					// go there instead.
					if (!response.Headers.TryAddWithoutValidation(name, value))
						response.Content.Headers.TryAddWithoutValidation(name, value);
				}
				return response;
			}
		}
	}
}
