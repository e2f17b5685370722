/*
 * Defines the XML layout of a collected analysis report for XmlSerializer. AnalyseDatenAlle is the
 * root, and its properties nest the other classes as child elements, attributes or lists, so
 * serializing one instance writes the whole report and deserializing rebuilds the object tree. The
 * Xml attributes fix the names independently of the property names, so existing report files stay
 * readable only while those names stay unchanged. XmlSerializer needs a public parameterless
 * constructor on every class here, and each relies on the implicit one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace SupportAssistent
{
    /// <summary>
    /// The root element is named AnalyseDaten, not after the class. [Serializable] has no effect on
    /// XmlSerializer output; only the Xml attributes shape the document.
    /// </summary>
    [XmlRoot(ElementName = "AnalyseDaten")]
    [Serializable]
    public class AnalyseDatenAlle
    {
        [XmlElement("Version")]
        public string Version { get; set; }

        [XmlElement("Anzeige")]
        public Anzeige Anzeige { get; set; }

        [XmlElement("Arbeitsspeicher")]
        public ArbeitsSpeicher ArbeitsSpeicher { get; set; }

        [XmlElement("Betriebssystem")]
        public Betriebssystem Betriebssystem { get; set; }

        [XmlElement("Computername")]
        public string ComputerName { get; set; }

        /// <summary>
        /// XmlArray plus XmlArrayItem gives a wrapper element with one child per entry, as in
        /// &lt;C-Runtimes&gt;&lt;C-Runtime Runtime="..." Version="..."/&gt;&lt;/C-Runtimes&gt;. A
        /// null list omits the wrapper, while an empty list writes an empty one.
        /// </summary>
        [XmlArray("C-Runtimes")]
        [XmlArrayItem("C-Runtime")]
        public List<Cruntime> Cruntime { get; set; }

        /// <summary>
        /// Wrapper and items share the name DOTNET, giving &lt;DOTNET&gt;&lt;DOTNET
        /// .../&gt;&lt;/DOTNET&gt;. The list reuses Cruntime, so each entry carries the same
        /// attributes, including Framework.
        /// </summary>
        [XmlArray("DOTNET")]
        [XmlArrayItem("DOTNET")]
        public List<Cruntime> Dotnet { get; set; }

        /// <summary>
        /// DateTime is a value type, so Erstelldatum is always written; if never assigned it
        /// appears as 0001-01-01T00:00:00.
        /// </summary>
        [XmlElement("Erstelldatum")]
        public DateTime ErstellDatum { get; set; }

        [XmlElement("InstallierteDrucker")]
        public InstallierteDrucker InstallierteDrucker { get; set; }

        [XmlArray("Laufwerke")]
        [XmlArrayItem("Laufwerk")]
        public List<Laufwerk> Laufwerke { get; set; }

        /// <summary>
        /// Each string becomes one &lt;Netzwerkkarte&gt; text element inside
        /// &lt;Netzwerkkarten&gt;.
        /// </summary>
        [XmlArray("Netzwerkkarten")]
        [XmlArrayItem("Netzwerkkarte")]
        public List<string> Netzwerkkarten { get; set; }

        [XmlArray("Registrierdatenbank")]
        [XmlArrayItem("Eintrag")]
        public List<Registrierdatenbank> Registrierdatenbank { get; set; }

        [XmlElement("Sicherheits-Programme")]
        public SicherheitsProgramme SicherheitsProgramme { get; set; }

        [XmlElement("Systemhersteller")]
        public string Systemhersteller { get; set; }

        [XmlElement("Systemmodell")]
        public string Systemmodell { get; set; }

        [XmlElement("TerminalServerSession")]
        public bool TerminalServerSession { get; set; }

        [XmlElement("Domain")]
        public string UserDomainName { get; set; }

        [XmlElement("Benutzer")]
        public string UserName { get; set; }

        [XmlElement("SID")]
        public string UserSid { get; set; }

        /// <summary>
        /// Both properties share VarianteDaten and differ only in the element name they map to.
        /// </summary>
        [XmlElement("dakota.ag")]
        public VarianteDaten VarianteDatenAg { get; set; }

        [XmlElement("dakota.le")]
        public VarianteDaten VarianteDatenLe { get; set; }
    }

    public class Anzeige
    {
        [XmlElement("DPI")]
        public string Dpi { get; set; }

        /// <summary>
        /// XmlElement on a list, without XmlArray, flattens it: each Monitor is written directly as
        /// a &lt;Monitor&gt; child of &lt;Anzeige&gt;, with no wrapper element.
        /// </summary>
        [XmlElement("Monitor")]
        public List<Monitor> Monitor { get; set; }
    }

    public class ArbeitsSpeicher
    {
        /// <summary>
        /// Sizes are kept as preformatted strings and written verbatim; no number parsing or unit
        /// conversion happens here.
        /// </summary>
        [XmlAttribute("Frei")]
        public string Frei { get; set; }

        [XmlAttribute("Kapazitaet")]
        public string Kapazitaet { get; set; }
    }

    public class Betriebssystem
    {
        [XmlElement("Benutzersprache")]
        public string BenutzerSprache { get; set; }

        /// <summary>
        /// Element name and property name differ; the name in the attribute, not the property,
        /// decides what existing files must contain.
        /// </summary>
        [XmlElement("BetriebssytemBenutzerSprache")]
        public string BetriebssytemSprache { get; set; }

        [XmlElement("Firewall")]
        public string Firewall { get; set; }

        [XmlElement("System-Verzeichnis")]
        public string SystemVerzeichnis { get; set; }

        [XmlElement("TEMP-Verzeichnis")]
        public string TempVerzeichnis { get; set; }

        [XmlElement("TMP-Verzeichnis")]
        public string TmpVerzeichnis { get; set; }

        [XmlElement("Version")]
        public string Version { get; set; }

        [XmlElement("Windows-Verzeichnis")]
        public string WindowsVerzeichnis { get; set; }
    }

    public class Cruntime
    {
        [XmlAttribute("Beschreibung")]
        public string Beschreibung { get; set; }

        /// <summary>
        /// Maps to attribute Groesse and is a string here, whereas Datei.DateiGroesse is a long.
        /// </summary>
        [XmlAttribute("Groesse")]
        public string DateiGroesse { get; set; }

        [XmlAttribute("Runtime")]
        public string Runtime { get; set; }

        [XmlAttribute("Version")]
        public string Version { get; set; }

        [XmlAttribute("Verzeichnis")]
        public string Verzeichnis { get; set; }

        [XmlAttribute("Framework")]
        public string Framework { get; set; }
    }

    /// <summary>
    /// All members but Inhalt are attributes, and Inhalt is a child element, so a file appears as
    /// &lt;Datei Name="..." Groesse="..." Erstellt="..."
    /// Geaendert="..."&gt;&lt;Inhalt&gt;...&lt;/Inhalt&gt;&lt;/Datei&gt;. Groesse is read back as a
    /// long, so a non-numeric value makes deserialization fail.
    /// </summary>
    public class Datei
    {
        [XmlAttribute("Groesse")]
        public long DateiGroesse { get; set; }

        [XmlAttribute("Erstellt")]
        public DateTime Erstellt { get; set; }

        [XmlAttribute("Geaendert")]
        public DateTime Geaendert { get; set; }

        [XmlElement("Inhalt")]
        public string Inhalt { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }
    }

    public class Drucker
    {
        [XmlAttribute("Standarddrucker")]
        public bool IstStandardDrucker { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }
    }

    public class EmailProgramm
    {
        [XmlAttribute("Standardprogramm")]
        public bool IstStandardProgramm { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Version")]
        public string Version { get; set; }
    }

    public class EmailProgramme
    {
        /// <summary>
        /// Flattened list: repeated &lt;Programm&gt; children directly under the owning element.
        /// </summary>
        [XmlElement("Programm")]
        public List<EmailProgramm> Programm { get; set; }
    }

    public class Installation
    {
        [XmlArray("Assemblies")]
        [XmlArrayItem("Assembly")]
        public List<MeinAssembly> Assemblies { get; set; }

        [XmlArray("FehlendeAssemblies")]
        [XmlArrayItem("Assembly")]
        public List<MeinAssembly> FehlendeAssemblies { get; set; }

        /// <summary>
        /// Without XmlArrayItem, entries take the type name and appear as &lt;Datei&gt; elements
        /// inside &lt;KonfigurationsDateien&gt;.
        /// </summary>
        [XmlArray("KonfigurationsDateien")]
        public List<Datei> KonfigurationsDateien { get; set; }

        [XmlAttribute("LizenzNummer")]
        public string LizenzNummer { get; set; }

        [XmlAttribute("System-Verzeichnis")]
        public string SystemVerzeichnis { get; set; }

        [XmlArray("Verzeichnisse")]
        [XmlArrayItem("Verzeichnis")]
        public List<Verzeichnis> Verzeichnisse { get; set; }

        [XmlArray("Zertifikate")]
        [XmlArrayItem("Zertifikat")]
        public List<Zertifikat> Zertifikate { get; set; }
    }

    public class InstallierteDrucker
    {
        [XmlElement("Drucker")]
        public List<Drucker> Drucker { get; set; }
    }

    public class KonfigurationsDatei
    {
        [XmlElement("Datei")]
        public Datei Datei { get; set; }
    }

    public class Laufwerk
    {
        [XmlAttribute("BelegterSpeicher")]
        public string BelegterSpeicher { get; set; }

        [XmlAttribute("FreierSpeicher")]
        public string FreierSpeicher { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("SpeicherKapazitaet")]
        public string SpeicherKapazitaet { get; set; }

        /// <summary>
        /// The enum is written by member name, such as Fixed or Network; reading a name that is not
        /// a DriveType member throws.
        /// </summary>
        [XmlAttribute("Typ")]
        public DriveType Typ { get; set; }

        [XmlAttribute("VerfuegbarerSpeicher")]
        public string VerfuegbarerSpeicher { get; set; }

        [XmlAttribute("VolumeLabel")]
        public string VolumeLabel { get; set; }
    }

    public class MeinAssembly
    {
        [XmlAttribute("Groesse")]
        public string DateiGroesse { get; set; }

        [XmlElement("Inhalt")]
        public string Inhalt { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Version")]
        public string Version { get; set; }

        [XmlAttribute("Verzeichnis")]
        public string Verzeichnis { get; set; }
    }

    public class Monitor
    {
        [XmlAttribute("Aufloesung")]
        public string Aufloesung { get; set; }

        [XmlAttribute("Typ")]
        public string Typ { get; set; }
    }

    public class Registrierdatenbank
    {
        [XmlAttribute("Schluessel")]
        public string Schluessel { get; set; }

        [XmlAttribute("Schluesselname")]
        public string Schluesselname { get; set; }

        /// <summary>
        /// Kept as a string, so whatever text was stored is written and read back unchanged, not
        /// parsed as a bool.
        /// </summary>
        [XmlAttribute("Vorhanden")]
        public string Vorhanden { get; set; }

        [XmlAttribute("Wert")]
        public string Wert { get; set; }
    }

    public class SicherheitsProgramme
    {
        /// <summary>
        /// Each string becomes a flattened &lt;Programm&gt; text element directly under
        /// &lt;Sicherheits-Programme&gt;.
        /// </summary>
        [XmlElement("Programm")]
        public List<string> Name { get; set; }
    }

    public class VarianteDaten
    {
        /// <summary>
        /// Gives &lt;Installationen&gt;&lt;Installation .../&gt;&lt;/Installationen&gt; under the
        /// element chosen by the owning property, dakota.ag or dakota.le.
        /// </summary>
        [XmlArray("Installationen")]
        [XmlArrayItem("Installation")]
        public List<Installation> InstallationsDaten { get; set; }
    }
}
