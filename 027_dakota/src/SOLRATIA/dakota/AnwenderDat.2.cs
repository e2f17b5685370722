/*
 * Reads a line-oriented user data file into the certificate, directory and option objects created
 * in the constructor, plus a dialog-mode flag. The file is read whole and split on CRLF, and each
 * line's position alone decides which property it fills; empty lines leave their target untouched
 * but still advance the position. The transfer type read at position 16 gates the later SMTP,
 * MAPI, directory-output and euBP contact entries, so those lines must come after it. A
 * TrustCenter address kept aside while parsing fills the SMTP sender and contact addresses
 * afterwards when they stayed empty.
 */
using SOLRATIA.dakota;
using System;
using System.IO;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace SOLRATIA.dakota
{
    /// <summary>
    ///     Klasse zum Laden der Infomationen aus der AnwenderDatei.
    /// </summary>
    public class AnwenderDat
    {
        /// <summary>
        /// Shared configuration. It supplies the optional logger and the LeseWertInt/LeseWertBool
        /// parsers used while reading, and it is also handed to the Zertifikat and Verzeichnis
        /// objects built in the constructor.
        /// </summary>
        private readonly Konfiguration _konfiguration;

        #region Konstruktoren

        /// <summary>
        ///     Konstruktor
        /// </summary>
        /// <param name="konfiguration"></param>
        public AnwenderDat(Konfiguration konfiguration)
        {
            _konfiguration = konfiguration;
            // The target objects are created once and exposed read-only, so LeseAnwenderDatDatei
            // fills their properties in place rather than replacing them; a second read writes
            // over the same objects.
            Zertifikat = new Zertifikat(konfiguration);
            Verzeichnis = new Verzeichnis(konfiguration);
            Optionen = new EinstellungenOptionen();
        }
        #endregion Konstruktoren

        /// <summary>
        /// Set only from position 36 of the file; it keeps its previous value if that line is
        /// missing or empty.
        /// </summary>
        public bool DialogModus { get; private set; }

        public Zertifikat Zertifikat { get;  }

        public Verzeichnis Verzeichnis { get; }

        public EinstellungenOptionen Optionen { get;  }

        /// <summary>
        /// Returns true once the whole file has been processed. Returns false with a message in err
        /// when the file is absent, cannot be opened or read, the transfer type is out of range, or
        /// a numeric or boolean entry fails to parse. Properties assigned before the failing line
        /// keep their new values.
        /// </summary>
        public bool LeseAnwenderDatDatei(string datei, out string err)
        {
            err = string.Empty;
            // Holds the TrustCenter address found at position 19 when the transfer type is not
            // SMTP; after the loop it backfills empty SMTP sender and contact addresses.
            EmailAdresse trustCenterEmailAdresse = new EmailAdresse();
            // Checked before opening so a missing path gives a readable message instead of an
            // exception; File.Exists also reports false when the caller lacks permission, which
            // the message covers.
            if (!File.Exists(datei))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden oder die erforderlichen Berechtigungen fehlen!", datei);
                return false;
            }

            try
            {
                string dateiInhalt;
                // FileShare.None makes the open fail while another process holds the file; that
                // exception, like any other in this block, goes to the catch below and yields
                // false.
                using (StreamReader inputFile = new StreamReader(new FileStream(datei, FileMode.Open, FileAccess.Read, FileShare.None), StringHelper.StandardEncoding))
                {
                    dateiInhalt = inputFile.ReadToEnd();
                }
                // Only CRLF separates lines. A file with bare LF endings arrives as a single
                // element and lands entirely at position 0, and a trailing CRLF produces a final
                // empty element that is skipped.
                string[] zeilen = dateiInhalt.Split(new[] { "\r\n" }, StringSplitOptions.None);
                int zeilenNr = 0;
                foreach (string zeile in zeilen)
                {
                    // Empty lines are skipped, but zeilenNr still advances at the end of the loop
                    // body, so an empty line keeps its slot and later lines stay aligned with
                    // their positions.
                    if (!string.IsNullOrEmpty(zeile))
                    {
                        // Positions 0 to 9 fill the certification request: id, institution,
                        // street, house number, postcode, town, phone, fax, contact person and the
                        // plain password.
                        if (zeilenNr == 0)
                        {
                            this.Zertifikat.ZertifizierungsAntrag.Id = zeile;
                        }
                        else if (zeilenNr == 1)
                        {
                            this.Zertifikat.ZertifizierungsAntrag.Institution = zeile;
                        }
                        else if (zeilenNr == 2)
                        {
                            this.Zertifikat.ZertifizierungsAntrag.Strasse = zeile;
                        }
                        else if (zeilenNr == 3)
                        {
                            this.Zertifikat.ZertifizierungsAntrag.HausNummer = zeile;
                        }
                        else if (zeilenNr == 4)
                        {
                            this.Zertifikat.ZertifizierungsAntrag.Postleitzahl = zeile;
                        }
                        else if (zeilenNr == 5)
                        {
                            this.Zertifikat.ZertifizierungsAntrag.Ort = zeile;
                        }
                        else if (zeilenNr == 6)
                        {
                            // Phone and fax are written into nested objects on the request; a null
                            // nested object would throw and be reported through the catch block as
                            // an unreadable file.
                            this.Zertifikat.ZertifizierungsAntrag.Telefon.Nummer = zeile;
                        }
                        else if (zeilenNr == 7)
                        {
                            this.Zertifikat.ZertifizierungsAntrag.Telefax.Nummer = zeile;
                        }
                        else if (zeilenNr == 8)
                        {
                            this.Zertifikat.ZertifizierungsAntrag.AnsprechPartner = zeile;
                        }
                        else if (zeilenNr == 9)
                        {
                            this.Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt = zeile;
                        }
                        else if (zeilenNr == 10)
                        {
                            // Positions 10, 14, 15, 17, 29 and 31 are still counted to keep the
                            // alignment, but their values are discarded with a warning.
                            _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (BN/IK des TrustCenters) wird ignoriert!", zeilenNr + 1));
                        }
                        else if (zeilenNr == 11)
                        {
                            // Positions 11 to 13 are the data, protocol and dispatch directories;
                            // position 30 adds the backup directory and position 43 the extra
                            // directory.
                            this.Verzeichnis.Daten = zeile;
                        }
                        else if (zeilenNr == 12)
                        {
                            this.Verzeichnis.Protokoll = zeile;
                        }
                        else if (zeilenNr == 13)
                        {
                            this.Verzeichnis.Versand = zeile;
                        }
                        else if (zeilenNr == 14)
                        {
                            _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (E-Mail-Adresse des TrustCenters) wird ignoriert!", zeilenNr + 1));
                        }
                        else if (zeilenNr == 15)
                        {
                            _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (Name des TrustCenters) wird ignoriert!", zeilenNr + 1));
                        }
                        else if (zeilenNr == 16)
                        {
                            int uebertragungsArt = _konfiguration.LeseWertInt(zeile, out err);
                            if (uebertragungsArt < (int)UebertragungCore.UebertragungsArtEnum.SMTP || uebertragungsArt > (int)UebertragungCore.UebertragungsArtEnum.euBP)
                            {
                                err = string.Format(StringHelper.FormatProvider, "Der Wert \"{0}\" für die Übertragungsart in Zeile {1} ist ungültig!", uebertragungsArt, zeilenNr + 1);
                                return false;
                            }
                            this.Zertifikat.UebertragungsArt = (UebertragungCore.UebertragungsArtEnum)uebertragungsArt;
                        }
                        else if (zeilenNr == 17)
                        {
                            _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP AuthentifizierungNotwendig) wird ignoriert!", zeilenNr + 1));
                        }
                        else if (zeilenNr == 18)
                        {
                            // Positions 18 to 24, 41, 42 and 47 apply only to SMTP. Each branch
                            // creates the Smtp settings on demand, so whichever SMTP line appears
                            // first allocates them and an empty line never does. For other
                            // transfer types these positions log a warning, except position 19.
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.SMTP)
                            {
                                if (this.Zertifikat.SmtpEinstellungen == null) this.Zertifikat.SmtpEinstellungen = new Smtp();
                                this.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = zeile;
                            }
                            else
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP E-Mail-Adresse) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeilenNr + 1, this.Zertifikat.UebertragungsArt));
                            }
                        }
                        else if (zeilenNr == 19)
                        {
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.SMTP)
                            {
                                if (this.Zertifikat.SmtpEinstellungen == null) this.Zertifikat.SmtpEinstellungen = new Smtp();
                                this.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = zeile;
                            }
                            else
                            {
                                // For non-SMTP types position 19 carries the TrustCenter address
                                // instead of an SMTP user name; it is only held locally until the
                                // backfill after the loop.
                                trustCenterEmailAdresse.Adresse = zeile;
                            }
                        }
                        else if (zeilenNr == 20)
                        {
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.SMTP)
                            {
                                if (this.Zertifikat.SmtpEinstellungen == null) this.Zertifikat.SmtpEinstellungen = new Smtp();
                                this.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = zeile;
                            }
                            else
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP Kennwort) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeilenNr + 1, this.Zertifikat.UebertragungsArt));
                            }
                        }
                        else if (zeilenNr == 21)
                        {
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.SMTP)
                            {
                                if (this.Zertifikat.SmtpEinstellungen == null) this.Zertifikat.SmtpEinstellungen = new Smtp();
                                this.Zertifikat.SmtpEinstellungen.Einstellungen.Server = zeile;
                            }
                            else
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP Server) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeilenNr + 1, this.Zertifikat.UebertragungsArt));
                            }
                        }
                        else if (zeilenNr == 22)
                        {
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.SMTP)
                            {
                                // A parse failure here logs a warning and then returns false,
                                // leaving err as set by LeseWertInt. The same pattern applies to
                                // the port, retry count, reminder days, dialog mode, SPA, SSL and
                                // archive entries.
                                int smtpTimeout = _konfiguration.LeseWertInt(zeile, out err);
                                if (!string.IsNullOrEmpty(err))
                                {
                                    _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP Timeout) wird ignoriert, da der Wert ungültig ist!", zeilenNr + 1));
                                    return false;
                                }
                                if (this.Zertifikat.SmtpEinstellungen == null) this.Zertifikat.SmtpEinstellungen = new Smtp();
                                this.Zertifikat.SmtpEinstellungen.Einstellungen.Timeout = smtpTimeout;
                            }
                            else
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP Timeout) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeilenNr + 1, this.Zertifikat.UebertragungsArt));
                            }
                        }
                        else if (zeilenNr == 23)
                        {
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.SMTP)
                            {
                                int smtpPort = _konfiguration.LeseWertInt(zeile, out err);
                                if (!string.IsNullOrEmpty(err))
                                {
                                    _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP Port) wird ignoriert, da der Wert ungültig ist!", zeilenNr + 1));
                                    return false;
                                }
                                if (this.Zertifikat.SmtpEinstellungen == null) this.Zertifikat.SmtpEinstellungen = new Smtp();
                                this.Zertifikat.SmtpEinstellungen.Einstellungen.Port = smtpPort;
                            }
                            else
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP Port) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeilenNr + 1, this.Zertifikat.UebertragungsArt));
                            }

                        }
                        else if (zeilenNr == 24)
                        {
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.SMTP)
                            {
                                int smtpVersuche = _konfiguration.LeseWertInt(zeile, out err);
                                if (!string.IsNullOrEmpty(err))
                                {
                                    _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP Verbindungs-/Sendeversuche) wird ignoriert, da der Wert ungültig ist!", zeilenNr + 1));
                                    return false;
                                }
                                if (this.Zertifikat.SmtpEinstellungen == null) this.Zertifikat.SmtpEinstellungen = new Smtp();
                                this.Zertifikat.SmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche = smtpVersuche;
                            }
                            else
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP Verbindungs-/Sendeversuche) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeilenNr + 1, this.Zertifikat.UebertragungsArt));
                            }
                        }
                        else if (zeilenNr == 25)
                        {
                            // Unlike the SMTP entries, the certificate-expiry reminder days at
                            // position 25 are read regardless of the transfer type.
                            int vorAblaufHinweisenAufTage = _konfiguration.LeseWertInt(zeile, out err);
                            if (!string.IsNullOrEmpty(err))
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (Anzahl der Tage vor Ablauf des Zertifikats hinweisen) wird ignoriert, da der Wert ungültig ist!", zeilenNr + 1));
                                return false;
                            }
                            Optionen.TageVorAblaufDesZertifikatsHinweisen = vorAblaufHinweisenAufTage;
                        }
                        else if (zeilenNr == 26)
                        {
                            // Position 26, the test address, is stored for every transfer type.
                            this.Zertifikat.TestEmailAdresse.Adresse = zeile;
                        }
                        else if (zeilenNr == 27)
                        {
                            // Position 27 (mail client) applies only to MAPI and position 28
                            // (output directory) only to VerzeichnisAusgabe; each creates its
                            // settings object on first use.
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.MAPI)
                            {
                                if (this.Zertifikat.MapiEinstellungen == null) this.Zertifikat.MapiEinstellungen = new Mapi();
                                this.Zertifikat.MapiEinstellungen.Einstellungen.EmailClient = zeile;
                            }
                            else
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (E-Mail Standardprogramm) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeilenNr + 1, this.Zertifikat.UebertragungsArt));
                            }
                        }
                        else if (zeilenNr == 28)
                        {
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.VerzeichnisAusgabe)
                            {
                                if (this.Zertifikat.VerzeichnisAusgabeEinstellungen == null) this.Zertifikat.VerzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe();
                                this.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = zeile;
                            }
                            else
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (AusgabeVerzeichnis) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeilenNr + 1, this.Zertifikat.UebertragungsArt));
                            }
                        }
                        else if (zeilenNr == 29)
                        {
                            _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (Drucker) wird ignoriert!", zeilenNr + 1));
                        }
                        else if (zeilenNr == 30)
                        {
                            this.Verzeichnis.Backup = zeile;
                        }
                        else if (zeilenNr == 31)
                        {
                            _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (Verschlüsselungsverfahren) wird ignoriert!", zeilenNr + 1));
                        }
                        else if (zeilenNr == 32)
                        {
                            // Positions 32 to 35 hold the order number, the certificate label and
                            // the plain security question and answer.
                            this.Zertifikat.ZertifizierungsAntrag.AuftragsNummer = zeile;
                        }
                        else if (zeilenNr == 33)
                        {
                            this.Zertifikat.Bezeichnung = zeile;
                        }
                        else if (zeilenNr == 34)
                        {
                            this.Zertifikat.Sicherheitsfrage.Unverschluesselt = zeile;
                        }
                        else if (zeilenNr == 35)
                        {
                            this.Zertifikat.Sicherheitsantwort.Unverschluesselt = zeile;
                        }
                        else if (zeilenNr == 36)
                        {
                            // The error text from LeseWertBool decides validity, so any string the
                            // parser rejects aborts the whole read.
                            bool dialogModus = _konfiguration.LeseWertBool(zeile, out err);
                            if (!string.IsNullOrEmpty(err))
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (Formulare anzeigen) wird ignoriert, da der Wert ungültig ist!", zeilenNr + 1));
                                return false;
                            }
                            DialogModus = dialogModus;
                        }
                        else if (zeilenNr == 37)
                        {
                            // Positions 37 to 40 extend the request with the contact person's
                            // salutation, first name, last name and e-mail address.
                            this.Zertifikat.ZertifizierungsAntrag.AnredeAnsprechPartner = zeile;
                        }
                        else if (zeilenNr == 38)
                        {
                            this.Zertifikat.ZertifizierungsAntrag.VornameAnsprechPartner = zeile;
                        }
                        else if (zeilenNr == 39)
                        {
                            this.Zertifikat.ZertifizierungsAntrag.NachnameAnsprechPartner = zeile;
                        }
                        else if (zeilenNr == 40)
                        {
                            this.Zertifikat.ZertifizierungsAntrag.EmailAdresse.Adresse = zeile;
                        }
                        else if (zeilenNr == 41)
                        {
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.SMTP)
                            {
                                bool smtpSpaErforderlich = _konfiguration.LeseWertBool(zeile, out err);
                                if (!string.IsNullOrEmpty(err))
                                {
                                    _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP SPA erforderlich) wird ignoriert, da der Wert ungültig ist!", zeilenNr + 1));
                                    return false;
                                }
                                if (this.Zertifikat.SmtpEinstellungen == null) this.Zertifikat.SmtpEinstellungen = new Smtp();
                                this.Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich = smtpSpaErforderlich;
                            }
                            else
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP SPA erforderlich) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeilenNr + 1, this.Zertifikat.UebertragungsArt));
                            }
                        }
                        else if (zeilenNr == 42)
                        {
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.SMTP)
                            {
                                // Position 42 accepts two formats: an enum member name compared
                                // case-insensitively, or a boolean. For example "starttls" matches
                                // StartTls directly, while "true" matches no name and falls
                                // through to the boolean path.
                                bool smtpSslErforderlichGefunden = false;
                                // zeilen[index] is the same text as zeile, because zeilenNr counts
                                // every element, empty or not.
                                int index = zeilenNr;
                                foreach (Smtp.VerschluesselterVerbindungsTypEnum smtpVerbindungstyp in Enum.GetValues(typeof(Smtp.VerschluesselterVerbindungsTypEnum)).Cast<Smtp.VerschluesselterVerbindungsTypEnum>().Where(verbindungsTyp => string.Compare(zeilen[index], verbindungsTyp.ToString(), StringComparison.OrdinalIgnoreCase) == 0))
                                {
                                    if (this.Zertifikat.SmtpEinstellungen == null) this.Zertifikat.SmtpEinstellungen = new Smtp();
                                    this.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = smtpVerbindungstyp;
                                    smtpSslErforderlichGefunden = true;
                                    // The first matching name is taken and marks the entry as
                                    // handled, so the boolean path below is skipped.
                                    break;
                                }

                                if (!smtpSslErforderlichGefunden)
                                {
                                    bool smtpSslErforderlich = _konfiguration.LeseWertBool(zeile, out err);
                                    if (!string.IsNullOrEmpty(err))
                                    {
                                        _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP SSL erforderlich) wird ignoriert, da der Wert ungültig ist!", zeilenNr + 1));
                                        return false;
                                    }
                                    if (this.Zertifikat.SmtpEinstellungen == null) this.Zertifikat.SmtpEinstellungen = new Smtp();
                                    // Boolean fallback: true maps to StartTls and false to
                                    // NichtVerschluesselt.
                                    this.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = smtpSslErforderlich ? Smtp.VerschluesselterVerbindungsTypEnum.StartTls : Smtp.VerschluesselterVerbindungsTypEnum.NichtVerschluesselt;
                                }

                            }
                            else
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP SSL) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeilenNr + 1, this.Zertifikat.UebertragungsArt));
                            }
                        }
                        else if (zeilenNr == 43)
                        {
                            this.Verzeichnis.Extra = zeile;
                        }
                        else if (zeilenNr == 44)
                        {
                            // Position 44 sets the archive-backup option; position 45 sets the
                            // country of the request.
                            bool backupMitArchiv = _konfiguration.LeseWertBool(zeile, out err);
                            if (!string.IsNullOrEmpty(err))
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (Sicherung mit Archiv) wird ignoriert, da der Wert ungültig ist!", zeilenNr + 1));
                                return false;
                            }
                            Optionen.BackupMitArchiv = backupMitArchiv;

                        }
                        else if (zeilenNr == 45)
                        {
                            // Land
                            this.Zertifikat.ZertifizierungsAntrag.Land = zeile;
                        }
                        else if (zeilenNr == 46)
                        {
                            // Position 46 is a contact address taken only for euBP. For other
                            // types it is not set here and may be filled from the TrustCenter
                            // address after the loop.
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.euBP)
                            {
                                this.Zertifikat.KontaktEmailAdresse.Adresse = zeile;
                            }
                            else
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (Kontakt-E-Mail-Adresse) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeilenNr + 1, this.Zertifikat.UebertragungsArt));
                            }
                        }
                        else if (zeilenNr == 47)
                        {
                            if (this.Zertifikat.UebertragungsArt == UebertragungCore.UebertragungsArtEnum.SMTP)
                            {
                                if (this.Zertifikat.SmtpEinstellungen == null) this.Zertifikat.SmtpEinstellungen = new Smtp();
                                // Position 47, the HELO domain, is the last position read; any
                                // further lines are counted but not used.
                                this.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain = zeile;
                            }
                            else
                            {
                                _konfiguration.Logger?.Warn(string.Format(StringHelper.FormatProvider, "Der Wert aus Zeile {0} (SMTP FQDN) wird ignoriert, da die Übertragungsart \"{1}\" ist!", zeilenNr + 1, this.Zertifikat.UebertragungsArt));
                            }
                        }
                    }

                    // Incremented for every element, empty or not, so positions always match the
                    // element index in zeilen.
                    zeilenNr++;
                }
            }
            catch (Exception ex)
            {
                // Any exception during reading or parsing, including the sharing violation caused
                // by FileShare.None, is reported with the file name and the exception message.
                err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", datei, ex.Message);
                return false;
            }

            // für ältere DatenDateien gesetzt, falls dies im Smtp-Bereich der DatenDatei fehlt
            if (this.Zertifikat.SmtpEinstellungen != null && string.IsNullOrEmpty(this.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse))
            {
                // Backfill for an SMTP settings object without a sender address. The local
                // TrustCenter address is only assigned at position 19 when the transfer type was
                // not SMTP at that point.
                this.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = trustCenterEmailAdresse.Adresse;
            }

            if (string.IsNullOrEmpty(this.Zertifikat.KontaktEmailAdresse.Adresse))
            {
                // The contact address likewise falls back to the TrustCenter address, so for
                // non-euBP types it takes the position 19 value whenever it is still empty.
                this.Zertifikat.KontaktEmailAdresse.Adresse = trustCenterEmailAdresse.Adresse;
            }

            return true;
        }
    }
}
