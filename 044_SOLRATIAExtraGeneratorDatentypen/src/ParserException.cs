/*
 * Declares two exception classes named ParserException in different namespaces. One is internal,
 * derives from Exception and takes an optional message and inner exception. The other is public,
 * derives from ApplicationException and offers the standard four constructors, including the
 * serialization one. Both pass the inner exception through Functions.RealException before storing
 * it.
 */
using System;
using System.Runtime.Serialization;
using SOLRATIA.ExtraGenerator.Functions;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    internal class ParserException : Exception
    {
        public ParserException(string message = "", Exception ex = null)  : base(message, Functions.Functions.RealException(ex))
        {}
    }
}

namespace SOLRATIA.ExtraGenerator.Datentypen.Exceptions
{
    public class ParserException : ApplicationException
    {
        public ParserException()
        {
        }

        public ParserException(string message) : base(message)
        {
        }

        public ParserException(string message, Exception innerException) : base(message, Functions.Functions.RealException(innerException))
        {
        }

        protected ParserException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
