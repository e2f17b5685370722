namespace Solratia.dakota
{
    /// <summary>
    /// Klasse für die Eintags Infos
    /// </summary>
    public class EubpSettingEintrag
    {
        /// <summary>
        /// Bezeichnung der Verfahrenskennung
        /// </summary>
        public string Kennung { get; set; }

        /// <summary>
        /// Versionsnummer Verfahrenskennung Von (1 .. 199)
        /// </summary>
        public int KennungVon { get; set; }

        /// <summary>
        /// Versionsnummer Verfahrenskennung Bis (1 .. 199)
        /// </summary>
        public int KennungBis { get; set; }

        /// <summary>
        /// Bezeichnung der Version
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Versionsnummer der Version Von (10.000 .. 22.000)
        /// </summary>
        public int VersionVon { get; set; }

        /// <summary>
        /// Versionsnummer der Version Bis (10.000 .. 22.000)
        /// </summary>
        public int VersionBis { get; set; }

        /// <summary>
        /// Versionsnummer des Verursachers Von (10.000 .. 22.000)
        /// </summary>
        public int VerursacherVon { get; set; }

        /// <summary>
        /// Versionsnummer des Verursachers Bis (10.000 .. 22.000)
        /// </summary>
        public int VerursacherBis { get; set; }

        /// <summary>
        /// Versionsnummer der Sendung Von (10.000 .. 22.000)
        /// </summary>
        public int SendungsKomplettVon { get; set; }

        /// <summary>
        /// Versionsnummer der Sendung Bis (10.000 .. 22.000)
        /// </summary>
        public int SendungsKomplettBis { get; set; }

        /// <summary>
        /// Versionsnummer der Stornierung Von (10.000 .. 22.000)
        /// </summary>
        public int StornierungVon { get; set; }

        /// <summary>
        /// Versionsnummer der Stornierung Bis (10.000 .. 22.000)
        /// </summary>
        public int StornierungBis { get; set; }

        /// <summary>
        /// Versionsnummer der Schnittstelle Von
        /// </summary>
        public int SchnittstelleVon { get; set; }

        /// <summary>
        /// Versionsnummer der Schnittstelle Bis
        /// </summary>
        public int SchnittstelleBis { get; set; }

        /// <summary>
        /// Bezeichnung des Aktenzeichen
        /// </summary>
        public int? AktenzeichenVon { get; set; }

        /// <summary>
        /// Bezeichnung des Aktenzeichen
        /// </summary>
        public int? AktenzeichenBis { get; set; }
    }
}
