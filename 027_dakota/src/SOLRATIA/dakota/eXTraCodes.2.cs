/*
 * Sorts the values of a code configuration file into lists by section name and checks that no code
 * is both a success code and a warning. GetExtraCodes only does work for the eXTraAPersonal
 * variant. It reads every key of every section and files each value by its section's name, then
 * rejects the file if a transport or package code appears in both its success and its warning
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRATIA.dakota
{
    public class eXTraCodes
    {
        private readonly Konfiguration _konfiguration;

        /// <summary>
        /// These lists are filled only by appending, so repeated calls accumulate values, and the
        /// duplicate checks then also see values from earlier calls.
        /// </summary>
        public readonly List<string> TransportCodes;
        public readonly List<string> TransportWarnungen;
        public readonly List<string> PackageMessageCodes;
        public readonly List<string> PackageMessageWarnungen;
        /// <summary>
        /// Filled from GEN_QUITTUNG but private, so only this class can read it.
        /// </summary>
        private readonly List<string> QuittungsCodes;

        public eXTraCodes(Konfiguration konfiguration, Konstanten.eXTra.eXTraServerTyp server)
        {
            _konfiguration = konfiguration;
            eXTraServer = server;

            TransportCodes = new List<string>();
            TransportWarnungen = new List<string>();
            PackageMessageCodes = new List<string>();
            PackageMessageWarnungen = new List<string>();
            QuittungsCodes = new List<string>();
        }

        public Konstanten.eXTra.eXTraServerTyp eXTraServer { get; private set; }

        public bool GetExtraCodes(string file, out string err)
        {
            err = string.Empty;

            // Other variants return true with an empty err and leave all lists as they are.
            if (_konfiguration.DakotaVariante != Variante.DakotaVarianteEnum.eXTraAPersonal)
                return true;

            if (!_konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.ZugriffEnum.Lesen))
            {
                err = string.Format(StringHelper.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                return false;
            }

            var parents = _konfiguration.GetAllParents(file, out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            foreach (var parent in parents)
            {
                var children = _konfiguration.GetAllChildrenFromParent(file, parent, out err);
                if (!string.IsNullOrEmpty(err))
                    return false;

                foreach (var child in children)
                {
                    // Only the values are kept; key names are dropped.
                    var wert = _konfiguration.LeseWert(file, parent, child, out err);
                    // Section names match case-insensitively, and a section with none of the five
                    // names is read and its values discarded.
                    if (string.Compare(parent, "TRANSPORT_SUCCESS", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        TransportCodes.Add(wert);
                    }
                    if (string.Compare(parent, "TRANSPORT_WARNING", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        TransportWarnungen.Add(wert);
                    }
                    if (string.Compare(parent, "PACKAGE_SUCCESS", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        PackageMessageCodes.Add(wert);
                    }
                    if (string.Compare(parent, "PACKAGE_WARNING", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        PackageMessageWarnungen.Add(wert);
                    }
                    if (string.Compare(parent, "GEN_QUITTUNG", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        QuittungsCodes.Add(wert);
                    }
                }
            }

            // The query pairs every success code with every warning and is evaluated lazily by the
            // loop below; the first case-insensitive match returns false, e.g. code "E0" with
            // warning "e0" puts "E0" in the message.
            var idDoppelt = from transportCode in TransportCodes
                            from transportWarnung in TransportWarnungen
                            where string.Compare(transportCode, transportWarnung, StringComparison.OrdinalIgnoreCase) == 0
                            select transportCode;

            foreach (var doppelt in idDoppelt)
            {
                err = string.Format(StringHelper.FormatProvider, "In der Konfigurationsdatei \"{0}\" ist der Transport-Code \"{1}\" auch als Transport-Warnung eingetragen! Dies ist nicht zulässig.",
                    file, doppelt);
                return false;
            }

            // Same check for package codes; it runs only when no transport duplicate was found.
            idDoppelt = from packageCode in PackageMessageCodes
                        from packageWarnung in PackageMessageWarnungen
                        where string.Compare(packageCode, packageWarnung, StringComparison.OrdinalIgnoreCase) == 0
                        select packageCode;

            foreach (var doppelt in idDoppelt)
            {
                err = string.Format(StringHelper.FormatProvider, "In der Konfigurationsdatei \"{0}\" ist der Package-Code \"{1}\" auch als Package-Warnung eingetragen! Dies ist nicht zulässig.",
                    file, doppelt);
                return false;
            }

            return true;
        }
    }
}
