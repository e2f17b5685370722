using System.Windows.Forms;

namespace SOLRATIA
{
    namespace dakota
    {
        namespace FunktionenCore
        {
            /// <summary>
            /// Schnittstelle für das Versenden von Dateien über verschiedene Versandarten (z. B. SMTP oder Verzeichnisausgabe).
            /// </summary>
            public interface IDateiVersand
            {
                #region Eigenschaften

                /// <summary>
                /// Gibt das übergeordnete Owner-Fenster für das Fortschrittsformular an.
                /// </summary>
                IWin32Window? FortschrittsFormularOwner { get; set; }

                /// <summary>
                /// Gibt an, ob das Fortschrittsformular angezeigt werden soll.
                /// </summary>
                bool ZeigeFortschrittsFormularAn { get; set; }

                #endregion

                #region Öffentliche Methoden

                /// <summary>
                /// Ermittelt den Ausgabepfad für eine Datei im Verzeichnisausgabemodus.
                /// </summary>
                /// <param name="datei">Die zu versendende Datei.</param>
                /// <param name="verzeichnisMitZeitStempel">Das Ausgabeverzeichnis mit Zeitstempel.</param>
                /// <returns>Der vollständige Ausgabepfad.</returns>
                string ErmittleVerzeichnisausgabePfad(GefundeneDatei datei, string verzeichnisMitZeitStempel);

                /// <summary>
                /// Versendet eine Datei per SMTP.
                /// </summary>
                /// <param name="datei">Die zu versendende Datei.</param>
                /// <param name="nachrichtenText">Der Nachrichtentext für die E-Mail.</param>
                /// <param name="err">Ein Fehlertext, falls der Versand fehlschlägt.</param>
                /// <returns>True, falls der Versand erfolgreich war; andernfalls False.</returns>
                bool TryUebertrageDateiViaSmtp(GefundeneDatei datei, string nachrichtenText, out string err);

                /// <summary>
                /// Versendet eine Datei per Verzeichnisausgabe.
                /// </summary>
                /// <param name="datei">Die zu versendende Datei.</param>
                /// <param name="nachrichtenText">Der Nachrichtentext.</param>
                /// <param name="verzeichnisMitZeitStempel">Das Ausgabeverzeichnis mit Zeitstempel.</param>
                /// <param name="err">Ein Fehlertext, falls der Versand fehlschlägt.</param>
                /// <returns>True, falls der Versand erfolgreich war; andernfalls False.</returns>
                bool TryUebertrageDateiViaVerzeichnisausgabe(GefundeneDatei datei, string nachrichtenText, string verzeichnisMitZeitStempel, out string err);

                #endregion
            }
        }
    }
}
