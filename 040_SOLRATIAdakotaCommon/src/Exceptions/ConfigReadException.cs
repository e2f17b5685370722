/*
 * Adds no state or behaviour over Exception; its type alone distinguishes it, and constructors
 * forward arguments unchanged.
 */
using System;

namespace SOLRATIA.dakota.Common.Exceptions
{
    public class ConfigReadException : Exception
    {
        public ConfigReadException() : base() { }
        public ConfigReadException(string message) : base(message)
        {}
        public ConfigReadException(string message, Exception inner) : base(message, inner) { }
    }
}
