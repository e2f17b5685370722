/*
 * Reads a line-oriented ANWENDER.DAT text file into the Zertifikat, Verzeichnis and Optionen
 * objects created in the constructor, and sets a dialog flag from the same file.
 * LeseAnwenderDatDatei splits the whole file on CRLF and gives each row its meaning from its
 * zero-based position: index 0 is the Antrag Id, index 16 the transmission type, and index 47 the
 * last row read. Rows that belong to one transmission type are applied only when index 16 has
 * already selected that type, which holds because rows are processed in ascending order. After the
 * loop, an address collected from index 19 fills an empty SMTP sender address and an empty contact
 * address.
 */
using System;
using System.IO;
using System.Linq;

using Solratia.dakota.UebertragungCore;

namespace Solratia.dakota
{
    /// <summary>
    /// Klasse um Standardeinträge aus der ANWENDER.DAT zu verwenden
    /// </summary>
    public class AnwenderDat 
    {

        /// <summary>
        /// Set only from row index 36, which warnings report as row 37. It stays false when that
        /// row is blank or missing, and the private setter keeps it read-only outside this class.
        /// </summary>
        public bool DialogModus { get; private set; }

        /// <summary>
        /// Created once in the constructor from the shared Konfiguration and never replaced.
        /// LeseAnwenderDatDatei fills its Antrag, transmission type and per-type settings in place,
        /// so a value from an earlier call stays where a later file has a blank row.
        /// </summary>
        public Zertifikat Zertifikat { get; }

        /// <summary>
        /// Receives the directories from row indices 11, 12, 13, 30 and 43. Like Zertifikat, it is
        /// filled in place and never replaced.
        /// </summary>
        public Verzeichnis Verzeichnis { get; }

        /// <summary>
        /// Receives only row index 25 (days before certificate expiry) and row index 44 (backup
        /// with archive). Every other option keeps the value a new EinstellungenOptionen starts
        /// with.
        /// </summary>
        public EinstellungenOptionen Optionen { get; }

        /// <summary>
        /// Supplies the optional logger for warnings and the LeseWertInt/LeseWertBool helpers.
        /// Those helpers parse numeric and boolean rows and report failure through their out error
        /// string.
        /// </summary>
        private readonly Konfiguration konfiguration;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="konfiguration">Konfiguration</param>
        public AnwenderDat(Konfiguration konfiguration)
        {
            // Zertifikat and Verzeichnis are built from the same Konfiguration instance that is
            // stored here, so all three objects use one configuration.
            this.konfiguration = konfiguration;
            this.Zertifikat = new Zertifikat(konfiguration);
            this.Verzeichnis = new Verzeichnis(konfiguration);
            Optionen = new EinstellungenOptionen();
        }

