using System;

namespace Solratia.Common.Einstellungen.Editierbar
{
    /// <summary>
    /// Abstrakte Basisklasse für editierbare Einstellungen
    /// </summary>
    public abstract class EditableSetting
    {
        /// <summary>
        /// Abstrakte Eigenschaft zum Holen des Wertes als System.Object
        /// </summary>
        /// <returns>Object</returns>
        public abstract object GetValueAsObject { get; }

        /// <summary>
        /// Exposes the backup value untyped, so callers can compare or restore it without knowing
        /// T.
        /// </summary>
        public abstract object GetValueBackupAsObject { get; }
    }
}
