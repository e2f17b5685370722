/*
 * Loads and stores the settings of one certificate, kept as section/key entries in the
 * certificate's own configuration file and, for a few values, in the shared file named by
 * Zertifikate. GetZertifikat sets Konfigurationsdatei, derives directory, number and flags from
 * the path, then reads label, security question and answer, trust center, transfer channel
 * settings, the application with its crypto status, and the billing address, stopping at the first
 * error. Readers raise DateiAktualisieren when a secret fails IsBase64Verschluesselt or a default
 * address is filled in, and GetZertifikat then calls SetZertifikat to write everything back. The
 * private Get/Set/Del helpers all work on whatever Konfigurationsdatei currently holds.
 */
using System;
using System.IO;
using System.Threading;
namespace SOLRATIA.dakota
{
    /// <summary>
    /// Zertifikatseinstellungen.
    /// </summary>
    [Serializable]
    public class Zertifikat
    {
        /// <summary>
        /// Configuration access behind every read, write, delete and error text in this class;
        /// supplied once by the constructor and passed on to the Zertifikate, DefaultWerte and
        /// ProxyKonfiguration objects created here.
        /// </summary>
        private readonly Konfiguration _konfiguration;

        /// <summary>
        /// ProxyKonfiguration
        /// </summary>
        public ProxyKonfiguration ProxyKonfiguration { private get; set; }

        /// <summary> Muss die Konfigurationsdatei neu geschrieben werden ? </summary>
        private bool DateiAktualisieren { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="konfiguration">Konfiguration</param>
        public Zertifikat(Konfiguration konfiguration)
        {
            // The nested objects that GetZertifikat assigns into (trust center, addresses,
            // application, question, answer) are created here, because the readers set their
            // members directly and would fail on null. The channel settings SmtpEinstellungen,
            // MapiEinstellungen, VerzeichnisAusgabeEinstellungen and FtpEinstellungen are not
            // created and stay null until GetUebertragungsArt assigns them.
            _konfiguration = konfiguration;
            TrustCenter = new TrustCenter();
            TestEmailAdresse = new EmailAdresse();
            KontaktEmailAdresse = new EmailAdresse();
            ZertifizierungsAntrag = new ZertifizierungsAntrag();
            RechnungsAdresse = new Ostc.Rechnungsadresse();
            Sicherheitsfrage = new VerschlWort();
            Sicherheitsantwort = new VerschlWort();
            // With Icrypt left null, GetZertifizierungsAntrag takes validity dates and serial
            // number from the configuration file and sets no status, and SicherungsKuerzel maps
            // the stored status without asking the crypto layer; it has to be set before
            // GetZertifikat to get live certificate data.
            Icrypt = null;
        }

        /// <summary> Datei mit der Konfiguration. </summary> 
        public string Konfigurationsdatei { get;internal set; }

        /// <summary> ICrypt (wenn verfügbar) </summary>
        public ICryptCore Icrypt { private get; set; }

        /// <summary> Verzeichnis für das Cryptoprotokoll </summary>
        public string ProtokollVerzeichnis { private get; set; }

        /// <summary> Zertifikat als gelöscht markiert ?</summary>
        public bool IstGeloescht { get;private set; }

        /// <summary> Clientzertifikat </summary>
        public bool IstClientZertifikat { get; set; }

        /// <summary> Windows-SID beim Client-Zertifikat </summary>
        public string Sid { get; set; }

        /// <summary> Bezeichnung </summary>
        public string Bezeichnung { get; set; }

        /// <summary> ZertifikatsVerzeichnis (eindeutiger Name ohne Pfad) </summary>
        public string VerzeichnisName { get; set; }

        /// <summary> ZertifikatsVerzeichnis (fester Name "PclXYZ", XYZ wird von 001 bis 999 hochgezählt)</summary>
        public int ZertifikatsNummer { get; set; }

        /// <summary> Sicherheitsfrage </summary>
        public VerschlWort Sicherheitsfrage { get; }
        /// <summary> Sicherheitsantwort </summary>
        public VerschlWort Sicherheitsantwort { get;}

        /// <summary> AIK-Nummer, Emailadresse und Name des vorausgewählten TrustCenter. </summary>
        public TrustCenter TrustCenter { get; }

        /// <summary> Name des vorausgewählten TrustCenter. </summary>
        public string TrustCenterName { get; set; }

        /// <summary> EmailAdresse des voreingestellten Empfaegers der XML-Testnachricht. </summary>
        public EmailAdresse TestEmailAdresse { get; set; }

        /// <summary>
        /// EmailAdresse, an die eine Kopie der an das Trustcenter versendeten Mail geschickt wird. <para />
        /// Es wird, soweit möglich, die Emailadresse des ZertifizierungsAntrag oder des mit dem Zertifikat assoziierten Smtp-Eintrag zurückgeliefert. <para />
        /// Ist dies nicht möglich (d.h. beide Einträge sind nicht gesetzt), so wird versucht, die Emailadresse der Kontakt-Emailadresse zu verwenden.
        /// </summary>
        public EmailAdresse EmailAdresse
        {
            // Computed on every read: the starting object depends on UebertragungsArt, then up to
            // four fallbacks fill an empty Adresse in a fixed order. The fallbacks write into that
            // starting object, which is the one held by SmtpEinstellungen or
            // ZertifizierungsAntrag, so a read can permanently fill the stored sender or
            // application address.
            get
            {
                // For Smtp the SMTP sender is the start, for every other type the application
                // address; with Smtp, SmtpEinstellungen and its Einstellungen must already be set,
                // as GetUebertragungsArt does in that mode, since this line uses no
                // null-conditional access.
                var emailAdresse = UebertragungsArt == UebertragungCore.UebertragungsArtEnum.Smtp
                    ? SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse
                    : ZertifizierungsAntrag.EmailAdresse;

                if (string.IsNullOrEmpty(emailAdresse.Adresse))
                {
                    // First fallback, the SMTP sender, guarded with ?. because in the non-Smtp
                    // modes SmtpEinstellungen may be null. For Smtp it is the same, already empty
                    // object and changes nothing; in Ordner mode with an empty application address
                    // and a configured SMTP sender, the sender is copied into the application
                    // address.
                    if (!string.IsNullOrEmpty(SmtpEinstellungen?.Einstellungen?.AbsenderEmailAdresse?.Adresse))
                    {
                        emailAdresse.Adresse = SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse;
                    }
                }

                if (string.IsNullOrEmpty(emailAdresse.Adresse))
                {
                    // Second fallback. GetZertifikat calls this getter only while
                    // KontaktEmailAdresse is empty and then copies the result into it, so at that
                    // point this step is skipped and the contact never feeds back into itself.
                    if (!string.IsNullOrEmpty(KontaktEmailAdresse.Adresse))
                    {
                        emailAdresse.Adresse = KontaktEmailAdresse.Adresse;
                    }
                }

                if (string.IsNullOrEmpty(emailAdresse.Adresse))
                {
                    // Third fallback; it only adds anything in Smtp mode, where the start was the
                    // SMTP sender, because in the other modes emailAdresse already is this
                    // application address object.
                    if (!string.IsNullOrEmpty(ZertifizierungsAntrag.EmailAdresse?.Adresse))
                    {
                        emailAdresse.Adresse = ZertifizierungsAntrag.EmailAdresse.Adresse;
                    }
                }

                if (string.IsNullOrEmpty(emailAdresse.Adresse))
                {
                    // Last fallback reads VERSAND/SMTPEMAIL straight from Konfigurationsdatei, the
                    // key GetSmtpEinstellungen also reads, so it works even when no SMTP settings
                    // were kept; the read error is discarded and a failed read just leaves the
                    // address empty. Konfigurationsdatei must be set for this to find anything.
                    var emailLeerko = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "SMTPEMAIL", out _);
                    if (!string.IsNullOrEmpty(emailLeerko))
                    {
                        emailAdresse.Adresse = emailLeerko;
                    }
                }

                // May still hold an empty Adresse when every source is empty; callers test Adresse
                // rather than the object.
                return emailAdresse;
            }
        }

        /// <summary>
        /// EmailAdresse, an die eine Kopie der Nachricht an das Trustcenter versendet wird.
        /// </summary>
        public EmailAdresse KontaktEmailAdresse { get; set; }

        /// <summary>
        /// UebertragungsArt (email, mapi, verzeichnis, ftp usw.)
        /// </summary>
        public UebertragungCore.UebertragungsArtEnum UebertragungsArt { get; set; }

        /// <summary>
        /// Einstellungen Smtp.
        /// </summary>
        public Smtp SmtpEinstellungen { get; set; }

        /// <summary>
        /// Einstellungen Mapi.
        /// </summary>
        public Mapi MapiEinstellungen { get; set; }

        /// <summary>
        /// Einstellungen Verzeichnis.
        /// </summary>
        public VerzeichnisAusgabe VerzeichnisAusgabeEinstellungen { get; set; }

