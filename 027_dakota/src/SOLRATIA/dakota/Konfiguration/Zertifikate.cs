/*
 * Keeps a global certificate configuration file and an in-memory list of certificates in step with
 * each other. The file defaults to Zertifikat.ini in the system directory. GetAlleZertifikate
 * resolves the file, rebuilds ZertifikatsListe from the ZERT-prefixed keys of the certificate
 * section (each key matched to a folder holding a Zert.ini), then sets the standard and active
 * flags from the STANDARD and SELECTED keys. The methods that add, delete or switch certificates
 * write or delete keys under a global lock and mostly finish by reloading through
 * GetAlleZertifikate. All of them work on whatever Konfigurationsdatei holds, which
 * GetAlleZertifikate assigns. Errors come back as a false return plus a German message in err, not
 * as exceptions.
 */
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.Stammdaten;
using System.Globalization;

namespace SOLRATIA.dakota.Konfiguration
{
    #region Zertifikate
    /// <summary>
    /// Besides ZertifikatsListe and AnzahlZertifikate, the instance keeps the services it needs to
    /// build new Zertifikat objects, so each certificate it creates shares this instance's
    /// dependencies.
    /// </summary>
    public class Zertifikate : KonfigurationBase.KonfigurationBase
    {
        #region Public Properties

        /// <summary>
        /// Protokollverzeichnis welches für die zu verarbeitenden Protokolldateien verwendet werden soll
        /// </summary>
        public string ProtokollVerzeichnis { private get; set; } = string.Empty;

        /// <summary>
        /// The base class receives getSystemVerzeichnis and helper, and this constructor does not
        /// null-check them. The other three services are required, because every Zertifikat built
        /// in GetZertifikatsListe and SetzeZertifikat is constructed with them. The list starts
        /// empty and the count at zero until GetAlleZertifikate runs.
        /// </summary>
        public Zertifikate(IServiceProvider serviceProvider, IGetSystemVerzeichnis getSystemVerzeichnis, SOLRATIA.dakota.Helper.Helper helper, CryptServices.CryptServices cryptServices, DefaultWerte defaultWerte) : base(getSystemVerzeichnis, helper)
        {
            ArgumentNullException.ThrowIfNull(serviceProvider, nameof(serviceProvider));
            ArgumentNullException.ThrowIfNull(cryptServices, nameof(cryptServices));
            ArgumentNullException.ThrowIfNull(defaultWerte, nameof(defaultWerte));

            this.ServiceProvider = serviceProvider;
            this.CryptServices = cryptServices;
            this.DefaultWerte = defaultWerte;
            this.ZertifikatsListe = [];
            this.AnzahlZertifikate = 0;
        }
        /// <summary>
        /// Evaluated on every access, not cached. It returns the first entry whose active flag is
        /// set, or null when the list is empty or no flag is set. The flags come from
        /// ErmittleAktivesZertifikat, which compares each entry's VerzeichnisName with the SELECTED
        /// key.
        /// </summary>
        public Zertifikat? AktivesZertifikat
        {
            get
            {
                return this.ZertifikatsListe.FirstOrDefault(
                    zertifikat => zertifikat.IstAktivesZertifikat);
            }
        }

        /// <summary>
        /// Counts only entries not marked IstGeloescht, so it can be lower than
        /// ZertifikatsListe.Count. Only GetZertifikatsListe recomputes it. Removing an entry in
        /// LoescheZertifikat does not change it.
        /// </summary>
        public int AnzahlZertifikate { get; set; }


        /// <summary>
        /// Same lookup as AktivesZertifikat, but over the standard flag, which
        /// ErmittleStandardZertifikat sets from the STANDARD key.
        /// </summary>
        public Zertifikat? StandardZertifikat
        {
            get
            {
                return this.ZertifikatsListe.FirstOrDefault(
                    zertifikat => zertifikat.IstStandardZertifikat);
            }
        }

        /// <summary>
        /// Cleared and refilled in place by GetZertifikatsListe. Replaced as a whole only by
        /// SetzeNeuestesZertifikat, which adopts the list its caller passes.
        /// </summary>
        public List<Zertifikat> ZertifikatsListe { get; private set; }

        #endregion

