using static Solratia.dakota.DakotaConstant;
using static Solratia.dakota.DakotaConstant.Extra;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Solratia.dakota
{
    /// <summary>
    /// Klasse, welche in die Datai "synchron.xml" ausliest
    /// </summary>
    public class Synchron: KonfigurationBase
    {
        private readonly Konfiguration konfiguration;
        private string konfigurationsdatei;

        /// <summary>
        /// Daten der synchron.xml aus der sie die Verfahrens und deren Kommunikationsdaten auslesen
        /// </summary>
        public SynchronData Data { get; set; }

        /// <summary>
        /// Verfahrenseinstellungen
        /// </summary>
        public List<VerfahrensEinstellung> Verfahren { get; }

        /// <summary>
        /// Daten zu den eXTra-Servern
        /// </summary>
        public List<ExtraKommunikation> KommunikationsEinstellungen { get; }

        /// <summary>
        /// Daten zu den eXTra-Dummies
        /// </summary>
        public List<eXTraCodes> ExtraCodes { get; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Synchron(Konfiguration konfiguration)
        {
            this.konfiguration = konfiguration;

            // Listen initialisieren
            Verfahren = new List<VerfahrensEinstellung>();
            KommunikationsEinstellungen = new List<ExtraKommunikation>();
            ExtraCodes = new List<eXTraCodes>();
        }

        /// <summary>
        /// Liefert den Dateinamen zurück bzw. Setzt den Dateinamen
        /// </summary>
        private string Konfigurationsdatei
        {
            // With no file set, the default is Synchron.xml in the system folder.
            get
            {
                if (!string.IsNullOrWhiteSpace(konfigurationsdatei))
                    return konfigurationsdatei;

                return Path.Combine(konfiguration.SystemVerzeichnis, "Synchron.xml");
            }
            set { konfigurationsdatei = value; }
        }
        
        /// <summary>
        /// Liest die Daten der eXTra-Kommunikations Einstellungen
        /// </summary>
        /// <param name="extraServer">eXTra Server Typ</param>
        /// <returns>eXTra Kommunikationsdaten, ansonsten initialisiert</returns>
        public ExtraKommunikation GetKommunikationsDaten(ExtraServerType extraServer)
        {
            // An unknown server type does not give null. It gives a new entry with ExtraServer set
            // to KeinServer, so callers must check ExtraServer and not test for null.
            var kommunikation = KommunikationsEinstellungen.FirstOrDefault(eintrag => eintrag.ExtraServer == extraServer);
            if(kommunikation == null)
            {
                kommunikation = new ExtraKommunikation();
                kommunikation.ExtraServer = ExtraServerType.KeinServer;
            }
            return kommunikation;
        }

        /// <summary>
        /// Synchron-Einstellungen lesen
        /// </summary>
        /// <param name="datei">Dateiname der Konfigurationsdatei</param>
        /// <param name="err">Fehler wwenn einer passiert ist</param>
        /// <returns>Gibt zurück ob erfolgreich</returns>
        public bool GetSynchron(string datei, out string err)
        {
            // Only the Variante_10 installation reads this file. Every other variant returns true
            // with empty lists.
            err = string.Empty;

            // nur bei der Variante NUTZDATEN diese Datei lesen
            if (konfiguration.DakotaVariante != Variante.DakotaVariante.Variante_10)
                return true;

            // ist die Datei vorhanden -> Einstellungen aktiveren
            if (!SetConfigurationFile(konfiguration, datei, Konfigurationsdatei, Konfiguration.AccessType.Lesen, out var synchronDatei, out err))
            {
                // Datei nicht vorhanden -> Keine Einstellungen von XTra
                if(string.IsNullOrWhiteSpace(synchronDatei) || !File.Exists (synchronDatei))
                {
                    err = string.Empty;
                    return true;
                }
                return false;
            }
            // This is set only after success, so later error messages name the file that was
            // actually resolved.
            Konfigurationsdatei = synchronDatei;

            // Daten aus der Datei "synchron.xml" lesen
            if (!Xml.XmlDateiLesen(Konfigurationsdatei, typeof(SynchronData), out var objektDaten, out err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }
            Data = (SynchronData)objektDaten;

            // Verfahrenskonfiguration einlesen
            if (!GetVerfahren(out err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            // Kommunikationsdatne einlesen
            if (!GetKommunikationsdaten(out err))
            {
                err = konfiguration.GetErr(Konfigurationsdatei, err);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Aus der Datei die XTra-Verfahren lesen
        /// </summary>
        /// <param name="err">Fehler wenn einer passiert ist</param>
        /// <returns>Gibt zurück ob erfolgreich</returns>
        private bool GetVerfahren(out string err)
        {
            err = string.Empty;

            // Verfahren
            foreach (var procedure in Data.Procedures )
            {
                // Daten
                var newItem = new VerfahrensEinstellung
                {
                    Id = procedure.Id,
                    VerfahrensKuerzel = procedure.Identifier,
                    Senden = true,          // XTra Einstellungen werden ohne kennbaren Wert als richtig angenommen
                    Statusabfrage = false,
                    Quittung = false,
                    ExtraServer = konfiguration.GetExtraServerValue(procedure.Server, out err)
                };
                if (!string.IsNullOrWhiteSpace(err))
                    return false;

                Verfahren.Add(newItem);
            }

            // Nach Verfahren sortieren
            if (Verfahren != null)
            {
                var comparer = new VerfahrensEinstellung.VerfahrensComparer();
                Verfahren.Sort(comparer);
            }

            return true;
        }

        /// <summary>
        /// Aus der Datei die eXTra-Kommunikationsdaten lesen
        /// </summary>
        /// <param name="err">Fehler wwenn einer passiert ist</param>
        /// <returns>Gibt zurück ob erfolgreich</returns>
        private bool GetKommunikationsdaten(out string err)
        {
            err = string.Empty;

            // eXTra Kommunikationsdaten
            foreach (var serverEinstellung in Data.Servers)
            {
                // Daten
                var kommunikation = new ExtraKommunikation
                {
                    ExtraServer = DakotaConstant.Extra.GetExtraServerKuerzel(serverEinstellung.Type),
                    Id = serverEinstellung.Receiver,
                    Meldung = { URI = serverEinstellung.Url, Port = serverEinstellung.Port, SSL = serverEinstellung.Ssl, TimeOut = serverEinstellung.TimeOut }
                };
                // Without a receiver Id, the server cannot be addressed, so the whole read fails.
                if (string.IsNullOrWhiteSpace(kommunikation.Id))
                {
                    err = string.Format(FormatProvider, "Die Id des Kommunikationsservers \"{0}\" ist nicht eingetragen!", serverEinstellung.Type);
                    return false;
                }
                // A missing, zero or negative timeout becomes 180. For example, a TimeOut of 0 in
                // the file gives 180.
                if (kommunikation.Meldung.TimeOut < 1)
                {
                    kommunikation.Meldung.TimeOut = 180;
                }
                // The URL for sending reports is required. Port and SSL are taken as they are.
                if (string.IsNullOrWhiteSpace(kommunikation.Meldung.URI))
                {
                    err = string.Format(FormatProvider, "Die URL des Kommunikationsservers \"{0}\" für das Melden ist nicht eingetragen!", serverEinstellung.Type);
                    return false;
                }

                KommunikationsEinstellungen.Add(kommunikation);
            }

            return true;
        }

        /// <summary>
        /// Prüft, ob eine Kennung im vernetzten Verfahren übertragen werden darf.
        /// </summary>
        /// <param name="verfahrensKuerzel">Die zu pruefende Kennung</param>
        /// <param name="krankenKasse">Die zu pruefende Kasse</param>
        /// <returns>true, wenn die Übertragung möglich ist</returns>
        public bool SendSynchron(string verfahrensKuerzel, string krankenKasse)
        {
            // einen passenden Eintrag suchen
            return Verfahren.Where(verfahrensEinstellung => string.Compare(verfahrensEinstellung.VerfahrensKuerzel, verfahrensKuerzel, System.StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(verfahrensEinstellung.Id, krankenKasse, System.StringComparison.OrdinalIgnoreCase) == 0)
                .Select(verfahrensEinstellung => verfahrensEinstellung.Senden).FirstOrDefault();
        }

        /// <summary>
        /// Gibt den konfigurierten Server für Extra zurück.
        /// </summary>
        /// <param name="verfahrensKuerzel">Verfahrenskürzel</param>
        /// <param name="krankenKasse">Krankenkasse</param>
        /// <returns>Konfigurierter Extra-Server</returns>
        public ExtraServerType GetExtraServer(string verfahrensKuerzel, string krankenKasse)
        {
            // The first match in sorted order is returned. With no match, the result is
            // KeinServer.
            foreach (var einstellung in Verfahren)
            {
                // vergleichen
                if (string.Compare(einstellung.VerfahrensKuerzel, verfahrensKuerzel, System.StringComparison.OrdinalIgnoreCase) != 0 ||
                    string.Compare(einstellung.Id, krankenKasse, System.StringComparison.OrdinalIgnoreCase) != 0)
                    continue;
                return einstellung.ExtraServer;
            }
            return ExtraServerType.KeinServer;
        }

        /// <summary>
        /// Gibt die konfigurierte URL für das Melden zurück.
        /// </summary>
        /// <param name="extraServer">Extra-Server</param>
        /// <returns>URL zum Melden</returns>
        public string GetExtraServerUrlMeldung(ExtraServerType extraServer)
        {
            // The first entry for this server type wins. An unknown type gives an empty string,
            // not null.
            foreach (var einstellung in KommunikationsEinstellungen)
            {
                // vergleichen
                if (einstellung.ExtraServer != extraServer)
                    continue;
                return einstellung.Meldung.URI;
            }
            return string.Empty;
        }
    }
}
