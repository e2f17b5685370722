using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Solratia.Common.Einstellungen.NichtEditierbar;

namespace Solratia.Common.Einstellungen.Gruppen
{
    /// <summary>
    /// Einstellungen, die die Startdaten speichern. Default-Einstellungen, die im XML-Konfigurationsdokument nicht veränderbar sind.
    /// </summary>
    public class StartSettings : SettingGroup
    {
        #region Eigenschaften
        /// <summary>
        /// Bekommt/Setzt letzte Rückgabewert des Programms
        /// </summary>
        public ExitCode LastExitCode { get; set; }

        /// <summary>
        /// Bekommt Auflistung der nicht editierbaren Einstellungen
        /// </summary>
        public override Collection<FixedSetting> FixedSettings
        {
            get
            {
                // Built on the first read and then cached. Assigning LastExitCode later does not
                // change the collection. If LastExitCode is still null at that point, the
                // collection holds a null entry.
                return fixedSettings ?? (fixedSettings = new Collection<FixedSetting>(new FixedSetting[] { LastExitCode }));
            }
        }
        #endregion

        #region Felder
        /// <summary>
        /// Stays null until FixedSettings is first read.
        /// </summary>
        private Collection<FixedSetting> fixedSettings;
        #endregion
    }
}