        #region Private Properties
        /// <summary>
        /// These three services are not used directly here. They are passed on to each Zertifikat
        /// this class constructs.
        /// </summary>
        private CryptServices.CryptServices CryptServices { get; }
        private DefaultWerte DefaultWerte { get; }
        private IServiceProvider ServiceProvider { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Soft-deletes a certificate. It removes key ZERT{n} and records the label under
        /// DEL_ZERT{n}, renames the folder to Del_Zert{n} beside it, and drops STANDARD or SELECTED
        /// if the in-memory flags say this certificate held them. It then reloads and lets
        /// SetzeNeuestesZertifikat pick a replacement. The method stops with false at the first
        /// failing step; only a failed rename triggers a rollback of the keys.
        /// </summary>
        public bool EntferneZertifikat(Zertifikat zertifikat, out string err)
        {
            err = string.Empty;

            DirectoryInfo zertifikatsVerzeichnisInfo;
            try
            {
                // The DirectoryInfo constructor does not need the folder to exist, but it throws
                // for a null, empty or malformed path, which is reported here before any key is
                // touched.
                zertifikatsVerzeichnisInfo = new(zertifikat.ZertifikatsVerzeichnis);
            }
            catch (Exception ex)
            {
                err = $"Die Verzeichnisinformation des Verzeichnisses \"{zertifikat.ZertifikatsVerzeichnis}\" kann nicht ermittelt werden! {ex.Message}";
                return false;
            }

            // Parent is null only for a root path. Without a parent there is no place to put the
            // renamed folder.
            if (zertifikatsVerzeichnisInfo.Parent is null)
            {
                err = $"Das übergeordnete Verzeichnis des Verzeichnisses \"{zertifikat.ZertifikatsVerzeichnis}\" ist nicht vorhanden!";
                return false;
            }

            zertifikatsVerzeichnisInfo = zertifikatsVerzeichnisInfo.Parent;
            // Example: ZertifikatsVerzeichnis C:\Sys\Zert3 with ZertifikatsNummer 3 gives the
            // target C:\Sys\Del_Zert3.
            string neuerName = Path.Combine(zertifikatsVerzeichnisInfo.FullName, $"Del_Zert{zertifikat.ZertifikatsNummer}");

#pragma warning disable S1481
            try
            {
                // The configuration is changed before the folder is moved. This order lets a
                // failed move be undone by StelleZertifikatWiederHer, which rewrites the ZERT key
                // from the certificate's label.
                this.DeleteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.ZERTIFIKAT,
                    $"ZERT{zertifikat.ZertifikatsNummer}",
                    AccessType.GlobalLock);
            }
            catch (Common.Exceptions.ConfigDeleteException delEx)
            {
                err = $"Fehler beim Löschen der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {delEx}";
                return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
            }
            catch (Exception configEx)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {configEx}";
                return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
            }

            try
            {
                // The DEL_ZERT{n} key keeps the label, so the file still records which number was
                // deleted. GetZertifikatsListe ignores these keys because they do not start with
                // ZERT.
                this.WriteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.ZERTIFIKAT,
                    $"DEL_ZERT{zertifikat.ZertifikatsNummer}",
                    zertifikat.Bezeichnung,
                    AccessType.GlobalLock);
            }
            catch (Common.Exceptions.ConfigWriteException writeEx)
            {
                err = $"Fehler beim Schreiben der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {writeEx}";
                return false;
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Schreiben der Konfiguration: {ex.Message}";
                return false;
            }

            try
            {
                // Directory.Move throws when the target folder already exists, so any Del_Zert{n}
                // left from an earlier deletion is removed first. The helper's error text is
                // discarded; a leftover folder then shows up as the Move exception.
                this.Helper.DeleteDirectory(neuerName, true, out _);
                Directory.Move(zertifikat.ZertifikatsVerzeichnis, neuerName);
            }
            catch (Exception ex)
            {
                err = $"Das Verzeichnis \"{zertifikat.ZertifikatsVerzeichnis}\" kann nicht in \"{neuerName}\" umbenannt werden! {ex.Message}";
                // The rollback deletes DEL_ZERT{n} and restores ZERT{n}. Its own message is
                // appended only when it is not blank, and the method returns false either way.
                if (!StelleZertifikatWiederHer(zertifikat, out var err2))
                {
                    if (!string.IsNullOrWhiteSpace(err2))
                    {
                        err = $"{err} {err2}";
                    }
                }
                return false;
            }

            // The check uses the in-memory flag set by the last load. If the file changed since
            // then, the STANDARD key is left alone.
            if (zertifikat.IstStandardZertifikat)
            {
                try
                {
                    this.DeleteValueOrThrow(
                        this.Konfigurationsdatei,
                        Constant.Section.ZERTIFIKAT,
                        Constant.Key.STANDARD,
                        AccessType.GlobalLock);
                }
                catch (Common.Exceptions.ConfigDeleteException configDelEx)
                {
                    err = $"Fehler beim Löschen der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {configDelEx}";
                    return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
                }
                catch (Exception ex)
                {
                    err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {ex}";
                    return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
                }
            }

