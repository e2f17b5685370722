using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using SOLRATIA.dakota.Base64;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.StringHelper;
using Crypt = SOLRATIA.dakota.Crypt.Crypt;

namespace SOLRATIA.dakota
{
	/// <summary>
	/// Implementation der Schnittstelle zur eXTra-XML-Dienstleistungsschnittstelle zum
	/// Versand von Nutzdaten an den Zuständigen Träger eines Versicherten der
	/// Deutshen Rentenversicherung.
	/// </summary>
	public partial class eXTraDsvv
	{
		#region private

		/// <summary>
		/// Gibt zu einem übergebenen Scenario-Enum den Scenario-String zurück.
		/// </summary>
		/// <param name="scenarioEnum">Scenario-Enum ohne Default-Werte</param>
		/// <returns>Scenario-String oder String.Empty</returns>
		private string GetScenario(ScenarioEnum scenarioEnum)
		{
			// Only the two scenarios used by the request builders are mapped; any other value
			// yields an empty string, which is then written as an empty Scenario element.
			switch (scenarioEnum)
			{
				case ScenarioEnum.RequestWithAcknowledgement:
					return "http://www.extra-standard.de/scenario/request-with-acknowledgement";

				case ScenarioEnum.RequestWithResponse:
					return "http://www.extra-standard.de/scenario/request-with-response";
			}

			return string.Empty;
		}

		/// <summary>
		/// Gibt zu einem übergebenen Kompressionsvarfahren-Enum den entsprechenden Wert der
		/// eXTra Spezifikation zurück.
		/// </summary>
		/// <param name="kompressionsverfahren">Kompressionsverfahren-Enum</param>
		/// <returns>eXTra Kompressionsverfahren oder String.Empty</returns>
		private string GetCompression(Konstanten.Kompressionsverfahren kompressionsverfahren)
		{
			// Maps the compression enum to the URI written into the Algorithm id attribute; an
			// unmapped value such as undefiniert yields an empty id.
			switch (kompressionsverfahren)
			{
				case Konstanten.Kompressionsverfahren.KN:
					return "http://www.extra-standard.de/transforms/compression/NONE";
                case Konstanten.Kompressionsverfahren.KZ:
					return "http://www.extra-standard.de/transforms/compression/ZIP";
                case Konstanten.Kompressionsverfahren.KG:
					return "http://www.extra-standard.de/transforms/compression/GZIP";
                case Konstanten.Kompressionsverfahren.KJ:
					return "http://www.extra-standard.de/transforms/compression/JET";
			}
			return string.Empty;
		}

		/// <summary>
		/// Ermittelt zu einem übergebenen eXTra-Kompressionsverfahren-Wert den entsprechenden
		/// Kompressionsverfahren-Enum.
		/// </summary>
		/// <param name="kompressionsVerfahrenUri">eXTra-Kompressionsverfahren-Wert</param>
		/// <returns>Kompressionsverfahren-Enum</returns>
		private Konstanten.Kompressionsverfahren GetCompression(string kompressionsVerfahrenUri)
		{
			// Matching is by suffix, so only the last URI segment counts. The order matters: GZIP
			// must be tested before ZIP, because "…/GZIP" also ends with "ZIP" and would otherwise
			// be read as KZ.
			if (kompressionsVerfahrenUri.EndsWith("NONE", StringComparison.OrdinalIgnoreCase)) return Konstanten.Kompressionsverfahren.KN;
            if (kompressionsVerfahrenUri.EndsWith("GZIP", StringComparison.OrdinalIgnoreCase)) return Konstanten.Kompressionsverfahren.KG;
			if (kompressionsVerfahrenUri.EndsWith("ZIP", StringComparison.OrdinalIgnoreCase))  return Konstanten.Kompressionsverfahren.KZ;
            if (kompressionsVerfahrenUri.EndsWith("JET", StringComparison.OrdinalIgnoreCase))  return Konstanten.Kompressionsverfahren.KJ;

			//Fehler
            return Konstanten.Kompressionsverfahren.undefiniert;
		}

		/// <summary>
		/// Gibt zu einem übergebenen Verschlüsselungsverfahren-Enum den entsprechenden Wert der
		/// eXTra Spezifikation zurück.
		/// </summary>
		/// <param name="verschluesselungsverfahrenEnum">Verschlüsselungsverfahren-Enum</param>
		/// <returns>eXTra Verschlüsselungsverfahren oder String.Empty</returns>
		private string GetEncryption(VerschluesselungsverfahrenEnum verschluesselungsverfahrenEnum)
		{
			// Maps the encryption enum to its URI; undefiniert or any other value yields an empty
			// string.
			switch (verschluesselungsverfahrenEnum)
			{
                case VerschluesselungsverfahrenEnum.VN:
					return "http://www.extra-standard.de/transforms/encryption/NONE";
                case VerschluesselungsverfahrenEnum.V7:
					return "http://www.extra-standard.de/transforms/encryption/PKCS7";
				case VerschluesselungsverfahrenEnum.VP:
					return "http://www.extra-standard.de/transforms/encryption/PEM";
			}
			return string.Empty;
		}

		/// <summary>
		/// Ermittelt zu einem übergebenen eXTra-Verschlüsselungsverfahren-Wert den entsprechenden
		/// Verschlüsselungsverfahren-Enum.
		/// </summary>
		/// <param name="verschluesselungsVerfahrenUri">eXTra-Verschlüsselungsverfahren-Wert</param>
		/// <returns>Verschlüsselungsverfahren-Enum</returns>
		private VerschluesselungsverfahrenEnum GetEncryption(string verschluesselungsVerfahrenUri)
		{
            // Matching is by suffix, case-insensitive. "PKCS7" and "PEM" do not overlap, so the
            // order of these checks does not change the result.
            if (verschluesselungsVerfahrenUri.EndsWith("NONE", StringComparison.OrdinalIgnoreCase)) return VerschluesselungsverfahrenEnum.VN;
            if (verschluesselungsVerfahrenUri.EndsWith("PKCS7", StringComparison.OrdinalIgnoreCase)) return VerschluesselungsverfahrenEnum.V7;
			if (verschluesselungsVerfahrenUri.EndsWith("PEM", StringComparison.OrdinalIgnoreCase)) return VerschluesselungsverfahrenEnum.VP;

			//Fehler
            return VerschluesselungsverfahrenEnum.undefiniert;
		}
		#endregion

		#region öffentliche Methoden
		/// <summary>
		/// Gibt zu einer eindeutig zuordnungsfähigen Id eine für Requests unbedingt zu verwendende Request-ID zurück
		/// </summary>
		/// <param name="id">eindeutig zuordnungsfähige Id</param>
		/// <returns>Request-ID</returns>
		public string GetRequestId(string id)
		{
			//Aktuelles Datum und Uhrzeit mit 7-stelligem Sekundenbruchteil
			return string.Format(StringHelper.StringHelper.FormatProvider, "{0}-{1:yyyyMMddHHmmssfffffff}", id, DateTime.Now);
		}
		#endregion

		#region Lesen der Quittungsdatei

		#region Gültigkeitsprüfungen

		/// <summary>
		/// Prüft den in einer Response enthaltenen Senderpart.
		/// </summary>
		/// <param name="absender">eXTra Senderpart</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn der Senderpart hinnehmbar ist</returns>
		private bool ResponseAbsenderGueltig(Absender absender, out string err)
		{
			// Only the presence of a non-empty SenderId is checked; its format is not validated on
			// the response side.
			err = string.Empty;

			if (absender == null)
			{
				err = "Der Absender wurde nicht angegeben!";
				return false;
			}

			if (string.IsNullOrEmpty(absender.SenderId))
			{
				err = "Die Id des Absender wurde nicht angegeben!";
				return false;
			}
			return true;
		}
		/// <summary>
		/// Prüft den in einer Response enthaltenen Empfängerpart.
		/// </summary>
		/// <param name="empfaenger">eXTra Empfängerpart</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn der Empfängerpart hinnehmbar ist</returns>
		private bool ResponseEmpfaengerGueltig(Empfaenger empfaenger, out string err)
		{
			err = string.Empty;
			if (empfaenger == null)
			{
				err = "Der Empfänger wurde nicht angegeben!";
				return false;
			}

			if (string.IsNullOrEmpty(empfaenger.ReceiverId))
			{
				err = "Die Id des Empfängers wurde nicht angegeben!";
				return false;
			}
			return true;
		}
		/// <summary>
		/// Prüft den in einer Response enthaltenen ResponseDetails-Part.
		/// </summary>
		/// <param name="responseDetails">eXTra ResponseDetailspart</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn der ResponseDetails-Part hinnehmbar ist</returns>
		private bool ResponseDetailsGueltig(ResponseDetails responseDetails, out string err)
		{
			// err is not set before the first check, so every path below assigns it before
			// returning, either directly or through ReponseReportGueltig.
			if (responseDetails == null)
			{
				err = "Die Responsedetails wurden nicht angegeben!";
				return false;
			}

			// Only the ResponseId wrapper object is checked for null; its Value may still be
			// empty.
			if (responseDetails.ResponseId == null)
			{
				err = "Die ResponseId der Responsedetails wurden nicht angegeben!";
				return false;
			}

			if (!ReponseReportGueltig(responseDetails.Report, out err)) return false;

			return true;
		}

