/*
 * Loads a section-based configuration file into a list of EubpSettingEintrag entries, one per
 * section. Each entry holds a text Kennung and Version plus paired Von/Bis number ranges.
 * GetSetting resolves the file through SetConfigurationFile and asks Konfiguration for all section
 * names. For each section it calls GetSettingEntry to read the keys and IsValid to check them,
 * then appends the entry to Settings. Any failure stops the run and returns false with a message
 * wrapped by GetErr together with the file name. When the variant is not Variante_10, nothing is
 * read and Settings keeps its previous contents.
 */
using System;
using System.Collections.Generic;

namespace Solratia.dakota
{
    /// <summary>
    /// Klasse, welche die eubp_version.ini-Werkzeug-Werkzeug-Einstellung beinhaltet
    /// </summary>
    public class EubpSetting: KonfigurationBase
    {
        /// <summary>
        /// Supplies the variant check, path resolution, section listing and every key read, so
        /// every method here depends on it.
        /// </summary>
        private readonly Konfiguration _konfiguration;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public EubpSetting(Konfiguration konfiguration)
        {
            // Settings is created once here and is only cleared and refilled later, so anyone
            // holding the list sees each reload.
            _konfiguration = konfiguration;

            // Initialisierung
            Settings = new List<EubpSettingEintrag>();
        }

        /// <summary>
        /// Gibt die Wertelisten der Einstellungsdatei zurück
        /// </summary>
        public List<EubpSettingEintrag> Settings { get; }

        /// <summary>
        /// Liefert den Dateinamen zurück bzw. Setzt diesen
        /// </summary>
        private string Konfigurationsdatei { get; set; }

        /// <summary>
        /// Die Einstellungen der eubb_version.ini-Datei aufbereiten
        /// </summary>
        /// <param name="datei">Pfad und Dateiname der Konfigurationsdatei</param>
        /// <param name="err">Fehler bei Prozess</param>
        /// <returns>Ist bei true alles OK gelaufen</returns>
        public bool GetSetting(string datei, out string err)
        {
            // err is reset first so the early return for other variants reports success with an
            // empty message.
            err = string.Empty;

            // nur bei der Variante NUTZDATEN diese Datei lesen
            if (_konfiguration.DakotaVariante != Variante.DakotaVariante.Variante_10)
                return true;

            // Pfad und Dateiname der Konfigurationsdatei setzen
            if (!SetConfigurationFile(_konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen, out var konfigDatei, out err))
                return false;
            // The resolved path is stored so that the next call passes it to SetConfigurationFile
            // as the fallback; before the first successful call this property is null.
            Konfigurationsdatei = konfigDatei;

            // alle Bereiche der Konfigurationsdatei ermitteln
            var sections = _konfiguration.GetAllParents(Konfigurationsdatei , out err);
            // Failure of the section listing is signalled only through a non-blank err, not
            // through the returned value.
            if (!string.IsNullOrWhiteSpace(err))
            {
                err = _konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // The list is emptied only after the section names were read, so a failure before this
            // point keeps the earlier entries, while a failure inside the loop leaves the entries
            // of the sections already processed.
            Settings.Clear();
            // Sections are handled in the order GetAllParents returns them, and entries are
            // appended in that same order.
            foreach (var section in sections)
            {
                // Einstellungen des Bereichs lesen
                var updateVersion = GetSettingEntry(Konfigurationsdatei, section, out err);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    err = _konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }

                // prüfen
                if (!IsValid(updateVersion, out err))
                {
                    // A rejected entry is never added; the message from IsValid is wrapped with
                    // the file name.
                    err = _konfiguration.GetErr(Konfigurationsdatei, err);
                    return false;
                }

                // Eintrag speichern
                Settings.Add(updateVersion);
            }

            // If no sections are returned, Settings ends up empty and the call still succeeds.
            return true;
        }

