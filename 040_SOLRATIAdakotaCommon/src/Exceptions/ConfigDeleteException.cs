/*
 * A separate exception type lets callers catch this case alone; each constructor only forwards to
 * Exception.
 */
using System;

namespace SOLRATIA.dakota.Common.Exceptions;

public class ConfigDeleteException : Exception
{
    public ConfigDeleteException() : base() { }
    public ConfigDeleteException(string message)
        : base(message) { }

    public ConfigDeleteException(string message, Exception innerException)
        : base(message, innerException) { }
}