		/// <summary>
		/// Prüft den in einer Response enthaltenen Package-Plug-Ins-Part.
		/// </summary>
		/// <param name="plugIns">eXTra PackagePlugIns-Part</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn der Package-Plug-Ins-Part hinnehmbar ist</returns>
		private bool ResponsePackagePlugInsGueltig(PlugIns plugIns, out string err)
		{
			err = string.Empty;

			// Missing plug-ins or missing DataTransforms count as valid. The statusabfrage mapping
			// then falls back to KN and VN for such packages.
			if (plugIns?.DataTransforms == null) return true;

			if (plugIns.DataTransforms.Compression == null)
			{
				err = "Die Compression des DataTransforms des PackagePlugIns wurde nicht angegeben!";
				return false;
			}
			if (plugIns.DataTransforms.Compression.Algorithmus == null)
			{
				err = "Der Algorithmus der Compression des DataTransforms des PackagePlugIns wurde nicht angegeben!";
				return false;
			}
			if (string.IsNullOrEmpty(plugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId))
			{
				err = "Die Id des Algorithmus der Compression des DataTransforms des PackagePlugIns wurde nicht angegeben!";
				return false;
			}
			var kompressionsVerfahren = GetCompression(plugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId);

            // Only NONE and ZIP compression are accepted. GZIP, JET and unknown URIs are rejected
            // by the default branch, even though GetCompression can recognise them.
            switch (kompressionsVerfahren)
			{
                case Konstanten.Kompressionsverfahren.KN: //NONE
                case Konstanten.Kompressionsverfahren.KZ: //ZIP
					if (plugIns.DataTransforms.Encryption == null)
					{
						err = "Die Encryption des DataTransforms des PackagePlugIns wurde nicht angegeben!";
						return false;
					}
					if (plugIns.DataTransforms.Encryption.Algorithmus == null)
					{
						err = "Der Algorithmus der Encryption des DataTransforms des PackagePlugIns wurde nicht angegeben!";
						return false;
					}
					if (string.IsNullOrEmpty(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId))
					{
						err = "Die Id des Algorithmus der Encryption des DataTransforms des PackagePlugIns wurde nicht angegeben!";
						return false;
					}
					var verschluesselungsVerfahren = GetEncryption(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
					// Only NONE and PKCS7 encryption are accepted; PEM is recognised by
					// GetEncryption but rejected here.
					switch (verschluesselungsVerfahren)
					{
						case VerschluesselungsverfahrenEnum.VN: //NONE
						case VerschluesselungsverfahrenEnum.V7: //PKCS7
							break;
						default:
							err = string.Format(StringHelper.StringHelper.FormatProvider, "Der Algorithmus \"{0}\" der Encryption wird nicht unterstützt!", Helper.GetLastPartOfUrl(plugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId));
							return false;
					}

					if (plugIns.DataSource == null)
					{
						err = "Die DataSource des PackagePlugIns wurde nicht angegeben!";
						return false;
					}
					if (plugIns.DataSource.DataContainer == null)
					{
						err = "Der DataContainer des DataSource des PackagePlugIns wurde nicht angegeben!";
						return false;
					}
					if (string.IsNullOrEmpty(plugIns.DataSource.DataContainer.Name))
					{
						err = "Der Name im DataContainer des PackagePlugIns wurde nicht angegeben!";
						return false;
					}
					// At least 11 characters are required because the reader takes Substring(0,5)
					// and Substring(5,6) from this name. For example, "ABCDE000123" gives prefix
					// "ABCDE" and sequence number "000123".
					if (plugIns.DataSource.DataContainer.Name.Length < 11)
					{
						err = string.Format(StringHelper.StringHelper.FormatProvider, "Der Name \"{0}\" im DataContainer des PackagePlugIns ist zu kurz!", plugIns.DataSource.DataContainer.Name);
						return false;
					}

					break;
				default:
					err = string.Format(StringHelper.StringHelper.FormatProvider, "Der Algorithmus \"{0}\" der Compression wird nicht unterstützt!", Helper.GetLastPartOfUrl(plugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId));
					return false;
			}

			return true;
		}

		/// <summary>
		/// Prüft den in einer Response enthaltenen Report-Part.
		/// </summary>
		/// <param name="report">eXTra Report-Part</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn der Report-Part hinnehmbar ist</returns>
		private static bool ReponseReportGueltig(Report report, out string err)
		{
			// The report is required for every response header and package header that passes
			// through ResponseDetailsGueltig.
			err = string.Empty;

			if (report == null)
			{
				err = "Der Report wurde nicht angegeben!";
				return false;
			}

			// HighestWeight must be non-empty because GetReportEnum calls EndsWith on it later,
			// which would throw on null.
			if (string.IsNullOrEmpty(report.HighestWeight))
			{
				err = "Das HighestWeight zum Report ist leer!";
				return false;
			}

			if (report.ReportFlags == null)
			{
				err = "Die Flags zum Report wurden nicht angegeben!";
				return false;
			}

			// An empty flag array is rejected, so every accepted report has at least one flag.
			if (report.ReportFlags.Length == 0)
			{
				err = "Die Flags zum Report sind leer!";
				return false;
			}

			for (var i = 0; i < report.ReportFlags.Length; i++)
			{
				var flag = report.ReportFlags[i];
				// flag itself is dereferenced without a null check, so a null array element would
				// throw here.
				if (string.IsNullOrEmpty(flag.Code))
				{
					err = string.Format(StringHelper.StringHelper.FormatProvider, "Der Code des {0}.Flags des Reports ist leer!", i + 1);
					return false;
				}

				if (string.IsNullOrEmpty(flag.Text))
				{
					err = string.Format(StringHelper.StringHelper.FormatProvider, "Der Text des {0}.Flags des Reports ist leer!", i + 1);
					return false;
				}
			}

			return true;
		}
		#endregion

		/// <summary>
		/// Wandelt einen String (fehlerbehafteter Bericht) in einen eXTraDsvv.ReportEnum um.
		/// </summary>
		/// <param name="weight">Report-String</param>
		/// <returns>Report-Enum</returns>
		private ReportEnum GetReportEnum(string weight)
		{
			// Matching is by suffix, so both a bare "OK" and a URI ending in "/OK" are accepted.
			// Any other ending maps to UnbekannterFehler. weight must not be null.
			if (weight.EndsWith("OK", StringComparison.OrdinalIgnoreCase))      return ReportEnum.Ok;

			if (weight.EndsWith("INFO", StringComparison.OrdinalIgnoreCase))    return ReportEnum.Information;

			if (weight.EndsWith("WARNING", StringComparison.OrdinalIgnoreCase)) return ReportEnum.Warnung;

			if (weight.EndsWith("ERROR", StringComparison.OrdinalIgnoreCase))   return ReportEnum.Fehler;

			return ReportEnum.UnbekannterFehler;
		}
		#endregion

		#region Transportdaten

		/// <summary>
		/// Prüft die Transportdaten, die zusätzlich eine Kontakt-E-Mail-Adresse enthalten.
		/// </summary>
		/// <param name="transportDaten">TrandportDaten plus E-Mail</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Transportdaten zusätzlich E-Mailadressen-Daten hinnehmbar sind</returns>
		private static bool TransportDatenSendenGueltig(TransportDaten transportDaten, out string err)
		{
			// The base checks come first, so that transportDaten is known to be non-null before
			// KontaktEmailAdresse is read.
			if (!TransportDatenGueltig(transportDaten, out err)) return false;

			// Only null is rejected here. The constructor of TransportDaten always creates an
			// instance, so this only fails if a caller sets the property to null explicitly.
			if (transportDaten.KontaktEmailAdresse == null)
			{
				err = "Die Kontakt-E-Mail-Adresse wurde nicht übergeben!";
				return false;
			}
			return true;
		}

        /// <summary>
        /// Prüft die Transportdaten ohne Kontakt-E-Mail-Adresse
        /// </summary>
        /// <param name="transportDaten">TrandportDaten</param>
        /// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
        /// <returns>true, wenn die Transportdaten hinnehmbar sind</returns>
		private static bool TransportDatenGueltig(TransportDaten transportDaten, out string err)
		{
			if (transportDaten == null)
			{
				err = "Die Transportdaten wurden nicht übergeben!";
				return false;
			}

			if (string.IsNullOrEmpty(transportDaten.RequestId))
			{
				err = "Die Request-Id der Transportdaten ist leer!";
				return false;
			}

			// The checks short-circuit, so err holds the message of the first failing part, or an
			// empty string if all of them pass.
			return AbsenderDatenGueltig(transportDaten.Absender, out err) && 
			       EmpfaengerDatenGueltig(transportDaten.Empfaenger, out err) && 
			       SoftwareInformationsDatenGueltig(transportDaten.Application, out err);
		}

		/// <summary>
		/// Prüft, ob die Absenderdaten gültig sind.
		/// </summary>
		/// <param name="sender">Absenderdaten</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Absenderdaten hinnehmbar sind</returns>
		private static bool AbsenderDatenGueltig(Absender sender, out string err)
		{
			err = string.Empty;
			if (sender == null)
			{
				err = "Die Absenderdaten wurden nicht angegeben!";
				return false;
			}

			if (string.IsNullOrEmpty(sender.Id))
			{
				err = "Die Id des Absenders wurde nicht angegeben!";
				return false;
			}

			// The Id must parse as an int of at least 1; zero, negative numbers, text and values
			// beyond the int range are rejected. Leading zeros are allowed, e.g. "00123" passes as
			// 123.
			if (!int.TryParse(sender.Id, out var idInt) || (idInt < 1))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Id des Absenders \"{0}\" ist kein Zahl! Die Id des Absenders muss eine Ganzzahl sein!", sender.Id);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Prüft, ob die Empfängerdaten gültig sind.
		/// </summary>
		/// <param name="receiver">Empfängerdaten</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Empfängerdaten hinnehmbar sind</returns>
		private static bool EmpfaengerDatenGueltig(Empfaenger receiver, out string err)
		{
			err = string.Empty;
			if (receiver == null)
			{
				err = "Die Empfängerdaten wurden nicht angegeben!";
				return false;
			}

			if (string.IsNullOrEmpty(receiver.Id))
			{
				err = "Die Id des Empfängers wurde nicht angegeben!";
				return false;
			}

			// Same rule as for the sender: a positive int, with leading zeros allowed.
			if (!int.TryParse(receiver.Id, out var idInt) || (idInt < 1))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Id des Empfängers \"{0}\" ist kein Zahl! Die Id des Empfängers muss eine Ganzzahl sein!", receiver.Id);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Prüft, ob die Softwaredaten gültig sind.
		/// </summary>
		/// <param name="application">Softwaredaten</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Softwaredaten hinnehmbar sind</returns>
		private static bool SoftwareInformationsDatenGueltig(Application application, out string err)
		{
			err = string.Empty;
			if (application == null)
			{
				err = "Die Daten zu der übermittelnden Software wurden nicht angegeben!";
				return false;
			}

			if (string.IsNullOrEmpty(application.Product))
			{
				err = "Der Produktname der übermittelnden Software wurde nicht angegeben!";
				return false;
			}

			if (string.IsNullOrEmpty(application.Manufacturer))
			{
				err = "Der Hersteller der übermittelnden Software wurde nicht angegeben!";
				return false;
			}
			return true;
		}
		#endregion

		#region Response

		/// <summary>
		/// Setzt die Responsefehlerdaten in einen Response.
		/// </summary>
		/// <param name="response">Response mit Fehlerdaten</param>
		/// <param name="responseError">eXTra ResponseError</param>
		private void SetResponseError(Response response, eXTraResponseError responseError)
		{
			// A null responseError leaves Response.ResponseError null, which tells callers that no
			// error report was present.
			if (responseError == null) return;
			// The error document carries no reason or overall weight, so fixed values are set
			// here: UnspezifischerFehler as reason and Fehler as highest weight.
			response.ResponseError = new ResponseError
			{
				Reason = ReasonEnum.UnspezifischerFehler,
				ReportHighestWeight = ReportEnum.Fehler,
				ReportFlags = new List<ResponseReportFlags>()
			};
			// ReportFlags is read without a null check; an error document without Flag elements
			// would throw here.
			foreach (var reportFlag in responseError.ReportFlags)
			{
				var responseReportFlags = new ResponseReportFlags
				{
					Weight = GetReportEnum(reportFlag.Weight),
					Code = reportFlag.Code,
					Text = reportFlag.Text
				};
				response.ResponseError.ReportFlags.Add(responseReportFlags);
			}
		}
		#endregion

		#region QuittungsRequest

		/// <summary>
		/// Checkt die übergebenen Parameter auf Gültigkeit für einen Quittungsrequest
		/// </summary>
		/// <param name="quittungen">Quittungen-Parameter</param>
		/// <param name="requestDatei">der Request-Datei, die die Quittungen enthalten soll</param>
		/// <param name="transportDaten">Informationen zum Versand</param>
		/// <param name="verzeichnis">Verzeichnis, in dem die Request-Datei gespeichert werden soll</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Parameter hinnehmbar sind</returns>
		private bool QuittungsRequestParameterGueltig(List<QuittungsParameter> quittungen, string requestDatei,
			TransportDaten transportDaten, out string verzeichnis, out string err)
		{
			// verzeichnis is initialised first because it is an out parameter and must be assigned
			// on every early return.
			verzeichnis = string.Empty;
			if (string.IsNullOrEmpty(requestDatei))
			{
				err = "Der Pfadname der Antwortdatei wurde nicht angegeben!";
				return false;
			}

			if (!Helper.PathValid(requestDatei))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
				return false;
			}

			#region Datei > Arbeitsverzeichnis

			try
			{
				// Path.GetDirectoryName returns null for a root path, or empty for a bare file
				// name; the check below rejects both.
				verzeichnis = Path.GetDirectoryName(requestDatei);
			}
			catch (Exception e)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Der Verzeichnisname der Antwortdatei \"{0}\" kann nicht ermittelt werden! {1}", requestDatei, e.Message);
				return false;
			}

