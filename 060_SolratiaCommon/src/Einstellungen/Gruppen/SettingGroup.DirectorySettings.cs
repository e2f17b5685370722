using System.Collections.ObjectModel;

using Solratia.Common.Einstellungen.Editierbar;

namespace Solratia.Common.Einstellungen.Gruppen
{

    /// <summary>
    /// Abbildung der einzelnen editierbaren Dateipfade
    /// </summary>
    public class DirectorySettings : SettingGroup
    {
        /// <summary>
        /// Bekommt Auflistung der Verzeichnisse
        /// </summary>
        public virtual Collection<Editierbar.Directory> Directories { get; }
    }
}
