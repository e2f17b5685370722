using System;
using System.Collections.Generic;

using System.Linq;

using System.Xml.Serialization;
using SOLRATIA.dakota.Konstanten;

using System.IO;

using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;

namespace SOLRATIA.dakota.Stammdaten
{
	/// <summary>
	/// Konfigurationsdatei-Inhalt für DsrvExtraSetting.xml
	/// </summary>
	public class DsrvExtraSetting : KonfigurationBase.KonfigurationBase
	{
		/// <summary>
		/// constructor
		/// </summary>
		public DsrvExtraSetting(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper) : base(getSystemVerzeichnis, helper)
		{
			ProcedureSettings = new List<DsrvTransportHeaderProcedureSetting>();
		}

		#region Eigenschaften

		/// <summary>
		/// Stellt für den XML-Knoten "TransportHeader" die Daten zur Verfügung.
		/// </summary>
		public List<DsrvTransportHeaderProcedureSetting> ProcedureSettings { get; private set; }
		#endregion

		#region public Methoden

		/// <summary>
		/// Einlesen der in der übegebenen Datei enthaltenen Konfigurationseinstellungen.
		/// </summary>
		/// <param name="datei">Vollständige Pfadangabe der einzulesenden Datei.
		/// Falls kein Pfad angegeben wurde, wird die Datei im <see cref="IGetSystemVerzeichnis.ConfigDir" /> gelesen.
		/// Wenn der Dateiname nicht angegeben ist, wird mit <see cref="GetDefaultConfigFileName "/> der Standard-Dateiname ermittelt.</param>
		/// <param name="err">Rückgabe von Fehlermeldungen</param>
		/// <returns>true wenn es funktioniert hat.</returns>
		public bool GetConfiguration(string datei, out string err)
		{
			err = string.Empty;

			// Only the AG variant reads this file. Other variants return success with the
			// constructor's empty list, so every lookup yields an empty string.
			if (GetSystemVerzeichnis.Variante.VarianteTyp != Variante.DakotaVariante.AG)
			{
				return true;
			}

			if (!SetConfigurationFile(datei, Konfigurationsdatei, AccessType.Read, out string tmpDateiname, out err))
			{
				// Die Datei ist optional
				if (string.IsNullOrWhiteSpace(tmpDateiname) || !File.Exists(tmpDateiname))
				{
					err = string.Empty;

					ProcedureSettings = new List<DsrvTransportHeaderProcedureSetting>
					{
						new DsrvTransportHeaderProcedureSetting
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
						}
					};

					return true;
				}

				return false;
			}

			Konfigurationsdatei = tmpDateiname;

			object xmlObject = null;
			// A successful read that still yields null is treated as a failure, with a fallback
			// message when the reader left err empty.
			if (!new XmlHelper(Helper).ReadFile(Konfigurationsdatei, typeof(DsrvTransportHeaderSetting), out xmlObject, out err) || xmlObject == null)
			{
				if (string.IsNullOrWhiteSpace(err))
				{
					err = "xmlObject ist NULL!";
				}
				return FailWithConfigError(Konfigurationsdatei, ref err, AccessType.Read);
			}
			GetProcedureValue((DsrvTransportHeaderSetting)xmlObject);

			return true;
		}

		/// <summary>
		/// Liefert den Verfahren zu der Schnittstelle.
		/// </summary>
		/// <param name="verfahrensKennung">Kennung des Verfahren</param>
		/// <param name="dateiTyp">Dateityp der Nachricht</param>
		/// <returns>Verfahren, falls die Schnittstelle oder der Eintrag "*" vorhanden ist, sonst ein leerer String</returns>
		public string GetTransportHeaderProcedure(string verfahrensKennung, DakotaConstant.FileType dateiTyp)
		{
			// An exact identifier match takes precedence over the "*" wildcard entry, and the
			// comparison is case-sensitive.
			DsrvTransportHeaderProcedureSetting procedureSetting =
				ProcedureSettings.FirstOrDefault(x => x.Kennung == verfahrensKennung);
			if(procedureSetting == null)
			{
				procedureSetting = ProcedureSettings.FirstOrDefault(x => x.Kennung == "*");
			}
			if(procedureSetting == null)
			{
				return string.Empty;
			}

			// File types other than NutzdatenDatei, ExtraStatusabfrage and ExtraQuittung, and a missing child element,
			// both give an empty string.
			string value = dateiTyp switch
			{
				DakotaConstant.FileType.NutzdatenDatei => procedureSetting.Meldung?.Procedure ?? string.Empty,
				DakotaConstant.FileType.ExtraStatusabfrage => procedureSetting.Anfrage?.Procedure ?? string.Empty,
				DakotaConstant.FileType.ExtraQuittung => procedureSetting.Quittung?.Procedure ?? string.Empty,
				_ => string.Empty
			};

			return value;
		}

