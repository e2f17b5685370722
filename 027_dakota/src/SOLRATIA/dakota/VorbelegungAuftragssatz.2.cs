/*
 * Reads ten fixed keys from section AUF of a configuration file into properties, in a fixed order.
 * Each read error is wrapped by Konfiguration.GetErr with the file name and ends the call, so
 * properties before the failing key hold new values and those after keep their old ones, null on a
 * fresh instance. No value is checked for content, and empty entries are accepted.
 */
using System;

namespace SOLRATIA.dakota
{
    public class VorbelegungAuftragssatz
    {
        private readonly Konfiguration _konfiguration;
        /// <summary>
        /// All ten properties are set only by GetAuf.
        /// </summary>
        public string Version { get; private set; }

        public string VerfahrenKennung { get; private set; }
        public string TransferNummer { get; private set; }
        public string Empfaenger { get; private set; }
        public string PhysikalischerEmpfaenger { get; private set; }
        public string Zeichensatz { get; private set; }
        public string Komprimierung { get; private set; }
        public string PhysikalischerDateiname { get; private set; }
        public string DateiBezeichnunng { get; private set; }
        public string DateifolgeNummer { get; private set; }

        /// <summary>
        /// The instance holds only the Konfiguration; nothing is read until GetAuf is called.
        /// </summary>
        public VorbelegungAuftragssatz(Konfiguration konfiguration)
        {
            _konfiguration = konfiguration;
        }

        public bool GetAuf(string file, out string err)
        {
            // file goes in by ref, so the existence check may replace the path, and every read
            // below uses the result.
            if (!_konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.ZugriffEnum.Lesen))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                return false;
            }

            // VERSION is read first, so a failure here leaves all ten properties untouched.
            Version = _konfiguration.LeseWert(file, "AUF", "VERSION", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(file, err);
                return false;
            }
            VerfahrenKennung = _konfiguration.LeseWert(file, "AUF", "VERFAHREN_KENNUNG", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(file, err);
                return false;
            }
            TransferNummer = _konfiguration.LeseWert(file, "AUF", "TRANSFER_NUMMER", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(file, err);
                return false;
            }
            // EMPFAENGER_NUTZER fills Empfaenger and EMPFAENGER_PHYSIKALISCH fills
            // PhysikalischerEmpfaenger.
            Empfaenger = _konfiguration.LeseWert(file, "AUF", "EMPFAENGER_NUTZER", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(file, err);
                return false;
            }
            PhysikalischerEmpfaenger = _konfiguration.LeseWert(file, "AUF", "EMPFAENGER_PHYSIKALISCH", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(file, err);
                return false;
            }
            Zeichensatz = _konfiguration.LeseWert(file, "AUF", "ZEICHENSATZ", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(file, err);
                return false;
            }
            Komprimierung = _konfiguration.LeseWert(file, "AUF", "KOMPRIMIERUNG", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(file, err);
                return false;
            }
            // DATEINAME_PHYSIKALISCH, DATEI_BEZEICHNUNG and DATEIFOLGENUMMER feed
            // PhysikalischerDateiname, DateiBezeichnunng and DateifolgeNummer in that order.
            PhysikalischerDateiname = _konfiguration.LeseWert(file, "AUF", "DATEINAME_PHYSIKALISCH", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(file, err);
                return false;
            }
            DateiBezeichnunng = _konfiguration.LeseWert(file, "AUF", "DATEI_BEZEICHNUNG", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(file, err);
                return false;
            }
            DateifolgeNummer = _konfiguration.LeseWert(file, "AUF", "DATEIFOLGENUMMER", out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(file, err);
                return false;
            }

            // True means all ten reads reported no error, not that any value is non-empty.
            return true;
        }
    }
}
