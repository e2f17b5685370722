using System;

namespace Solratia.Common
{
    /// <summary>
    /// Event Parameter für Konfigurationsereignisse.
    /// </summary>
    public class ConfigEventArgs : EventArgs
    {
        /// <summary>
        /// Der Typ der Konfigurationsdaten, die anschließend neu geladen werden müssen.
        /// </summary>
        public Type ConfigType { get; set; }
    }
}
