using System;
using SOLRATIA.dakota;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Version des Assistenten, Dakota, Zertifikatsmanager
    /// </summary>
	public class VersionsInformation
    {
        /// <summary>
        /// Version Assistent
        /// </summary>
        public string Assistent { get; set; }
        /// <summary>
        /// Version Dakota
        /// </summary>
        public string Dakota { get; set; }
        /// <summary>
        /// Version Zertifikatsmanager
        /// </summary>
        public string Zertifikatsverwaltung { get; set; }
        /// <summary>
        /// Build Nummer
        /// die Version enhält die Build Nummer, da das aber nicht bei jedem Release
        /// verwandet wird, wird die Build Nummer in einem eigenen Feld geführt
        /// </summary>
        public string Build { get; set; }
    }
}
