namespace Solratia.Common.Einstellungen.Filter
{
    /// <summary>
    /// Filter für die Settings eines bestimmten KomServers.
    /// </summary>
    public class CompleteKomServerSettingsFilter : KomServerSettingsFilter
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public CompleteKomServerSettingsFilter()
            : base()
        {
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public CompleteKomServerSettingsFilter(int komServerId)
            : base(komServerId)
        {
        }
    }
}
