/*
 * Reads the available master data versions from a configuration file in which every section
 * describes one version, giving its minimum program version, version string and URL.
 * GetStammdatenVersion appends one StammdatenVersion per section to Versionen.
 */
using Solratia.dakota.Datentypen;
using System;
using System.Collections.Generic;

namespace Solratia.dakota
{
    public class Stammdaten
    {
        private readonly Konfiguration konfiguration;

        public Stammdaten(Konfiguration konfiguration)
        {
            this.konfiguration = konfiguration;
            Versionen = new List<StammdatenVersion>();
        }

        /// <summary>
        /// GetStammdatenVersion appends to this list in section order and does not clear it between
        /// calls.
        /// </summary>
        public List<StammdatenVersion> Versionen { get; }

        public bool GetStammdatenVersion(string file, out string err)
        {
            // The file is passed by ref, so the existence check may replace it with the path it
            // settles on, which is then used in messages and for all reads.
            if(!konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.AccessType.Lesen))
            {
                err = String.Format(DakotaConstant.FormatProvider, "Die Konfigurationsdatei \"{0}\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!", file);
                return false;
            }

            var parents = konfiguration.GetAllParents(file, out err);
            if(!String.IsNullOrWhiteSpace(err))
            {
                err = konfiguration.GetErr(file, err);
                return false;
            }

            // A failing key stops the loop, and versions from earlier sections stay in the list.
            foreach(string parent in parents)
            {
                var version = new StammdatenVersion
                {
                    MindestVersion = konfiguration.LeseWert(file, parent, "DakotaMindestVersion", out err)
                };

                if(!String.IsNullOrWhiteSpace(err))
                {
                    err = konfiguration.GetErr(file, err);
                    return false;
                }

                version.Version = konfiguration.LeseWert(file, parent, "StammdatenVersion", out err);
                if(!String.IsNullOrWhiteSpace(err))
                {
                    err = konfiguration.GetErr(file, err);
                    return false;
                }

                version.Url = konfiguration.LeseWert(file, parent, "URL", out err);
                if(!String.IsNullOrWhiteSpace(err))
                {
                    err = konfiguration.GetErr(file, err);
                    return false;
                }

                Versionen.Add(version);
            }

            return true;
        }
    }
}
