/*
 * A custom exception type that adds no members; every constructor passes its arguments unchanged
 * to the matching base Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace PhoneBook.Core
{
    public class Exception495 : Exception
    {
        public Exception495()
        { }
        public Exception495(String message) : base(message)
        { }
        public Exception495(String message, Exception innerException) : base(message, innerException)
        { }
        /// <summary>
        /// Used when deserializing an instance from serialized data.
        /// </summary>
        protected Exception495(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
