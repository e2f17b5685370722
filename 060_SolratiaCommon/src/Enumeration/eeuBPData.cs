using System;

namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Enum mit LOHNDATEN und SAPDATEN
    /// </summary>
    [Flags]
    public enum eeuBPData
    {
        /// <summary>
        ///Nullwert
        /// </summary>
        None = 0,
        /// <summary>
        /// Lohndaten
        /// </summary>
        LohnDaten = 1,
        /// <summary>
        /// Fibu-Daten
        /// </summary>
        FibuDaten = 2
    }
}//-- Ns
