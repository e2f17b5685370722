using System.Collections.Generic;

namespace SOLRATIA.dakota
{
	/// <summary>
	/// Definiert den Konfigurationstyp der gesetzt werden soll
	/// </summary>
	public enum KonfigurationsTyp
	{
		/// <summary>
		/// Unbekannt
		/// </summary>
		Unbekannt = 0,
		/// <summary>
		/// Ini-Datei
		/// </summary>
		Ini = 1,
		/// <summary>
		/// XML-Datei
		/// </summary>
		Xml = 2
	}
	/// <summary>
	/// Schreiben und Lesen von Konfigurationsdateien
	/// </summary>
	public interface IGetSetValue
	{
		/// <summary>
		/// Konfigurationstyp der gesetzt werden soll
		/// </summary>
		KonfigurationsTyp KonfigurationsTyp { get; }
		/// <summary>
		/// Schreibe einen Wert
		/// </summary>
		/// <param name="file">Datei, die bearbeitet wird (absoluter Pfad)</param>
		/// <param name="section">Bereich, der bearbeitet wird</param>
		/// <param name="key">Schlüssel, der bearbeitet wird</param>
		/// <param name="value">Wert der bearbeitet wird</param>
		/// <param name="err">Fehlertext der zurück gegeben wird</param>
		/// <returns>Rückkehrwert ob die Aktion funktioniert hat</returns>
		bool SetValue(string file, string section, string key, string value, out string err);
		/// <summary>
		/// Lese einen Wert
		/// </summary>
		/// <param name="file">Datei, die bearbeitet wird (absoluter Pfad)</param>
		/// <param name="section">Bereich, der bearbeitet wird</param>
		/// <param name="key">Schlüssel, der bearbeitet wird</param>
		/// <param name="err">Fehlertext der zurück gegeben wird</param>
		/// <returns>Rückkehrwert ob die Aktion funktioniert hat</returns>
		string GetValue(string file, string section, string key, out string err);
		/// <summary>
		/// Lese alle Sektions aus der übergebenen Datei
		/// </summary>
		/// <param name="file">Datei, die bearbeitet wird (absoluter Pfad)</param>
		/// <param name="parent">Die Sektion deren Sektions zurück gegeben werden soll</param>
		/// <param name="err">Fehlertext der zurück gegeben wird</param>
		IEnumerable<string> GetAllChilddrenFromParent(string file, string parent, out string err);
	}
}
