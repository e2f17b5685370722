using System;
using System.Collections.Generic;
using Crypt;
using DakotaConstant;

namespace Solratia.dakota
{
	/// <summary>
	/// Ergebnis einer Prüffunktion
	/// </summary>
	[Serializable]
	public class eXTraResponse : ICloneable
	{
		/// <summary>
		/// Getter-Methode für den ResponseErgebnis
		/// </summary>
		/// <returns>enum ResponseTyp mit dem ResponseTyp der Response-Datei</returns>
		public DakotaConstant.eXTra.ResponseTyp ResponseErgebnis { get; set; }

		/// <summary>Id der Request-Datei</summary>
		public string RequestId { get; set; }

		/// <summary>Id der Response-Datei</summary>
		public string ResponseId { get; set; }

		/// <summary>Absender-ID der Datei</summary>
		public string AbsenderId { get; set; }

		/// <summary>Absender-Name der Datei</summary>
		public string AbsenderName { private get; set; }

		/// <summary>Empfänger-ID der Datei</summary>
		public string EmpfaengerId { get; set; }

		/// <summary>Empfänger-Name der Datei</summary>
		public string EmpfaengerName { private get; set; }

		/// <summary>Gewichtetes höchstes Fehler- bzw. Warnungstyp</summary>
		public DakotaConstant.eXTra.ReportTyp ReportHighestWeight { private get; set; }

		/// <summary>Liste mit allen Reports (Warnungen, Fehler, Bemerkungen)</summary>
		public List<ReportFlags> ReportFlags { get; set; }

		/// <summary>Liste der Packages aus der Response Datei</summary>
		public List<Package> Packages { get; set; }

		/// <summary>Grund des Technischen Fehlers</summary>
		public DakotaConstant.eXTra.FehlerReasons Reason { get; set; }

		/// <summary>Wert für die euBP Transformation</summary>
		public string euBPTransformedData { get; set; }

		/// <summary>Wert für den euBP Test</summary>
		public string euBPTestIndicator { get; set; }

		/// <summary>Übersich der aktiven euBP Transport-PlugIns</summary>
		public eXTraeuBP.PlugIns euBPTransportPlugIns { get; set; }

		/// <summary>Ob es sich um einen Testfall handelt</summary>
		public bool IsTestData { get; set; }

		/// <summary>Ob es sich um eine G131-Response handelt</summary>
		public bool IsG131 { get; set; }

		/// <summary>
		///  Die Methode zur Implementierung des ICloneable – Interface
		/// </summary>
		/// <returns> Eine flache Kopie eines Objektes</returns>
		public object Clone()
		{
			// MemberwiseClone makes a shallow copy of the runtime type. Value fields such as
			// ResponseErgebnis, Reason, IsTestData and IsG131 are copied, and so are the values
			// behind the private getters. The ReportFlags and Packages lists are not copied: the
			// clone and the original point to the same List instances, and to the same ReportFlags
			// and Package objects inside them. Adding, removing or editing an entry through either
			// object is therefore visible through the other. Assigning a new list or a new string
			// to a property of the clone leaves the original unchanged, because only the reference
			// held by the clone is replaced. Strings such as RequestId and euBPTransformedData are
			// immutable, so sharing them between copies has no side effects. A caller that needs
			// independent report or package lists has to copy those lists, and the objects in
			// them, itself after calling Clone.
			return this.MemberwiseClone();
		}
	}

	/// <summary>
	/// Bemerkung, Warnung oder Fehler der Response-Datei
	/// </summary>
	[Serializable]
	public class ReportFlags
	{
		/// <summary>Getter-Methode für den Wert des höchsten Fehlers bzw. höchsten Report</summary>
		/// <returns>enum ReportTyp mit der Gewichtung des Reports</returns>
		public DakotaConstant.eXTra.ReportTyp Weight { get; set; }

		/// <summary>Getter-Methode für den Code eines Reports</summary>
		/// <returns>string mit dem Report-Code</returns>
		public string Code { get; set; }

		/// <summary>Getter-Methode für den Text eines Reports</summary>
		/// <returns>string mit dem Report-Text</returns>
		public string Text { get; set; }
	}

	/// <summary>
	/// Die Klasse repräsentiert ein eXTra-Package der Response-Datei
	/// </summary>
	[Serializable]
	public class Package
	{

		/// <summary>Die PackageNummer</summary>
		public int PackageNummer { get; set; }

		/// <summary>Id der Request-Datei</summary>
		public string RequestId { get; set; }

		/// <summary>Id der Response-Datei</summary>
		public string ResponseId { get; set; }

		/// <summary>Absender-ID der Datei</summary>
		public string AbsenderId { get; set; }

		/// <summary>Empfänger-ID der Datei</summary>
		public string EmpfaengerId { get; set; }

		/// <summary>Empfänger-Name der Datei</summary>
		public string EmpfaengerName { private get; set; }

		/// <summary>Gewichtetes höchstes Fehler- bzw. Warnungstyp</summary>
		public DakotaConstant.eXTra.ReportTyp ReportHighestWeight { private get; set; }

		/// <summary>Liste mit allen Reports (Warnungen, Fehler, Bemerkungen)</summary>
		public List<ReportFlags> ReportFlags { get; set; }

		/// <summary>der Base64 Decocierten chat-Sequenz der Package; 1:1 , kann auch Binärinformation enthalten</summary>
		public string Base64CharSequence { get; set; }

		/// <summary>Der Name der Datei, ggf. Pfad und Extension</summary>
		public string DateiName { get; set; }

		/// <summary>Dateifolgenummer der Datei bei segmentierten Übertragungen, sonst 1</summary>
		public string DateifolgeNummer { get; set; } 

		/// <summary>Das Verschlüsselungsverfahren das zur Anwendung kam, Angabe im Header möglich, gilt für alle Files im Package</summary>
		public EncryptionType Verschluesselungsverfahren { get; set; }

		/// <summary>Das Kompressionsverfahren das zur Anwendung kam, Angabe im Header möglich, gilt für alle Packages im Header</summary>
		public Kompressionsverfahren Kompressionsverfahren { get; set; }

		/// <summary>Ist es eine Rückmelde- bzw. Reportdatei?</summary>
		public bool IstRueckmeldeDatei { get; set; }

		/// <summary>Das, ist des ein technischer Fehler?</summary>
		public bool IstTechnischerFehler { get; set; }

		/// <summary>dataType, Der DatenTyp für den XNDS-Payload</summary>
		public string DataType { get; set; }

		/// <summary>Kodierung für den XNDS Payload</summary>
		public string Encoding { get; set; }
	}
}
