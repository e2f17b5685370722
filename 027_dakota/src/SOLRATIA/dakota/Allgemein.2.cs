/*
 * Loads and saves the general program settings held in a per-user configuration file, using the
 * section and key reader and writer of the shared Konfiguration object. GetAllgemein fixes the
 * file path and lets Verzeichnis read its directories. It then fills Optionen, the per-server
 * eXTra settings and the master-data debug flag, and can also read the allowed file identifiers
 * from a separate semicolon-separated text file. Every read stops at the first problem and hands
 * it back as error text, and several values are clamped to limits and written back at once.
 * SetAllgemein and SetVersion write the in-memory state back to the stored file or to a given one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Klasse für Einstellungsdaten
    /// </summary>
    public class Allgemein
    {
        /// <summary>
        /// Shared configuration access that supplies the system directories, the program variant,
        /// the logger and every key read and write; the getters SystemVerzeichnis and
        /// Konfigurationsdatei both depend on it.
        /// </summary>
        private readonly Konfiguration _konfiguration;            // Konfiguration

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="konfiguration">Konfiguration</param>
        public Allgemein(Konfiguration konfiguration)
        {
            _konfiguration = konfiguration;

            // Verzeichnis must exist before the directory-check properties are set at the end of
            // the constructor, because their setters forward the value to it; setting them first
            // would throw a NullReferenceException.
            Verzeichnis = new Verzeichnis(_konfiguration);

            // Starts with a 10-day certificate warning and an empty Bcc list. GetOptionen adds
            // parsed addresses to this list instead of creating one, so the list must not be null.
            Optionen = new EinstellungenOptionen
            {
                TageVorAblaufDesZertifikatsHinweisen = 10,
                BlindkopienEmpfaenger = new List<EmailAdresse>()
            };
            // Created once and never replaced, since the property has no setter;
            // GetExtraServerEinstellungen and SetExtraServerEinstellungen only work on its
            // ExtraServer entries.
            ExtraServerEinstellungen = new ExtraEinstellungen();

            // Until an identifier file has been read, no identifiers are known and the allow-all
            // flag is off, so nothing counts as permitted.
            DateiKennungen = new DateiKennung
                                  {
                                      // Liste der Kennungen löschen
                                      AlleDateiKennungenSindZugelassen = false,
                                      Kennungen = new List<Kennung>()
                                  };
            // Both directory checks and the reading of identifiers default to on; a caller can
            // turn them off before calling GetAllgemein.
            VerzeichnisseBeimLesenPruefen = true;
            VerzeichnisseBeimSchreibenPruefen = true;
            KennungenLesen = true;
        }

        #region Getter / Setter

        /// <summary>
        /// Gibt des System-Verzeichnis zurück
        /// </summary>
        public string SystemVerzeichnis
        {
            // Read from the configuration on every access rather than copied, so it follows any
            // change made there.
            get { return _konfiguration.SystemVerzeichnis; }
        }

        /// <summary>
        /// wurde das Zertifikatspasswort abgefragt?
        /// </summary>
        public bool ZertifikatsKenwortAbgefragt { get; set; }

        /// <summary>
        /// Holds the directory settings read in GetAllgemein; the two check flags of this class are
        /// copied into it by their setters and again right before the read.
        /// </summary>
        public Verzeichnis Verzeichnis { get; set; }

        /// <summary>
        /// After GetOptionen this holds the values of section OPTIONEN plus a few keys from other
        /// sections; SetAllgemein writes its values back from here.
        /// </summary>
        public EinstellungenOptionen Optionen { get; set; }

        public ExtraEinstellungen ExtraServerEinstellungen { get; }

        /// <summary>
        /// Replaced by a new instance on each GetZulaessigeDateiKennungen call, so any reference
        /// kept elsewhere still points at the older list.
        /// </summary>
        public DateiKennung DateiKennungen { get; private set; }

        /// <summary>
        /// Kept here as well as in Verzeichnis, so GetAllgemein can push the value again right
        /// before Verzeichnis reads its directories.
        /// </summary>
        private bool _verzeichnisseBeimLesenPruefen;
        /// <summary>
        /// <para>gesetzt werden kann nach get_allgemein oder solange Konfigurationsdatei nicht gesetzt ist</para>
        /// <para>die Standard-Kindverzeichnisse werden auf <c>false</c> gesetzt</para>
        /// </summary>
        public bool VerzeichnisseBeimLesenPruefen
        {
            // Private getter: only this class reads the flag back, in GetAllgemein.
            private get { return _verzeichnisseBeimLesenPruefen; }
            set
            {
                // Stored locally and forwarded at once, so Verzeichnis stays in step even when the
                // flag is set after GetAllgemein has run.
                _verzeichnisseBeimLesenPruefen = value;
                // bei get_allgemein() wird Konfigurationsdatei gesetzt
                Verzeichnis.VerzeichnisseBeimLesenPruefen = value;
            }
        }

        private bool _verzeichnisseBeimSchreibenPruefen;
        /// <summary>
        /// <para>gesetzt werden kann nach get_allgemein() oder solange Konfigurationsdatei nicht gesetzt ist</para>
        /// <para>die Standard-Kindverzeichnisse werden auf <c>false</c> gesetzt</para>
        /// </summary>
        public bool VerzeichnisseBeimSchreibenPruefen
        {
            private get { return _verzeichnisseBeimSchreibenPruefen; }
            set
            {
                // Same pattern as the read check: stored here and passed straight on to
                // Verzeichnis.
                _verzeichnisseBeimSchreibenPruefen = value;
                // bei get_allgemein() wird Konfigurationsdatei gesetzt
                Verzeichnis.VerzeichnisseBeimSchreibenPruefen = value;
            }
        }

        /// <summary>
        /// Write-only from outside. When false, GetAllgemein skips the identifier file and
        /// DateiKennungen keeps whatever it held before.
        /// </summary>
        public bool KennungenLesen { private get; set; }

        /// <summary>
        /// Set only by GetStammdatenServerEinstellungen, from key DEBUGMODE in section
        /// STAMMDATENSERVER.
        /// </summary>
        public bool StammdatenServerDebug { get; private set; }

        /// <summary>
        /// Empty until GetAllgemein, SetAllgemein or SetVersion stores a path.
        /// </summary>
        private string _konfigurationsdatei;
        private string Konfigurationsdatei
        {
            get
            {
                // An explicitly stored path always takes precedence over the derived default.
                if (!string.IsNullOrEmpty(_konfigurationsdatei))
                    return _konfigurationsdatei;

                // The default location is the client system directory when one is configured,
                // otherwise the general system directory.
                var datei = !string.IsNullOrEmpty(_konfiguration.ClientSystemVerzeichnis) ?
                            _konfiguration.ClientSystemVerzeichnis :
                            _konfiguration.SystemVerzeichnis;

                // The file name carries the current operating-system user name, so each user gets
                // a separate settings file; for example, directory D and user name U give
                // D\Konfig.U.
                return Path.Combine(datei, "Konfig." + Environment.UserName);
            }
            set { _konfigurationsdatei = value; }
        }
        #endregion

        #region get_allgemein

        /// <summary>
        /// Methode zum Lesen der Einstellungsdatei
        /// </summary>
        /// <param name="file">Einstellungsdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Ok-Status</returns>
        public bool GetAllgemein(string file, out string err)
        {
            // Prüfen ob die Konfigurationsdatei existiert
            if (!_konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.ZugriffEnum.Lesen))
            {
                // The check takes the path by reference, so the message shows the path as it
                // stands after the check.
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht " +
                                                                 "oder der Zugriff auf die Datei ist nicht möglich!", file);
                return false;
            }
            // Stored before any key is read, because every Get helper reads from
            // Konfigurationsdatei and not from the parameter.
            Konfigurationsdatei = file;

            // Pushes the current check flags again right before Verzeichnis reads its directories,
            // so values set before this call apply to the read. Errors from GetVerzeichnis are
            // returned as they are, without the file-name wrapping used for the later steps.
            Verzeichnis.VerzeichnisseBeimLesenPruefen = VerzeichnisseBeimLesenPruefen;
            Verzeichnis.VerzeichnisseBeimSchreibenPruefen = VerzeichnisseBeimSchreibenPruefen;
            if (!Verzeichnis.GetVerzeichnis(out err))
                return false;

            if (!GetOptionen(out err))
            {
                // GetErr combines the settings file path with the helper's message, so the caller
                // can see which file could not be read.
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!GetExtraServerEinstellungen(out err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!GetStammdatenServerEinstellungen(out err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            if (KennungenLesen)
                if (!GetZulaessigeDateiKennungen(out err))
                {
                    // Identifiers come from a separate file in the system directory, so the error
                    // names that file and not the settings file.
                    err = _konfiguration.GetErr(Path.Combine(SystemVerzeichnis, "Kennungen.txt"), err);
                    return false;
                }

            // True only when every step succeeded. A failing step returns at once, and properties
            // assigned by earlier steps keep their new values.
            return true;
        }

        /// <summary>
        /// Methode zum lesen der Option-Einstellungen
        /// </summary>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Ok-Status</returns>
        private bool GetOptionen(out string err)
        {
            // Hinweis auf Ablauf des Zertifikats x Tage vorher
            Optionen.TageVorAblaufDesZertifikatsHinweisen = _konfiguration.LeseWertInt(Konfigurationsdatei, "OPTIONEN",
                                                                                       "WARNTAGE", out err);
            // Each read reports trouble through err and not through its return value, so a
            // non-empty err after any call ends this method at once.
            if (!string.IsNullOrEmpty(err))
                return false;

            // Versendereihenfolge ist entfallen
            _konfiguration.LoescheWert(Konfigurationsdatei, "OPTIONEN", "REIHENFOLGE", out err);

            // Hinweis auf Stammdatenupdate
            var st = _konfiguration.LeseWertInt(Konfigurationsdatei, "OPTIONEN", "STAMMCONFIG", out err);
            if (!string.IsNullOrEmpty(err))
                return false;
            // STAMMCONFIG encodes three modes. -1 means never remind, 0 means update at program
            // start, and a positive n means remind every n days. For example, 7 stores 7 as the
            // day count and sets neither flag, while -5 is rejected below.
            switch (st)
            {
                case -1:
                    Optionen.HinweisAufStammdatenupdateDeaktiviert = true;
                    Optionen.HinweisAufStammdatenupdateAlleTage = st;
                    break;

                case 0:
                    Optionen.StammdatenupdateBeimProgrammstart = true;
                    Optionen.HinweisAufStammdatenupdateAlleTage = st;
                    break;

                default:
                    // Only values below -1 arrive here as negatives, because -1 itself is handled
                    // by its own case.
                    if (st < 0)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Der Wert \"{0}\" für den Hinweis auf das Stammdatenupdate ist ungültig", st);
                        return false;
                    }
                    else
                        Optionen.HinweisAufStammdatenupdateAlleTage = st;
                    break;
            }

            // STAMMINFO holds the date of the last master-data reminder and STAMMUPDATE the date
            // of the last update run; both are read as dates, and a value that cannot be read ends
            // the method.
            Optionen.HinweisAufStammdatenupdateZuletztAm = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "OPTIONEN", "STAMMINFO", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            Optionen.StammdatenupdateZuletztAusgefuehrtAm = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "OPTIONEN", "STAMMUPDATE", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // The master-data version is kept as plain text and is not interpreted here.
            Optionen.StammdatenVersion = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "STAMMDATENVERSION", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Hinweis auf Programmupdate
            Optionen.HinweisAufProgrammupdateZuletztAm = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "OPTIONEN", "UPDATEINFO", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Backup alle x Tage
            Optionen.BackupMitArchiv = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "BACKUP_MIT_ARCHIV", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Date of the last backup run, followed by the date of the last backup reminder.
            Optionen.BackupZuletztAusgefuehrtAm = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "OPTIONEN", "LETZTESBACKUP", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            Optionen.HinweisAufBackupZuletztAm = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "OPTIONEN", "HINWEISAUFBACKUP", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            Optionen.BackupIntervallInTagen = _konfiguration.LeseWertInt(Konfigurationsdatei, "OPTIONEN", "BACKUPINTERVALL", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // An interval of 0 also serves as the switch that turns off the backup reminder.
            // SetAllgemein reverses this by writing 0 when the reminder is off.
            Optionen.HinweisAufBackupDeaktiviert = Optionen.BackupIntervallInTagen == 0;

            // Sendung per Email
            Optionen.BlindkopienVersenden = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "BCCSEND", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Blindkopien der Emails an
            var p = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "BCCEMAIL", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Splits on semicolons and drops empty parts, so "a@x;;b@y;" gives two recipients.
            // Each part is passed unchanged to EmailAdresse and appended to the existing list.
            var c = p.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var t in c)
            {
                var a = new EmailAdresse(t);
                Optionen.BlindkopienEmpfaenger.Add(a);
            }

            // Anzeige von Textdateien
            Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "SHOWTXTDATEI", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Anzeige des Standard-E-Mail-Programms
            Optionen.EmailStandardProgrammAnzeigen = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "SHOWMAILPROG", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Delegated so the charset name can be checked against the enum; the helper sets err
            // for an unknown name.
            Optionen.ZeichensatzAuftragssatzdatei = GetZeichensatzAuftragssatzdatei(out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // These keys are read only for variant 10, and other variants keep the property's
            // previous value. The err check that follows then sees the err left empty by the last
            // successful read.
            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
                Optionen.ErzeugeVersicherungsnummerDatei = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "GENVSNRFILE", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
                Optionen.ZeigeVersicherungsnummerDialogAn = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "SHOWVSNRDIALOG", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Variante ID-Prüfung abschalten
            p = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "KEYPROOF", out err);
            // nur wenn der Wert vorhanden ist, prüfen
            Optionen.PruefeIdAufGueltigkeit = string.IsNullOrEmpty(p) || _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "KEYPROOF", out err);
            // An empty KEYPROOF entry leaves the ID check on. Only a present value is parsed as a
            // boolean, and this check covers that parse.
            if (!string.IsNullOrEmpty(err))
                return false;

            // Variant 10 only: whether an extra status query is generated at program start.
            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
                Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "GEN_STATUSABFRAGE", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Variant 10 only: the check of returned files and, next, its age threshold in days.
            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
                Optionen.PruefeRueckgemeldeteDateien = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "FILE_PROOF", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
                Optionen.RueckgemeldeteDateienAelterAls = _konfiguration.LeseWertInt(Konfigurationsdatei, "OPTIONEN", "FILE_PROOF_DAYS", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Variant 10 only: whether the status-query item appears in the menu.
            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
                Optionen.StatusabfrageErstellenImMenueAnzeigen = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "SHOW_STATAB_MENU", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Unlike its neighbours, this menu option is read for every variant.
            Optionen.RueckmeldungenVerwaltenImMenueAnzeigen = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "SHOW_VERWRUECK_MENU", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Variante Kennungsprüfung abschalten
            p = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "IGNOREKENNUNGEN", out err);
            // nur wenn der Wert gesetzt ist prüfen
            Optionen.PruefeKennungen = string.IsNullOrEmpty(p) || _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "IGNOREKENNUNGEN", out err);
            // Same pattern as KEYPROOF: an empty IGNOREKENNUNGEN entry yields true for
            // PruefeKennungen, and a present value is parsed and taken as it is.
            if (!string.IsNullOrEmpty(err))
                return false;

            // Kryptologie-Schnittstelle
            p = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "CRYPTAPI", out err);
            // Only "50", compared without regard to case, is accepted. Any other text, including
            // an empty or missing entry, ends the read with an error that names the value.
            if (string.Compare(p, "50", StringComparison.OrdinalIgnoreCase) == 0)
                Optionen.CryptApi = VerschluesselungsApi.CrapHealth50;
            else
            {
                err = string.Format(StringHelper.FormatProvider, "Die Kryptographie-Schnittstelle \"{0}\" wird nicht unterstützt!", p);
                return false;
            }
            if (!string.IsNullOrEmpty(err))
                return false;

            // Logging is skipped when no logger is configured.
            _konfiguration.Logger?.Debug(string.Format(StringHelper.FormatProvider, "verwende Kryptographie-Schnittstelle \"{0}\"", Optionen.CryptApi));

            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
            {
                // Variant 10 only. A size of zero or less falls back to 20 in memory only, so the
                // file keeps its entry until SetAllgemein writes it.
                Optionen.MaximaleDateiGroesseBeiExtra = _konfiguration.LeseWertInt(Konfigurationsdatei, "OPTIONEN", "MAXIMALEDATEIGROESSEEXTRA", out err);
                if (!string.IsNullOrEmpty(err))
                    return false;

                if (Optionen.MaximaleDateiGroesseBeiExtra <= 0)
                    Optionen.MaximaleDateiGroesseBeiExtra = 20;
            }

            // Variante für Datei verschicken anzeigen
            p = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "SHOWFTP", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // wenn der Wert gesetzt ist, prüfen 
            if (!string.IsNullOrEmpty(p))
            {
                // SHOWFTP is parsed only when it is present, so an absent key keeps the property's
                // existing default.
                Optionen.UebertragungsArtFtpAnzeigen = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "SHOWFTP", out err);
                if (!string.IsNullOrEmpty(err))
                    return false;
            }

            // Debug modus für ostcom
            Optionen.OstcDebug = _konfiguration.LeseWertBool(Konfigurationsdatei, "OSTC_DEBUG", "DEBUGMODE", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Variante euBP-Schnittstellenversion
            Optionen.euBPSchnittstellenVersion = _konfiguration.LeseWert(Konfigurationsdatei, "EUBP", "DSVERSION", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // An empty interface version becomes "2.1.0" in memory; the file is not updated here.
            if (string.IsNullOrEmpty(Optionen.euBPSchnittstellenVersion))
                Optionen.euBPSchnittstellenVersion = "2.1.0";

            // Variante für KURZPROTOKOLL_SCHREIBEN_DEAKTIVIEREN - auf den Standardfall einstellen
            p = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_SCHREIBEN_DEAKTIVIEREN", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            if (!string.IsNullOrEmpty(p))
            {
                // Parsed only when present, so a missing key keeps the standard setting.
                Optionen.KurzprotokollSchreibenDeaktivieren = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_SCHREIBEN_DEAKTIVIEREN", out err);
                if (!string.IsNullOrEmpty(err))
                    return false;
            }

            p = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_BEGRENZEN", out err);
            if (!string.IsNullOrEmpty(err))
                return false;
            // wenn nicht gesetzt, dann default
            if (!string.IsNullOrEmpty(p))
            {
                // Same rule: the limit switch changes only when the key holds a value.
                Optionen.KurzprotokollBegrenzen = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_BEGRENZEN", out err);
                if (!string.IsNullOrEmpty(err))
                    return false;
            }

            Optionen.KurzprotokollMaximaleAnzahl = _konfiguration.LeseWertInt(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_MAXANZAHL", out err);
            if (!string.IsNullOrEmpty(err))
                return false;
            // The maximum is clamped to 500 through 5250, and a clamped value is written straight
            // back so the file agrees. For example, 9000 becomes 5250 and 0 becomes 500.
            if (Optionen.KurzprotokollMaximaleAnzahl > 5250)
            {
                Optionen.KurzprotokollMaximaleAnzahl = 5250;
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_MAXANZAHL", Optionen.KurzprotokollMaximaleAnzahl, out err))
                {
                    // SetErr wraps a failed write with the file name, as GetErr does for reads.
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }
            if (Optionen.KurzprotokollMaximaleAnzahl < 500)
            {
                Optionen.KurzprotokollMaximaleAnzahl = 500;
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_MAXANZAHL", Optionen.KurzprotokollMaximaleAnzahl, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }

            Optionen.KurzprotokollRestAnzahl = _konfiguration.LeseWertInt(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_RESTANZAHL", out err);
            if (!string.IsNullOrEmpty(err))
                return false;
            // The remaining count must be at least 250 and is saved when raised.
            if (Optionen.KurzprotokollRestAnzahl < 250)
            {
                Optionen.KurzprotokollRestAnzahl = 250;
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_RESTANZAHL", Optionen.KurzprotokollRestAnzahl, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }
            // The remaining count must stay at least 250 below the maximum. With maximum 600 and
            // remainder 400, 400+250=650 exceeds 600, so the remainder becomes 350 and is saved.
            // The maximum is already at least 500 here, so the result never drops below 250.
            if (Optionen.KurzprotokollRestAnzahl + 250 > Optionen.KurzprotokollMaximaleAnzahl)
            {
                Optionen.KurzprotokollRestAnzahl = Optionen.KurzprotokollMaximaleAnzahl - 250;
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_RESTANZAHL", Optionen.KurzprotokollRestAnzahl, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }

            // Variante für VERZEICHNISAUSGABE_MIT_NUTZDATENDATEI - auf den Standardfall einstellen
            p = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "VERZEICHNISAUSGABE_MIT_NUTZDATENDATEI", out err);
            if (!string.IsNullOrEmpty(err))
                return false;
            // wenn nicht gesetzt, dann default
            if (!string.IsNullOrEmpty(p))
            {
                // Parsed only when the key holds a value; otherwise the standard setting stays.
                Optionen.VerzeichnisAusgabeMitNutzdatenDatei = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "VERZEICHNISAUSGABE_MIT_NUTZDATENDATEI", out err);
                if (!string.IsNullOrEmpty(err))
                    return false;
            }

            // beim Empfangen prüfen, ob Absender in der Benutzungsinformationsdatei als erlaubt eingetragen ist
            Optionen.AbsenderPruefen = true;
            // Sender checking defaults to on and changes only when the key holds a value.
            p = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "ABSENDER_PRUEFEN", out err);
            if (!string.IsNullOrEmpty(err))
                return false;
            if (!string.IsNullOrEmpty(p))
            {
                Optionen.AbsenderPruefen = _konfiguration.LeseWertBool(Konfigurationsdatei, "OPTIONEN", "ABSENDER_PRUEFEN", out err);
                if (!string.IsNullOrEmpty(err))
                    return false;
            }

            // Dateien vor einem Versand archivieren
            Optionen.DateienArchivieren = true;
            // archivierte eintreffende Dateien löschen aktiviert
            Optionen.ArchivierteDateienLoeschen = false;
            // archivierte eintreffende Dateien werden nach 30 Tagen gelöscht
            Optionen.ArchivierteDateienLoeschenNach = 30;

            // When a key is empty the defaults set just above apply. A present value is parsed
            // from the already read text p through the LeseWertBool overload and is not read from
            // the file a second time.
            p = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "DATEIEN_ARCHIVIEREN", out err);
            if (!string.IsNullOrEmpty(err))
                return false;
            if (!string.IsNullOrEmpty(p))
            {
                // Dateien vor einem Versand archivieren
                Optionen.DateienArchivieren = _konfiguration.LeseWertBool(p, out err);
                if (!string.IsNullOrEmpty(err))
                    return false;
            }
            p = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "ARCHIVIERTE_DATEIEN_LOESCHEN", out err);
            if (!string.IsNullOrEmpty(err))
                return false;
            if (!string.IsNullOrEmpty(p))
            {
                // archivierte eintreffende Dateien löschen aktivieren
                Optionen.ArchivierteDateienLoeschen = _konfiguration.LeseWertBool(p, out err);
                if (!string.IsNullOrEmpty(err))
                    return false;
            }

            // wenn die Option, Dateien vor einem Versand zu archivieren nicht aktiv ist, dann die Option, eine eintreffende Datei, die bereits
            // in Archiv vorhanden ist danach zu löschen deaktivieren
            if (!Optionen.DateienArchivieren)
            {
                // The forced false is saved immediately, so the file never keeps the delete option
                // on while archiving is off.
                Optionen.ArchivierteDateienLoeschen = false;
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "ARCHIVIERTE_DATEIEN_LOESCHEN", Optionen.ArchivierteDateienLoeschen, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }

            // eintreffende, bereits archivierte Dateien werden nach n Tagen gelöscht, Werte kleiner 1 werden auf 30 Tage gesetzt
            Optionen.ArchivierteDateienLoeschenNach = _konfiguration.LeseWertInt(Konfigurationsdatei, "OPTIONEN", "ARCHIVIERTE_DATEIEN_LOESCHEN_NACH", out err);
            if (!string.IsNullOrEmpty(err))
                return false;
            // The default of 30 set above is overwritten by this read, so this rule is what
            // restores it. Any value below 1 becomes 30 and is saved.
            if (Optionen.ArchivierteDateienLoeschenNach < 1)
            {
                Optionen.ArchivierteDateienLoeschenNach = 30;
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "ARCHIVIERTE_DATEIEN_LOESCHEN_NACH", Optionen.ArchivierteDateienLoeschenNach, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the validated charset name in upper case, or an empty string together with an
        /// error text. An empty key means DEZ850.
        /// </summary>
        private string GetZeichensatzAuftragssatzdatei(out string err)
        {
            var zeichensatz = _konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "ZEICHENSATZ", out err);
            if (!string.IsNullOrEmpty(err))
                return string.Empty;

            if (string.IsNullOrEmpty(zeichensatz))
                zeichensatz = Konstanten.ZeichensatzAufragssatzdatei.DEZ850.ToString();

            // Rejects the name when it matches none of the enum member names, ignoring case. For
            // example, "dez850" passes and is returned as "DEZ850", while an unknown name produces
            // the error below.
            if (Enum.GetValues(typeof(ZeichensatzAufragssatzdatei)).Cast<ZeichensatzAufragssatzdatei>()
                .All(item => string.Compare(zeichensatz, item.ToString(), StringComparison.OrdinalIgnoreCase) != 0))
            {
                err = string.Format(StringHelper.FormatProvider, "Der Zeichensatz \"{0}\" ist ungültig!", zeichensatz);
                return string.Empty;
            }

            return zeichensatz.ToUpper(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Fills the per-server entries for every eXTra server type except Dakota and
        /// StammdatenServer, which are skipped. It reads for every variant and writes nothing back,
        /// while SetExtraServerEinstellungen writes timeout and auto-acknowledge for variant 10
        /// only.
        /// </summary>
        private bool GetExtraServerEinstellungen(out string err)
        {
            // Extra eXTra Client
            ExtraServerEinstellungen.Debug = _konfiguration.LeseWertBool(Konfigurationsdatei, "EXTRA_DEBUG", "DEBUGMODE", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            foreach (eXTra.eXTraServerTyp item in Enum.GetValues(typeof(eXTra.eXTraServerTyp)))
            {
                switch (item)
                {
                    case eXTra.eXTraServerTyp.Dakota:
                    case eXTra.eXTraServerTyp.StammdatenServer:
                        break;

                    default:
                        // The section name is EXTRA_ followed by the server's short code from
                        // eXTra.GetExtraServerKuerzel.
                        var iSection = "EXTRA_" + eXTra.GetExtraServerKuerzel(item);

                        // ExtraServer is indexed by the enum's integer value, so it needs an entry
                        // at the position of every type that is not skipped.
                        ExtraServerEinstellungen.ExtraServer[(int) item].Timeout = _konfiguration.LeseWertInt(Konfigurationsdatei, iSection, "TIMEOUT", out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;
                        // Timeouts below 1 fall back to 180, in memory only.
                        if (ExtraServerEinstellungen.ExtraServer[(int) item].Timeout < 1)
                            ExtraServerEinstellungen.ExtraServer[(int) item].Timeout = 180;

                        ExtraServerEinstellungen.ExtraServer[(int) item].QuittiereAutomatisch = _konfiguration.LeseWertBool(Konfigurationsdatei, iSection, "AUTOQUITT", out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;


                        // Anzahl der MaximumPackages bei OpenEpsClient4 für LibXtra.DeliverToEps(out string deliveredPackages, out string eingangsIdFehlerhafterUebergabeDateien)
                        // siehe Dokumentation Name: doks_ziele.doc, Seite 7, OpenEPS_Part_2_Package_Connector_2.8.pdf, 5.4.8 Deliver, Seite 85
                        var maximumPackages = _konfiguration.LeseWert(Konfigurationsdatei, iSection, "MaximumPackages", out err);
                        if (!string.IsNullOrEmpty(err))
                            return false;

                        // Only a present entry that parses as an integer is taken. Text that does
                        // not parse is ignored without an error and leaves the previous value.
                        if (!string.IsNullOrEmpty(maximumPackages) && int.TryParse(maximumPackages, out var iMaximumPackages))
                        {
                            ExtraServerEinstellungen.ExtraServer[(int) item].MaximaleAnzahlAbzurufenderPackages = iMaximumPackages;
                            if (!string.IsNullOrEmpty(err))
                                return false;
                        }

                        // Values below 1, such as an entry of 0 or -3, fall back to 10 packages.
                        if (ExtraServerEinstellungen.ExtraServer[(int) item].MaximaleAnzahlAbzurufenderPackages < 1)
                            ExtraServerEinstellungen.ExtraServer[(int) item].MaximaleAnzahlAbzurufenderPackages = 10;


                        break;
                }
            }

            return true;
        }

        private bool GetStammdatenServerEinstellungen(out string err)
        {
            // Stammdatenserver
            StammdatenServerDebug = _konfiguration.LeseWertBool(Konfigurationsdatei, "STAMMDATENSERVER", "DEBUGMODE", out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            return true;
        }

        /// <summary>
        /// Methode zum Lesen der zulässigen Dateikennungen
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Ok-Status</returns>
        public bool GetZulaessigeDateiKennungen(string datei, out string err)
        {
            // A fresh DateiKennung is assigned before reading because LeseKennungen sets the
            // allow-all flag on DateiKennungen itself; assigning afterwards would discard that
            // flag.
            DateiKennungen = new DateiKennung { Kennungsdatei = datei };

            // lese Dateikennungen ein
            DateiKennungen.Kennungen = LeseKennungen(DateiKennungen.Kennungsdatei, out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // A file holding only its header line, or nothing at all, gives an empty list, and
            // that counts as an error. Null comes only from a failed read, which already returned
            // above.
            if (DateiKennungen.Kennungen == null || DateiKennungen.Kennungen.Count == 0)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" enthält keine Kennungen!", DateiKennungen.Kennungsdatei);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Methode zum Lesen der zulässigen Dateikennungen
        /// </summary>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Ok-Status</returns>
        public bool GetZulaessigeDateiKennungen(out string err)
        {
            // Same steps as the overload above, with the file fixed to Kennungen.txt in the system
            // directory.
            DateiKennungen = new DateiKennung { Kennungsdatei = Path.Combine(SystemVerzeichnis, "Kennungen.txt") };

            // lese Dateikennungen ein
            DateiKennungen.Kennungen = LeseKennungen(DateiKennungen.Kennungsdatei, out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            if (DateiKennungen.Kennungen == null || DateiKennungen.Kennungen.Count == 0)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" enthält keine Kennungen!", DateiKennungen.Kennungsdatei);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Methode zum Lesen der Dateikennungen
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Listeninhalt oder <c>null</c></returns>
        private List<Kennung> LeseKennungen(string datei, out string err)
        {
            // On any exception the method returns null with err set. Otherwise err stays empty and
            // the parsed list, which may be empty, is returned.
            err = string.Empty;

            var kennungen = new List<Kennung>();
            try
            {
                // The outer try reports a file that cannot be opened, and the two inner ones
                // report failures while reading and while splitting.
                using (var sr = new StreamReader(datei))
                {
                    try
                    {
                        var text = sr.ReadToEnd();
                        try
                        {
                            // teile text in Zeilen auf
                            var zeilen = text.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);

                            // The first line is skipped as a header; every later line becomes one
                            // Kennung.
                            for (var i = 0; i < zeilen.Length; i++)
                                if (i != 0)
                                {
                                    var t = zeilen[i];
                                    var k = new Kennung();
                                    var alleDateiKennungenSindZugelassen = false;

                                    // Empty fields are kept so that positions stay fixed. Fields
                                    // after the third are ignored and missing ones leave the
                                    // property unset; for example, "ABC;*.dat;30;x" gives code
                                    // ABC, pattern *.dat and variant 30.
                                    var felder = t.Split(new[] {';'}, StringSplitOptions.None);

                                    for (var j = 0; j < Math.Min(felder.Length, 3); j++)
                                        switch (j)
                                        {
                                            case 0:   // VerfahrenKennung
                                                k.VerfahrensKennung = felder[j];
                                                break;
                                            case 1:   // DateiMuster
                                                k.DateiMuster = felder[j];
                                                break;
                                            case 2:   // DakotaVariante
                                                // "10" and "30" map to their variants. "*" marks the
                                                // row as valid for all variants without setting one,
                                                // and any other text, even an empty field, becomes
                                                // Variante00.
                                                if (string.Compare(felder[j], "10", StringComparison.OrdinalIgnoreCase) == 0)
                                                    k.DakotaVariante = Variante.DakotaVarianteEnum.Variante10;
                                                else if (string.Compare(felder[j], "30", StringComparison.OrdinalIgnoreCase) == 0)
                                                    k.DakotaVariante = Variante.DakotaVarianteEnum.Variante30;
                                                else if (string.Compare(felder[j], "*", StringComparison.OrdinalIgnoreCase) == 0)
                                                    alleDateiKennungenSindZugelassen = true;
                                                else
                                                    k.DakotaVariante = Variante.DakotaVarianteEnum.Variante00;
                                                break;
                                        }

                                    // ist die Kennnung großes Sternchen wird das Flag "alle Kennungen zugelasen" gesetzt
                                    if (string.Compare(k.VerfahrensKennung, "*", StringComparison.OrdinalIgnoreCase) == 0 &&
                                        string.Compare(k.DateiMuster, "*", StringComparison.OrdinalIgnoreCase) == 0 &&
                                        alleDateiKennungenSindZugelassen)
                                        DateiKennungen.AlleDateiKennungenSindZugelassen = true;

                                    // A wildcard row "*;*;*" is still added as an ordinary entry.
                                    // The allow-all flag it sets is never reset while reading, so
                                    // one such row anywhere in the file turns it on.
                                    kennungen.Add(k);
                                }
                        }
                        catch (Exception e)
                        {
                            err = string.Format(StringHelper.FormatProvider, "Das Lesen der Konfigurationsdatei \"{0}\" ist fehlgeschlagen! {1}", datei, e.Message);
                            return null;
                        }
                    }
                    catch (Exception e)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Das Lesen der Konfigurationsdatei \"{0}\" ist fehlgeschlagen! {1}", datei, e.Message);
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" kann nicht geöffnet werden! {1}", datei, e.Message);
                return null;
            }

            return kennungen;
        }
        #endregion

        #region set_allgemein

        /// <summary>
        /// Methode zum Schreiben der Einstellungen
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Ok-Status</returns>
        public bool SetAllgemein(string datei, out string err)
        {
            string file;
            // Without a file name the current path is used and must pass the write-access check;
            // an explicit file name is used without that check.
            if (string.IsNullOrEmpty(datei))
            {
                file = Konfigurationsdatei;
                // Prüfen ob die Konfigurationsdatei existiert
                if (!_konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.ZugriffEnum.Schreiben))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht " +
                                                                     "oder der Zugriff auf die Datei ist nicht möglich!", file);
                    return false;
                }
            }
            else
                file = datei;
            // The chosen path becomes the stored one, so later calls without a path use it.
            Konfigurationsdatei = file;

            // Each failed write returns at once, with the message wrapped by SetErr, and keys
            // written before it stay in the file.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "WARNTAGE", Optionen.TageVorAblaufDesZertifikatsHinweisen, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            //  -n: nie, 0: bei Programmstart, n:in n Tagen
            int st;
            // Reverses the STAMMCONFIG mapping in GetOptionen, and the deactivated flag takes
            // precedence. When both flags are true, -1 is written; when neither is true, the day
            // count is written.
            if (Optionen.HinweisAufStammdatenupdateDeaktiviert)
                st = -1;
            else if (Optionen.StammdatenupdateBeimProgrammstart)
                st = 0;
            else
                st = Optionen.HinweisAufStammdatenupdateAlleTage;

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "STAMMCONFIG", st, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "STAMMINFO", Optionen.HinweisAufStammdatenupdateZuletztAm, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "STAMMUPDATE", Optionen.StammdatenupdateZuletztAusgefuehrtAm, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "STAMMDATENVERSION", Optionen.StammdatenVersion, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "UPDATEINFO", Optionen.HinweisAufProgrammupdateZuletztAm, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "BACKUP_MIT_ARCHIV", Optionen.BackupMitArchiv, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "LETZTESBACKUP", Optionen.BackupZuletztAusgefuehrtAm, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "HINWEISAUFBACKUP", Optionen.HinweisAufBackupZuletztAm, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // A turned-off backup reminder is stored as interval 0, which GetOptionen reads back
            // as turned off; the in-memory interval is set to 0 as well.
            if (Optionen.HinweisAufBackupDeaktiviert)
                Optionen.BackupIntervallInTagen = 0;

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "BACKUPINTERVALL", Optionen.BackupIntervallInTagen, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Variante Sendung per Email
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "BCCSEND", Optionen.BlindkopienVersenden, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Joins the addresses with semicolons, the format GetOptionen splits; a null list
            // writes an empty entry.
            var bcc = new StringBuilder(string.Empty);
            if (Optionen.BlindkopienEmpfaenger != null)
                foreach (var adresse in Optionen.BlindkopienEmpfaenger)
                {
                    if (bcc.Length != 0)
                        bcc.Append(";");
                    bcc.Append(adresse.Adresse);
                }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "BCCEMAIL", bcc.ToString(), out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Variante Anzeige von Textdateien
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "SHOWTXTDATEI", Optionen.ZeigeTextDateiBeiVerzeichnisAusgabe, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Variante Anzeige des Standard-E-Mail-Programms
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "SHOWMAILPROG", Optionen.EmailStandardProgrammAnzeigen, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // The charset is written unchecked; validation happens only when GetOptionen reads it.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "ZEICHENSATZ", Optionen.ZeichensatzAuftragssatzdatei, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Keys that GetOptionen reads only for variant 10 are also written only for variant
            // 10.
            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "GENVSNRFILE", Optionen.ErzeugeVersicherungsnummerDatei, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }

            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "SHOWVSNRDIALOG", Optionen.ZeigeVersicherungsnummerDialogAn, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }

            // Variante ID-Prüfung abschalten
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "KEYPROOF", Optionen.PruefeIdAufGueltigkeit, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "GEN_STATUSABFRAGE", Optionen.ErzeugeExtraStatusAbfrageBeimProgrammstart, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }

            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
            {
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "FILE_PROOF", Optionen.PruefeRueckgemeldeteDateien, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "FILE_PROOF_DAYS", Optionen.RueckgemeldeteDateienAelterAls, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }

            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "SHOW_STATAB_MENU", Optionen.StatusabfrageErstellenImMenueAnzeigen, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }

            // Written for every variant, matching the read side.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "SHOW_VERWRUECK_MENU", Optionen.RueckmeldungenVerwaltenImMenueAnzeigen, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Variante Kennungsprüfung abschalten
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "IGNOREKENNUNGEN", Optionen.PruefeKennungen, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (_konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Variante10)
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "MAXIMALEDATEIGROESSEEXTRA", Optionen.MaximaleDateiGroesseBeiExtra, out err))
                {
                    err = _konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }

            // Variante für KURZPROTOKOLL_SCHREIBEN_DEAKTIVIEREN - auf den Standardfall einstellen
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_SCHREIBEN_DEAKTIVIEREN", Optionen.KurzprotokollSchreibenDeaktivieren, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Variante für KURZPROTOKOLL_BEGRENZEN - auf den Standardfall einstellen
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_BEGRENZEN", Optionen.KurzprotokollBegrenzen, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }
            // Short-log counts are written as they are held in memory. The 500 to 5250 range and
            // the 250 gap are enforced only when GetOptionen reads them.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_MAXANZAHL", Optionen.KurzprotokollMaximaleAnzahl, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "KURZPROTOKOLL_RESTANZAHL", Optionen.KurzprotokollRestAnzahl, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "DATEIEN_ARCHIVIEREN", Optionen.DateienArchivieren, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // bei deaktiviertem Archiv, wird die Löschoption aus
            if (Optionen.DateienArchivieren == false)
                Optionen.ArchivierteDateienLoeschen = false;

            // When archiving is off, the delete option was forced off just above before this
            // write, the same rule GetOptionen applies on reading.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "ARCHIVIERTE_DATEIEN_LOESCHEN", Optionen.ArchivierteDateienLoeschen, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "OPTIONEN", "ARCHIVIERTE_DATEIEN_LOESCHEN_NACH", Optionen.ArchivierteDateienLoeschenNach, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // The eXTra server values are written last; a failure there returns a message that
            // SetErr has already wrapped.
            if (!SetExtraServerEinstellungen(out err))
                return false;

            return true;
        }

        private bool SetExtraServerEinstellungen(out string err)
        {
            err = string.Empty;
            // Variants other than 10 return true with an empty err and write nothing.
            if (_konfiguration.DakotaVariante != Variante.DakotaVarianteEnum.Variante10)
                return true;

            err = string.Empty;
            // For each server type that is not skipped, only TIMEOUT and AUTOQUITT are written;
            // the MaximumPackages entry read by GetExtraServerEinstellungen is not written here.
            foreach (eXTra.eXTraServerTyp item in Enum.GetValues(typeof(eXTra.eXTraServerTyp)))
            {
                switch (item)
                {
                    case eXTra.eXTraServerTyp.Dakota:
                    case eXTra.eXTraServerTyp.StammdatenServer:
                        break;
                    default:
                        var iSection = "EXTRA_" + eXTra.GetExtraServerKuerzel(item);

                        if (!_konfiguration.SchreibeWert(Konfigurationsdatei, iSection, "TIMEOUT", ExtraServerEinstellungen.ExtraServer[(int) item].Timeout, out err))
                        {
                            err = _konfiguration.SetErr(Konfigurationsdatei, err);
                            return false;
                        }
                        if (!_konfiguration.SchreibeWert(Konfigurationsdatei, iSection, "AUTOQUITT", ExtraServerEinstellungen.ExtraServer[(int) item].QuittiereAutomatisch, out err))
                        {
                            err = _konfiguration.SetErr(Konfigurationsdatei, err);
                            return false;
                        }

                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Methode zum Schreiben der Versionsinformationen in die Konfigurationsdatei
        /// </summary>
        /// <param name="datei">Konfigurationsdatei <c>null</c></param>
        /// <param name="versionsInformation">Versionsinformationen</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>Ok-Status</returns>
        public bool SetVersion(string datei, VersionsInformation versionsInformation, out string err)
        {
            string file;
            // The file is resolved the same way as in SetAllgemein: the stored path with a write
            // check, or the given file without one.
            if (string.IsNullOrEmpty(datei))
            {
                file = Konfigurationsdatei;
                // Prüfen ob die Konfigurationsdatei existiert
                if (!_konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.ZugriffEnum.Schreiben))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht " +
                                                                     "oder der Zugriff auf die Datei ist nicht möglich!", file);
                    return false;
                }
            }
            else
                file = datei;

            // All four version strings must be non-empty. These checks run before the path is
            // stored, so a rejected call leaves Konfigurationsdatei unchanged.
            if (versionsInformation == null)
            {
                err = "Die Versionsinformationen sind leer!";
                return false;
            }

            if (string.IsNullOrEmpty(versionsInformation.Assistent))
            {
                err = "Die Versionsinformation des Assistenten ist leer!";
                return false;
            }

            if (string.IsNullOrEmpty(versionsInformation.Dakota))
            {
                err = "Die Versionsinformation von dakota ist leer!";
                return false;
            }

            if (string.IsNullOrEmpty(versionsInformation.Zertifikatsverwaltung))
            {
                err = "Die Versionsinformation der Zertifiktsverwaltung ist leer!";
                return false;
            }

            if (string.IsNullOrEmpty(versionsInformation.Build))
            {
                err = "Die Build-Information ist leer!";
                return false;
            }

            Konfigurationsdatei = file;

            // The values go to section VERSION, and the certificate-management version is stored
            // under key ZERTPROFILE.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSION", "ASSISTENT", versionsInformation.Assistent, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSION", "DAKOTA", versionsInformation.Dakota, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSION", "ZERTPROFILE", versionsInformation.Zertifikatsverwaltung, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSION", "BUILD", versionsInformation.Build, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            return true;
        }
    }
    #endregion
}
