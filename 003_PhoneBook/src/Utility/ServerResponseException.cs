/*
 * Exception that carries the ServerResponse behind a failure; each constructor mirrors a usual
 * Exception shape and takes the response as its last argument.
 */
using System;
using System.Runtime.Serialization;

namespace Utility
{
    public class ServerResponseException : Exception
    {
        /// <summary>
        /// Set only by the constructors and holds whatever the caller passed, null included.
        /// </summary>
        public ServerResponse Response { get; private set; }

        public ServerResponseException(ServerResponse response)
        {
            this.Response = response;
        }

        public ServerResponseException(string message, ServerResponse response)
            : base(message)
        {
            this.Response = response;
        }

        public ServerResponseException(SerializationInfo info, StreamingContext context, ServerResponse response)
            : base(info, context)
        {
            this.Response = response;
        }

        public ServerResponseException(string message, Exception innerException, ServerResponse response)
            : base(message, innerException)
        {
            this.Response = response;
        }
    }
}
