using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Security.Cryptography;
using System.Text;


using Chilkat;
using de.fideaAS.health.modular;

using SOLRATIA.dakota;

// HINWEIS: In den Methoden für das Ermitteln der Zertifikatsinformationen werden temporäre Dateien verwendet, da die
// Entstehung des FileNotFoundException nicht Nachzuvollziehen ist. Der Aufruf des Chilkat Crypt Api vor dem X509Certificate ergibt sonst
// beim X509Certificate.CreateFromCertFile ein FileNotFoundException.

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Die Klasse stellt das Verschlüsselungsverfahren bereit.
    /// </summary>
    public partial class Crypt
    {
        /// <summary>
        /// Die zulässigen Austeller. Diese können mit der Methode <see cref="ZertifikatsAusstellerHinzufuegen"/> ergänzt werden.
        /// </summary>
        private static List<string> _zulaessigeAussteller = null;

        /// <summary>
        /// Gibt die zulässigen Aussteller zurück.
        /// </summary>
        private static List<string> ZulaessigeAussteller
        {
            get
            {
                // Created on first access and shared by all Crypt instances for the life of the
                // process, so issuers added later stay for every caller. Entries are matched as
                // case-insensitive substrings of the certificate Issuer, not as whole names.
                return _zulaessigeAussteller ??
                    (_zulaessigeAussteller = new List<string>
                                             {
                                                 "Datenaustausch im Gesundheits- und Sozialwesen",
                                                 "SOLRATIA TrustCenter fuer Arbeitgeber",
                                                 "SOLRATIA TrustCenter fuer sonstige Leistungserbringer",
                                             });
            }
        }

        /// <summary>
        /// Fügt einen zulässigen Aussteller hinzu oder überschreibt diesen.
        /// </summary>
        /// <param name="aussteller">Der Wert für eine zulässige Aussteller. Es wird geprüft, ob der Wert in diesem Zertifiaktsaussteller vorkommt. Beispielsweise CN=SOLRATIA TrustCenter fuer sonstige Leistungserbringer,OU=Zertifizierungsinstanzen,O=Intern,C=DE. </param>
        /// <exception cref="ArgumentException">Bei leere Werten für aussteller.</exception>
        public static void ZertifikatsAusstellerHinzufuegen(string aussteller)
        {
            // Rejects null, empty and whitespace-only values.
            if (string.IsNullOrEmpty(aussteller) || string.IsNullOrEmpty(aussteller.Trim()))
            {
                throw new ArgumentException("Der Wert ist nicht zulässig.", "aussteller");
            }

            //Ist der Aussteller schon enthalten, dann nichts tun
            if (ZulaessigeAussteller.Any(issuer => string.Compare(issuer, aussteller, StringComparison.OrdinalIgnoreCase) == 0))
            {
                // The duplicate test is whole-string, case-insensitive equality, so a value that
                // is only part of an existing entry is still added. Reaching the Add below means
                // the getter in the test has already created the list, so the field is not null
                // there.
                return;
            }

            //Wenn der Aussteller noch nicht enthalten war, dann ihn hizufügen
            _zulaessigeAussteller.Add(aussteller);
        }

        /// <summary>
        /// Enthält die allgemeinen Parameter für die Ver-/Entschlüsselung.
        /// </summary>
        public class VerschluesselungsParameter
        {
            /// <summary>
            /// Die Fabrik für die Umsetzung des Ver-/Entschlüsselungsverfahrens.
            /// </summary>
            public ICryptCore CryptCore { get; set; }

            /// <summary>
            /// Die Klasse zur Protokollierung
            /// </summary>
            public ICryptProtokollierung Protokollierung { get; set; }

            /// <summary>
            /// Das Verzeichnis, in dem die für die Verschlüsselung verwendeten Zertifikate liegen. Zum Beispiel \servername\dakota\CRYPT
            /// </summary>
            public string ZertifikatsVerzeichnis { get; set; }

            /// <summary>
            /// Das Kennwort für den PIN.
            /// </summary>
            public VerschlWort Kennwort { get; set; }

            /// <summary>
            /// Die AbsenderId ist meist die IK des zu verschlüsselnden Dokuments
            /// </summary>
            public string AbsenderId { get; set; }

            /// <summary>
            /// Die EmpfaengerId ist die ID des Zerifikatbesitzers, mit dessen Schlüssel das Dokument entschlüsselt wird
            /// </summary>
            public string EmpfaengerId { get; set; }

            /// <summary>
            /// Ist eine Besonderheit durch die liebe TSP, wir nur für die Ermittlung der Signaturstärke gebraucht. 
            /// </summary>
            public VerfahrensPraefixEnum VerfahrensPraefix { get; set; }
        }

        /// <summary>
        /// Liefert den Text für den Wert im Element \Stammdaten\Sende-/Empfangsoptionen\Verschluesselungsverfahren
        /// </summary>
        /// <param name="verschluesselungsart">Die Verschlüsselungsart</param>
        /// <param name="err">Enthält bei Fehler den Fehler-String</param>
        /// <returns>Enthält im Erfolgsfall den Text</returns>
        public string GetVerschluesselungsverfahrenText(VerschluesselungsverfahrenEnum verschluesselungsart, out string err)
        {
            err = string.Empty;
            // Unbekannt and any undefined value fall to default, which sets err and returns an
            // empty string.
            switch (verschluesselungsart)
            {
                case VerschluesselungsverfahrenEnum.PEM:
                    return "PEM";

                case VerschluesselungsverfahrenEnum.PKCS7:
                    return "PKCS";

                case VerschluesselungsverfahrenEnum.Unverschluesselt:
                    return "NONE";

                default:
                    err = string.Format("Die Verschlüsselungsart \"{0}\" wird nicht unterstützt!", verschluesselungsart);
                    return string.Empty;
            }
        }

        /// <summary>
        /// Liefert die Verschlüsselungsart als enum <see cref="VerschluesselungsverfahrenEnum"/>
        /// </summary>
        /// <param name="art">Die Verschlüsselungsart.</param>
        /// <param name="err">Enthält den Fehler-String zurück.</param>
        /// <returns>Enthält die Verschlüsselungsart als Enumeration zurück. Wenn die Verschlüsselungsart von der Klasse nicht unterstützt wird, dann wird <see cref="VerschluesselungsverfahrenEnum.Unbekannt"/> zurück gegeben.</returns>
        public VerschluesselungsverfahrenEnum GetVerschluesselungsverfahrenEnum(string art, out string err)
        {
            err = string.Empty;
            // art must not be null. PKCS and PEM match by prefix (e.g. "PKCS7" gives PKCS7), while
            // NONE must match whole. The texts from GetVerschluesselungsverfahrenText map back to
            // the same values.
            if (art.StartsWith("PKCS", StringComparison.CurrentCultureIgnoreCase))
            {
                return VerschluesselungsverfahrenEnum.PKCS7;
            }

            if (art.StartsWith("PEM", StringComparison.CurrentCultureIgnoreCase))
            {
                return VerschluesselungsverfahrenEnum.PEM;
            }

            if (string.Compare(art, "NONE", StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                return VerschluesselungsverfahrenEnum.Unverschluesselt;
            }

            err = string.Format("Die Verschlüsselungsart \"{0}\" wird nicht unterstützt!", art);
            return VerschluesselungsverfahrenEnum.Unbekannt;
        }

        /// <summary>
        /// Stellt Hilfsmethoden für Sicherungskopien, Zertifikatsverzeichnisse und Zertifikatsdateien bereit.
        /// </summary>
        public class CryptHelper
        {
            /// <summary>
            /// Verschiedet die Datei von dem Quellpfad in den Zielpfad.
            /// </summary>
            /// <param name="quellDateiname">Der Pfad zu der Datei, die verschoben werden soll</param>
            /// <param name="zielDateiname">Der Zielpfad</param>
            /// <param name="ueberschreiben">Gibt an, ob der Zielpfad überschreiben wird</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall true zurück.</returns>
            public bool VerschiebeDatei(string quellDateiname, string zielDateiname, bool ueberschreiben, out string err)
            {
                err = string.Empty;
                // The target is deleted only when overwriting is requested and the source exists,
                // so a missing source never costs the existing target. Without overwrite,
                // File.Move fails on an existing target and false is returned.
                if (ueberschreiben && File.Exists(quellDateiname))
                {
                    if (File.Exists(zielDateiname))
                    {
                        try
                        {
                            File.Delete(zielDateiname);
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", zielDateiname, ex.Message);
                            return false;
                        }
                    }
                }

                // With no source file nothing is moved, and the method still returns true.
                if (File.Exists(quellDateiname))
                {
                    try
                    {
                        File.Move(quellDateiname, zielDateiname);
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht in \"{1}\" umbenannt werden! {2}", quellDateiname, zielDateiname, ex.Message);
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Erstellt von der Datei eine Sicherungskopie, welche den Zusatz .SICH erhält.
            /// </summary>
            /// <param name="datei">Die Datei von der die sicherungskopie erstellt wird</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall true zurück.</returns>
            public bool ErstelleSicherungsKopie(string datei, out string err)
            {
                err = string.Empty;
                // An existing .SICH copy is overwritten.
                string sicherungsKopieDatei = datei + ".SICH";

                try
                {
                    File.Copy(datei, sicherungsKopieDatei, true);
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", datei, sicherungsKopieDatei, ex.Message);
                    return false;
                }

                // The .AUF companion is copied only if present. If it is absent, any .SICH.AUF
                // from an earlier backup is left untouched.
                if (File.Exists(datei + ".AUF"))
                {
                    sicherungsKopieDatei = datei + ".SICH.AUF";
                    try
                    {
                        File.Copy(datei + ".AUF", sicherungsKopieDatei, true);
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", datei + ".AUF", sicherungsKopieDatei, ex.Message);
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Stellt die Sicherungskopie wieder her, welche durch <see cref="ErstelleSicherungsKopie"/> erstellt wurde. Der Zusatz .SICH wird dabei wieder entfernt.
            /// </summary>
            /// <param name="datei">Die Datei, welche mit dem Zusatz .SICH versehen den Ursprung darstellt.</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall true zurück.</returns>
            public bool SicherungsKopieWiederherstellen(string datei, out string err)
            {
                err = string.Empty;

                string sicherungskopieDatei = datei + ".SICH";

                // Missing backup files are skipped and true is still returned. The backups stay in
                // place after restoring; LoescheSicherungsKopie removes them.
                if (File.Exists(sicherungskopieDatei))
                {
                    try
                    {
                        File.Copy(sicherungskopieDatei, datei, true);
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", sicherungskopieDatei, datei, ex.Message);
                        return false;
                    }
                }

                sicherungskopieDatei = datei + ".SICH.AUF";
                if (File.Exists(sicherungskopieDatei))
                {
                    try
                    {
                        File.Copy(sicherungskopieDatei, datei + ".AUF", true);
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht nach \"{1}\" kopiert werden! {2}", sicherungskopieDatei, datei + ".AUF", ex.Message);
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Löscht von einer Datei die Sicherungskopie ("Datei-Name.SICH", "Datei-Name.SICH.AUf")
            /// </summary>
            /// <param name="datei">Die Datei von der die Sicherungskopie gelöscht werden soll.</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall true zurück.</returns>
            public bool LoescheSicherungsKopie(string datei, out string err)
            {
                err = string.Empty;

                // A null or empty name deletes nothing and returns true.
                if (!string.IsNullOrEmpty(datei))
                {
                    string sicherungsKopieDatei = datei + ".SICH";
                    if (File.Exists(sicherungsKopieDatei))
                    {
                        try
                        {
                            File.Delete(sicherungsKopieDatei);
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", sicherungsKopieDatei, ex.Message);
                            return false;
                        }
                    }

                    sicherungsKopieDatei = datei + ".SICH.AUF";
                    if (File.Exists(sicherungsKopieDatei))
                    {
                        try
                        {
                            File.Delete(sicherungsKopieDatei);
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelöscht werden! {1}", sicherungsKopieDatei, ex.Message);
                            return false;
                        }
                    }
                }

                return true;
            }

            #region Methoden zur Handhabung von Sicherungs-Verzeichnissen

            /// <summary>
            /// Erstellt für die Zertifikatsdateien eine Sicherungskopie im Zertifikatsverzeichnis.
            /// </summary>
            /// <param name="zertifikatsVerzeichnis">Das Verzeichnis, das die Zertifikate enthält</param>
            /// <param name="verzeichnisDerSicherung">Der Name des Verzeichnisses der Sicherung</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall true zurück.</returns>
            public bool ErstelleSicherungsKopieDesZertifikats(string zertifikatsVerzeichnis, out string verzeichnisDerSicherung, out string err)
            {
                verzeichnisDerSicherung = string.Empty;

                try
                {
                    // The backup goes into a randomly named subdirectory of the certificate
                    // directory itself. The caller gets this path back and passes it to
                    // StelleSicherungskopieDesZertifikatsWiederHer, which deletes it after a full
                    // restore.
                    verzeichnisDerSicherung = Path.Combine(zertifikatsVerzeichnis, Path.GetRandomFileName());
                }
                catch (Exception ex)
                {
                    err = string.Format("Das Verzeichnis für die Zertifikatssicherung kann nicht ermittelt werden! {0}", ex.Message);
                    return false;
                }

                if (!Helper.CreateDirectory(verzeichnisDerSicherung, out err))
                {
                    Helper.DeleteDirectory(verzeichnisDerSicherung, true);
                    return false;
                }

                try
                {
                    // The same four subdirectories are restored by
                    // StelleSicherungskopieDesZertifikatsWiederHer; both lists must stay in step.
                    string[] verzeichnisses =
                    {
                        "CertReqs", "CertRpls", "CertStor", "UserKeys",
                    };

                    foreach (string verzeichnis in verzeichnisses)
                    {
                        // Returns inside this loop leave the partly filled backup directory; only
                        // the catch below deletes it.
                        if (!Helper.CreateDirectory(Path.Combine(verzeichnisDerSicherung, verzeichnis), out err))
                        {
                            return false;
                        }

                        if (!Helper.CopyDirectory(Path.Combine(zertifikatsVerzeichnis, verzeichnis), Path.Combine(verzeichnisDerSicherung, verzeichnis), true, null, null, out err))
                        {
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format("Das Zertifikat kann nicht gesichert werden! {0}", ex.Message);
                    Helper.DeleteDirectory(verzeichnisDerSicherung, true);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Initialisiert das Zertifikatsverzeichnis.
            /// </summary>
            /// <param name="zertifikatsVerzeichnis">Das Verzeichnis, das die Zertifikate enthält</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall true zurück.</returns>
            public static bool InitialisiereZertifkatsverzeichnis(string zertifikatsVerzeichnis, out string err)
            {
                err = string.Empty;

                try
                {
                    // The query is lazy, so Directory.GetFiles runs during the foreach inside the
                    // try; a missing CertStor or UserKeys yields false. It deletes Smile.cst in
                    // either subdirectory and every .pwd file in UserKeys. Files deleted before a
                    // failure stay deleted.
                    var dateien =
                        new[] {"CertStor", "UserKeys"}
                            .SelectMany((string verzeichnis) =>
                                        Directory.GetFiles(Path.Combine(zertifikatsVerzeichnis, verzeichnis)),
                                        (string verzeichnis, string file) => new {verzeichnis, file})
                            .Select(ac => new {ac.verzeichnis, ac.file, dateiName = Path.GetFileName(ac.file)})
                            .Where(ac => ac.dateiName != null)
                            .Where(ac => string.Compare(ac.dateiName, "Smile.cst", StringComparison.OrdinalIgnoreCase) == 0 || (
                                string.Compare(ac.verzeichnis, "UserKeys", StringComparison.OrdinalIgnoreCase) == 0 && ac.dateiName.EndsWith(".pwd", StringComparison.OrdinalIgnoreCase)))
                            .Select(ac => ac.file);

                    foreach (string datei in dateien)
                    {
                        File.Delete(datei);
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format("Das Zertifikatsverzeichnis kann nicht initialisiert werden! {0}", ex.Message);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Stellt aus der der Sicherungskopie der Zertifikatsverzeichnisse wieder das Zertifikat her.
            /// </summary>
            /// <param name="zertifikatsVerzeichnis">Das Verzeichnis, das die Zertifikate enthält</param>
            /// <param name="verzeichnisDerSicherung">Das Verzeichnis von dem wiederhergestellt werden soll</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall true zurück.</returns>
            public bool StelleSicherungskopieDesZertifikatsWiederHer(string zertifikatsVerzeichnis, string verzeichnisDerSicherung, out string err)
            {
                err = string.Empty;

                try
                {
                    string[] verzeichnisses =
                    {
                        "CertReqs", "CertRpls", "CertStor", "UserKeys",
                    };

                    foreach (string verzeichnis in verzeichnisses)
                    {
                        if (!Helper.CreateDirectory(Path.Combine(zertifikatsVerzeichnis, verzeichnis), out err))
                        {
                            return false;
                        }

                        if (!Helper.CopyDirectory(Path.Combine(verzeichnisDerSicherung, verzeichnis), Path.Combine(zertifikatsVerzeichnis, verzeichnis), true, null, null, out err))
                        {
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format("Das Zertifikat kann nicht rückgesichert werden! {0}", ex.Message);
                    return false;
                }

                // The backup directory is removed only after all four subdirectories were copied
                // back. On failure it stays, so the restore can be retried.
                Helper.DeleteDirectory(verzeichnisDerSicherung, true);

                return true;
            }

            #endregion

            /// <summary>
            /// Ermittelt die Kennung für das Vorhandensein der Verschlüsselungsvariante anhand der Dateinamenserweiterung.
            /// </summary>
            /// <param name="verschluesselteDatei">Die Datei zu der die Verschlüsselungsvariante ermittelt wird</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Enthält im Erfolgsfall die Kennung. Bei Fehlern wird <see cref="VerschluesselungsverfahrenEnum.Unbekannt"/> zurück gegeben.</returns>
            public VerschluesselungsverfahrenEnum ErmittleVerschluesselungsverfahrenDerDatei(string verschluesselteDatei, out string err)
            {
                if (!File.Exists(verschluesselteDatei))
                {
                    err = string.Format(StringHelper.FormatProvider, "Das Verschlüsselsungsverfahren der Datei \"{0}\" kann nicht ermittelt werden, da die Datei nicht existiert!", verschluesselteDatei);
                    return VerschluesselungsverfahrenEnum.Unbekannt;
                }

                // HINWEIS: Grundsätzlich passieren hier zwei Dinge:
                //     Zuerst wird geprüft, ob die Datei verschlüsselt ist.
                //     danach wird geprüft, wie die Datei verschlüsselt ist.
                if (Helper.GetFileLength(verschluesselteDatei, out err) == 0)
                {
                    // A length of 0 together with an error text means the length could not be
                    // read, which gives Unbekannt. A truly empty file counts as unencrypted.
                    if (!string.IsNullOrEmpty(err))
                    {
                        return VerschluesselungsverfahrenEnum.Unbekannt;
                    }

                    return VerschluesselungsverfahrenEnum.Unverschluesselt;
                }

                try
                {
                    using (FileStream fileStreamvv = new FileStream(verschluesselteDatei, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // Only the first 32767 bytes (1024 * 32 - 1) are analysed; smaller files
                        // are read whole.
                        int bufSize = (int)Math.Min(fileStreamvv.Length, 1024 * 32 - 1);
                        byte[] buf = new byte[bufSize];
                        int bufferSize = fileStreamvv.Read(buf, 0, bufSize);
                        // A single Read may return fewer bytes than asked for; trimming keeps the
                        // unread zero bytes out of the analysis.
                        if (bufferSize < bufSize)
                        {
                            try
                            {
                                Array.Resize(ref buf, bufferSize);
                            }
                            catch (Exception ex)
                            {
                                err = string.Format(StringHelper.FormatProvider, "Das Verschlüsselsungsverfahren der Datei \"{0}\" kann nicht ermittelt werden! {1}", verschluesselteDatei, ex.Message);
                                return VerschluesselungsverfahrenEnum.Unbekannt;
                            }
                        }

                        HealthAnalyzer healthAnalyzer = new HealthAnalyzer();
                        HealthAnalyzerInfo healthAnalyzerInfo;
                        try
                        {
                            healthAnalyzerInfo = healthAnalyzer.analyze(buf);
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(StringHelper.FormatProvider, "Das Verschlüsselsungsverfahren der Datei \"{0}\" kann nicht ermittelt werden! {1}", verschluesselteDatei, ex.Message);
                            return VerschluesselungsverfahrenEnum.Unbekannt;
                        }

                        // A null result from analyze counts as unencrypted. This method returns
                        // only PKCS7, Unverschluesselt or Unbekannt, never PEM.
                        if (healthAnalyzerInfo == null)
                        {
                            return VerschluesselungsverfahrenEnum.Unverschluesselt;
                        }

                        // Ist die Datei verschlüsselt, dann ist es Pkcs7, sonst ist sie unverschlüsselt
                        return healthAnalyzerInfo.isEncrypted() ? VerschluesselungsverfahrenEnum.PKCS7 : VerschluesselungsverfahrenEnum.Unverschluesselt;
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Das Verschlüsselsungsverfahren der Datei \"{0}\" kann nicht ermittelt werden,, da die Datei nicht gelesen werden kann! {1}", verschluesselteDatei, ex.Message);
                    return VerschluesselungsverfahrenEnum.Unbekannt;
                }
            }

            #region Methoden zur Handhabung des Zertifikatsspeichers

            /// <summary>
            /// Erstellt für den Zertifikatsspeicher "CertStor\Smile.cst" eine Sicherungskopie als Smile.cst.bak
            /// </summary>
            /// <param name="zertifikatsVerzeichnis">Das Verzeichnis, das die Zertifikate enthält</param>
            /// <param name="dateinameDerSicherungsKopie">Der volle Name der Sicherungskopie</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall true zurück.</returns>
            public bool ErstelleSicherungsKopieDesZertifikatsSpeichers(string zertifikatsVerzeichnis, out string dateinameDerSicherungsKopie, out string err)
            {
                err = string.Empty;
                dateinameDerSicherungsKopie = string.Empty;

                string zertifikatsspeicher;
                try
                {
                    zertifikatsspeicher = Path.Combine(zertifikatsVerzeichnis, "CertStor");
                    zertifikatsspeicher = Path.Combine(zertifikatsspeicher, "Smile.cst");
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Sicherungskopie des Zertifikatsspeichers \"{0}\" kann nicht erstellt werden! {1}", zertifikatsVerzeichnis, ex.Message);
                    return false;
                }

                // The backup is Smile.cst.bak beside the store and is overwritten each time.
                // File.Copy fails if Smile.cst is missing, which gives false.
                dateinameDerSicherungsKopie = zertifikatsspeicher + ".bak";

                try
                {
                    File.Copy(zertifikatsspeicher, dateinameDerSicherungsKopie, true);
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Sicherungskopie des Zertifikatsspeichers \"{0}\" kann nicht erstellt werden! {1}", zertifikatsVerzeichnis, ex.Message);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Erstellt unter den Zertifikatsverzeichnissen CertStor einen leeren Zertifikatsspeicher Smile.cst.
            /// </summary>
            /// <param name="zertifikatsVerzeichnis">Das Verzeichnis, das die Zertifikate enthält</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall true zurück.</returns>
            public bool LegeZertifikatsSpeicherNeuAn(string zertifikatsVerzeichnis, out string err)
            {
                string zertifikatsspeicher;
                try
                {
                    zertifikatsspeicher = Path.Combine(zertifikatsVerzeichnis, "CertStor");
                    zertifikatsspeicher = Path.Combine(zertifikatsspeicher, "Smile.cst");
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Der Zertifikatsspeicher unter \"{0}\" kann nicht initialisiert werden! {1}", zertifikatsVerzeichnis, ex.Message);
                    return false;
                }

                err = string.Empty;
                try
                {
                    FileInfo fi = new System.IO.FileInfo(zertifikatsspeicher);
                    // Create truncates an existing store to zero bytes, and the CertStor directory
                    // must already exist. Dispose releases the handle at once so the store can be
                    // opened again.
                    fi.Create().Dispose();
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Der Zertifikatsspeicher unter \"{0}\" kann nicht initialisiert werden! {1}", zertifikatsVerzeichnis, ex.Message);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Stellt eine Sicherungskopie des Zertifikatsspeichers "CertStor\Smile.cst" wieder her, welche vorher durch <see cref="ErstelleSicherungsKopieDesZertifikatsSpeichers"/> erstellt wurde.
            /// </summary>
            /// <param name="zertifikatsVerzeichnis">Das Verzeichnis, das die Zertifikate enthält</param>
            /// <param name="dateinameDerSicherungsKopie">Der Name der Sicherungskopie, welche mit dem Zusatz .bak versehen ist.</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall true zurück.</returns>
            public bool StelleSicherungsKopieDesZertifikatsSpeichersWiederHer(string zertifikatsVerzeichnis, string dateinameDerSicherungsKopie, out string err)
            {
                err = string.Empty;

                // The store path is built by deleting every ".bak" in the backup name, so that
                // name must contain ".bak" only as its suffix, as
                // ErstelleSicherungsKopieDesZertifikatsSpeichers produces it.
                // zertifikatsVerzeichnis is used only in the error text.
                string zertifikatsspeicher = dateinameDerSicherungsKopie.Replace(".bak", string.Empty);

                try
                {
                    File.Copy(dateinameDerSicherungsKopie, zertifikatsspeicher, true);
                    // The backup is deleted only after the copy succeeded.
                    File.Delete(dateinameDerSicherungsKopie);
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Sicherungskopie des Zertifikatsspeichers \"{0}\" kann nicht wiederhergestellt werden! {1}", zertifikatsVerzeichnis, ex.Message);
                    return false;
                }

                return true;
            }

            #endregion

            #region Methoden für die Handhabung von X509Certificate und Chilkat-Cert

            /// <summary>
            /// Ermittelt den Signaturalgorithmus des Zertifikats, welches aus dem X509Certificate geholt wird.
            /// </summary>
            /// <param name="x509Certificate">Das X509Certificate aus dem das Zertifikat geholt wird, und der Signaturalgorithmus ermittelt wird.</param>
            /// <returns>Gibt des ermittelte <see cref="SignaturalgorithmusEnum"/> zurück.</returns>
            private SignaturalgorithmusEnum GetSignaturalgorithmus(X509Certificate x509Certificate)
            {
                Cert cert = new Cert();
                // Chilkat exports the certificate as XML, which GetSignaturalgorithmus(string)
                // searches for algorithm OIDs.
                cert.LoadFromBinary(x509Certificate.GetRawCertData());
                string xml = cert.ExportCertXml();
                cert.Dispose();

                return GetSignaturalgorithmus(xml);
            }

            /// <summary>
            /// Ermittelt den Signaturalgorithmus des Zertifikats, welches als xml (von cert.ExportCertXml()) übergeben wurde.
            /// </summary>
            /// <param name="xml">Das xml von cert.ExportCertXml() aus dem der Signaturalgorithmus ermittelt wird.</param>
            /// <returns>Gibt des ermittelte <see cref="SignaturalgorithmusEnum"/> zurück.</returns>
            private SignaturalgorithmusEnum GetSignaturalgorithmus(string xml)
            {
                // Plain case-insensitive substring search over the whole exported certificate XML,
                // not a parse of the signature field.
                if (xml.IndexOf("1.2.840.113549.1.1.1", StringComparison.OrdinalIgnoreCase) >= 0 || xml.IndexOf("1.2.840.113549.1.1.5", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // The OID "1.2.840.113549.1.1.1" is a text prefix of "1.2.840.113549.1.1.11",
                    // so the outer test also fires for SHA-256 certificates. This inner check
                    // stops those from being reported as Sha1. If the SHA-256 OID appears anywhere
                    // in the XML, the result is Sha256 even when a SHA-1 OID appears as well, so
                    // Gemischt is never returned here.
                    if (xml.IndexOf("1.2.840.113549.1.1.11", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        return SignaturalgorithmusEnum.Sha1;
                    }
                }

                // 1.2.840.113549.1.1.11 ist für sha256
                if (xml.IndexOf("1.2.840.113549.1.1.11", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return SignaturalgorithmusEnum.Sha256;
                }

                return SignaturalgorithmusEnum.Unbekannt;
            }

            /// <summary>
            /// Ermittelt den Signaturalgorithmus (Stärke der Verschlüsselung) des ersten passenden Zertifikats, welches die Zertifikatsdatei enthält.
            /// </summary>
            /// <param name="zertfikatsDatei">Der Pfad zu der Zertifikatsdatei</param>
            /// <param name="verfahrensPraefix">Ist eine Besonderheit durch die liebe TSP, wir nur für die Ermittlung der Signaturstärke gebraucht.</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall das ermittelte <see cref="SignaturalgorithmusEnum"/> zurück.</returns>
            public SignaturalgorithmusEnum GetSignaturalgorithmusDerZertifikatsdatei(string zertfikatsDatei, VerfahrensPraefixEnum verfahrensPraefix, out string err)
            {
                if (!File.Exists(zertfikatsDatei))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" mit den Zertifikaten existiert nicht!", zertfikatsDatei);
                    return SignaturalgorithmusEnum.Unbekannt;
                }

                string buffer;
                if (!LeseZertifikatsDatei(zertfikatsDatei, out buffer, out err))
                {
                    return SignaturalgorithmusEnum.Unbekannt;
                }

                // Certificates in the file are separated by a blank line. A block that cannot be
                // loaded ends the method with Unbekannt.
                string[] zertifikate = buffer.Split(new[] {"\r\n\r\n"}, StringSplitOptions.RemoveEmptyEntries);

                foreach (string zertifikat in zertifikate)
                {
                    string tmpDatei;
                    X509Certificate x509Certificate;
                    if (!GetX509Certificate(zertifikat, out tmpDatei, out x509Certificate, out err))
                    {
                        Helper.LoescheDatei(tmpDatei);
                        return SignaturalgorithmusEnum.Unbekannt;
                    }

                    Helper.LoescheDatei(tmpDatei);

                    if (!ZulaessigeAussteller.Any(aussteller => x509Certificate.Issuer.IndexOf(aussteller, StringComparison.OrdinalIgnoreCase) >= 0))
                    {
                        err = string.Format(StringHelper.FormatProvider, "Der Aussteller \"{0}\" ist nicht zulässig!", x509Certificate.Issuer);
                        return SignaturalgorithmusEnum.Unbekannt;
                    }

                    // Certificates without "OU=" only pass the issuer check and are then skipped;
                    // the first certificate with an OU decides the result. The test is "OU=" plus
                    // the enum name, e.g. "OU=IK", as a substring, so any OU value beginning with
                    // it matches.
                    if (x509Certificate.Subject.IndexOf("OU=", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        if (x509Certificate.Subject.IndexOf("OU=" + verfahrensPraefix, StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist für dieses Verfahren nicht zulässig!", zertfikatsDatei);
                            return SignaturalgorithmusEnum.Unbekannt;
                        }

                        return GetSignaturalgorithmus(x509Certificate);
                    }
                }

                // Also reached for a file with no certificate carrying an OU; err is then empty.
                return SignaturalgorithmusEnum.Unbekannt;
            }

            /// <summary>
            /// Prüft, ob die Zertifikate der Zertifikatsdatei zulässig sind.
            /// </summary>
            /// <param name="zertfikatsDatei">Der Pfad zur der Datei des Zertifikatsspeicher.</param>
            /// <param name="verfahrensPraefix">Hier wird mit gegeben, ob es im Verfahren IK oder BN geht.</param>
            /// <param name="signaturAlgorithmusZugelassen">Hier wird mit gegeben, welcher Signaturalgorithmus exklusiv erlaubt ist. SHA-1 oder SHA-256</param>
            /// <param name="err">Enthält den Fehler-String im Fehlerfall zurück.</param>
            /// <returns>Gibt das Ergebnis der Operation zurück.</returns>
            public AktualisiereZertifikatsspeicherErgebnis ZertifikatsdateiZulaessig(string zertfikatsDatei, VerfahrensPraefixEnum verfahrensPraefix, SignaturalgorithmusEnum signaturAlgorithmusZugelassen, out string err)
            {
                if (!File.Exists(zertfikatsDatei))
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" mit den Zertifikaten existiert nicht!", zertfikatsDatei);
                    return AktualisiereZertifikatsspeicherErgebnis.ParameterNichtGueltig;
                }

                string buffer;
                if (!LeseZertifikatsDatei(zertfikatsDatei, out buffer, out err))
                {
                    return AktualisiereZertifikatsspeicherErgebnis.FehlerAufgetreten;
                }

                string[] zertifikate = buffer.Split(new[] {"\r\n\r\n"}, StringSplitOptions.RemoveEmptyEntries);

                foreach (string zertifikat in zertifikate)
                {
                    string tmpDatei;
                    X509Certificate x509Certificate;
                    if (!GetX509Certificate(zertifikat, out tmpDatei, out x509Certificate, out err))
                    {
                        Helper.LoescheDatei(tmpDatei);
                        return AktualisiereZertifikatsspeicherErgebnis.Beschaedigt;
                    }

                    Helper.LoescheDatei(tmpDatei);

                    if (!ZulaessigeAussteller.Any(aussteller => x509Certificate.Issuer.IndexOf(aussteller, StringComparison.OrdinalIgnoreCase) >= 0))
                    {
                        err = string.Format(StringHelper.FormatProvider, "Der Aussteller \"{0}\" ist nicht zulässig!", x509Certificate.Issuer);
                        return AktualisiereZertifikatsspeicherErgebnis.NichtZulaessig;
                    }

                    // Unlike GetSignaturalgorithmusDerZertifikatsdatei, every certificate with an
                    // OU is checked, not only the first. The algorithm must equal
                    // signaturAlgorithmusZugelassen exactly, so Unbekannt passes only if Unbekannt
                    // is expected.
                    if (x509Certificate.Subject.IndexOf("OU=", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        if (x509Certificate.Subject.IndexOf("OU=" + verfahrensPraefix, StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist für dieses Verfahren nicht zulässig!", zertfikatsDatei);
                            return AktualisiereZertifikatsspeicherErgebnis.NichtZulaessig;
                        }

                        SignaturalgorithmusEnum signaturalgorithmus = GetSignaturalgorithmus(x509Certificate);
                        if (signaturalgorithmus != signaturAlgorithmusZugelassen)
                        {
                            err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist nicht zulässig, da der Signaturalgorithmus {1} und nicht {2} ist!", zertfikatsDatei, signaturalgorithmus, signaturAlgorithmusZugelassen);
                            return AktualisiereZertifikatsspeicherErgebnis.SignaturAlgorithmusNichtZulaessig;
                        }
                    }
                }

                // A file with no certificate blocks also yields Ok.
                return AktualisiereZertifikatsspeicherErgebnis.Ok;
            }
            #endregion

            /// <summary>
            /// Liest die Zertifikatsdatei ein und stellt diese als Liste des Details dar.
            /// </summary>
            /// <param name="zertfikatsDatei">Der Pfad zu der Datei mit den Zertifikaten</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Enthält die Zertifikatsdetails als Liste von <see cref="ZertifikatsDetails"/></returns>
            public List<ZertifikatsDetails> LeseZertifikatsDatei(string zertfikatsDatei, out string err)
            {
                List<ZertifikatsDetails> details = new List<ZertifikatsDetails>();

                if (!File.Exists(zertfikatsDatei))
                {
                    err = string.Format("Die Datei \"{0}\" mit den Zertifikaten existiert nicht!", zertfikatsDatei);
                    return details;
                }

                string buffer;
                if (!LeseZertifikatsDatei(zertfikatsDatei, out buffer, out err))
                {
                    return details;
                }

                string[] zertifikate = buffer.Split(new[] {"\r\n\r\n"}, StringSplitOptions.RemoveEmptyEntries);

                foreach (string zertifikat in zertifikate)
                {
                    string tmpDatei;
                    X509Certificate x509Certificate;
                    // Unlike the two checks above, blocks that cannot be loaded are skipped. err
                    // keeps the message of the last failed block even though a list is returned.
                    if (!GetX509Certificate(zertifikat, out tmpDatei, out x509Certificate, out err))
                    {
                        string ignoreErr;
                        Helper.LoescheDatei(tmpDatei, out ignoreErr);
                        continue;
                    }

                    string ignoreErr2;
                    Helper.LoescheDatei(tmpDatei, out ignoreErr2);

                    // DateTime.Parse uses the current culture on the date strings of
                    // X509Certificate, and a parse failure throws out of this method. Id and
                    // Ansprechpartner stay null; Signaturalgorithmus and ZertifikatsStatus keep
                    // their default Unbekannt.
                    ZertifikatsDetails detail = new ZertifikatsDetails
                                                {
                                                    SerienNummer = x509Certificate.GetSerialNumberString(), Institution = x509Certificate.Subject, GueltigVon = DateTime.Parse(x509Certificate.GetEffectiveDateString()), GueltigBis = DateTime.Parse(x509Certificate.GetExpirationDateString())
                                                };

                    details.Add(detail);
                }

                return details;
            }


            /// <summary>
            /// Liest aus der Datei mit den Zertifikaten den Text (inchl. der RJE-Kommandos) und gibt diese zurück.
            /// </summary>
            /// <param name="zertfikatsDatei">Der Pfad zu der Datei mit den Zertifikaten</param>
            /// <param name="buffer">Enthält im Erfolgsfall den Stringbuffer mit den Zertifikaten.</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall true zurück.</returns>
            private static bool LeseZertifikatsDatei(string zertfikatsDatei, out string buffer, out string err)
            {
                err = string.Empty;
                buffer = string.Empty;

                try
                {
                    using (StreamReader sr = new StreamReader(new FileStream(zertfikatsDatei, FileMode.Open, FileAccess.Read, FileShare.Read), StringHelper.StandardEncoding))
                    {
                        buffer = sr.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", zertfikatsDatei, ex.Message);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Analysiert das Zertifikat und offerat es als X509Certificate. Als Zwischenstep wird eine tempörare Datei erstellt.
            /// </summary>
            /// <param name="zertifikat">Das einzulesende Zertifikat</param>
            /// <param name="tmpDatei">Der Pfad zur temporären Datei die das Zertifikat enthält.</param>
            /// <param name="x509Certificate">Enthält im Erfolgsfall das X509Certificate.</param>
            /// <param name="err">Enthält bei Fehler den Fehler-String</param>
            /// <returns>Gibt im Erfolgsfall true zurück.</returns>
            private static bool GetX509Certificate(string zertifikat, out string tmpDatei, out X509Certificate x509Certificate, out string err)
            {
                x509Certificate = null;
                err = string.Empty;
                tmpDatei = string.Empty;

                try
                {
                    // Each call creates a new empty temporary file that this method deletes again.
                    tmpDatei = Path.GetTempFileName();
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Es kann keine temporäre Datei erstellt werden! {0}", ex.Message);
                    return false;
                }

                FileStream fileStream;
                try
                {
                    fileStream = new FileStream(tmpDatei, FileMode.Create, FileAccess.Write, FileShare.None);
                    // Disposing the writer also closes fileStream; only its Name is used
                    // afterwards.
                    using (StreamWriter sw = new StreamWriter(fileStream, StringHelper.StandardEncoding))
                    {
                        try
                        {
                            sw.WriteLine(zertifikat);
                            //sw werden wir zusammen mit dem fileStream schließen
                        }
                        catch (Exception ex)
                        {
                            err = string.Format(StringHelper.FormatProvider, "Das Zertifikat kann nicht in die Datei \"{0}\" geschrieben werden! {1}", tmpDatei, ex.Message);
                            Helper.LoescheDatei(tmpDatei);
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei kann nicht \"{0}\" geöffnet werden! {1}", tmpDatei, ex.Message);
                    Helper.LoescheDatei(tmpDatei);
                    return false;
                }

                try
                {
                    x509Certificate = X509Certificate.CreateFromCertFile(fileStream.Name);
                }
                catch (Exception ex)
                {
                    err = string.Format(StringHelper.FormatProvider, "Das Zertifikat kann nicht aus der Datei \"{0}\" geladen werden! {1}", tmpDatei, ex.Message);
                    Helper.LoescheDatei(tmpDatei);
                    return false;
                }

                // The temporary file is already deleted here, so tmpDatei names a removed file on
                // return.
                Helper.LoescheDatei(tmpDatei);
                return true;
            }
        }

        /// <summary>
        /// Definiert den aktualisert Ergebnisstatus des Zertifikatsspeichers.
        /// </summary>
        public enum AktualisiereZertifikatsspeicherErgebnis
        {
            /// <summary>
            /// Ok.
            /// </summary>
            Ok,

            /// <summary>
            ///  Der Parameter \"Zertifikatsdatei\" ist nicht gültig.
            /// </summary>
            ParameterNichtGueltig,

            /// <summary>
            ///  Eine unbekannter fehler ist augetreten.
            /// </summary>
            FehlerAufgetreten,

            /// <summary>
            /// Nicht zulässig, da der Aussteller nicht erlaubt ist oder der falsche Verfahrens-Präfix verwendet ist.
            /// </summary>
            NichtZulaessig,

            /// <summary>
            /// Die Zertifikatsdatei ist nicht korrekt.
            /// </summary>
            Beschaedigt,

            /// <summary>
            /// Der Signaturalgorithmus ist nicht zulässig.
            /// </summary>
            SignaturAlgorithmusNichtZulaessig
        }

        /// <summary>
        /// Beschreibt die Ergebnisse der Verschlüsselung.
        /// </summary>
        public enum VerschluesselungsErgebnis
        {
            /// <summary>
            /// Die Daten werden nicht verschlüsselt.
            /// </summary>
            NichtVerschluesselt,

            /// <summary>
            /// Die Initialisierung hat funktioniert oder die Daten wurden erfolgreich verschlüsselt.
            /// </summary>
            Ok,

            /// <summary>
            /// Fehler bei der Initialisierung oder Verschlüsselung, da ein Parameter nicht korrekt war.
            /// </summary>
            ParameterNichtGueltig,

            /// <summary>
            /// Fehler bei der Initialisierung oder Verschlüsselung, da ein allgemeiner Fehler augetreten ist.
            /// </summary>
            FehlerAufgetreten,

            /// <summary>
            /// Fehler bei der Initialisierung oder Verschlüsselung, da der Empfänger keinen gültigen Schlüssel hat.
            /// </summary>
            EmpfaengerHatKeinenGueltigenSchluessel,

            /// <summary>
            /// Fehler bei der Initialisierung oder Verschlüsselung, da der Empfänger keinen Schlüssel hat.
            /// </summary>
            EmpfaengerHatKeinenSchluessel,
        }

        /// <summary>
        /// Liest die Lizenz-Datei.
        /// </summary>
        /// <param name="lizenzDatei">Der Pfad zu der Datei der Lizenz.</param>
        /// <param name="securityNummer">Enthält im Erfolgsfall die Sicherheitsnummer.</param>
        /// <param name="err">Enthält bei Fehler den Fehler-String</param>
        /// <returns>Enthält im Erfolgsfall den Schlüssel</returns>
        public string LeseLizenzSchluessel(string lizenzDatei, out int securityNummer, out string err)
        {
            err = string.Empty;
            securityNummer = 0;

            if (!File.Exists(lizenzDatei))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist nicht vorhanden!", lizenzDatei);
                return string.Empty;
            }

            string buffer;
            // The error text of LoescheSchreibschutz lands in buffer and is ignored; reading
            // continues either way.
            Helper.LoescheSchreibschutz(lizenzDatei, out buffer);

            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(lizenzDatei, FileMode.Open, FileAccess.Read, FileShare.Read);

                // 43 records of two Int32 values at 4 bytes each is 344 bytes. Only the first 43
                // records are read; record 41 gives the key and record 42 the security number.
                if (fileStream.Length < 43 * 2 * 4)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist keine gültige Lizenzdatei!", lizenzDatei);
                    fileStream.Dispose();
                    return string.Empty;
                }

                using (var reader = new BinaryReader(fileStream))
                {
                    // Der Stream wird vom Reader geschlossen.
                    fileStream = null;
                    try
                    {
                        string schluessel = string.Empty;
                        for (int i = 0; i < 43; i++)
                        {
                            Mf mf = new Mf {Position = reader.ReadInt32(), Wert = reader.ReadInt32()};

                            if (i == 41)
                            {
                                // Reverses the +4711 applied by SchreibeLizenzSchluessel and pads
                                // to eight digits, e.g. a stored 17056 gives "00012345".
                                schluessel = string.Format(StringHelper.FormatProvider, "{0:00000000}", Math.Abs(mf.Wert - 4711));
                            }

                            if (i == 42)
                            {
                                securityNummer = mf.Wert;
                            }
                        }

                        reader.Close();
                        return schluessel;
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht gelesen werden! {1}", lizenzDatei, ex.Message);
                        return string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht geöffnet werden! {1}", lizenzDatei, ex.Message);
                return string.Empty;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Generiert eine Random-Zahl.
        /// </summary>
        /// <param name="min">min-Wert</param>
        /// <param name="max">max-Wert</param>
        /// <returns>Gibt diese Random-Zahl zurück.</returns>
        private static int GenerateRandomNumber(int min, int max)
        {
            RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
            var rnd = new byte[4];
            provider.GetBytes(rnd);

            // The result lies in min .. min + max - 1, not min .. max. For example, min 0 and max
            // 10 gives 0 to 9.
            return Math.Abs(BitConverter.ToInt32(rnd, 0)) % max + min;
        }

        /// <summary>
        /// Die Hilfsklasse mit Positionen und Werten der Lizenzdatei.
        /// </summary>
        private class Mf
        {
            public int Position;
            public int Wert;
        }

        /// <summary>
        /// Schreibt die Lizent-Datei.
        /// </summary>
        /// <param name="lizenzNummer">Die Lizenz-Nummer des Entwicklers</param>
        /// <param name="lizenzDatei">Der Pfad zu der Datei der Lizenz.</param>
        /// <param name="err">Enthält bei Fehler den Fehler-String</param>
        /// <returns>Gibt im Erfolgsfall true zurück.</returns>
        public bool SchreibeLizenzSchluessel(string lizenzNummer, string lizenzDatei, out string err)
        {
            err = string.Empty;
            if (lizenzNummer.Length != 8)
            {
                err = "Die Lizenummer muss 8-stellig sein!";
                return false;
            }

            long lizenzNummerInt;
            if (!long.TryParse(lizenzNummer, out lizenzNummerInt))
            {
                err = "Die Lizenummer muss numerisch sein!";
                return false;
            }

            if (lizenzNummerInt < 4711)
            {
                err = "Die Lizenummer muss größer als oder gleich 4711 sein!";
                return false;
            }

            if (lizenzNummerInt > 1000004710)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Lizenummer muss kleiner als {0} sein!", 999995281 + 7);
                return false;
            }

            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(lizenzDatei, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                // Same 344-byte minimum as when reading. The file must already exist
                // (FileMode.Open). 50 records (400 bytes) are then written from its start, so a
                // shorter file grows to 400 bytes, and bytes past 400 in a longer file are left as
                // they were.
                if (fileStream.Length < 43 * 2 * 4)
                {
                    err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist keine gültige Lizenzdatei!", lizenzDatei);
                    fileStream.Dispose();
                    return false;
                }

                Mf[] mfs = new Mf[50];

                for (int i = 0; i < 50; i++)
                {
                    mfs[i] = new Mf
                             {
                                 Position = 0, Wert = 0
                             };

                    // HINWEIS: Den Schlüssel der Pos. 2, 5, & 13 unverändert lassen.
                    if ((i == 2) || (i == 5) || (i == 13))
                    {
                        // These three records skip the random values and are written with the
                        // Position 0 and Wert 0 set just above.
                        continue;
                    }

                    // With min 0 and max int.MaxValue, GenerateRandomNumber yields values from 0
                    // to int.MaxValue - 1.
                    mfs[i].Position = GenerateRandomNumber(0, int.MaxValue);
                    mfs[i].Wert = GenerateRandomNumber(0, int.MaxValue);
                    if (i == 41)
                    {
                        // Lizenznummer 
                        mfs[i].Wert = Convert.ToInt32(lizenzNummer) + 4711;
                    }

                    if (i == 42)
                    {
                        // Read back as the security number: 0 only for the licence number 4711
                        // ("00004711"), otherwise 9.
                        mfs[i].Wert = Convert.ToInt32(lizenzNummer) == 4711 ? 0 : 9;
                    }
                }

                using (var binaryWriter = new BinaryWriter(fileStream))
                {
                    // Der Stream wird vom Writer geschlossen.
                    fileStream = null;

                    try
                    {
                        for (int i = 0; i < 50; i++)
                        {
                            binaryWriter.Write(mfs[i].Position);
                            binaryWriter.Write(mfs[i].Wert);
                        }

                        binaryWriter.Flush();
                        binaryWriter.Close();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht geschrieben werden! {1}", lizenzDatei, ex.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht geöffnet werden! {1}", lizenzDatei, ex.Message);
                return false;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
            }
        }
    }
}