			if (string.IsNullOrEmpty(verzeichnis) || !Directory.Exists(verzeichnis))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Das Verzeichnis der Antwortdatei \"{0}\" existiert nicht!", requestDatei);
				return false;

			}
			#endregion

			if (quittungen == null)
			{
				err = "Die Quittungen wurde nicht angegeben!";
				return false;
			}

			if (quittungen.Count == 0)
			{
				err = "Die Quittungen enthalten keine Einträge!";
				return false;
			}

			//Überprüfen der Quittungen
			for (var i = 0; i < quittungen.Count; i++)
			{
				// Only null or empty ResponseIds are rejected. Duplicate IDs are accepted and are
				// written as separate Value elements.
				if (string.IsNullOrEmpty(quittungen[i].ResponseId))
				{
					err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Response-ID der {0}. Quittung ist leer!", i + 1);
					return false;
				}
			}
			//Überprüfen der Transportdaten
			if (!TransportDatenGueltig(transportDaten, out err)) return false;

			return true;
		}

		/// <summary>
		/// Setzt den TransportHeader des Transportobjektes für einen Quittungsrequest
		/// </summary>
		/// <param name="eXTraRequestQuittung">der zu ergänzende Transport-Quittungsrequest</param>
		/// <param name="transportDaten">Informationen zum Versand</param>
        private void TransportHeaderDerQuittungSetzen(out eXTraRequestQuittung eXTraRequestQuittung, TransportDaten transportDaten)
		{
			// This Profile value overrides the class default.
			eXTraRequestQuittung = new eXTraRequestQuittung
			{
				Profile = "http://www.extra-standard.de/profile/DEUEV/2.0",
				TransportHeader = new TransportHeader
				{
					Absender = new Absender(),
					Empfaenger = new Empfaenger()
				}
			};
			// Absender.Id and Empfaenger.Id are copied into SenderID and ReceiverID; Id itself is
			// XmlIgnore and is not serialised.
			eXTraRequestQuittung.TransportHeader.Absender.SenderId = transportDaten.Absender.Id;
			eXTraRequestQuittung.TransportHeader.Empfaenger.ReceiverId = transportDaten.Empfaenger.Id;
			eXTraRequestQuittung.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;

			// TimeStamp uses local time with a literal ".0Z" suffix, so the value is marked as UTC
			// although it is local time. "ddTHH" works because T is not a format specifier and is
			// copied literally.
			eXTraRequestQuittung.TransportHeader.RequestDetailsTransport = new RequestDetails
			{
				RequestId = new RequestResponseId
				{
					Value = transportDaten.RequestId
				},
				TimeStamp = string.Format(StringHelper.StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
				Application = Helper.CloneManager.Clone(transportDaten.Application),
				Procedure = "DeliveryServer",
				DataType = "http://www.extra-standard.de/datatypes/ConfirmationOfReceipt",
				Scenario = GetScenario(ScenarioEnum.RequestWithAcknowledgement)
			};
		}

		/// <summary>
		/// Setzt den TransportBody des Transportobjektes für einen Quittungsrequest
		/// </summary>
		/// <param name="eXTraRequestQuittung">der Transport-Quittungsrequest</param>
		/// <param name="quittung">Quittung für Request-Datei</param>
		private static void TransportBodyDerQuittungSetzen(ref eXTraRequestQuittung eXTraRequestQuittung, Quittung quittung)
		{
			eXTraRequestQuittung.TransportBodyQuittung = new TransportBodyQuittung
			{
				DataQuittung = new DataQuittung
				{
					ElementSequenceQuittung = new ElementSequenceQuittung
					{
						ConfirmationOfReceipt = new ConfirmationOfReceipt
						{
							PropertySet = quittung.PropertySet
						}
					}
				}
			};
		}

		/// <summary>
		/// Erstellt eine Request-Datei für den Request einer Quittung
		/// </summary>
		/// <param name="quittung">die zu sendende Quittung</param>
		private static void QuittungErzeugen(IEnumerable<QuittungsParameter> quittungen, out Quittung quittung)
		{
			// The empty PropertySet is replaced below only if at least one ResponseId was added;
			// the caller guarantees at least one.
			quittung = new Quittung
			{
				SchemaLocation = @"http://www.extra-standard.de/namespace/message/1 ..\xsd\DSVV\Schema\03-Request\eXTra-messages-1.xsd",
				PropertySet = new PropertySet()
			};

			var propertySet = new PropertySet
			{
				Name = @"http://www.extra-standard.de/property/ResponseID",
				Values = new List<Value>()
			};

			foreach (var quittungsParameter in quittungen)
			{
				var value = new Value
				{
					Wert = quittungsParameter.ResponseId
				};

				propertySet.Values.Add(value);
			}

			if (propertySet.Values != null && propertySet.Values.Count > 0) quittung.PropertySet = propertySet;
		}

		/// <summary>
		/// Erstellt eine Request-Datei für den Request einer Quittung
		/// </summary>
		/// <param name="requestDatei">der Name der zu erzeugenden Datei</param>
		/// <param name="quittungen">Quittungsdaten Response-IDs</param>
		/// <param name="transportDaten">Informationen zum Versand</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Request-Datei erstellt werden konnte</returns>
		public bool QuittungsRequestErzeugen(string requestDatei, List<QuittungsParameter> quittungen, TransportDaten transportDaten, out string err)
		{
			if (!QuittungsRequestParameterGueltig(quittungen, requestDatei, transportDaten, out _, out err)) return false;

            // The quittung body is built before the header, but both depend only on the validated
            // parameters, so the order is free.
            QuittungErzeugen(quittungen, out Quittung quittung);

			TransportHeaderDerQuittungSetzen(out var eXTraRequestQuittung, transportDaten);
			TransportBodyDerQuittungSetzen(ref eXTraRequestQuittung, quittung);

			//Serialisieren in XML-Datei
			if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestQuittung), eXTraRequestQuittung, out err, eXTraRequestQuittung.GetNameSpaces()))
			{
				Helper.LoescheDatei(requestDatei);
				return false;
			}

			return true;
		}
		#endregion

		#region MeldeDateiRequest

		/// <summary>
		/// Erstellt eine Request-Datei für das Senden einer Meldedatei
		/// </summary>
		/// <param name="paketDaten">Informationen zu Paket und Container</param>
		/// <param name="transportDaten">Informationen zum Versand</param>
		/// <param name="requestDatei">der Name der zu erzeugenden Datei</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Request-Datei erstellt werden konnte</returns>
		public bool MeldeDateiRequestErzeugen(PaketDaten paketDaten, TransportDaten transportDaten, string requestDatei, out string err)
		{
			if (!MeldeParameterGueltig(paketDaten, transportDaten, requestDatei, out err)) return false;

			// paketIndex is always 0; it only produces the "1." package number in the error text.
			var paketIndex = 0;
			var nutzdatenDateiName = Path.GetFileName(paketDaten.VerschluesselteNutzdatenDatei);
			if (string.IsNullOrEmpty(nutzdatenDateiName))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets kann nicht ermittelt werden!", paketDaten.VerschluesselteNutzdatenDatei, paketIndex + 1);
				return false;
			}

			TransportHeaderDerMeldeDateiSetzen(out var eXTraRequestSenden, transportDaten);
			// Plug-ins are set before the body because the body step reads the file; a failure in
			// either step returns before anything is written to disk.
			if (!TransportPluginsDerMeldeDateiSetzen(ref eXTraRequestSenden, paketDaten, out err)) return false;
			if (!TransportBodyDerMeldeDateiSetzen(ref eXTraRequestSenden, paketDaten.VerschluesselteNutzdatenDatei, out err)) return false;

			//Serialisieren in XML-Datei
			if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestSenden), eXTraRequestSenden, out err, eXTraRequestSenden.GetNameSpaces()))
			{
				Helper.LoescheDatei(requestDatei);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Ermittelt den Gültigkeitsstatus aller Parameter für einen MeldeDateiRequest
		/// </summary>
		/// <param name="paketDaten">Informationen zu Paket und Container</param>
		/// <param name="transportDaten">TransportDaten plus E-Mail</param>
		/// <param name="requestDatei">Antwortdatei</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn es keine ungültigen Parameter gibt</returns>
		private bool MeldeParameterGueltig(PaketDaten paketDaten, TransportDaten transportDaten, string requestDatei, out string err)
		{
			if (!PaketDatenGueltig(paketDaten, out err)) return false;

			if (!TransportDatenSendenGueltig(transportDaten, out err)) return false;

			if (string.IsNullOrEmpty(requestDatei))
			{
				err = "Die Antwortdatei wurde nicht angegeben!";
				return false;
			}

			if (!Helper.PathValid(requestDatei))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Prüft ein Objekt des Types PaketDaten auf eine gültige Belegung
		/// </summary>
		/// <param name="paketDaten">übergebenen Datensatz enthaltene Paketdaten</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Paketdaten hinnehmbar sind</returns>
		private bool PaketDatenGueltig(PaketDaten paketDaten, out string err)
		{
			if (paketDaten == null)
			{
				err = "Die Paketdaten wurden nicht angegeben!";
				return false;
			}

			#region Nutzdaten-Datei

			if (string.IsNullOrEmpty(paketDaten.VerschluesselteNutzdatenDatei))
			{
				// There is only one package here, so the package number in the messages is fixed
				// at 1.
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Im {0}. Paket wurde die Nutzdatendatei nicht angegeben!", 1);
				return false;
			}

			//Datei ist im Zielverzeichnis vorhanden?
			if (!File.Exists(paketDaten.VerschluesselteNutzdatenDatei))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei \"{0}\" des {1}. Pakets existiert nicht!", paketDaten.VerschluesselteNutzdatenDatei, 1);
				return false;
			}

			var vsnrAnfrageDatei = Path.GetFileName(paketDaten.VerschluesselteNutzdatenDatei);

			if (string.IsNullOrEmpty(vsnrAnfrageDatei))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets kann nicht ermittelt werden!", paketDaten.VerschluesselteNutzdatenDatei, 1);
				return false;
			}

			//Beginnt der Dateiname mit "T" oder "E"?
			if (!vsnrAnfrageDatei.StartsWith("T", StringComparison.OrdinalIgnoreCase) && !vsnrAnfrageDatei.StartsWith("E", StringComparison.OrdinalIgnoreCase))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" des {1}. Pakets muss mit \"E\" oder \"T\" beginnen!", paketDaten.VerschluesselteNutzdatenDatei, 1);
				return false;
			}
			#endregion

			#region Dateifolge-Nummer
			if (string.IsNullOrEmpty(paketDaten.DateifolgeNummer))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Im {0}. Paket wurde die Dateifolgenummer nicht angegeben!", 1);
				return false;
			}

			// The length is checked before parsing, so "000001" passes while "1" and "0000001"
			// fail. Parsing then requires a value of at least 1, so "000000" is rejected.
			if (paketDaten.DateifolgeNummer.Length != 6)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Dateifolgenummer \"{0}\" des {1}. Paket ist nicht zulässig! Die Dateifolgenummer muss eine 6-stellige Ganzzahl mit führenden Nullen sein!", paketDaten.DateifolgeNummer, 1);
				return false;
			}

			if (!int.TryParse(paketDaten.DateifolgeNummer, out var dateifolgeNummer) || (dateifolgeNummer < 1))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Dateifolgenummer \"{0}\" des {1}. Paket ist kein Zahl! Die Dateifolgenummer muss eine 6-stellige Ganzzahl mit führenden Nullen sein!", paketDaten.DateifolgeNummer, 1);
				return false;
			}

			#endregion

			#region RequestId
			if (string.IsNullOrEmpty(paketDaten.RequestId))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Request-ID des {0}. Pakets ist leer!", 1);
				return false;
			}
			#endregion

			#region Compression

			if (paketDaten.Kompression == null)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Im {0}. Paket wurden die Kompressionsdaten nicht angegeben!", 1);
				return false;
			}

			#endregion

			#region Encryption

			if (paketDaten.Verschluesselung == null)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Im {0}. Paket wurden die Verschlüsselungsdaten nicht angegeben!", 1);
				return false;
			}

			// VerschlueselungsVerfahren must not be undefiniert. Kompression has no equivalent
			// check, so an undefiniert compression would be written with an empty Algorithm id.
			if (paketDaten.Verschluesselung.VerschlueselungsVerfahren == VerschluesselungsverfahrenEnum.undefiniert)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Im {0}. Paket wurden das Verschlüsselungsverfahren nicht angegeben!", 1);
				return false;
			}

			#endregion

			#region Absender
			if (!AbsenderDatenGueltig(paketDaten.Absender, out err))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Absenderdaten des {0}. Pakets sind nicht gültig! {1}", 1, err);
				return false;
			}
			#endregion

			#region Empfaenger
			if (!EmpfaengerDatenGueltig(paketDaten.Empfaenger, out err))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Empfängerdaten des {0}. Pakets sind nicht gültig! {1}", 1, err);
				return false;
			}
			#endregion

			#region KontaktEmail-Adresse

			if (paketDaten.KontaktEmailAdresse == null)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Beim {0}. Paket wurde die Kontakt-E-Mail-Adresse nicht angegeben!", 1);
				return false;
			}

			if (string.IsNullOrEmpty(paketDaten.KontaktEmailAdresse.Adresse))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Kontakt-E-Mail-Adresse des {0}. Pakets ist leer!", 1);
				return false;
			}
			#endregion

			#region Encoding
			if (string.IsNullOrEmpty(paketDaten.Encoding))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Der Zeichensatz des {0}. Pakets ist leer!", 1);
				return false;
			}

			//Sollte der Encoding-Wert falsch sein läuft die XML-Datei auf einen Fehler!
            if (string.Compare(paketDaten.Encoding, Konstanten.ZeichensatzAufragssatzdatei.I7.ToString(), StringComparison.OrdinalIgnoreCase) != 0)
                if (string.Compare(paketDaten.Encoding, Konstanten.ZeichensatzAufragssatzdatei.IA.ToString(), StringComparison.OrdinalIgnoreCase) != 0)
                    if (string.Compare(paketDaten.Encoding, Konstanten.ZeichensatzAufragssatzdatei.UTF16.ToString(), StringComparison.OrdinalIgnoreCase) != 0)
                        if (string.Compare(paketDaten.Encoding, Konstanten.ZeichensatzAufragssatzdatei.UTF8.ToString(), StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            err = string.Format(StringHelper.StringHelper.FormatProvider, "Der Zeichensatz \"{0}\" des {1}. Pakets ist nicht zulässig!", paketDaten.Encoding, 1);
                            return false;
                        }

			#endregion

			return true;
		}

		/// <summary>
		/// Setzt den TransportHeader des Transportobjektes für einen MeldeDateiRequest
		/// </summary>
		/// <param name="eXTraRequestSenden">der zu ergänzende Transport-Melderequest</param>
		/// <param name="transportDaten">Informationen zum Versand</param>
        private void TransportHeaderDerMeldeDateiSetzen(out eXTraRequestSenden eXTraRequestSenden, TransportDaten transportDaten)
		{
			// This Profile value overrides the class default.
			eXTraRequestSenden = new eXTraRequestSenden
			{
				Profile = "http://www.extra-standard.de/profile/DEUEV/2.0",
				TransportHeader = new TransportHeader
				{
					Absender = new Absender(),
					Empfaenger = new Empfaenger()
				}
			};

			eXTraRequestSenden.TransportHeader.Absender.SenderId = transportDaten.Absender.Id;
			eXTraRequestSenden.TransportHeader.Empfaenger.ReceiverId = transportDaten.Empfaenger.Id;
			eXTraRequestSenden.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;

			eXTraRequestSenden.TransportHeader.RequestDetailsTransport = new RequestDetails
			{
				RequestId = new RequestResponseId
				{
					Value = transportDaten.RequestId
				},
				TimeStamp = string.Format(StringHelper.StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
				Application = Helper.CloneManager.Clone(transportDaten.Application),
				Procedure = "DUA", 
				DataType = "http://www.extra-standard.de/datatypes/VSNRAnfrage",
				Scenario = GetScenario(ScenarioEnum.RequestWithAcknowledgement)
			};
		}

        /// <summary>
        /// Setzt die TransportPlugins des Transportobjektes für einen MeldeDateiRequest
        /// </summary>
        /// <param name="eXTraRequestSenden">der Transport-Melderequest</param>
        /// <param name="paketDaten">Informationen zu Paket und Container</param>
		/// <param name="err">Fehler vom Setzen</param>
		/// <returns>wenn alle Daten setzbar waren</returns>
        private bool TransportPluginsDerMeldeDateiSetzen(ref eXTraRequestSenden eXTraRequestSenden, PaketDaten paketDaten, out string err)
		{
			err = string.Empty;

			eXTraRequestSenden.TransportPlugIns = new PlugIns
			{
				DataTransforms = new DataTransforms
				{
					Compression = new Compression
					{
						Algorithmus = new Algorithmus
						{
							AlgorithmusId = GetCompression(paketDaten.Kompression.KompressionsVerfahren)
						},
						InputData = new ByteInfo
						{
							Bytes = string.Format(StringHelper.StringHelper.FormatProvider, "{0}", paketDaten.Kompression.DateiGroesseVorTransformation)
						}
					},
					Encryption = new Encryption
					{
						Algorithmus = new Algorithmus
						{
							AlgorithmusId = GetEncryption(paketDaten.Verschluesselung.VerschlueselungsVerfahren)
						},
						OutputData = new ByteInfo
						{
							Bytes = string.Format(StringHelper.StringHelper.FormatProvider, "{0}", paketDaten.Verschluesselung.DateiGroesseNachTransformation)
						}
					}
				},
				Contacts = new Contacts
				{
					SenderContact = new SenderContact
					{
						ContactEndpoint = new ContactEndpoint
						{
							EmailAdresse = paketDaten.KontaktEmailAdresse.Adresse
						}
					}
				}
			};

			#region Erzeugungsdatum

			// The file's creation time becomes the container's created attribute. It is written as
			// local time with a literal Z suffix.
			DateTime dateTime;
			try
			{
				var fileInformation = new FileInfo(paketDaten.VerschluesselteNutzdatenDatei);
				dateTime = fileInformation.CreationTime;
			}
			catch (Exception e)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht gelesen werden! {1}", paketDaten.VerschluesselteNutzdatenDatei, e.Message);
				return false;
			}

			#endregion
            		
			// If GetDataContainerName fails, Name becomes empty and err is set, yet the method
			// still returns true. Nothing assigns err after this point.
			eXTraRequestSenden.TransportPlugIns.DataSource = new DataSource
			{
    			DataContainer = new DataContainer
    			{
    				Type = "http://www.extra-standard.de/container/FILE",
    				Name = GetDataContainerName(paketDaten.VerschluesselteNutzdatenDatei, paketDaten.DateifolgeNummer, out err),
    				Erzeugt = string.Format(StringHelper.StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ssZ}", dateTime),
    				Encoding = paketDaten.Encoding
    			}
			};
			return true;
		}

		/// <summary>
		/// Ermittelt den in den eXTra-MessageBody einzutragenden Base64-Datenstrom der in eine Datei geschriebenen eXtra-XML-Nutzdatr.
		/// </summary>
		/// <param name="eXTraRequestSenden">der zu ergänzende Transport-Melderequest</param>
		/// <param name="xmlDatei">verschlüsselte Datei, die nach Base64 konvertiert werden soll</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn der Base64-Datenstrom in den TransportBody gesetzt werden konnte</returns>
		private bool TransportBodyDerMeldeDateiSetzen(ref eXTraRequestSenden eXTraRequestSenden, string xmlDatei, out string err)
		{
			//Datei in ByteArray einlesen
            if (!Helper.FileToByteArray(xmlDatei, out byte[] xmlDateiAlsByteArray, out err)) return false;

			//Base64-Kodierung durchführen
            var base64ErsteInstanz = Base64.Base64.VerschluesseleBase64(xmlDateiAlsByteArray, out err);
			// The Base64 helper signals failure only through err, so a non-empty err means the
			// encoding failed.
			if (!string.IsNullOrEmpty(err)) return false;

			//Base64-Strom in Transportbody setzen
			eXTraRequestSenden.TransportBody = new TransportBody
			{
				Data = new Data
				{
					Base64CharSequence = base64ErsteInstanz
				}
			};

			return true;
		}
		#endregion
		#region StatusabfrageRequest

		/// <summary>
		/// Checkt die übergebenen String-Parameter auf Gültigkeit für einen Statusabfrage-Request
		/// </summary>
		/// <param name="responseId">gegebene ResponseId</param>
		/// <param name="verfahren">gegebenes Verfahren</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Parameter hinnehmbar sind</returns>
		private bool StatusabfrageParameterGueltig(string responseId, string verfahren, out string err)
		{
			err = string.Empty;
			if (string.IsNullOrEmpty(responseId))
			{
				err = "Die Response-ID wurde nicht angegeben!";
				return false;
			}

			// This comparison is true only when responseId is exactly "*", which makes the Length
			// check always false. Any responseId other than an empty one therefore passes here.
			if (string.Compare(responseId, @"*", StringComparison.OrdinalIgnoreCase) == 0 && responseId.Length != 1)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Response-ID \"{0}\" ist ungültig!", responseId);
				return false;
			}

			if (string.IsNullOrEmpty(verfahren))
			{
				err = "Das Verfahren wurde nicht angegeben!";
				return false;
			}

			// "T*" and "E*" compare equal only when the string is exactly two characters, so the
			// length check inside always passes.
			if (string.Compare(verfahren, @"T*", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(verfahren, @"E*", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (verfahren.Length != 2)
				{
					err = string.Format(StringHelper.StringHelper.FormatProvider, "Das Verfahren \"{0}\" ist ungültig!", verfahren);
					return false;
				}
			}

			// Apart from T* and E*, the procedure must be exactly 4 characters long; its content
			// is not checked.
			if (string.Compare(verfahren, @"T*", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(verfahren, @"E*", StringComparison.OrdinalIgnoreCase) != 0 && verfahren.Length != 4)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Das Verfahren \"{0}\" ist ungültig!", verfahren);
				return false;

			}

			return true;
		}

		/// <summary>
		/// Setzt den zu sendenden Statusabfrage-Query
		/// </summary>
		/// <param name="statusabfrage">der Statusabfrage-Query</param>
		/// <param name="responseId">gegebene ResponseId</param>
		/// <param name="verfahren">gegebenes Verfahren</param>
		private void StatusabfrageSetzen(out Statusabfrage statusabfrage, string responseId, string verfahren)
		{
			statusabfrage = new Statusabfrage
			{
				Query = new Query
				{
					Argumente = new List<Argument>()
				}
			};

			Argument argument;
			// A concrete ResponseId is matched with EQ. "*" becomes GT "0", which asks for all
			// responses above 0.
			if (string.Compare(responseId, @"*", StringComparison.OrdinalIgnoreCase) != 0)
			{
				argument = new Argument
				{
					PropertyId = "http://www.extra-standard.de/property/ResponseID",
					Type = "xs:string",
					Event = "http://www.extra-standard.de/event/SendData",
					PropertyValueGleich = new PropertyValue
					{
						Wert = responseId
					}
				};
			}
			else
			{
				argument = new Argument
				{
					PropertyId = "http://www.extra-standard.de/property/ResponseID",
					Type = "xs:string",
					Event = "http://www.extra-standard.de/event/SendData",
					PropertyValueGroesserAls = new PropertyValue
					{
						Wert = "0" 
					}
				};
			}

			statusabfrage.Query.Argumente.Add(argument);

			// For T* and E* no Procedure argument is added. For any other procedure, the fixed
			// value "DSV" is sent, not the verfahren the caller passed.
			if (string.Compare(verfahren, @"T*", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(verfahren, @"E*", StringComparison.OrdinalIgnoreCase) == 0) return;

			argument = new Argument
			{
				PropertyId = "http://www.extra-standard.de/property/Procedure",
				PropertyValueGleich = new PropertyValue
				{
					Wert = "DSV"
				}
			};

			statusabfrage.Query.Argumente.Add(argument);
		}

		/// <summary>
		/// Erstellt eine Datei mit dem Request und anderen übergebenen Daten, um damit
		/// einen Statusabfrage-Request zu senden
		/// </summary>
		/// <param name="requestDatei">der Name der zu erzeugenden Datei</param>
		/// <param name="responseId">gegebene ResponseId</param>
		/// <param name="verfahren">gegebenes Verfahren</param>
		/// <param name="transportDaten">Informationen zum Versand</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn Aktion gelang</returns>
		public bool StatusabfrageRequestErzeugen(string requestDatei, string responseId, string verfahren, TransportDaten transportDaten, out string err)
		{
			if (!StatusParameterGueltig(responseId, verfahren, transportDaten, requestDatei, out err)) return false;
            
			// The query is built first and then placed into the body; the header is independent of
			// it.
			StatusabfrageSetzen(out Statusabfrage statusabfrage, responseId, verfahren);
			TransportHeaderDerStatusabfrageSetzen(out var eXTraRequestStatusabfrage, transportDaten);
			TransportBodyDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage, statusabfrage);

			if (!Xml.XmlDateiSchreiben(requestDatei, typeof(eXTraRequestStatusabfrage), eXTraRequestStatusabfrage, out err, eXTraRequestStatusabfrage.GetNameSpaces()))
			{
				Helper.LoescheDatei(requestDatei);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Ermittelt den Gültigkeitsstatus aller Parameter für wenigstens einen Statusabfrage-Request
		/// </summary>
		/// <param name="responseId">gegebene ResponseId</param>
		/// <param name="verfahren">gegebenes Verfahren</param>
		/// <param name="transportDaten">TransportDaten plus E-Mail</param>
		/// <param name="requestDatei">Antwortdatei</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn es keine ungültigen Parameter gibt</returns>
		private bool StatusParameterGueltig(string responseId, string verfahren, TransportDaten transportDaten, string requestDatei, out string err)
		{
			if (!StatusabfrageParameterGueltig(responseId, verfahren, out err)) return false;

			if (!TransportDatenGueltig(transportDaten, out err)) return false;

			#region Datei > Arbeitsverzeichnis

			if (string.IsNullOrEmpty(requestDatei))
			{
				err = "Die Antwortdatei wurde nicht angegeben!";
				return false;
			}

			if (!Helper.PathValid(requestDatei))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", requestDatei);
				return false;
			}
			#endregion
			return true;
		}

		/// <summary>
		/// Setzt den TransportHeader des Transportobjektes für einen StatusabfrageRequestRequest
		/// </summary>
		/// <param name="eXTraRequestStatusabfrage">der Transport-Statusabfragerequest</param>
		/// <param name="transportDaten">Informationen zum Versand</param>
        private void TransportHeaderDerStatusabfrageSetzen(out eXTraRequestStatusabfrage eXTraRequestStatusabfrage, TransportDaten transportDaten)
		{
			// This Profile value overrides the class default.
			eXTraRequestStatusabfrage = new eXTraRequestStatusabfrage
			{
				Profile = "http://www.extra-standard.de/profile/DEUEV/2.0",
				TransportHeader = new TransportHeader
				{
					Absender = new Absender(),
					Empfaenger = new Empfaenger()
				}
			};
			eXTraRequestStatusabfrage.TransportHeader.Absender.SenderId = transportDaten.Absender.Id;
			eXTraRequestStatusabfrage.TransportHeader.Empfaenger.ReceiverId = transportDaten.Empfaenger.Id;
			eXTraRequestStatusabfrage.TransportHeader.Empfaenger.Name = transportDaten.Empfaenger.Name;

			eXTraRequestStatusabfrage.TransportHeader.RequestDetailsTransport = new RequestDetails
			{
				RequestId = new RequestResponseId
				{
					Value = transportDaten.RequestId
				},
				TimeStamp = string.Format(StringHelper.StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss.0Z}", DateTime.Now),
				Application = Helper.CloneManager.Clone(transportDaten.Application),
				Procedure = "DeliveryServer",
				DataType = "http://www.extra-standard.de/datatypes/DataRequest",
				Scenario = GetScenario(ScenarioEnum.RequestWithResponse)
			};
		}

		/// <summary>
		/// Setzt den TransportBody des Transportobjektes für einen StatusabfrageRequestRequest
		/// </summary>
		/// <param name="eXTraRequestStatusabfrage">der Transport-Statusabfragerequest</param>
		/// <param name="statusabfrage">der zu sendende Statusabfrage-Query</param>
        private static void TransportBodyDerStatusabfrageSetzen(ref eXTraRequestStatusabfrage eXTraRequestStatusabfrage, Statusabfrage statusabfrage)
		{
			eXTraRequestStatusabfrage.TransportBodyStatusabfrage = new TransportBodyStatusabfrage
			{
				DataStatusabfrage = new DataStatusabfrage
				{
					DataRequestStatusabfrage = new DataRequestStatusabfrage
					{
						DataRequestQuery = new DataRequestQuery
						{
							Query = statusabfrage.Query
						}
					}
				}
			};
		}
		#endregion

		#region öffentliche Methoden aller Typen

		/// <summary>
		/// Erzeugt den in das Namensfeld der Transportdatei für die zu sendende Nutzdatei einzutragenden Dateinamen.
		/// </summary>
		/// <param name="datei">der Erzeugung zugrundeliegende Datei</param>
		/// <param name="dateifolgeNummer">6-stellige Foldenummer</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>der einzutragende Dateiname</returns>
		private static string GetDataContainerName(string datei, string dateifolgeNummer, out string err)
		{
			err = string.Empty;
			try
			{
				var prauefKz = Path.GetFileName(datei);

                    // A name of exactly 5 characters is rejected, even though the message speaks
                    // of "kürzer als 5"; at least 6 characters are required.
                    if (prauefKz != null && prauefKz.Length > 5)
                    {
                        // Example: "t1234abc.xml" with sequence "000042" gives "T1234000042". The
                        // prefix is upper-cased with the invariant culture so that the result does
                        // not depend on the current culture.
                        return prauefKz.Substring(0, 5).ToUpper(CultureInfo.InvariantCulture) + dateifolgeNummer;
                    }

                    err = string.Format(StringHelper.StringHelper.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}",  datei,  "Der Dateiname ist leer oder kürzer als 5 Zeichen.");
			}
			catch (Exception e)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Der DataContainer-Name der Datei \"{0}\" kann nicht ermittelt werden! {1}", datei, e.Message);
			}

			// An empty return value always comes with a non-empty err.
			return string.Empty;
		}
	
		#endregion

        #region Lesen der Quittungsdatei

		#region Gültigkeitsprüfungen

		/// <summary>
		/// Prüft den in einer Response enthaltenen Senderpart.
		/// </summary>
		/// <param name="quittungResponse">eXTra ResponseQuittung</param>
		/// <param name="responseError">eXTra ResponseError</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Response hinnehmbar ist</returns>
		private bool ReponseQuittungGueltig(eXTraResponseQuittung quittungResponse, eXTraResponseError responseError, out string err)
		{
			err = string.Empty;
			//eXTraRequestQuittung
			if (quittungResponse == null && responseError == null)
			{
				err = "Der Response wurde nicht angegeben.";
				return false;
			}
			if (quittungResponse != null)
			{
				// TransportHeader is dereferenced without a null check, so a document without a
				// TransportHeader would throw.
				if (!ResponseAbsenderGueltig(quittungResponse.TransportHeader.Absender, out err)) return false;
				if (!ResponseEmpfaengerGueltig(quittungResponse.TransportHeader.Empfaenger, out err)) return false;
				if (!ResponseDetailsGueltig(quittungResponse.TransportHeader.ResponseDetailsTransport, out err)) return false;
			}
			return true;
		}
		#endregion

        #region öffentliche Methoden aller Typen
        /// <summary>
        /// Setzt die Responsequittungsdaten in einen Response.
        /// </summary>
        /// <param name="quittungResponse">eXTra ResponseQuittung</param>
        /// <param name="responseError">eXTra ResponseError</param>
        /// <param name="response">Response mit Antwortdaten</param>
        private void SetResponseQuittung(eXTraResponseQuittung quittungResponse, eXTraResponseError responseError, out Response response)
        {
            response = null;

            // Both null gives a null response; the caller has already rejected that case through
            // validation.
            if (quittungResponse == null && responseError == null) return;

            response = new Response();

            // The error part is set before the early return, so an error document yields a
            // Response that carries only ResponseError.
            SetResponseError(response, responseError);

            if (quittungResponse == null) return;

            // RequestDetails is not validated for responses, so a missing RequestDetails or
            // RequestID would throw here.
            response.RequestId = quittungResponse.TransportHeader.RequestDetailsTransport.RequestId.Value;
            response.ResponseId = quittungResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
            response.AbsenderId = quittungResponse.TransportHeader.Absender.SenderId;
            response.EmpfaengerId = quittungResponse.TransportHeader.Empfaenger.ReceiverId;
            response.EmpfaengerName = string.IsNullOrEmpty(quittungResponse.TransportHeader.Empfaenger.Name) ? string.Empty : quittungResponse.TransportHeader.Empfaenger.Name;
            response.ReportHighestWeight = GetReportEnum(quittungResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
            response.ReportFlags = new List<ResponseReportFlags>();
            foreach (var reportFlag in quittungResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
            {
                var responseReportFlags = new ResponseReportFlags
                {
                    Weight = GetReportEnum(reportFlag.Weight),
                    Code = reportFlag.Code,
                    Text = reportFlag.Text
                };
                response.ReportFlags.Add(responseReportFlags);
            }
        }

		/// <summary>
		/// Liest eine Quittungs-Response-Datei und prüft u.a. auf Vollständigkeit.
		/// </summary>
		/// <param name="datei">zu analysierende Datei</param>
		/// <param name="response">Response mit Antwortdaten</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Response hinnehmbar ist</returns>
		public bool LeseQuittungsResponse(string datei, out Response response, out string err)
		{
			response = null;
			if (!File.Exists(datei))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
				return false;
			}

			// err is checked because GetFileLength reports failure through err rather than through
			// its return value.
			var fileLength = Helper.GetFileLength(datei, out err);
			if (!string.IsNullOrEmpty(err)) return false;
			if (fileLength == 0)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
				return false;
			}

			object xmlResponse;
			// The file is first inspected to decide between the error type and the regular type,
			// and then deserialised again as the chosen type.
			var istEinFehler = Xml.ResponseIstEinFehlerbericht(datei, out err);
			if (!string.IsNullOrEmpty(err)) return false;
			eXTraResponseError responseError = null;
			eXTraResponseQuittung quittungResponse = null;

            if (istEinFehler)
			{
				//Deserialisieren aus XML-Datei
				if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseError), out xmlResponse, out err)) return false;
				responseError = (eXTraResponseError)xmlResponse;
			}
			else
			{
				//Deserialisieren aus XML-Datei
				if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseQuittung), out xmlResponse, out err)) return false;
				quittungResponse = (eXTraResponseQuittung)xmlResponse;
			}

			if (!ReponseQuittungGueltig(quittungResponse, responseError, out err))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei ist ungültig! {0}", err);
				return false;
			}

			SetResponseQuittung(quittungResponse, responseError, out response);

			return true;
		}

		#endregion
        #endregion

		#region Lesen der Meldedatei-Response
		#region Gültigkeitsprüfungen

		/// <summary>
		/// Prüft den in einer Response enthaltenen Senderpart.
		/// </summary>
		/// <param name="sendenResponse">eXTra ResponseMelde</param>
		/// <param name="responseError">eXTra ResponseError</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Response hinnehmbar ist</returns>
		private bool ReponseSendenGueltig(eXTraResponseSenden sendenResponse, eXTraResponseError responseError, out string err)
		{
			err = string.Empty;
			if (sendenResponse == null && responseError == null)
			{
				err = "Der Response wurde nicht angegeben.";
				return false;
			}

			if (sendenResponse != null)
			{
				if (!ResponseAbsenderGueltig(sendenResponse.TransportHeader.Absender, out err)) return false;
				if (!ResponseEmpfaengerGueltig(sendenResponse.TransportHeader.Empfaenger, out err)) return false;
				if (!ResponseDetailsGueltig(sendenResponse.TransportHeader.ResponseDetailsTransport, out err)) return false;

				// Packages is read without a null check; if the document has no TransportBody,
				// deserialisation may leave it null and this would throw.
				for (var i = 0; i < sendenResponse.Packages.Count; i++)
				{
					var package = sendenResponse.Packages[i];
					if (!ResponseAbsenderGueltig(package.PackageHeader.Absender, out err))
					{
						err = string.Format(StringHelper.StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
						return false;
					}
					if (!ResponseEmpfaengerGueltig(package.PackageHeader.Empfaenger, out err))
					{
						err = string.Format(StringHelper.StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
						return false;
					}
					if (!ResponseDetailsGueltig(package.PackageHeader.ResponseDetails, out err))
					{
						err = string.Format(StringHelper.StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
						return false;
					}
				}
			}
			return true;
		}
		#endregion

		#region öffentliche Methoden aller Typen
		/// <summary>
		/// Setzt die Melde-Response-Sendedaten in einen Response.
		/// </summary>
		/// <param name="sendenResponse">eXTra ResponseMelde</param>
		/// <param name="responseError">eXTra ResponseError</param>
		/// <param name="response">Response mit Antwortdaten</param>
		private void SetResponseSenden(eXTraResponseSenden sendenResponse, eXTraResponseError responseError, out Response response)
		{
			response = null;

			if (sendenResponse == null && responseError == null) return;

			response = new Response();

			SetResponseError(response, responseError);

			if (sendenResponse == null) return;

			// Package plug-ins are not checked for report responses, only package headers.
			response.Packages = new List<ResponsePackage>();
			response.RequestId = sendenResponse.TransportHeader.RequestDetailsTransport.RequestId.Value;
			response.ResponseId = sendenResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
			response.AbsenderId = sendenResponse.TransportHeader.Absender.SenderId;
			response.EmpfaengerId = sendenResponse.TransportHeader.Empfaenger.ReceiverId;
			response.EmpfaengerName = string.IsNullOrEmpty(sendenResponse.TransportHeader.Empfaenger.Name) ? string.Empty : sendenResponse.TransportHeader.Empfaenger.Name;
			response.ReportHighestWeight = GetReportEnum(sendenResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
			response.ReportFlags = new List<ResponseReportFlags>();
			foreach (var reportFlag in sendenResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
			{
				var responseReportFlags = new ResponseReportFlags
				{
					Weight = GetReportEnum(reportFlag.Weight),
					Code = reportFlag.Code,
					Text = reportFlag.Text
				};
				response.ReportFlags.Add(responseReportFlags);
			}

			//Waere bei der Meldung statt einer vsnr-Datei eine Verschluesselungszertifikatsdatei verwendet worden, so waere der Package-Abschnitt zu parsen
			//zur Vereinfachung der Logik werden dennoch die Package-Informationen an den aruf-Aufrufer weitergereicht

			sendenResponse.Packages = new List<PackageResponse>();
			var responsePackage = new ResponsePackage
			{
				PackageNummer = 1,
				RequestId = sendenResponse.TransportHeader.RequestDetailsTransport.RequestId.Value,
				ResponseId = sendenResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Value,
				AbsenderId = sendenResponse.TransportHeader.Absender.SenderId,
				EmpfaengerId = sendenResponse.TransportHeader.Empfaenger.ReceiverId,
				ReportHighestWeight = GetReportEnum(sendenResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight),
				ReportFlags = new List<ResponseReportFlags>(),
				Base64CharSequence = string.Empty
			};

			foreach (var reportFlag in sendenResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
			{
				var responseReportFlags = new ResponseReportFlags
				{
					Weight = GetReportEnum(reportFlag.Weight),
					Code = reportFlag.Code,
					Text = reportFlag.Text
				};
				responsePackage.ReportFlags.Add(responseReportFlags);
			}

			response.Packages.Add(responsePackage);
		}


		/// <summary>
		/// Liest eine Melde-Response-Datei und prüft u.a. auf Vollständigkeit.
		/// </summary>
		/// <param name="datei">zu analysierende Datei</param>
		/// <param name="response">Response mit Antwortdaten</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Response hinnehmbar ist</returns>
		public bool LeseMeldeDateiResponse(string datei, out Response response, out string err)
		{
			response = null;
			if (!File.Exists(datei))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
				return false;
			}

			var fileLength = Helper.GetFileLength(datei, out err);
			if (!string.IsNullOrEmpty(err)) return false;
			if (fileLength == 0)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
				return false;
			}

			object xmlResponse;
			var istEinFehler = Xml.ResponseIstEinFehlerbericht(datei, out err);
			if (!string.IsNullOrEmpty(err)) return false;
			eXTraResponseError responseError = null;
			eXTraResponseSenden sendenResponse = null;

            if (istEinFehler)
			{
				//Deserialisieren aus XML-Datei
				if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseError), out xmlResponse, out err)) return false;
				responseError = (eXTraResponseError)xmlResponse;
			}
			else
			{
				//Deserialisieren aus XML-Datei
				if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseSenden), out xmlResponse, out err)) return false;
				sendenResponse = (eXTraResponseSenden)xmlResponse;
			}

			if (!ReponseSendenGueltig(sendenResponse, responseError, out err))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei ist ungültig! {0}", err);
				return false;
			}

			SetResponseSenden(sendenResponse, responseError, out response);
			return true;
		}

		#endregion
		#endregion

		#region Lesen der Statusabfrage-Response
		#region Gültigkeitsprüfungen

		/// <summary>
		/// Prüft den in einer Response enthaltenen Senderpart.
		/// </summary>
		/// <param name="statusabfrageResponse">eXTra ResponseStatusabfrage</param>
		/// <param name="responseError">eXTra ResponseError</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn die Response hinnehmbar ist</returns>
		private bool ReponseStatusabfrageGueltig(eXTraResponseStatusabfrage statusabfrageResponse, eXTraResponseError responseError, out string err)
		{
			err = string.Empty;
			//eXTraRequestStatusabfrage
			if (statusabfrageResponse == null && responseError == null)
			{
				err = "Der Response wurde nicht angegeben.";
				return false;
			}

			if (statusabfrageResponse != null)
			{
				if (!ResponseAbsenderGueltig(statusabfrageResponse.TransportHeader.Absender, out err)) return false;
				if (!ResponseEmpfaengerGueltig(statusabfrageResponse.TransportHeader.Empfaenger, out err)) return false;
				if (!ResponseDetailsGueltig(statusabfrageResponse.TransportHeader.ResponseDetailsTransport, out err)) return false;

				// Packages is read without a null check; if the document has no TransportBody,
				// this would throw.
				for (var i = 0; i < statusabfrageResponse.Packages.Count; i++)
				{
					var package = statusabfrageResponse.Packages[i];
					if (!ResponseAbsenderGueltig(package.PackageHeader.Absender, out err))
					{
						err = string.Format(StringHelper.StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
						return false;
					}
					if (!ResponseEmpfaengerGueltig(package.PackageHeader.Empfaenger, out err))
					{
						err = string.Format(StringHelper.StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
						return false;
					}
					if (!ResponseDetailsGueltig(package.PackageHeader.ResponseDetails, out err))
					{
						err = string.Format(StringHelper.StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
						return false;
					}
					// Only status query responses have their package plug-ins checked, because the
					// mapping below reads compression, encryption and the container name from
					// them.
					if (!ResponsePackagePlugInsGueltig(package.PackagePlugIns, out err))
					{
						err = string.Format(StringHelper.StringHelper.FormatProvider, "Das {0}. Package ist nicht gültig! {1}", i + 1, err);
						return false;
					}
				}
			}

			return true;
		}
		#endregion

		#region öffentliche Methoden aller Typen

		/// <summary>
		/// Setzt die Statusabfrage-Response-Sendedaten in einen Response.
		/// </summary>
		/// <param name="statusabfrageResponse">eXTra ResponseQuittung</param>
		/// <param name="responseError">eXTra ResponseError</param>
		/// <param name="response">Response mit Antwortdaten</param>
		private void SetResponseStatusabfrage(eXTraResponseStatusabfrage statusabfrageResponse, eXTraResponseError responseError, out Response response)
		{
			response = null;

			if (statusabfrageResponse == null && responseError == null) return;

			response = new Response();

			SetResponseError(response, responseError);

			if (statusabfrageResponse == null) return;

			response.Packages = new List<ResponsePackage>();
			response.RequestId = statusabfrageResponse.TransportHeader.RequestDetailsTransport.RequestId.Value;
			response.ResponseId = statusabfrageResponse.TransportHeader.ResponseDetailsTransport.ResponseId.Value;
			response.AbsenderId = statusabfrageResponse.TransportHeader.Absender.SenderId;
			response.EmpfaengerId = statusabfrageResponse.TransportHeader.Empfaenger.ReceiverId;
			response.EmpfaengerName = string.IsNullOrEmpty(statusabfrageResponse.TransportHeader.Empfaenger.Name) ? string.Empty : statusabfrageResponse.TransportHeader.Empfaenger.Name;
			response.ReportHighestWeight = GetReportEnum(statusabfrageResponse.TransportHeader.ResponseDetailsTransport.Report.HighestWeight);
			response.ReportFlags = new List<ResponseReportFlags>();
			foreach (var reportFlag in statusabfrageResponse.TransportHeader.ResponseDetailsTransport.Report.ReportFlags)
			{
				var responseReportFlags = new ResponseReportFlags
				{
					Weight = GetReportEnum(reportFlag.Weight),
					Code = reportFlag.Code,
					Text = reportFlag.Text
				};
				response.ReportFlags.Add(responseReportFlags);
			}

			//Pakete
			for (var packageNummer = 0; packageNummer < statusabfrageResponse.Packages.Count; packageNummer++)
			{
				// PackageNummer counts from 1. It also forms the 3-digit suffix of DateiName.
				var package = statusabfrageResponse.Packages[packageNummer];
				var responsePackage = new ResponsePackage
				{
					PackageNummer = packageNummer + 1,
					RequestId = package.PackageHeader.RequestDetails.RequestId.Value,
					ResponseId = package.PackageHeader.ResponseDetails.ResponseId.Value,
					AbsenderId = package.PackageHeader.Absender.SenderId,
					EmpfaengerId = package.PackageHeader.Empfaenger.ReceiverId,
					EmpfaengerName = string.IsNullOrEmpty(package.PackageHeader.Empfaenger.Name) ? string.Empty : package.PackageHeader.Empfaenger.Name,
					ReportHighestWeight = GetReportEnum(package.PackageHeader.ResponseDetails.Report.HighestWeight),
					ReportFlags = new List<ResponseReportFlags>()
				};

				foreach (var reportFlag in package.PackageHeader.ResponseDetails.Report.ReportFlags)
				{
					var responseReportFlags = new ResponseReportFlags
					{
						Weight = GetReportEnum(reportFlag.Weight),
						Code = reportFlag.Code,
						Text = reportFlag.Text
					};
					responsePackage.ReportFlags.Add(responseReportFlags);
				}

				responsePackage.Base64CharSequence = string.Empty;
				if (!string.IsNullOrEmpty(package.PackageBody?.Data?.Base64CharSequence))
					responsePackage.Base64CharSequence = package.PackageBody.Data.Base64CharSequence;

				// A package without plug-ins has no container name and takes the else branch.
				if (!string.IsNullOrEmpty(package.PackagePlugIns?.DataSource?.DataContainer?.Name) && package.PackagePlugIns.DataSource.DataContainer.Name.Length >= 11)
				{
					// Example: container "ABCDE000123" in the second package gives DateiName
					// "ABCDE002" and DateifolgeNummer "000123".
					responsePackage.DateiName = string.Format(StringHelper.StringHelper.FormatProvider, "{0}{1:000}", package.PackagePlugIns.DataSource.DataContainer.Name.Substring(0, 5), packageNummer + 1);
					responsePackage.DateifolgeNummer = package.PackagePlugIns.DataSource.DataContainer.Name.Substring(5, 6);
					// DataTransforms is only known to be non-null if validation found it present.
					// Without DataTransforms the package is treated as uncompressed and unencrypted.
					responsePackage.Kompressionsverfahren = package.PackagePlugIns.DataTransforms == null ? Konstanten.Kompressionsverfahren.KN : GetCompression(package.PackagePlugIns.DataTransforms.Compression.Algorithmus.AlgorithmusId);
					responsePackage.Verschluesselungsverfahren = package.PackagePlugIns.DataTransforms == null ? VerschluesselungsverfahrenEnum.VN : GetEncryption(package.PackagePlugIns.DataTransforms.Encryption.Algorithmus.AlgorithmusId);
				}
				else
				{
                    // Packages without a usable container name are treated as unencrypted and
                    // uncompressed, and DateiName stays null.
                    responsePackage.Kompressionsverfahren = Konstanten.Kompressionsverfahren.KN;
                    responsePackage.Verschluesselungsverfahren = VerschluesselungsverfahrenEnum.VN;
				}

				response.Packages.Add(responsePackage);
			}
		}

		/// <summary>
		/// Liest eine Statusabfrage-Response-Datei und prüft u.a. auf Vollständigkeit.
		/// </summary>
		/// <param name="datei">zu analysierende Datei</param>
		/// <param name="response">Response mit Antwortdaten</param>
		/// <param name="err">Beschreibung des ggf aufgetretenen Fehlers</param>
		/// <returns>true, wenn es die Datei gibt, sie Daten enthält und das Lesen und Sezialisieren in XML erfolgreich war</returns>
		public bool LeseStatusabfrageResponse(string datei, out Response response, out string err)
		{
			response = null;
			if (!File.Exists(datei))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
				return false;
			}
			var fileLength = Helper.GetFileLength(datei, out err);
			if (!string.IsNullOrEmpty(err)) return false;
			if (fileLength == 0)
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
				return false;
			}
			object xmlResponse;

			var istEinFehler = Xml.ResponseIstEinFehlerbericht(datei, out err);
			if (!string.IsNullOrEmpty(err)) return false;
			eXTraResponseError responseError = null;
			eXTraResponseStatusabfrage statusabfrageResponse = null;

            if (istEinFehler)
			{
				//Deserialisieren aus XML-Datei
				if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseError), out xmlResponse, out err)) return false;
				responseError = (eXTraResponseError)xmlResponse;
			}
			else
			{
				//Deserialisieren aus XML-Datei
				if (!Xml.XmlDateiLesen(datei, typeof(eXTraResponseStatusabfrage), out xmlResponse, out err)) return false;
				statusabfrageResponse = (eXTraResponseStatusabfrage)xmlResponse;
			}

			if (!ReponseStatusabfrageGueltig(statusabfrageResponse, responseError, out err))
			{
				err = string.Format(StringHelper.StringHelper.FormatProvider, "Die Datei ist ungültig! {0}", err);
				return false;
			}

			SetResponseStatusabfrage(statusabfrageResponse, responseError, out response);

			return true;
		}
		#endregion
		#endregion
	}
}