		#endregion

		#region protected Methoden

		/// <summary>
		/// Gibt den defaultwert für den eintrag zurück
		/// </summary>
		/// <returns></returns>
		protected override string GetDefaultConfigFileName()
		{
			return Path.Combine(SystemVerzeichnis, "DSRVExtra.xml");
		}

		#endregion

		#region privates Methoden

		/// <summary>
		/// Ermittelt die Schnittstellen-Werte zu der Procedure/Schnittstelle aus dem XML.
		/// </summary>
		/// <param name="xmlObject">XmlObject, in dem die Konfigurations-Inhalte stehen</param>
		private void GetProcedureValue(DsrvTransportHeaderSetting xmlObject)
		{
			// Replaces the list so that rereading never accumulates entries.
			ProcedureSettings.Clear();
			foreach (DsrvTransportHeaderProcedureSetting procedureSetting in xmlObject.ProcedureSettings)
			{
				// An attribute such as Kennung="A;B,C" yields three entries that share the same
				// value objects. Empty parts from "A;;B" become entries with an empty identifier,
				// and spaces are kept.
				foreach (string procedureKennung in procedureSetting.Kennung.Split(';', ',').ToList())
				{
					DsrvTransportHeaderProcedureSetting settingEintrag = new DsrvTransportHeaderProcedureSetting
					{
						Kennung = procedureKennung,
						Meldung = procedureSetting.Meldung,
						Anfrage = procedureSetting.Anfrage,
						Quittung = procedureSetting.Quittung,
					};

					ProcedureSettings.Add(settingEintrag);
				}
			}
		}


		#endregion

	}

	/// <summary>
	/// hält die Information über eine Schnittstelle, welches Verfahren mitgesendet werden soll
	/// </summary>
	[XmlRoot(ElementName = "TransportHeader")]
	public class DsrvTransportHeaderSetting
	{
		#region Eigenschaften für die XML-Serialisierung

		/// <summary>
		/// Repeated &lt;Verfahren&gt; elements deserialize directly into this list, with no
		/// wrapping element.
		/// </summary>
		[XmlElement(ElementName = "Verfahren")]
		public List<DsrvTransportHeaderProcedureSetting> ProcedureSettings { get; set; }
		= new List<DsrvTransportHeaderProcedureSetting>();
		#endregion
	}

	/// <summary>
	/// Child elements missing from the XML keep their default of a value with an empty Procedure,
	/// so the lookup's null checks only matter when null is assigned explicitly.
	/// </summary>
	public class DsrvTransportHeaderProcedureSetting
	{
		#region Eigenschaften für die XML-Serialisierung

		[XmlAttribute]
		public string Kennung { get; set; } = string.Empty;
		
		[XmlElement(ElementName = "Meldung")]
		public DsrvTransportHeaderProcedureValue Meldung { get; set; }
		= new DsrvTransportHeaderProcedureValue();
		
		[XmlElement(ElementName = "Anfrage")]
		public DsrvTransportHeaderProcedureValue Anfrage { get; set; }
		= new DsrvTransportHeaderProcedureValue();
		
		[XmlElement(ElementName = "Quittung")]
		public DsrvTransportHeaderProcedureValue Quittung { get; set; }
		= new DsrvTransportHeaderProcedureValue();
		#endregion
	}

	public class DsrvTransportHeaderProcedureValue
	{
		#region Eigenschaften für die XML-Serialisierung

		[XmlElement(ElementName = "Procedure")]
		public string Procedure { get; set; } = string.Empty;
		#endregion
	}
}
