using Solratia.dakota;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.StammdatenServer
{
    /// <summary>
    /// Repräsentiert die Daten für einen Client/Dienst. 
    /// </summary>
    [Serializable]
    public class RegisterRequest
    {
        /// <summary>
        /// Client MachineGuid vom HKLM_... Reg-Eintrag.
        /// </summary>
        [XmlElement("RegistrierungsId")]
        public string RegistrierungsId { get; set; }

        /// <summary>
        /// SW-Lizenzierung
        /// </summary>
        [XmlElement("Lizenznummer")]
        public string Lizenznummer { get; set; }

        /// <summary>
        /// Ergebnis der Lizenzierung.
        /// </summary>
        [XmlElement("LizenzPruefung")]
        public LicenceValidationResult LizenzPruefung { get; set; }

        /// <summary>
        /// Für ZIP Update: 
        /// Lizenznummer die vor diesem Vertragswechsel gültig war.
        /// </summary>
        [XmlElement("LizenznummerVorgaenger")]
        public string LizenznummerVorgaenger { get; set; }

        /// <summary>
        /// Registrierungsdaten/Zertifikat
        /// </summary>
        [XmlElement("Lizenzdaten")]
        public ZertifizierungsAntrag Lizenzdaten { get; set; }

        /// <summary>
        /// Die Zertfikatsdateien
        /// </summary>
        [XmlArray("Zertifikate"), XmlArrayItem("Zertifikat")]
        public List<ZertifikatsDatenRegistrierung> Zertifikate { get; set; }

        /// <summary>
        /// Alle Assemblies (dll/exe) im Programmverzeichnis
        /// </summary>
        [XmlArray("Assemblies"), XmlArrayItem("Assembly")]
        public List<MeinAssembly> Assemblies { get; set; }

        /// <summary>
        /// Alle für die Registrierung/Zertifikatsprüfung notwendigen Hardwaremerkmale.
        /// </summary>
        [XmlArray("HardwareInformationen"), XmlArrayItem("HardwareInformation")]
        public List<HardwareInformation> HardwareInformationen { get; set; }

        /// <summary>
        /// Zeitpunkt der Registrierung.
        /// </summary>
        [XmlElement("RegistriertAm")]
        public DateTime? RegistriertAm { get; set; }

        /// <summary>
        /// Gibt es Unterschiede der Registrierungsdaten der 1. Regsitrierung.
        /// </summary>
        [XmlElement("RegistrierDatenGeaendert")]
        public bool RegistrierDatenGeaendert { get; set; }

        /// <summary>
        /// Versions.-Info der evtl.zuletzt genutzten Stammdaten.
        /// </summary>
        [XmlElement("StammdatenVersion")]
        public string StammdatenVersion { get; set; }

        /// <summary>
        /// Freifeld
        /// </summary>
        [XmlElement("FreiFeld")]
        public string FreiFeld { get; set; }

        /// <summary>
        /// Wurde die Registrierungen inzwischen historisiert?
        /// </summary>
        [XmlElement("Historisiert")]
        public bool Historisiert { get; set; }

        /// <summary>
        /// Anzahl der bisher fehlgeschlagenen Registrier-Versucher aus Berechtigunsggründen.
        /// </summary>
        [XmlElement("FehlgeschlageneRegistrierVersuche")]
        public int FehlgeschlageneRegistrierVersuche { get; set; }
    }

    
    
    /// <summary>
    /// Repräsentiert die Hardwaermerkmale.
    /// </summary>
    [Serializable]
    public class HardwareInformation
    {
        /// <summary>
        /// Client MotherBoardId vom BaseBoard ProductId.
        /// </summary>
        [XmlElement("MotherBoardId")]
        public string MotherBoardId { get; set; }

        /// <summary>
        /// Client ProductKeyId vom HKLM_... Reg-Eintrag.
        /// </summary>
        [XmlElement("ProductKeyId")]
        public string ProductKeyId { get; set; }

        /// <summary>
        /// Benutzer SID.
        /// </summary>
        [XmlElement("BenutzerSid")]
        public string BenutzerSid { get; set; }

        /// <summary>
        /// Benutzer Name.
        /// </summary>
        [XmlElement("BenutzerName")]
        public string BenutzerName { get; set; }

        /// <summary>
        /// Das letzte änderungsdatum des Betriebssystem Installationsordners.
        /// Wird verwendet, um neue Registrierungen zu erkennen: Es muss ein größeres Datum sein, damit ein neu  Safe mit diesem
        /// angelegt werden darf. 
        /// </summary>
        [XmlElement("InstallDate")]
        public string InstallDate { get; set; }

        /// <summary>
        /// Eine Liste mit den Computer-MacAdressen.
        /// </summary>
        [XmlArray("MacIds"), XmlArrayItem("MacId")]
        public List<string> MacIds { get; set; }

        /// <summary>
        /// Gibt das aktuelle Betriebssystem zurück.
        /// </summary>
        [XmlElement("BetriebsSystem")]
        public BetriebsSystem BetriebsSystem { get; set; }

        /// <summary>
        /// Kept as a plain string; the XML element name must stay as it is so that files already
        /// stored still deserialize into this property.
        /// </summary>
        [XmlElement("SystemPlatteId")]
        public string SystemPlatteId { get; set; }

        /// <summary>
        /// Like SystemPlatteId, a plain string under a fixed element name; the value is carried
        /// through unchanged.
        /// </summary>
        [XmlElement("ComputerSystemProductUuid")]
        public string ComputerSystemProductUuid { get; set; }

        #region - Keine Serialisierung hier möglich !!! ---

        /// <summary>
        /// Zeigt an, ob der Hardware-Komponente in der DB gesperrt wurde.
        /// </summary>
        [XmlIgnore]
        public int GesperrtHwKomp { get; set; } = 0;

        /// <summary>
        /// Zeitstempel des Datenbank-Eintrags.
        /// </summary>
        [XmlIgnore]
        public DateTime? Zeitstempel { get; set; } = null;

        #endregion - Keine Serialisierung hier möglich !!! ---
    }

    /// <summary>
    /// Repräsentiert ein Zertifikat inkl. Datei-Inhalt.
    /// </summary>
    [Serializable]
    public class ZertifikatsDatenRegistrierung
    {
        /// <summary>
        /// Lizenz bzw. Org. kurz
        /// </summary>
        [XmlElement("LizenzNummer")]
        public string LizenzNummer { get; set; }

        /// <summary>
        /// Has no XmlElement attribute, so XmlSerializer writes it under its property name. Being a
        /// bool, it reads back as false when the element is missing.
        /// </summary>
        public bool IstStandardZertifikat { get; set; }

        /// <summary>
        /// Basis-Infos des Zertifikats.
        /// </summary>
        [XmlElement("ZertifizierungsAntrag")]
        public ZertifizierungsAntrag ZertifizierungsAntrag { get; set; }
    }

    /// <summary>
    /// Ergebnis der  Serververarbeitung des RegisterRequests.
    /// </summary>
    [Serializable]
    public class RegisterRequestFehler
    {
        /// <summary>
        /// Fehlerhinweis des RegisterRequests.
        /// </summary>
        [XmlElement("Fehlermeldung")]
        public string Fehlermeldung { get; set; }
    }

    /// <summary>
    /// Verschlüsselung und Entschlüsselung von StammdatenServer-Dateien.
    /// </summary>
    public class VerEntSchluesseln
    {
        /// <summary>
        /// Verschlüsseln einer StammdatenServer-Datei.
        /// </summary>
        /// <param name="type">Typ des Objekts.</param>
        /// <param name="xmlObjekt">Das Objekt, dass die Xml-Daten für die Datei liefern soll.</param>
        /// <param name="verschluesselteDatei">Die Ziel-Datei.</param>
        /// <param name="err">Fehlermeldung im Fehlerfall.</param>
        /// <returns>True im Erfolgsfall.</returns>
        public bool Verschluesseln(Type type, object xmlObjekt, string verschluesselteDatei, out string err)
        {
            // The XML goes through a temporary file because the encryption step works from file to
            // file, not on a stream.
            string xmlDatei;
            // Only building the temp path is guarded here. Exceptions from the later serialize and
            // encrypt calls are not caught in this method.
            try
            {
                // Temp.XML-Datei erzeugen:
                xmlDatei = System.IO.Path.Combine(Helper.GetTempPathDir(), Helper.GetRandomTempFileName());
            }
            catch (Exception ex)
            {
                // Early exit before any file exists, so there is nothing to delete here.
                err = string.Format(DakotaConstant.FormatProvider, "Das Verschlüsseln der Datei ist nicht möglich! {0}", ex.Message);
                return false;
            }

            // Objekt in Temp.Datei serialisieren
            if (!Xml.XmlDateiSchreiben(xmlDatei, type, xmlObjekt, out err))
            {
                // Fehlgeschlagen
                Helper.LoescheDatei(xmlDatei);
                // err keeps the message from XmlDateiSchreiben unchanged; the plaintext temp file
                // is deleted before returning.
                return false;
            }

            // Konvertiere Xml-Datei in zu verschlüsselndes Format, das auch dekodiertbar ist.
            var aesCrypt = new Solratia.dakota.AesCrypt();
            // err is overwritten by this call, so on failure it holds only the encryption error,
            // wrapped in the message below.
            if (!aesCrypt.VerschluessleDatei(xmlDatei, verschluesselteDatei, out err))
            {
                // The same prefix is used as for the temp path failure, so callers see one message
                // text for every encryption failure.
                err = string.Format(DakotaConstant.FormatProvider, "Das Verschlüsseln der Datei ist nicht möglich! {0}", err);
                // The plaintext XML must not stay in the temp folder after a failed encryption.
                Helper.LoescheDatei(xmlDatei);
                // Whether the target file was partly written is decided inside VerschluessleDatei,
                // not here.
                return false;
            }

            // Temp.Datei löschen
            Helper.LoescheDatei(xmlDatei);
            // Success only when both serializing and encrypting worked and the temp file cleanup
            // was requested.
            return true;
        }


        /// <summary>
        /// Entschlüsseln einer StammdatenServer-Datei.
        /// </summary>
        /// <param name="verschluesselteDatei">Die Datei.</param>
        /// <param name="type">Der Typ des zu deserialisierenden Objektes.</param>
        /// <param name="xmlObjekt">Das Ziel-Objekt.</param>
        /// <param name="err">Fehlermeldung</param>
        /// <returns>True im Erfolgsfall.</returns>
        public bool Entschluesseln(string verschluesselteDatei, Type type, out object xmlObjekt, out string err)
        {
            // out parameters must be assigned on every path. On failure the caller gets a plain
            // object, not null, so check the return value before casting to type.
            xmlObjekt = new object();

            // Evtl. verschlüsselte Datei konvertieren
            string xmlDatei;
            // Same temp path scheme as in Verschluesseln; the decrypted XML lands there before it
            // is parsed.
            try
            {
                // Temp.XML-Datei erzeugen:
                xmlDatei = System.IO.Path.Combine(Helper.GetTempPathDir(), Helper.GetRandomTempFileName());
            }
            catch (Exception ex)
            {
                // Nothing has been created yet, so no cleanup is needed.
                err = string.Format(DakotaConstant.FormatProvider, "Das Entschlüsseln der Datei ist nicht möglich! {0}", ex.Message);
                return false;
            }

            // A new AesCrypt is created per call; no state is shared between calls of this class.
            var aesCrypt = new Solratia.dakota.AesCrypt();
            // The output of EntschluessleDatei is the plaintext temp file that XmlDateiLesen reads
            // next.
            if (!aesCrypt.EntschluessleDatei(verschluesselteDatei, xmlDatei, out err))
            {
                // The source path is included in the message so the failing file can be
                // identified. Unlike the other failure paths, this one does not call LoescheDatei
                // on the temp path.
                err = string.Format(DakotaConstant.FormatProvider, "Das Entschlüsseln der Datei \"{0}\" ist nicht möglich! {1}", verschluesselteDatei, err);
                // Returns with xmlObjekt still holding the placeholder object.
                return false;
            }

            // Einlesen/Deserialisieren der Datei
            if (!Xml.XmlDateiLesen(xmlDatei, type, out xmlObjekt, out err))
            {
                // The decrypted plaintext is removed even when deserialization fails.
                Helper.LoescheDatei(xmlDatei);
                // err keeps the message from XmlDateiLesen unchanged. xmlObjekt holds whatever
                // XmlDateiLesen assigned to its out parameter.
                return false;
            }

            // Temp.Datei löschen
            Helper.LoescheDatei(xmlDatei);
            // xmlObjekt is of the requested type only when XmlDateiLesen returned true.
            return true;
        }
    }

    /// <summary>
    /// Mögliche Ergebniswerte einer Serverantwort.
    /// </summary>
    public enum ServerResponseResult
    {
        /// <summary>
        /// Ergebnis ist nciht bekannt.
        /// </summary>
        Unbekannt,

        /// <summary>
        /// Kommunikation erfolgreich.
        /// </summary>
        Ok,

        /// <summary>
        /// Fehler bei der Kommunikation aufgetreten.
        /// </summary>
        FehlerAufgetreten,

        /// <summary>
        /// Metho kann mit übergebenen paramtern bei der erm. Serverversion nicht aufgerufen werden.
        /// </summary>
        ParameterUngueltig,

        /// <summary>
        /// Fehler bei der Übertragung.
        /// </summary>
        UebertragungFehlgeschlagen,

        /// <summary>
        /// Keine Verbindung aufbaubar.
        /// </summary>
        Offline,

        /// <summary>
        /// Serverantwort kann wegen Timeout nicht verarbeitet werden.
        /// </summary>
        ServerAntwortetNichtAufDieseAnfrage,

        /// <summary>
        /// Der Server befindent sich im Wartungsmodus. ==> Anfrage ablehnen, später erneut versuchen.
        /// </summary>
        WartungsArbeiten,

        /// <summary>
        /// Verbindungsaufbau nicht notwendig: Lizenz nicht zu registrieren, Server nicht im Einsatz...
        /// </summary>
        VerbindungNichtNotwendig
    }

    /// <summary>
    /// Mögliche Ergebniswerte einer Lizenzprüfung.
    /// </summary>
    public enum LicenceValidationResult
    {
        /// <summary>
        /// Es ist ein Fehler aufgetreten.
        /// </summary>
        FehlerAufgetreten = 0,

        /// <summary>
        /// Die Anfrage ist ungültig.
        /// </summary>
        AnfrageUngueltig = 1,

        /// <summary>
        /// Testversion.
        /// </summary>
        Testversion = 2,

        /// <summary>
        /// Es wurde keine AnwendungsId mitgeschickt.
        /// </summary>
        IdFehlt = 3,

        /// <summary>
        /// Die Lizenz ist gesperrt.
        /// </summary>
        LizenzGesperrt = 4,

        /// <summary>
        /// Die Lizenzdaten sind noch nicht freigegeben.
        /// </summary>
        LizenzNichtFreigeschaltet = 5,

        /// <summary>
        /// Die Lizenzdaten sind freigegeben.
        /// </summary>
        LizenzFreigeschaltet = 6,

        /// <summary>
        /// Die Lizenz ist auf einem anderen System installiert.
        /// </summary>
        LizenzBereitsAufAnderemSystemInstalliert = 7,

        /// <summary>
        /// Die Lizenz ist unbekannt oder gesperrt
        /// </summary>
        LizenzUngueltig = 8,

        /// <summary>
        /// Die Schnittstelle ist nicht aktuell. Es kann keine Registrierung erfolgen.
        /// </summary>
        SchnittstelleIstUngueltig = 9,

        /// <summary>
        /// Lizenz ist noch nicht berechtigt, muss erst noch freigeschaltet werden.
        /// </summary>
        LizenzMussFreigeschaltetWerden,
    }

    /// <summary>
    /// Mögliche Ergebniswerte für die Programmupdate-Prüfung im RegisterResponse.
    /// </summary>
    public enum ProgramUpdateValidationResult
    {
        /// <summary>
        /// Unbekannt
        /// </summary>
        Unbekannt = 0,

        /// <summary>
        /// Es liegt eine neuere Version vor.
        /// </summary>
        UpdateVorhanden = 1,

        /// <summary>
        /// Es liegt kein Update vor.
        /// </summary>
        KeinUpdateVorhanden = 2
    }

    /// <summary>
    /// Mögliche Ergebniswerte für die Stammdatenupdate-Prüfung im RegisterResponse.
    /// </summary>
    public enum UpdateResult
    {
        /// <summary>
        /// Unbekannt
        /// </summary>
        Unbekannt,

        /// <summary>
        /// Es liegt eine neuere Version vor.
        /// </summary>
        UpdateVorhanden,

        /// <summary>
        /// Es liegt kein Update vor.
        /// </summary>
        KeinUpdateVorhanden
    }

    /// <summary>
    /// Update-Information.
    /// </summary>
    public enum UpdateKind
    {
        /// <summary>
        /// Unbekannt
        /// </summary>
        Unbekannt,

        /// <summary>
        /// Update verstrichen, muss installiert werden.
        /// </summary>
        UpdateErforderlich,

        /// <summary>
        /// Update wird zur Auswahl angeboten.
        /// </summary>
        UpdateOptional
    }
}
