/*
 * Declares a second exception type that derives from Exception rather than from
 * HttpTransferException, so a catch block for HttpTransferException does not catch it.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRATIA.ExtraGenerator.Http
{
    public class HttpTransferRequestException : Exception
    {
        public HttpTransferRequestException()
        {
        }

        public HttpTransferRequestException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException so its details survive being wrapped.
        /// </summary>
        public HttpTransferRequestException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected HttpTransferRequestException(SerializationInfo info, StreamingContext context)
               : base(info, context)
        {
        }

    }
}
