namespace Solratia.Common.Einstellungen.Filter
{
    /// <summary>
    /// Filter für die Settings eines KomServers.
    /// </summary>
    public class KomServerSettingsFilter : SettingsFilter
    {
        /// <summary>
        /// Leerer Konstruktor.
        /// </summary>
        public KomServerSettingsFilter()
            : base()
        {
        }

        /// <summary>
        /// Sets the server id. The parameterless constructor leaves KomServerId null instead.
        /// </summary>
        public KomServerSettingsFilter(int komServerId)
        {
            this.KomServerId = komServerId;
        }

        /// <summary>
        /// Eineindeutige zu verwendende Server-Id.
        /// </summary>
        public int? KomServerId { get; set; }
    }
}
