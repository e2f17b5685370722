using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NLog;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// DaKota-Stammdatenupdate
    /// </summary>
    public class StammdatenUpdateCore
    {
        #region Eigenschaften (private)

        /// <summary>
        /// Temporärer Dateiablageort
        /// </summary>
        private static string TempVerzeichnis { get; set; }

        #endregion

        #region public-Methoden

        /// <summary>
        /// Prüft, ob die übergebene Datei eine zulässige Stammdatenupdatedatei ist
        /// </summary>
        /// <param name="dakotaVariante">DakotaVarianteEnum</param>
        /// <param name="stammdatenDatei">übergebene Datei</param>
        /// <param name="err">eventuelle Fehlermeldung</param>
        /// <returns>true, es ist eine zulässige Datei, andernfalls false</returns>
        public bool StammdatenUpdateiDateiZulaessig(Variante.DakotaVarianteEnum dakotaVariante, string stammdatenDatei, out string err)
        {
            // The static temp directory must be set before the Konfiguration is built, because
            // SystemDummy hands this directory to it as the system directory.
            TempVerzeichnis = Helper.GetTempDirectory();
            string verzeichnis;
            string[] dateien;
            List<string> zertifikatsDateien;
            string annahmeStellenStammdatenDatei;
            string versionsDatei;
            SystemDummy sd = new SystemDummy();
            // The log file goes into the same temp directory, so it is removed with everything
            // else by the delete below.
            Logger.LogFilename = Path.Combine(TempVerzeichnis, "dakota.log");
            Konfiguration k = new Konfiguration(null, sd, dakotaVariante);
            // The unpacked files are of no use to this caller, so the directory is always deleted
            // after the check, whatever the result.
            bool erg = StammdatenUpdateiDateiZulaessig(dakotaVariante, k, stammdatenDatei, out verzeichnis, out dateien,
                out zertifikatsDateien, out annahmeStellenStammdatenDatei, out versionsDatei, out err);
            // On an early failure verzeichnis is still empty, because the check returned before
            // unpacking.
            Helper.DeleteDirectory(verzeichnis, true);
            return erg;
        }

        /// <summary>
        /// Prüft, ob die übergebene Datei eine zulässige Stammdatenupdatedatei ist und macht die ausgepackten Dateien zugänglich
        /// </summary>
        /// <param name="dakotaVariante">DakotaVarianteEnum</param>
        /// <param name="konfiguration">Konfiguration</param>
        /// <param name="verzeichnis">temporäres Verzeichnis, in dem die Dateien der Stammdatenupdatedatei abgelegt sind; wichtig, um die Dateien kopieren und danach das Verzeichnis löschen zu können!</param>
        /// <param name="stammdatenDatei">übergebene Datei</param>
        /// <param name="dateien">enthaltene Dateien</param>
        /// <param name="zertifikatsDateien">enthaltene Zertifikatsdateien über die der Datenübermittlung verarbeitet werden können</param>
        /// <param name="annahmeStellenStammdatenDatei">enthaltene Datei dkagup.txt bzw. dkleup.txt auf dieser Stammdatenupdatedatei</param>
        /// <param name="versionsDatei">enthaltene Datei Version.txt auf dieser Stammdatenupdatedatei</param>
        /// <param name="err">eventuelle Fehlermeldung</param>
        /// <returns>true, es ist eine zulässige Datei, andernfalls false</returns>
        public bool StammdatenUpdateiDateiZulaessig(Variante.DakotaVarianteEnum dakotaVariante, Konfiguration konfiguration, string stammdatenDatei, out string verzeichnis, out string[] dateien,
            out List<string> zertifikatsDateien, out string annahmeStellenStammdatenDatei, out string versionsDatei, out string err)
        {
            //Initialisierungen
            TempVerzeichnis = Helper.GetTempDirectory();
            verzeichnis = string.Empty;
            dateien = null;
            zertifikatsDateien = new List<string>();
            annahmeStellenStammdatenDatei = string.Empty;
            versionsDatei = string.Empty;
            //prüfe ob Dateierweiterung übergeben 
            string dateiErweiterung = dakotaVariante == Variante.DakotaVarianteEnum.DAKOTAComfortAG
                ? ".DUA"
                : ".DUE";
            // The extension is checked before the file is touched, so a wrong name fails without
            // any file access.
            if (String.Compare(Path.GetExtension(stammdatenDatei), dateiErweiterung, System.StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = String.Format(StringHelper.FormatProvider, "Dies ist keine Stammdatendatei von {0}!", Variante.GetName(dakotaVariante));
                return false;
            }
            //prüfe, ob die Datei eine Mindestgröße hat
            try
            {
                FileInfo fi = new FileInfo(stammdatenDatei);
                // A zero-length file is rejected here, before unpacking, with its own message.
                if (fi.Length == 0)
                {
                    err = String.Format(StringHelper.FormatProvider, "Die Stammdatendatei \"{0}\" ist nicht zulässig, da sie leer ist!", stammdatenDatei);
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = String.Format(StringHelper.FormatProvider, "Die Dateiinformation der Stammdatendatei \"{0}\" kann nicht ermittelt werden! {1}",
                        stammdatenDatei, ex.Message);
                return false;
            }
            return DateienDerStammdatenUpdateDateiZulaessig(dakotaVariante, konfiguration, stammdatenDatei, out verzeichnis, out dateien,
                out zertifikatsDateien, out annahmeStellenStammdatenDatei, out versionsDatei, out err);
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Prüft, ob die Dateien einer Stammdatenupdatedatei zulässig sind
        /// </summary>
        /// <param name="dakotaVariante">DakotaVarianteEnum</param>
        /// <param name="konfiguration">Konfiguration</param>
        /// <param name="stammdatenDatei">übergebene Stammdatendatei</param>
        /// <param name="verzeichnis">temporäres Verzeichnis, in dem die Dateien der Stammdatenupdatedatei abgelegt sind; wichtig, um die Dateien kopieren und danach das Verzeichnis löschen zu können!</param>
        /// <param name="dateien">enthaltene Dateien</param>
        /// <param name="zertifikatsDateien">enthaltene Zertifikatsdateien über die der Datenübermittlung verarbeitet werden können</param>
        /// <param name="annahmeStellenStammdatenDatei">enthaltene Datei dkagup.txt bzw. dkleup.txt auf dieser Stammdatenupdatedatei</param>
        /// <param name="versionsDatei">enthaltene Datei Version.txt auf dieser Stammdatenupdatedatei</param>
        /// <param name="err">eventuelle Fehlermeldung</param>
        /// <returns>true, es ist eine zulässige Datei, andernfalls false</returns>
        private static bool DateienDerStammdatenUpdateDateiZulaessig(Variante.DakotaVarianteEnum dakotaVariante, Konfiguration konfiguration, string stammdatenDatei, out string verzeichnis, out string[] dateien,
            out List<string> zertifikatsDateien, out string annahmeStellenStammdatenDatei, out string versionsDatei, out string err)
        {
            //Initialisierungen
            dateien = null;
            zertifikatsDateien = new List<string>();
            annahmeStellenStammdatenDatei = string.Empty;
            versionsDatei = string.Empty;
            // The archive is unpacked into the shared static temp directory, which the public
            // overloads set just before this call; the caller gets the path back so it can copy
            // the files and then delete the directory.
            verzeichnis = TempVerzeichnis;
            //entpacke alle Dateien des Archivs
            Zip z = new Zip();
            if (!z.ArchivEntpacken(stammdatenDatei, verzeichnis, null))
            {
                // When unpacking fails the directory is removed here, and the Zip error text is
                // handed back unchanged.
                Helper.DeleteDirectory(verzeichnis, true);
                err = z.Fehlermeldung;
                return false;
            }
            err = string.Empty;
            //prüfe, ob in dem temporären Verzeichnis Dateien vorhanden sind
            if (!Directory.Exists(verzeichnis))
            {
                err = String.Format(StringHelper.FormatProvider, "Die Stammdatendatei \"{0}\" ist kein gültiges Archiv!", stammdatenDatei);
                return false;
            }
            dateien = Directory.GetFiles(verzeichnis);
            // An empty directory and a directory that cannot be read give the same message, since
            // GetFiles only lists files in the top level.
            if (dateien.Length < 1)
            {
                err = String.Format(StringHelper.FormatProvider, "Die Stammdatendatei \"{0}\" enthält keine Dateien oder der Zugriff auf das Verzeichnis \"{1}\" ist nicht möglich!", stammdatenDatei, verzeichnis);
                return false;
            }
            //suche nach der Annahmevertäglichkeitsdatei dkagup.txt (StammdatenAnnahmebrauchbar), bzw. dkleup.txt (StammdatenAnnahmebrauchbar) und der Version.txt
            //teste zusätzlich, ob die enthaltenen Dateien für DakotaComfort zulässig sind
            foreach (string datei in dateien)
            {
                string erweiterung;
                try
                {
                    erweiterung = Path.GetExtension(datei);
                }
                catch (Exception ex)
                {
                    err = String.Format(StringHelper.FormatProvider, "Die Dateinamenserweiterung der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                    return false;
                }
                string dateiName;
                try
                {
                    dateiName = Path.GetFileName(datei);
                }
                catch (Exception ex)
                {
                    err = String.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                    return false;
                }
                string dateiNameOhneErweiterung;
                try
                {
                    dateiNameOhneErweiterung = Path.GetFileNameWithoutExtension(datei);
                }
                catch (Exception ex)
                {
                    err = String.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                    return false;
                }
                //möglicherweise sind zusätzlich Zertifikatsdateien aufgrund des digitalen Antrags enthalten 
                //teste, ob es sich bei den gefundenen Dateien um Zertifikatsdatien handelt
                if (string.Compare(erweiterung, ".AGV", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(erweiterung, ".KEY", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    zertifikatsDateien.Add(datei);
                }
                //datei dkagup.txt bzw. dkleup.txt für das Verfahren?
                if (string.Compare(dateiName, "dkagup.txt", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(dateiName, "dkleup.txt", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    annahmeStellenStammdatenDatei = datei;
                }
                //datei Version.txt für das Verfahren?
                if (string.Compare(dateiNameOhneErweiterung, "Version", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    versionsDatei = datei;
                }
                //teste, ob die Datei für DakotaComfort zulässig ist
                //Dateien, die nur für die jeweils andere Variante (AG bzw. Lei) bestimmt sind, werden nicht berücksichtigt
                bool erg = false;
                // A candidate entry applies when it is not bound to the opposite variant: the AG
                // check drops Lei-only entries, the Lei check drops AG-only entries, and Sv
                // entries stay for both. For the Sv variant no entry is dropped, so the whole list
                // applies.
                foreach (StammdatenDatei zulaessigeDatei in ZulaessigeStammdatenDateien.Where(
                    zulaessigeDatei => dakotaVariante != Variante.DakotaVarianteEnum.DAKOTAComfortAG || zulaessigeDatei.DakotaVariante != Variante.DakotaVarianteEnum.DAKOTAComfortLei)
                    .Where(zulaessigeDatei => dakotaVariante != Variante.DakotaVarianteEnum.DAKOTAComfortLei || zulaessigeDatei.DakotaVariante != Variante.DakotaVarianteEnum.DAKOTAComfortAG))
                {
                    string erwAll;
                    try
                    {
                        erwAll = Path.GetExtension(zulaessigeDatei.DateiName);
                    }
                    catch (Exception ex)
                    {
                        err = String.Format(StringHelper.FormatProvider, "Die Dateinamenserweiterung der Datei \"{0}\" kann nicht ermittelt werden! {1}", zulaessigeDatei.DateiName, ex.Message);
                        return false;
                    }
                    string nameAll;
                    try
                    {
                        nameAll = Path.GetFileNameWithoutExtension(zulaessigeDatei.DateiName);
                    }
                    catch (Exception ex)
                    {
                        err = String.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", zulaessigeDatei.DateiName, ex.Message);
                        return false;
                    }
                    //Dateierweiterung "???" -> Dateiname vergleichen
                    if (string.Compare(erwAll, ".???", StringComparison.OrdinalIgnoreCase) == 0
                        && string.Compare(dateiNameOhneErweiterung, nameAll, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        erg = true;
                        break;
                    }
                    //Dateiname "*" -> Dateierweiterung vergleichen
                    if (string.Compare(nameAll, "*", System.StringComparison.OrdinalIgnoreCase) == 0
                      && string.Compare(erweiterung, erwAll, System.StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        erg = true;
                        break;
                    }
                    //vollständigen Dateinamen vergleichen
                    if (string.Compare(dateiName, zulaessigeDatei.DateiName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        erg = true;
                        break;
                    }
                }
                // Any file without a matching entry fails the whole archive at once, and the files
                // after it are not looked at.
                if (!erg)
                {
                    err = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist für das Stammdatenupdate von {1} nicht zulässig!", dateiName, Variante.GetName(dakotaVariante));
                    return false;
                }

                // The message from TesteDatei is replaced, so the caller sees only that the file
                // is not allowed and not the reason the reader gave.
                if (!TesteDatei(konfiguration, datei, out err))
                {
                    err = String.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist für das Stammdatenupdate von {1} nicht zulässig!", dateiName, Variante.GetName(dakotaVariante));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Stichprobenartiges Testen des Inhalts der übergebenen Datei
        /// </summary>
        /// <param name="konfiguration">Konfiguration</param>
        /// <param name="datei">zu testende Datei</param>
        /// <param name="err">eventuelle Fehlermeldung</param>
        /// <returns>true, zulässig andernfalls false</returns>
        private static bool TesteDatei(Konfiguration konfiguration, string datei, out string err)
        {
            err = string.Empty;
            string dateiname;
            try
            {
                dateiname = Path.GetFileNameWithoutExtension(datei);
            }
            catch (Exception ex)
            {
                err = String.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                return false;
            }
            //Default.???
            if (string.Compare(dateiname, "default", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new DefaultWerte(konfiguration).GetDefault(datei, out err);
            }
            //Email.???
            if (string.Compare(dateiname, "Email", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new Email(konfiguration).GetNichtUnterstuetzteEmailClients(datei, out err);
            }
            //euBPCode.???, KoSerCode.???, SofortCode.???
            if (string.Compare(dateiname, "euBPCode", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(dateiname, "KoSerCode", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(dateiname, "SofortCode", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // All three code files are read with the EuBP server type.
                return new eXTraCodes(konfiguration, Konstanten.eXTra.eXTraServerTyp.EuBP).GetExtraCodes(datei, out err);
            }
            //Kennungen.txt
            if (string.Compare(dateiname, "Kennungen", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new Allgemein(konfiguration).GetZulaessigeDateiKennungen(datei, out err);
            }
            //KuServerAg.???, KuServerLe.???
            if (string.Compare(dateiname, "KuServerAg", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(dateiname, "KuServerLe", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new KuServer(konfiguration).GetKuServer(datei, out err); 
            }
            //OSTCAG.???, OSTCLE.???
            if (string.Compare(dateiname, "OSTCAG", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(dateiname, "OSTCLE", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new OstcKonfiguration(konfiguration).GetOstc(datei, out err);
            }
            //OSTCErr.???
            if (string.Compare(dateiname, "OSTCErr", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new OstcKonfiguration(konfiguration).LeseOstcFehlerMeldungen(datei, out err);
            }
            //Provider.???
            if (string.Compare(dateiname, "Provider", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new Provider(konfiguration).GetProvider(datei, out err);
            }
            //SPRLSTLE.???, SPRLSTAG.???
            if (string.Compare(dateiname, "SPRLSTAG", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(dateiname, "SPRLSTLE", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new SperrListe(konfiguration).GetSperrliste(datei, out err) ? true : false;
            }
            //Verfahren.???
            if (string.Compare(dateiname, "Verfahren", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new Verfahren(konfiguration).GetVerfahren(datei, out err);
            }
            //keine weitere Prüfung bei der Version.txt, den Zertifikatsdateien, der dkagup.txt/dkleup.txt und der DSVVCode.???
            return true;
        }

        /// <summary>
        /// Ermittelt die Version(en) einer Stammdatenupdatedatei
        /// </summary>
        /// <param name="stammdatenDatei">übergebene Stammdatenupdatedatei</param>
        /// <param name="err">eventuelle Fehlermeldung</param>
        /// <returns>durch Semikolon getrennte Version(en), falls Fehler eine leere Zeichenkette</returns>
        public string GetVersionDerStammdatenDatei(string stammdatenDatei, out string err)
        {
            err = string.Empty;

            // This sets the shared static temp directory too, so it must not overlap with a
            // running check that uses the same instance state.
            TempVerzeichnis = Helper.GetTempDirectory();
            SystemDummy sd = new SystemDummy();
            Logger.LogFilename = Path.Combine(TempVerzeichnis, "dakota.log");
            // Version entries are read with an Sv configuration, since they are not tied to a
            // variant.
            Konfiguration k = new Konfiguration(null, sd, Variante.DakotaVarianteEnum.DAKOTAComfortSv);
            //entpacke alle Dateien des Archivs
            string verzeichnis = TempVerzeichnis;
            Zip z = new Zip();
            // The archive is unpacked with no check of extension, size or allow-list.
            if (!z.ArchivEntpacken(stammdatenDatei, verzeichnis, null))
            {
                Helper.DeleteDirectory(verzeichnis, true);
                err = z.Fehlermeldung;
                return string.Empty;
            }
            //prüfe, ob in dem temporären Verzeichnis Dateien vorhanden sind
            string[] dateien = Directory.GetFiles(verzeichnis);
            if (dateien.Length < 1)
            {
                err = String.Format(StringHelper.FormatProvider, "Die Stammdatendatei \"{0}\" enthält keine Dateien oder der Zugriff auf das Verzeichnis \"{1}\" ist nicht möglich!", stammdatenDatei, verzeichnis);
                Helper.DeleteDirectory(verzeichnis, true);
                return string.Empty;
            }
            //suche nach der Datei Version.txt
            foreach (string datei in dateien)
            {
                string dateiName;
                try
                {
                    dateiName = Path.GetFileNameWithoutExtension(datei);
                }
                catch (Exception ex)
                {
                    err = String.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                    Helper.DeleteDirectory(verzeichnis, true);
                    return string.Empty;
                }
                //die Datei Version.txt
                if (string.Compare(dateiName, "Version", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Stammdaten sd2 = new Stammdaten(k);
                    if (!sd2.GetStammdatenVersion(datei, out err))
                    {
                        Helper.DeleteDirectory(verzeichnis, true);
                        return string.Empty;
                    }
                    // A version file that reads without error but holds no entries is still
                    // reported as a failure.
                    if (sd2.Versionen == null || sd2.Versionen.Count < 1)
                    {
                        err = "Die Versionsdatei enthält keine Einträge!";
                        Helper.DeleteDirectory(verzeichnis, true);
                        return string.Empty;
                    }
                    StringBuilder sb = new StringBuilder(string.Empty);
                    // Empty version values are skipped, so entries "1", "" and "2" give "1;2". If
                    // every value is empty the result is an empty string with no error text.
                    foreach (StammdatenVersion sdVersion in sd2.Versionen.Where(version => !string.IsNullOrEmpty(version.Version)))
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(";");
                        }
                        sb.Append(sdVersion.Version);
                    }
                    Helper.DeleteDirectory(verzeichnis, true);
                    return sb.ToString() ;
                }
            }
            // An archive without a Version file gives an empty string and an empty err, which the
            // caller cannot tell apart from a version list with only empty values.
            Helper.DeleteDirectory(verzeichnis, true);
            return string.Empty;
        }
        #endregion

        #region Hilfsklassen

        /// <summary>
        /// Hilfsklasse zur Beschreibung von zulässigen als Teil der Stammdatenupdatedatei für die Prüfung
        /// </summary>
        private class StammdatenDatei
        {
            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="dateiName"></param>
            /// <param name="dakotaVariante"></param>
            public StammdatenDatei(string dateiName, Variante.DakotaVarianteEnum dakotaVariante)
            {
                DateiName = dateiName;
                DakotaVariante = dakotaVariante;
            }

            /// <summary>
            /// Dateiname in der Stammdatendatei, incl. Erweiterung und "*" und "???"
            /// </summary>
            internal string DateiName
            { get; }

            /// <summary>
            /// DakotaVariante Enum
            /// </summary>
            internal Variante.DakotaVarianteEnum DakotaVariante
            { get; }
        }

        /// <summary>
        /// Liste der Dateien, die in einer Stammdatenupdatedatei zulässig sind,
        /// mit der jeweiligen Dakota-Variante
        /// </summary>
        private static readonly List<StammdatenDatei> ZulaessigeStammdatenDateien = new List<StammdatenDatei>()
        {
            new StammdatenDatei("*.agv", Variante.DakotaVarianteEnum.DAKOTAComfortAG),  /*Zertifikatsdateien *.agv*/
            new StammdatenDatei("*.key", Variante.DakotaVarianteEnum.DAKOTAComfortLei),    /*Schlüsseldateien *.key*/
            new StammdatenDatei("Default.???", Variante.DakotaVarianteEnum.DAKOTAComfortSv),  /*Datei Default.???*/
            new StammdatenDatei("dkagup.txt", Variante.DakotaVarianteEnum.DAKOTAComfortAG), /*Datei dkagup.txt*/
            new StammdatenDatei("dkleup.txt", Variante.DakotaVarianteEnum.DAKOTAComfortLei), /*Datei dkleup.txt*/
            new StammdatenDatei("DSVVCode.???", Variante.DakotaVarianteEnum.DAKOTAComfortAG),  /*Datei DSVVCode.???*/
            new StammdatenDatei("Email.???", Variante.DakotaVarianteEnum.DAKOTAComfortSv), /*Datei Email.???*/
            new StammdatenDatei("euBPCode.???", Variante.DakotaVarianteEnum.DAKOTAComfortAG), /*Datei euBPCode.???*/
            new StammdatenDatei("eXTra.???", Variante.DakotaVarianteEnum.DAKOTAComfortAG), /*Datei eXTra.???*/
            new StammdatenDatei("Kennungen.txt", Variante.DakotaVarianteEnum.DAKOTAComfortSv), /*Datei Kennungen.txt*/
            new StammdatenDatei("KoSerCode.???", Variante.DakotaVarianteEnum.DAKOTAComfortAG), /*Datei KoSerCode.???*/
            new StammdatenDatei("KuServerAg.???", Variante.DakotaVarianteEnum.DAKOTAComfortAG),  /*Datei KuServerAg.???*/
            new StammdatenDatei("KuServerLe.???", Variante.DakotaVarianteEnum.DAKOTAComfortLei),  /*Datei KuServerLe.???*/
            new StammdatenDatei("OSTCAG.???", Variante.DakotaVarianteEnum.DAKOTAComfortAG), /*Datei OSTCAG.???*/
            new StammdatenDatei("OSTCErr.???", Variante.DakotaVarianteEnum.DAKOTAComfortSv), /*Datei OSTCErr.???*/
            new StammdatenDatei("OSTCLE.???", Variante.DakotaVarianteEnum.DAKOTAComfortLei), /*Datei OSTCLE.???*/
            new StammdatenDatei("Provider.???", Variante.DakotaVarianteEnum.DAKOTAComfortSv), /*Datei Provider.???*/
            new StammdatenDatei("SofortCode.???", Variante.DakotaVarianteEnum.DAKOTAComfortAG), /*Datei SofortCode.???*/
            new StammdatenDatei("SPRLSTAG.???", Variante.DakotaVarianteEnum.DAKOTAComfortAG), /*Datei SPRLSTAG.???*/
            new StammdatenDatei("SPRLSTLE.???", Variante.DakotaVarianteEnum.DAKOTAComfortLei), /*Datei SPRLSTLE.???*/
            new StammdatenDatei("Version.???", Variante.DakotaVarianteEnum.DAKOTAComfortSv),  /*Datei Version.???*/
            new StammdatenDatei("Verfahren.???", Variante.DakotaVarianteEnum.DAKOTAComfortSv) /*Datei Verfahren.???*/
        };

        /// <summary>
        /// Hilfsklasse, die der Stammdatenverwaltung das temporäre Verzeichnis als Systemverzeichnis liefert
        /// </summary>
        private class SystemDummy : IGetSystemVerzeichnis
        {
            #region IGetSystemVerzeichnis Member

            /// <summary>
            /// Fehlermeldung      
            /// </summary>
            public string Fehlermeldung
            { get; private set; }


            /// <summary>
            /// ist das Systemverzeichnis mit pro Benutzer
            /// </summary>
            public bool SystemVerzeichnisProBenutzer
            { get; internal set; }

            /// <summary>
            /// ermittelt den Installationstyp für die angegebene Dakotavariante
            /// </summary>
            /// <param name="dakotaVariante">Dakotavariante</param>
            /// <returns>Installationstyp</returns>
            public KonfigurationCore.InstallationsTypEnum InstallationsTyp(Variante.DakotaVarianteEnum dakotaVariante)
            {
                // Always reports a Release install, whatever the variant.
                return KonfigurationCore.InstallationsTypEnum.Release;
            }

            /// <summary>
            /// ermittelt das Systemverzeichnis der angegebenen Dakotavariante
            /// </summary>
            /// <param name="dakotaVariante">Dakotavariante</param>
            /// <returns>Systemverzeichnis</returns>
            public string SystemVerzeichnis(Variante.DakotaVarianteEnum dakotaVariante)
            {
                // Every variant gets the same temp directory, so the configuration readers find
                // their files among the unpacked ones.
                return  StammdatenUpdateCore.TempVerzeichnis;
            }
            #endregion
        }

        #endregion
    }
}
