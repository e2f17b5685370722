/*
 * Declares a third exception type that also derives straight from Exception, unrelated to
 * TaskCanceledException or OperationCanceledException, so catch blocks for those types will not
 * catch it.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRATIA.ExtraGenerator.Http
{
    public class HttpTransferTaskCanceledException : Exception
    {
        /// <summary>
        /// With no message given, Exception supplies its own default Message text.
        /// </summary>
        public HttpTransferTaskCanceledException()
        {
        }

        public HttpTransferTaskCanceledException(string message)
            : base(message)
        {
        }

        public HttpTransferTaskCanceledException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected HttpTransferTaskCanceledException(SerializationInfo info, StreamingContext context)
               : base(info, context)
        {
        }

    }
}
