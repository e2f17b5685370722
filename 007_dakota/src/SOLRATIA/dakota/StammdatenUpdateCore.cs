/*
 * Checks zipped master-data update archives and reads their version strings. The validation path
 * first rejects a file by its extension (.DUA for KonsolidierungAg, .DUE otherwise) or by zero
 * length. It then unpacks the archive into a temporary directory and matches every extracted file
 * name against ZulaessigeStammdatenDateien, filtered by variant. After that, TesteDatei hands each
 * known name to its parser class. GetVersionDerStammdatenDatei unpacks the same way but only
 * parses the Version file. The static TempVerzeichnis is the shared state: it is the unpack target
 * and, through SystemDummy.Path, the directory the Konfiguration works against, so each public
 * method assigns it before anything reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using Solratia.dakota;
using System.Text;
using System.Linq;
using Solratia.dakota.Helper;
using Solratia.dakota.Logger;
using Solratia.dakota.Konstanten;
using Solratia.dakota.Konfiguration;

namespace Solratia.dakota
{
    /// <summary>
    /// Stammdaten Update Core
    /// </summary>
    public class StammdatenUpdateCore
    {
        #region public members

        /// <summary>
        /// Prüfung ob die StammdatenUpdate-Datei zulässig ist
        /// </summary>
        /// <param name="dakotaVariante">DakotaVariante</param>
        /// <param name="stammdatenDatei">StammdatenUpdate-Datei die zu prüfen ist</param>
        /// <param name="isKV264Enabled">zeigt an, ob KV-Connect verwendet wird</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>true wenn die StammdatenUpdate-Datei zulässig ist, sonst false</returns>
        public bool StammdatenUpdateiDateiZulaessig([NotNull] Variante.DakotaVariante dakotaVariante, [NotNull] string stammdatenDatei, bool isKV264Enabled, [NotNull] out string err)
        {

            // Builds its own Konfiguration over a temporary directory, runs the full check through
            // the overload below, then hands the extracted directory to Helper.DeleteDirectory in
            // every outcome. Only the verdict and err leave this method. The other out values are
            // dropped because the files they name lie in that directory.
            string verzeichnis;
            string[] dateien;
            List<string> zertifikatsDateien;
            string annahmeStellenStammdatenDatei;
            string versionsDatei;

            // Temporären Pfad erstellen
            TempVerzeichnis = Helper.GetTempDirectory();


            // SystemDummy reads the static TempVerzeichnis each time Path is asked for. The
            // Konfiguration built from it therefore follows whatever directory the overload below
            // assigns later, not just the value set above.
            SystemDummy systemDummy = new SystemDummy(dakotaVariante);
            // The log file is placed inside the temporary path obtained just above.
            Logger.LogFilename = Path.Combine(TempVerzeichnis, "dakota.log");
            
            Konfiguration konfiguration = new Konfiguration(null, systemDummy, dakotaVariante);
            // verzeichnis stays string.Empty when the check fails before unpacking (wrong
            // extension, empty or unreadable file); otherwise it holds the directory the archive
            // was extracted into.
            bool zulaessig = StammdatenUpdateiDateiZulaessig(dakotaVariante, konfiguration, stammdatenDatei, isKV264Enabled, out verzeichnis, out dateien, out zertifikatsDateien, out annahmeStellenStammdatenDatei, out versionsDatei, out err);

            // Das Verzeichnis muss immer gelöscht werden!
            Helper.DeleteDirectory(verzeichnis, true);

            return zulaessig;
        }

        /// <summary>
        /// Prüfung ob die StammdatenUpdate-Datei zulässig ist
        /// </summary>
        /// <param name="dakotaVariante">DakotaVariante</param>
        /// <param name="konfiguration">Konfiguration</param>
        /// <param name="stammdatenDatei">StammdatenUpdate-Datei die zu prüfen ist</param>
        /// <param name="isKV264Enabled">zeigt an, ob KV-Connect verwendet wird</param>
        /// <param name="verzeichnis">Verzeichnis mit den Dateien</param>
        /// <param name="dateien">Dateien des Verzeichnisses</param>
        /// <param name="zertifikatsDateien">Zertifikatsdateien die aktualisiert werden müssen</param>
        /// <param name="annahmeStellenStammdatenDatei">Stammdatendatei</param>
        /// <param name="versionsDatei">Versionsdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>true wenn die StammdatenUpdate-Datei zulässig ist, sonst false</returns>
        /// <exception cref="T:System.Exception">Fehlermeldung allgemein</exception>
        /// <exception cref="T:System.FormatException">parsen von Variablen fehlgeschlagen</exception>
        /// <exception cref="T:System.OverflowException">parsen von Variablen fehlgeschlagen</exception>
        /// <exception cref="T:System.NotSupportedException">DakotaVariante ist falsch</exception>
        /// <exception cref="T:System.Reflection.TargetInvocationException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.Reflection.AmbiguousMatchException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.MemberAccessException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.InvalidCastException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.ArgumentNullException">Konfigurationswerte sind leer</exception>
        public bool StammdatenUpdateiDateiZulaessig([NotNull] Variante.DakotaVariante dakotaVariante, [NotNull] Konfiguration konfiguration, [NotNull] string stammdatenDatei, bool isKV264Enabled, [NotNull] out string verzeichnis, [NotNull] out string[] dateien, [NotNull] out List<string> zertifikatsDateien, [NotNull] out string annahmeStellenStammdatenDatei, [NotNull] out string versionsDatei, [NotNull] out string err)
        {
            // Temporären Pfad erstellen
            TempVerzeichnis = Helper.GetTempDirectory();
            // Kept on the instance because TesteDatei passes it to Extra when an eXTra file is
            // checked, so it must be set before DateienDerStammdatenUpdateDateiZulaessig runs.
            IsKV264Enabled = isKV264Enabled;

            // Every out value gets a defined default first, so each early return below leaves
            // verzeichnis empty, dateien null and the list and names empty.
            verzeichnis = string.Empty;
            dateien = null;
            zertifikatsDateien = new List<string>();
            annahmeStellenStammdatenDatei = string.Empty;
            versionsDatei = string.Empty;

            // Erst einmal testen ob die Datei die richtige Erweiterung hat
            string erweiterung = dakotaVariante == Variante.DakotaVariante.KonsolidierungAg ? ".DUA" : ".DUE";
            // Compares ordinally and ignoring case. For KonsolidierungAg "update.dua" passes,
            // while "update.DUE" or a name without extension (empty extension) fails; every other
            // variant expects .DUE.
            if (string.Compare(Path.GetExtension(stammdatenDatei), erweiterung, StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Dies ist keine Stammdatendatei von {0}!", Variante.GetName(dakotaVariante));
                return false;
            }

            // Sind Bytes in der Datei?
            try
            {
                // FileInfo.Length throws when the file does not exist or cannot be read, and the
                // catch below turns that into an err message instead of an exception.
                FileInfo fi = new FileInfo(stammdatenDatei);
                // A zero-byte file is refused before any unpacking is tried.
                if (fi.Length == 0)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Stammdatendatei \"{0}\" ist nicht zulässig, da sie leer ist!", stammdatenDatei);
                    return false;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Dateiinformation der Stammdatendatei \"{0}\" kann nicht ermittelt werden! {1}", stammdatenDatei, ex.Message);
                return false;
            }

            // Jetzt prüfen wir die gültigen Dateinamen
            return DateienDerStammdatenUpdateDateiZulaessig(dakotaVariante, konfiguration, stammdatenDatei, out verzeichnis, out dateien, out zertifikatsDateien, out annahmeStellenStammdatenDatei, out versionsDatei, out err);
        }

        /// <summary>
        /// Liefert die Version einer Stammdatendatei
        /// </summary>
        /// <param name="stammdatenDatei">Die Stammdatendatei</param>
        /// <param name="err">Fehlermedung</param>
        /// <returns>null wenn ein Fehler aufgetreten ist, sonst Stammdatenversionen</returns>
        /// <exception cref="T:System.Exception">Fehlermeldung allgemein</exception>
        /// <exception cref="T:System.FormatException">parsen von Variablen fehlgeschlagen</exception>
        /// <exception cref="T:System.OverflowException">parsen von Variablen fehlgeschlagen</exception>
        /// <exception cref="T:System.NotSupportedException">DakotaVariante ist falsch</exception>
        /// <exception cref="T:System.Reflection.TargetInvocationException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.Reflection.AmbiguousMatchException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.MemberAccessException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.InvalidCastException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.ArgumentNullException">Konfigurationswerte sind leer</exception>
        public string GetVersionDerStammdatenDatei([NotNull] string stammdatenDatei, [NotNull] out string err)
        {
            // Returns the Version entries joined with ';'. It returns string.Empty both on error
            // (err set) and when no Version file exists (err still empty), so only err tells these
            // two cases apart.
            err = string.Empty;

            // Temporären Pfad erstellen
            TempVerzeichnis = Helper.GetTempDirectory();

            // The check always runs with the Arbeitsgemeinschaft variant, whatever variant the
            // archive was built for.
            SystemDummy systemDummy = new SystemDummy(Variante.DakotaVariante.Arbeitsgemeinschaft);
            // The log file is created in the same directory the archive is unpacked into, and that
            // directory is passed to Helper.DeleteDirectory before each return below.
            Logger.LogFilename = Path.Combine(TempVerzeichnis, "dakota.log");
            Konfiguration konfiguration = new Konfiguration(null, systemDummy, Variante.DakotaVariante.Arbeitsgemeinschaft);

            // Bisher sind die Dateien noch zusammengezippt, also entpacken
            string verzeichnis = TempVerzeichnis;

            Zip zip = new Zip();
            // On failure the directory is handed to Helper.DeleteDirectory and the Zip object's
            // own message becomes err.
            if (!zip.ArchivEntpacken(stammdatenDatei, verzeichnis))
            {
                Helper.DeleteDirectory(verzeichnis, true);
                err = zip.Fehlermeldung;
                return string.Empty;
            }

            // Directory.GetFiles lists only top-level files, so a Version file inside a subfolder
            // of the archive is not found.
            string[] dateien = Directory.GetFiles(verzeichnis);
            // An archive that unpacks to no top-level files is an error with err set.
            if (dateien.Length < 1)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Stammdatendatei \"{0}\" enthält keine Dateien oder der Zugriff auf das Verzeichnis \"{1}\" ist nicht möglich!", stammdatenDatei, verzeichnis);
                Helper.DeleteDirectory(verzeichnis, true);
                return string.Empty;
            }

            // The first file whose base name is Version, in the order GetFiles returns, decides
            // the result; any further Version files are never looked at.
            foreach (string datei in dateien)
            {
                // zuerst wird die Erweiterung ausgewertet
                string dateiname;

                try
                {
                    dateiname = Path.GetFileNameWithoutExtension(datei);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                    Helper.DeleteDirectory(verzeichnis, true);
                    return string.Empty;
                }

                // Versionsdatei wird geparst
                if (string.Compare(dateiname, "Version", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Stammdaten stammdaten = new Stammdaten(konfiguration);
                    // GetStammdatenVersion reads the file and fills Versionen; on failure it has
                    // already written err through the ref parameter.
                    if (!stammdaten.GetStammdatenVersion(datei, ref err))
                    {
                        Helper.DeleteDirectory(verzeichnis, true);
                        return string.Empty;
                    }

                    // A Version file that parses but yields no entries counts as an error.
                    if (stammdaten.Versionen == null || stammdaten.Versionen.Count < 1)
                    {
                        err = "Die Versionsdatei enthält keine Einträge!";
                        Helper.DeleteDirectory(verzeichnis, true);
                        return string.Empty;
                    }

                    StringBuilder sbVersion = new StringBuilder(string.Empty);
                    // Blank or whitespace-only versions are skipped: entries "1.2", "", "1.3" give
                    // "1.2;1.3". If every entry is blank, the result is string.Empty with err
                    // still empty.
                    foreach (StammdatenVersion version in stammdaten.Versionen!.Where(version => !string.IsNullOrWhiteSpace(version.Version)))
                    {
                        // The separator goes only between entries, never before the first.
                        if (sbVersion.Length != 0)
                        {
                            sbVersion.Append(";");
                        }
                        sbVersion.Append(version.Version);
                    }

                    Helper.DeleteDirectory(verzeichnis, true);
                    return sbVersion.ToString();
                }
            }

            // Keine Versionsnummer gefunden
            Helper.DeleteDirectory(verzeichnis, true);
            // No file named Version was found: empty result with err left as string.Empty.
            return string.Empty;
        }

        #endregion

        #region private members

        /// <summary>
        /// Pairs an allowed file-name pattern with the variant it belongs to. A "*" base name or a
        /// "???" extension acts as a wildcard only through the matching in
        /// DateienDerStammdatenUpdateDateiZulaessig.
        /// </summary>
        private class StammdatenDatei(string dateiName, Variante.DakotaVariante dakotaVariante)
        {
            internal string DateiName {get; } = dateiName;

            internal Variante.DakotaVariante DakotaVariante {get; } = dakotaVariante;
        }

        /// <summary>
        /// Entries tagged Arbeitsgemeinschaft are allowed for every variant. Entries tagged
        /// KonsolidierungAg are excluded only when checking KonsolidierungLe, and the reverse, so
        /// an Arbeitsgemeinschaft check accepts every entry in the list.
        /// </summary>
        private static readonly List<StammdatenDatei> ZulaessigeStammdatenDateien =
        [
            new("*.agv", Variante.DakotaVariante.KonsolidierungAg),
            new("*.key", Variante.DakotaVariante.KonsolidierungLe),
            new("Default.???", Variante.DakotaVariante.Arbeitsgemeinschaft),
            new("dkagup.txt", Variante.DakotaVariante.KonsolidierungAg),
            new("dkleup.txt", Variante.DakotaVariante.KonsolidierungLe),
            new("Email.???", Variante.DakotaVariante.Arbeitsgemeinschaft),
            new("euBPSetting.???", Variante.DakotaVariante.KonsolidierungAg),
            new("eXTra.???", Variante.DakotaVariante.KonsolidierungAg),
            new("Kennungen.txt", Variante.DakotaVariante.Arbeitsgemeinschaft),
            new("GKVCode.???", Variante.DakotaVariante.KonsolidierungAg),
            new("KV264Code.???", Variante.DakotaVariante.KonsolidierungAg),
            new("KuServerAg.???", Variante.DakotaVariante.KonsolidierungAg),
            new("KuServerLe.???", Variante.DakotaVariante.KonsolidierungLe),
            new("OSTCAG.???", Variante.DakotaVariante.KonsolidierungAg),
            new("OSTCErr.???", Variante.DakotaVariante.Arbeitsgemeinschaft),
            new("OSTCLE.???", Variante.DakotaVariante.KonsolidierungLe),
            new("Provider.???", Variante.DakotaVariante.Arbeitsgemeinschaft),
            new("SPRLSTAG.???", Variante.DakotaVariante.KonsolidierungAg),
            new("SPRLSTLE.???", Variante.DakotaVariante.KonsolidierungLe),
            new("Version.???", Variante.DakotaVariante.Arbeitsgemeinschaft), 
            new("Verfahren.???", Variante.DakotaVariante.Arbeitsgemeinschaft)
        ];

        /// <summary>
        /// Implements IGetSystemVerzeichnis so a Konfiguration can be built without an installed
        /// system: it reports a user installation and points Path at the temporary directory.
        /// </summary>
        private class SystemDummy(Variante.DakotaVariante dakotaVariante) : IGetSystemVerzeichnis
        {
            public Variante.DakotaVariante Variante { get; } = dakotaVariante;

            public string ErrorText { get; private set; }

            public bool IsUserRelated { get; internal set; } = false;

            public KonfigurationCore.InstallationType InstallationsTyp()
            {
                // Always User, whatever the variant.
                return KonfigurationCore.InstallationType.User;
            }

            public string Path
            {
                // Reads the static TempVerzeichnis on every access instead of keeping its own
                // copy.
                get { return TempVerzeichnis; }
            }
        }

        // Temporäres Verzeichnis um die gültigen Zertifikate abzulegen
        [NotNull]
        private static string TempVerzeichnis { get; set; }

        /// <summary>
        /// Set by the validation overload and read by TesteDatei. It is per instance, unlike
        /// TempVerzeichnis, which is static and therefore shared by every instance of this class.
        /// </summary>
        private bool IsKV264Enabled { get; set; } = false;

        /// <summary>
        /// Prüfung ob die Dateinamen des entpackten Archivs für DakotaVariante gültig sind
        /// </summary>
        /// <param name="dakotaVariante">DakotaVariante</param>
        /// <param name="konfiguration">Konfiguration</param>
        /// <param name="stammdatenDatei">zu prüfendes Archiv</param>
        /// <param name="verzeichnis">entpacktes Archiv mit den Dateien</param>
        /// <param name="dateien">Dateien des Verzeichnisses</param>
        /// <param name="zertifikatsDateien"> Zertifikatsdateien die aktualisiert werden müssen</param>
        /// <param name="annahmeStellenStammdatenDatei">Stammdatendatei</param>
        /// <param name="versionsDatei">Versionsdatei</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>true wenn die Dateinamen Zulässig sind sonst false</returns>
        /// <exception cref="T:System.NotSupportedException">DakotaVariante ist falsch</exception>
        /// <exception cref="T:System.FormatException">parsen von Variablen fehlgeschlagen</exception>
        /// <exception cref="T:System.OverflowException">parsen von Variablen fehlgeschlagen</exception>
        /// <exception cref="T:System.Exception">Fehlermeldung allgemein</exception>
        /// <exception cref="T:System.Reflection.TargetInvocationException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.Reflection.AmbiguousMatchException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.MemberAccessException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.InvalidCastException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.ArgumentNullException">Konfigurationswerte sind leer</exception>
        private bool DateienDerStammdatenUpdateDateiZulaessig([NotNull] Variante.DakotaVariante dakotaVariante, [NotNull] Konfiguration konfiguration, [NotNull] string stammdatenDatei, [NotNull] out string verzeichnis, [NotNull] out string[] dateien, [NotNull] out List<string> zertifikatsDateien, [NotNull] out string annahmeStellenStammdatenDatei, [NotNull] out string versionsDatei, [NotNull] out string err)
        {
            // The caller owns the directory returned in verzeichnis; apart from an unpacking
            // failure it is not deleted here. On success dateien, zertifikatsDateien,
            // annahmeStellenStammdatenDatei and versionsDatei name files inside it, so it may be
            // deleted only after they are used.
            dateien = null;
            zertifikatsDateien = new List<string>();
            annahmeStellenStammdatenDatei = string.Empty;
            versionsDatei = string.Empty;

            // Bisher sind die Dateien noch zusammengezippt, also entpacken
            // Das Verzeichnis wird im aufrufenden Programm gelöscht
            verzeichnis = TempVerzeichnis;

            Zip zip = new Zip();
            // Unpacks into the current TempVerzeichnis. On failure the directory is handed to
            // Helper.DeleteDirectory here as well, and err takes the Zip object's message.
            if (!zip.ArchivEntpacken(stammdatenDatei, verzeichnis))
            {
                Helper.DeleteDirectory(verzeichnis, true);
                err = zip.Fehlermeldung;
                return false;
            }

            err = string.Empty;
            // A successful unpack that leaves no directory behind is reported as an invalid
            // archive.
            if (!Directory.Exists(verzeichnis))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Stammdatendatei \"{0}\" ist kein gültiges Archiv!", stammdatenDatei);
                return false;
            }

            // Only files at the top level of the extracted directory are checked; subdirectories
            // and their contents are not listed.
            dateien = Directory.GetFiles(verzeichnis);
            if (dateien.Length < 1)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Stammdatendatei \"{0}\" enthält keine Dateien oder der Zugriff auf das Verzeichnis \"{1}\" ist nicht möglich!", stammdatenDatei, verzeichnis);
                return false;
            }

            // Each file must pass both the name check and TesteDatei. The first failing file ends
            // the loop with false, and the out values then hold only what the files seen so far
            // supplied.
            foreach (string datei in dateien)
            {
                // zuerst wird die Erweiterung ausgewertet
                string extension;
                // dateiname is the base name without extension (used for Version and the ???
                // patterns); dateiName is the full name with extension (used for dkagup.txt and
                // exact matches).
                string dateiname;
                string dateiName;

                try
                {
                    extension = Path.GetExtension(datei);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Dateinamenserweiterung der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                    return false;
                }

                try
                {
                    dateiName = Path.GetFileName(datei);
                    dateiname = Path.GetFileNameWithoutExtension(datei);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                    return false;
                }

                // Zertifikatsdateien .AGV und .KEY
                if (string.Compare(extension, ".AGV", StringComparison.OrdinalIgnoreCase) == 0 || 
                    string.Compare(extension, ".KEY", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Any .AGV or .KEY file is collected before the allowed-name check, so the
                    // list also gets a file that is then rejected for the variant.
                    zertifikatsDateien.Add(datei);
                }

                // dkagup.txt bzw. dkleup.txt
                if (string.Compare(dateiName, "dkagup.txt", StringComparison.OrdinalIgnoreCase) == 0 || 
                    string.Compare(dateiName, "dkleup.txt", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // If an archive holds both dkagup.txt and dkleup.txt, which is possible when
                    // no entries are filtered out, as for Arbeitsgemeinschaft, the one listed last
                    // is kept.
                    annahmeStellenStammdatenDatei = datei;
                }

                // Version.???
                if (string.Compare(dateiname, "Version", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Matches Version with any extension or none; with several such files the last
                    // one listed is kept.
                    versionsDatei = datei;
                }

                // jetzt prüfen ob der Dateiname zulässig ist
                bool gefunden = false;
                // The two Where filters drop entries of the opposite consolidation variant. For
                // example, for KonsolidierungLe a file GKVCode.xml finds no entry, because
                // GKVCode.??? is tagged KonsolidierungAg, so it is rejected below.
                foreach (StammdatenDatei zulaessigeDatei in ZulaessigeStammdatenDateien.Where(zulaessigeDatei => (dakotaVariante != Variante.DakotaVariante.KonsolidierungAg || zulaessigeDatei.DakotaVariante != Variante.DakotaVariante.KonsolidierungLe)).Where(zulaessigeDatei => (dakotaVariante != Variante.DakotaVariante.KonsolidierungLe || zulaessigeDatei.DakotaVariante != Variante.DakotaVariante.KonsolidierungAg)))
                {
                    string zulaessigeDateiExtension;
                    string zulaessigeDateiname;
                    try
                    {
                        // The Path methods are applied to the patterns themselves: "Default.???"
                        // yields extension ".???" and base name "Default", and "*.agv" yields
                        // ".agv" and "*".
                        zulaessigeDateiExtension = Path.GetExtension(zulaessigeDatei.DateiName);
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Die Dateinamenserweiterung der Datei \"{0}\" kann nicht ermittelt werden! {1}", zulaessigeDatei.DateiName, ex.Message);
                        return false;
                    }

                    try
                    {
                        zulaessigeDateiname = Path.GetFileNameWithoutExtension(zulaessigeDatei.DateiName);
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", zulaessigeDatei.DateiName, ex.Message);
                        return false;
                    }

                    // Test auf 3 Zeichen Dateiendung
                    if (string.Compare(zulaessigeDateiExtension, ".???", StringComparison.OrdinalIgnoreCase) == 0 && 
                        string.Compare(dateiname, zulaessigeDateiname, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // ??? rule: only the base names are compared, ignoring case, so
                        // Default.cfg, Default.xml and a bare Default all match; the file's own
                        // extension is not examined.
                        gefunden = true;
                        break;
                    }

                    // Test * als Dateiname
                    if (string.Compare(zulaessigeDateiname, "*", StringComparison.OrdinalIgnoreCase) == 0 && 
                        string.Compare(extension, zulaessigeDateiExtension, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // * rule: any base name with the pattern's extension matches, for example
                        // abc.KEY against *.key when the variant filter keeps that entry.
                        gefunden = true;
                        break;
                    }

                    // Test Dateiname und Ende 
                    if (string.Compare(dateiName, zulaessigeDatei.DateiName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Exact rule for full-name entries such as dkagup.txt and Kennungen.txt;
                        // Kennungen.dat matches none of the three rules.
                        gefunden = true;
                        break;
                    }
                }

                // No entry left after the variant filter matched, so this file name is not allowed
                // for the variant.
                if (!gefunden)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist für das Stammdatenupdate von {1} nicht zulässig!", dateiName, Variante.GetName(dakotaVariante));
                    return false;
                }

                // nun testen ob die jeweilige Datei denn auch zulässig ist
                if (!TesteDatei(konfiguration, datei, out err))
                {
                    // TesteDatei's own err is appended to the message naming the file and variant.
                    err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist für das Stammdatenupdate von {1} nicht zulässig! {2}", dateiName, Variante.GetName(dakotaVariante), err);
                    return false;
                }
            }

            // Reached only when every extracted file matched a pattern and passed TesteDatei.
            return true;
        }

        /// <summary>
        /// Testen der Datei ob sie gültig sind
        /// </summary>
        /// <param name="konfiguration"> Konfiguration</param>
        /// <param name="datei">die zu testende Datei </param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>true wenn die Datei zulässig ist sonst false</returns>
        /// <exception cref="T:System.Reflection.TargetInvocationException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.Reflection.AmbiguousMatchException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.MemberAccessException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.InvalidCastException">ein ungültiges Zertifikat</exception>
        /// <exception cref="T:System.ArgumentNullException">Konfigurationswerte sind leer</exception>
        private bool TesteDatei([NotNull] Konfiguration konfiguration, [NotNull] string datei, [NotNull] out string err)
        {
            // Dispatches on the base name only, so Default.abc and Default.xyz both go to
            // DefaultWerte. Each handler parses the file against the shared Konfiguration and
            // returns its verdict and err directly.
            err = string.Empty;

            string dateiname;

            try
            {
                dateiname = Path.GetFileNameWithoutExtension(datei);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, ex.Message);
                return false;
            }

            // Default.???
            if (string.Compare(dateiname, "Default", StringComparison.OrdinalIgnoreCase) == 0)
            {
                DefaultWerte defaultWerte = new DefaultWerte(konfiguration);
                return defaultWerte.GetDefault(datei, out err);
            }

            // Email.??? 
            if (string.Compare(dateiname, "Email", StringComparison.OrdinalIgnoreCase) == 0)
            {
                Email email = new Email(konfiguration);
                return email.GetNichtUnterstuetzteEmailClients(datei, out err);
            }

            // Kennungen.txt 
            if (string.Compare(dateiname, "Kennungen", StringComparison.OrdinalIgnoreCase) == 0)
            {
                Allgemein allgemein = new Allgemein(konfiguration);
                return allgemein.GetZulaessigeDateiKennungen(datei, out err);
            }

            // KuServerAg.??? oder KuServerLe.???
            if (string.Compare(dateiname, "KuServerAg", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(dateiname, "KuServerLe", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // KuServerAg and KuServerLe share one handler; which of them may appear was
                // already decided by the variant filter of the name check.
                KuServer kuServerKonfiguration = new KuServer(konfiguration);
                return kuServerKonfiguration.GetKuServer(datei, out err);
            }

            // OSTCAG.??? oder OSTCLE.???
            if (string.Compare(dateiname, "OSTCAG", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(dateiname, "OSTCLE", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // OSTCAG and OSTCLE share one handler in the same way; OSTCErr has no handler
                // here.
                OstcKonfiguration ostcKonfiguration = new OstcKonfiguration(konfiguration);
                return ostcKonfiguration.GetOstc(datei, out err);
            }

            // Provider.??? 
            if (string.Compare(dateiname, "Provider", StringComparison.OrdinalIgnoreCase) == 0)
            {
                Provider provider = new Provider(konfiguration);
                return provider.GetProvider(datei, out err);
            }

            // SPRLSTAG.??? oder SPRLSTLE.???
            if (string.Compare(dateiname, "SPRLSTAG", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(dateiname, "SPRLSTLE", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // SPRLSTAG and SPRLSTLE share one handler, with the variant already enforced by
                // the name check.
                SperrListe sperrListe = new SperrListe(konfiguration);
                return sperrListe.GetSperrliste(datei, out err);
            }

            // Verfahren.??? 
            if (string.Compare(dateiname, "Verfahren", StringComparison.OrdinalIgnoreCase) == 0)
            {
                Verfahren verfahren = new Verfahren(konfiguration);
                return verfahren.GetVerfahren(datei, out err);
            }

            // eXTra.???
            if (string.Compare(dateiname, "eXTra", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Extra is the only handler that also receives IsKV264Enabled, taken from the
                // instance field set by the validation overload.
                Extra eXTra = new Extra(konfiguration, IsKV264Enabled);
                return eXTra.GetExtra(datei, out err);
            }

           // Names without a handler here pass without a content check: the .agv and .key
           // certificates, dkagup.txt, dkleup.txt, GKVCode, KV264Code, euBPSetting, OSTCErr and
           // Version.
           return true;
        }
        #endregion
    }
}