        /// <summary>
        /// Aus der Datei die vorhanden Einträge lesen
        /// </summary>
        /// <param name="datei">Dateiname der Konfigurationsdatei</param>
        /// <param name="section">Bereichsname</param>
        /// <param name="err">Fehler bei Prozess</param>
        /// <returns>Gelesene Daten</returns>
        private EubpSettingEintrag GetSettingEntry(string datei, string section, out string err)
        {
            // Keys are read in a fixed order, and the first non-blank err returns the entry as
            // filled so far; GetSetting then discards it, so partial values never reach Settings.
            var entry = new EubpSettingEintrag();

            // Kennung
            entry.Kennung = _konfiguration.LeseWert(datei, section, "Kennung", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // KennungVon
            entry.KennungVon = _konfiguration.LeseWertInt(datei, section, "KennungVon", out err);
            // The numeric keys go through LeseWertInt, so the parsing rules and what an absent key
            // yields come from Konfiguration, not from this method.
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // KennungBis
            entry.KennungBis = _konfiguration.LeseWertInt(datei, section, "KennungBis", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // Version
            entry.Version = _konfiguration.LeseWert(datei, section, "Version", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // VersionVon
            entry.VersionVon = _konfiguration.LeseWertInt(datei, section, "VersionVon", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // VersionBis
            entry.VersionBis = _konfiguration.LeseWertInt(datei, section, "VersionBis", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // VerursacherVon
            entry.VerursacherVon = _konfiguration.LeseWertInt(datei, section, "VerursacherVon", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // VerursacherBis
            entry.VerursacherBis = _konfiguration.LeseWertInt(datei, section, "VerursacherBis", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // SendungsKomplettVon
            entry.SendungsKomplettVon = _konfiguration.LeseWertInt(datei, section, "SendungsKomplettVon", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // SendungsKomplettBis
            entry.SendungsKomplettBis = _konfiguration.LeseWertInt(datei, section, "SendungsKomplettBis", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // StornierungVon
            entry.StornierungVon = _konfiguration.LeseWertInt(datei, section, "StornierungVon", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // StornierungBis
            entry.StornierungBis = _konfiguration.LeseWertInt(datei, section, "StornierungBis", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // SchnittstelleVon
            entry.SchnittstelleVon = _konfiguration.LeseWertInt(datei, section, "SchnittstelleVon", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // SchnittstelleBis
            entry.SchnittstelleBis = _konfiguration.LeseWertInt(datei, section, "SchnittstelleBis", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;

            // AktenzeichenVon
            var strValue = _konfiguration.LeseWert(datei, section, "AktenzeichenVon", out err);
            // The Aktenzeichen pair is read as text so that a missing value can stay null instead
            // of becoming a number.
            if (!string.IsNullOrWhiteSpace(err))
                return entry;
            // A blank value gives null, and a non-blank value gives its integer, or null when
            // int.TryParse fails, without setting err; for example "12" gives 12, while "abc" and
            // "" give null.
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                entry.AktenzeichenVon = null;
                if (int.TryParse(strValue, out var value))
                    entry.AktenzeichenVon = value;
            }
            else
                entry.AktenzeichenVon = null;

            // AktenzeichenBis
            strValue = _konfiguration.LeseWert(datei, section, "AktenzeichenBis", out err);
            if (!string.IsNullOrWhiteSpace(err))
                return entry;
            // The upper bound follows the same rule; whether the pair is complete is decided later
            // by IsValid.
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                entry.AktenzeichenBis = null;
                if (int.TryParse(strValue, out var value))
                    entry.AktenzeichenBis = value;
            }
            else
                entry.AktenzeichenBis = null;

            // Reaching this point means every key was read with an empty err.
            return entry;
        }

        /// <summary>
        /// Einstellungen prüfen
        /// </summary>
        /// <param name="setting">Einstellungen</param>
        /// <param name="err">Fehler bei Prozess</param>
        /// <returns>Ist Einstellung OK</returns>
        private bool IsValid(EubpSettingEintrag setting, out string err)
        {
            // Checks run in a fixed order and the first failure returns with its message, so only
            // one problem is reported per call.
            err = string.Empty;
            // KennungVon
            if (setting.KennungVon < 1)
            {
                // Each range requires Von ≥ 1 and Von ≤ Bis, which together force Bis ≥ 1, so Bis
                // has no check of its own; for example KennungVon 0 fails here, and KennungVon 3
                // with KennungBis 2 fails at the next check.
                err = string.Format($"Der Wert {setting.KennungVon} für KennungVon ist nicht zulässig.");
                return false;
            }

            // von > bis?
            if (setting.KennungVon > setting.KennungBis)
            {
                err = string.Format($"KennungVon {setting.KennungVon} darf nicht größer sein als KennungBis {setting.KennungBis}.");
                return false;
            }

            // Kennung
            if (string.IsNullOrWhiteSpace(setting.Kennung))
            {
                // The text Kennung is checked only after its numeric range, so a section with a
                // bad range and an empty Kennung reports the range.
                err = "Der Wert für Kennung darf nicht leer sein.";
                return false;
            }

            // VersionVon
            if (setting.VersionVon < 1)
            {
                err = string.Format($"Der Wert {setting.VersionVon} für VersionVon ist nicht zulässig.");
                return false;
            }

            // von > bis?
            if (setting.VersionVon > setting.VersionBis)
            {
                err = string.Format($"VersionVon {setting.VersionVon} darf nicht größer sein als VersionBis {setting.VersionBis}.");
                return false;
            }

            // Version
            if (string.IsNullOrWhiteSpace(setting.Version))
            {
                err = "Der Wert für Version darf nicht leer sein.";
                return false;
            }

            // VerursacherVon
            if (setting.VerursacherVon < 1)
            {
                err = string.Format($"Der Wert {setting.VerursacherVon} für VerursacherVon ist nicht zulässig.");
                return false;
            }

            // von > bis?
            if (setting.VerursacherVon > setting.VerursacherBis)
            {
                err = string.Format($"VerursacherVon {setting.VerursacherVon} darf nicht größer sein als VerursacherBis {setting.VerursacherBis}.");
                return false;
            }

            // SendungsKomplettVon
            if (setting.SendungsKomplettVon < 1)
            {
                err = string.Format($"Der Wert {setting.SendungsKomplettVon} für SendungsKomplettVon ist nicht zulässig.");
                return false;
            }

            // von > bis?
            if (setting.SendungsKomplettVon > setting.SendungsKomplettBis)
            {
                err = string.Format($"SendungsKomplettVon {setting.SendungsKomplettVon} darf nicht größer sein als SendungsKomplettBis {setting.SendungsKomplettBis}.");
                return false;
            }

            // StornierungVon
            if (setting.StornierungVon < 1)
            {
                err = string.Format($"Der Wert {setting.StornierungVon} für StornierungVon ist nicht zulässig.");
                return false;
            }

            // von > bis?
            if (setting.StornierungVon > setting.StornierungBis)
            {
                err = string.Format($"StornierungVon {setting.StornierungVon} darf nicht größer sein als StornierungBis {setting.StornierungBis}.");
                return false;
            }

            // SchnittstelleVon
            if (setting.SchnittstelleVon < 1)
            {
                err = string.Format($"Der Wert {setting.SchnittstelleVon} für SchnittstelleVon ist nicht zulässig.");
                return false;
            }

            // von > bis?
            if (setting.SchnittstelleVon > setting.SchnittstelleBis)
            {
                err = string.Format($"SchnittstelleVon {setting.SchnittstelleVon} darf nicht größer sein als SchnittstelleBis {setting.SchnittstelleBis}.");
                return false;
            }

            // AktenzeichenVon
            if (setting.AktenzeichenVon.HasValue && (setting.AktenzeichenVon ?? 0) < 1)
            {
                // Aktenzeichen is optional: these checks apply only when AktenzeichenVon has a
                // value, and then it must be at least 1.
                err = string.Format($"Der Wert {setting.AktenzeichenVon} für AktenzeichenVon ist nicht zulässig.");
                return false;
            }

            // AktenzeichenVon
            if (setting.AktenzeichenVon.HasValue && setting.AktenzeichenBis == null)
            {
                // A lower bound without an upper bound is rejected, while AktenzeichenBis alone
                // with AktenzeichenVon null passes every check; for example Von 5 with Bis null
                // fails, and Von null with Bis 5 succeeds.
                err = $"Wenn AktenzeichenVon angegeben wird, muss auch AktenzeichenBis angegeben werden.";
                return false;
            }

            // von > bis?
            if (setting.AktenzeichenVon.HasValue && setting.AktenzeichenBis.HasValue && setting.AktenzeichenVon > setting.AktenzeichenBis)
            {
                // Reached only when both values are present; Von 7 with Bis 3 fails, and Von 3
                // with Bis 3 passes.
                err = string.Format($"AktenzeichenVon {setting.AktenzeichenVon} darf nicht größer sein als AktenzeichenBis {setting.AktenzeichenBis}.");
                return false;
            }

            // All checks passed; the upper bounds themselves have no maximum here.
            return true;
        }
    }
}
