/*
 * Supplies, for the DSRV variant, the procedure name to put into a transport header for a given
 * procedure identifier and file type. GetConfiguration deserializes an XML file with a
 * TransportHeader root and Verfahren elements into DsrvTransportHeaderSetting. It then flattens
 * the result so each identifier in a semicolon- or comma-separated Kennung gets its own
 * ProcedureSettings entry. When no file is given or the file does not exist, a single wildcard
 * entry "*" is used instead. GetTransportHeaderProcedure looks up the exact identifier first and
 * the "*" entry second.
 */
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Konfigurationsklasse für Einstellungen, die für die Variante DSRV notwendig sind
    /// </summary>
    public class DsrvExtraSetting : KonfigurationBase
    {
        #region private fields
        /// <summary>
        /// Set by GetConfiguration to the resolved path and read back through the
        /// Konfigurationsdatei property.
        /// </summary>
        private string konfigurationsdatei;
        #endregion private fields

        #region instance member - properties

        private Konfiguration Konfiguration { get; }

        #endregion instance member - properties

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="konfiguration"></param>
        public DsrvExtraSetting(Konfiguration konfiguration)
        {
            Konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
            // Starts empty, so every lookup returns an empty string until GetConfiguration fills
            // it.
            ProcedureSettings = new List<DsrvTransportHeaderProcedureSetting>();
        }
        #endregion constructors

        #region public properties

        /// <summary>
        /// Settings
        /// </summary>
        public List<DsrvTransportHeaderProcedureSetting> ProcedureSettings { get; private set; }
        #endregion public properties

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
            // For other variants the method succeeds without reading anything, and
            // ProcedureSettings stays as it is.
            if (Konfiguration.DakotaVariante != DakotaVariante.DSRV) return true;

            if (!SetConfigurationFile(Konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen,
                                    out string konfigurationsdatei, out err))
            {
                // Only a path that is blank or points to no existing file turns the failure into
                // the default; any other failure returns false with the err from
                // SetConfigurationFile.
                if (string.IsNullOrWhiteSpace(konfigurationsdatei)                  // keine Datei angegeben
                    || !File.Exists(konfigurationsdatei))                           // oder die Datei existiert nicht
                {
                    err = string.Empty;

                    // The default replaces the list with one "*" entry that maps all three file
                    // types to Arbeitgeberservice, so every supported lookup returns that name.
                    ProcedureSettings = new List<DsrvTransportHeaderProcedureSetting>();
                    var setting = new DsrvTransportHeaderProcedureSetting
                    {
                        Kennung = "*",
                        Meldung = new DsrvTransportHeaderProcedureValue { Procedure = "Arbeitgeberservice" },
                        Anfrage = new DsrvTransportHeaderProcedureValue { Procedure = "Arbeitgeberservice" },
                        Quittung = new DsrvTransportHeaderProcedureValue { Procedure = "Arbeitgeberservice" }
                    };

                    ProcedureSettings.Add(setting);
                    return true;
                }

                return false;
            }

            Konfigurationsdatei = konfigurationsdatei;

            var helper = new XmlHelper();
            // ReadFile deserializes the XML into a DsrvTransportHeaderSetting; the cast below
            // relies on that type.
            if (!helper.ReadFile(Konfigurationsdatei, typeof(DsrvTransportHeaderSetting), out object obj, out err))
            {
                err = Konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            GetProcedureValue((DsrvTransportHeaderSetting)obj);

            return true;
        }

        // holt sich den Transportheader
        public string GetTransportHeaderProcedure(string verfahrensKennung, DakotaConstant.FileType dateiTyp)
        {
            // Wenn es die Kennung in der Konfigurationsdatei exakt gibt, wird dieser Wert geholt. 
            foreach (DsrvTransportHeaderProcedureSetting procedureSetting in ProcedureSettings)
            {
                // The comparison is exact and case-sensitive, and the first entry with the
                // identifier wins, so an identifier listed in two Verfahren elements uses the
                // earlier one.
                if (procedureSetting.Kennung != verfahrensKennung)
                    continue;

                // Dakord reads Meldung, Eucom reads Anfrage and Eursp reads Quittung; a matching
                // entry whose mapping is null returns an empty string directly without trying "*",
                // while any other file type matches no case and the search goes on.
                switch (dateiTyp)
                {
                    case DakotaConstant.FileType.Dakord:
                        return procedureSetting.Meldung?.Procedure ?? string.Empty;
                    case DakotaConstant.FileType.Eucom:
                        return procedureSetting.Anfrage?.Procedure ?? string.Empty;
                    case DakotaConstant.FileType.Eursp:
                        return procedureSetting.Quittung?.Procedure ?? string.Empty;
                }
            }

            // Ansonsten wird der Value für Kennung = "*" verwendet. 
            foreach (DsrvTransportHeaderProcedureSetting procedureSetting in ProcedureSettings)
            {
                // Example: with entries "A" and "*", a lookup for "A" with Eucom yields A's
                // Anfrage procedure, and a lookup for "B" yields the Anfrage procedure of "*".
                if (procedureSetting.Kennung != "*")
                    continue;

                switch (dateiTyp)
                {
                    case DakotaConstant.FileType.Dakord:
                        return procedureSetting.Meldung?.Procedure ?? string.Empty;
                    case DakotaConstant.FileType.Eucom:
                        return procedureSetting.Anfrage?.Procedure ?? string.Empty;
                    case DakotaConstant.FileType.Eursp:
                        return procedureSetting.Quittung?.Procedure ?? string.Empty;
                }
            }

            // Reached when neither the identifier nor "*" is present, or when the file type is
            // none of the three handled.
            return string.Empty;
        }

        #endregion public methods

        #region instance member - properties

        /// <summary>
        /// Konfigurationsdatei
        /// </summary>
        private string Konfigurationsdatei
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(konfigurationsdatei))
                    return konfigurationsdatei;
                // With no stored path the default is DSRVExtra.xml inside
                // Konfiguration.SystemVerzeichnis.
                return Path.Combine(Konfiguration.SystemVerzeichnis, "DSRVExtra.xml");
            }
            set
            {
                konfigurationsdatei = value;
            }
        }

        #endregion instance member - properties

        #region private methods

        private void GetProcedureValue(DsrvTransportHeaderSetting xmlObject)
        {
            // The list is cleared first, so a second successful load replaces the earlier entries
            // instead of adding to them.
            ProcedureSettings.Clear();

            foreach (DsrvTransportHeaderProcedureSetting procedureSetting in xmlObject.ProcedureSettings)
            {
                // Splitting on ';' and ',' expands "A;B,C" into three entries; the pieces are not
                // trimmed, so "A; B" stores " B", which an exact lookup for "B" does not find.
                List<string> kennungAufteilung = procedureSetting.Kennung.Split(';', ',').ToList();
                foreach (var kennung in kennungAufteilung)
                {
                    // The copies share the same Meldung, Anfrage and Quittung objects as their
                    // source element, so all identifiers from one element map to the same
                    // procedures.
                    var tmp = new DsrvTransportHeaderProcedureSetting
                    {
                        Kennung = kennung,
                        Meldung = procedureSetting.Meldung,
                        Anfrage = procedureSetting.Anfrage,
                        Quittung = procedureSetting.Quittung
                    };

                    ProcedureSettings.Add(tmp);
                }
            }


        }

        #endregion private methods
    }

    /// <summary>
    /// Einstellungsklasse für die Transportheader der Meldung
    /// </summary>
    public class DsrvTransportHeaderProcedureSetting
    {
        /// <summary>
        /// Verfahrenskennung 
        /// </summary>
        [XmlAttribute]
        public string Kennung { get; set; }
        /// <summary>
        /// Procedure Mapping für Meldung
        /// </summary>
        [XmlElement(ElementName = "Meldung")]
        public DsrvTransportHeaderProcedureValue Meldung { get; set; }

        /// <summary>
        /// Procedure Mapping für Anfrage
        /// </summary>
        [XmlElement(ElementName = "Anfrage")]
        public DsrvTransportHeaderProcedureValue Anfrage { get; set; }

        /// <summary>
        /// Procedure Mapping für Quittung
        /// </summary>
        [XmlElement(ElementName = "Quittung")]
        public DsrvTransportHeaderProcedureValue Quittung { get; set; }
    }
    /// <summary>
    /// Einstellungsklasse für die Transportheader
    /// </summary>
    public class DsrvTransportHeaderProcedureValue
    {
        /// <summary>
        /// Procedure Mapping
        /// </summary>
        [XmlElement(ElementName = "Procedure")]
        public string Procedure { get; set; }
    }

    /// <summary>
    /// Hilfsklasse zum Einlesen und speichern der Einstellungsdatei
    /// </summary>
    [XmlRoot(ElementName = "TransportHeader")]
    public class DsrvTransportHeaderSetting
    {
        /// <summary>
        /// Einstellungsklasse für die Transportheader-Meldung
        /// </summary>
        [XmlElement(ElementName = "Verfahren")]
        public List<DsrvTransportHeaderProcedureSetting> ProcedureSettings{ get; set; }
    }

}