        /// <summary>
        /// Einstellungen Ftp.
        /// </summary>
        public Ftp FtpEinstellungen { get; set; }

        /// <summary>
        /// Zertifizierungsantrag.
        /// </summary>
        public ZertifizierungsAntrag ZertifizierungsAntrag { get; set; }

        /// <summary>
        /// Postanschrift, auf die die Zertifikatsrechnung gesandt wird.<para/>
        /// (Eine Verwendung dieser Information durch individuelle Anwendungsfälle ist nicht vorgesehen.)
        /// </summary>
        public Ostc.Rechnungsadresse RechnungsAdresse { get; set; }

        /// <summary>Zertifikatsverzeichnis (Voller Pfad)</summary>
        public string ZertifikatsVerzeichnis { get; set; }

        /// <summary> Lizenznummer </summary>
        public string LizenzNummer { get; set; }

        /// <summary> ist dieses Zertifikat das Aktive Zertifikat ?</summary>
        public bool IstAktivesZertifikat { get; set; }

        /// <summary> ist dieses Zertifikat das Standard-Zertifikat ?</summary>
        public bool IstStandardZertifikat { get; set; }

        /// <summary>
        /// Erfolgte der Zertifikatsantrag nur schriftlich bzw. nur durch Versand der XML-Datei per EMail ?
        /// </summary>
        public string SicherungsKuerzel
        {
            // Only a stored status of Unbekannt with an available Icrypt triggers a live check;
            // the result is used for this read only and is not saved into ZertifizierungsAntrag,
            // so each read repeats the crypto calls.
            get
            {
                var status = ZertifizierungsAntrag.ZertifikatsStatus;
                if (status == Crypt.ZertifikatsStatusEnum.Unbekannt && Icrypt != null)
                {
                    ICryptProtokollierung protokollierung = null;
                    if (!string.IsNullOrEmpty(ProtokollVerzeichnis))
                    {
                        // Protocol output is created only when ProtokollVerzeichnis is set;
                        // otherwise null is passed and the status query runs without logging.
                        protokollierung = new Crypt.CryptProtokollierung(ProtokollVerzeichnis, ZertifizierungsAntrag.Id, null);
                    }
                    status = Icrypt.ErmittleZertifikatsStatus(ZertifikatsVerzeichnis, ZertifizierungsAntrag.Id, ZertifizierungsAntrag.Kennwort, protokollierung, out var err);

                    // Any error text outweighs the returned status, so a failed query always ends
                    // in "N".
                    if (!string.IsNullOrEmpty(err))
                    {
                        status = Crypt.ZertifikatsStatusEnum.Fehlerhaft;
                    }

                    // A status of Gueltig is downgraded when the current time lies outside the
                    // validity window; for example a GueltigBis one day in the past turns Gueltig
                    // into Fehlerhaft and the result into "N". A null date makes its lifted
                    // comparison false, so a missing bound never downgrades.
                    if (status == Crypt.ZertifikatsStatusEnum.Gueltig)
                    {
                        if (ZertifizierungsAntrag.ZertifikatGueltigBis < DateTime.Now || ZertifizierungsAntrag.ZertifikatGueltigVon > DateTime.Now)
                        {
                            status = Crypt.ZertifikatsStatusEnum.Fehlerhaft;
                        }
                    }
                }

                // Example: without Icrypt a stored Unbekannt goes straight to the default branch
                // and yields "N"; a stored Gueltig with AntragBestaetigtAm set yields "B", and
                // KorrigiereDatumAntragBestaetigtAm can supply that date while loading.
                switch (status)
                {
                    case Crypt.ZertifikatsStatusEnum.Gueltig:
                        // A valid certificate gives "B" only if the application has a
                        // confirmation date, and "A" otherwise.
                        return ZertifizierungsAntrag.AntragBestaetigtAm.HasValue ? "B" : "A";
                    // Unzulaessig maps to the same "A" as a valid but unconfirmed application.
                    case Crypt.ZertifikatsStatusEnum.Unzulaessig:
                        return "A";
                    default:
                        //-- Alles außer A und B ist N
                        return "N";
                }
            }
        }

        /// <summary>
        /// Loads one certificate from the given configuration file. Each step reads or derives one
        /// group of properties and returns false with err on the first failure, leaving the
        /// properties set so far in place and later ones untouched; errors from single reads are
        /// wrapped by GetErr with the file that was read. The order matters: directory and number
        /// are needed for the shared-file keys, and transfer type and application must be loaded
        /// before the label default and the address defaults at the end.
        /// </summary>
        public bool GetZertifikat(string file, out string err)
        {
            // file is passed by ref, so whatever path KonfigurationsdateiExistiert leaves in it is
            // the one stored below and used by every later read; a missing or unreadable file
            // returns false before any property changes.
            if (!_konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.ZugriffEnum.Lesen))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                return false;
            }
            // Set before anything else, since every private reader, the default writes and the
            // EmailAdresse getter use Konfigurationsdatei implicitly.
            Konfigurationsdatei = file;

