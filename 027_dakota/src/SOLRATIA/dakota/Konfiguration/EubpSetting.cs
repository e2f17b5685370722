/*
 * Loads a list of rule entries from a sectioned configuration file; each entry has an exact
 * Kennung and Version text plus several integer Von/Bis ranges. GetConfiguration resolves the file
 * and lists every section. For each section it builds an EubpSettingEintrag with GetSettingEntry
 * and checks it with IsValid before adding it to Settings. The first read error or invalid entry
 * ends the run with false and a GetErr-wrapped message, and Settings keeps the entries accepted up
 * to that point. Loading takes place only when the configured variant is DSRV; otherwise the call
 * succeeds without touching the file.
 */
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Variante;
using System;
using System.Collections.Generic;

namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Konfigurationsklasse für Einstellungen, die für die Variante EUBP notwendig sind
    /// </summary>
    public class EubpSetting : KonfigurationBase
    {
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="konfiguration"></param>
        public EubpSetting(Konfiguration konfiguration)
        {
            Konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
            // Settings is created once and only cleared and refilled by GetConfiguration, so a
            // reference a caller holds to the list stays current across loads.
            Settings = new List<EubpSettingEintrag>();
        }
        #endregion constructors

        #region public properties

        /// <summary>
        /// Settings
        /// </summary>
        public List<EubpSettingEintrag> Settings { get; }

        #endregion public properties

        #region instance member - properties

        /// <summary>
        /// Shared reader used for every key lookup and for wrapping messages with GetErr.
        /// </summary>
        private Konfiguration Konfiguration { get; }

        /// <summary>
        /// Konfigurationsdatei
        /// </summary>
        private string Konfigurationsdatei { get; set; }

        #endregion instance member - properties

        #region public methods

        /// <summary>
        /// Konfigurationsdatei einlesen read konfiguration in file
        /// </summary>
        /// <param name="datei">falls vorhanden wird der Wert genutzt, sonst die interne Klassenvariable</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns></returns>
        public bool GetConfiguration(string datei, out string err)
        {
            err = string.Empty;
            // err starts empty, so for any variant other than DSRV the method returns true with no
            // message and Settings unchanged.
            if (Konfiguration.DakotaVariante != DakotaVariante.DSRV) return true;

            // Konfigurationsdatei has no built-in default here, so the stored value passed as
            // fallback is null until a call succeeds.
            if (!SetConfigurationFile(Konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen,
                                    out string konfigurationsdatei, out err)) return false;

            Konfigurationsdatei = konfigurationsdatei;

            // Every section in the file counts as one entry; the section names only address the
            // keys and are not stored in the entry.
            List<string> parents = Konfiguration.GetAllParents(Konfigurationsdatei, out err);
            if (!err.IsEmpty())
            {
                err = Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Clearing happens only after the section list was read, so a failed GetAllParents
            // keeps the previous entries, while a failure further on leaves the list partly
            // refilled.
            Settings.Clear();
            foreach (string item in parents)
            {
                // GetSettingEntry can return a partly filled entry, so err is checked first and
                // such an entry is neither validated nor added.
                EubpSettingEintrag setting = GetSettingEntry(Konfigurationsdatei, item, out err);
                if (!err.IsEmpty())
                {
                    err = Konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }

                if (!IsValid(setting, out err))
                {
                    err = Konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }

                // Each entry added here has passed IsValid.
                Settings.Add(setting);
            }

            return true;
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Builds one entry from the keys of a single section, using datei and section to address
        /// each value through the shared reader.
        /// </summary>
        private EubpSettingEintrag GetSettingEntry(string datei, string section, out string err)
        {
            // Fields are read in a fixed order, and at the first error the partly filled entry is
            // returned with err set.
            EubpSettingEintrag setting = new EubpSettingEintrag();

            string tmp = Konfiguration.LeseWert(datei, section, "Kennung", out err);
            if (!err.IsEmpty())
                return setting;
            setting.Kennung = tmp;

            // Numeric keys are read with LeseWertInt, and any problem it reports through err ends
            // the read at that key.
            int tmp2 = Konfiguration.LeseWertInt(datei, section, "KennungVon", out err);
            if (!err.IsEmpty())
                return setting;
            setting.KennungVon = tmp2;

            tmp2 = Konfiguration.LeseWertInt(datei, section, "KennungBis", out err);
            if (!err.IsEmpty())
                return setting;
            setting.KennungBis = tmp2;

            tmp = Konfiguration.LeseWert(datei, section, "Version", out err);
            if (!err.IsEmpty())
                return setting;
            setting.Version = tmp;

            tmp2 = Konfiguration.LeseWertInt(datei, section, "VersionVon", out err);
            if (!err.IsEmpty())
                return setting;
            setting.VersionVon = tmp2;

            tmp2 = Konfiguration.LeseWertInt(datei, section, "VersionBis", out err);
            if (!err.IsEmpty())
                return setting;
            setting.VersionBis = tmp2;

            tmp2 = Konfiguration.LeseWertInt(datei, section, "VerursacherVon", out err);
            if (!err.IsEmpty())
                return setting;
            setting.VerursacherVon = tmp2;

            tmp2 = Konfiguration.LeseWertInt(datei, section, "VerursacherBis", out err);
            if (!err.IsEmpty())
                return setting;
            setting.VerursacherBis = tmp2;

            tmp2 = Konfiguration.LeseWertInt(datei, section, "SendungsKomplettVon", out err);
            if (!err.IsEmpty())
                return setting;
            setting.SendungsKomplettVon = tmp2;

            tmp2 = Konfiguration.LeseWertInt(datei, section, "SendungsKomplettBis", out err);
            if (!err.IsEmpty())
                return setting;
            setting.SendungsKomplettBis = tmp2;

            tmp2 = Konfiguration.LeseWertInt(datei, section, "StornierungVon", out err);
            if (!err.IsEmpty())
                return setting;
            setting.StornierungVon = tmp2;

            tmp2 = Konfiguration.LeseWertInt(datei, section, "StornierungBis", out err);
            if (!err.IsEmpty())
                return setting;
            setting.StornierungBis = tmp2;

            tmp2 = Konfiguration.LeseWertInt(datei, section, "SchnittstelleVon", out err);
            if (!err.IsEmpty())
                return setting;
            setting.SchnittstelleVon = tmp2;

            tmp2 = Konfiguration.LeseWertInt(datei, section, "SchnittstelleBis", out err);
            if (!err.IsEmpty())
                return setting;
            setting.SchnittstelleBis = tmp2;

            // Aktenzeichen is optional: an empty value gives null, and so does text that
            // int.TryParse rejects, so "12" gives 12 while "" or "abc" both give null without an
            // error.
            tmp = Konfiguration.LeseWert(datei, section, "AktenzeichenVon", out err);
            if (!err.IsEmpty())
                return setting;
            if (!tmp.IsEmpty())
            {
                setting.AktenzeichenVon = null;
                if (int.TryParse(tmp, out int tmp3))
                    setting.AktenzeichenVon = tmp3;
            }
            else
            {
                setting.AktenzeichenVon = null;
            }

            // AktenzeichenBis follows the same rule, independently of AktenzeichenVon.
            tmp = Konfiguration.LeseWert(datei, section, "AktenzeichenBis", out err);
            if (!err.IsEmpty())
                return setting;
            if (!tmp.IsEmpty())
            {
                setting.AktenzeichenBis = null;
                if (int.TryParse(tmp, out int tmp3))
                    setting.AktenzeichenBis = tmp3;
            }
            else
            {
                setting.AktenzeichenBis = null;
            }
            return setting;
        }

        /// <summary>
        /// Each checked range needs Von of at least 1 and Von no greater than Bis.
        /// Example: KennungVon 3, KennungBis 2 is rejected.
        /// </summary>
        private bool IsValid(EubpSettingEintrag setting, out string err)
        {
            err = string.Empty;
            // Each range is checked before its text, so with KennungVon 0 and an empty Kennung the
            // message about KennungVon is reported.
            if (setting.KennungVon < 1)
            {
                err = $"Der Wert {setting.KennungVon} für KennungVon ist nicht zulässig.";
                return false;
            }

            // Equal bounds pass, so KennungVon 1 with KennungBis 1 is a valid single-value range;
            // Bis is bounded only through Von, which makes it at least 1 whenever this check
            // passes.
            if (setting.KennungVon > setting.KennungBis)
            {
                err =
                    $"KennungVon {setting.KennungVon} darf nicht größer sein als KennungBis {setting.KennungBis}.";
                return false;
            }

            // Kennung and Version must hold non-whitespace text, while Verursacher,
            // SendungsKomplett, Stornierung and Schnittstelle have only ranges.
            if (string.IsNullOrWhiteSpace(setting.Kennung))
            {
                err = "Der Wert für Kennung darf nicht leer sein.";
                return false;
            }


            if (setting.VersionVon < 1)
            {
                err = $"Der Wert {setting.VersionVon} für VersionVon ist nicht zulässig.";
                return false;
            }

            if (setting.VersionVon > setting.VersionBis)
            {
                err = $"VersionVon {setting.VersionVon} darf nicht größer sein als VersionBis {setting.VersionBis}.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(setting.Version))
            {
                err = "Der Wert für Version darf nicht leer sein.";
                return false;
            }


            if (setting.VerursacherVon < 1)
            {
                err = $"Der Wert {setting.VerursacherVon} für VerursacherVon ist nicht zulässig.";
                return false;
            }

            if (setting.VerursacherVon > setting.VerursacherBis)
            {
                err = $"VerursacherVon {setting.VerursacherVon} darf nicht größer sein als VerursacherBis {setting.VerursacherBis}.";
                return false;
            }


            if (setting.SendungsKomplettVon < 1)
            {
                err = $"Der Wert {setting.SendungsKomplettVon} für SendungsKomplettVon ist nicht zulässig.";
                return false;
            }

            if (setting.SendungsKomplettVon > setting.SendungsKomplettBis)
            {
                err =
                    $"SendungsKomplettVon {setting.SendungsKomplettVon} darf nicht größer sein als SendungsKomplettBis {setting.SendungsKomplettBis}.";
                return false;
            }


            if (setting.StornierungVon < 1)
            {
                err = $"Der Wert {setting.StornierungVon} für StornierungVon ist nicht zulässig.";
                return false;
            }

            if (setting.StornierungVon > setting.StornierungBis)
            {
                err =
                    $"StornierungVon {setting.StornierungVon} darf nicht größer sein als StornierungBis {setting.StornierungBis}.";
                return false;
            }

            if (setting.SchnittstelleVon < 1)
            {
                err = $"Der Wert {setting.SchnittstelleVon} für SchnittstelleVon ist nicht zulässig.";
                return false;
            }

            if (setting.SchnittstelleVon > setting.SchnittstelleBis)
            {
                err =
                    $"SchnittstelleVon {setting.SchnittstelleVon} darf nicht größer sein als SchnittstelleBis {setting.SchnittstelleBis}.";
                return false;
            }

            // The Aktenzeichen checks apply only when AktenzeichenVon is set: Von null with Bis 5
            // is accepted, Von 0 is rejected here, Von 3 with Bis null fails the next check, and
            // Von 3 with Bis 2 fails the last one.
            if (setting.AktenzeichenVon != null && setting.AktenzeichenVon < 1)
            {
                err = $"Der Wert {setting.AktenzeichenVon} für AktenzeichenVon ist nicht zulässig.";
                return false;
            }

            if (setting.AktenzeichenVon != null && setting.AktenzeichenBis == null)
            {
                err =
                    $"Wenn AktenzeichenVon angegeben wird, muss auch AktenzeichenBis angegeben werden.";
                return false;
            }

            // Both bounds are compared only when both are present; equal values such as 4 and 4
            // pass, as with the other ranges.
            if (setting.AktenzeichenVon != null && setting.AktenzeichenBis != null
                && setting.AktenzeichenVon > setting.AktenzeichenBis)
            {
                err =
                    $"AktenzeichenVon {setting.AktenzeichenVon} darf nicht größer sein als AktenzeichenBis {setting.AktenzeichenBis}.";
                return false;
            }
            // Reached only when every check passed, with err still empty from the start of the
            // method.
            return true;
        }

        #endregion private methods
    }

    /// <summary>
    /// Einstellungseintrag
    /// </summary>
    public class EubpSettingEintrag
    {
        #region public fields

        /// <summary>
        /// Wert für Kennung (exakt)
        /// </summary>
        public string Kennung { get; set; }
        /// <summary>
        /// Wert für Kennung (von)
        /// </summary>
        public int KennungVon { get; set; }
        /// <summary>
        /// Wert für Kennung (bis)
        /// </summary>
        public int KennungBis { get; set; }

        /// <summary>
        /// Wert für Version (exakt)
        /// </summary>
        public string Version{ get; set; }
        /// <summary>
        /// Wert für Version (von)
        /// </summary>
        public int VersionVon { get; set; }
        /// <summary>
        /// Wert für Version (bis)
        /// </summary>
        public int VersionBis { get; set; }

        /// <summary>
        /// Wert für Verursacher (von)
        /// </summary>
        public int VerursacherVon { get; set; }
        /// <summary>
        /// Wert für Verursacher (bis)
        /// </summary>
        public int VerursacherBis { get; set; }

        /// <summary>
        /// Wert für SendungsKomplett (von)
        /// </summary>
        public int SendungsKomplettVon { get; set; }
        /// <summary>
        /// Wert für SendungsKomplett (bis)
        /// </summary>
        public int SendungsKomplettBis { get; set; }

        /// <summary>
        /// Wert für Stornierung (von)
        /// </summary>
        public int StornierungVon { get; set; }
        /// <summary>
        /// Wert für Stornierung (bis)
        /// </summary>
        public int StornierungBis { get; set; }

        /// <summary>
        /// Wert für Schnittstelle (von)
        /// </summary>
        public int SchnittstelleVon { get; set; }
        /// <summary>
        /// Wert für Schnittstelle (bis)
        /// </summary>
        public int SchnittstelleBis { get; set; }

        /// <summary>
        /// Wert für Aktenzeichen (von)
        /// </summary>
        public int? AktenzeichenVon { get; set; }
        /// <summary>
        /// Wert für Aktenzeichen (bis)
        /// </summary>
        public int? AktenzeichenBis { get; set; }

        #endregion public fields
    }
}
