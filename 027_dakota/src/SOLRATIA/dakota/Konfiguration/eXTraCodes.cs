using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using SOLRATIA.dakota.Extensions;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;

namespace SOLRATIA.dakota.Konfiguration
{
    #region public class eXTraCodes

    /// <summary>
    /// Kapselt die eXTra-Fehlercodes.
    /// </summary>
    [SuppressMessage("Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Dieser Zeichenketten-Code ist nicht lokalisierbar.")]
    public class eXTraCodes : KonfigurationBase
    {
        /// <summary>
        /// Used only for reading the code file, and must not be null.
        /// </summary>
        private readonly Konfiguration konfiguration;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="eXTraCodes"/> Klasse.
        /// </summary>
        /// <param name="konfiguration"></param>
        public eXTraCodes(Konfiguration konfiguration, ExtraServerType server)
        {
            this.konfiguration = konfiguration ?? throw new System.ArgumentNullException(nameof(konfiguration));
            this.ExtraServer = server;
            this.FachlicheFehlerSynchron = new List<string>();
            this.TechnischeFehlerSynchron = new List<string>();
        }

        /// <summary>
        /// Ruft die ExtraServer ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'ExtraServer'-Parameters.
        /// </value>
        public ExtraServerType ExtraServer { get; }

        /// <summary>
        /// Ruft die FachlicheFehlerSynchron ab.
        /// </summary>
        /// <value>
        /// Die fachlichen Fehlercodes.
        /// </value>
        public List<string> FachlicheFehlerSynchron { get; }

        /// <summary>
        /// Ruft die TechnischeFehlerSynchron ab.
        /// </summary>
        /// <value>
        /// Die technischen Fehlercodes.
        /// </value>
        public List<string> TechnischeFehlerSynchron { get; }

        /// <summary>
        /// Gibt die eXTra Fehlercodes zurück
        /// </summary>
        /// <param name="datei"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool GetExtraCodes(string datei, out string err)
        {
            err = string.Empty;
            // Like Extra.GetConfiguration, this succeeds without loading anything for every
            // variant except Health50Extern.
            if (this.konfiguration.DakotaVariante != Variante.DakotaVariante.Health50Extern)
            {
                return true;
            }

            // An empty string is passed as the default file, so the path given by datei has to
            // resolve on its own.
            if (!SetConfigurationFile(this.konfiguration, datei, string.Empty, Konfiguration.AccessType.Lesen, out var file, out err))
            {
                return false;
            }

            List<string> parents = this.konfiguration.GetAllParents(file, out err);

            if (!err.IsEmpty())
            {
                return false;
            }

            foreach (string parent in parents)
            {
                List<string> children = this.konfiguration.GetAllChildrenFromParent(file, parent, out err);

                if (!err.IsEmpty())
                {
                    return false;
                }

                foreach (string child in children)
                {
                    // Key names are ignored; only the values are collected. Sections other than
                    // the two fehler sections are skipped. The error from this read is not
                    // checked, and the method returns true regardless.
                    var value = this.konfiguration.LeseWert(file, parent, child, out err);

                    if (string.Equals(parent, "TECHNISCHE_FEHLER", System.StringComparison.OrdinalIgnoreCase))
                    {
                        this.TechnischeFehlerSynchron.Add(value);
                    }

                    if (string.Equals(parent, "FACHLICHE_FEHLER", System.StringComparison.OrdinalIgnoreCase))
                    {
                        this.FachlicheFehlerSynchron.Add(value);
                    }
                }
            }

            return true;
        }
    }

    #endregion
}
