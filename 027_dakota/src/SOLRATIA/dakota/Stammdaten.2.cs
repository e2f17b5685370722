/*
 * Reads version records from a configuration file into Versionen, one StammdatenVersion per
 * section, taking DakotaMindestVersion, StammdatenVersion and URL from each. Read errors are
 * wrapped by Konfiguration.GetErr with the file name and stop the call at the first failure,
 * keeping records already added.
 */
using System.Collections.Generic;

namespace SOLRATIA.dakota
{
    public class Stammdaten
    {
        private readonly Konfiguration _konfiguration;

        public Stammdaten(Konfiguration konfiguration)
        {
            _konfiguration = konfiguration;

            Versionen = new List<StammdatenVersion>();
        }

        public List<StammdatenVersion> Versionen { get; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Literale als lokalisierte Parameter übergeben", Justification = "<Ausstehend>")]
        public bool GetStammdatenVersion(string file, out string err)
        {
            // file is passed on by ref, so the check may replace the local path; the caller's
            // variable is not changed, and all later reads use the replaced value.
            if (!_konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.ZugriffEnum.Lesen))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                return false;
            }

            var parents = _konfiguration.GetAllParents(file, out err);
            if (!string.IsNullOrEmpty(err))
            {
                err = _konfiguration.GetErr(file, err);
                return false;
            }

            // If GetAllParents returns an empty array, the method returns true with nothing added;
            // unlike Provider, no section is required here.
            foreach (var parent in parents)
            {
                var stammdatenVersion = new StammdatenVersion { MindestVersion = _konfiguration.LeseWert(file, parent, "DakotaMindestVersion", out err) };
                if (!string.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(file, err);
                    return false;
                }

                stammdatenVersion.Version = _konfiguration.LeseWert(file, parent, "StammdatenVersion", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(file, err);
                    return false;
                }

                stammdatenVersion.Url = _konfiguration.LeseWert(file, parent, "URL", out err);
                if (!string.IsNullOrEmpty(err))
                {
                    err = _konfiguration.GetErr(file, err);
                    return false;
                }

                // Appended, so repeated calls accumulate records.
                Versionen.Add(stammdatenVersion);
            }
            return true;
        }
    }
}
