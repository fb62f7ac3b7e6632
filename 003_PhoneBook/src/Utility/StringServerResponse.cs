/*
 * Server response that keeps the body as text, next to the status code and headers held by the
 * base class.
 */
using System.Net;
using System.Net.Http.Headers;

namespace Utility
{
    public class StringServerResponse : ServerResponse
    {
        public string ReceivedText { get; private set; }

        public StringServerResponse(HttpStatusCode statusCode, HttpResponseHeaders headers, string receivedText)
            : base(statusCode, headers)
        {
            this.ReceivedText = receivedText;
        }
    }
}
