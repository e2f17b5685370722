/*
 * Holds no extra data: each constructor hands its message and inner exception to Exception's
 * matching constructor.
 */
using System;

namespace SOLRATIA.dakota.Common.Exceptions
{
    public class ConfigWriteException : Exception
    {
        public ConfigWriteException() : base() { }
        public ConfigWriteException(string message) : base(message)
        {}
        public ConfigWriteException(string message, Exception inner) : base(message, inner) { }
    }
}
