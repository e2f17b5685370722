using SOLRATIA.dakota.Base64;
using SOLRATIA.dakota.eXTraCore;
using SOLRATIA.dakota.Ftp;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Konstanten.Enum;
using SOLRATIA.dakota.Konstanten.Felder;
using SOLRATIA.dakota.Mapi;
using SOLRATIA.dakota.Nutzdatendatei;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using SOLRATIA.dakota.Smtp;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Stellt Funktionen für dei Übertragung von Dateien zur Verfügung
    /// </summary>
    public interface IDateiVersand
    {
        #region SMTP

        /// <summary>
        /// Sends the file with the given message text by SMTP. A false return means err describes
        /// the failure.
        /// </summary>
        bool UebertrageDateiViaSmtp(GefundeneDatei datei, string nachrichtenText, out string err);

        #endregion SMTP

        #region MAPI

        bool UebertrageDateiViaMapi(GefundeneDatei datei, string nachrichtenText, out string err);

        #endregion MAPI

        #region VerzeichnisAusgabe

        /// <summary>
        /// Builds the target path for the folder output from the file and the time-stamped
        /// directory.
        /// </summary>
        string ErmittlePfadDerVerzeichnisausgabe(GefundeneDatei datei, string verzeichnisMitZeitStempel);

        /// <summary>
        ///   Gibt die Datei mit dem übergebenen Nachrichtentext über die Verzeichnisausgabe aus
        /// </summary>
        /// <param name="datei">die zu übertragende Datei</param>
        /// <param name="nachrichtenText">zu versendender string</param>
        /// <param name="verzeichnisMitZeitStempel">zu verwendendes Zielverzeichnis</param>
        /// <param name="exTraVersand">exTra-Versand-Instanz</param>
        /// <param name="err">Fehlerstring</param>
        bool UebertrageDateiViaVerzeichnisAusgabe(GefundeneDatei datei, string nachrichtenText, string verzeichnisMitZeitStempel, IeXTraVersand exTraVersand, out string err);

        #endregion VerzeichnisAusgabe

        #region FTP

        /// <summary>
        /// Transfers the file by FTP. On failure, err holds the message.
        /// </summary>
        bool UebertrageDateiViaFtp(GefundeneDatei datei, out string err);

        #endregion FTP
    }

    /// <summary>
    /// Alle uses 99 so that it stays apart from the single areas, which are numbered 0 to 10
    /// without gaps. New areas would follow from 11 on.
    /// </summary>
    public enum VerfahrensBereich
    {
        Alle = 99,

        DEUEV = 0,

        ELENA = 1,

        AAG = 2,

        ZAV = 3,

        DSBD = 4,

        EEL = 5,

        BEA = 6,

        BNA = 7,

        BNZ = 8,

        SAG = 9,

        ALG = 10
    }
}