            //-- Verzeichnis mit allen für diese Zertifikatsnummer/LizenzNr. relevanten Dateien ermitteln
            if (!Helper.GetDirecoryName(file, out var directoryName, out err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            // The certificate's directory, derived from the configuration file's path; the crypto
            // queries, mf.dat and the CertRpls reply files are all looked up under it.
            ZertifikatsVerzeichnis = directoryName;

            //-- Nummer aus dem Verzeichnisnamen
            var nr = Helper.GetZertifikatsNummerVonPfadName(ZertifikatsVerzeichnis, out err);
            // A number of zero or less counts as failure, with the helper's err text wrapped; the
            // number is needed for the ZERT, QUESTION and ANSWER keys in the shared file.
            if (nr <= 0)
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            ZertifikatsNummer = nr;

            //-- VerzeichnisName 
            VerzeichnisName = ZertifikatsVerzeichnis.Substring(ZertifikatsVerzeichnis.LastIndexOf('\\')).TrimStart('\\');

            //-- Gelöscht ?
            var deletePrefix = "DEL_";
            // VerzeichnisName is the last segment after the final backslash, so
            // ZertifikatsVerzeichnis must contain one. A directory ending in "\del_Pcl003" gives
            // VerzeichnisName "del_Pcl003" and IstGeloescht true, since the prefix test ignores
            // case; IstGeloescht later lets failed crypto reads end the load with true instead of
            // false.
            IstGeloescht = VerzeichnisName.StartsWith(deletePrefix, StringComparison.OrdinalIgnoreCase);

            //-- ist dieses Zertifikat das aktive Zertifikat ?
            var zertifikate = new Zertifikate(_konfiguration) { ProxyKonfiguration = ProxyKonfiguration };
            // SELECTED and STANDARD live in the ZERTIFIKAT section of the shared certificates
            // file, whose path comes from a new Zertifikate object; each holds a directory name
            // that is compared with VerzeichnisName.
            var selected = _konfiguration.LeseWert(zertifikate.Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(zertifikate.Konfigurationsdatei, err);
                return false;
            }
            // Exact, case-insensitive match of the whole name; an empty SELECTED never matches a
            // non-empty VerzeichnisName, so then this certificate is not active.
            IstAktivesZertifikat = string.Compare(VerzeichnisName,selected, StringComparison.OrdinalIgnoreCase) == 0;

            //-- ist dieses Zertifikat das Standard-Zertifikat ?
            var standard = _konfiguration.LeseWert(zertifikate.Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(zertifikate.Konfigurationsdatei, err);
                return false;
            }
            IstStandardZertifikat = string.Compare(VerzeichnisName, standard, StringComparison.OrdinalIgnoreCase) == 0;

            //-- Bezeichnung
            var bezeichnungPraefix = $"ZERT{nr}";
            // The label key is built from the unpadded number, e.g. number 3 reads key ZERT3 in
            // section ZERTIFIKAT; a non-empty INFO/BEZEICHNUNG in the certificate's own file
            // overrides this value further down.
            Bezeichnung = _konfiguration.LeseWert(zertifikate.Konfigurationsdatei, "ZERTIFIKAT", bezeichnungPraefix, out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(zertifikate.Konfigurationsdatei, err);
                return false;
            }

            //-- Sicherheitsfrage
            Sicherheitsfrage.Verschluesselt = _konfiguration.LeseWert(zertifikate.Konfigurationsdatei, "SECURE", $"QUESTION{nr}", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(zertifikate.Konfigurationsdatei, err);
                return false;
            }

            // The numbered QUESTION and ANSWER entries of the shared file are read first as a
            // base. A value that IsBase64Verschluesselt rejects raises DateiAktualisieren; |=
            // keeps an earlier true, so one such value is enough for the final rewrite, in which
            // SetZertifikat writes QUESTION and ANSWER into the own file and deletes the numbered
            // entries from the shared file.
            DateiAktualisieren |= !Sicherheitsfrage.IsBase64Verschluesselt;

            //-- Sicherheitsantwort
            Sicherheitsantwort.Verschluesselt = _konfiguration.LeseWert(zertifikate.Konfigurationsdatei, "SECURE", $"ANSWER{nr}", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(zertifikate.Konfigurationsdatei, err);
                return false;
            }
            DateiAktualisieren |= !Sicherheitsantwort.IsBase64Verschluesselt;

            // The own file's label wins only when non-empty; an empty entry keeps the shared-file
            // label.
            var info = _konfiguration.LeseWert(Konfigurationsdatei, "INFO", "BEZEICHNUNG", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            if (!string.IsNullOrEmpty(info))
            {
                Bezeichnung = info;
            }

            //-- Sicherheitsfrage
            info = _konfiguration.LeseWert(Konfigurationsdatei, "SECURE", "QUESTION", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            // Same rule for question and answer: a non-empty entry in the own file replaces the
            // shared-file value and is checked again, so the flag reflects the value actually
            // kept.
            if (!string.IsNullOrEmpty(info))
            {
                Sicherheitsfrage.Verschluesselt = info;
                DateiAktualisieren |= !Sicherheitsfrage.IsBase64Verschluesselt;
            }

            //-- Sicherheitsantwort
            info = _konfiguration.LeseWert(Konfigurationsdatei, "SECURE", "ANSWER", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            if (!string.IsNullOrEmpty(info))
            {
                Sicherheitsantwort.Verschluesselt = info;
                DateiAktualisieren |= !Sicherheitsantwort.IsBase64Verschluesselt;
            }
            
            //-- AIK-Nummer
            TrustCenter.Id = _konfiguration.LeseWert(Konfigurationsdatei, "TRUSTCENTER", "AIK", out err);
            // The AIK number, trust center email and name are taken as read, empty values
            // included; only a read error stops the load.
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            //-- Email
            TrustCenter.EmailAdresse.Adresse= _konfiguration.LeseWert(Konfigurationsdatei, "TRUSTCENTER", "EMAIL", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            //-- Name
            TrustCenterName = _konfiguration.LeseWert(Konfigurationsdatei, "TRUSTCENTER", "NAME", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            //-- Defaultemailadresse
            var defaultWerte = new DefaultWerte(_konfiguration);
            // Default values come from the system directory; the literal name with "???" is handed
            // to GetDefault as is. Its err is returned without GetErr wrapping.
            if (!defaultWerte.GetDefault(Path.Combine(_konfiguration.SystemVerzeichnis, "Default.???"), out err))
            {
                return false;
            }
            TestEmailAdresse.Adresse = defaultWerte.TestEmailAdresse.Adresse;
            // The default test address always replaces the stored one and is written to
            // VERSAND/TESTEMAIL at once, so every load that gets this far writes to the file,
            // whatever DateiAktualisieren says.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "TESTEMAIL", TestEmailAdresse.Adresse, out err))
            {
                return false;
            }

            //-- Kontakt-Emailadresse
            KontaktEmailAdresse.Adresse = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "EXTRAKONTAKT", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            //-- UebertragungsArt
            if (!GetUebertragungsArt(out err))
            {
                // GetUebertragungsArt must run before the EmailAdresse getter is used below,
                // because the getter picks its source by UebertragungsArt and reads
                // SmtpEinstellungen.
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            //-- GetZertifizierungsAntrag
            if (!GetZertifizierungsAntrag(out err))
            {
                // Loads the application including status, validity and, with Icrypt, the licence
                // number; a failure here also skips the billing address.
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            //-- GetRechnungsadresse
            if (!GetRechnungsAdresse(out err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            //-- Defaultwert ?
            if (string.IsNullOrEmpty(Bezeichnung))
            {                
                // Default label from the application Id, used only when neither the shared nor the
                // own file had one; it is not flagged for rewrite but is stored by the next
                // SetZertifikat, which applies the same default.
                Bezeichnung = $"Zertifikat für {ZertifizierungsAntrag.Id}";
            }

            if (string.IsNullOrEmpty(KontaktEmailAdresse.Adresse))
            {
                // KontaktEmailAdresse is empty here, so the getter's contact fallback is skipped
                // and the value comes from the SMTP sender, the application address or
                // VERSAND/SMTPEMAIL. This alone does not raise DateiAktualisieren.
                KontaktEmailAdresse.Adresse = EmailAdresse.Adresse;
            }

            //--Falls noch keine Email im Antrag vorhanden ist, wird die Kontaktmail als Defaultwert eingetragen, falls vorhanden
            if (!string.IsNullOrEmpty(KontaktEmailAdresse?.Adresse))
            {
                // If a contact address exists but the application has none, the contact is copied
                // into the application and a rewrite is forced so that APEMAIL gets stored.
                if (string.IsNullOrEmpty(ZertifizierungsAntrag.EmailAdresse?.Adresse))
                {
                    // ZertifizierungsAntrag has a public setter and its EmailAdresse may be null,
                    // so the object is created before assigning into it.
                    if (ZertifizierungsAntrag.EmailAdresse == null)
                    {
                        ZertifizierungsAntrag.EmailAdresse = new EmailAdresse();
                    }
                    ZertifizierungsAntrag.EmailAdresse.Adresse = KontaktEmailAdresse.Adresse;
                    DateiAktualisieren = true;
                }
            }
            
            //-- Wenn ein Default- oder Alt-Eintrag gefunden wurde -> neu zurückschreiben
            if (!DateiAktualisieren)
            {
                // Nothing was found in need of rewriting, so the file stays as read apart from the
                // writes done during loading: TESTEMAIL, the SMTPAUTH removal, the cached validity
                // data and any corrected dates.
                return true;
            }

            // The full write-back moves the numbered shared-file question and answer into the own
            // file and re-stores secrets and defaults; its result and err2 are not inspected, so
            // GetZertifikat returns true either way.
            SetZertifikat(Konfigurationsdatei, out var err2);
            // The flag is reset only here, not at the start of GetZertifikat, so a true raised
            // during a load that returned false early is still set when the next load begins.
            DateiAktualisieren = false;

            return true;
        }

        /// <summary>
        /// Writes all properties back to the given file and makes it the current
        /// Konfigurationsdatei. The order is label, question, answer, trust center, transfer
        /// settings, application, billing address; each numbered QUESTION/ANSWER entry in the
        /// shared file is deleted right after its own-file copy is written. The first failure
        /// returns false with err wrapped by SetErr, and values written before it stay in the file.
        /// SELECTED, STANDARD and ZERT entries of the shared file are not touched.
        /// </summary>
        public bool SetZertifikat(string file, out string err)
        {
            // Requires write access; a missing or unwritable file returns false before anything is
            // written.
            if (!_konfiguration.KonfigurationsdateiExistiert(ref file,Konfiguration.ZugriffEnum.Schreiben))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                return false;
            }
            Konfigurationsdatei = file;

            if (string.IsNullOrEmpty(Bezeichnung))
            {
                // Same default as in GetZertifikat, made persistent here through INFO/BEZEICHNUNG.
                Bezeichnung = $"Zertifikat für {ZertifizierungsAntrag.Id}";
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "INFO", "BEZEICHNUNG", Bezeichnung, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "SECURE", "QUESTION", Sicherheitsfrage.Verschluesselt, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            var zertifikate = new Zertifikate(_konfiguration) { ProxyKonfiguration = ProxyKonfiguration };
            // ZertifikatsNummer must be the number GetZertifikat derived, since it builds the key;
            // an instance never loaded has number 0 and would address QUESTION0 instead of its own
            // entry.
            if (!_konfiguration.LoescheWert(zertifikate.Konfigurationsdatei, "SECURE", $"QUESTION{ZertifikatsNummer}", out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "SECURE", "ANSWER", Sicherheitsantwort.Verschluesselt, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }
            if (!_konfiguration.LoescheWert(zertifikate.Konfigurationsdatei, "SECURE", $"ANSWER{ZertifikatsNummer}", out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Trust center values are written as held, including empty ones.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TRUSTCENTER", "AIK", TrustCenter.Id, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TRUSTCENTER", "EMAIL", TrustCenter.EmailAdresse.Adresse, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TRUSTCENTER", "NAME", TrustCenterName, out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            //-- UebertragungsArt
            if (!SetUebertragungsArt(out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            //-- SetZertifizierungsAntrag
            if (!SetZertifizierungsAntrag(out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            //-- SetRechnungsadresse
            if (!SetRechnungsAdresse(out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Einlesen der verschiedenen Informationen für die Übertragungsart
        /// </summary>
        /// <returns></returns>
        private bool GetUebertragungsArt(out string err)
        {
            // ART is stored as the integer value of UebertragungsArtEnum; a read error returns at
            // once without any further check.
            var uebertragungsArt = _konfiguration.LeseWertInt(Konfigurationsdatei, "VERSAND", "ART", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            // Only these five enum values are accepted; any other integer gives the message and
            // false, and the cast below is only reached with a listed value.
            if (uebertragungsArt != (int)UebertragungCore.UebertragungsArtEnum.SmtpMapiOrdnerFtp &&
                uebertragungsArt != (int)UebertragungCore.UebertragungsArtEnum.Smtp &&
                uebertragungsArt != (int)UebertragungCore.UebertragungsArtEnum.Mapi &&
                uebertragungsArt != (int)UebertragungCore.UebertragungsArtEnum.Ftp &&
                uebertragungsArt != (int)UebertragungCore.UebertragungsArtEnum.Ordner)
            {
                err = string.Format(StringHelper.FormatProvider, "Der Wert \"{0}\" für die Übertragungsart ist ungültig!", uebertragungsArt);
                return false;
            }

            UebertragungsArt = (UebertragungCore.UebertragungsArtEnum)uebertragungsArt;

            switch (UebertragungsArt)
            {
                // Combined mode reads every channel. A channel is kept only when its read succeeds
                // and its key field is set (SMTP server and sender, MAPI client, output directory,
                // FTP server), and a failed channel read does not fail the method. These tests
                // match the ones SetUebertragungsArt uses to choose between writing and deleting,
                // so a load-save round trip keeps the same channels. A channel not kept keeps the
                // value its property already held, null on a fresh instance.
                case UebertragungCore.UebertragungsArtEnum.SmtpMapiOrdnerFtp:
                    {
                        var smtpEinstellungen = new Smtp();
                        if (GetSmtpEinstellungen(ref smtpEinstellungen, out err))
                        {
                            if (!string.IsNullOrEmpty(smtpEinstellungen.Einstellungen.Server) && !string.IsNullOrEmpty(smtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse))
                            {
                                SmtpEinstellungen = smtpEinstellungen;
                            }
                        }

                        var mapiEinstellungen = new Mapi();
                        if (GetMapiEinstellungen(ref mapiEinstellungen, out err))
                        {
                            if (!string.IsNullOrEmpty(mapiEinstellungen.Einstellungen.EmailClient))
                            {
                                MapiEinstellungen = mapiEinstellungen;
                            }
                        }

                        var verzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe();
                        if (GetVerzeichnisAusgabeEinstellungen(ref verzeichnisAusgabeEinstellungen, out err))
                        {
                            if (!string.IsNullOrEmpty(verzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis))
                            {
                                VerzeichnisAusgabeEinstellungen = verzeichnisAusgabeEinstellungen;
                            }
                        }

                        var ftpEinstellungen = new Ftp();
                        if (GetFtpEinstellungen(ref ftpEinstellungen, out err))
                        {
                            if (!string.IsNullOrEmpty(ftpEinstellungen.Einstellungen.Server))
                            {
                                FtpEinstellungen = ftpEinstellungen;
                            }
                        }
                    }
                    break;
                // In the single-channel modes the one channel must read without error, and its
                // settings are kept even when its fields are empty; the other channel properties
                // are not touched.
                case UebertragungCore.UebertragungsArtEnum.Smtp:
                    {
                        var smtpEinstellungen = new Smtp();
                        if (!GetSmtpEinstellungen(ref smtpEinstellungen, out err))
                        {
                            return false;
                        }
                        SmtpEinstellungen = smtpEinstellungen;
                    }
                    break;
                case UebertragungCore.UebertragungsArtEnum.Mapi:
                    {
                        var mapiEinstellungen = new Mapi();
                        if (!GetMapiEinstellungen(ref mapiEinstellungen, out err))
                        {
                            return false;
                        }
                        MapiEinstellungen = mapiEinstellungen;
                    }
                    break;
                case UebertragungCore.UebertragungsArtEnum.Ordner:
                    {
                        var verzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe();
                        if (!GetVerzeichnisAusgabeEinstellungen(ref verzeichnisAusgabeEinstellungen, out err))
                        {
                            return false;
                        }
                        VerzeichnisAusgabeEinstellungen = verzeichnisAusgabeEinstellungen;
                    }
                    break;
                case UebertragungCore.UebertragungsArtEnum.Ftp:
                    {
                        var ftpEinstellungen = new Ftp();
                        if (!GetFtpEinstellungen(ref ftpEinstellungen, out err))
                        {
                            return false;
                        }
                        FtpEinstellungen = ftpEinstellungen;
                    }
                    break;
            }
            return true;
        }
        
        /// <summary>
        /// Schreibt die verschiedenen Informationen für die Übertragung in die Datei
        /// </summary>
        /// <returns></returns>
        public bool SetUebertragungsArt(string file, out string err)
        {
            // Public entry to store only the transfer settings. It switches Konfigurationsdatei to
            // the given file, so later reads and writes of this instance also target that file; a
            // missing or unwritable file returns false before anything changes.
            if (!_konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.ZugriffEnum.Schreiben))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                return false;
            }
            Konfigurationsdatei = file;

            if (!SetUebertragungsArt(out err))
            {
                err = _konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Schreibt die verschiedenen Informationen für die Übertragung in die Datei
        /// </summary>
        /// <returns></returns>
        private bool SetUebertragungsArt(out string err)
        {
            // Writes the type as its integer value, the counterpart of the read in
            // GetUebertragungsArt, then TESTEMAIL, which every mode stores.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "ART", (int)UebertragungsArt, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "TESTEMAIL", TestEmailAdresse.Adresse, out err))
            {
                return false;
            }

            switch (UebertragungsArt)
            {
                // Only the combined mode keeps EXTRAKONTAKT; an empty contact is first filled from
                // the computed EmailAdresse. Each channel is then written when configured or has
                // its keys deleted, so a channel cleared in memory does not come back from old
                // entries on the next load.
                case UebertragungCore.UebertragungsArtEnum.SmtpMapiOrdnerFtp:
                {
                    if (string.IsNullOrEmpty(KontaktEmailAdresse.Adresse))
                    {
                        KontaktEmailAdresse.Adresse = EmailAdresse.Adresse;
                    }
                    if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "EXTRAKONTAKT", KontaktEmailAdresse.Adresse, out err))
                    {
                        return false;
                    }

                    // SmtpEinstellungen?.Einstellungen.Server yields null when SmtpEinstellungen
                    // is null, IsNullOrEmpty is then true and && stops before the second operand,
                    // so a missing SMTP object leads to DelSmtpEinstellungen and the second test
                    // never dereferences it.
                    if (!string.IsNullOrEmpty(SmtpEinstellungen?.Einstellungen.Server) && !string.IsNullOrEmpty(SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse))
                    {
                        if (!SetSmtpEinstellungen(SmtpEinstellungen, out err))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (!DelSmtpEinstellungen(out err))
                        {
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(MapiEinstellungen?.Einstellungen.EmailClient))
                    {
                        if (!SetMapiEinstellungen(MapiEinstellungen, out err))
                        {
                                return false;
                        }
                    }
                    else
                    {
                        if (!DelMapiEinstellungen(out err))
                        {
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(VerzeichnisAusgabeEinstellungen?.Einstellungen.AusgabeVerzeichnis))
                    {
                        if (!SetVerzeichnisAusgabeEinstellungen(VerzeichnisAusgabeEinstellungen, out err))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (!DelVerzeichnisAusgabeEinstellungen(out err))
                        {
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(FtpEinstellungen?.Einstellungen.Server))
                    {
                        if (!SetFtpEinstellungen(FtpEinstellungen, out err))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (!DelFtpEinstellungen(out err))
                        {
                            return false;
                        }
                    }
                }
                        break;
                // Single modes delete EXTRAKONTAKT and write only their own channel; the matching
                // settings property must be non-null here because the Set helpers read its members
                // directly. Keys of other channels stay in the file but are not read back in this
                // mode.
                case UebertragungCore.UebertragungsArtEnum.Smtp:
                {
                    if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "EXTRAKONTAKT", out err))
                    {
                        return false;
                    }

                    if (!SetSmtpEinstellungen(SmtpEinstellungen, out err))
                    {
                        return false;
                    }
                }
                        break;
                case UebertragungCore.UebertragungsArtEnum.Mapi:
                {
                    if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "EXTRAKONTAKT", out err))
                    {
                        return false;
                    }

                    if (!SetMapiEinstellungen(MapiEinstellungen, out err))
                    {
                        return false;
                    }
                }
                        break;
                case UebertragungCore.UebertragungsArtEnum.Ordner:
                {
                    if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "EXTRAKONTAKT", out err))
                    {
                        return false;
                    }
                        
                    if (!SetVerzeichnisAusgabeEinstellungen(VerzeichnisAusgabeEinstellungen, out err))
                    {
                        return false;
                    }
                }
                        break;
                case UebertragungCore.UebertragungsArtEnum.Ftp:
                {
                    if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "EXTRAKONTAKT", out err))
                    {
                        return false;
                    }

                    if (!SetFtpEinstellungen(FtpEinstellungen, out err))
                    {
                        return false;
                    }
                }
                        break;
            }
            return true;
        }

        /// <summary>
        /// Einlesen der verschiedenen Informationen für die Zertifizierung
        /// </summary>
        /// <returns></returns>
        private bool GetZertifizierungsAntrag(out string err)
        {
            // ENCART holds the encryption method as text; Crypt converts it to the enum, and err
            // text from either step aborts the load.
            var verfahren = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "ENCART", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            var crypt = new Crypt();
            ZertifizierungsAntrag.VerschluesselungsVerfahren = crypt.GetVerschluesselungsverfahrenEnum(verfahren, out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ZertifizierungsAntrag.AuftragsNummer = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "AUFTRAGSNR", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ZertifizierungsAntrag.Id = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "BN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ZertifizierungsAntrag.Institution = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "FIRMA", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ZertifizierungsAntrag.AnsprechPartner = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "ANSPRECHPARTNER", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            ZertifizierungsAntrag.AnredeAnsprechPartner = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "APANREDE", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            ZertifizierungsAntrag.VornameAnsprechPartner = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "APVORNAME", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            ZertifizierungsAntrag.NachnameAnsprechPartner = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "APNACHNAME", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ZertifizierungsAntrag.Strasse = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "STRASSE", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            ZertifizierungsAntrag.HausNummer = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "HAUSNR", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            ZertifizierungsAntrag.Land = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "LAND", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            // An empty country defaults to "D"; this does not raise DateiAktualisieren, so it is
            // stored only by a later SetZertifikat.
            if (string.IsNullOrEmpty(ZertifizierungsAntrag.Land))
            {
                ZertifizierungsAntrag.Land = "D";
            }
            ZertifizierungsAntrag.Postleitzahl = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "PLZ", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            ZertifizierungsAntrag.Ort = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "ORT", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            // Telefon, Telefax, EmailAdresse and Kennwort are assigned into, so
            // ZertifizierungsAntrag must hold these objects at this point.
            ZertifizierungsAntrag.Telefon.Nummer = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "TEL", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            ZertifizierungsAntrag.Telefax.Nummer = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "FAX", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            ZertifizierungsAntrag.EmailAdresse.Adresse = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "APEMAIL", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ZertifizierungsAntrag.Kennwort.Verschluesselt = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "PWD", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            // The application password follows the same rule as the security question: a value
            // IsBase64Verschluesselt rejects triggers the rewrite.
            DateiAktualisieren |= !ZertifizierungsAntrag.Kennwort.IsBase64Verschluesselt;

            ZertifizierungsAntrag.AntragGestelltAm = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "TCANTRAG", "CREATED", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            // CONFIRMED and RELEASED go into nullable properties; the correction methods at the
            // end treat a null or pre-1900 value as missing.
            ZertifizierungsAntrag.AntragBestaetigtAm = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "TCANTRAG", "CONFIRMED", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ZertifizierungsAntrag.ZertifizierungsAntwortEingelesenAm = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "TCANTRAG", "RELEASED", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            // With Icrypt, validity dates, status, hash, serial number and licence number come
            // from the certificate files in ZertifikatsVerzeichnis, and validity dates and serial
            // number are then cached in the file; without Icrypt they are read back from that
            // cache.
            if (Icrypt != null)
            {
                ICryptProtokollierung protokollierung = null;
                if (!string.IsNullOrEmpty(ProtokollVerzeichnis))
                {
                    protokollierung = new Crypt.CryptProtokollierung(ProtokollVerzeichnis, ZertifizierungsAntrag.Id, null);
                }

                // The Konsument variant reads the P7M details, every other variant the P10
                // details.
                var verfahrenspraefix = _konfiguration.DakotaVariante == Variante.DakotaVarianteEnum.Konsument
                    ? Crypt.VerfahrensPraefixEnum.P7M
                    : Crypt.VerfahrensPraefixEnum.P10;
                var zd = Icrypt.LeseZertifikatDetails(ZertifikatsVerzeichnis, ZertifizierungsAntrag.Id, verfahrenspraefix, protokollierung, out err);

                // A details error fails the load for a normal certificate. For one marked deleted,
                // whose files may be gone, the stored VALIDFROM and VALIDUNTIL are used and the
                // method returns true at once, skipping status, hash, serial, licence and both
                // date corrections; ZertifikatsStatus keeps its prior value.
                if (!string.IsNullOrEmpty(err))
                {
                    if (!IstGeloescht)
                    {
                        return false;
                    }
                    //-- Bei einem als gelöscht markierten Zertifikat gibt es evt. die auszulesenden Dateien nicht mehr
                    ZertifizierungsAntrag.ZertifikatGueltigVon = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "TCANTRAG", "VALIDFROM", out err);
                    if (!string.IsNullOrEmpty(err))
                    {
                        return false;
                    }
                    ZertifizierungsAntrag.ZertifikatGueltigBis = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "TCANTRAG", "VALIDUNTIL", out err);
                    if (!string.IsNullOrEmpty(err))
                    {
                        return false;
                    }
                    return true;
                }
                // For a deleted certificate whose details were read, the validity dates are not
                // assigned here and keep whatever values ZertifizierungsAntrag held, and those are
                // the values the cache writes further down store.
                if (!IstGeloescht)
                {
                    //-- Diese Information kommen bei einem als Gelöscht markierten Zertifikat aus der Konfiguration
                    ZertifizierungsAntrag.ZertifikatGueltigVon = zd.GueltigVon;
                    ZertifizierungsAntrag.ZertifikatGueltigBis = zd.GueltigBis;
                }            

                // The status query uses the application password; its err is handled like the
                // details error, with the deleted case explained below.
                var status = Icrypt.ErmittleZertifikatsStatus(ZertifikatsVerzeichnis, ZertifizierungsAntrag.Id, ZertifizierungsAntrag.Kennwort, protokollierung, out err);
                if (!string.IsNullOrEmpty(err))
                {
                    if (!IstGeloescht)
                    {
                        return false;
                    }
                    //-- Bei einem als gelöscht markierten Zertifikat gibt es evt. die auszulesenden Dateien nicht mehr
                    //   Aber: Es kann im Nachhinein nur wenige Umstände geben, unter denen ein als gelöschtes Zertifikat
                    //         als ungültg ermittelt worden wäre.
                    //         Da die am wahrscheinlichsten erscheinende Ursache die ist, dass das Zertifikatsverzeichnis
                    //         aufgrund des Löschen-Vorgangs nicht mehr vorhanden ist, wird der Status auf Fehlerhaft gesetzt. 
                    ZertifizierungsAntrag.ZertifikatsStatus = Crypt.ZertifikatsStatusEnum.Fehlerhaft;
                    return true;
                }

                // Same window check as in SicherungsKuerzel, now against the freshly assigned
                // dates; e.g. a GueltigVon in the future turns Gueltig into Fehlerhaft.
                if (status == Crypt.ZertifikatsStatusEnum.Gueltig)
                {
                    if (ZertifizierungsAntrag.ZertifikatGueltigBis < DateTime.Now || ZertifizierungsAntrag.ZertifikatGueltigVon > DateTime.Now)
                    {
                        status = Crypt.ZertifikatsStatusEnum.Fehlerhaft;
                    }
                }

                // The status is stored before the hash query, so it is already in place when that
                // query fails for a deleted certificate and the method returns early.
                ZertifizierungsAntrag.ZertifikatsStatus = status;
                ZertifizierungsAntrag.HashCode = Icrypt.ErmittleHashWertDesOeffentlichenSchluessels(ZertifikatsVerzeichnis, ZertifizierungsAntrag.Id, ZertifizierungsAntrag.Kennwort, protokollierung, out err);
                if (!string.IsNullOrEmpty(err))
                {
                    if (!IstGeloescht)
                    {
                        return false;
                    }
                    //-- Bei einem als gelöscht markierten Zertifikat gibt es evt. die auszulesenden Dateien nicht mehr
                    ZertifizierungsAntrag.ZertifikatsStatus = status;
                    return true;
                }
                // Serial number from the details read above. After the licence number, validity
                // dates and serial number are written to the file at once, independent of
                // DateiAktualisieren, so a later load without Icrypt finds them; a failed write
                // fails the load.
                ZertifizierungsAntrag.SerienNummer = zd.SerienNummer;

                //-- Lizenznummer auslesen
                var filePath = Path.Combine(ZertifikatsVerzeichnis, "mf.dat");
                // The licence key comes from mf.dat in the certificate directory, its second
                // output discarded. Unlike the crypto queries, an error here fails the load even
                // for a deleted certificate.
                var crypt1 = new Crypt();
                LizenzNummer = crypt1.LeseLizenzSchluessel(filePath, out _, out err);
                if (!string.IsNullOrEmpty(err))
                {
                    return false;
                }

                //-- Daten mit Detail-Infos aus zD schreiben
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "VALIDFROM", ZertifizierungsAntrag.ZertifikatGueltigVon, out err))
                {
                    return false;
                }
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "VALIDUNTIL", ZertifizierungsAntrag.ZertifikatGueltigBis, out err))
                {
                    return false;
                }
                if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "SERIENNUMMER", ZertifizierungsAntrag.SerienNummer, out err))
                {
                    return false;
                }
            }
            else
            {
                //-- Diese Info muss im Falle der Ermittlung per ICrypt ermittelt und gecacht worden sein, ansonsten muss sie aus der Konfig geholt werden.
                //-- zD-Details 
                ZertifizierungsAntrag.ZertifikatGueltigVon = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "TCANTRAG", "VALIDFROM", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    return false;
                }
                ZertifizierungsAntrag.ZertifikatGueltigBis = _konfiguration.LeseWertDateTime(Konfigurationsdatei, "TCANTRAG", "VALIDUNTIL", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    return false;
                }
                ZertifizierungsAntrag.SerienNummer = _konfiguration.LeseWert(Konfigurationsdatei, "TCANTRAG", "SERIENNUMMER", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    return false;
                }
            }

            //-- ZertifizierungsAntwortEingelesenAm ggf. korrigieren
            if (!KorrigiereDatumZertifizierungsAntwortEingelesenAm(out err))
            {
                return false;
            }

            //-- AntragBestaetigtAm ggf. korrigieren
            if (!KorrigiereDatumAntragBestaetigtAm(out err))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Einlesen der verschiedenen Informationen für die Rechnungsadresse
        /// </summary>
        /// <returns></returns>
        private bool GetRechnungsAdresse(out string err)
        {
            // Reads the RECHNUNG section key by key; the keys match those of SetRechnungsAdresse,
            // with LAND feeding Laenderkennzeichen, and any read error stops at once.
            RechnungsAdresse.Firma = _konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG", "FIRMA", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            RechnungsAdresse.Anrede = _konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG", "APANREDE", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            RechnungsAdresse.Vorname = _konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG", "APVORNAME", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            RechnungsAdresse.Nachname = _konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG", "APNACHNAME", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            RechnungsAdresse.Strasse = _konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG", "STRASSE", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            RechnungsAdresse.Hausnummer = _konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG", "HAUSNR", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            RechnungsAdresse.Postfach = _konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG", "POSTFACH", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            RechnungsAdresse.Laenderkennzeichen = _konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG", "LAND", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            RechnungsAdresse.Postleitzahl = _konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG", "PLZ", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            RechnungsAdresse.Ort = _konfiguration.LeseWert(Konfigurationsdatei, "RECHNUNG", "ORT", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///  Ermittelt das Zeitstempeldatum der p7c-Datei (Zertifikatsrückantwort vom Trust-Center)
        /// </summary>
        /// <returns></returns>
        private bool KorrigiereDatumZertifizierungsAntwortEingelesenAm(out string err)
        {
            // err starts empty, so each early return of true reports no error.
            err = string.Empty;
            // Acts only for a valid certificate whose reply date is null or before 1900-01-01; a
            // date already set is never changed.
            if ((ZertifizierungsAntrag.ZertifizierungsAntwortEingelesenAm == null || ZertifizierungsAntrag.ZertifizierungsAntwortEingelesenAm < new DateTime(1900, 1, 1)) &&
                ZertifizierungsAntrag.ZertifikatsStatus == Crypt.ZertifikatsStatusEnum.Gueltig)
            {
                try
                {
                    //-- Prüfen, ob die erste Bezeichnung (zb 12345678.p7c) verwendet wurde
                    var fileName = Path.Combine(ZertifikatsVerzeichnis, string.Format(@"CertRpls\{0}.p7c", (ZertifizierungsAntrag.Id.Substring(0, 8))));
                    
                    // The short name uses the first eight characters of Id; an Id that is null or
                    // shorter than eight characters makes Substring throw, which lands in the
                    // catch below and uses ZertifikatGueltigVon instead.
                    if (!File.Exists(fileName))
                    {
                        //-- Prüfen, ob die zweite Benennung (zb 123456781010001.p7c) verwendet wurde (ab dakota 4 bzw. in der php-Konsumentenversion)
                        fileName = Path.Combine(ZertifikatsVerzeichnis, string.Format(@"CertRpls\{0}.p7c", ZertifizierungsAntrag.Id));
                    }

                    if (!File.Exists(fileName))
                    {
                        // Without a reply file under either name the date stays unset and true is
                        // returned without writing.
                        return true;
                    }

                    var fileInfo = new FileInfo(fileName);
                    // dt is the earlier of creation and last-write time, and ts is the time of day
                    // of that same timestamp; e.g. created at 14:20:05 and written a day later at
                    // 09:00:00 gives dt = the creation time and ts = 14:20:05.
                    var dt = fileInfo.CreationTime < fileInfo.LastWriteTime ? fileInfo.CreationTime : fileInfo.LastWriteTime;
                    var ts = (fileInfo.CreationTime < fileInfo.LastWriteTime) ? (fileInfo.CreationTime - fileInfo.CreationTime.Date) : (fileInfo.LastWriteTime - fileInfo.LastWriteTime.Date);

                    //-- Wenn im Zertifikat das Gültig-Von-Datum gesetzt wurde, muss ein bestimmter Zeitanteil im von/bis Datum sein (00:00:00 / 23:59:59)
                    if (ZertifizierungsAntrag.ZertifikatGueltigVon != null && dt > ZertifizierungsAntrag.ZertifikatGueltigVon)
                    {
                        // The validity start replaces the file time when it is earlier; when the
                        // start is exactly midnight the file's time of day is added, so a start at
                        // 00:00:00 with ts 14:20:05 becomes that start day at 14:20:05. A null
                        // start keeps the file time.
                        dt = ZertifizierungsAntrag.ZertifikatGueltigVon.Value;
                        if (dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0)
                        {
                            dt = dt.Add(new TimeSpan(ts.Hours, ts.Minutes, ts.Seconds));
                        }
                    }

                    ZertifizierungsAntrag.ZertifizierungsAntwortEingelesenAm = dt;
                    // The corrected date is written to RELEASED immediately; a failed write
                    // returns false.
                    if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "RELEASED", ZertifizierungsAntrag.ZertifizierungsAntwortEingelesenAm, out err))
                    {
                        return false;
                    }
                }
                catch
                {
                    // Any exception in the file lookup falls back to ZertifikatGueltigVon, which
                    // may itself be null, and writes it; exceptions from this fallback are
                    // swallowed, so the method then still returns true with err empty.
                    try
                    {
                        ZertifizierungsAntrag.ZertifizierungsAntwortEingelesenAm = ZertifizierungsAntrag.ZertifikatGueltigVon;
                        if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "RELEASED", ZertifizierungsAntrag.ZertifizierungsAntwortEingelesenAm, out err))
                        {
                            return false;
                        }
                    }
                    catch
                    {
                        //-- nichts machen
                    }
                }
            }
            return true;
        }

        /// <summary>
        ///  Ermittelt das Zeitstempeldatum der p7c-Datei (Zertifikatsrückantwort vom Trust-Center)
        ///  und schreibt es in die Config zurück
        /// </summary>
        /// <returns></returns>
        private bool KorrigiereDatumAntragBestaetigtAm(out string err)
        {
            // Same derivation as KorrigiereDatumZertifizierungsAntwortEingelesenAm, stored in
            // CONFIRMED; when both dates were missing they get the same value from the same file.
            // Setting AntragBestaetigtAm is what lets SicherungsKuerzel return "B" for a valid
            // certificate.
            err = string.Empty;
            if ((ZertifizierungsAntrag.AntragBestaetigtAm == null || ZertifizierungsAntrag.AntragBestaetigtAm < new DateTime(1900, 1, 1)) &&
                ZertifizierungsAntrag.ZertifikatsStatus == Crypt.ZertifikatsStatusEnum.Gueltig)
            {
                try
                {
                    //-- Prüfen, ob die erste Bezeichnung (zb 12345678.p7c) verwendet wurde
                    var fileName = Path.Combine(ZertifikatsVerzeichnis, string.Format(@"CertRpls\{0}.p7c", (ZertifizierungsAntrag.Id.Substring(0, 8))));

                    if (!File.Exists(fileName))
                    {
                        //-- Prüfen, ob die zweite Benennung (zb 123456781010001.p7c) verwendet wurde (ab dakota 4 bzw. in der php-Konsumentenversion)
                        fileName = Path.Combine(ZertifikatsVerzeichnis, string.Format(@"CertRpls\{0}.p7c", ZertifizierungsAntrag.Id));
                    }

                    if (!File.Exists(fileName))
                    {
                        return true;
                    }
                    var fileInfo = new FileInfo(fileName);
                    var dt = fileInfo.CreationTime < fileInfo.LastWriteTime ? fileInfo.CreationTime : fileInfo.LastWriteTime;
                    var ts = (fileInfo.CreationTime < fileInfo.LastWriteTime) ? (fileInfo.CreationTime - fileInfo.CreationTime.Date) : (fileInfo.LastWriteTime - fileInfo.LastWriteTime.Date);

                    //-- Wenn im Zertifikat das Gültig-Von-Datum gesetzt wurde, muss ein bestimmter Zeitanteil im von/bis Datum sein (00:00:00 / 23:59:59)
                    if (ZertifizierungsAntrag.ZertifikatGueltigVon != null && dt > ZertifizierungsAntrag.ZertifikatGueltigVon)
                    {
                        dt = ZertifizierungsAntrag.ZertifikatGueltigVon.Value;
                        if (dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0)
                        {
                            dt = dt.Add(new TimeSpan(ts.Hours, ts.Minutes, ts.Seconds));
                        }
                    }
                    ZertifizierungsAntrag.AntragBestaetigtAm = dt;

                    if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "CONFIRMED", ZertifizierungsAntrag.AntragBestaetigtAm, out err))
                    {
                        return false;
                    }
                }
                catch
                {
                    try
                    {
                        // Fallback as in the reply-date correction: ZertifikatGueltigVon, possibly
                        // null, stored in CONFIRMED.
                        ZertifizierungsAntrag.AntragBestaetigtAm = ZertifizierungsAntrag.ZertifikatGueltigVon;
                        if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "CONFIRMED", ZertifizierungsAntrag.AntragBestaetigtAm, out err))
                        {
                            return false;
                        }
                    }
                    catch
                    {
                        //-- nichts machen
                    }
                }
            }
            return true;
        }

