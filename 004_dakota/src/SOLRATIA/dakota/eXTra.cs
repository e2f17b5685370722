namespace Solratia.dakota
{
    /// <summary>
    /// Kapselung von Funktionen des eXTra-Servers
    /// </summary>
    public class eXTra {
        #region Klasse Statusabfrage
        /// <summary>
        /// Struktur für die Infos der ausgelesenen Statusabfrage
        /// </summary>
        public class Statusabfrage
        {
            /// <summary>
            /// Id des eXTra-Servers
            /// </summary>
            public DakotaConstant.Extra.ExtraServerType ExtraServer { get; set; }
            /// <summary>
            /// URI des eXTra-Server.
            /// </summary>
            public string Url { get; set; }
            /// <summary>
            /// Datenannahmestelle für die Statusabfrage
            /// </summary>
            public string DatenannahmeStelle { get; set; }
            /// <summary>
            /// Verfahren der Statusabfrage
            /// </summary>
            public string Verfahren { get; set; }
            /// <summary>
            /// Max. Anzahl Packages auf dem Server
            /// </summary>
            public int MaximumPackages { get; set; }
            /// <summary>
            /// Max. Größe des Speicherplatzes für Dateien auf dem Server
            /// </summary>
            public string MaximumSize { get; set; }
            /// <summary>
            /// Markierung, dass bei der Quittung abgefragt werden soll.
            /// </summary>
            public bool IsInQuery { get; set; }
        }
        #endregion // Klasse Statusabfrage
    }
}
