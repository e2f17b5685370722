using System.Collections.ObjectModel;

using Solratia.Common.Einstellungen.Editierbar;

namespace Solratia.Common.Einstellungen.Gruppen
{
    /// <summary>
    /// Einstellungen, die zum Logging benötigt werden
    /// </summary>
    public class TraceSettings : SettingGroup
    {
        /// <summary>
        /// Bekommt/Setzt Einstellungen, in die standardmäßig getrackt wird
        /// </summary>
        public TraceEnabled TraceEnabled { get; set; }

        /// <summary>
        /// Bekommt Auflistung der editierbaren Einstellungen
        /// </summary>
        public override Collection<EditableSetting> EditableSettings
        {
            get
            {
                // A new collection on every read, so it always reflects the current TraceEnabled.
                // Changes to the returned collection are not kept. A null TraceEnabled gives a
                // null entry.
                return new Collection<EditableSetting>() { TraceEnabled };
            }
        }
    }
}