            // Same rule as above for SELECTED, using the active flag.
            if (zertifikat.IstAktivesZertifikat)
            {
                try
                {
                    this.DeleteValueOrThrow(
                        this.Konfigurationsdatei,
                        Constant.Section.ZERTIFIKAT,
                        Constant.Key.SELECTED,
                        AccessType.GlobalLock);
                }
                catch (Common.Exceptions.ConfigDeleteException configDelEx)
                {
                    err = $"Fehler beim Löschen der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {configDelEx}";
                    return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
                }
                catch (Exception ex)
                {
                    err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {ex}";
                    return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
                }
            }

            // Both calls overwrite err. SetzeNeuestesZertifikat only runs after the reload has
            // rebuilt the list without the deleted certificate, which is why the reload comes
            // first.
            if (this.GetAlleZertifikate(this.Konfigurationsdatei, out err))
            {
                return this.SetzeNeuestesZertifikat(this.ZertifikatsListe, out err);
            }
            return false;
        }
#pragma warning restore S1481

        /// <summary>
        /// Builds the list in three ordered steps, because the flag steps iterate the list and need
        /// it filled. SetConfigurationFile gets the requested file and the current one and yields
        /// the file to use, which becomes Konfigurationsdatei for this and every later call. If a
        /// flag step fails, the list is already rebuilt but its flags may be only partly set.
        /// </summary>
        public bool GetAlleZertifikate(string datei, out string err)
        {
            if (!this.SetConfigurationFile(datei, this.Konfigurationsdatei, AccessType.GlobalRead, out string configurationsdatei, out err))
            {
                return false;
            }

            this.Konfigurationsdatei = configurationsdatei;

            if (!GetZertifikatsListe(out err))
            {
                return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalRead);
            }

            if (!ErmittleStandardZertifikat(out err))
            {
                return false;
            }

            if (!ErmittleAktivesZertifikat(out err))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes a certificate's entries for good: ZERT{n} plus QUESTION{n} and ANSWER{n} in the
        /// secure section. It also drops SELECTED or STANDARD when they name it, and removes it
        /// from the in-memory list. The folder on disk is not touched and nothing is reloaded. The
        /// number is parsed from the path, and any non-blank error from that parse aborts before
        /// any key is deleted.
        /// </summary>
        public bool LoescheZertifikat(string zertifikatsVerzeichnis, out string err)
        {
            err = string.Empty;

            int zertifikatsNummer = this.Helper.GetZertifikatsNummerVonPfadName(zertifikatsVerzeichnis, out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

#pragma warning disable S1066
#pragma warning disable S3358

            // The three deletes share one try block. A failure in the first one skips the other
            // two, so the secure entries can outlive the ZERT key.
            try
            {
                this.DeleteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.ZERTIFIKAT,
                    $"ZERT{zertifikatsNummer}",
                    AccessType.GlobalLock);

                this.DeleteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.SECURE,
                    $"QUESTION{zertifikatsNummer}",
                    AccessType.GlobalLock);

                this.DeleteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.SECURE,
                    $"ANSWER{zertifikatsNummer}",
                    AccessType.GlobalLock);
            }
            catch (Common.Exceptions.ConfigDeleteException delEx)
            {
                err = $"Fehler beim Löschen der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {delEx}";
                return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
            }
            catch (Exception configEx)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {configEx}";
                return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
            }

            try
            {
                // A static local function, so the instance is passed in explicitly. It reads the
                // key from the given section but always deletes it from the certificate section;
                // both calls pass that section, so the two coincide. A blank value is skipped. The
                // match ignores case, so a stored "zert4" is removed for number 4.
                static void DeleteRefIfMatches(int nr, Zertifikate config, string section, string key)
                {
                    string? refValue = config.ReadValueOrThrow<string>(config.Konfigurationsdatei, section, key);
                    if (!string.IsNullOrWhiteSpace(refValue) &&
                        string.Equals(refValue, $"ZERT{nr}", StringComparison.OrdinalIgnoreCase))
                    {
                        config.DeleteValueOrThrow(
                            config.Konfigurationsdatei,
                            Constant.Section.ZERTIFIKAT,
                            key,
                            AccessType.GlobalLock);
                    }
                }
                DeleteRefIfMatches(zertifikatsNummer, this, Constant.Section.ZERTIFIKAT, Constant.Key.SELECTED);
                DeleteRefIfMatches(zertifikatsNummer, this, Constant.Section.ZERTIFIKAT, Constant.Key.STANDARD);

                // Only the in-memory list changes here. The remaining entries keep their flags,
                // and AnzahlZertifikate keeps its old value until the next load.
                Zertifikat? zertifikat = this.ZertifikatsListe.FirstOrDefault(
                    z => z.ZertifikatsNummer == zertifikatsNummer);

                if (zertifikat is not null)
                {
                    this.ZertifikatsListe.Remove(zertifikat);
                }

                return true;
            }
            catch (Common.Exceptions.ConfigReadException readEx)
            {
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {readEx}";
                return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalRead);
            }
            catch (Common.Exceptions.ConfigDeleteException delEx)
            {
                err = $"Fehler beim Löschen der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {delEx}";
                return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
            }
            catch (Exception configEx)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {configEx}";
                return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
            }
        }
