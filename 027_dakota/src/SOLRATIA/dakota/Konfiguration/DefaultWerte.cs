/*
 * Loads default settings from a configuration file into one object: the trust center's AIK and
 * email address, a list of trust center name entries, a test email address, the certificate limit,
 * the output-file encoding and an optional cutoff date for email delivery. GetConfiguration must
 * run first. It resolves the file path through the base class helper, stores it, and then reads
 * each key in a fixed order through the shared Konfiguration reader. A read that reports an error
 * stops the run with a message wrapped by GetErr, and the values read before it stay in place.
 * Trust center name keys are matched against the texts CryptHelper gives for each encryption
 * method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Kommunikation;

namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Konfigurationsklasse für Defaultwerte
    /// </summary>
    public class DefaultWerte : KonfigurationBase
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="konfiguration"></param>
        public DefaultWerte(Konfiguration konfiguration, CryptHelper cryptHelper)
        {
            // Both dependencies are required: Konfiguration does all file reads and CryptHelper
            // maps encryption methods to and from their key texts.
            Konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
            CryptHelper = cryptHelper ?? throw new ArgumentNullException(nameof(cryptHelper));

            // These three objects are created here and only filled later, so the read-only
            // properties are not null even before GetConfiguration runs.
            TrustCenter = new TrustCenter();
            TestEmailAdresse = new EmailAdresse();
            TrustCenterEintraege = new List<TrustCenterEintrag>();
        }

        #endregion Constructor

        #region Properties

        private CryptHelper CryptHelper { get; }

        private Konfiguration Konfiguration { get; }
        /// <summary>
        /// Holds the path resolved by the last successful GetConfiguration; it is passed back to
        /// SetConfigurationFile as the fallback on the next call.
        /// </summary>
        private string Konfigurationsdatei { get; set; }

        /// <summary>
        /// Meldungen dürfen für diesen Zeitpunkt noch per Email verschickt werden
        /// </summary>
        public DateTime? AlternativeVersandartPerEmailBis { get; set; } = null;

        /// <summary>
        /// Anzahl der maximal zulässigen Zertifikate
        /// </summary>
        public int MaximaleAnzahlZertifikate { get; private set; }

        /// <summary>
        /// Email Adresse für Test
        /// </summary>
        public EmailAdresse TestEmailAdresse { get; }

        /// <summary>
        /// Trust Center
        /// </summary>
        public TrustCenter TrustCenter { get; }

        /// <summary>
        /// Liste aller Trust Center
        /// Auch die nicht, die unverschlüsselt versenden
        /// </summary>
        public List<TrustCenterEintrag> TrustCenterEintraege { get; }

        #endregion Properties

        #region public methods

        /// <summary>
        /// Konfigurationsdatei einlesen read konfiguration in file
        /// </summary>
        /// <param name="datei">falls vorhanden wird der Wert genutzt, sonst die interne Klassenvariable</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns></returns>
        public bool GetConfiguration(string datei, out string err)
        {
            // SetConfigurationFile chooses between the given datei and the stored path for
            // reading; when it fails, its err is returned as it is, without the GetErr wrapping
            // used below.
            if (!SetConfigurationFile(Konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen,
                    out string konfigurationsdatei, out err)) return false;
            Konfigurationsdatei = konfigurationsdatei;

            // Trustcenter AIK
            TrustCenter.Id = Konfiguration.LeseWert(Konfigurationsdatei, "TRUSTCENTER", "AIK", out err);
            if (!err.IsEmpty())
            {
                // GetErr combines the file path with the reader's message; every failing read
                // below follows this pattern and returns at once, so values that come later in the
                // sequence keep their previous contents.
                err = Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Trustcenter Email
            TrustCenter.EmailAdresse.Adresse = Konfiguration.LeseWert(Konfigurationsdatei, "TRUSTCENTER", "EMAIL",
                out err);
            if (!err.IsEmpty())
            {
                err = Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Trustcenter Namen
            if (!SetTrustCenterNamen(out err))
            {
                err = Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Email TEST
            TestEmailAdresse.Adresse = Konfiguration.LeseWert(Konfigurationsdatei, "VERSAND", "TESTEMAIL", out err);
            if (!err.IsEmpty())
            {
                err = Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Anzahl der zulässigen Zertifikate
            string wert = Konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "MAXCERTCNT", out err);
            if (!err.IsEmpty())
            {
                err = Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!string.IsNullOrWhiteSpace(wert))
            {
                MaximaleAnzahlZertifikate = Konfiguration.LeseWertInt(Konfigurationsdatei, "OPTIONEN", "MAXCERTCNT",
                    out err);
                if (!err.IsEmpty())
                {
                    err = Konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }

                // Configured values below 2 are raised to 2, so 0 or 1 become 2 while 5 stays 5; a
                // missing or blank value means no limit and yields int.MaxValue.
                if (MaximaleAnzahlZertifikate < 2) MaximaleAnzahlZertifikate = 2; 
            }
            else MaximaleAnzahlZertifikate = int.MaxValue;

            // Löschen ab V7.4 
            Konfiguration.LoescheWert(Konfigurationsdatei, "OPTIONEN", "STARTAES", out string _);

            // Encoding der Ausgabe-Dateien dakota.txt, dakord.txt und eucom.txt
            DestFileEncoding = GetDestFileEncoding(out err);
            if (!err.IsEmpty())
            {
                err = Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Gültigkeitszeitpunkt der Versandart per Email
            wert = Konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "ALTERNATIVEVERSANDARTPEREMAILBIS", out err);
            if (!err.IsEmpty())
            {
                err = Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // When the date key is blank the property keeps its current value, which is null on a
            // fresh instance.
            if (!string.IsNullOrWhiteSpace(wert))
            {
                AlternativeVersandartPerEmailBis = Konfiguration.LeseWertDateTime(Konfigurationsdatei, "OPTIONEN",
                    "ALTERNATIVEVERSANDARTPEREMAILBIS", out err);
                if (!err.IsEmpty())
                {
                    err = Konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }
            }

            return true;
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Filled by GetConfiguration from the DEST_FILE_ENCODING key.
        /// </summary>
        public CharacterEncoding DestFileEncoding;

        // holt sich den in der Konfigurationsdatei gespeicherten Destfile Ausgabe-Encoding Wert und gibt ihn als Enum zurück
        private CharacterEncoding GetDestFileEncoding(out string err)
        {
            // A read error returns Unicode with err set; a blank value is treated as the name
            // UTF16, so an unset key parses to CharacterEncoding.UTF16.
            string tmp = Konfiguration.LeseWert(Konfigurationsdatei, "OPTIONEN", "DEST_FILE_ENCODING", out err);
            if (!err.IsEmpty()) return CharacterEncoding.Unicode;
            if (string.IsNullOrWhiteSpace(tmp)) tmp = CharacterEncoding.UTF16.ToString();

            // Enum.TryParse in this form matches member names case-sensitively and also accepts
            // numeric strings, so "UTF16" parses but "utf16" does not; an unparsable value returns
            // Unicode together with a message quoting the value.
            if (!Enum.TryParse(tmp, out CharacterEncoding destFileEncoding))
            {
                err = "Ungültiger Wert für DEST_FILE_ENCODING: \"" + tmp + "\"";
                return CharacterEncoding.Unicode;
            }

            return destFileEncoding;
        }


        /// <summary>
        /// Der Trustcenter Name wird in der Konfig.xml ohne das Präfix gespeichert. Das Präfix wird anhand der
        /// Verschlüsselungsart ermittelt. 
        /// Bsp: DTEV_AES --> verschlüsselungsart = AES, Präfix = DTEV
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool SetTrustCenterNamen(out string err)
        {
            // Every child key name under TRUSTCENTER is tested against every encryption method
            // except zzKeine and KeineVerschlüsselung.
            List<string> allChildrenFromParent = Konfiguration.GetAllChildrenFromParent(Konfigurationsdatei, "TRUSTCENTER", out err);
            if (!err.IsEmpty())
                return false;

            foreach (string item1 in allChildrenFromParent)
            {
                foreach (EncryptionType verfahren in Enum.GetValues(typeof(EncryptionType))
                                    .Cast<EncryptionType>()
                                    .Where(item => item != EncryptionType.zzKeine
                                                && item != EncryptionType.KeineVerschlüsselung))
                {
                    string verschluesselungsVerfahrenText = CryptHelper.GetVerschluesselungsverfahrenText(verfahren, out err);
                    if (!err.IsEmpty()) return false;

                    // A key qualifies when it begins with the method's text, ignoring case, and
                    // contains _NAME anywhere; for a method text T, both T_NAME and T_NAME2
                    // qualify, while T_AIK does not.
                    if (!item1.StartsWith(verschluesselungsVerfahrenText, StringComparison.OrdinalIgnoreCase) ||
                        item1.IndexOf("_NAME", StringComparison.OrdinalIgnoreCase) < 0) continue;

                    var trustCenterName = Konfiguration.LeseWert(Konfigurationsdatei, "TRUSTCENTER", item1, out err);
                    if (!err.IsEmpty()) return false;

                    // The method enum is recovered from the matched text rather than taken from
                    // the loop variable; the flag is true only when the key ends in _NAME, so
                    // T_NAME sets it and T_NAME2 leaves it false.
                    var tcEintrag = new TrustCenterEintrag(CryptHelper.GetVerschluesselungsverfahrenEnum(verschluesselungsVerfahrenText, out err), trustCenterName);
                    if (!err.IsEmpty()) return false;
                    tcEintrag.TrustCenterNameFuerZertifizierungAntrag = item1.EndsWith("_NAME", StringComparison.OrdinalIgnoreCase);

                    // A key that starts with the texts of two methods is added once for each
                    // matching method.
                    TrustCenterEintraege.Add(tcEintrag);
                }
            }
            return true;
        }
        #endregion private methods
    }
}
