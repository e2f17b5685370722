using Solratia.dakota.Datentypen;
using System;
using System.Collections.Generic;

namespace Solratia.dakota
{
    /// <summary>
    /// Collects the technical and business error codes for synchronous communication from the
    /// sections of one configuration file.
    /// </summary>
    public class eXTraCodes : KonfigurationBase
    {
        private readonly Konfiguration konfiguration;

        public eXTraCodes(Konfiguration konfiguration, DakotaConstant.Extra.ExtraServerType server)
        {
            this.konfiguration = konfiguration;
            ExtraServer = server;
            FachlicheFehlerSynchron = new List<string>();
            TechnischeFehlerSynchron = new List<string>();
        }

        public DakotaConstant.Extra.ExtraServerType ExtraServer { get; }

        /// <summary>
        /// Fachliche Fehlercodes für die synchrone Kommunikation
        /// </summary>
        public List<string> FachlicheFehlerSynchron { get; }

        /// <summary>
        /// Übernimmt die Konfiguration für die Extra Error Codes
        /// </summary>
        /// <param name="err">Fehlermeldung</param>
        public bool GetExtraCodes(string datei, out string err)
        {
            // Other variants return true without reading, so both lists stay empty.
            err = String.Empty;

            // Die extra Error Codes gibt es nur in der ASt-Variante
            if(konfiguration.DakotaVariante != Variante.DakotaVariante.AS)
            {
                return true;
            }

            // Standard-Konfigurationsdatei setzen
            string configFile;
            // An empty default name is passed, so this path relies on the caller's file.
            if(!SetConfigurationFile(konfiguration, datei, String.Empty, Konfiguration.AccessType.Lesen, out configFile, out err))
            {
                return false;
            }

            // Die Hauptabschnitte zur Optimierung in ein Array einlesen
            var abschnitte = konfiguration.GetAllParents(configFile, out err);
            // Errors from the file access are passed on unchanged, without GetErr.
            if(!String.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            // Alle Abschnitte der Reihe nach durcharbeiten
            foreach(string abschnitt in abschnitte)
            {
                // Aus einem Abschnitt alle Schlüssel ermitteln
                var children = konfiguration.GetAllChildrenFromParent(configFile, abschnitt, out err);
                if(!String.IsNullOrWhiteSpace(err))
                {
                    return false;
                }

                // Schlüssel und Werte einlesen
                foreach(string key in children)
                {
                    // The err of this read is never checked; the value is added even if the read
                    // failed, and the next read overwrites err.
                    string value = konfiguration.LeseWert(configFile, abschnitt, key, out err);

                    // Fehlercodes Technik lesen
                    if(String.Compare(abschnitt, "TECHNISCHE_FEHLER", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // The key names are not kept, only the values, in file order; repeated
                        // values are kept twice.
                        TechnischeFehlerSynchron.Add(value);
                    }

                    // Fehlercodes Fachlichen lesen
                    if(String.Compare(abschnitt, "FACHLICHE_FEHLER", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        FachlicheFehlerSynchron.Add(value);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Technische Fehlercodes für die synchrone Kommunikation
        /// </summary>
        public List<string> TechnischeFehlerSynchron { get; }
    }
}
