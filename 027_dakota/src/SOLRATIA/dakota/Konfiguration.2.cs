using System.Collections.Generic;
using System.IO;
using Solratia.dakota.Crypt;

namespace Solratia.dakota
{
    /// <summary>
    /// Interface welches die Werte eines Datenmedim lesen bzw. setzen kann (z.B. Inifile-Werte bzw. XML-Elemente)
    /// </summary>
    public interface IGetSetValue
    {
        /// <summary>
        /// Gibt den Datenmediumtype zurück (Ini-Datei, Xml-Datei, ...)
        /// </summary>
        KonfigurationsTyp KonfigurationsTyp { get; }

        /// <summary>
        /// Werte setzen
        /// </summary>
        /// <param name="file">Name der Datei</param>
        /// <param name="section">Name der Section</param>
        /// <param name="key">Name des Schlüssels</param>
        /// <param name="value">Wert</param>
        /// <param name="err">Fehlermeldung</param>
        bool SetValue(string file, string section, string key, string value, out string err);

        /// <summary>
        /// Wert lesen
        /// </summary>
        /// <param name="file">Name der Datei</param>
        /// <param name="section">Name der Section</param>
        /// <param name="key">Name des Schlüssels</param>
        /// <param name="err">Fehlermeldung</param>
        string GetValue(string file, string section, string key, out string err);

        /// <summary>
        /// Liefert alle Keys einer Section
        /// </summary>
        IEnumerable<string> GetAllChilddrenFromParent(string file, string parent, out string err);
    }

    /// <summary>
    /// Interface zur Ermittlung des Systemverzeichnisses (DAKO_SYS)
    /// </summary>
    public interface IGetSystemVerzeichnis
    {
        /// <summary>
        /// Die Variante der Anwendung: Normal, Kontrollrechner, dVS oder OSCI light (Informationsweiterleitung od. Informationscenter)
        /// </summary>
        Variante.DakotaVariante Variante { get; }

        /// <summary>
        /// Fehler 
        /// </summary>
        string ErrorText { get; }

        /// <summary>
        /// Ist die Anwendung benutzerbezogen
        /// </summary>
        bool IsUserRelated { get; }

        /// <summary>
        /// Installationstyp (einzelplatz, netwerkweit, global)
        /// </summary>
        KonfigurationCore.InstallationType InstallationsTyp();

        /// <summary>
        /// Pfad des Systemverzeichnisses (DAKO_SYS)
        /// </summary>
        string Path { get;}
    }


    /// <summary>
    /// Typ der Konfigurationsdatei
    /// </summary>
    public enum KonfigurationsTyp
    {
        /// <summary>
        /// Unbekannter Datenmedinumtype
        /// </summary>
        Unbekannt,

        /// <summary>
        /// Ini-Datei
        /// </summary>
        Ini,

        /// <summary>
        /// Xml-Datei
        /// </summary>
        Xml
    }
}