        private bool SetZertifizierungsAntrag(out string err)
        {
            // Converts the enum back to the ENCART text, the inverse of the read in
            // GetZertifizierungsAntrag; a conversion error stops before anything is written.
            var crypt = new Crypt();
            var verfahren = crypt.GetVerschluesselungsverfahrenText(ZertifizierungsAntrag.VerschluesselungsVerfahren, out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "ENCART", verfahren, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "AUFTRAGSNR", ZertifizierungsAntrag.AuftragsNummer, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "BN", ZertifizierungsAntrag.Id, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "FIRMA", ZertifizierungsAntrag.Institution, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "ANSPRECHPARTNER", ZertifizierungsAntrag.AnsprechPartner, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "APANREDE", ZertifizierungsAntrag.AnredeAnsprechPartner, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "APVORNAME", ZertifizierungsAntrag.VornameAnsprechPartner, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "APNACHNAME", ZertifizierungsAntrag.NachnameAnsprechPartner, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "STRASSE", ZertifizierungsAntrag.Strasse, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "HAUSNR", ZertifizierungsAntrag.HausNummer, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "LAND", ZertifizierungsAntrag.Land, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "PLZ", ZertifizierungsAntrag.Postleitzahl, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "ORT", ZertifizierungsAntrag.Ort, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "TEL", ZertifizierungsAntrag.Telefon.Nummer, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "FAX", ZertifizierungsAntrag.Telefax.Nummer, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "APEMAIL", ZertifizierungsAntrag.EmailAdresse.Adresse, out err))
            {
                return false;
            }

