namespace Solratia.dakota
{
    using C1.Win.C1SuperTooltip;
    using C1.Win.C1Win7Pack;
    using Solratia.dakota;
    using Solratia.dakota.Common;
    using Solratia.dakota.Konstanten;
    using Solratia.dakota.Views;
    using System;
    using System.Windows.Forms;
    using static Solratia.dakota.Protokoll;

    public partial class DakotaGui
    {
        /// <summary>
        /// Verschlüsselungs-Index-Spalte
        /// </summary>
        public enum ColumnDecryptedLe
        {
            /// <summary>Die Id Spalte</summary>
            Id,

            /// <summary>Die Absender Spalte</summary>
            Absender,

            /// <summary>Die Kasse Spalte</summary>
            Kasse,

            /// <summary>Der Name Spalte</summary>
            Name,

            /// <summary>Das Prüfen Spalte</summary>
            Pruefen,

            /// <summary>Das Entschlüsseln Spalte</summary>
            Entschluesseln,

            /// <summary>Die Datei Spalte</summary>
            Datei,
        }

        /// <summary>
        /// Verschlüsselungs-Index-Spalte
        /// </summary>
        public enum ColumnDecryptedAg
        {
            /// <summary>Die Id Spalte</summary>
            Id,

            /// <summary>Die Absender Spalte</summary>
            Absender,

            /// <summary>Die Kasse Spalte</summary>
            Kasse,

            /// <summary>Der Name Spalte</summary>
            Name,

            /// <summary>Das Prüfen Spalte</summary>
            Pruefen,

            /// <summary>Das Entschlüsseln Spalte</summary>
            Entschluesseln,

            /// <summary>Die Datei Spalte</summary>
            Datei,
        }

        /// <summary>
        /// Verschlüsselungs-Index-Spalte
        /// </summary>
        public enum ColumnTransferLe
        {
            /// <summary>Die ID Spalte</summary>
            Id,

            /// <summary>Die Datei Spalte</summary>
            Datei,

            /// <summary>Die Absender Spalte</summary>
            Absender,

            /// <summary>Die Empfänger Spalte</summary>
            Empfaenger,

            /// <summary>Die Prüfen Spalte</summary>
            Pruefen,

            /// <summary>Die Verschlüsseln Spalte</summary>
            Verschluesseln,

            /// <summary>Die übertragen Spalte</summary>
            Uebertragen,

            /// <summary>Die netKVK - Versandart Spalte</summary>
            Versandart,
        }

        /// <summary>
        /// Verschlüsselungs-Index-Spalte
        /// </summary>
        public enum ColumnTransferAg
        {
            /// <summary>Die ID Spalte</summary>
            Id,

            /// <summary>Die Datei Spalte</summary>
            Datei,

            /// <summary>Die Kasse Spalte</summary>
            Kasse,

            /// <summary>Die Dateifolgenummer Spalte</summary>
            Dateifolgenummer,

            /// <summary>Die Prüfen Spalte</summary>
            Pruefen,

            /// <summary>Die Verschlüsseln Spalte</summary>
            Verschluesseln,

            /// <summary>Die übertragen Spalte</summary>
            Uebertragen,

            /// <summary>Die netKVK - Versandart Spalte</summary>
            Versandart,
        }

        /// <summary>
        /// Die Bereiche für die Stammdaten Formulare
        /// </summary>
        private enum EinstellungsBereich
        {
            /// <summary>Die Stammdaten Option - Allgemein</summary>
            Allgemein,

            /// <summary>Die Stammdaten Option - Verschlüsseln</summary>
            Verschluesseln,

            /// <summary>Die Stammdaten Option - Entschlüsseln</summary>
            Entschluesseln,

            /// <summary>Die Stammdaten Option - Stammdaten Update</summary>
            StammdatenUpdate,

            /// <summary>Die Stammdaten Option - Kommunikationsserver</summary>
            Kommunikationsserver,

            /// <summary>Die Stammdaten Option - Sicherung</summary>
            Sicherung,

            /// <summary>Die Stammdaten Option - Weitere Einstellungen</summary>
            WeitereEinstellungen,
        }

        /// <summary>
        /// Der Übertragungsart und Serveranbindung.
        /// </summary>
        public enum TransferKind
        {
            /// <summary>   Die Art des Versands. </summary>
            VersandArtAuswaehlen,

            /// <summary>  Die Art und Weise des Versands konfigurieren. </summary>
            VersandArtKonfigurieren,

            /// <summary>   Das Ersatzverfahren konfigurieren. </summary>
            ErsatzVerfahrenKonfigurieren,

            /// <summary>   Das Formular kann geschlossen werden. </summary>
            Fertig,
        }
    }
}
