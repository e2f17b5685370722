using SOLRATIA.dakota.Crypt;

using System.IO;

namespace SOLRATIA.dakota.CryptasHealth50
{
	/// <summary>
	/// Die Protokolldatei des fideAS health modular. ICryptProtokollierung (043) kennt nur die Datei der
	/// entschlüsselten Dateien (ProcFilePath); die Protokolldatei liegt im selben Verzeichnis.
	/// </summary>
	internal static class CryptProtokollierungExtensions
	{
		/// <summary>
		/// Liefert den Pfad der Protokolldatei (alle_pkcs.log im Protokollverzeichnis).
		/// </summary>
		internal static string CryptLogFileName(this ICryptProtokollierung protokollierung)
		{
			return Path.Combine(Path.GetDirectoryName(protokollierung.ProcFilePath), "alle_pkcs.log");
		}
	}
}
