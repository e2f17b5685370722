using System.Collections.ObjectModel;

using Solratia.Common.Einstellungen.NichtEditierbar;
using Solratia.Common.Einstellungen.Editierbar;

namespace Solratia.Common.Einstellungen.Gruppen
{
    /// <summary>
    /// Basisklasse für die Settings-Gruppen in deren Kontext Elemente gruppiert sind
    /// </summary>
    public abstract class SettingGroup
    {
        /// <summary>
        /// Bekommt/Setzt den Gültigkeitszustand der Gruppe
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Bekommt/Setzt den Gültigkeitszustand der nicht editierbaren Einstellungen
        /// </summary>
        public bool IsValidFixedSettings { get; set; }

        /// <summary>
        /// Virtuelle Eigenschaft, um nicht editierbare Einstellungen über Vererbung eintragen zu können
        /// </summary>
        public virtual Collection<FixedSetting> FixedSettings { get { return new Collection<FixedSetting>(); } }

        /// <summary>
        /// Virtuelle Eigenschaft, um editierbare Einstellungen über Vererbung eintragen zu können
        /// </summary>
        public virtual Collection<EditableSetting> EditableSettings { get { return new Collection<EditableSetting>(); } }
    }
}
