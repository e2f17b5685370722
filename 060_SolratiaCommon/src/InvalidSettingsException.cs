using System;
using System.Runtime.Serialization;
using Solratia.Common.Fehlercodes;

namespace Solratia.Common
{
    /// <summary>
    /// Exception die bei falsch konfigurierten Einstellungen geworfen wird.
    /// </summary>
    public class InvalidSettingsException : SolratiaException
    {
        /// <inheritdoc />
        public InvalidSettingsException()
        {
        }

        /// <inheritdoc />
        public InvalidSettingsException(Message msg) : base(msg)
        {
        }

        /// <inheritdoc />
        public InvalidSettingsException(string message) : base(message)
        {
        }

        /// <inheritdoc />
        public InvalidSettingsException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <inheritdoc />
        protected InvalidSettingsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
