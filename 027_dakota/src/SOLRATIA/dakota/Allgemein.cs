/*
 * Reads and writes the general settings file through the key/value calls of Konfiguration, using
 * sections such as OPTIONEN, the EXTRA_ server sections, STAMMDATENSERVER and VERSION, and it also
 * loads the permitted identifiers from Kennungen.txt. GetAllgemein and SetAllgemein first resolve
 * the file with SetConfigurationFile and store the result in Konfigurationsdatei, which every
 * later helper reads and writes. The helpers then run in a fixed order and stop at the first
 * non-blank err: reading wraps the message with GetErr, writing with SetErr. Several readers
 * replace values that are out of range and write the corrected value straight back to the file.
 * Settings that belong only to Variante10 are skipped for other variants, both when reading and
 * when writing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Solratia.dakota.Mapi;

namespace Solratia.dakota
{
    /// <summary>
    /// Klasse, die für das Lesen und Schreiben der allgemeinen Konfigurationsdatei zuständig ist
    /// </summary>
    public class Allgemein: KonfigurationBase
    {
        #region Felder 

        /// <summary>
        /// Konfiguration
        /// </summary>
        private readonly Konfiguration konfiguration;
        /// <summary>
        /// Übergebener Pfad für die Konfigurationsdatei
        /// </summary>
        private string konfigurationsdatei;
        /// <summary>
        /// verzeichnisseBeimLesenPruefen
        /// </summary>
        private bool verzeichnisseBeimLesenPruefen;
        /// <summary>
        /// verzeichnisseBeimSchreibenPruefen
        /// </summary>
        private bool verzeichnisseBeimSchreibenPruefen;
        
        #endregion

        #region Konstruktor 

        /// <summary>
        /// Konstruktor zum einrichten der Verzeichnissklasse 
        /// </summary>
        /// <param name="konfiguration">Object der Konfigurationsklasse</param>
        public Allgemein(Konfiguration konfiguration)
        {
            // Every read, write and error message goes through this Konfiguration object, and
            // SystemVerzeichnis forwards to it.
            this.konfiguration = konfiguration;
            // Verzeichnis receives the same Konfiguration. It has to exist before the two
            // check-flag setters at the end of this constructor run, because those setters forward
            // their value into it.
            this.Verzeichnis = new Verzeichnis(this.konfiguration);
            // These are the values before any file has been read: ten warning days, plus two empty
            // lists. The lists are created here so that later Add calls, such as appending BCC
            // recipients, never run on a null list.
            this.Optionen = new EinstellungenOptionen
            {
                TageVorAblaufDesZertifikatsHinweisen = 10,
                BlindkopienEmpfaenger = new List<EmailAdresse>(),
                TransmissionVerzeichnisAusgabe = new List<string>()
            };
            // The property has no setter, so this object stays the only one. Reading and writing
            // both index into its ExtraServer list.
            this.ExtraServerEinstellungen = new ExtraEinstellungen();
            // Until Kennungen.txt has been read, no file identifier is allowed and the identifier
            // list is empty.
            this.DateiKennungen = new DateiKennung
            {
                AlleDateiKennungenSindZugelassen = false,
                Kennungen = new List<Kennung>()
            };
            // These assignments go through the property setters, so Verzeichnis receives both
            // flags right away as well.
            this.VerzeichnisseBeimLesenPruefen = true;
            this.VerzeichnisseBeimSchreibenPruefen = true;
            // With this default, GetAllgemein also loads Kennungen.txt unless a caller turns it
            // off first.
            this.KennungenLesen = true;
        }

        #endregion

        #region Eigenschaften 
        /// <summary>
        /// Ort der gesetzten Konfiguration
        /// </summary>
        public string SystemVerzeichnis
        {
            // The value is fetched from Konfiguration on every access, so it always reflects the
            // current directory there.
            get { return konfiguration.SystemVerzeichnis; }
        }

        /// <summary>
        /// Gesetzt wenn das Zertifikatspasswort abgefragt wurde
        /// </summary>
        public bool ZertifikatsKenwortAbgefragt { get; set; }

        /// <summary>
        /// Verzeichnisstruktur
        /// </summary>
        public Verzeichnis Verzeichnis { get; set; }

        /// <summary>
        /// allgemeine Optionen
        /// </summary>
        public EinstellungenOptionen Optionen { get; set; }

        /// <summary>
        /// Informationen für extra Server
        /// </summary>
        public ExtraEinstellungen ExtraServerEinstellungen { get; }

        /// <summary>
        /// Zulässige Kennungen, im Allgemeinen von Konfiguration vorgegeben 
        /// </summary>
        public DateiKennung DateiKennungen { get; private set; }

        /// <summary>
        /// Soll beim Setzen der Allgemeinen Konfiguration die Verzeichnisse auf Existenz geprüft und ggf. angelegt werden.
        /// </summary>
        public bool VerzeichnisseBeimLesenPruefen
        {
            // Only this class reads the flag: GetAllgemein uses it to push the value into
            // Verzeichnis again.
            private get { return this.verzeichnisseBeimLesenPruefen; }
            set
            {
                // The field keeps the value for GetAllgemein, which needs it in case Verzeichnis
                // is replaced later through its public setter.
                this.verzeichnisseBeimLesenPruefen = value;
                // Verzeichnis receives the value immediately, so it uses the new flag even before
                // GetAllgemein runs.
                this.Verzeichnis.VerzeichnisseBeimLesenPruefen = value;
            }
        }

        /// <summary>
        /// Soll beim Setzen der Allgemeinen Konfiguration die Verzeichnisse auf Existenz und Schreibrechte geprüft und ggf. angelegt werden.
        /// </summary>
        public bool VerzeichnisseBeimSchreibenPruefen
        {
            // The getter is private and is read only in GetAllgemein, the same way as the read
            // flag above.
            private get { return this.verzeichnisseBeimSchreibenPruefen; }
            set
            {
                // The field and Verzeichnis are updated together so that the two stay in step.
                this.verzeichnisseBeimSchreibenPruefen = value;
                this.Verzeichnis.VerzeichnisseBeimSchreibenPruefen = value;
            }
        }

        /// <summary>
        /// Bei true werden die zulässigen Kennungen aus der Datei Kennungen.txt gelesen.
        /// </summary>
        public bool KennungenLesen { private get; set; }

        /// <summary>
        /// Optionen für Debug
        /// </summary>
        public bool StammdatenServerDebug { get; private set; }

        /// <summary>
        /// Name der Konfigurationsdatei
        /// </summary>
        private string Konfigurationsdatei 
       {
            // If no path has been stored yet (null, empty or whitespace), a fixed file name inside
            // SystemVerzeichnis is used. Otherwise the path stored by the last public read or
            // write method is used.
            get { return string.IsNullOrWhiteSpace(konfigurationsdatei) ? Path.Combine(konfiguration.SystemVerzeichnis, "Konfig.???") : konfigurationsdatei; }
            // Set only after SetConfigurationFile has succeeded, so every helper works on the
            // resolved file.
            set { this.konfigurationsdatei = value; }
        }

        #endregion

        #region öffentliche Methoden 

        #region lesen 

        /// <summary>
        /// überladene Methode zum lesen und anlegen der Konfigurationsdatei
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="err">Fehlernachricht</param>
        /// <returns>Bei true wurde korrekt gelesen</returns>
        public bool GetAllgemein(string datei, out string err)
        {
            // This receives the resolved path that SetConfigurationFile hands back.
            string filename;
            // This must run first: it chooses between the given datei and the current
            // Konfigurationsdatei for read access. If it fails, err comes back unchanged and
            // nothing else is read.
            if (!SetConfigurationFile(this.konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen, out filename, out err)) return false;
            // From here on, every helper reads from this resolved file.
            this.Konfigurationsdatei = filename;
            // The flags are applied again here because Verzeichnis has a public setter. A
            // Verzeichnis object assigned after construction would otherwise keep its own flags.
            this.Verzeichnis.VerzeichnisseBeimLesenPruefen = this.VerzeichnisseBeimLesenPruefen;
            this.Verzeichnis.VerzeichnisseBeimSchreibenPruefen = this.VerzeichnisseBeimSchreibenPruefen;
            // Directory errors are returned as they are, without the GetErr wrapping used in the
            // steps below.
            if (!this.Verzeichnis.GetVerzeichnis(out err)) return false;

            // The options have to be read before the extra servers, because
            // GetExtraServerEinstellungen checks IsKV264Enabled, which GetOptionenAllgemein sets.
            if (!this.GetOptionen(out err))
            {
                // GetErr receives the file path together with the helper's message and builds the
                // text that the caller gets.
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.GetExtraServerEinstellungen(out err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // This only sets StammdatenServerDebug, so it comes after the steps that fill
            // Optionen.
            if (!this.GetStammdatenServerEinstellungen(out err))
            {
                err = this.konfiguration.GetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // When KennungenLesen is false, DateiKennungen keeps its current content, which after
            // construction means no identifiers and nothing allowed.
            if (this.KennungenLesen)
            {
                // die zugelassenen Kennungen bereitstellen.
                if (!this.GetZulaessigeDateiKennungen(out err))
                {
                    // Here the error text is built around the path of Kennungen.txt, not the
                    // settings file, because that is the file that failed.
                    err = this.konfiguration.GetErr(Path.Combine(SystemVerzeichnis, "Kennungen.txt"), err);
                    return false;
                }
            }

            // Reaching this line means every step left err blank.
            return true;
        }

        /// <summary>
        /// Methode die die Optionen liest
        /// </summary>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Bei true wurde korektt gelesen</returns>
        private bool GetOptionen(out string err)
        {
            // This holds the message from LoescheWert. It is never checked, so a failed delete
            // does not stop the read.
            string cs;
            // den alten Eintrag entfernen.
            this.konfiguration.LoescheWert(this.Konfigurationsdatei, "OPTIONEN", "REIHENFOLGE", out cs);
            // The groups run in this order and the first failure ends the read. Optionen is
            // changed in place, so groups that already ran keep their new values even when a later
            // group fails.
            if (!this.GetOptionenAllgemein(out err)) return false;
            if (!this.GetOptionenVerarbeiten(out err)) return false;
            if (!this.GetOptionenStammdatenUpdate(out err)) return false;
            if (!this.GetOptionenBackup(out err)) return false;
            if (!this.GetOptionenEmail(out err)) return false;
            if (!this.GetOptioneneVersicherungsNummer(out err)) return false;
            if (!this.GetOptioneneStatusAbfrage(out err)) return false;
            // Reading the short-log counts can also write corrected values into the file, so this
            // read can modify the file.
            if (!this.GetOptionenKurzProtokoll(out err)) return false;
            if (!this.GetOptionenArchivieren(out err)) return false;
            return true;
        }

        /// <summary>
        /// allgemeine Optionen
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>Bei true erfolgreiches Lesen</returns>
        private bool GetOptionenAllgemein(out string err)
        {
            // Tage vor Zertifkatsablauf zum Beginn der Hinweise
            this.Optionen.TageVorAblaufDesZertifikatsHinweisen = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "OPTIONEN", "WARNTAGE", out err);
            // All reads follow this pattern: the value is assigned first, then a non-blank err
            // ends the method with false.
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // UPDATEINFO is read here, but it is written back together with the master data values
            // in SetAllgemeinStammdaten.
            this.Optionen.HinweisAufProgrammupdateZuletztAm = this.konfiguration.LeseWertDateTime(this.Konfigurationsdatei, "OPTIONEN", "UPDATEINFO", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // If the character set is invalid, an empty string is assigned and err holds the
            // message.
            this.Optionen.ZeichensatzAuftragssatzdatei = this.GetZeichensatzAuftragssatzdatei(out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "SHOW_VERWRUECK_MENU", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // This key lives in its own section, OSTC_DEBUG, not in OPTIONEN.
            this.Optionen.OstcDebug = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OSTC_DEBUG", "DEBUGMODE", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.IsDavVersion = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "DAV_VERSION", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            
            // EUBP is a separate section as well.
            this.Optionen.EubpSchnittstellenVersion = this.konfiguration.LeseWert(this.Konfigurationsdatei, "EUBP", "DSVERSION", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            // A missing or blank version falls back to "2.1.0".
            if (string.IsNullOrWhiteSpace(this.Optionen.EubpSchnittstellenVersion)) this.Optionen.EubpSchnittstellenVersion = "2.1.0";

            // A new list is created on each read, so repeated reads do not pile up entries.
            this.Optionen.TransmissionVerzeichnisAusgabe = new List<string>();
            var s = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "TRANSMISSION_DIRECTORY", out err);
            // The value is split on commas and semicolons. For example, "ABCD;XY,EFGH" gives ABCD
            // and EFGH, because XY is shorter than four characters and is skipped below.
            foreach (string subdir in s.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Pieces that are blank or shorter than four characters are ignored.
                if (string.IsNullOrWhiteSpace(subdir) || subdir.Length < 4) continue;
                this.Optionen.TransmissionVerzeichnisAusgabe.Add(subdir);
            }
            // EIMG has to be in the list. The comparison ignores case, so "eimg" in the file
            // counts and no second entry is added.
            if (!this.Optionen.TransmissionVerzeichnisAusgabe.Any(s1 => string.Compare(s1, "EIMG", StringComparison.InvariantCultureIgnoreCase) == 0))
            {
                // Missing standard entries are added after the configured ones, so the configured
                // order comes first.
                this.Optionen.TransmissionVerzeichnisAusgabe.Add("EIMG");
            }
            if (!this.Optionen.TransmissionVerzeichnisAusgabe.Any(s1 => string.Compare(s1, "TIMG", StringComparison.InvariantCultureIgnoreCase) == 0))
            {
                // TIMG is handled the same way as EIMG, so both are present after every read.
                this.Optionen.TransmissionVerzeichnisAusgabe.Add("TIMG");
            }

            // Hier wird der Default besetzt
            this.Optionen.ValidateCertificateIssuer = true;
            // The raw string is read so that a missing key can be told apart from false. Only a
            // non-blank value is parsed, and it overrides the default of true.
            s = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "ZERTIFIKAT_AUSSTELLER_PRUEFEN", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            if (!string.IsNullOrWhiteSpace(s))
            {
                // This overload parses a string that was already read. A value it does not accept
                // comes back as err.
                this.Optionen.ValidateCertificateIssuer = this.konfiguration.LeseWertBool(s, out err);
                if (!string.IsNullOrWhiteSpace(err)) return false;
            }

            if (!string.IsNullOrWhiteSpace(err)) return false;

            // The remaining options apply only to Variante10. For other variants, the two maximum
            // file sizes and the three flags below keep whatever Optionen already held.
            if (this.konfiguration.DakotaVariante != Variante.DakotaVariante.Variante10) return true;

            this.Optionen.MaximaleDateiGroesseBeiExtra = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "OPTIONEN", "MAXIMALEDATEIGROESSEEXTRA", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            // A value of 0 or less becomes 20. For example, a stored 0 or -5 ends up as 20.
            if (this.Optionen.MaximaleDateiGroesseBeiExtra <= 0) this.Optionen.MaximaleDateiGroesseBeiExtra = 20;

            this.Optionen.MaximaleDateiGroesseBeiMtom = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "OPTIONEN", "MAXIMALEDATEIGROESSEMTOM", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            // Like the value above, 0 or less becomes 60.
            if (this.Optionen.MaximaleDateiGroesseBeiMtom <= 0) this.Optionen.MaximaleDateiGroesseBeiMtom = 60;

            // This flag and the two below default to false, unlike the default of true used for
            // the issuer check.
            this.Optionen.IsANumberAllowed = false;
            s = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "A_NUMBER_ALLOWED", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            if (!string.IsNullOrWhiteSpace(s))
            {
                this.Optionen.IsANumberAllowed = this.konfiguration.LeseWertBool(s, out err);
                if (!string.IsNullOrWhiteSpace(err)) return false;
            }

            this.Optionen.IsHNumberAllowed = false;
            s = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "H_NUMBER_ALLOWED", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            if (!string.IsNullOrWhiteSpace(s))
            {
                this.Optionen.IsHNumberAllowed = this.konfiguration.LeseWertBool(s, out err);
                if (!string.IsNullOrWhiteSpace(err)) return false;
            }

            // This flag decides later, in GetExtraServerEinstellungen, whether the NRW_EXT264
            // server is read at all.
            this.Optionen.IsKV264Enabled = false;
            s = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "KV264_ENABLED", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            if (!string.IsNullOrWhiteSpace(s))
            {
                this.Optionen.IsKV264Enabled = this.konfiguration.LeseWertBool(s, out err);
                if (!string.IsNullOrWhiteSpace(err)) return false;
            }

            return true;
        }
        /// <summary>
        /// Optionen welche die Verarbeitung beeinflussen
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>true wenn ok</returns>
        private bool GetOptionenVerarbeiten(out string err)
        {
            // Only "50" is accepted. Any other value, including a blank or missing one, ends with
            // a message that quotes the value.
            var s = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "CRYPTAPI", out err);
            if (string.Compare(s, "50", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // "50" is mapped to the CAPICOM interface; this is the only supported choice.
                this.Optionen.CryptApi = Crypt.EncryptionApi.CAPICOM;
            }
            else
            {
                // This message replaces any read error in err, so the caller sees the unsupported
                // value.
                err = string.Format(DakotaConstant.FormatProvider, "Die Kryptographie-Schnittstelle \"{0}\" wird nicht unterstützt!", s);
                return false;
            }

            // If the value was "50" but the read still reported an error, the method stops here.
            if (!string.IsNullOrWhiteSpace(err)) return false;
            // The logger may be null; the ?. operator then skips the debug line.
            konfiguration.logger?.Debug(string.Format(DakotaConstant.FormatProvider, "verwende Kryptographie-Schnittstelle \"{0}\"", this.Optionen.CryptApi));

            this.Optionen.PruefeIdAufGueltigkeit = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "KEYPROOF", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // PruefeKennungen is read from the IGNOREKENNUNGEN key, and SetAllgemeinOther writes
            // it back under the same key.
            this.Optionen.PruefeKennungen = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "IGNOREKENNUNGEN", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.VerzeichnisAusgabeMitNutzdatenDatei = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "VERZEICHNISAUSGABE_MIT_NUTZDATENDATEI", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // The default is true. Only a non-blank ABSENDER_PRUEFEN value can change it.
            this.Optionen.AbsenderPruefen = true;
            s = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "ABSENDER_PRUEFEN", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            if (!string.IsNullOrWhiteSpace(s))
            {
                // The string read above is parsed here. A value that is not accepted ends the read
                // with false.
                this.Optionen.AbsenderPruefen = this.konfiguration.LeseWertBool(s, out err);
                if (!string.IsNullOrWhiteSpace(err)) return false;
            }

            // Shortening file names is also on by default and can only be turned off by a
            // non-blank CUT_FILE_NAME.
            this.Optionen.DateinameKuerzen = true;
            s = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "CUT_FILE_NAME", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            if (!string.IsNullOrWhiteSpace(s))
            {
                this.Optionen.DateinameKuerzen = this.konfiguration.LeseWertBool(s, out err);
                if (!string.IsNullOrWhiteSpace(err)) return false;
            }

            return true;
        }

        /// <summary>
        /// Optionen für Stammdatenupdate
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>true wenn alles Ok</returns>
        private bool GetOptionenStammdatenUpdate(out string err)
        {
            // STAMMCONFIG has three meanings: -1 turns the hint off, 0 runs the update at program
            // start, and a positive number is the hint interval in days.
            var stammConfig = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "OPTIONEN", "STAMMCONFIG", out err);
            if (!String.IsNullOrWhiteSpace(err)) return false;

            // For example, 7 stores 7 as the interval and leaves both flags untouched. Both flags
            // are only ever set to true here and never cleared.
            switch (stammConfig)
            {
                // The disabled case also stores -1 as the interval.
                case -1:
                    this.Optionen.HinweisAufStammdatenupdateDeaktiviert = true;
                    this.Optionen.HinweisAufStammdatenupdateAlleTage = stammConfig;
                    break;
                // The program-start case stores 0 as the interval.
                case 0:
                    this.Optionen.StammdatenupdateBeimProgrammstart = true;
                    this.Optionen.HinweisAufStammdatenupdateAlleTage = stammConfig;
                    break;
                default:
                    // A negative value other than -1, for example -3, is rejected with a message
                    // that names it.
                    if (stammConfig < 0)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Der Wert \"{0}\" für den Hinweis auf das Stammdatenupdate ist ungültig", stammConfig);
                        return false;
                    }

                    // Any positive number is kept as it is; there is no upper limit.
                    this.Optionen.HinweisAufStammdatenupdateAlleTage = stammConfig;
                    break;
            }

            // The time of the last hint, the time of the last update and the master data version
            // are read one after another. The first error stops the read.
            this.Optionen.HinweisAufStammdatenupdateZuletztAm = this.konfiguration.LeseWertDateTime(this.Konfigurationsdatei, "OPTIONEN", "STAMMINFO", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.StammdatenupdateZuletztAusgefuehrtAm = this.konfiguration.LeseWertDateTime(this.Konfigurationsdatei, "OPTIONEN", "STAMMUPDATE", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.StammdatenVersion = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "STAMMDATENVERSION", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            return true;
        }

        /// <summary>
        /// Backup-Optionen
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>true wenn alles Ok</returns>
        private bool GetOptionenBackup(out string err)
        {
            this.Optionen.BackupMitArchiv = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "BACKUP_MIT_ARCHIV", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.BackupZuletztAusgefuehrtAm = this.konfiguration.LeseWertDateTime(this.Konfigurationsdatei, "OPTIONEN", "LETZTESBACKUP", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.HinweisAufBackupZuletztAm = this.konfiguration.LeseWertDateTime(this.Konfigurationsdatei, "OPTIONEN", "HINWEISAUFBACKUP", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // The interval is stored as read; no range is checked.
            this.Optionen.BackupIntervallInTagen = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "OPTIONEN", "BACKUPINTERVALL", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // An interval of 0 means the backup hint is disabled. SetAllgemeinBackup turns this
            // back into 0 when writing.
            this.Optionen.HinweisAufBackupDeaktiviert = (this.Optionen.BackupIntervallInTagen == 0);
            return true;
        }

        /// <summary>
        /// Email-Optionen
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>true wenn alles Ok</returns>
        private bool GetOptionenEmail(out string err)
        {
            this.Optionen.BlindkopienVersenden = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "BCCSEND", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // BCC addresses are separated by semicolons, and empty pieces are dropped.
            var s = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "BCCEMAIL", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            // Each address is wrapped in EmailAdresse and appended. The list is not cleared here,
            // so entries already in it stay in front of the new ones.
            foreach (string s1 in s.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var email = new EmailAdresse(s1);
                this.Optionen.BlindkopienEmpfaenger.Add(email);
            }

            this.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "SHOWTXTDATEI", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.EmailStandardProgrammAnzeigen = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "SHOWMAILPROG", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            return true;
        }

        /// <summary>
        /// Versicherungsnummer-Optionen
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>true wenn alles Ok</returns>
        private bool GetOptioneneVersicherungsNummer(out string err)
        {
            // err is set to empty first, so that skipping a variant returns true with a blank
            // message.
            err = String.Empty;
            // Both options below exist only for Variante10. Other variants leave them unchanged.
            if (this.konfiguration.DakotaVariante != Variante.DakotaVariante.Variante10) return true;

            this.Optionen.ErzeugeVersicherungsnummerDatei = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "GENVSNRFILE", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.ZeigeVersicherungsnummerDialogAn = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "SHOWVSNRDIALOG", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            return true;
        }

        /// <summary>
        /// StatusAbfrage-Option
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>true wenn alles Ok</returns>
        private bool GetOptioneneStatusAbfrage(out string err)
        {
            // For other variants, all five status-query options keep their current values.
            if (this.konfiguration.DakotaVariante != Variante.DakotaVariante.Variante10)
            {
                err = string.Empty;
                return true;
            }

            this.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "GEN_STATUSABFRAGE", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.eVPtStatusAbfrage = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "EVPT_STATUSABFRAGE", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.PruefeRueckgemeldeteDateien = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "FILE_PROOF", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // The number of days is taken as read, without any range check.
            this.Optionen.RueckgemeldeteDateienAelterAls = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "OPTIONEN", "FILE_PROOF_DAYS", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.StatusabfrageErstellenImMenueAnzeigen = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "SHOW_STATAB_MENU", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            return true;
        }

        /// <summary>
        /// Kurzprotokollangaben
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>true wenn alles Ok</returns>
        private bool GetOptionenKurzProtokoll(out string err)
        {
            // The four short-log values are all read before CorrectOptionKurzProtokoll runs,
            // because the rest count is checked against the maximum.
            this.Optionen.KurzprotokollSchreibenDeaktivieren = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_SCHREIBEN_DEAKTIVIEREN", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.KurzprotokollBegrenzen = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_BEGRENZEN", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.KurzprotokollMaximaleAnzahl = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_MAXANZAHL", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.KurzprotokollRestAnzahl = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_RESTANZAHL", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // This can write corrected counts back to the file, and its write errors come back
            // through err.
            if (!this.CorrectOptionKurzProtokoll(out err)) return false;

            return true;
        }

        /// <summary>
        /// Korrigiert die Werte für das Kurzprotokoll und schreibt korrigierte Werte in die Konfigurationsdatei zurück
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>true wenn alles Ok</returns>
        private bool CorrectOptionKurzProtokoll(out string err)
        {
            // If no correction is needed, err stays empty and the method returns true.
            err = string.Empty;
            // Die maximale Anzahl wird auf den Bereich von 500 bis 5250 begrenzt
            if (this.Optionen.KurzprotokollMaximaleAnzahl > 5250)
            {
                // Values above 5250 are capped, and the cap is written back at once so the file
                // matches what is in memory.
                this.Optionen.KurzprotokollMaximaleAnzahl = 5250;
                if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_MAXANZAHL", this.Optionen.KurzprotokollMaximaleAnzahl, out err))
                {
                    // Write errors are wrapped with SetErr, as in the writing methods, instead of
                    // GetErr.
                    err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                    return false;
                }
            }

            if (this.Optionen.KurzprotokollMaximaleAnzahl < 500)
            {
                // Values below 500 are raised, so after these two checks the maximum lies between
                // 500 and 5250.
                this.Optionen.KurzprotokollMaximaleAnzahl = 500;
                if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_MAXANZAHL", this.Optionen.KurzprotokollMaximaleAnzahl, out err))
                {
                    err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                    return false;
                }
            }

            // Die Rest-Anzahl darf nicht kleiner als 250 sein
            if (this.Optionen.KurzprotokollRestAnzahl < 250)
            {
                // A rest count below 250, for example 100, becomes 250 and is written back.
                this.Optionen.KurzprotokollRestAnzahl = 250;
                if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_RESTANZAHL", this.Optionen.KurzprotokollRestAnzahl, out err))
                {
                    err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                    return false;
                }
            }

            // Die Rest-Anzahl muss um wenigstens 250 kleiner als die maximale Anzahl sein
            if (this.Optionen.KurzprotokollRestAnzahl + 250 > this.Optionen.KurzprotokollMaximaleAnzahl)
            {
                // For example, with a maximum of 600 and a rest of 400, 400 + 250 is greater than
                // 600, so the rest becomes 350. Because the maximum is at least 500 here, the
                // result is never below 250.
                this.Optionen.KurzprotokollRestAnzahl = this.Optionen.KurzprotokollMaximaleAnzahl - 250;
                if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_RESTANZAHL", this.Optionen.KurzprotokollRestAnzahl, out err))
                {
                    err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                    return false;
                }
            }

            // All four rules hold at this point, both in Optionen and in the file.
            return true;
        }

        /// <summary>
        /// Archiv-Optionen
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>true wenn alles Ok</returns>
        private bool GetOptionenArchivieren(out string err)
        {
            this.Optionen.DateienArchivieren = true;         // Default
            this.Optionen.ArchivierteDateienLoeschen = false;
            this.Optionen.ArchivierteDateienLoeschenNach = 30;

            // The value read here replaces the default assigned above.
            this.Optionen.DateienArchivieren = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "DATEIEN_ARCHIVIEREN", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;

            this.Optionen.ArchivierteDateienLoeschen = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "OPTIONEN", "ARCHIVIERTE_DATEIEN_LOESCHEN", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            // Deleting archived files is not allowed while archiving is off. In that case the flag
            // is reset and the reset is written to the file.
            if (!this.Optionen.DateienArchivieren && this.Optionen.ArchivierteDateienLoeschen)
            {
                this.Optionen.ArchivierteDateienLoeschen = false;
                // SetAllgemeinArchiv applies the same rule when writing, so both directions agree.
                if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "ARCHIVIERTE_DATEIEN_LOESCHEN", this.Optionen.ArchivierteDateienLoeschen, out err))
                {
                    err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                    return false;
                }
            }

            this.Optionen.ArchivierteDateienLoeschenNach = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, "OPTIONEN", "ARCHIVIERTE_DATEIEN_LOESCHEN_NACH", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            // A value below 1, for example 0, becomes 30 and is written back.
            if (this.Optionen.ArchivierteDateienLoeschenNach < 1)
            {
                this.Optionen.ArchivierteDateienLoeschenNach = 30;
                if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "ARCHIVIERTE_DATEIEN_LOESCHEN_NACH", this.Optionen.ArchivierteDateienLoeschenNach, out err))
                {
                    err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Methode lädt den im Offenen Auftragssatzformat zu verwendenden Zeichensatz aus der Konfigurationsdatei
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>der Zeichensatz in Großbuchstaben, bei Fehler ein leerer String</returns>
        private string GetZeichensatzAuftragssatzdatei(out string err)
        {
            // If reading fails, an empty string is returned and err holds the message.
            string val = this.konfiguration.LeseWert(this.Konfigurationsdatei, "OPTIONEN", "ZEICHENSATZ", out err);
            if (!string.IsNullOrWhiteSpace(err)) return string.Empty;
            // A blank value falls back to the name of the enum member CHARSET_AUFTRAGSSATZ.
            if (string.IsNullOrWhiteSpace(val)) val = DakotaConstant.ZeichensatzAufragssatzdatei.CHARSET_AUFTRAGSSATZ.ToString();
            // All(... != 0) is true only when the value matches no member name of the enum. Case
            // is ignored in the comparison.
            if (Enum.GetValues(typeof(DakotaConstant.ZeichensatzAufragssatzdatei)).Cast<DakotaConstant.ZeichensatzAufragssatzdatei>()
                .All(item => string.Compare(val, item.ToString(), StringComparison.OrdinalIgnoreCase) != 0))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Zeichensatz \"{0}\" ist ungültig!", val);
                return string.Empty;
            }
            // The value comes back in invariant upper case, so a lowercase spelling of a member
            // name is stored upper-case and written that way later.
            return val.ToUpper(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Extra-String-Server-Optionen
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>true wenn alles Ok</returns>
        private bool GetExtraServerEinstellungen(out string err)
        {
            // Debug für alle Extra-Verfahren, kann einzeln für jeden Server nicht ein- oder ausgeschaltet werden
            this.ExtraServerEinstellungen.Debug = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "EXTRA_DEBUG", "DEBUGMODE", out err);
            // This debug flag applies to all extra servers together.
            if (!string.IsNullOrWhiteSpace(err)) return false;

            // Only the server types returned by GetValidExtraServer are read.
            foreach (DakotaConstant.Extra.ExtraServerType valExtraServerType in DakotaConstant.Extra.GetValidExtraServer())
            {
                // NRW_EXT264 is read only if GetOptionenAllgemein enabled KV264. That happens only
                // for Variante10.
                if (valExtraServerType == DakotaConstant.Extra.ExtraServerType.NRW_EXT264 && this.Optionen.IsKV264Enabled == false) continue;

                // Each server has its own section, named "EXTRA_" followed by its short name.
                var extraServerKuerzel = "EXTRA_" + DakotaConstant.Extra.GetExtraServerKuerzel(valExtraServerType);

                // GetIndex returns a slot in the list. If the entry at that slot holds a different
                // server type, the server is skipped without an error.
                int indexSICHID = this.ExtraServerEinstellungen.GetIndex(valExtraServerType);
                if (this.ExtraServerEinstellungen.ExtraServer[indexSICHID].ExtraServer != valExtraServerType) continue;
                this.ExtraServerEinstellungen.ExtraServer[indexSICHID].Timeout = this.konfiguration.LeseWertInt(this.Konfigurationsdatei, extraServerKuerzel, "TIMEOUT", out err);
                if (!string.IsNullOrWhiteSpace(err)) return false;
                // A timeout below 1 becomes 180. This corrected value is not written back to the
                // file.
                if (this.ExtraServerEinstellungen.ExtraServer[indexSICHID].Timeout < 1) this.ExtraServerEinstellungen.ExtraServer[indexSICHID].Timeout = 180;

                this.ExtraServerEinstellungen.ExtraServer[indexSICHID].QuittiereAutomatisch = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, extraServerKuerzel, "AUTOQUITT", out err);
                if (!string.IsNullOrWhiteSpace(err)) return false;

                // Both limits change the entry only when the file holds a valid value. Otherwise
                // the earlier value stays.
                if (!this.SetMaximaleAnzahlAbzurufenderPackages(extraServerKuerzel, indexSICHID, out err)) return false;
                if (!this.SetMaximaleGroessePackages(extraServerKuerzel, indexSICHID, out err)) return false;
            }

            return true;
        }

        /// <summary>
        /// Maximale Anzahl aller abzurufenden Packages setzen
        /// </summary>
        /// <param name="key">Abschnitt des Extra-Servers</param>
        /// <param name="i">index</param>
        /// <param name="err">err</param>
        /// <returns>true wenn alles ok</returns>
        private bool SetMaximaleAnzahlAbzurufenderPackages(string key, int i, out string err)
        {
            //Maximaler Anzahl der abzurufenden Packages
            var val = this.konfiguration.LeseWert(this.Konfigurationsdatei, key, "MaximumPackages", out err);
            // Only a failed read is an error. An invalid value is not.
            if (!string.IsNullOrWhiteSpace(err)) return false;
            int n;
            // The value has to be a positive integer. "0", "-3" or "abc" are ignored without a
            // message.
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out n) && n > 0)
            {
                // Indexing uses the slot that was already checked by the caller.
                this.ExtraServerEinstellungen.ExtraServer[i].MaximaleAnzahlAbzurufenderPackages = n;
            }

            return true;
        }

        /// <summary>
        /// Maximale Größe der Packages
        /// </summary>
        /// <param name="key">Abschnitt des Extra-Servers</param>
        /// <param name="i">index</param>
        /// <param name="err">err</param>
        /// <returns>true wenn alles ok</returns>
        private bool SetMaximaleGroessePackages(string key, int i, out string err)
        {
            // Maximale größe der Packages
            var s = this.konfiguration.LeseWert(this.Konfigurationsdatei, key, "MaximumSize", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            if (!string.IsNullOrWhiteSpace(s))
            {
                // The suffix must be an upper-case B, K, M or G; the comparison is ordinal, so
                // "10m" is rejected.
                if (s.EndsWith("B", StringComparison.Ordinal) || s.EndsWith("K", StringComparison.Ordinal) || s.EndsWith("M", StringComparison.Ordinal) || s.EndsWith("G", StringComparison.Ordinal))
                {
                    int n;
                    // The part before the suffix must be a positive integer. "512M" passes, while
                    // "0K" or a bare "M" is ignored.
                    if (int.TryParse(s.Substring(0, s.Length - 1), out n) && n > 0)
                    {
                        // The whole string, suffix included, is stored without conversion.
                        this.ExtraServerEinstellungen.ExtraServer[i].MaximaleGroesseAbzurufenderPackages = s;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Debug Einstellungen 
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>true wenn alles ok</returns>
        private bool GetStammdatenServerEinstellungen(out string err)
        {
            // This is the only setting in the STAMMDATENSERVER section.
            this.StammdatenServerDebug = this.konfiguration.LeseWertBool(this.Konfigurationsdatei, "STAMMDATENSERVER", "DEBUGMODE", out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            return true;
        }

        /// <summary>
        /// Einlesen der Datei mit den Kennungen
        /// </summary>
        /// <param name="datei">optionaler Pfad zur der Kennungsdatei</param>
        /// <param name="err">Fehlermelder</param>
        /// <returns>true wenn die Datei gelesen wurde</returns>
        public bool GetZulaessigeDateiKennungen(string datei, out string err)
        {
            // A new object is assigned before the file is read, because AddKennung sets
            // AlleDateiKennungenSindZugelassen through this.DateiKennungen. Any earlier list and
            // flag are discarded.
            this.DateiKennungen = new DateiKennung { Kennungsdatei = datei };
            // Read errors come back through err with an empty list.
            this.DateiKennungen.Kennungen = this.LeseKennungen(this.DateiKennungen.Kennungsdatei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            // An empty list counts as an error unless the file holds the all-permitted line,
            // which is not added to the list.
            if ((this.DateiKennungen.Kennungen == null || this.DateiKennungen.Kennungen.Count == 0) && !this.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                // The message names the file that was read, here the path the caller passed in.
                err = string.Format(DakotaConstant.FormatProvider, "Die Konfigurationsdatei \"{0}\" enthält keine Kennungen!", this.DateiKennungen.Kennungsdatei);
                return false;
            }

            return true;
        }

        /// <summary>
        /// überladene Methode zum einlesen der Datei mit den Kennungen
        /// </summary>
        /// <param name="err">Fehlermelder</param>
        /// <returns>true wenn die Datei gefunden wurde</returns>
        public bool GetZulaessigeDateiKennungen(out string err)
        {
            // This overload works the same way, but always uses Kennungen.txt in
            // SystemVerzeichnis.
            this.DateiKennungen = new DateiKennung { Kennungsdatei = Path.Combine(SystemVerzeichnis, "Kennungen.txt") };
            this.DateiKennungen.Kennungen = this.LeseKennungen(this.DateiKennungen.Kennungsdatei, out err);
            if (!string.IsNullOrWhiteSpace(err)) return false;
            // As in the other overload, an empty list is accepted only if the all-permitted line
            // was found.
            if ((this.DateiKennungen.Kennungen == null || this.DateiKennungen.Kennungen.Count == 0) && !this.DateiKennungen.AlleDateiKennungenSindZugelassen)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Konfigurationsdatei \"{0}\" enthält keine Kennungen!", this.DateiKennungen.Kennungsdatei);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Lesen der Datei mit den Kennungen
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="err">err</param>
        /// <returns>Liste mit allen Kennungen</returns>
        private List<Kennung> LeseKennungen(string datei, out string err)
        {
            // err stays empty unless opening or reading the file throws.
            err = string.Empty;
            var kennungen = new List<Kennung>();
            try
            {
                // The reader detects the encoding from a byte order mark if there is one. The file
                // is closed when the block ends, including when an exception is thrown.
                using (
                    var sr = new StreamReader(datei, true))
                {
                    // The text is split on CR and LF with empty entries removed, so blank lines
                    // disappear before counting.
                    var s = sr.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    // The loop starts at index 1, so the first non-empty line is always skipped.
                    for (int i = 1; i < s.Length; i++)
                    {
                        this.AddKennung(s[i], ref kennungen);
                    }
                }
            }
            catch (Exception exception)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Konfigurationsdatei \"{0}\" kann nicht gelesen werden! {1}", datei, exception.Message);
                // Any exception, for example a missing file, produces an empty list together with
                // a message that includes the exception text.
                return Enumerable.Empty<Kennung>().ToList();
            }

            return kennungen;
        }

        /// <summary>
        /// fügt einen Eintrag zu Liste mit den erlaubten Kennungen hinzu.
        /// Eine Zeile hat das Format Verfahrenskennung;Dateimuster;Variante (10 oder 30).
        /// Die Zeile *;*;* lässt alle Dateikennungen zu.
        /// </summary>
        /// <param name="s">Eine Zeile aus Kennungen.txt</param>
        /// <param name="kennungen">hierein soll der Eintrag aufgenommen werden</param>
        private void AddKennung(string s, ref List<Kennung> kennungen)
        {
            // Blank lines are ignored without changing anything.
            if (string.IsNullOrWhiteSpace(s)) return;

            var alleDateiKennungenSindZugelassen = false;
            // Splitting with None keeps empty fields, so in "A;;10" the pattern field is empty and
            // the line is dropped below.
            var splittedZeile = s.Split(new[] { ';' }, StringSplitOptions.None);
            var kennung = new Kennung();

            // Only the first three fields are looked at. Any further fields are ignored.
            for (int i = 0; i < Math.Min(splittedZeile.Length, 3); i++)
            {
                switch (i)
                {
                    case 0:
                        // The identifier and the pattern are trimmed, but the variant field is
                        // compared as it stands.
                        kennung.VerfahrensKennung = splittedZeile[i].Trim();
                        break;
                    case 1:
                        kennung.DateiMuster = splittedZeile[i].Trim();
                        break;
                    case 2:
                        // Only the exact text "10" or "30" selects a variant. A variant field with
                        // spaces, such as " 10", gets Keine.
                        if (string.Compare(splittedZeile[i], "10", StringComparison.OrdinalIgnoreCase) == 0)
                            kennung.DakotaVariante = Variante.DakotaVariante.Variante10;
                        else if (string.Compare(splittedZeile[i], "30", StringComparison.OrdinalIgnoreCase) == 0)
                            kennung.DakotaVariante = Variante.DakotaVariante.Variante30;
                        else if (string.Compare(splittedZeile[i], "*", StringComparison.OrdinalIgnoreCase) == 0)
                            alleDateiKennungenSindZugelassen = true;
                        else
                            kennung.DakotaVariante = Variante.DakotaVariante.Keine;
                        break;
                    default:
                        continue;

                }
            }

            // All three fields have to be "*", as in "*;*;*". Only then is
            // AlleDateiKennungenSindZugelassen set on the current DateiKennungen.
            if (alleDateiKennungenSindZugelassen &&
                string.Compare(kennung.VerfahrensKennung, "*", StringComparison.OrdinalIgnoreCase) == 0 &&
                string.Compare(kennung.DateiMuster, "*", StringComparison.OrdinalIgnoreCase) == 0)
                this.DateiKennungen.AlleDateiKennungenSindZugelassen = true;
            // Lines without an identifier or pattern, or with variant Keine, are not added.
            if (string.IsNullOrWhiteSpace(kennung.VerfahrensKennung) || string.IsNullOrWhiteSpace(kennung.DateiMuster) || kennung.DakotaVariante == Variante.DakotaVariante.Keine)
                return;

            // Duplicates are not checked, so a repeated line produces two entries.
            kennungen.Add(kennung);
        }

        #endregion

        #region schreiben

        /// <summary>
        /// überladene Methode zum Schreiben der allgemeinen Konfiguration
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Bei ture wurde korektt geschrieben</returns>
        public bool SetAllgemein(string datei, out string err)
        {
            // This receives the path that SetConfigurationFile resolves for writing.
            string filename;
            // Write access is requested here. On failure nothing is written and err comes from
            // SetConfigurationFile.
            if (!SetConfigurationFile(this.konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Schreiben, out filename, out err)) return false;
            // Every helper below writes to this resolved file.
            this.Konfigurationsdatei = filename;

            // The groups are written in this order. If one fails, the groups before it are already
            // in the file and the ones after it are not written.
            if (!this.SetAllgemeinOther(out err)) return false;
            if (!this.SetAllgemeinStammdaten(out err)) return false;
            if (!this.SetAllgemeinBackup(out err)) return false;
            if (!this.SetAllgemeinEmail(out err)) return false;
            if (!this.SetAllgemeinExtra(out err)) return false;
            if (!this.SetAllgemeinProtokoll(out err)) return false;
            if (!this.SetAllgemeinArchiv(out err)) return false;
            return true;
        }

        /// <summary>
        /// allgemeine Optionen schreiben
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>Bei return true wurde korrekt geschrieben</returns>
        private bool SetAllgemeinOther(out string err)
        {
            // Each value goes to the file immediately. A failed write is wrapped with SetErr and
            // ends the group.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "WARNTAGE", this.Optionen.TageVorAblaufDesZertifikatsHinweisen, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // After a successful read, the character set is upper case, so it is written in upper
            // case.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "ZEICHENSATZ", this.Optionen.ZeichensatzAuftragssatzdatei, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "KEYPROOF", this.Optionen.PruefeIdAufGueltigkeit, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "SHOW_VERWRUECK_MENU", this.Optionen.RueckmeldungenVerwaltenImMenueAnzeigen, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // IGNOREKENNUNGEN is the key from which GetOptionenVerarbeiten reads PruefeKennungen.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "IGNOREKENNUNGEN", this.Optionen.PruefeKennungen, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // The following three options are written only for Variante10, just as they are read
            // only for it.
            if (this.konfiguration.DakotaVariante != Variante.DakotaVariante.Variante10) return true;

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "GENVSNRFILE", this.Optionen.ErzeugeVersicherungsnummerDatei, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "SHOWVSNRDIALOG", this.Optionen.ZeigeVersicherungsnummerDialogAn, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // SHOW_STATAB_MENU is written here, while SetAllgemeinExtra writes the other
            // status-query keys.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "SHOW_STATAB_MENU", this.Optionen.StatusabfrageErstellenImMenueAnzeigen, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            return true;
        }

        /// <summary>
        /// allgemeine Optionen zu den StammDaten
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>Bei return true wurde korrekt geschrieben</returns>
        private bool SetAllgemeinStammdaten(out string err)
        {
            //wenn keine Rückfrage gewünscht wird
            int i;
            // This reverses the STAMMCONFIG switch. The disabled flag wins: if both flags are
            // true, -1 is written. Then comes 0 for program start, and otherwise the number of
            // days.
            if (this.Optionen.HinweisAufStammdatenupdateDeaktiviert) i = -1;
            else if (this.Optionen.StammdatenupdateBeimProgrammstart) i = 0;
            else i = this.Optionen.HinweisAufStammdatenupdateAlleTage;
            // The value written is the single number that GetOptionenStammdatenUpdate splits up
            // again.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "STAMMCONFIG", i, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "STAMMINFO", this.Optionen.HinweisAufStammdatenupdateZuletztAm, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "STAMMUPDATE", this.Optionen.StammdatenupdateZuletztAusgefuehrtAm, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "STAMMDATENVERSION", this.Optionen.StammdatenVersion, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // UPDATEINFO is written here, although GetOptionenAllgemein is where it is read.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "UPDATEINFO", this.Optionen.HinweisAufProgrammupdateZuletztAm, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            return true;
        }

        /// <summary>
        /// allgemeine Optionen für das Backup
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>Bei return true wurde korrekt geschrieben</returns>
        private bool SetAllgemeinBackup(out string err)
        {
            // The backup keys mirror the ones GetOptionenBackup reads.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "BACKUP_MIT_ARCHIV", this.Optionen.BackupMitArchiv, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "LETZTESBACKUP", this.Optionen.BackupZuletztAusgefuehrtAm, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "HINWEISAUFBACKUP", this.Optionen.HinweisAufBackupZuletztAm, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // A disabled hint sets the interval to 0, both in Optionen and in the file. Reading
            // turns 0 back into disabled.
            if (this.Optionen.HinweisAufBackupDeaktiviert) this.Optionen.BackupIntervallInTagen = 0;
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "BACKUPINTERVALL", this.Optionen.BackupIntervallInTagen, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false; ;
            }

            return true;
        }

        /// <summary>
        /// Email rund um Blindkopien
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>Bei return true wurde korrekt geschrieben</returns>
        private bool SetAllgemeinEmail(out string err)
        {
            // The BCC flag is written separately from the address list.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "BCCSEND", this.Optionen.BlindkopienVersenden, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // Addresses are joined with ";", the separator that GetOptionenEmail splits on. Two
            // entries give "first;second", with no separator at the end.
            var sb = new StringBuilder(string.Empty);
            // A null list writes an empty string instead of throwing.
            if (this.Optionen.BlindkopienEmpfaenger != null)
            {
                foreach (EmailAdresse email in this.Optionen.BlindkopienEmpfaenger)
                {
                    if (sb.Length != 0) sb.Append(";");
                    sb.Append(email.Adresse);
                }
            }

            // An empty list also writes an empty string, which reads back as no recipients.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "BCCEMAIL", sb.ToString(), out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "SHOWTXTDATEI", this.Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "SHOWMAILPROG", this.Optionen.EmailStandardProgrammAnzeigen, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Eigenschaften von Extra
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>Bei return true wurde korrekt geschrieben</returns>
        private bool SetAllgemeinExtra(out string err)
        {
            // For other variants, none of the extra or status-query keys are written and err is
            // left empty.
            if (this.konfiguration.DakotaVariante != Variante.DakotaVariante.Variante10)
            {
                err = string.Empty;
                return true;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "GEN_STATUSABFRAGE", this.Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "FILE_PROOF", this.Optionen.PruefeRueckgemeldeteDateien, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "FILE_PROOF_DAYS", this.Optionen.RueckgemeldeteDateienAelterAls, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // This writes the value that GetOptionenAllgemein may have set to 20 when the file
            // held 0 or less.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "MAXIMALEDATEIGROESSEEXTRA", this.Optionen.MaximaleDateiGroesseBeiExtra, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // The per-server sections are written last and only when this point is reached.
            if (!this.SetExtraServerEinstellungen(out err)) return false;
            return true;
        }

        /// <summary>
        /// Optionen zur allgemeinen Benutzung
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>Bei return true wurde korrekt geschrieben</returns>
        private bool SetAllgemeinProtokoll(out string err)
        {
            // The short-log values are written as they are held. CorrectOptionKurzProtokoll runs
            // only when reading, so values out of range are corrected on the next GetAllgemein.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_SCHREIBEN_DEAKTIVIEREN", this.Optionen.KurzprotokollSchreibenDeaktivieren, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_BEGRENZEN", this.Optionen.KurzprotokollBegrenzen, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // The maximum and the rest are written as two separate keys, with the maximum first.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_MAXANZAHL", this.Optionen.KurzprotokollMaximaleAnzahl, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_RESTANZAHL", this.Optionen.KurzprotokollRestAnzahl, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Optionen zur Archivierung
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>Bei return true wurde korrekt geschrieben</returns>
        private bool SetAllgemeinArchiv(out string err)
        {
            // The archive flag is written first, because the rule below depends on it.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "DATEIEN_ARCHIVIEREN", this.Optionen.DateienArchivieren, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // The same rule as when reading: with archiving off, the delete flag is forced to
            // false before it is written.
            if (!this.Optionen.DateienArchivieren) this.Optionen.ArchivierteDateienLoeschen = false;
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "ARCHIVIERTE_DATEIEN_LOESCHEN", this.Optionen.ArchivierteDateienLoeschen, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // This is written as held. Reading later replaces values below 1 with 30.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "OPTIONEN", "ARCHIVIERTE_DATEIEN_LOESCHEN_NACH", this.Optionen.ArchivierteDateienLoeschenNach, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            return true;
        }

        /// <summary>
        /// schreibt die Extra Server einstellungen
        /// </summary>
        /// <param name="err">err</param>
        /// <returns>Bei return true wurde korrekt geschrieben</returns>
        private bool SetExtraServerEinstellungen(out string err)
        {
            // When called from SetAllgemeinExtra, the variant is already Variante10, so this only
            // matters for other callers.
            if (this.konfiguration.DakotaVariante != Variante.DakotaVariante.Variante10)
            {
                err = string.Empty;
                return true;
            }

            err = string.Empty;
            // Every list entry whose type matches a valid server is written. The write does not
            // use GetIndex or skip KV264 the way reading does.
            foreach (DakotaConstant.Extra.ExtraServerType valExtraServerType in DakotaConstant.Extra.GetValidExtraServer())
            {
                for (int i = 0; i < this.ExtraServerEinstellungen.ExtraServer.Count; i++)
                {
                    // Entries are matched by scanning the whole list. An entry whose type is not
                    // among the valid servers is never written.
                    if (this.ExtraServerEinstellungen.ExtraServer[i].ExtraServer != valExtraServerType) continue;
                    // The section name is built the same way as when reading, so both sides use
                    // the same EXTRA_ section.
                    var extraServerKuerzel = "EXTRA_" + DakotaConstant.Extra.GetExtraServerKuerzel(valExtraServerType);
                    // Timeout and AUTOQUITT are the two per-server values written here.
                    if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, extraServerKuerzel, "TIMEOUT", this.ExtraServerEinstellungen.ExtraServer[i].Timeout, out err))
                    {
                        err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                        return false;
                    }

                    if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, extraServerKuerzel, "AUTOQUITT", this.ExtraServerEinstellungen.ExtraServer[i].QuittiereAutomatisch, out err))
                    {
                        err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Versionsinformationen des Programms in die Konfigurationsdatei schreibem
        /// </summary>
        /// <param name="datei">String - Pfad zur Konfigurationsdatei</param>
        /// <param name="versionsInformation">VersionsInformation - die Versionsinformationen</param>
        /// <param name="err">err</param>
        /// <returns>Bei return true wurde korrekt geschrieben</returns>
        public bool SetVersion(string datei, VersionsInformation versionsInformation, out string err)
        {
            // This receives the path resolved for writing the version section.
            string filename;
            // The file is resolved and stored before versionsInformation is checked, so
            // Konfigurationsdatei changes even if a check below fails.
            if (!SetConfigurationFile(this.konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Schreiben, out filename, out err)) return false;
            this.Konfigurationsdatei = filename;
            // All four version strings must be non-blank before anything is written. If any check
            // fails, the VERSION section stays as it was.
            if (versionsInformation == null)
            {
                err = "Die Versionsinformationen sind leer!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(versionsInformation.Assistent))
            {
                err = "Die Versionsinformation des Assistenten ist leer!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(versionsInformation.Dakota))
            {
                err = "Die Versionsinformation von dakota ist leer!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(versionsInformation.Zertifikatsverwaltung))
            {
                err = "Die Versionsinformation der Zertifiktsverwaltung ist leer!";
                return false;
            }

            if (string.IsNullOrWhiteSpace(versionsInformation.Build))
            {
                err = "Die Build-Information ist leer!";
                return false;
            }

            this.Konfigurationsdatei = filename;
            // The four keys are written in order. If a later write fails, the keys already written
            // remain in the file.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "VERSION", "ASSISTENT", versionsInformation.Assistent, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "VERSION", "DAKOTA", versionsInformation.Dakota, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "VERSION", "ZERTPROFILE", versionsInformation.Zertifikatsverwaltung, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            // BUILD is the last value written. The method returns true only after all four writes
            // have succeeded.
            if (!this.konfiguration.SchreibeWert(this.Konfigurationsdatei, "VERSION", "BUILD", versionsInformation.Build, out err))
            {
                err = this.konfiguration.SetErr(this.Konfigurationsdatei, err);
                return false;
            }

            return true;
        }

        #endregion

        #endregion
    }
}