#pragma warning restore S1066
#pragma warning restore S3358

        /// <summary>
        /// Writes SELECTED = ZERT{n} without checking that certificate n exists, then reloads, so
        /// the active flag follows the file. Example: n = 2 writes "ZERT2", and after the reload
        /// the entry whose VerzeichnisName is ZERT2, ignoring case, becomes active. err comes from
        /// the reload when the write succeeds.
        /// </summary>
        public bool SetzeAktivesZertifikat(int zertifikatsNummer, out string err)
        {
            try
            {
                this.WriteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.ZERTIFIKAT,
                    Constant.Key.SELECTED,
                    $"ZERT{zertifikatsNummer}",
                    AccessType.GlobalLock);

                return GetAlleZertifikate(this.Konfigurationsdatei, out err);
            }
            catch (Common.Exceptions.ConfigWriteException ex)
            {
                err = $"Fehler beim Schreiben der Konfiguration: {ex.Message}";
                return false;
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Schreiben der Konfiguration: {ex.Message}";
                return false;
            }
        }

        /// <summary>
        /// Standardzertifikat und Zertifikatsliste aktualisieren
        /// </summary>
        public bool SetzeNeuestesZertifikat(List<Zertifikat> zertifikatsListe, out string err)
        {
            err = string.Empty;

            // This step first makes STANDARD and SELECTED agree and returns the standard number.
            // The number is 0 when both keys are empty.
            if (!this.SetzeStandardAufAktivesZertifikat(out int standardNummer, out err))
            {
                return false;
            }

            // EntferneZertifikat passes this.ZertifikatsListe itself, so in that path the
            // assignment keeps the same list object.
            this.ZertifikatsListe = zertifikatsListe;

            // Both flags are set from the same number, so standard and active coincide here. With
            // standardNummer 0 no entry is flagged unless a certificate really has number 0.
            foreach (Zertifikat zert in this.ZertifikatsListe)
            {
                zert.IstStandardZertifikat = zert.ZertifikatsNummer == standardNummer;
                zert.IstAktivesZertifikat = zert.ZertifikatsNummer == standardNummer;
            }

            // Only non-deleted certificates whose request is FertigKonfiguriert or Abgelaufen are
            // candidates. Each starts with Anzahl 1, and a null status becomes the enum default
            // through GetValueOrDefault.
            var stammListe = this.ZertifikatsListe
                .Where(z => !z.IstGeloescht && (z.Antrag.CertificateStatus == CertificateStatus.FertigKonfiguriert || z.Antrag.CertificateStatus == CertificateStatus.Abgelaufen))
                .Select(z => new ZertifikatInfo
                {
                    Anzahl = 1,
                    Id = z.Antrag.Id,
                    ZertifikatsVerzeichnis = z.ZertifikatsVerzeichnis,
                    CertificateStatus = z.Antrag.CertificateStatus.GetValueOrDefault(),
                    ZertifikatGueltigVon = z.Antrag.ZertifikatGueltigVon,
                    ZertifikatGueltigBis = z.Antrag.ZertifikatGueltigBis,
                    IstAktivesZertifikat = z.IstAktivesZertifikat,
                    IstStandardZertifikat = z.IstStandardZertifikat,
                }).ToList();

            // Each pair with equal Id, ignoring case, raises both counters, so every member of a
            // group ends with the group size. Example: three candidates sharing an Id each end at
            // 3, a unique one stays at 1. Blank Ids also count as equal to each other.
            for (int a = 0; a < stammListe.Count; a++)
            {
                var aktuell = stammListe[a];
                for (int b = a + 1; b < stammListe.Count; b++)
                {
                    if (string.Equals(aktuell.Id, stammListe[b].Id, StringComparison.OrdinalIgnoreCase))
                    {
                        aktuell.Anzahl++;
                        stammListe[b].Anzahl++;
                    }
                }
            }

            // When there are no candidates, the keys stay as SetzeStandardAufAktivesZertifikat
            // left them.
            var maxZert = GetMaxZertifikatInfo(stammListe);
            if (maxZert != null)
            {
                // The winner's number comes from its folder path. A result of 0 or below fails,
                // with the helper's message in err.
                int zertifikatsNummer = this.Helper.GetZertifikatsNummerVonPfadName(maxZert.ZertifikatsVerzeichnis, out err);
                if (zertifikatsNummer <= 0)
                {
                    return FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalRead);
                }

                try
                {
                    // The chosen certificate becomes both selected and standard, so the two keys
                    // keep naming the same certificate.
                    this.WriteValueOrThrow(this.Konfigurationsdatei, Constant.Section.ZERTIFIKAT, Constant.Key.SELECTED, $"ZERT{zertifikatsNummer}", AccessType.GlobalLock);
                    this.WriteValueOrThrow(this.Konfigurationsdatei, Constant.Section.ZERTIFIKAT, Constant.Key.STANDARD, $"ZERT{zertifikatsNummer}", AccessType.GlobalLock);
                }
                catch (Common.Exceptions.ConfigWriteException cEx)
                {
                    err = $"Fehler beim Schreiben der Konfiguration: {cEx.Message}";
                    return FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
                }
                catch (Exception ex)
                {
                    err = $"Fehler beim Schreiben der Konfiguration: {ex.Message}";
                    return FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
                }
            }

            // Both flag sets are read back from the file, which replaces the flags set in the loop
            // above. If the first call fails, the second is skipped by &&, and when both run, err
            // ends up holding the second call's message.
            return ErmittleStandardZertifikat(out err) && ErmittleAktivesZertifikat(out err);
        }

        /// <summary>
        /// Counterpart of SetzeAktivesZertifikat for the STANDARD key: it writes without checking
        /// the number exists, then reloads so the flags follow the file.
        /// </summary>
        public bool SetzeStandardZertifikat(int zertifikatsNummer, out string err)
        {
            try
            {
                this.WriteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.ZERTIFIKAT,
                    Constant.Key.STANDARD,
                    $"ZERT{zertifikatsNummer}",
                    AccessType.GlobalLock);

                return GetAlleZertifikate(this.Konfigurationsdatei, out err);
            }
            catch (Common.Exceptions.ConfigWriteException ex)
            {
                err = $"Fehler beim Schreiben der Konfiguration: {ex.Message}";
                return false;
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Schreiben der Konfiguration: {ex.Message}";
                return false;
            }
        }

        public bool SetzeZertifikat(string zertifikatsVerzeichnis, string bezeichnung, VerschlWort sicherheitsfrage, VerschlWort sicherheitsantwort, out string err)
        {
            // Registers a certificate folder. The label and the encrypted question and answer go
            // into the global file keyed by number and into the folder's own Zert.ini without a
            // number. SELECTED and STANDARD are filled only when empty. The list is not reloaded,
            // so the new entry appears after the next GetAlleZertifikate.
            err = string.Empty;

            // The parameters are declared non-nullable, but callers may still pass null. These
            // checks turn that into an error message before anything is written.
            if (sicherheitsfrage is null)
            {
                err = "Die Sicherheitsfrage wurde nicht angegeben!";
                return false;
            }
            if (sicherheitsantwort is null)
            {
                err = "Die Sicherheitsantwort wurde nicht angegeben!";
                return false;
            }

            try
            {
                // The helper's error text is discarded here, so the number is used exactly as
                // returned.
                int zertifikatsNummer = this.Helper.GetZertifikatsNummerVonPfadName(zertifikatsVerzeichnis, out _);

                this.WriteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.ZERTIFIKAT,
                    $"ZERT{zertifikatsNummer}",
                    bezeichnung,
                    AccessType.GlobalLock);

                this.WriteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.SECURE,
                    $"QUESTION{zertifikatsNummer}",
                    sicherheitsfrage.Verschluesselt,
                    AccessType.GlobalLock);

                this.WriteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.SECURE,
                    $"ANSWER{zertifikatsNummer}",
                    sicherheitsantwort.Verschluesselt,
                    AccessType.GlobalLock);

                // A blank or missing SELECTED means no certificate is chosen yet, so the first
                // certificate registered becomes selected. STANDARD below follows the same rule.
                if (string.IsNullOrWhiteSpace(this.ReadValueOrThrow<string>(this.Konfigurationsdatei, Constant.Section.ZERTIFIKAT, Constant.Key.SELECTED)))
                {
                    this.WriteValueOrThrow(
                        this.Konfigurationsdatei,
                        Constant.Section.ZERTIFIKAT,
                        Constant.Key.SELECTED,
                        $"ZERT{zertifikatsNummer}",
                        AccessType.GlobalLock);
                }

                if (string.IsNullOrWhiteSpace(this.ReadValueOrThrow<string>(this.Konfigurationsdatei, Constant.Section.ZERTIFIKAT, Constant.Key.STANDARD)))
                {
                    this.WriteValueOrThrow(
                        this.Konfigurationsdatei,
                        Constant.Section.ZERTIFIKAT,
                        Constant.Key.STANDARD,
                        $"ZERT{zertifikatsNummer}",
                        AccessType.GlobalLock);
                }

                // The Zertifikat object only supplies the path of the folder's Zert.ini. The
                // writes that follow still go through this instance's WriteValueOrThrow, with that
                // path as the target file.
                Zertifikat zertifikat = new(this.ServiceProvider, this.GetSystemVerzeichnis, this.Helper, this.CryptServices, this.DefaultWerte)
                {
                    Konfigurationsdatei = Path.Combine(zertifikatsVerzeichnis, "Zert.ini"),
                };

                this.WriteValueOrThrow(
                    zertifikat.Konfigurationsdatei,
                    Constant.Section.INFO,
                    Constant.Key.BEZEICHNUNG,
                    bezeichnung,
                    AccessType.GlobalLock);

                // In the per-folder file the question and answer keys carry no number, because
                // each folder holds exactly one certificate.
                this.WriteValueOrThrow(
                    zertifikat.Konfigurationsdatei,
                    Constant.Section.SECURE,
                    Constant.Key.QUESTION.ToString(),
                    sicherheitsfrage.Verschluesselt,
                    AccessType.GlobalLock);

                this.WriteValueOrThrow(
                    zertifikat.Konfigurationsdatei,
                    Constant.Section.SECURE,
                    Constant.Key.ANSWER.ToString(),
                    sicherheitsantwort.Verschluesselt,
                    AccessType.GlobalLock);

                return true;
            }
            catch (Common.Exceptions.ConfigReadException ex)
            {
                err = $"Fehler beim Lesen der Konfiguration: {ex.Message}";
                return false;
            }
            catch (Common.Exceptions.ConfigWriteException ex)
            {
                err = $"Fehler beim Schreiben der Konfiguration: {ex.Message}";
                return false;
            }
            catch (Exception ex)
            {
                err = $"Das Zertifikat kann nicht gespeichert werden! {ex.Message}";
                return false;
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Supplies the default global file: Zertifikat.ini in the system directory.
        /// </summary>
        protected override string GetDefaultConfigFileName() => Path.Combine(this.SystemVerzeichnis, "Zertifikat.ini");
        #endregion

        #region Private Methods
        private bool ErmittleAktivesZertifikat(out string err)
        {
            // Marks as active the entry whose VerzeichnisName matches the SELECTED value.
            return ErmittleZertifikat(Constant.Key.SELECTED, (z, v) => z.IstAktivesZertifikat = v, out err);
        }

        private bool ErmittleStandardZertifikat(out string err)
        {
            // Marks as standard the entry whose VerzeichnisName matches the STANDARD value.
            return ErmittleZertifikat(Constant.Key.STANDARD, (z, v) => z.IstStandardZertifikat = v, out err);
        }

        /// <summary>
        /// Reads the key once, then sets or clears the flag on every entry, so flags from earlier
        /// loads never linger. The match is against VerzeichnisName, the section key as written,
        /// ignoring case. Example: value "zert2" flags the entry ZERT2 and clears all others. A
        /// blank or missing value clears every flag, because each VerzeichnisName is a non-blank
        /// key.
        /// </summary>
        private bool ErmittleZertifikat(string configKey, Action<Zertifikat, bool> setFlag, out string err)
        {
            err = string.Empty;

            try
            {
                string? value = this.ReadValueOrThrow<string>(this.Konfigurationsdatei, Constant.Section.ZERTIFIKAT, configKey);
                foreach (Zertifikat zertifikat in this.ZertifikatsListe)
                {
                    bool istFlag = string.Equals(zertifikat.VerzeichnisName, value, StringComparison.OrdinalIgnoreCase);
                    setFlag(zertifikat, istFlag);
                }
            }
            catch (Common.Exceptions.ConfigReadException ex)
            {
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {ex}";
                return FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalRead);
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {ex}";
                return FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalRead);
            }

            return true;
        }

        /// <summary>
        /// Picks the certificate to become standard, in fixed priority. First comes a standard
        /// entry whose Id occurs at least twice; several such entries are ranked by latest
        /// ZertifikatGueltigBis, and a null end date sorts last in descending order. Next is the
        /// first active entry, then the first FertigKonfiguriert entry valid at local time now,
        /// where a null date fails the comparison. Last is the first entry with a non-blank Id. The
        /// result is null for an empty list or when every Id is blank.
        /// </summary>
        private ZertifikatInfo? GetMaxZertifikatInfo(List<ZertifikatInfo> liste)
        {
            var doppelteStandard = liste.Where(z => z.Anzahl >= 2 && z.IstStandardZertifikat).ToList();
            if (doppelteStandard.Any())
            {
                return doppelteStandard.OrderByDescending(z => z.ZertifikatGueltigBis).First();
            }

            var aktiveListe = liste.Where(z => z.IstAktivesZertifikat).ToList();
            if (aktiveListe.Any())
            {
                return aktiveListe.First();
            }

            var now = DateTime.Now;
            var gueltigeActive = liste.Where(z =>
                z.CertificateStatus == CertificateStatus.FertigKonfiguriert &&
                z.ZertifikatGueltigVon <= now &&
                z.ZertifikatGueltigBis >= now
            ).ToList();

            if (gueltigeActive.Any())
            {
                return gueltigeActive.First();
            }

            return liste.FirstOrDefault(z => !string.IsNullOrWhiteSpace(z.Id));
        }

        private bool GetZertifikatsListe(out string err)
        {
            // A non-empty err here stops the load before the list is cleared, so a failed read
            // keeps the previous list and count.
            var alleKeys = this.GetAllChildrenFromParent(this.Konfigurationsdatei, Constant.Section.ZERTIFIKAT, out err);
            if (!err.IsEmpty())
            {
                return false;
            }

            this.ZertifikatsListe.Clear();
            this.AnzahlZertifikate = 0;

            // Only keys starting with ZERT, ignoring case, name certificates. Keys such as
            // DEL_ZERT{n} do not match and are left out.
            var kandidaten = alleKeys.Where(key => key.StartsWith("ZERT", StringComparison.OrdinalIgnoreCase));

            foreach (var keyWert in kandidaten)
            {
                // The check sits inside the loop, so a section without certificate keys succeeds
                // even with a blank system directory.
                if (string.IsNullOrWhiteSpace(this.SystemVerzeichnis))
                {
                    err = "Das Systemverzeichnis ist leer oder ungültig!";
                    return false;
                }

                if (string.IsNullOrWhiteSpace(keyWert))
                {
                    err = "Der Schlüssel ist leer oder ungültig!";
                    return false;
                }

                // Der Ordner heißt "Zert{n}", der Schlüssel "ZERT{n}": auf einem Dateisystem, das Groß- und Kleinschreibung unterscheidet, wird er ohne sie gesucht.
                string zertifikatsVerzeichnis = Directory.GetDirectories(this.SystemVerzeichnis).FirstOrDefault(d => string.Equals(Path.GetFileName(d), keyWert, StringComparison.OrdinalIgnoreCase)) ?? Path.Combine(this.SystemVerzeichnis, keyWert);
                string configDatei = Path.Combine(zertifikatsVerzeichnis, "Zert.ini");

                // A folder holding a Key or User subdirectory is skipped entirely: it is not
                // counted and not listed.
                if (Directory.Exists(Path.Combine(zertifikatsVerzeichnis, "Key")) ||
                    Directory.Exists(Path.Combine(zertifikatsVerzeichnis, "User")))
                {
                    continue;
                }

                // VerzeichnisName keeps the key exactly as written in the file. ErmittleZertifikat
                // later compares it with SELECTED and STANDARD.
                var zertifikat = new Zertifikat(this.ServiceProvider, this.GetSystemVerzeichnis, this.Helper, this.CryptServices, this.DefaultWerte)
                {
                    VerzeichnisName = keyWert,
                    ProtokollVerzeichnis = this.ProtokollVerzeichnis,
                };

                // One certificate that fails to load aborts the whole load, with the list filled
                // only up to that entry.
                if (!zertifikat.GetZertifikat(configDatei, out err))
                {
                    return false;
                }

                // Soft-deleted certificates stay in the list so they can still be shown, but they
                // are not counted.
                if (!zertifikat.IstGeloescht)
                {
                    this.AnzahlZertifikate++;
                }

                this.ZertifikatsListe.Add(zertifikat);
            }

            return true;
        }

        private bool SetzeStandardAufAktivesZertifikat(out int zertifikatsNummer, out string err)
        {
            // Makes STANDARD and SELECTED agree: STANDARD wins, and if it is blank, SELECTED is
            // copied into STANDARD. SELECTED is then rewritten in upper case. Example: STANDARD
            // "zert5" writes SELECTED "ZERT5" and returns 5. When both keys are blank, the method
            // returns true with number 0 and writes nothing.
            zertifikatsNummer = 0;
            err = string.Empty;

            string? wert;

            try
            {
                wert = this.ReadValueOrThrow<string>(
                    this.Konfigurationsdatei,
                    Constant.Section.ZERTIFIKAT,
                    Constant.Key.STANDARD);
            }
            catch (Common.Exceptions.ConfigReadException readEx)
            {
                err = $"Fehler beim Lesen der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {readEx}";
                return FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalRead);
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {ex}";
                return FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalRead);
            }

            // Without a standard, the selected certificate is promoted to standard in upper case,
            // and the same value flows on to the SELECTED rewrite below.
            if (string.IsNullOrWhiteSpace(wert))
            {
                try
                {
                    wert = this.ReadValueOrThrow<string>(
                        this.Konfigurationsdatei,
                        Constant.Section.ZERTIFIKAT,
                        Constant.Key.SELECTED);

                    if (!string.IsNullOrWhiteSpace(wert))
                    {
                        this.WriteValueOrThrow(
                            this.Konfigurationsdatei,
                            Constant.Section.ZERTIFIKAT,
                            Constant.Key.STANDARD,
                            wert.ToUpper(CultureInfo.InvariantCulture),
                            AccessType.GlobalLock);
                    }
                    else
                    {
                        // Both keys are empty: this counts as success with number 0, and
                        // SetzeNeuestesZertifikat then flags no entry.
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {ex}";
                    return FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalRead);
                }
            }

            try
            {
                // SELECTED is rewritten even when it already held this value, so its spelling
                // always ends up in upper case.
                this.WriteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.ZERTIFIKAT,
                    Constant.Key.SELECTED,
                    wert.ToUpper(CultureInfo.InvariantCulture),
                    AccessType.GlobalLock);
            }
            catch (Common.Exceptions.ConfigWriteException writeEx)
            {
                err = $"Fehler beim Schreiben der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {writeEx}";
                return FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {ex}";
                return FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
            }

            // "DEL_ZERT" is stripped before "ZERT". Stripping "ZERT" first would turn "DEL_ZERT7"
            // into "DEL_7", which does not parse. Example: "ZERT12" gives 12, "DEL_ZERT3" gives 3,
            // "ZERTX" fails.
            if (!int.TryParse(wert.ToUpperInvariant().Replace("DEL_ZERT", string.Empty).Replace("ZERT", string.Empty), out zertifikatsNummer))
            {
                err = $"Die Zertifikatsnummer des Standardzertifikats \"{wert}\" kann nicht ermittelt werden!";
                return false;
            }

            // An explicit ZERT0 is reported as an error, unlike two blank keys, which succeed with
            // 0.
            if (zertifikatsNummer == 0)
            {
                err = $"Die Zertifikatsnummer des Standardzertifikats \"{wert}\" ist \"0\"!";
                return false;
            }

            return true;
        }

        private bool StelleZertifikatWiederHer(Zertifikat zertifikat, out string err)
        {
            // Reverses the key changes of EntferneZertifikat by removing DEL_ZERT{n} and writing
            // ZERT{n} again with the certificate's label. The folder is not touched. If removing
            // the DEL key fails, ZERT{n} is not rewritten.
            err = string.Empty;

            try
            {
                this.DeleteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.ZERTIFIKAT,
                    $"DEL_ZERT{zertifikat.ZertifikatsNummer}",
                    AccessType.GlobalLock);
            }
            catch (Common.Exceptions.ConfigDeleteException configDelEx)
            {
                err = $"Fehler beim Löschen der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {configDelEx}";
                return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {ex}";
                return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
            }

            try
            {
                this.WriteValueOrThrow(
                    this.Konfigurationsdatei,
                    Constant.Section.ZERTIFIKAT,
                    $"ZERT{zertifikat.ZertifikatsNummer}",
                    zertifikat.Bezeichnung,
                    AccessType.GlobalLock);
            }
            catch (Common.Exceptions.ConfigWriteException configWriteEx)
            {
                err = $"Fehler beim Schreiben der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {configWriteEx}";
                return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
            }
            catch (Exception ex)
            {
                err = $"Fehler beim Verarbeiten der Konfigurationsdatei \"{this.Konfigurationsdatei}\"! {ex}";
                return this.FailWithConfigError(this.Konfigurationsdatei, ref err, AccessType.GlobalLock);
            }

            return true;
        }
        #endregion

        #region Nested Classes
        /// <summary>
        /// A flat snapshot of a candidate certificate for GetMaxZertifikatInfo. Anzahl starts at 1
        /// and, after the pair count, holds how many candidates share this Id.
        /// </summary>
        private class ZertifikatInfo
        {
            #region Public Properties
            public long Anzahl { get; set; }
            public CertificateStatus CertificateStatus { get; set; }
            public string Id { get; set; } = string.Empty;
            public bool IstAktivesZertifikat { get; set; }
            public bool IstStandardZertifikat { get; set; }
            public DateTime? ZertifikatGueltigBis { get; set; }
            public DateTime? ZertifikatGueltigVon { get; set; }
            public string ZertifikatsVerzeichnis { get; set; } = string.Empty;
            #endregion
        }
        #endregion
    }
    #endregion
}
