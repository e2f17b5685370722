/*
 * Loads the certificate entries listed in the ZERTIFIKAT section of a configuration file in the
 * system directory and builds one Zertifikat per listed directory. It flags the standard and the
 * active certificate from the STANDARD and SELECTED keys. Methods that add, remove, retire or
 * select certificates write to the configuration first and mostly reload through
 * GetAlleZertifikate, so ZertifikatsListe matches the file only after such a reload.
 * SetzeNeuestesZertifikat picks a successor after changes, and EntferneZertifikat moves a
 * certificate directory to a Del_Zert folder, undoing its configuration changes if the move fails.
 * Failures are reported as false plus a message in err.
 */
using Solratia.dakota.Crypt;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Solratia.dakota
{
    /// <summary>
    ///  Datenhaltung der Zertifikate
    /// </summary>
    public class Zertifikate : KonfigurationBase
    {
        /// <summary>
        /// Supplies the system directory and every read, write and deletion of configuration
        /// values; all paths built here are rooted in its SystemVerzeichnis.
        /// </summary>
        private readonly Konfiguration konfiguration;

        /// <summary>
        /// Information über den Proxy
        /// </summary>
        public ProxyKonfiguration ProxyKonfiguration { private get; set; }

        /// <summary>
        /// Verschlüsselung erstellen (zum Entschlüsseln von Dateien)
        /// </summary>
        public ICryptCore Icrypt { get; set; }

        /// <summary>
        /// Verzeichnis in dem Protokolle gespeichert werden sollen
        /// </summary>
        public string ProtokollVerzeichnis { private get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Zertifikate(Konfiguration konfiguration)
        {
            this.konfiguration = konfiguration;

            // Starts empty and is only filled by GetZertifikatsListe, so AktivesZertifikat and
            // StandardZertifikat return null until GetAlleZertifikate has run.
            ZertifikatsListe = new List<Zertifikat>();
            AnzahlZertifikate = 0;
            // Icrypt, ProtokollVerzeichnis and ProxyKonfiguration are handed to each Zertifikat
            // when GetZertifikatsListe creates it, so they must be set before loading; assigning
            // them later does not reach objects already in the list.
            Icrypt = null;
        }

        /// <summary>
        /// Gibt den Dateinamen der Konfigurationsdatei 
        /// </summary>
        public string Konfigurationsdatei
        {
            // Recomputed on each access from the current system directory, so a changed
            // SystemVerzeichnis takes effect on the next call.
            get { return Path.Combine(konfiguration.SystemVerzeichnis, "Zertifikat.???"); }
        }

        /// <summary>
        /// Gibt das aktive Zertifikat zurück
        /// </summary>
        public Zertifikat AktivesZertifikat
        {
            // Returns the first flagged entry, or null when none is flagged;
            // ErmittleAktivesZertifikat sets the flags by comparing directory names with SELECTED.
            get { return ZertifikatsListe.FirstOrDefault(zertifikat => zertifikat.IstAktivesZertifikat); }
        }

        /// <summary>
        /// Gibt das Standardzertifikat zurück
        /// </summary>
        public Zertifikat StandardZertifikat
        {
            // Same lookup for the flag that ErmittleStandardZertifikat derives from the STANDARD
            // key.
            get { return ZertifikatsListe.FirstOrDefault(zertifikat => zertifikat.IstStandardZertifikat); }
        }

        /// <summary>
        /// Gibt eine Liste aller Zertifikate zurück
        /// </summary>
        public List<Zertifikat> ZertifikatsListe { get; private set; }

        /// <summary>
        /// Gibt die Anzahl der nicht gelöschten Zertifikate zurück
        /// </summary>
        public int AnzahlZertifikate { get; set; }




        /// <summary>
        /// Läd alle Zertifikate
        /// </summary>
        public bool GetAlleZertifikate(out string err)
        {  
            // Held in a local because KonfigurationsdateiExistiert takes the name by ref and may
            // change it; the changed value only appears in the error message, while later reads
            // use the property again.
            string konfigurationsdatei = Konfigurationsdatei;
            if (!konfiguration.KonfigurationsdateiExistiert(ref konfigurationsdatei, Konfiguration.AccessType.Lesen))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", konfigurationsdatei);
                return false;
            }

            // Nach neuen Zertifikaten suchen
            if (!GetZertifikatsListe(out err))
            {
                // GetZertifikatsListe returns a bare message; GetErr wraps it with the file name.
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Both flag passes run on the freshly loaded list, and each pass only touches its own
            // flag.
            if (!ErmittleStandardZertifikat(out err)) { return false; }
            if (!ErmittleAktivesZertifikat(out err)) { return false; }

            return true;
        }

        /// <summary>
        /// Ermittelt das aktive Zertifikat
        /// </summary>
        private bool ErmittleAktivesZertifikat(out string err)
        {
            // A blank err means success; an empty SELECTED value is not an error and simply leaves
            // every certificate unflagged by the loop below.
            string selectedZertifikatsVerzeichnisName = konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            foreach (Zertifikat zertifikat in ZertifikatsListe)
            {
                // Case-insensitive match of the directory name, so "zert2" in the file selects the
                // entry loaded from key "ZERT2"; every other entry is explicitly reset, so a flag
                // from an earlier call cannot survive.
                if (string.Compare(zertifikat.VerzeichnisName, selectedZertifikatsVerzeichnisName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    zertifikat.IstAktivesZertifikat = false;
                    continue;
                }

                // Several entries are flagged if they share the same directory name;
                // AktivesZertifikat then returns the first of them.
                zertifikat.IstAktivesZertifikat = true;
            }

            return true;
        }

        /// <summary>
        /// Ermittelt das Standardzertifikat
        /// </summary>
        private bool ErmittleStandardZertifikat(out string err)
        {
            // Mirrors ErmittleAktivesZertifikat for the STANDARD key and the IstStandardZertifikat
            // flag.
            string standardZertifikatsVerzeichnisName = konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            foreach (Zertifikat zertifikat in ZertifikatsListe)
            {
                if (string.Compare(zertifikat.VerzeichnisName, standardZertifikatsVerzeichnisName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    zertifikat.IstStandardZertifikat = false;
                    continue;
                }

                zertifikat.IstStandardZertifikat = true;
            }

            return true;
        }

        /// <summary>
        /// Entfernt das alte Zertifikat und stellt das Neue als Standard- und aktives Zertifkat in der DAKOTA.INI ein
        /// </summary>
        /// <param name="zertifikatsListe">Liste mit allen Zertifikaten</param>
        public bool SetzeNeuestesZertifikat(List<Zertifikat> zertifikatsListe, out string err)
        {
            // ------------------------------------------------
            // Zuerst Standard auf aktives Zertifikat setzen
            // ------------------------------------------------
            int zertifikatsNummer;
            // Step one copies STANDARD into SELECTED in the file and returns the standard's
            // number, or succeeds with 0 when both keys are blank. The following steps snapshot
            // the candidates, pick a successor, write it to both keys and finally re-derive the
            // flags from the file.
            if (!SetzeStandardAufAktivesZertifikat(out zertifikatsNummer, out err)) { return false; }

            // Replaces the held list with the caller's list; EntferneZertifikat passes
            // ZertifikatsListe itself, so there it is the same reference.
            ZertifikatsListe = zertifikatsListe;

            // Aligns the in-memory flags with what was just written: only entries whose number
            // equals the standard's number keep both flags. With number 0 from an empty
            // configuration, every entry with a non-zero number loses both flags.
            foreach (Zertifikat zertifikat in ZertifikatsListe)
            {
                if (zertifikat.IstStandardZertifikat == true && zertifikat.ZertifikatsNummer != zertifikatsNummer)
                {
                    zertifikat.IstStandardZertifikat = false;
                }

                if (zertifikat.ZertifikatsNummer == zertifikatsNummer)
                {
                    zertifikat.IstStandardZertifikat = true;
                }

                if (zertifikat.IstAktivesZertifikat == true && zertifikat.ZertifikatsNummer != zertifikatsNummer)
                {
                    zertifikat.IstAktivesZertifikat = false;
                }


                if (zertifikat.ZertifikatsNummer == zertifikatsNummer)
                {
                    zertifikat.IstAktivesZertifikat = true;
                }
            }

            // ------------------------------------------------
            // Nun das aktuellste Zertifikat ermitteln
            // ------------------------------------------------
            List<ZertifikatInfo> zertifikatInfoListe = new List<ZertifikatInfo>();
            // Deleted entries are ignored; only certificates whose request has reached
            // After_Pickup or After_Pickup_Failed_PPC become candidates.
            foreach (Zertifikat zertifikat in ZertifikatsListe)
            {
                if (zertifikat.IstGeloescht) { continue; }

                if (zertifikat.Antrag.CertificateStatus == CertificateStatus.After_Pickup
                    || zertifikat.Antrag.CertificateStatus == CertificateStatus.After_Pickup_Failed_PPC)
                {
                    // Zertifikatsinformation anlegen
                    ZertifikatInfo zertifikatInfo = new ZertifikatInfo
                    {
                        Anzahl = 1,
                        Id = zertifikat.Antrag.Id,
                        ZertifikatsVerzeichnis = zertifikat.ZertifikatsVerzeichnis,
                        CertificateStatus = zertifikat.Antrag.CertificateStatus,
                        ZertifikatGueltigVon = zertifikat.Antrag.ZertifikatGueltigVon,
                        ZertifikatGueltigBis = zertifikat.Antrag.ZertifikatGueltigBis,
                        IstAktivesZertifikat = zertifikat.IstAktivesZertifikat,
                        IstStandardZertifikat = zertifikat.IstStandardZertifikat,
                    };

                    // Zertifikatsinformation anheften
                    zertifikatInfoListe.Add(zertifikatInfo);

                    // Nach gleichen IDs suchen
                    for (int i = 0; i < zertifikatInfoListe.Count - 1; i++)
                    {
                        // Compares the newest candidate with every earlier one by Id, ignoring
                        // case, and raises both counters on a match, so Anzahl becomes the number
                        // of candidates sharing that Id. Example: three candidates with Id A
                        // arrive in turn; after the second both have 2, after the third all three
                        // have 3.
                        if (string.Compare(zertifikatInfoListe[zertifikatInfoListe.Count - 1].Id, zertifikatInfoListe[i].Id, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            zertifikatInfoListe[zertifikatInfoListe.Count - 1].Anzahl += 1;
                            zertifikatInfoListe[i].Anzahl += 1;
                        }
                    }
                }
            }

            ZertifikatInfo neuestesZertifikat = null;
            for (int i = 0; i < zertifikatInfoListe.Count; i++)
            {
                ZertifikatInfo zertifikatInfo = zertifikatInfoListe[i];

                // First pass: only a standard certificate whose Id occurs at least twice starts a
                // search, as a first guess replaced by any other candidate with the same Id whose
                // ZertifikatGueltigBis is later.
                if (zertifikatInfo.Anzahl < 2 || !zertifikatInfo.IstStandardZertifikat) continue;
                
                DateTime? datum = zertifikatInfo.ZertifikatGueltigBis;
                // Overwritten at the start of every qualifying outer pass, so if several standard
                // entries qualify, the result of the last one wins.
                neuestesZertifikat = zertifikatInfo;

                for (int j = 0; j < zertifikatInfoListe.Count; j++)
                {
                    if (i == j) continue;

                    ZertifikatInfo info = zertifikatInfoListe[j];
                    
                    if (string.Compare(zertifikatInfo.Id, info.Id, StringComparison.OrdinalIgnoreCase) != 0 || info.Anzahl < 2) continue;
                    
                    // With DateTime? operands the lifted >= is false when either side is null, so
                    // a missing end date does not skip; that entry takes over and its possibly
                    // null date is carried forward.
                    if (datum >= info.ZertifikatGueltigBis) continue;
                    
                    datum = info.ZertifikatGueltigBis;
                    neuestesZertifikat = info;
                }
            }


            // Second pass: without a renewed standard, keep the active certificate; the loop has
            // no break, so the last active candidate in the list wins.
            if (neuestesZertifikat == null)
            {
                foreach (ZertifikatInfo info in zertifikatInfoListe)
                {
                    if (info.IstAktivesZertifikat)
                    {
                        neuestesZertifikat = info;
                    }
                }
            }

            if (neuestesZertifikat == null)
            {
                // Third pass: the first After_Pickup candidate whose validity range contains the
                // current local time; a null bound makes the lifted comparison false, so such a
                // candidate is never chosen here.
                DateTime? aktuellesDatum = DateTime.Now;
                foreach (ZertifikatInfo info in zertifikatInfoListe)
                {
                    if (info.CertificateStatus == CertificateStatus.After_Pickup && 
                        aktuellesDatum >= info.ZertifikatGueltigVon && aktuellesDatum <= info.ZertifikatGueltigBis)
                    {
                        neuestesZertifikat = info;
                        break;
                    }
                }
            }

            // Fourth pass: the first candidate with a non-blank Id. If there are no candidates at
            // all, every pass leaves null and both keys stay unchanged.
            if (neuestesZertifikat == null)
            {
                foreach (ZertifikatInfo info in zertifikatInfoListe)
                {
                    if (string.IsNullOrWhiteSpace(info.Id)) continue;
                    neuestesZertifikat = info;
                    break;
                }
            }

            if (neuestesZertifikat != null)
            {
                // The number is taken from the directory path by Helper; zero or negative counts
                // as failure, with Helper's err as the message.
                int zertifikatsNum = Helper.GetZertifikatsNummerVonPfadName(neuestesZertifikat.ZertifikatsVerzeichnis, out err);
                if (zertifikatsNum <= 0)
                {
                    err = konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }

                // Both keys get the same value, e.g. number 3 gives "ZERT3" for SELECTED and
                // STANDARD, so the successor becomes standard and active at once.
                if (!konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", string.Format(DakotaConstant.FormatProvider, "ZERT{0}", zertifikatsNum), out err))
                {
                    err = konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }

                if (!konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", string.Format(DakotaConstant.FormatProvider, "ZERT{0}", zertifikatsNum), out err))
                {
                    err = konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }

            // Re-derives both flags from the file, replacing the in-memory flags set by the loop
            // above.
            if (!ErmittleStandardZertifikat(out err)) { return false; }
            if (!ErmittleAktivesZertifikat(out err)) { return false; }

            return true;
        }

        /// <summary>
        /// Setzt den aktuellen Standardwert auf den aktuellen aktiven Wert
        /// </summary>
        private bool SetzeStandardAufAktivesZertifikat(out int zertifikatsNummer, out string err)
        {
            // Stays 0 when neither STANDARD nor SELECTED is set; the caller then flags no numbered
            // entry as standard.
            zertifikatsNummer = 0;

            string standardZertifikatsVerzeichnisName = konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Without a STANDARD value the current SELECTED value is promoted to STANDARD, stored
            // upper-cased; if that is blank too there is nothing to copy and the method succeeds
            // early.
            if (string.IsNullOrWhiteSpace(standardZertifikatsVerzeichnisName))
            {
                standardZertifikatsVerzeichnisName =
                    konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err);
                if (!string.IsNullOrWhiteSpace(standardZertifikatsVerzeichnisName))
                {
                    if (!konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD",
                        standardZertifikatsVerzeichnisName.ToUpper(CultureInfo.InvariantCulture), out err))
                    {
                        err = konfiguration.SetErr(Konfigurationsdatei, err);
                        return false;
                    }
                }
                else
                {
                    return true;
                }
                
            }

            // SELECTED is overwritten before the number is parsed, so a name that fails to parse
            // below has already been written back upper-cased.
            if (!konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED",
                standardZertifikatsVerzeichnisName.ToUpper(CultureInfo.InvariantCulture), out err))
            {
                err = konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Strips the prefixes from the upper-cased name, longest first: "DEL_ZERT5" becomes
            // "5" and "zert12" becomes "12". Stripping "ZERT" first would leave "DEL_5", which
            // does not parse.
            if (!Int32.TryParse(standardZertifikatsVerzeichnisName.ToUpperInvariant().Replace("DEL_ZERT", string.Empty).Replace("ZERT", string.Empty), out zertifikatsNummer))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Zertifikatsnummer des Standardzertifikats \"{0}\" kann nicht ermittelt werden!", standardZertifikatsVerzeichnisName);
                return false;
            }

            // Rejecting zero keeps 0 reserved for the early success path above, where no name was
            // set at all.
            if (zertifikatsNummer == 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Zertifikatsnummer des Standardzertifikats \"{0}\" ist \"0\"!", standardZertifikatsVerzeichnisName);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Läd die Liste mit allen Zertifikaten
        /// </summary>
        private bool GetZertifikatsListe(out string err)
        {
            // Failure is detected only through a non-blank err; the returned key sequence itself
            // is not checked.
            var allZertifikatsSectionKeys = konfiguration.GetAllChildrenFromParent(Konfigurationsdatei, "ZERTIFIKAT", out err);
            if (!string.IsNullOrWhiteSpace(err)) { return false; }

            // A reload replaces the list and the counter instead of adding to them; if a later
            // entry fails to load, the list stays partly filled.
            ZertifikatsListe.Clear();
            AnzahlZertifikate = 0;

            // Only keys beginning with ZERT, ignoring case, name a certificate directory; retired
            // entries written as DEL_ZERT keys by EntferneZertifikat start with DEL and are
            // skipped.
            foreach (string key in allZertifikatsSectionKeys.Where(key => key.StartsWith("ZERT", StringComparison.OrdinalIgnoreCase)))
            {
                // Das Zertifikatsverzeichnis
                string zertifikatsVerzeichnis;
                try
                {
                    // Path.Combine can throw for a key containing characters invalid in a path;
                    // the message then names both parts.
                    zertifikatsVerzeichnis = Path.Combine(konfiguration.SystemVerzeichnis, key);
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "\"{0}\" und \"{1}\" können nicht kombiniert werden! {2}", konfiguration.SystemVerzeichnis, key, ex.Message);
                    return false;
                }

                // Die Zertifikatsdatei
                string zertifikatsDatei;

                try
                {
                    zertifikatsDatei = Path.Combine(zertifikatsVerzeichnis, "Zert.???");
                }
                catch (Exception ex)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "\"{0}\" und \"{1}\" können nicht kombiniert werden! {2}", zertifikatsVerzeichnis, "Zert.???", ex.Message);
                    return false;
                }

                // A certificate directory containing a Key or User subdirectory is left out of
                // both the list and the count.
                if (Directory.Exists(Path.Combine(zertifikatsVerzeichnis, "Key")) ||
                    Directory.Exists(Path.Combine(zertifikatsVerzeichnis, "User")))
                {
                    continue;
                }

                // Zertifikatsobject anlegen
                Zertifikat neuesZertifikat = new Zertifikat(konfiguration)
                {
                    VerzeichnisName = key,
                    Icrypt = Icrypt,
                    ProtokollVerzeichnis = ProtokollVerzeichnis,
                    ProxyKonfiguration = ProxyKonfiguration,
                };

                // A single certificate that fails to load aborts the whole load with its message.
                if (!neuesZertifikat.GetZertifikat(zertifikatsDatei, out err)) { return false; }
                // Deleted entries are still listed but not counted, so AnzahlZertifikate can be
                // smaller than ZertifikatsListe.Count.
                if (neuesZertifikat.IstGeloescht == false)
                {
                    AnzahlZertifikate += 1;
                }
                
                // Zertifikat in Liste anheften
                ZertifikatsListe.Add(neuesZertifikat);
            }
            return true;
        }

        /// <summary>
        /// Snapshot of one candidate used only by SetzeNeuestesZertifikat; Anzahl holds how many
        /// candidates share this Id.
        /// </summary>
        private class ZertifikatInfo
        {
            public string Id { get; set; }
            public long Anzahl { get; set; }
            public string ZertifikatsVerzeichnis { get; set; }
            public CertificateStatus CertificateStatus { get; set; }
            public DateTime? ZertifikatGueltigVon { get; set; }
            public DateTime? ZertifikatGueltigBis { get; set; }
            public bool IstAktivesZertifikat { get; set; }
            public bool IstStandardZertifikat { get; set; }
        }

        /// <summary>
        /// Setzt das aktive Zertifikat
        /// </summary>
        /// <param name="zertifikatsNummer">Die auszuwählende Zertifikatsnummer</param>
        public bool SetzeAktivesZertifikat(int zertifikatsNummer, out string err)
        {
            // The number is not checked against the list; it is written as e.g. "ZERT4" and the
            // reload re-flags from the file, so an unknown number leaves no entry active.
            if (konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", string.Format(DakotaConstant.FormatProvider, "ZERT{0}", zertifikatsNummer), out err))
            {
                return GetAlleZertifikate(out err);
            }

            err = konfiguration.SetErr(Konfigurationsdatei, err);
            return false;
        }

        /// <summary>
        /// Setzt das Standardzertifikat
        /// </summary>
        /// <param name="zertifikatsNummer">Die auszuwählende Zertifikatsnummer</param>
        public bool SetzeStandardZertifikat(int zertifikatsNummer, out string err)
        {
            // Same as SetzeAktivesZertifikat, but for the STANDARD key and the standard flag.
            if (konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", string.Format(DakotaConstant.FormatProvider, "ZERT{0}", zertifikatsNummer), out err))
            {
                return GetAlleZertifikate(out err);
            }

            err = konfiguration.SetErr(Konfigurationsdatei, err);
            return false;
        }

        /// <summary>
        /// Entfernt ein Zertifikat (inklusive allen archivierten Zertifikaten)
        /// </summary>
        /// <param name="zertifikat">Das zu entfernende Zertifikat</param>
        public bool EntferneZertifikat(Zertifikat zertifikat, out string err) 
        {
            DirectoryInfo aktuellesZertifikatsVerzeichnis;
            try
            {
                // DirectoryInfo can throw for an invalid path; the directory itself does not have
                // to exist at this point.
                aktuellesZertifikatsVerzeichnis = new DirectoryInfo(zertifikat.ZertifikatsVerzeichnis);
            }
            catch (Exception e)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Verzeichnisinformation des Verzeichnisses \"{0}\" kann nicht ermittelt werden! {1}", zertifikat.ZertifikatsVerzeichnis, e.Message);
                return false;
            }

            // A directory at a drive or share root has no parent, leaving no place for the
            // Del_Zert sibling.
            if (aktuellesZertifikatsVerzeichnis.Parent == null)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das übergeordnete Verzeichnis des Verzeichnisses \"{0}\" ist nicht vorhanden!", zertifikat.ZertifikatsVerzeichnis);
                return false;
            }

            aktuellesZertifikatsVerzeichnis = aktuellesZertifikatsVerzeichnis.Parent;


            // The target is a sibling named after the number, e.g. a certificate directory ZERT2
            // gets Del_Zert2 beside it. The configuration is changed before the disk: ZERT{n} is
            // removed and DEL_ZERT{n} keeps the label, so StelleZertifikatWiederHer can reverse
            // exactly these two keys if a later step fails.
            string geloeschtesZertifikatsVerzeichnis = Path.Combine(aktuellesZertifikatsVerzeichnis.FullName, string.Format(DakotaConstant.FormatProvider, "Del_Zert{0}", zertifikat.ZertifikatsNummer));


            // Entferne den Zertifikatsabschnitt in der Konfigurationsdatei
            if (!konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", string.Format(DakotaConstant.FormatProvider, "ZERT{0}", zertifikat.ZertifikatsNummer), out err))
            {
                err = konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Erstelle einen Abschnitt "Del_zert_x", der die zu entfernen Zertifkate enthält
            if (!konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", string.Format(DakotaConstant.FormatProvider, "DEL_ZERT{0}", zertifikat.ZertifikatsNummer), zertifikat.Bezeichnung, out err))
            {
                err = konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Delete-Verzeichnis löschen
            string returnErr;
            // Any directory already at the target path is removed first because Directory.Move
            // fails when the destination exists. If removal fails, the two keys are restored and,
            // once restoring works, the method still goes on to the move.
            if (!Helper.DeleteDirectory(geloeschtesZertifikatsVerzeichnis, true, out returnErr))
            {
                if (!StelleZertifikatWiederHer(zertifikat, out err)) { return false; }
            }

            // Benennung des Verzeichnisses der zu löschenden Zertifikate
            try
            {
                // Renames the certificate directory within the same parent; it throws if the
                // target still exists or the source cannot be moved.
                Directory.Move(zertifikat.ZertifikatsVerzeichnis, geloeschtesZertifikatsVerzeichnis);
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Verzeichnis \"{0}\" kann nicht in \"{1}\" umbenannt werden! {2}", zertifikat.ZertifikatsVerzeichnis, geloeschtesZertifikatsVerzeichnis, ex.Message);

                // Die Anträge wurden wieder hergestellt
                string recoveryErr;
                // The recovery result itself is not checked; only its message, if any, is appended
                // to the move error.
                StelleZertifikatWiederHer(zertifikat, out recoveryErr);

                if (!string.IsNullOrWhiteSpace(recoveryErr))
                {
                    err = string.Format(DakotaConstant.FormatProvider, "{0} {1}", err, recoveryErr);
                }

                return false;
            }

            // Entferne Zertifikatseintrag in DAKOTA.INI, falls notwendig
            if (zertifikat.IstStandardZertifikat)
            {
                // Only the keys that named this certificate are removed, judged by the flags from
                // the last load; SetzeNeuestesZertifikat below fills them with a successor.
                if (!konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err))
                {
                    err = konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }

            if (zertifikat.IstAktivesZertifikat)
            {
                if (!konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err))
                {
                    err = konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }
            // The reload drops the moved certificate because its ZERT key is gone;
            // SetzeNeuestesZertifikat runs only if the reload succeeded and gets the freshly
            // loaded list.
            return GetAlleZertifikate(out err) && SetzeNeuestesZertifikat(ZertifikatsListe, out err);
        }

        /// <summary>
        /// Stellt ein zu löschendes Zertifikat wieder in der Zertifikatsliste her
        /// </summary>
        private bool StelleZertifikatWiederHer(Zertifikat zertifikat, out string err)
        {
            // Entferne Löschvermerk-Zertifikatssektion (Del_ZERT_x)
            if (!konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", string.Format(DakotaConstant.FormatProvider, "DEL_ZERT{0}", zertifikat.ZertifikatsNummer), out err))
            {
                // Reverses the first two configuration steps of EntferneZertifikat in the opposite
                // order, bringing back ZERT{n} with the stored label.
                err = konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            // Erstelle wieder den Zertifikatsabschnitt
            if (!konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", string.Format(DakotaConstant.FormatProvider, "ZERT{0}", zertifikat.ZertifikatsNummer), zertifikat.Bezeichnung, out err))
            {
                err = konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Setzt die Informationen für ein Zertifikat
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Name des Zertifikatsverzeichnisses "Zert_x"</param>
        /// <param name="bezeichnung">Bezeichnung des Zertifikats</param>
        /// <param name="sicherheitsfrage">Sicherheitsfrage</param>
        /// <param name="sicherheitsantwort">Sicherheitsantwort</param>
        public bool SetzeZertifikat(string zertifikatsVerzeichnis, string bezeichnung, VerschlWort sicherheitsfrage, VerschlWort sicherheitsantwort, out string err)
        {
            // Both secrets are checked only for a null reference, not for blank content; their
            // Verschluesselt values are what gets stored.
            if (ReferenceEquals(sicherheitsfrage, null))
            {
                err = "Die Sicherheitsfrage wurde nicht angegeben!";
                return false;
            }

            if (ReferenceEquals(sicherheitsantwort, null))
            {
                err = "Die Sicherheitsantwort wurde nicht angegeben!";
                return false;
            }

            // Helper reports failure through err; the returned number is not range-checked here.
            int zertifikatsNummer = Helper.GetZertifikatsNummerVonPfadName(zertifikatsVerzeichnis, out err);
            if (!string.IsNullOrWhiteSpace(err)) { return false; }

            // The system-level file gets the label under ZERT{n} and the secrets in SECURE as
            // QUESTION{n} and ANSWER{n}, e.g. QUESTION3 and ANSWER3 for number 3.
            if (!konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", string.Format(DakotaConstant.FormatProvider, "ZERT{0}", zertifikatsNummer), bezeichnung, out err))
            {
                err = konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!konfiguration.SchreibeWert(Konfigurationsdatei, "SECURE", string.Format(DakotaConstant.FormatProvider, "QUESTION{0}", zertifikatsNummer), sicherheitsfrage.Verschluesselt, out err))
            {
                err = konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!konfiguration.SchreibeWert(Konfigurationsdatei, "SECURE", string.Format(DakotaConstant.FormatProvider, "ANSWER{0}", zertifikatsNummer), sicherheitsantwort.Verschluesselt, out err))
            {
                err = konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            string standard = konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // SELECTED and STANDARD are only filled when blank, so the first certificate set up
            // becomes both active and standard while later ones leave existing choices alone.
            if (string.IsNullOrWhiteSpace(standard))
            {
                if (!konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", string.Format(DakotaConstant.FormatProvider, "ZERT{0}", zertifikatsNummer), out err))
                {
                    err = konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }

            standard = konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            if (string.IsNullOrWhiteSpace(standard))
            {
                if (!konfiguration.SchreibeWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", string.Format(DakotaConstant.FormatProvider, "ZERT{0}", zertifikatsNummer), out err))
                {
                    err = konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }

            // Die neue Zertifikatsinformation setzen
            Zertifikat neuesZertifikat;
            try
            {
                // The Zertifikat object only carries the path of the certificate's own file inside
                // its directory, where label and secrets are then repeated under INFO and SECURE
                // without a number suffix. It is not added to ZertifikatsListe, so a reload is
                // needed to see the new entry.
                neuesZertifikat = new Zertifikat(konfiguration)
                {
                    Konfigurationsdatei = Path.Combine(zertifikatsVerzeichnis, "Zert.???"),
                    ProxyKonfiguration = ProxyKonfiguration
                };
            }
            catch (Exception ex)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Das Zertifikat kan nicht gespeichert werden! {0}", ex.Message);
                return false;
            }

            // Bezeichnung
            if (!konfiguration.SchreibeWert(neuesZertifikat.Konfigurationsdatei, "INFO", "BEZEICHNUNG", bezeichnung, out err))
            {
                err = konfiguration.SetErr(neuesZertifikat.Konfigurationsdatei, err);
                return false;
            }

            // Sicherheitsfrage
            if (!konfiguration.SchreibeWert(neuesZertifikat.Konfigurationsdatei, "SECURE", "QUESTION", sicherheitsfrage.Verschluesselt, out err))
            {
                err = konfiguration.SetErr(neuesZertifikat.Konfigurationsdatei, err);
                return false;
            }

            // Sicherheitsantwort
            if (!konfiguration.SchreibeWert(neuesZertifikat.Konfigurationsdatei, "SECURE", "ANSWER", sicherheitsantwort.Verschluesselt, out err))
            {
                err = konfiguration.SetErr(neuesZertifikat.Konfigurationsdatei, err);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Löscht ein Zertifikat in der DAKOTA.ini
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Name des Zertifikatsverzeichnisses</param>
        public bool LoescheZertifikat(string zertifikatsVerzeichnis, out string err)
        {
            // Reverse of the system-level writes of SetzeZertifikat: removes ZERT{n}, QUESTION{n}
            // and ANSWER{n}; the certificate's own file and directory are not touched.
            int zertifikatsNummer = Helper.GetZertifikatsNummerVonPfadName(zertifikatsVerzeichnis, out err);
            if (!string.IsNullOrWhiteSpace(err)) { return false; }

            if (!konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", string.Format(DakotaConstant.FormatProvider, "ZERT{0}", zertifikatsNummer), out err))
            {
                err = konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!konfiguration.LoescheWert(Konfigurationsdatei, "SECURE", string.Format(DakotaConstant.FormatProvider, "QUESTION{0}", zertifikatsNummer), out err))
            {
                err = konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            if (!konfiguration.LoescheWert(Konfigurationsdatei, "SECURE", string.Format(DakotaConstant.FormatProvider, "ANSWER{0}", zertifikatsNummer), out err))
            {
                err = konfiguration.SetErr(Konfigurationsdatei, err);
                return false;
            }

            string standard = konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // SELECTED is removed only when it names this certificate, compared ignoring case; a
            // selection of another certificate stays.
            if (!string.IsNullOrWhiteSpace(standard) && string.Compare(standard, string.Format(DakotaConstant.FormatProvider, "ZERT{0}", zertifikatsNummer), StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (!konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", "SELECTED", out err))
                {
                    err = konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }

            standard = konfiguration.LeseWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Same check for STANDARD, so only a standard choice pointing at this certificate is
            // cleared.
            if (!string.IsNullOrWhiteSpace(standard) && string.Compare(standard, string.Format(DakotaConstant.FormatProvider, "ZERT{0}", zertifikatsNummer), StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (!konfiguration.LoescheWert(Konfigurationsdatei, "ZERTIFIKAT", "STANDARD", out err))
                {
                    err = konfiguration.SetErr(Konfigurationsdatei, err);
                    return false;
                }
            }
            // Removes the first entry with this number from the in-memory list; the break is
            // required because changing a List<T> while enumerating it makes the next MoveNext
            // throw InvalidOperationException.
            foreach (Zertifikat zertifikat in ZertifikatsListe)
            {
                if (zertifikat.ZertifikatsNummer == zertifikatsNummer)
                {
                    ZertifikatsListe.Remove(zertifikat);
                    break;
                }
            }
            return true;
        }
    }
}
