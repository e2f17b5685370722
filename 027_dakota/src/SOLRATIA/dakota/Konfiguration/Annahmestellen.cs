using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static SOLRATIA.dakota.Konfiguration.Konfiguration;

namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Diese Klasse verwaltet die Dateien Annahmest.??? und AnnahmestZusatz.ini.
    /// Die Annahmest.??? Dateien werden von Dakota OSCI gelesen und verwaltet.
    /// In den AnnahmestZusatz.ini. können die DVDrucker , KBS-Empfänger etc. definiert werden,
    /// die nicht durch Dakota OSCI verwaltet werden.
    /// </summary>
    public class Annahmestellen : KonfigurationBase
    {
        /// <summary>
        /// Compared case-insensitively against the current file name to decide whether entries read
        /// are marked IsAdditional.
        /// </summary>
        private const string AnnahmestZusatzFileName = "AnnahmestZusatz.ini";
        /// <summary>
        /// Empty or whitespace means the default pattern under the system directory is used.
        /// </summary>
        private string konfigurationsdatei;

        /// <summary>
        /// Erstellt eine neue Instanz der Klasse <see cref="Annahmestellen"/>
        /// </summary>
        /// <param name="logger">Instanz zu <see cref="ILogger"/></param>
        /// <param name="konfiguration">Instanz zu <see cref="Konfiguration"/></param>
        /// <param name="cryptHelper">Instanz zu <see cref="CryptHelper"/></param>
        public Annahmestellen(ILogger<Annahmestellen> logger
                             , Konfiguration konfiguration
                             , CryptHelper cryptHelper)
        {
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            Konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
            CryptHelper = cryptHelper ?? throw new ArgumentNullException(nameof(cryptHelper));

            AnnahmestellenListe = new List<Annahmestelle>();
        }

        /// <summary>
        /// Sämtliche Einträge, die in Annahmest.??? abgelegt worden sind.
        /// </summary>
        public List<Annahmestelle> AnnahmestellenListe { get; set; }

        /// <summary>
        /// Sämtliche Einträge, die in AnnahmestZusatz.ini. abgelegt worden sind (ohne Kennzeichnung IsAdditional, da es Redundanzen zwischen den Einträgen in Annahmest.??? und AnnahmestZusatz.ini. gibt.)
        /// </summary>
        private List<Annahmestelle> AnnahmestellenListeAdditional { get; set; }
        private CryptHelper CryptHelper { get; }

        /// <summary>
        /// Datei der Annahmestelle
        /// </summary>
        private string Konfigurationsdatei
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(konfigurationsdatei))
                {
                    return konfigurationsdatei;
                }

                // The "???" stays a literal pattern here; SetConfigurationFile resolves it into
                // the concrete file name that is then stored back.
                return Path.Combine(Konfiguration.SystemVerzeichnis, "Annahmest.???");
            }

            set => konfigurationsdatei = value;
        }
        private Konfiguration Konfiguration { get; }
        private ILogger<Annahmestellen> Logger { get; }

        /// <summary>
        /// Eine zusätzliche Annahmestelle in der Konfigurationsdatei ablegen
        /// </summary>
        /// <param name="annahmestelle">zu schreibende <seealso cref="Annahmestelle"/></param>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="err">Im Fehlerfall eine Fehlermeldung</param>
        /// <returns>true - Datei geschrieben, sonst false</returns>
        public bool AddAnnahmestelle(Annahmestelle annahmestelle, string datei, out string err)
        {
            // The out parameter must be assigned before any early return.
            err = string.Empty;

            // The file is created empty so the following read finds no sections instead of failing
            // on a missing file.
            if (!File.Exists(datei))
            {
                File.Create(datei).Dispose();
            }

            // Reading replaces the whole list, so the new entry is added to the file's current
            // content, not to whatever was loaded before.
            if (!GetAnnahmestellen(datei, out err))
            {
                return false;
            }

            // An entry whose Id already exists (ignoring case) is not replaced; the file is
            // rewritten unchanged in that case.
            if (!AnnahmestellenListe.Any(existingAnnahmestelle => string.Equals(existingAnnahmestelle.Id, annahmestelle.Id, StringComparison.InvariantCultureIgnoreCase)))
            {
                AnnahmestellenListe.Add(annahmestelle);
            }

            return SetAnnahmestellen(datei, out err);
        }

        /// <summary>
        /// Annahmestellen aus der Datei in die Liste einlesen
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="err">Im Fehlerfall eine Fehlermeldung</param>
        /// <returns>true - eingelesen, sonst false</returns>
        public bool AddAnnahmestellen(string datei, out string err)
        {
            err = string.Empty;

            // A missing file counts as nothing to merge, not as an error.
            if (!File.Exists(datei))
            {
                return true;
            }

            // Alle Annahmestellen-Sektionen (Parents) ermitteln.
            var parents = Konfiguration.GetAllParents(datei, out err);
            if (!err.IsEmpty())
            {
                err = Konfiguration.GetErr(datei, err);
                return false;
            }

            // This checks the currently set configuration file, not the file being merged, so
            // entries merged from AnnahmestZusatz.ini are not marked additional unless that is
            // also the current file.
            var isAdditional = string.Equals(Path.GetFileName(Konfigurationsdatei), AnnahmestZusatzFileName, StringComparison.InvariantCultureIgnoreCase);

            // durchlaufe alle Parents und bestimme die Annahmestellen
            foreach (var parent in parents)
            {
                var annahmestelle = new Annahmestelle { IsAdditional = isAdditional };

                if (!GetAnnahmestelle(datei, parent, ref annahmestelle, out err))
                {
                    // The error message names the current configuration file, even though the
                    // failing read was in the merged file.
                    err = Konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }

                // Unlike GetAnnahmestellen the list is not cleared: entries are merged, and the
                // first entry with a given Id (ignoring case) wins.
                if (!AnnahmestellenListe.Any(existingAnnahmestelle => string.Equals(existingAnnahmestelle.Id, annahmestelle.Id, StringComparison.InvariantCultureIgnoreCase)))
                {
                    AnnahmestellenListe.Add(annahmestelle);
                }
            }

            // The merged list is written back to the file read earlier; with no file read yet,
            // SetAnnahmestellen falls back to the default Annahmest.??? file.
            return SetAnnahmestellen(konfigurationsdatei, out err);
        }

        /// <summary>
        /// Annahmestellen aus der Datei in die Liste einlesen
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="err">Im Fehlerfall eine Fehlermeldung</param>
        /// <returns>true - eingelesen, sonst false</returns>
        public bool GetAnnahmestellen(string datei, out string err)
        {
            // An empty name discards any previously remembered file so the default pattern is
            // resolved again.
            if (string.IsNullOrEmpty(datei))
            {
                Konfigurationsdatei = string.Empty;
            }

            if (!SetConfigurationFile(Konfiguration, datei, Konfigurationsdatei, AccessType.Lesen, out var newKonfigurationsdatei, out err))
            {
                return false;
            }

            Konfigurationsdatei = newKonfigurationsdatei;

            // Alle Annahmestellen-Sektionen (Parents) ermitteln.
            var parents = Konfiguration.GetAllParents(Konfigurationsdatei, out err);
            if (!err.IsEmpty())
            {
                err = Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            var isAdditional = string.Equals(Path.GetFileName(Konfigurationsdatei), AnnahmestZusatzFileName, StringComparison.InvariantCultureIgnoreCase);

            // Cleared only after the sections were read, so a failed section lookup leaves the old
            // list intact; a failure inside the loop leaves it partly filled.
            AnnahmestellenListe.Clear();

            // durchlaufe alle Parents und bestimme die Annahmestellen
            foreach (var parent in parents)
            {
                var annahmestelle = new Annahmestelle { IsAdditional = isAdditional };

                if (!GetAnnahmestelle(Konfigurationsdatei, parent, ref annahmestelle, out err))
                {
                    err = Konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }

                AnnahmestellenListe.Add(annahmestelle);
            }

            // Only the main file is cross-checked; reading AnnahmestZusatz.ini itself would
            // otherwise recurse through GetAdditional.
            if (!isAdditional)
            {
                foreach (var annahmestelle in AnnahmestellenListe)
                {
                    annahmestelle.IsAdditional = isAdditional;
                }

                // Entries present in both files are flagged by Id, ignoring case; the additional
                // list itself keeps its own flags.
                AnnahmestellenListeAdditional = GetAdditional();

                foreach (var additional in AnnahmestellenListeAdditional)
                {
                    foreach (var annahmestelle in AnnahmestellenListe)
                    {
                        if (string.Equals(additional.Id, annahmestelle.Id, StringComparison.InvariantCultureIgnoreCase))
                        {
                            annahmestelle.IsAdditional = true;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Ermittle die <seealso cref="EmailAdresse"/> zum übergebenen Empfänger
        /// </summary>
        /// <param name="empfaengerId">Empfänger-Id</param>
        /// <param name="verschluesselungsverfahren"><seealso cref="EncryptionType"/></param>
        /// <returns><seealso cref="EmailAdresse"/> des Empfängers</returns>
        public EmailAdresse GetEmailAdresse(string empfaengerId, EncryptionType verschluesselungsverfahren)
        => AnnahmestellenListe
                .Where(annahmestelle => annahmestelle.VerschluesselungsVerfahren == verschluesselungsverfahren)
                .Where(annahmestelle => string.Equals(annahmestelle.Id, empfaengerId, StringComparison.OrdinalIgnoreCase))
                .Select(annahmestelle => annahmestelle.EmailAdresse)
                .FirstOrDefault();

        /// <summary>
        /// Bestimme die Kassenart zu der Empfänger-Id
        /// </summary>
        /// <param name="empfaengerId">Empfänger-Id</param>
        /// <param name="verschluesselungsverfahren"><seealso cref="EncryptionType"/></param>
        /// <param name="variante"><seealso cref="DakotaVariante"/></param>
        /// <returns>"Sonstige", wenn die Empfänger-Id nicht vorhanden, sonst Kassenart</returns>
        public string GetKassenArt(string empfaengerId, EncryptionType verschluesselungsverfahren,  DakotaVariante variante)
        {
            // Both the encryption type and the Id must match; the same Id can exist once per
            // encryption type.
            var annahmestelle = AnnahmestellenListe.FirstOrDefault(a => a.VerschluesselungsVerfahren == verschluesselungsverfahren && string.Equals(a.Id, empfaengerId, StringComparison.OrdinalIgnoreCase));

            if (annahmestelle == null)
            {
                return "Sonstige";
            }

            // For other variants the first 8 characters of the Id are returned, so an Id shorter
            // than 8 throws ArgumentOutOfRangeException.
            return variante == DakotaVariante.OSCI5 ? annahmestelle.KassenArt : annahmestelle.Id.Substring(0, 8);
        }

        /// <summary>
        /// Bestimme den Namen zu der Empfänger-Id
        /// </summary>
        /// <param name="empfaengerId">Empfänger-Id</param>
        /// <param name="verschluesselungsverfahren"><seealso cref="EncryptionType"/></param>
        /// <returns>"Sonstige", wenn die Empfänger-Id nicht vorhanden, sonst Name des Empfängers</returns>
        public string GetName(string empfaengerId, EncryptionType verschluesselungsverfahren)
        {
            var annahmestelle = AnnahmestellenListe.FirstOrDefault(a => a.VerschluesselungsVerfahren == verschluesselungsverfahren && string.Equals(a.Id, empfaengerId, StringComparison.OrdinalIgnoreCase));

            return annahmestelle?.Institution ?? "Sonstige";
        }

        /// <summary>
        /// Bestimme die physikalische Empfänger-Id zu der Empfänger-Id
        /// </summary>
        /// <param name="empfaengerId">Empfänger-Id</param>
        /// <param name="verschluesselungsverfahren"><seealso cref="EncryptionType"/></param>
        /// <returns>"", wenn die Empfänger-Id nicht vorhanden, sonst physikalische Empfänger-Id des Empfängers</returns>
        public string GetPhysikalischerEmpfaenger(string empfaengerId, EncryptionType verschluesselungsverfahren)
        {
            var annahmestelle = AnnahmestellenListe.FirstOrDefault(a => a.VerschluesselungsVerfahren == verschluesselungsverfahren && string.Equals(a.Id, empfaengerId, StringComparison.OrdinalIgnoreCase));

            if (annahmestelle == null)
            {
                return string.Empty;
            }

            // Without a physical receiver the logical Id is the delivery target.
            if (!string.IsNullOrWhiteSpace(annahmestelle.IdPhysikalischerEmpfaenger))
            {
                return annahmestelle.IdPhysikalischerEmpfaenger;
            }

            return annahmestelle.Id;
        }

        /// <summary>
        /// Inhalt in die Datei schreiben - zuvor die Datei löschen und neu anlegen
        /// </summary>
        /// <param name="datei">Datei</param>
        /// <param name="err">Im Fehlerfall eine Fehlermeldung</param>
        /// <returns>true - geschrieben, sonst false</returns>
        public bool SetAnnahmestellen(string datei, out string err)
        {
            // An empty name resets the remembered file so the default pattern is resolved for
            // writing.
            if (string.IsNullOrEmpty(datei))
            {
                Konfigurationsdatei = string.Empty;
            }

            if (!SetConfigurationFile(Konfiguration, datei, Konfigurationsdatei, AccessType.Schreiben, out var newKonfigurationsdatei, out err))
            {
                return false;
            }

            Konfigurationsdatei = newKonfigurationsdatei;

            // The backup is taken before the delete, so every later failure can restore the
            // previous file content.
            if (!ErstelleSicherungskopieDerDatei(newKonfigurationsdatei, out var dateinameDerSicherungsKopie, out err))
            {
                return false;
            }

            var lastErr = string.Empty;

            // The file is deleted rather than overwritten so sections of removed entries do not
            // survive the rewrite.
            if (!Helper.Helper.LoescheDatei(newKonfigurationsdatei, out err))
            {
                if (!StelleSicherungskopieWiederHer(dateinameDerSicherungsKopie, newKonfigurationsdatei, out var wiederherstellenErr))
                {
                    Logger.LogWarning("{Meldung}", wiederherstellenErr);
                }

                return false;
            }

            // Sections are renumbered from 1 on every write, e.g. three entries give suffixes 1,
            // 2, 3 regardless of the numbers they were read from.
            var lfdNr = 1;

            // Entries without an Id are dropped silently and use up no number.
            foreach (var annahmestelle in AnnahmestellenListe.Where(a => !string.IsNullOrWhiteSpace(a.Id)))
            {
                if (!SetAnnahmestelle(newKonfigurationsdatei, annahmestelle, lfdNr, out err))
                {
                    // On a partial write the backup replaces the half-written file; a failed
                    // restore is only logged and the method still reports the write error.
                    err = Konfiguration.SetErr(newKonfigurationsdatei, err);

                    if (!StelleSicherungskopieWiederHer(dateinameDerSicherungsKopie, newKonfigurationsdatei, out var wiederherstellenErr))
                    {
                        Logger.LogWarning("{Meldung}", wiederherstellenErr);
                    }

                    return false;
                }

                lfdNr++;
            }

            // The backup is removed only after all entries were written; failing to delete it does
            // not fail the save.
            if (!Helper.Helper.LoescheDatei(dateinameDerSicherungsKopie, out lastErr))
            {
                Logger.LogWarning("{Meldung}", lastErr);
            }

            return true;
        }

        private static bool ErstelleSicherungskopieDerDatei(string datei, out string dateinameDerSicherungsKopie,  out string err)
        {
            err = string.Empty;

            dateinameDerSicherungsKopie = datei + ".bak";

            try
            {
                File.Copy(datei, dateinameDerSicherungsKopie, true);
            }
            catch (Exception ex)
            {
                err = $"Die Sicherungskopie der Datei \"{datei}\" kann nicht erstellt werden! {ex}";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads AnnahmestZusatz.ini from the system directory through a separate instance, so this
        /// instance's list and file name stay untouched.
        /// </summary>
        private List<Annahmestelle> GetAdditional()
        {
            var additionalAnnahmestellenDatei = Path.Combine(Konfiguration.SystemVerzeichnis, AnnahmestZusatzFileName);

            AnnahmestellenListeAdditional?.Clear();

            if (!File.Exists(additionalAnnahmestellenDatei))
            {
                return new List<Annahmestelle>();
            }

            var additionalAnnahmestellen = new Annahmestellen(Logger, Konfiguration, CryptHelper);

            // Read errors in the additional file are ignored and treated as an empty list.
            if (!additionalAnnahmestellen.GetAnnahmestellen(additionalAnnahmestellenDatei, out string _))
            {
                return new List<Annahmestelle>();
            }

            return additionalAnnahmestellen.AnnahmestellenListe;
        }

        /// <summary>
        /// Bestimme die Daten einer Annahmestelle zu einem Parent
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="section">Parent</param>
        /// <param name="annahmestelle">Readonly: Instanz zu <seealso cref="Annahmestelle"/></param>
        /// <param name="err">Im Fehlerfall eine Fehlermeldung</param>
        /// <returns>true - eingelesen, sonst false</returns>
        private bool GetAnnahmestelle(string datei, string section, ref Annahmestelle annahmestelle, out string err)
        {
            // The section name itself encodes the encryption type; a section whose name cannot be
            // mapped stops reading the whole file.
            annahmestelle.VerschluesselungsVerfahren = CryptHelper.GetVerschluesselungsverfahrenEnum(section, out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            // Teil 1
            if (!GetAnnahmestellePart1(datei, section, ref annahmestelle, out err))
            {
                return false;
            }

            // Teil 2
            if (!GetAnnahmestellePart2(datei, section, ref annahmestelle, out err))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Bestimme die Daten einer Annahmestelle zu einem Parent
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="section">Parent</param>
        /// <param name="annahmestelle">Readonly: Instanz zu <seealso cref="Annahmestelle"/></param>
        /// <param name="err">Im Fehlerfall eine Fehlermeldung</param>
        /// <returns>true - eingelesen, sonst false</returns>
        private bool GetAnnahmestellePart1(string datei, string section, ref Annahmestelle annahmestelle, out string err)
        {
            // The key holding the Id depends on the variant, matching the section suffix and key
            // written by SetAnnahmestelle.
            annahmestelle.Id = Konfiguration.LeseWert(datei, section, Konfiguration.DakotaVariante == DakotaVariante.OSCI5 ? "BN" : "IK", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.KassenArt = Konfiguration.LeseWert(datei, section, "KASSENART", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.IdPhysikalischerEmpfaenger = Konfiguration.LeseWert(datei, section, "PEMP", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.Institution = Konfiguration.LeseWert(datei, section, "NAME", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.Strasse = Konfiguration.LeseWert(datei, section, "STRASSE", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.Postleitzahl = Konfiguration.LeseWert(datei, section, "PLZ", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.Ort = Konfiguration.LeseWert(datei, section, "ORT", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.Postfach = Konfiguration.LeseWert(datei, section, "POSTFACH", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.AnsprechPartner = Konfiguration.LeseWert(datei, section, "ANSPRECHPARTNER", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            // EmailAdresse, Telefon and Telefax must already be instantiated by ZertifikatsDaten;
            // only their inner values are set here.
            annahmestelle.EmailAdresse.Adresse = Konfiguration.LeseWert(datei, section, "EMAIL", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.Telefon.Nummer = Konfiguration.LeseWert(datei, section, "TELEFON", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.Telefax.Nummer = Konfiguration.LeseWert(datei, section, "FAX", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Bestimme die Daten einer Annahmestelle zu einem Parent
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="section">Parent</param>
        /// <param name="annahmestelle">Readonly: Instanz zu <seealso cref="Annahmestelle"/></param>
        /// <param name="err">Im Fehlerfall eine Fehlermeldung</param>
        /// <returns>true - eingelesen, sonst false</returns>
        private bool GetAnnahmestellePart2(string datei, string section, ref Annahmestelle annahmestelle, out string err)
        {
            annahmestelle.ZertifikatGueltigVon = Konfiguration.LeseWertDateTime(datei, section, "ZERTAB", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.ZertifikatGueltigBis = Konfiguration.LeseWertDateTime(datei, section, "ZERTBIS", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.SerienNummer = Konfiguration.LeseWert(datei, section, "SERIENNR", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            annahmestelle.KeyBitLength = Konfiguration.LeseWertInt(datei, section, "KEYBITLENGTH", out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Schreibt eine Annahmestelle in die Konfigurationsdatei
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="annahmestelle">Zu schreibende Annahmestelle</param>
        /// <param name="lfdNr">laufende Nummer in der Konfigurationsdatei</param>
        /// <param name="err">Im Fehlerfall eine Fehlermeldung</param>
        /// <returns>true - eingelesen, sonst false</returns>
        private bool SetAnnahmestelle(string datei, Annahmestelle annahmestelle, int lfdNr, out string err)
        {
            // Section name is the encryption type text followed by "BN" or "IK" and the running
            // number, e.g. text "X" with IK and number 2 gives "XIK2".
            var section = $"{CryptHelper.GetVerschluesselungsverfahrenText(annahmestelle.VerschluesselungsVerfahren, out err)}{(Konfiguration.DakotaVariante == DakotaVariante.OSCI5 ? "BN" : "IK")}{lfdNr}";

            if (!err.IsEmpty())
            {
                return false;
            }

            // Adresse schreiben
            if (!SetAnnahmestelleAdresse(datei, annahmestelle, section, out err))
            {
                return false;
            }

            // Ansprechpartner schreiben
            if (!SetAnnahmestelleAnsprechPartner(datei, annahmestelle, section, out err))
            {
                return false;
            }

            // Zertifikat schreiben
            if (!SetAnnahmestelleZertifikat(datei, annahmestelle, section, out err))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Informationen zur Adressezu einem Parent schreiben
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="annahmestelle">zu schreibende <seealso cref="Annahmestelle"/></param>
        /// <param name="section">Parent</param>
        /// <param name="err">Im Fehlerfall eine Fehlermeldung</param>
        /// <returns>true - eingelesen, sonst false</returns>
        private bool SetAnnahmestelleAdresse(string datei, Annahmestelle annahmestelle, string section, out string err)
        {
            var key = Konfiguration.DakotaVariante == DakotaVariante.OSCI5 ? "BN" : "IK";

            if (!Konfiguration.SchreibeWert(datei, section, key, annahmestelle.Id, out err))
            {
                // A failed Id write is treated as an error only when an error text was returned.
                if (!err.IsEmpty())
                {
                    return false;
                }
            }

            // KassenArt nur bei OSCI5
            if (Konfiguration.DakotaVariante == DakotaVariante.OSCI5)
            {
                if (!Konfiguration.SchreibeWert(datei, section, "KASSENART", annahmestelle.KassenArt, out err))
                {
                    return false;
                }
            }

            // Empty optional fields are skipped, so reading them back yields whatever LeseWert
            // returns for a missing key.
            if (!string.IsNullOrWhiteSpace(annahmestelle.IdPhysikalischerEmpfaenger))
            {
                if (!Konfiguration.SchreibeWert(datei, section, "PEMP", annahmestelle.IdPhysikalischerEmpfaenger, out err))
                {
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(annahmestelle.Institution))
            {
                if (!Konfiguration.SchreibeWert(datei, section, "NAME", annahmestelle.Institution, out err))
                {
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(annahmestelle.Strasse))
            {
                if (!Konfiguration.SchreibeWert(datei, section, "STRASSE", annahmestelle.Strasse, out err))
                {
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(annahmestelle.Postleitzahl))
            {
                if (!Konfiguration.SchreibeWert(datei, section, "PLZ", annahmestelle.Postleitzahl, out err))
                {
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(annahmestelle.Ort))
            {
                if (!Konfiguration.SchreibeWert(datei, section, "ORT", annahmestelle.Ort, out err))
                {
                    return false;
                }
            }

            if (!string.IsNullOrWhiteSpace(annahmestelle.Postfach))
            {
                if (!Konfiguration.SchreibeWert(datei, section, "POSTFACH", annahmestelle.Postfach, out err))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Informationen zum Ansprechpartner zu einem Parent schreiben
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="annahmestelle">zu schreibende <seealso cref="Annahmestelle"/></param>
        /// <param name="section">Parent</param>
        /// <param name="err">Im Fehlerfall eine Fehlermeldung</param>
        /// <returns>true - eingelesen, sonst false</returns>
        private bool SetAnnahmestelleAnsprechPartner(string datei, Annahmestelle annahmestelle, string section, out string err)
        {
            err = string.Empty;

            if (!string.IsNullOrWhiteSpace(annahmestelle.AnsprechPartner))
            {
                if (!Konfiguration.SchreibeWert(datei, section, "ANSPRECHPARTNER", annahmestelle.AnsprechPartner, out err))
                {
                    return false;
                }
            }
            if (!string.IsNullOrWhiteSpace(annahmestelle.EmailAdresse.Adresse))
            {
                if (!Konfiguration.SchreibeWert(datei, section, "EMAIL", annahmestelle.EmailAdresse.Adresse, out err))
                {
                    return false;
                }
            }
            if (!string.IsNullOrWhiteSpace(annahmestelle.Telefon.Nummer))
            {
                if (!Konfiguration.SchreibeWert(datei, section, "TELEFON", annahmestelle.Telefon.Nummer, out err))
                {
                    return false;
                }
            }
            if (!string.IsNullOrWhiteSpace(annahmestelle.Telefax.Nummer))
            {
                if (!Konfiguration.SchreibeWert(datei, section, "FAX", annahmestelle.Telefax.Nummer, out err))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Informationen zum Zertifikat zu einem Parent schreiben
        /// </summary>
        /// <param name="datei">Konfigurationsdatei</param>
        /// <param name="annahmestelle">zu schreibende <seealso cref="Annahmestelle"/></param>
        /// <param name="section">Parent</param>
        /// <param name="err">Im Fehlerfall eine Fehlermeldung</param>
        /// <returns>true - eingelesen, sonst false</returns>
        private bool SetAnnahmestelleZertifikat(string datei, Annahmestelle annahmestelle, string section, out string err)
        {
            if (annahmestelle.ZertifikatGueltigVon.HasValue)
            {
                if (!Konfiguration.SchreibeWert(datei, section, "ZERTAB", annahmestelle.ZertifikatGueltigVon, out err))
                {
                    return false;
                }
            }

            if (annahmestelle.ZertifikatGueltigBis.HasValue)
            {
                if (!Konfiguration.SchreibeWert(datei, section, "ZERTBIS", annahmestelle.ZertifikatGueltigBis, out err))
                {
                    return false;
                }
            }

            // Serial number and key length are always written, even when empty or zero.
            if (!Konfiguration.SchreibeWert(datei, section, "SERIENNR", annahmestelle.SerienNummer, out err))
            {
                return false;
            }

            if (!Konfiguration.SchreibeWert(datei, section, "KEYBITLENGTH", annahmestelle.KeyBitLength, out err))
            {
                return false;
            }

            return true;
        }

        private bool StelleSicherungskopieWiederHer(string dateinameDerSicherungsKopie, string datei, out string err)
        {
            err = string.Empty;

            try
            {
                // The backup is deleted only after a successful copy; if the copy fails, the
                // backup stays for manual recovery.
                File.Copy(dateinameDerSicherungsKopie, datei, true);
                File.Delete(dateinameDerSicherungsKopie);
            }
            catch (Exception ex)
            {
                err = $"Die Sicherungskopie der Datei \"{datei}\" kann nicht wiederhergestellt werden! {ex}";
                return false;
            }

            Logger.LogDebug("{Meldung}", $"Die Sicherungskopie der Datei \"{datei}\" wurde wiederhergestellt!");

            return true;
        }
    }
}