            // The password is written in its Verschluesselt form as held in memory.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "PWD", ZertifizierungsAntrag.Kennwort.Verschluesselt, out err))
            {
                return false;
            }

            // Dates are stored as text in the pattern dd.MM.yyyy HH:mm:ss through
            // Helper.FormatDate. Status, hash and serial number are not written here; SERIENNUMMER
            // is stored only by the Icrypt load path.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "CREATED", Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", ZertifizierungsAntrag.AntragGestelltAm), out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "CONFIRMED", Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", ZertifizierungsAntrag.AntragBestaetigtAm), out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "RELEASED", Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", ZertifizierungsAntrag.ZertifizierungsAntwortEingelesenAm), out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "VALIDFROM", Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", ZertifizierungsAntrag.ZertifikatGueltigVon), out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "TCANTRAG", "VALIDUNTIL", Helper.FormatDate("{0:dd.MM.yyyy HH:mm:ss}", ZertifizierungsAntrag.ZertifikatGueltigBis), out err))
            {
                return false;
            }
            return true;
        }

        private bool SetRechnungsAdresse(out string err)
        {
            // Writes the billing address with the same keys GetRechnungsAdresse reads, stopping at
            // the first failed write.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG", "FIRMA", RechnungsAdresse.Firma, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG", "APANREDE", RechnungsAdresse.Anrede, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG", "APVORNAME", RechnungsAdresse.Vorname, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG", "APNACHNAME", RechnungsAdresse.Nachname, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG", "STRASSE", RechnungsAdresse.Strasse, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG", "HAUSNR", RechnungsAdresse.Hausnummer, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG", "POSTFACH", RechnungsAdresse.Postfach, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG", "LAND", RechnungsAdresse.Laenderkennzeichen, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG", "PLZ", RechnungsAdresse.Postleitzahl, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "RECHNUNG", "ORT", RechnungsAdresse.Ort, out err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lese Smtp-Einstellungen
        /// </summary>
        /// <param name="smtpEinstellungen">Datei mit den Smtp-Daten</param>
        /// <param name="err">Fehler</param>
        /// <returns></returns>
        private bool GetSmtpEinstellungen(ref Smtp smtpEinstellungen, out string err)
        {
            // Fills the members of the passed Smtp object; the ref is never reassigned, so the
            // caller's instance is the one filled, partly so when a read fails.
            smtpEinstellungen.Einstellungen.Server = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "SMTPSERVER", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            smtpEinstellungen.Einstellungen.HeloDomain = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "SMTPFQDN", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            smtpEinstellungen.Einstellungen.Port = _konfiguration.LeseWertInt(Konfigurationsdatei, "VERSAND", "SMTPPORT", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            smtpEinstellungen.Einstellungen.Timeout = _konfiguration.LeseWertInt(Konfigurationsdatei, "VERSAND", "SMTPTIMEOUT", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            smtpEinstellungen.Einstellungen.SPAErforderlich = _konfiguration.LeseWertBool(Konfigurationsdatei, "VERSAND", "SMTPUSESPA", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            // SMTPUSESSL is cast to the enum before its error is checked; a C# enum cast accepts
            // any integer, so a stored number outside the defined values passes unchanged.
            var verschluesselterVerbindungsTyp = (Smtp.VerschluesselterVerbindungsTypEnum)_konfiguration.LeseWertInt(Konfigurationsdatei, "VERSAND", "SMTPUSESSL", out err);
            smtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = verschluesselterVerbindungsTyp;
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            smtpEinstellungen.Einstellungen.VerbindungsSendeVersuche = _konfiguration.LeseWertInt(Konfigurationsdatei, "VERSAND", "SMTPTRY", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            smtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "SMTPEMAIL", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            smtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "SMTPUID", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            smtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Verschluesselt = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "SMTPPWD", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            // An SMTP password that IsBase64Verschluesselt rejects raises the rewrite flag, like
            // the other secrets.
            DateiAktualisieren |= !smtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.IsBase64Verschluesselt;

            // SMTPAUTH is removed on every read, so loading SMTP settings changes the file even
            // without a rewrite; SetSmtpEinstellungen and DelSmtpEinstellungen remove it as well.
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPAUTH", out err))
            {
                return false;
            }

            // The proxy comes from this instance's ProxyKonfiguration when it has an SmtpProxy;
            // otherwise a new ProxyKonfiguration is loaded from the configuration, and only its
            // err decides failure. What the settings keep is the result of
            // Helper.CloneManager.Clone.
            if (ProxyKonfiguration?.SmtpProxy == null)
            {
                var pk = new ProxyKonfiguration(_konfiguration);
                pk.GetProxy(out err);
                if (!string.IsNullOrEmpty(err))
                {
                    return false;
                }
                smtpEinstellungen.Kommunikation.Proxy = Helper.CloneManager.Clone(pk.SmtpProxy);
            }
            else
            {
                smtpEinstellungen.Kommunikation.Proxy = Helper.CloneManager.Clone(ProxyKonfiguration.SmtpProxy);
            }
            return true;
        }

        /// <summary>
        /// Schreibe Smtp-Einstellungen
        /// </summary>
        /// <param name="smtpEinstellungen">Datei mit den Smtp-Daten</param>
        /// <param name="err">Fehler</param>
        /// <returns></returns>
        private bool SetSmtpEinstellungen(Smtp smtpEinstellungen, out string err)
        {
            // Writes the same keys GetSmtpEinstellungen reads; the proxy is not stored here.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "SMTPSERVER", smtpEinstellungen.Einstellungen.Server, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "SMTPFQDN", smtpEinstellungen.Einstellungen.HeloDomain, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "SMTPPORT", smtpEinstellungen.Einstellungen.Port, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "SMTPTIMEOUT", smtpEinstellungen.Einstellungen.Timeout, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "SMTPUSESPA", smtpEinstellungen.Einstellungen.SPAErforderlich, out err))
            {
                return false;
            }
            // The enum is stored as its integer value and read back by the cast in
            // GetSmtpEinstellungen.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "SMTPUSESSL", (int)smtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "SMTPTRY", smtpEinstellungen.Einstellungen.VerbindungsSendeVersuche, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "SMTPEMAIL", smtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "SMTPUID", smtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "SMTPPWD", smtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Verschluesselt, out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPAUTH", out err))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Lösche Smtp-Einstellungen
        /// </summary>
        /// <returns></returns>
        private bool DelSmtpEinstellungen(out string err)
        {
            // Removes all SMTP keys, SMTPAUTH included, so a combined-mode load finds no SMTP
            // server and keeps no SMTP settings; the first failed delete stops and leaves the
            // remaining keys.
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPSERVER", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPFQDN", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPPORT", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPTIMEOUT", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPUSESPA", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPUSESSL", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPTRY", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPEMAIL", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPUID", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPPWD", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "SMTPAUTH", out err))
            {
                return false;
            }           
            return true;
        }

        /// <summary>
        /// Lese Mapi-Einstellungen
        /// </summary>
        /// <param name="mapiEinstellungen">Datei mit den Mapi-Daten</param>
        /// <param name="err">Fehler</param>
        /// <returns></returns>
        private bool GetMapiEinstellungen(ref Mapi mapiEinstellungen, out string err)
        {
            // MAPI settings consist only of EMAILCLIENT; an empty value is a successful read, and
            // the combined mode then keeps no MAPI settings.
            mapiEinstellungen.Einstellungen.EmailClient = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "EMAILCLIENT", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Schreibe Mapi-Einstellungen
        /// </summary>
        /// <param name="mapiEinstellungen">Datei mit den Mapi-Daten</param>
        /// <param name="err">Fehler</param>
        /// <returns></returns>
        private bool SetMapiEinstellungen(Mapi mapiEinstellungen, out string err)
        {
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "EMAILCLIENT", mapiEinstellungen.Einstellungen.EmailClient, out err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lösche Mapi-Einstellungen
        /// </summary>
        /// <returns></returns>
        private bool DelMapiEinstellungen(out string err)
        {
            // Deleting EMAILCLIENT alone removes the MAPI channel from the file.
            return _konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "EMAILCLIENT", out err);
        }

        /// <summary>
        /// Lese VerzeichnisAusgabe-Einstellungen
        /// </summary>
        /// <param name="verzeichnisAusgabeEinstellungen">Datei mit den VerzeichnisAusgabe-Daten</param>
        /// <param name="err">Fehler</param>
        /// <returns></returns>
        private bool GetVerzeichnisAusgabeEinstellungen(ref VerzeichnisAusgabe verzeichnisAusgabeEinstellungen, out string err)
        {
            // Success is judged only by err; an empty OUTDIR reads successfully, and the combined
            // mode then keeps no directory output.
            verzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "OUTDIR", out err);
            return string.IsNullOrEmpty(err);
        }

        /// <summary>
        /// Schreibe VerzeichnisAusgabe-Einstellungen
        /// </summary>
        /// <param name="verzeichnisAusgabeEinstellungen">Datei mit den VerzeichnisAusgabe-Daten</param>
        /// <param name="err">Fehler</param>
        /// <returns></returns>
        private bool SetVerzeichnisAusgabeEinstellungen(VerzeichnisAusgabe verzeichnisAusgabeEinstellungen, out string err)
        {
            return _konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "OUTDIR", verzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis, out err);
        }

        /// <summary>
        /// Lösche VerzeichnisAusgabe-Einstellungen
        /// </summary>
        /// <returns></returns>
        private bool DelVerzeichnisAusgabeEinstellungen(out string err)
        {
            return _konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "OUTDIR", out err);
        }

        /// <summary>
        /// Lese Ftp-Einstellungen
        /// </summary>
        /// <param name="ftpEinstellungen">Datei mit den Ftp-Daten</param>
        /// <param name="err">Fehler</param>
        /// <returns></returns>
        private bool GetFtpEinstellungen(ref Ftp ftpEinstellungen, out string err)
        {
            // Fills the FTP settings in the same pattern as SMTP: each read stops on error, and
            // the password can raise the rewrite flag.
            ftpEinstellungen.Einstellungen.Server = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "FTPSERVER", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            ftpEinstellungen.Einstellungen.Verzeichnis = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "FTPSUBDIR", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ftpEinstellungen.Einstellungen.Port = _konfiguration.LeseWertInt(Konfigurationsdatei, "VERSAND", "FTPPORT", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            var ftpMode = _konfiguration.LeseWertInt(Konfigurationsdatei, "VERSAND", "FTPPASSIVEMODE", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            // Only the stored value 1 means passive mode; 0 or any other number gives active mode.
            // SetFtpEinstellungen writes back 1 or 0, so a stored 2 becomes 0 after the next save.
            ftpEinstellungen.Einstellungen.FtpMode = ftpMode == 1 ? Ftp.FtpEinstellungen.FtpModeEnum.Passiv : Ftp.FtpEinstellungen.FtpModeEnum.Aktiv;

            ftpEinstellungen.Einstellungen.Timeout = _konfiguration.LeseWertInt(Konfigurationsdatei, "VERSAND", "FTPTIMEOUT", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ftpEinstellungen.Einstellungen.VerbindungsSendeVersuche = _konfiguration.LeseWertInt(Konfigurationsdatei, "VERSAND", "FTPSENDTRY", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ftpEinstellungen.Einstellungen.UebertragungMitTemporaeremNamen = _konfiguration.LeseWertBool(Konfigurationsdatei, "VERSAND", "FTPRENAME", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ftpEinstellungen.Einstellungen.KillTime = _konfiguration.LeseWertInt(Konfigurationsdatei, "VERSAND", "FTPKILLAFTER", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ftpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "FTPUSER", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }

            ftpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Verschluesselt = _konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "FTPPWD", out err);
            if (!string.IsNullOrEmpty(err))
            {
                return false;
            }
            DateiAktualisieren |= !ftpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.IsBase64Verschluesselt;

            // Proxy handling mirrors the SMTP case, using FtpProxy.
            if (ProxyKonfiguration?.FtpProxy == null)
            {
                var pk = new ProxyKonfiguration(_konfiguration);
                pk.GetProxy(out err);
                if (!string.IsNullOrEmpty(err))
                {
                    return false;
                }
                ftpEinstellungen.Kommunikation.Proxy = Helper.CloneManager.Clone(pk.FtpProxy);
            }
            else
            {
                ftpEinstellungen.Kommunikation.Proxy = Helper.CloneManager.Clone(ProxyKonfiguration.FtpProxy);
            }
            return true;
        }

        /// <summary>
        /// Schreibe Ftp-Einstellungen
        /// </summary>
        /// <param name="ftpEinstellungen">Datei mit den Ftp-Daten</param>
        /// <param name="err">Fehler</param>
        /// <returns></returns>
        private bool SetFtpEinstellungen(Ftp ftpEinstellungen, out string err)
        {
            // Counterpart of GetFtpEinstellungen with the same keys; the proxy is not stored.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "FTPSERVER", ftpEinstellungen.Einstellungen.Server, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "FTPSUBDIR", ftpEinstellungen.Einstellungen.Verzeichnis, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "FTPPORT", ftpEinstellungen.Einstellungen.Port, out err))
            {
                return false;
            }

            // Passiv is written as 1 and every other mode as 0, matching the read rule.
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "FTPPASSIVEMODE", ftpEinstellungen.Einstellungen.FtpMode == Ftp.FtpEinstellungen.FtpModeEnum.Passiv ? 1 : 0, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "FTPTIMEOUT", ftpEinstellungen.Einstellungen.Timeout, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "FTPSENDTRY", ftpEinstellungen.Einstellungen.VerbindungsSendeVersuche, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "FTPRENAME", ftpEinstellungen.Einstellungen.UebertragungMitTemporaeremNamen, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "FTPKILLAFTER", ftpEinstellungen.Einstellungen.KillTime, out err))
            {
                return false;
            }

            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "FTPUSER", ftpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, out err))
            {
                return false;
            }
            if (!_konfiguration.SchreibeWert(Konfigurationsdatei, "VERSAND", "FTPPWD", ftpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Verschluesselt, out err))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lösche Ftp-Einstellungen
        /// </summary>
        /// <returns></returns>
        private bool DelFtpEinstellungen(out string err)
        {
            // Removes the ten FTP keys in order; the result of the last delete is returned
            // directly.
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "FTPSERVER", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "FTPSUBDIR", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "FTPPORT", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "FTPPASSIVEMODE", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "FTPTIMEOUT", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "FTPSENDTRY", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "FTPRENAME", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "FTPKILLAFTER", out err))
            {
                return false;
            }
            if (!_konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "FTPUSER", out err))
            {
                return false;
            }
            return _konfiguration.LoescheWert(Konfigurationsdatei, "VERSAND", "FTPPWD", out err);
        }
    }
}
