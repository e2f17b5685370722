using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Solratia.Common.Einstellungen.Filter;

namespace Solratia.Common.Einstellungen.Gruppen {
    /// <summary>
    /// Einstellungen für einen spezifischen KomServer
    /// </summary>
    [Description("KomServer")]
    public class KomServerSettings : SettingGroup {


        /// <summary>
        /// Filter für KomServer-Einstellungen
        /// </summary>
        private readonly KomServerSettingsFilter filter;


        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="filter">Filter für KomServer-Einstellungen</param>
        public KomServerSettings(KomServerSettingsFilter filter) {
            // The filter may be null, and First treats that the same as no requested server id.
            this.filter = filter;
        }


        /// <summary>
        /// Liste an KomServer-Einstellungen.
        /// </summary>
        public System.Collections.ObjectModel.Collection<KomServer> KomServers { get; set; }


        /// <summary>
        /// Erste KomServer-Einstellung aus der Liste an KomServer-Einstellungen.
        /// </summary>
        /// <exception cref="InvalidSettingsException"><see cref="KomServers"/> ist leer, jedoch wurde in <see cref="filter"/> ein Wert für <see cref="KomServerSettingsFilter.KomServerId"/> angegeben.</exception>
        public KomServer First {
            get {
                // KomServers must be assigned before First is read, otherwise this throws a
                // NullReferenceException.
                if (this.KomServers.Count == 0) {
                    // An empty list is an error only if a specific server id was requested.
                    // Without an id, the absence of a server is reported as null.
                    if (this.filter?.KomServerId != null) {
                        throw new InvalidSettingsException(new SystemMessage((int)eErrorCode.ConfigurationKomServerNotFound, this.filter.KomServerId.Value));
                    } else {
                        return null;
                    }
                } else {
                    // Only the first entry is returned, and any further entries are ignored here.
                    return this.KomServers[0];
                }
            }
        }
    }
}