        /// <summary>
        /// Returns false, with err describing the cause, when the file is missing, cannot be opened
        /// or read, index 16 holds an unsupported transmission type, or a numeric or boolean row
        /// fails to parse. On a false return, every row processed before the failure is already
        /// applied, and the address fallbacks at the end are skipped.
        /// </summary>
        public bool LeseAnwenderDatDatei(string datei, out string err)
        {
            err = string.Empty;
            // Filled only from row index 19, and only when the transmission type is not SMTP. It
            // serves solely as the fallback source for the SMTP sender address and the contact
            // address after the loop.
            var senderEmailAdresse = new EmailAdresse();

            // Checked first so the caller gets a specific message. A file that is removed or
            // locked after this check is still handled by the catch block below.
            if (!File.Exists(datei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", datei);
                return false;
            }

            try
            {
                // FileShare.None makes the open throw if another handle already has the file open,
                // and that exception reaches the catch below. The content is decoded with
                // DakotaConstant.StandardEncoding.
                using (StreamReader sr = new StreamReader(new FileStream(datei, FileMode.Open, FileAccess.Read, FileShare.None), DakotaConstant.StandardEncoding))
                {
                    string inhalt = sr.ReadToEnd();

                    // Only CRLF separates rows. A file with bare LF endings becomes one element,
                    // so its whole content lands in index 0 (Antrag.Id) and nothing else is set.
                    // StringSplitOptions.None keeps empty rows, so positions stay aligned: a blank
                    // third row still counts as index 2.
                    string[] zeilen = inhalt.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                    for (int zeile = 0; zeile < zeilen.Length; zeile++)
                    {
                        // Blank or whitespace-only rows are skipped, leaving the target property
                        // unchanged. Non-blank rows are not trimmed, so surrounding spaces are
                        // stored as they are.
                        if (!string.IsNullOrWhiteSpace(zeilen[zeile]))
                        {
                            // The if/else chain maps each zero-based index to one target. Indices
                            // above 47 match no branch and are ignored without a warning.
                            if (zeile == 0)
                            {
                                this.Zertifikat.Antrag.Id = zeilen[zeile];
                            }
                            else if (zeile == 1)
                            {
                                this.Zertifikat.Antrag.Institution = zeilen[zeile];
                            }
                            else if (zeile == 2)
                            {
                                this.Zertifikat.Antrag.Strasse = zeilen[zeile];
                            }
                            else if (zeile == 3)
                            {
                                this.Zertifikat.Antrag.HausNummer = zeilen[zeile];
                            }
                            else if (zeile == 4)
                            {
                                this.Zertifikat.Antrag.Postleitzahl = zeilen[zeile];
                            }
                            else if (zeile == 5)
                            {
                                this.Zertifikat.Antrag.Ort = zeilen[zeile];
                            }
                            else if (zeile == 6)
                            {
                                this.Zertifikat.Antrag.Telefon.Nummer = zeilen[zeile];
                            }
                            else if (zeile == 7)
                            {
                                //skip
                            }
                            else if (zeile == 8)
                            {
                                this.Zertifikat.Antrag.AnsprechPartner = zeilen[zeile];
                            }
                            else if (zeile == 9)
                            {
                                // The password text is assigned to Kennwort.Unverschluesselt
                                // exactly as read from the row.
                                this.Zertifikat.Antrag.Kennwort.Unverschluesselt = zeilen[zeile];
                            }
                            else if (zeile == 10)
                            {
                                // Rows the parser does not use only produce a warning with the
                                // one-based row number, so index 10 is reported as row 11. These
                                // rows never make the read fail.
                                this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (BN/IK des TrustCenters) wird ignoriert!", zeile + 1));
                            }
                            else if (zeile == 11)
                            {
                                this.Verzeichnis.Daten = zeilen[zeile];
                            }
                            else if (zeile == 12)
                            {
                                this.Verzeichnis.Protokoll = zeilen[zeile];
                            }
                            else if (zeile == 13)
                            {
                                this.Verzeichnis.Versand = zeilen[zeile];
                            }
                            else if (zeile == 14)
                            {
                                this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (E-Mail-Adresse des TrustCenters) wird ignoriert!", zeile + 1));
                            }
                            else if (zeile == 15)
                            {
                                this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (Name des TrustCenters) wird ignoriert!", zeile + 1));
                            }
                            else if (zeile == 16)
                            {
                                // The transmission type must be known before indices 18–28 and
                                // 41–47, which test it, and the ascending loop guarantees that
                                // order. Only the four listed TransmissionType values pass; any
                                // other number returns false at once with a message that names the
                                // value and the one-based row.
                                int wert = konfiguration.LeseWertInt(zeilen[zeile], out err);
                                switch (wert)
                                {
                                    case (int)TransmissionType.Ostc:
                                    case (int)TransmissionType.Smtp:
                                    case (int)TransmissionType.Mapi:
                                    case (int)TransmissionType.VerzeichnisAusgabe:
                                        break;
                                    default:
                                        err = string.Format(DakotaConstant.FormatProvider, "Der Wert \"{0}\" für die Übertragungsart in Zeile {1} ist ungültig!", wert, zeile + 1);
                                        return false;
                                }
                                // If index 16 is blank, this assignment is skipped. The dependent
                                // rows are then judged against whatever UebertragungsArt the
                                // Zertifikat already had.
                                this.Zertifikat.UebertragungsArt = (TransmissionType)wert;
                            }
                            else if (zeile == 17)
                            {
                                this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP AuthentifizierungNotwendig) wird ignoriert!", zeile + 1));
                            }
                            else if (zeile == 18)
                            {
                                // Each SMTP row creates SmtpEinstellungen on first use, so this
                                // method creates the object only when SMTP is selected and at
                                // least one SMTP row is non-blank. Under any other type, the row
                                // is dropped with a warning naming that type.
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
                                {
                                    if (this.Zertifikat.SmtpEinstellungen == null)
                                    {
                                        this.Zertifikat.SmtpEinstellungen = new Smtp();
                                    }
                                    this.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = zeilen[zeile];
                                }
                                else
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP E-Mail-Adresse) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeile + 1, this.Zertifikat.UebertragungsArt));
                                }
                            }
                            else if (zeile == 19)
                            {
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
                                {
                                    if (this.Zertifikat.SmtpEinstellungen == null)
                                    {
                                        this.Zertifikat.SmtpEinstellungen = new Smtp();
                                    }
                                    this.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = zeilen[zeile];
                                }
                                else
                                {
                                    // Outside SMTP, this row holds a sender address instead of a
                                    // user name. It is parked in the local senderEmailAdresse
                                    // rather than written directly.
                                    senderEmailAdresse.Adresse = zeilen[zeile];
                                }
                            }
                            else if (zeile == 20)
                            {
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
                                {
                                    if (this.Zertifikat.SmtpEinstellungen == null)
                                    {
                                        this.Zertifikat.SmtpEinstellungen = new Smtp();
                                    }
                                    this.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = zeilen[zeile];
                                }
                                else
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP Kennwort) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeile + 1, this.Zertifikat.UebertragungsArt));
                                }
                            }
                            else if (zeile == 21)
                            {
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
                                {
                                    if (this.Zertifikat.SmtpEinstellungen == null)
                                    {
                                        this.Zertifikat.SmtpEinstellungen = new Smtp();
                                    }
                                    this.Zertifikat.SmtpEinstellungen.Einstellungen.Server = zeilen[zeile];
                                }
                                else
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP Server) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeile + 1, this.Zertifikat.UebertragungsArt));
                                }
                            }
                            else if (zeile == 22)
                            {
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
                                {
                                    // An unparsable timeout logs a warning and aborts the whole
                                    // read, returning false with LeseWertInt's message in err. The
                                    // port, retry count, expiry days and boolean rows follow the
                                    // same pattern.
                                    int wert = konfiguration.LeseWertInt(zeilen[zeile], out err);
                                    if (!string.IsNullOrWhiteSpace(err))
                                    {
                                        this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP Timeout) wird ignoriert, da der Wert ungültig ist!", zeile + 1));
                                        return false;
                                    }
                                    if (this.Zertifikat.SmtpEinstellungen == null)
                                    {
                                        this.Zertifikat.SmtpEinstellungen = new Smtp();
                                    }
                                    this.Zertifikat.SmtpEinstellungen.Einstellungen.Timeout = wert;
                                }
                                else
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP Timeout) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeile + 1, this.Zertifikat.UebertragungsArt));
                                }
                            }
                            else if (zeile == 23)
                            {
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
                                {
                                    int wert = konfiguration.LeseWertInt(zeilen[zeile], out err);
                                    if (!string.IsNullOrWhiteSpace(err))
                                    {
                                        this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP Port) wird ignoriert, da der Wert ungültig ist!", zeile + 1));
                                        return false;
                                    }
                                    if (this.Zertifikat.SmtpEinstellungen == null)
                                    {
                                        this.Zertifikat.SmtpEinstellungen = new Smtp();
                                    }
                                    this.Zertifikat.SmtpEinstellungen.Einstellungen.Port = wert;
                                }
                                else
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP Port) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeile + 1, this.Zertifikat.UebertragungsArt));
                                }
                            }
                            else if (zeile == 24)
                            {
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
                                {
                                    int wert = konfiguration.LeseWertInt(zeilen[zeile], out err);
                                    if (!string.IsNullOrWhiteSpace(err))
                                    {
                                        this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP Verbindungs-/Sendeversuche) wird ignoriert, da der Wert ungültig ist!", zeile + 1));
                                        return false;
                                    }
                                    if (this.Zertifikat.SmtpEinstellungen == null)
                                    {
                                        this.Zertifikat.SmtpEinstellungen = new Smtp();
                                    }
                                    this.Zertifikat.SmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche = wert;
                                }
                                else
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP Verbindungs-/Sendeversuche) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeile + 1, this.Zertifikat.UebertragungsArt));
                                }
                            }
                            else if (zeile == 25)
                            {
                                // Unlike the SMTP numbers, the expiry-warning day count is read
                                // for every transmission type.
                                int wert = konfiguration.LeseWertInt(zeilen[zeile], out err);
                                if (!string.IsNullOrWhiteSpace(err))
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (Anzahl der Tage vor Ablauf des Zertifikats hinweisen) wird ignoriert, da der Wert ungültig ist!", zeile + 1));
                                    return false;
                                }
                                this.Optionen.TageVorAblaufDesZertifikatsHinweisen = wert;
                            }
                            else if (zeile == 26)
                            {
                                this.Zertifikat.TestEmailAdresse.Adresse = zeilen[zeile];
                            }
                            else if (zeile == 27)
                            {
                                // The mail client row is applied only for MAPI, and
                                // MapiEinstellungen is created on demand.
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.Mapi)
                                {
                                    if (this.Zertifikat.MapiEinstellungen == null)
                                    {
                                        this.Zertifikat.MapiEinstellungen = new Mapi();
                                    }
                                    this.Zertifikat.MapiEinstellungen.Einstellungen.EmailClient = zeilen[zeile];
                                }
                                else
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (E-Mail Standardprogramm) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeile + 1, this.Zertifikat.UebertragungsArt));
                                }
                            }
                            else if (zeile == 28)
                            {
                                // The output directory row is applied only for VerzeichnisAusgabe,
                                // and its settings object is created on demand.
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.VerzeichnisAusgabe)
                                {
                                    if (this.Zertifikat.VerzeichnisAusgabeEinstellungen == null)
                                    {
                                        this.Zertifikat.VerzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe();
                                    }
                                    this.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = zeilen[zeile];
                                }
                                else
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (AusgabeVerzeichnis) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeile + 1, this.Zertifikat.UebertragungsArt));
                                }
                            }
                            else if (zeile == 29)
                            {
                                this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (Drucker) wird ignoriert!", zeile + 1));
                            }
                            else if (zeile == 30)
                            {
                                this.Verzeichnis.Backup = zeilen[zeile];
                            }
                            else if (zeile == 31)
                            {
                                this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (Verschlüsselungsverfahren) wird ignoriert!", zeile + 1));
                            }
                            else if (zeile == 32)
                            {
                                this.Zertifikat.Antrag.AuftragsNummer = zeilen[zeile];
                            }
                            else if (zeile == 33)
                            {
                                this.Zertifikat.Bezeichnung = zeilen[zeile];
                            }
                            else if (zeile == 34)
                            {
                                // The security question and answer (indices 34 and 35) are
                                // assigned to their Unverschluesselt properties exactly as read.
                                this.Zertifikat.Sicherheitsfrage.Unverschluesselt = zeilen[zeile];
                            }
                            else if (zeile == 35)
                            {
                                this.Zertifikat.Sicherheitsantwort.Unverschluesselt = zeilen[zeile];
                            }
                            else if (zeile == 36)
                            {
                                // Parsed by LeseWertBool. A value it rejects ends the read with
                                // false.
                                bool wert = konfiguration.LeseWertBool(zeilen[zeile], out err);
                                if (!string.IsNullOrWhiteSpace(err))
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (Formulare anzeigen) wird ignoriert, da der Wert ungültig ist!", zeile + 1));
                                    return false;
                                }
                                this.DialogModus = wert;
                            }
                            else if (zeile == 37)
                            {
                                //skip
                            }
                            else if (zeile == 38)
                            {
                                this.Zertifikat.Antrag.VornameAnsprechPartner = zeilen[zeile];
                            }
                            else if (zeile == 39)
                            {
                                this.Zertifikat.Antrag.NachnameAnsprechPartner = zeilen[zeile];
                            }
                            else if (zeile == 40)
                            {
                                this.Zertifikat.Antrag.EmailAdresse.Adresse = zeilen[zeile];
                            }
                            else if (zeile == 41)
                            {
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
                                {
                                    bool wert = konfiguration.LeseWertBool(zeilen[zeile], out err);
                                    if (!string.IsNullOrWhiteSpace(err))
                                    {
                                        this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP SPA erforderlich) wird ignoriert, da der Wert ungültig ist!", zeile + 1));
                                        return false;
                                    }
                                    if (this.Zertifikat.SmtpEinstellungen == null)
                                    {
                                        this.Zertifikat.SmtpEinstellungen = new Smtp();
                                    }
                                    this.Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich = wert;
                                }
                                else
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP SPA erforderlich) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeile + 1, this.Zertifikat.UebertragungsArt));
                                }
                            }
                            else if (zeile == 42)
                            {
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
                                {
                                    bool found = false;
                                    var index = zeile;
                                    // Index 42 first accepts an EncryptedConnectionType name,
                                    // compared case-insensitively so "ssl" matches Ssl; the first
                                    // match found is used. The query runs immediately through
                                    // ToList.
                                    var encryptedConnectionTypes = Enum.GetValues(typeof(Smtp.EncryptedConnectionType))
                                        .Cast<Smtp.EncryptedConnectionType>()
                                        .Where(verbindungsTyp => string.Compare(zeilen[index], verbindungsTyp.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                                        .ToList();
                                    if (encryptedConnectionTypes.Count > 0)
                                    {
                                        if (this.Zertifikat.SmtpEinstellungen == null)
                                        {
                                            this.Zertifikat.SmtpEinstellungen = new Smtp();
                                        }
                                        this.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = encryptedConnectionTypes[0];
                                        found = true;
                                    }

                                    if (!found)
                                    {
                                        // When no name matches, the row is read as a boolean: true
                                        // maps to Ssl and false to None. A value that is neither
                                        // ends the read with false.
                                        bool wert = konfiguration.LeseWertBool(zeilen[zeile], out err);
                                        if (!string.IsNullOrWhiteSpace(err))
                                        {
                                            this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP SSL erforderlich) wird ignoriert, da der Wert ungültig ist!", zeile + 1));
                                            return false;
                                        }
                                        if (this.Zertifikat.SmtpEinstellungen == null)
                                        {
                                            this.Zertifikat.SmtpEinstellungen = new Smtp();
                                        }
                                        this.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = wert ? Smtp.EncryptedConnectionType.Ssl : Smtp.EncryptedConnectionType.None;
                                    }
                                }
                                else
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP SSL) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeile + 1, this.Zertifikat.UebertragungsArt));
                                }
                            }
                            else if (zeile == 43)
                            {
                                this.Verzeichnis.Extra = zeilen[zeile];
                            }
                            else if (zeile == 44)
                            {
                                bool wert = konfiguration.LeseWertBool(zeilen[zeile], out err);
                                if (!string.IsNullOrWhiteSpace(err))
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (Sicherung mit Archiv) wird ignoriert, da der Wert ungültig ist!", zeile + 1));
                                    return false;
                                }
                                this.Optionen.BackupMitArchiv = wert;
                            }
                            else if (zeile == 45)
                            {
                                this.Zertifikat.Antrag.Land = zeilen[zeile];
                            }
                            else if (zeile == 46)
                            {
                                // The contact address is taken from this row only for OSTC. Under
                                // other types it can still be filled by the fallback after the
                                // loop.
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.Ostc)
                                {
                                    this.Zertifikat.KontaktEmailAdresse.Adresse = zeilen[zeile];
                                }
                                else
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (Kontakt-E-Mail-Adresse) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeile + 1, this.Zertifikat.UebertragungsArt));
                                }
                            }
                            else if (zeile == 47)
                            {
                                if (this.Zertifikat.UebertragungsArt == TransmissionType.Smtp)
                                {
                                    if (this.Zertifikat.SmtpEinstellungen == null)
                                    {
                                        this.Zertifikat.SmtpEinstellungen = new Smtp();
                                    }
                                    this.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain = zeilen[zeile];
                                }
                                else
                                {
                                    this.konfiguration.logger?.Warn(string.Format(DakotaConstant.FormatProvider, "Der Wert aus Zeile {0} (SMTP FQDN) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeile + 1, this.Zertifikat.UebertragungsArt));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while opening, reading or splitting the file, including the
                // FileShare.None conflict, becomes err with the exception message and a false
                // return. Properties already set stay set.
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", datei, ex.Message);
                return false;
            }

            // Absenderadresse setzen, falls nicht gesetzt
            if (this.Zertifikat.SmtpEinstellungen != null && string.IsNullOrWhiteSpace(this.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse))
            {
                // Runs only when SmtpEinstellungen exists and its sender is empty or whitespace.
                // The fallback text comes from index 19 only for non-SMTP types, because under
                // SMTP that row is stored as the user name.
                this.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = senderEmailAdresse.Adresse;
            }

            // KontaktEmail setzen, falls nicht gesetzt
            if (string.IsNullOrWhiteSpace(this.Zertifikat.KontaktEmailAdresse.Adresse))
            {
                // Applies to every transmission type. For example, a MAPI file with an address in
                // index 19 ends with that same text as its contact address, because index 46 is
                // ignored outside OSTC.
                this.Zertifikat.KontaktEmailAdresse.Adresse = senderEmailAdresse.Adresse;
            }
            // True means every non-blank row up to index 47 was accepted; rows that only produced
            // a warning count as accepted.
            return true;
        }
    }
}
