/*
 * Declares an exception type deriving directly from Exception, whose standard constructors each
 * only forward their arguments to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRATIA.ExtraGenerator.Http
{
    public class HttpTransferException : Exception
    {
        public HttpTransferException()
        {
        }

        public HttpTransferException(string message)
            : base(message)
        {
        }

        public HttpTransferException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Invoked by formatter-based deserialization to restore the exception's state from the
        /// serialized data.
        /// </summary>
        protected HttpTransferException(SerializationInfo info, StreamingContext context)
               : base(info, context)
        {
        }
    }
}
