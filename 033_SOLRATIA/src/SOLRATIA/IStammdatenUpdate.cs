using SOLRATIA.dakota.Konfiguration;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SOLRATIA
{
    namespace dakota
    {
        namespace FunktionenCore
        {
            /// <summary>
            /// Schnittstelle für die Stammdatenverarbeitung.
            /// </summary>
            public interface IStammdatenUpdate
            {
                #region Eigenschaften

                /// <summary>
                /// Definiert ob Stammdaten-Update-Validierung durch die Verarbeitung der Zertifizierungsantwort erfolgt
                /// </summary>
                bool ZertifizierungsAntwortWirdEingelesen { set; }

                #endregion


                #region Events

                /// <summary>
                /// Tritt auf, wenn der Fortschritt für die Bearbeitung der Stammdatendatei geändert wird
                /// </summary>
                event ProgressChangedEventHandler? ProgressChangedVerarbeiteStammdatenDatei;

                #endregion


                #region Öffentliche Methoden

                /// <summary>
                /// Fügt die Zertifikatsdatei zum Verzeichnis hinzu
                /// </summary>
                /// <param name="zertifikatsDateien">Liste der Zertifikatsdateien</param>
                /// <param name="aktivesZertifikat">Das aktive Zertifikat</param>
                /// <param name="annahmeStellenStammdatenDatei">Konfigurierter Pfad für die Annahmestellen-Stammdatendatei</param>
                /// <param name="temporaeresVerzeichnis">Temporäres Verzeichnis</param>
                /// <param name="err">Fehlermeldung</param>
                /// <returns>Gibt <see langword="true"/> zurück wenn das hinzufügen der Zertifikatsdatei zum Verzeichnis erfolgreich war</returns>
                bool AddZertifikatsDatei(List<string> zertifikatsDateien, Zertifikat? aktivesZertifikat, string annahmeStellenStammdatenDatei, string temporaeresVerzeichnis, out string err);

                /// <summary>
                /// Automatisches Stammdatenupdate
                /// </summary>
                /// <param name="err">Fehlermeldung</param>
                /// <returns>Rückgabecode des Stammdatenupdates</returns>
                int AutomatischesStammdatenUpdate(out string err);

                /// <summary>
                /// Prüft ob ein Stammdatenupdate verfügbar ist
                /// </summary>
                /// <returns>Gibt true zurück wenn ein Stammdatenupdate verfügbar ist, sonst false</returns>
                bool IsStammdatenUpdateAvailable();

                /// <summary>
                /// Lädt die Zertifikatsdatei herunter
                /// </summary>
                /// <param name="zertifikatsDateien">Liste der Zertifikatsdateien</param>
                void LadeZertifikatsDateiHerunter(ref List<string> zertifikatsDateien);

                /// <summary>
                /// Validiert und verarbeitet die Stammdatendatei
                /// </summary>
                /// <param name="owner">Owner-Formular (für Progress-Dialog)</param>
                /// <param name="stammdatenDatei">Stammdatendatei</param>
                /// <param name="validateCertificateIssuer">Gibt an, ob der Aussteller des Signaturzertifikats geprüft werden soll</param>
                /// <param name="err">Fehlermeldung</param>
                /// <returns>Gibt <see langword="true"/> zurück wenn die Stammdatendatei erfolgreich verarbeitet wurde</returns>
                bool VerarbeiteStammdatenDatei(Form? owner, string stammdatenDatei, bool validateCertificateIssuer, out string err);

                /// <summary>
                /// Validiert und verarbeitet die Zertifikatsdatei
                /// </summary>
                /// <param name="zertifikatsDateien">Liste der Zertifikatsdateien</param>
                /// <param name="aktivesZertifikat">Das aktive Zertifikat</param>
                /// <param name="annahmeStellenStammdatenDatei">Konfigurierter Pfad für die Annahmestellen-Stammdatendatei</param>
                /// <param name="temporaeresVerzeichnis">Temporäres Verzeichnis</param>
                /// <param name="validateCertificateIssuer">Gibt an, ob der Aussteller des Signaturzertifikats geprüft werden soll</param>
                /// <param name="err">Fehlermeldung</param>
                /// <returns>Gibt <see langword="true"/> zurück wenn die Zertifikatsdatei erfolgreich verarbeitet wurde</returns>
                bool VerarbeiteZertifikatsDatei(List<string> zertifikatsDateien, Zertifikat? aktivesZertifikat, string? annahmeStellenStammdatenDatei, string temporaeresVerzeichnis, bool validateCertificateIssuer, out string err);

                #endregion
            }
        }
    }
}
