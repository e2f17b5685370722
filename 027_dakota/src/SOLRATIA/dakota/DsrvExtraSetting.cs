using static Solratia.dakota.DakotaConstant;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Solratia.dakota
{
    /// <summary>
    /// Konfigurationsdatei für die DsrvExtra.xml
    /// </summary>
    public class DsrvExtraSetting: KonfigurationBase
    {
        /// <summary>
        /// Konfiguration zu weiteren Einstellungsmöglichkeiten
        /// </summary>
        private readonly Konfiguration konfiguration;

        /// <summary>
        /// Name der Konfigurationsdatei
        /// </summary>
        private string konfigurationsdatei;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="konfiguration">Konfiguration zu weiteren Einstellungsmöglichkeiten</param>
        public DsrvExtraSetting(Konfiguration konfiguration)
        {
            this.konfiguration = konfiguration;

            // Init
            ProcedureSettings = new List<DsrvTransportHeaderProcedureSetting>();
        }

        /// <summary>
        /// Einstellungen für den Verfahrenscode im Transportheader für Daten-Vor-Ort
        /// </summary>
        public List<DsrvTransportHeaderProcedureSetting> ProcedureSettings { get; private set; }

        /// <summary>
        /// Aktuellr Konfigurationsdatei
        /// </summary>
        private string Konfigurationsdatei
        {
            get
            {
                // With no file set, the default is DSRVExtra.xml in the system folder.
                if (!string.IsNullOrWhiteSpace(konfigurationsdatei))
                    return konfigurationsdatei;

                return Path.Combine(konfiguration.SystemVerzeichnis, "DSRVExtra.xml");
            }
            set { konfigurationsdatei = value; }
        }

        /// <summary>
        /// Lesen der Konfigurationsdatei
        /// </summary>
        /// <param name="datei">Eventuell angebene Konfigurationsdatei</param>
        /// <param name="err">Fehlermeldung wenn es einen Fehler gab</param>
        /// <returns>true, wenn die Einstellungen gelesen werden konnten</returns>
        public bool GetDsrvProcedureSetting(string datei, out string err)
        {
            err = string.Empty;

            // nur bei der Variante NUTZDATEN diese Datei lesen
            if (konfiguration.DakotaVariante != Variante.DakotaVariante.Variante_10)
                return true;

            // ist die Datei vorhanden, aktuelle Datei setzen
            if (!SetConfigurationFile(konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen, out var sendungDatei, out err))
            {
                // A file that is absent is not an error: a single catch-all entry "*" is used
                // instead, and it sends every type of report as "Arbeitgeberservice". A file that
                // exists but cannot be accessed fails.
                if(string.IsNullOrWhiteSpace(sendungDatei) || !File.Exists(sendungDatei))
                {
                    err = string.Empty;
                    ProcedureSettings = new List<DsrvTransportHeaderProcedureSetting>();
                    var temp = new DsrvTransportHeaderProcedureSetting
                    {
                        Kennung = "*",
                        Meldung = new DsrvTransportHeaderProcedureValue
                        {
                            Procedure = "Arbeitgeberservice"
                        },
                        Anfrage = new DsrvTransportHeaderProcedureValue
                        {
                            Procedure = "Arbeitgeberservice"
                        },
                        Quittung = new DsrvTransportHeaderProcedureValue 
                        { 
                            Procedure = "Arbeitgeberservice" 
                        }
                    };
                    ProcedureSettings.Add(temp);
                    return true;
                }
                return false;
            }
            // The resolved path is stored so that error messages name the file that was actually
            // read.
            Konfigurationsdatei = sendungDatei;

            // Konfiguration einlesen
            if (!Xml.XmlDateiLesen(Konfigurationsdatei, typeof(DsrvTransportHeaderSetting), out var objedtDaten, out err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Daten aus dem Objekt aufbereiten
            GetProcedureValue((DsrvTransportHeaderSetting)objedtDaten); 

            return true;
        }

        /// <summary>
        /// Ermittelt anhand des Verfahrenscodes die passende Procedure und liefert diese zurück.
        /// </summary>
        /// <param name="verfahrensKennung">Verfahrenskennung</param>
        /// <param name="dateiTyp">dateityp</param>
        /// <returns>gesuchter Procedure-Wert</returns>
        public string GetTransportHeaderProcedure(string verfahrensKennung, FileType dateiTyp)
        {
            // kompletten Verfahrenscode vergleichen
            foreach (var procedure in ProcedureSettings.Where(procedure => procedure.Kennung == verfahrensKennung))
            {
                // A file type other than report, request or acknowledgement matches no case. The
                // search then moves on to the next entry and finally returns an empty string.
                switch (dateiTyp)
                {
                    case FileType.FtgzMeldung:
                        return procedure.Meldung?.Procedure ?? string.Empty;
                    case FileType.FtgzAnfrage:
                        return procedure.Anfrage?.Procedure ?? string.Empty;
                    case FileType.FtgzQuittung:
                        return procedure.Quittung?.Procedure ?? string.Empty;
                }
            }

            // mit * vergleichen
            foreach (var procedure in ProcedureSettings.Where(procedure =>  procedure.Kennung == "*"))
            {
                switch (dateiTyp)
                {
                    case FileType.FtgzMeldung:
                        return procedure.Meldung?.Procedure ?? string.Empty;
                    case FileType.FtgzAnfrage:
                        return procedure.Anfrage?.Procedure ?? string.Empty;
                    case FileType.FtgzQuittung:
                        return procedure.Quittung?.Procedure ?? string.Empty;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Schreibt die Konfiguration in die lokale Liste der Verfahrenseinstellungen
        /// </summary>
        /// <param name="xmlObject">Konfiguartionsdaten DsrvTransportHeaderSetting</param>
        private void GetProcedureValue(DsrvTransportHeaderSetting xmlObject)
        {
            // This clears the list before refilling it, so a second read replaces the settings
            // instead of adding to them.
            ProcedureSettings.Clear();
            foreach (var eintrag in xmlObject.ProcedureSettings)
            {
                // One file entry can name several procedure codes, separated by ';' or ','. For
                // example, "A;B,C" gives three entries that share the same values. The codes are
                // not trimmed, so a space after a separator becomes part of the code.
                foreach (var version in eintrag.Kennung.Split(';',',').ToList())
                {
                    // The split entries share the Meldung, Anfrage and Quittung objects of the
                    // file entry. A change to one of them applies to all the codes from that
                    // entry.
                    var temp = new DsrvTransportHeaderProcedureSetting
                    {
                        Kennung = version,
                        Meldung = eintrag.Meldung,
                        Anfrage = eintrag.Anfrage,
                        Quittung = eintrag.Quittung
                    };
                    ProcedureSettings.Add(temp);
                }
            }
        }
    }
}
