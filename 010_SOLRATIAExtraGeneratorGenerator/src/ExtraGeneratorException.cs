/*
 * Internal exception type for the generator; each constructor passes its message, inner exception
 * or serialization data unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRATIA.ExtraGenerator.Generator
{
    internal class ExtraGeneratorException : Exception
    {
        public ExtraGeneratorException()
        {
        }

        public ExtraGeneratorException(string message) : base(message)
        {
        }

        public ExtraGeneratorException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Runs when an instance is rebuilt from serialized data; subclasses can chain to it.
        /// </summary>
        protected ExtraGeneratorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
