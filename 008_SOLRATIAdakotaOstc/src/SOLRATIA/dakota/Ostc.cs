/*
 * Builds the XML transport files for three requests (Antrag, Auftrag and key request) and reads
 * the matching response files into Response objects. Each build checks the target path and
 * TransportDaten, then writes the inner data document to a temporary file. For an Antrag it can
 * encrypt that file in place. It then Base64-encodes the bytes into TransportDaten.Daten and wraps
 * them in a request envelope that XmlSerializer writes out. Each read checks that the file exists
 * and is not empty, deserializes it, validates the header and maps ids, weights and report flags.
 * Ostc holds no fields; only the caller's TransportDaten.Daten is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using SOLRATIA.dakota.Crypt;

namespace SOLRATIA.dakota
{
	/// <summary>
	/// Klasse zum Arbeiten mit dem Schlüssel- und Autragsverfahren als Ersatz für den Autrags-DTA nach § 150 SGB V.
	/// </summary>
	public class Ostc
	{
		#region Lese Schlüssel vom Datenannahmestelle

		/// <summary>
		/// Liest die XML-Datei mit der Response des Abholauftrags für den Schlüssel.
		/// </summary>
		/// <param name="xmlDatei">Request-Datei, die von der Datenannahmestelle abgeholt werden soll.</param>
		/// <param name="response">Response des Abholauftrags.</param>
		/// <param name="err">Wurde Err nicht leer übergeben, dann wurde ein Fehler beim Lesen der Request Datei übergeben.</param>
		/// <returns>True bei Erfolg.</returns>
		// ReSharper disable once UnusedMember.Global
		public bool LeseSchluesselResponse(string xmlDatei, out ResponseSchluessel response, out string err)
		{
			// The out value is cleared first so that every early return leaves it defined; callers
			// must test the returned bool or err, not the response.
			response = null;

			// Existence is tested before the length so that a missing file gets its own message
			// rather than whatever Helper.GetFileLength would report.
			if (!File.Exists(xmlDatei))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", xmlDatei);
				return false;
			}

			// Helper.GetFileLength reports problems only through err, so a non-empty err is
			// treated as failure whatever length came back.
			var dateiLaenge = Helper.GetFileLength(xmlDatei, out err);

			if (!string.IsNullOrEmpty(err))
			{
				return false;
			}

			// A zero-byte file is rejected here instead of being handed to the deserializer, which
			// gives the plainer "ist leer" message.
			if (dateiLaenge == 0)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", xmlDatei);
				return false;
			}

			object xmlObject;
			// Deserializes into OstcSchluesselResponse, whose XmlRoot expects an XMLTransport
			// element in the response namespace; on failure err holds the text from
			// Xml.XmlDateiLesen.
			if (!Xml.XmlDateiLesen(xmlDatei, typeof (OstcSchluesselResponse), out xmlObject, out err))
			{
				return false;
			}

			var ostcSchluesselResponse = (OstcSchluesselResponse) xmlObject;

			// Uses the overload that also looks at the body. A missing body is accepted, but a
			// body without Data is rejected, so SetResponseSchluessel can read Data without a null
			// test. The inner message is kept and prefixed with "Die Datei ist ungültig!".
			if (!ReponseGueltig(ostcSchluesselResponse.TransportHeaderResponse, ostcSchluesselResponse.TransportBodyResponse, out err))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei ist ungültig! {0}", err);
            return false;
			}

			// The mapping relies on the checks ReponseGueltig has just passed: sender and receiver
			// ids, response id, report, highest weight and every flag's code and text.
			return SetResponseSchluessel(ostcSchluesselResponse, out response, out err);
		}

		/// <summary>
		/// Maps a validated key response into a ResponseSchluessel. Ids and name come from the
		/// header, the Base64 key is taken only for the response class "Zertifikat", and the
		/// highest weight and flags are converted at the end.
		/// </summary>
		private bool SetResponseSchluessel(OstcSchluesselResponse schluesselResponse, out ResponseSchluessel response, out string err)
		{
			err = string.Empty;

			// A missing sender name becomes an empty string, so AbsenderName is never null; both
			// ids were checked for null during validation and are copied as they stand.
			response = new ResponseSchluessel
			{
				AbsenderId = schluesselResponse.TransportHeaderResponse.Absender.SenderId.Id,
				AbsenderName = string.IsNullOrEmpty(schluesselResponse.TransportHeaderResponse.Absender.Name) ? string.Empty : schluesselResponse.TransportHeaderResponse.Absender.Name,
				EmpfaengerId = schluesselResponse.TransportHeaderResponse.Empfaenger.ReceiverId.Id
			};

			// The class attribute is compared ordinally and ignoring case, so "zertifikat" also
			// matches; any other class leaves the key null even if a body is present.
			if (string.Compare(schluesselResponse.TransportHeaderResponse.ResponseDetails.ResponseId.Class, "Zertifikat", StringComparison.OrdinalIgnoreCase) == 0)
			{
				// The body is optional in a response, so a "Zertifikat" response without a body
				// still succeeds but yields a null key.
				if (schluesselResponse.TransportBodyResponse != null)
				{
					// The Base64 text is passed on unchanged; it is neither decoded nor checked
					// here.
					response.OeffentlicherSchluesselBase64 = schluesselResponse.TransportBodyResponse.Data.Base64CharSequence;

					if (!string.IsNullOrEmpty(err))
					{
						return false;
					}
				}
				else
				{
					response.OeffentlicherSchluesselBase64 = null;
				}
			}
			else
			{
				response.OeffentlicherSchluesselBase64 = null;
			}

			// HighestWeight is non-empty after ReponseReportGueltig, so GetReportEnum always gets
			// a string to compare.
			response.ReportHighestWeight = GetReportEnum(schluesselResponse.TransportHeaderResponse.ResponseDetails.Report.HighestWeight);
			response.ReportFlags = new List<ResponseReportFlags>();

			// Flags are converted in document order; each source flag produces zero, one or
			// several ResponseReportFlags.
			foreach (var reportFlag in schluesselResponse.TransportHeaderResponse.ResponseDetails.Report.ReportFlags)
			{
				// A code containing "-" is split, and each part becomes its own flag with the
				// original weight and text. Example: code "A-B" with weight W and text T gives two
				// flags, "A" and "B", both with W and T. "A--B" gives the same two because empty
				// parts are dropped, and a code of only "-" produces no flag at all.
				if (reportFlag.Code.IndexOf("-", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					// [1:*] Mehrere Codes durch "-" getrennt
					var codes = reportFlag.Code.Split(new[] {"-"}, StringSplitOptions.RemoveEmptyEntries);

					foreach (var code in codes)
					{
						var responseReportFlags = new ResponseReportFlags
						{
							Weight = GetReportEnum(reportFlag.Weight),
							Code = code,
							Text = reportFlag.Text
						};

						response.ReportFlags.Add(responseReportFlags);
					}
				}
				else
				{
					// A code without "-" is copied as a single flag with its converted weight.
					var responseReportFlags = new ResponseReportFlags
					{
						Weight = GetReportEnum(reportFlag.Weight),
						Code = reportFlag.Code,
						Text = reportFlag.Text
					};

					response.ReportFlags.Add(responseReportFlags);
				}
			}

			return true;
		}

		#endregion

		#region Fragen den Schlüssel beim Server ab

		/// <summary>
		/// Setzt den Request-Schlüssel und baut den Body auf.
		/// </summary>
		/// <param name="requestSchluessel">Request des Schlüsselabholauftrags.</param>
		/// <param name="verfahren">Verfahren in dem der Autrag verschickt werden soll.</param>
		/// <param name="xmlDateiSchluessel">Die zu übertragende Request-Datei als Base 64 im Body der Request-Datei.</param>
		/// <param name="nummernTyp">Typ der Nummer der Annahmestelle.</param>
		/// <param name="transportDaten">Daten zum Transport des Schlüssels.</param>
		/// <param name="err">Wurde Err nicht leer übergeben, dann wurde ein Fehler beim Setzen der Response übergeben.</param>
		/// <returns>True bei Erfolg.</returns>
		private static bool SetzeRequestSchluessel(out OstcRequestSchluessel requestSchluessel, VerfahrenenEnum verfahren, string xmlDateiSchluessel, NummernTyp nummernTyp,
			TransportDaten transportDaten, out string err)
		{
			// requestSchluessel stays null on every failure path, so callers must not use it when
			// false is returned.
			requestSchluessel = null;

			byte[] anfrage;
			// Reads the whole inner file into memory; in SchluesselDateiAbholenErzeugen this is
			// the temp file just written by ErzeugeSchluesselAbholenDatei.
			if (!Helper.FileToByteArray(xmlDateiSchluessel, out anfrage, out err))
			{
				return false;
			}

			// The encoder signals failure only through err, so err is tested rather than the
			// returned string.
			var base64Verschl = Base64.VerschluesseleBase64(anfrage, out err);
			if (!string.IsNullOrEmpty(err))
			{
				return false;
			}

			// The payload is stored in the caller's TransportDaten.Daten, and that same Data
			// object becomes the request body below. A later build with the same TransportDaten
			// overwrites this text.
			transportDaten.Daten.Base64CharSequence = base64Verschl;

			// The eXTraKomServer instance supplies the request id and the scenario text for
			// RequestDetails.
			var eXtraKomServer = new eXTraKomServer();
			// Header, sender and receiver are created together so that the following lines can
			// assign into them without null checks.
			requestSchluessel = new OstcRequestSchluessel {TransportHeader = new TransportHeader {Absender = new Absender(), Empfaenger = new Empfaenger()}};

			// The ids come from the XmlIgnore Id properties of TransportDaten and move into
			// SenderReceiverId, which writes the id as element text and the type as the class
			// attribute.
			requestSchluessel.TransportHeader.Absender.SenderId = new SenderReceiverId {Id = transportDaten.Absender.Id};
			requestSchluessel.TransportHeader.Absender.Name = transportDaten.Absender.Name;
			requestSchluessel.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId {Id = transportDaten.Empfaenger.Id};

			// Arbeitgeberverfahren types the sender as BNR for a Betriebsnummer and ZNR otherwise,
			// and the receiver always as BNR. Leistungserbringerverfahren types both as IK
			// whatever nummernTyp says. Any other enum value leaves both class attributes unset.
			switch (verfahren)
			{
				case VerfahrenenEnum.Arbeitgeberverfahren:
					requestSchluessel.TransportHeader.Absender.SenderId.SenderTyp = (nummernTyp == NummernTyp.Betriebsnummer) ? "BNR" : "ZNR";
					requestSchluessel.TransportHeader.Empfaenger.ReceiverId.SenderTyp = "BNR";
					break;
				case VerfahrenenEnum.Leistungserbringerverfahren:
					requestSchluessel.TransportHeader.Absender.SenderId.SenderTyp = "IK";
					requestSchluessel.TransportHeader.Empfaenger.ReceiverId.SenderTyp = "IK";
					break;
			}

			// RequestId is derived by eXTraKomServer from the sender id. The timestamp is local
			// time to the second with no offset, and Application is a clone rather than the
			// TransportDaten instance. Procedure and data type are fixed URIs. The key request
			// uses the AnfrageMitAntwort scenario, while Auftrag and Antrag use Anfrage.
			requestSchluessel.TransportHeader.RequestDetails = new RequestDetails
			{
				RequestId = eXtraKomServer.GetRequestId(requestSchluessel.TransportHeader.Absender.SenderId.Id),
				TimeStamp = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss}", DateTime.Now),
				Application = Helper.CloneManager.Clone(transportDaten.Application),
				Procedure = "http://www.solratia.de/ostc",
				DataType = "http://www.solratia.de/ostc/SchlüsselAnfragen",
				Scenario = eXtraKomServer.GetScenario(eXTraKomServer.ScenarioEnum.AnfrageMitAntwort)
			};

			// The body ends up referring to transportDaten.Daten, which carries the Base64 text
			// set above.
			requestSchluessel.TransportBody = new TransportBody {Data = new Data()};
			requestSchluessel.TransportBody.Data = transportDaten.Daten;

			return true;
		}

		/// <summary>
		/// Erzeugt die XML-Datei für den Abruf des Schlüssels oder der Schlüsseldaten beim Server.
		/// Die Annahmestelle wird aus der ID gebildet.
		/// </summary>
		/// <remarks>
		/// Format der ID:
		/// Betriebsnummer: 8-stellige Zahl
		/// Zahlstellennummer: 8-stellige Zahl
		/// Institutionskennzeichen: 9-stellige Zahl
		/// </remarks>
		/// <param name="ostcSchluesselDaten">Daten des Schlüssels</param>
		/// <param name="transportDaten">Transportdaten</param>
		/// <param name="xmlDatei">Name der XML-Datei.</param>
		/// <param name="verfahrenen">Verfahren in dem die Schlüssel verschickt werden sollen.</param>
		/// <param name="nummernTyp">Typ der Nummer der Annahmestelle.</param>
		/// <param name="err">Wurde err nicht leer übergeben, dann ist ein Fehler aufgetreten.</param>
		/// <returns>True bei Erfolg.</returns>
		public bool SchluesselDateiAbholenErzeugen(string xmlDatei, VerfahrenenEnum verfahrenen, NummernTyp nummernTyp, OstcSchluesselDaten ostcSchluesselDaten, TransportDaten transportDaten, out string err)
		{
			#region Parameter prüfen

			// Path and transport data are checked before any temp file exists, so a failure here
			// leaves nothing to clean up.
			if (!VoraussetzungenFuerTransportErfuellt(xmlDatei, transportDaten, nummernTyp, out err))
			{
				return false;
			}

			#endregion

			#region Request-Schlüssel erzeugen

			// Request-Schlüssel erzeugen

			#region TempFile anlegen

			string tempDateiAnfrage;

			try
			{
				// Path.GetTempFileName creates a zero-byte file with a unique name and returns its
				// path. An exception from it, for example when the temp folder cannot be written,
				// is turned into err.
				tempDateiAnfrage = Path.GetTempFileName();
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei für den OSTC-Schlüssel kann nicht angelegt werden! {0}", ex.Message);

				return false;
			}

			#endregion

			// Request-Schlüssel erzeugen

			if (!ErzeugeSchluesselAbholenDatei(tempDateiAnfrage, nummernTyp, ostcSchluesselDaten.Id, ostcSchluesselDaten.Auftragsnummer, out err))
			{
				// From GetTempFileName on, the temp file exists on disk, so each failure path
				// after it deletes the file before returning.
				Helper.LoescheDatei(tempDateiAnfrage);

				return false;
			}

			#endregion

			#region Request und Base64-Schlüssel erzeugen

			// Request und Base64-Schlüssel erzeugen

			OstcRequestSchluessel requestSchluessel;
			// SetzeRequestSchluessel reads the inner file back and Base64-encodes it; the temp
			// file is only needed up to this call.
			if (!SetzeRequestSchluessel(out requestSchluessel, verfahrenen, tempDateiAnfrage, nummernTyp, transportDaten, out err))
			{
				Helper.LoescheDatei(tempDateiAnfrage);

				return false;
			}

			// The temp file is removed before the output is written because its content now lives
			// in requestSchluessel.
			Helper.LoescheDatei(tempDateiAnfrage);

			#endregion

			#region Ausgabe in xml-Datei erstellen

			// Ausgabe in xml-Datei erstellen

			return Xml.XmlDateiSchreiben(xmlDatei, typeof (OstcRequestSchluessel), requestSchluessel, ref err,
				requestSchluessel.GetNameSpaces(), requestSchluessel.GetOverrides(nummernTyp));

			#endregion
		}

		/// <summary>
		/// Erstellt die xml-Datei für die Schlüsselabfrage an den Server
		/// </summary>
		/// <param name="xmlDatei">Name der XML-Datei.</param>
		/// <param name="nummernTyp">Typ der Nummer der Annahmestelle (Betriebsnummer, Zahlstellennummer oder Institutionskennzeichen).</param>
		/// <param name="id">Id des Schlüssel</param>
		/// <param name="auftragsnummer">Auftragsnummer des Schlüssels</param>
		/// <param name="err">Wurde err nicht angegeben, dann war das Erzeugen der XML-Datei erfolgreich.</param>
		/// <returns>True bei Erfolg.</returns>
		public bool ErzeugeSchluesselAbholenDatei(string xmlDatei, NummernTyp nummernTyp, string id, string auftragsnummer, out string err)
		{
			// Checks run in order: path, Auftragsnummer, then the full id check of PruefeId for
			// nummernTyp. The first failure decides err.
			if (!VoraussetzungenFuerSchluesselDateiAbholenErzeugenErfuellt(xmlDatei, nummernTyp, auftragsnummer, id, out err))
			{
				return false;
			}

			// Only the Auftragsnummer and the Id go into the inner document. The Id is XmlIgnore
			// on the class and is written only through the override passed below.
			var ostcSchluesselRequest = new OstcSchluesselDaten
			{
				Auftragsnummer = auftragsnummer,
				Id = id
			};

			// GetOverrides turns the Id into an element named BNR, ZNR or IK. For
			// Institutionskennzeichen with id "123456789" the document gets an IK element with
			// that text next to the Auftragsnummer element.
			return Xml.XmlDateiSchreiben(xmlDatei, typeof (OstcSchluesselDaten), ostcSchluesselRequest, ref err, ostcSchluesselRequest.GetNameSpaces(),
				ostcSchluesselRequest.GetOverrides(nummernTyp));
		}

		/// <summary>
		/// Unlike VoraussetzungenFuerAuftragErzeugenErfuellt, this check delegates the id to
		/// PruefeId, so the Helper number checks also apply.
		/// </summary>
		private bool VoraussetzungenFuerSchluesselDateiAbholenErzeugenErfuellt(string xmlDatei, NummernTyp nummernTyp, string auftragsnummer, string id, out string err)
		{
			if (!Helper.PathValid(xmlDatei))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", xmlDatei);

				return false;
			}

			// An empty or null Auftragsnummer is rejected; no format rule is applied beyond
			// presence.
			if (string.IsNullOrEmpty(auftragsnummer))
			{
				err = "Die Auftragsnummer zum Abolen der Schlüsseldaten wurde nicht angegeben!";

				return false;
			}

			// The aktion text ends with a space because PruefeId places it directly before the
			// next word of each message, e.g. "Die ID zum Abolen der Schlüsseldaten wurde nicht
			// angegeben!".
			return PruefeId("zum Abolen der Schlüsseldaten ", id, nummernTyp, out err);
		}

		#endregion

		#region Lese den Autrag vom Datenannahmestelle

		/// <summary>
		/// Liest die XML-Datei mit der Response des Autragsdokuments.
		/// </summary>
		/// <param name="xmlDatei">Request-Datei, die von der Datenannahmestelle abgeholt werden soll.</param>
		/// <param name="response">Response des Abholauftrags.</param>
		/// <param name="err">Wurde Err nicht leer übergeben, dann wurde ein Fehler beim Lesen der Request Datei übergeben.</param>
		/// <returns>True bei Erfolg.</returns>
		// ReSharper disable once UnusedMember.Global
		public bool LeseAuftragResponse(string xmlDatei, out ResponseAuftrag response, out string err)
		{
			// Same read sequence as LeseSchluesselResponse: existence, length, zero-length check,
			// deserialization, header validation, mapping.
			response = null;

			if (!File.Exists(xmlDatei))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", xmlDatei);
				return false;
			}

			var dateiLaenge = Helper.GetFileLength(xmlDatei, out err);

			if (!string.IsNullOrEmpty(err))
			{
				return false;
			}

			if (dateiLaenge == 0)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", xmlDatei);
				return false;
			}

			object xmlObject;
			if (!Xml.XmlDateiLesen(xmlDatei, typeof (OstcAuftragResponse), out xmlObject, out err))
			{
				return false;
			}

			// The cast is to OstcAuftragResponse, the type passed to XmlDateiLesen, so it cannot
			// fail once reading succeeded.
			var ostcSchluesselResponse = (OstcAuftragResponse) xmlObject;

			// Only the header is validated; the body is not examined because SetResponseAuftrag
			// reads nothing from it.
			if (!ReponseGueltig(ostcSchluesselResponse.TransportHeaderResponse, out err))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei ist ungültig! {0}", err);
				return false;
			}

			// SetResponseAuftrag has no failure path, so success is reported without a further
			// check.
			SetResponseAuftrag(ostcSchluesselResponse, out response);

			return true;
		}

		/// <summary>
		/// Maps a validated Auftrag response into ResponseAuftrag; the flag splitting works as in
		/// SetResponseSchluessel.
		/// </summary>
		private void SetResponseAuftrag(OstcAuftragResponse auftragResponse, out ResponseAuftrag response)
		{
			// Auftragsnummer takes the ResponseId text only when the class equals
			// "Auftragsbestätigung", ignoring case; any other class gives an empty string, not
			// null.
			response = new ResponseAuftrag
			{
				AbsenderId = auftragResponse.TransportHeaderResponse.Absender.SenderId.Id,
				AbsenderName = string.IsNullOrEmpty(auftragResponse.TransportHeaderResponse.Absender.Name) ? string.Empty : auftragResponse.TransportHeaderResponse.Absender.Name,
				EmpfaengerId = auftragResponse.TransportHeaderResponse.Empfaenger.ReceiverId.Id,
				Auftragsnummer = string.Compare(auftragResponse.TransportHeaderResponse.ResponseDetails.ResponseId.Class, "Auftragsbestätigung", StringComparison.OrdinalIgnoreCase) == 0 ? auftragResponse.TransportHeaderResponse.ResponseDetails.ResponseId.Text : string.Empty,
				ReportHighestWeight = GetReportEnum(auftragResponse.TransportHeaderResponse.ResponseDetails.Report.HighestWeight),
				ReportFlags = new List<ResponseReportFlags>()
			};

			// Each flag code containing "-" is split into separate flags that share weight and
			// text; a code without "-" is copied as one flag.
			foreach (var reportFlag in auftragResponse.TransportHeaderResponse.ResponseDetails.Report.ReportFlags)
			{
				if (reportFlag.Code.IndexOf("-", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					// [1:*] Mehrere Codes durch "-" getrennt
					var codes = reportFlag.Code.Split(new[] {"-"}, StringSplitOptions.RemoveEmptyEntries);

					foreach (var code in codes)
					{
						var responseReportFlags = new ResponseReportFlags
						{
							Weight = GetReportEnum(reportFlag.Weight),
							Code = code,
							Text = reportFlag.Text
						};

						response.ReportFlags.Add(responseReportFlags);
					}
				}
				else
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
		}

		#endregion

		#region Verschicke Autrag

		/// <summary>
		/// Setzt den Request-Autrag und baut den Body auf.
		/// </summary>
		/// <param name="requestAuftrag">Request des Autrags.</param>
		/// <param name="verfahren">Verfahren in dem der Autrag verschickt werden soll.</param>
		/// <param name="xmlDateiAuftrag">Die zu übertragende Request-Datei als Base 64 im Body der Request-Datei.</param>
		/// <param name="nummernTyp">Typ der Nummer der Annahmestelle.</param>
		/// <param name="transportDaten">Daten zum Transport des Antrags</param>
		/// <param name="err">Wurde Err nicht leer übergeben, dann wurde ein Fehler beim Setzen der Response übergeben.</param>
		/// <returns>True bei Erfolg.</returns>
		private static bool SetzeRequestAuftrag(out OstcRequestAuftrag requestAuftrag, VerfahrenenEnum verfahren, string xmlDateiAuftrag, NummernTyp nummernTyp, TransportDaten transportDaten,
			out string err)
		{
			// Builds the Auftrag envelope exactly like SetzeRequestSchluessel; only the data type
			// URI and the scenario differ.
			requestAuftrag = null;

			byte[] anfrage;
			if (!Helper.FileToByteArray(xmlDateiAuftrag, out anfrage, out err))
			{
				return false;
			}

			var base64Verschl = Base64.VerschluesseleBase64(anfrage, out err);
			if (!string.IsNullOrEmpty(err))
			{
				return false;
			}

			// As in the key request, the encoded file goes into the caller's TransportDaten.Daten,
			// which then becomes the body.
			transportDaten.Daten.Base64CharSequence = base64Verschl;

			var eXtraKomServer = new eXTraKomServer();
			requestAuftrag = new OstcRequestAuftrag {TransportHeader = new TransportHeader {Absender = new Absender(), Empfaenger = new Empfaenger()}};

			requestAuftrag.TransportHeader.Absender.SenderId = new SenderReceiverId {Id = transportDaten.Absender.Id};
			requestAuftrag.TransportHeader.Absender.Name = transportDaten.Absender.Name;
			requestAuftrag.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId {Id = transportDaten.Empfaenger.Id};

			// Same typing rule as for the key request: BNR or ZNR for the Arbeitgeber sender, BNR
			// for its receiver, IK on both sides for Leistungserbringer.
			switch (verfahren)
			{
				case VerfahrenenEnum.Arbeitgeberverfahren:
					requestAuftrag.TransportHeader.Absender.SenderId.SenderTyp = (nummernTyp == NummernTyp.Betriebsnummer) ? "BNR" : "ZNR";
					requestAuftrag.TransportHeader.Empfaenger.ReceiverId.SenderTyp = "BNR";
					break;
				case VerfahrenenEnum.Leistungserbringerverfahren:
					requestAuftrag.TransportHeader.Absender.SenderId.SenderTyp = "IK";
					requestAuftrag.TransportHeader.Empfaenger.ReceiverId.SenderTyp = "IK";
					break;
			}

			// DataType ends in "/Auftrag", and the scenario is the plain Anfrage rather than
			// AnfrageMitAntwort.
			requestAuftrag.TransportHeader.RequestDetails = new RequestDetails
			{
				RequestId = eXtraKomServer.GetRequestId(requestAuftrag.TransportHeader.Absender.SenderId.Id),
				TimeStamp = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss}", DateTime.Now),
				Application = Helper.CloneManager.Clone(transportDaten.Application),
				Procedure = "http://www.solratia.de/ostc",
				DataType = "http://www.solratia.de/ostc/Auftrag",
				Scenario = eXtraKomServer.GetScenario(eXTraKomServer.ScenarioEnum.Anfrage)
            };

			// The body refers to transportDaten.Daten, so it holds the Base64 text stored above.
			requestAuftrag.TransportBody = new TransportBody {Data = new Data()};
			requestAuftrag.TransportBody.Data = transportDaten.Daten;

			return true;
		}

		#endregion

		#region Verschicke Anträge

		/// <summary>
		/// Liest die XML-Datei mit der Response des Autragsdokuments.
		/// </summary>
		/// <param name="xmlDatei">Request-Datei, die von der Datenannahmestelle abgeholt werden soll.</param>
		/// <param name="response">Response des Abholauftrags.</param>
		/// <param name="err">Wurde Err nicht leer übergeben, dann wurde ein Fehler beim Lesen der Request Datei übergeben.</param>
		/// <returns>True bei Erfolg.</returns>
		// ReSharper disable once UnusedMember.Global
		public bool LeseAntragResponse(string xmlDatei, out ResponseAntrag response, out string err)
		{
			// Same read sequence as the other two response readers, deserializing into
			// OstcAntragResponse.
			response = null;

			if (!File.Exists(xmlDatei))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", xmlDatei);
				return false;
			}

			var dateiLaenge = Helper.GetFileLength(xmlDatei, out err);

			if (!string.IsNullOrEmpty(err))
			{
				return false;
			}

			if (dateiLaenge == 0)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", xmlDatei);
				return false;
			}

			object xmlObject;
			if (!Xml.XmlDateiLesen(xmlDatei, typeof (OstcAntragResponse), out xmlObject, out err))
			{
				return false;
			}

			var ostcSchluesselResponse = (OstcAntragResponse) xmlObject;

			// Only the header is validated, because SetResponseAntrag ignores the body.
			if (!ReponseGueltig(ostcSchluesselResponse.TransportHeaderResponse, out err))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei ist ungültig! {0}", err);
				return false;
			}

			// Mapping cannot fail once validation passed, so true follows directly.
			SetResponseAntrag(ostcSchluesselResponse, out response);

			return true;
		}

		/// <summary>
		/// Maps a validated Antrag response into ResponseAntrag, with the same flag splitting as
		/// the other response mappers.
		/// </summary>
		private void SetResponseAntrag(OstcAntragResponse antragResponse, out ResponseAntrag response)
		{
			// Here the Auftragsnummer is taken when the ResponseId class is "Auftragsnummer",
			// ignoring case; otherwise it is an empty string.
			response = new ResponseAntrag
			{
				AbsenderId = antragResponse.TransportHeaderResponse.Absender.SenderId.Id,
				AbsenderName = string.IsNullOrEmpty(antragResponse.TransportHeaderResponse.Absender.Name) ? string.Empty : antragResponse.TransportHeaderResponse.Absender.Name,
				EmpfaengerId = antragResponse.TransportHeaderResponse.Empfaenger.ReceiverId.Id,
				Auftragsnummer = string.Compare(antragResponse.TransportHeaderResponse.ResponseDetails.ResponseId.Class, "Auftragsnummer", StringComparison.OrdinalIgnoreCase) == 0 ? antragResponse.TransportHeaderResponse.ResponseDetails.ResponseId.Text : string.Empty,
				ReportHighestWeight = GetReportEnum(antragResponse.TransportHeaderResponse.ResponseDetails.Report.HighestWeight),
				ReportFlags = new List<ResponseReportFlags>()
			};

			// A code such as "A-B" yields one flag per part, all with the source flag's weight and
			// text.
			foreach (var reportFlag in antragResponse.TransportHeaderResponse.ResponseDetails.Report.ReportFlags)
			{
				if (reportFlag.Code.IndexOf("-", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					// [1:*] Mehrere Codes durch "-" getrennt
					var codes = reportFlag.Code.Split(new[] {"-"}, StringSplitOptions.RemoveEmptyEntries);

					foreach (var code in codes)
					{
						var responseReportFlags = new ResponseReportFlags
						{
							Weight = GetReportEnum(reportFlag.Weight),
							Code = code,
							Text = reportFlag.Text
						};

						response.ReportFlags.Add(responseReportFlags);
					}
				}
				else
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
		}

		/// <summary>
		/// Encrypts xmlDatei in place through the CryptCore in the parameters. The same path is
		/// passed as source and target, so afterwards the file holds the encrypted data. Success
		/// means the result equals VerschluesselungsErgebnis.OK; any other result returns false
		/// with err as the crypt core set it.
		/// </summary>
		private bool VerschluessleDatei(string xmlDatei, VerschluesselungsParameter verschluesselungsParameter, out string err)
		{
			// Without a CryptCore there is nothing to call, so this is reported as a missing
			// encryption method.
			if (verschluesselungsParameter.CryptCore == null)
			{
				err = "Die Verschlüsselungsmethode wurde nicht angegeben!";
				return false;
			}

			return verschluesselungsParameter.CryptCore.VerschluesseleDatei(verschluesselungsParameter.ZertifikatsVerzeichnis, verschluesselungsParameter.AbsenderId,
				verschluesselungsParameter.Kennwort, verschluesselungsParameter.VerfahrensPraefix, xmlDatei, xmlDatei, verschluesselungsParameter.EmpfaengerId,
				verschluesselungsParameter.Protokollierung, string.Empty, out err) == VerschluesselungsErgebnis.OK;
		}

		/// <summary>
		/// Builds the Antrag envelope like the other builders and, when encryption parameters are
		/// given, adds a TransportPlugIns section that describes the encryption and the source
		/// file.
		/// </summary>
		private static bool SetzeRequestAntrag(out OstcRequestAntrag requestAntrag, VerfahrenenEnum verfahren, string xmlDateiAntrag, NummernTyp nummernTyp, TransportDaten transportDaten,
			VerschluesselungsParameter verschluesselungsParameter, out string err)
		{
			// requestAntrag stays null on every failure path, including the plug-in steps below.
			requestAntrag = null;

			byte[] anfrage;
			if (!Helper.FileToByteArray(xmlDateiAntrag, out anfrage, out err))
			{
				return false;
			}

			var base64Verschl = Base64.VerschluesseleBase64(anfrage, out err);
			if (!string.IsNullOrEmpty(err))
			{
				return false;
			}

			// The Base64 text is of the file as it is now, which is the encrypted file if
			// AntragErzeugen encrypted it beforehand.
			transportDaten.Daten.Base64CharSequence = base64Verschl;

			var eXtraKomServer = new eXTraKomServer();
			requestAntrag = new OstcRequestAntrag {TransportHeader = new TransportHeader {Absender = new Absender(), Empfaenger = new Empfaenger()}};

			requestAntrag.TransportHeader.Absender.SenderId = new SenderReceiverId {Id = transportDaten.Absender.Id};
			requestAntrag.TransportHeader.Absender.Name = transportDaten.Absender.Name;
			requestAntrag.TransportHeader.Empfaenger.ReceiverId = new SenderReceiverId {Id = transportDaten.Empfaenger.Id};

			switch (verfahren)
			{
				case VerfahrenenEnum.Arbeitgeberverfahren:
					requestAntrag.TransportHeader.Absender.SenderId.SenderTyp = (nummernTyp == NummernTyp.Betriebsnummer) ? "BNR" : "ZNR";
					requestAntrag.TransportHeader.Empfaenger.ReceiverId.SenderTyp = "BNR";
					break;
				case VerfahrenenEnum.Leistungserbringerverfahren:
					requestAntrag.TransportHeader.Absender.SenderId.SenderTyp = "IK";
					requestAntrag.TransportHeader.Empfaenger.ReceiverId.SenderTyp = "IK";
					break;
			}

			requestAntrag.TransportHeader.RequestDetails = new RequestDetails
			{
				RequestId = eXtraKomServer.GetRequestId(requestAntrag.TransportHeader.Absender.SenderId.Id),
				TimeStamp = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ss}", DateTime.Now),
				Application = Helper.CloneManager.Clone(transportDaten.Application),
				Procedure = "http://www.solratia.de/ostc",
				DataType = "http://www.solratia.de/ostc/Antrag",
				Scenario = eXtraKomServer.GetScenario(eXTraKomServer.ScenarioEnum.Anfrage)
			};

			requestAntrag.TransportBody = new TransportBody {Data = new Data()};
			requestAntrag.TransportBody.Data = transportDaten.Daten;

			// Only with encryption parameters is the plug-in section built. With null,
			// TransportPlugInsRequest stays null and XmlSerializer leaves that element out.
			if (verschluesselungsParameter != null)
			{
				// The whole nested chain is created in one expression so the following lines can
				// set algorithm and specification values without null checks.
				requestAntrag.TransportPlugInsRequest = new TransportPlugInsRequest
				{
					DataTransforms = new DataTransforms
					{
						Encryption = new Encryption
						{
							Algorithmus = new Algorithmus
							{
								Specifikation = new Specification()
							}
						}
					}
				};

				// The algorithm id is the fixed prefix followed by the CryptCore's
				// VerschluesselungsVerfahrenFuereXtra; a value "X" gives the prefix ending in
				// "/encryption/X".
				requestAntrag.TransportPlugInsRequest.DataTransforms.Encryption.Algorithmus.VerschlueselungsId = @"http://www.extra-standard.de/transforms/encryption/" +
					verschluesselungsParameter.CryptCore.VerschluesselungsVerfahrenFuereXtra;
				// Url and Name of the specification are fixed texts written as attributes of the
				// Specification element.
				requestAntrag.TransportPlugInsRequest.DataTransforms.Encryption.Algorithmus.Specifikation.Url = "http://www.gkv-datenaustausch.de";
				requestAntrag.TransportPlugInsRequest.DataTransforms.Encryption.Algorithmus.Specifikation.Name = "Security-Schnittstelle fuer den Datenaustausch im Gesundheitswesen";

				// DataSource carries version "1.1" and one container describing the file that was
				// encoded into the body.
				requestAntrag.TransportPlugInsRequest.DataSource = new DataSource
				{
					DataContainer = new DataContainer(),
					Version = "1.1"
				};

				// The container is typed as a file and named after the file part of
				// xmlDateiAntrag. With AntragErzeugen that is the generated name starting with
				// "BN" or "IK" plus the Antragsteller id.
				requestAntrag.TransportPlugInsRequest.DataSource.DataContainer.Type = "http://www.extra-standard.de/container/FILE";
				try
				{
					// Path.GetFileName can throw for invalid path characters; that case becomes
					// err instead of an exception.
					requestAntrag.TransportPlugInsRequest.DataSource.DataContainer.Name = Path.GetFileName(xmlDateiAntrag);
				}
				catch (Exception ex)
				{
					err = string.Format(StringHelper.FormatProvider, "Der Dateiname der Datei \"{0}\" kann nicht ermittelt werden! {1}", xmlDateiAntrag, ex.Message);
					return false;
				}

				// Reading the creation time can throw, for example if the file is gone, and that
				// too is returned through err.
				try
				{
					var fileInfo = new FileInfo(xmlDateiAntrag);

					// The local creation time is formatted to the second with a T separator; "Z"
					// is not a .NET format specifier and is written as a literal trailing
					// character.
					requestAntrag.TransportPlugInsRequest.DataSource.DataContainer.Erzeugt = string.Format(StringHelper.FormatProvider, "{0:yyyy-MM-ddTHH:mm:ssZ}", fileInfo.CreationTime);
				}
				catch (Exception ex)
				{
					err = string.Format(StringHelper.FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", xmlDateiAntrag, ex.Message);
					return false;
				}

				// The container encoding attribute is set to the fixed value "I7" whenever the
				// plug-in section is built.
				requestAntrag.TransportPlugInsRequest.DataSource.DataContainer.Encoding = "I7";
			}

			return true;
		}

		/// <summary>
		/// Erzeugt den Autrag für den Server und verschickt ihn.
		/// </summary>
		/// <param name="xmlDatei">Name der XML-Datei.</param>
		/// <param name="verfahrenen">Verfahren in dem die Schlüssel verschickt werden sollen.</param>
		/// <param name="nummernTyp">Typ der Nummer der Annahmestelle.</param>
		/// <param name="ostcAuftragsDaten">Die Daten des Auftrags.</param>
		/// <param name="transportDaten">Daten zum Transport des Antrags</param>
		/// <param name="err">Wurde err nicht leer übergeben, dann ist ein Fehler aufgetreten.</param>
		/// <returns>True bei Erfolg.</returns>
		/// <remarks>
		/// Format der ID:
		/// Betriebsnummer: 8-stellige Zahl
		/// Zahlstellennummer: 8-stellige Zahl
		/// Institutionskennzeichen: 9-stellige Zahl
		/// </remarks>
		public bool AuftragErzeugen(string xmlDatei, VerfahrenenEnum verfahrenen, NummernTyp nummernTyp, OstcAuftragsDaten ostcAuftragsDaten, TransportDaten transportDaten, out string err)
		{
			#region Parameter prüfen

			// Path and transport data are checked first, before any temp file exists.
			if (!VoraussetzungenFuerTransportErfuellt(xmlDatei, transportDaten, nummernTyp, out err))
			{
				return false;
			}

			#endregion

			#region Request-Auftrag erzeugen

			// Request-Autrag erzeugen

			#region TempFile anlegen

			string tempDateiAnfrage;

			try
			{
				// GetTempFileName creates an empty unique file; any exception from it is turned
				// into err.
				tempDateiAnfrage = Path.GetTempFileName();
			}
			catch (Exception ex)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei für den OSTC-Autrag kann nicht angelegt werden! {0}", ex.Message);

				return false;
			}

			#endregion

			// Request-Autrag erzeugen

			if (!ErzeugeAuftragsDatei(tempDateiAnfrage, nummernTyp, ostcAuftragsDaten.Id, ostcAuftragsDaten.Auftragsnummer, ostcAuftragsDaten.Hashcode, out err))
			{
				// After the temp file exists, each failure path deletes it.
				Helper.LoescheDatei(tempDateiAnfrage);

				return false;
			}

			#endregion

			#region Request und Base64-Autrag erzeugen

			// Request und Base64-Autrag erzeugen

			OstcRequestAuftrag requestAuftrag;
			// SetzeRequestAuftrag reads the temp file, encodes it and builds the envelope; after
			// this the temp file is no longer needed.
			if (!SetzeRequestAuftrag(out requestAuftrag, verfahrenen, tempDateiAnfrage, nummernTyp, transportDaten, out err))
			{
				Helper.LoescheDatei(tempDateiAnfrage);

				return false;
			}

			// The temp file is removed before the output is written since its content now sits in
			// requestAuftrag.
			Helper.LoescheDatei(tempDateiAnfrage);

			#endregion

			#region Ausgabe in xml-Datei erstellen

			// Ausgabe in xml-Datei erstellen

			return Xml.XmlDateiSchreiben(xmlDatei, typeof (OstcRequestAuftrag), requestAuftrag, ref err,
				requestAuftrag.GetNameSpaces(), requestAuftrag.GetOverrides(nummernTyp));

			#endregion
		}

		/// <summary>
		/// Erzeugt die XML-Datei für den Autrag vom Server
		/// </summary>
		/// <param name="xmlDatei">Name der XML-Datei.</param>
		/// <param name="nummernTyp">Typ der Nummer der Annahmestelle (Betriebsnummer, Zahlstellennummer oder Institutionskennzeichen).</param>
		/// <param name="id">Id des Autrags</param>
		/// <param name="auftragsnummer">Auftragsnummer des Autrags</param>
		/// <param name="hashcode">Hashcode des Autrags</param>
		/// <param name="err">Wurde err nicht angegeben, dann war das Erzeugen der XML-Datei erfolgreich.</param>
		/// <returns>True bei Erfolg</returns>
		public bool ErzeugeAuftragsDatei(string xmlDatei, NummernTyp nummernTyp, string id, string auftragsnummer, string hashcode, out string err)
		{
			// Checks path, Auftragsnummer, Id and hashcode in that order; the first failure
			// decides err.
			if (!VoraussetzungenFuerAuftragErzeugenErfuellt(xmlDatei, nummernTyp, auftragsnummer, id, hashcode, out err))
			{
				return false;
			}

			// The Id is XmlIgnore on OstcAuftragsDaten and appears in the file only through the
			// override below, as a BNR, ZNR or IK element.
			var ostcAuftragsDaten = new OstcAuftragsDaten
			{
				Auftragsnummer = auftragsnummer,
				Id = id,
				Hashcode = hashcode
			};

			// The hashcode is written in the "hash" element next to Auftragsnummer and the typed
			// id element.
			return Xml.XmlDateiSchreiben(xmlDatei, typeof (OstcAuftragsDaten), ostcAuftragsDaten, ref err, ostcAuftragsDaten.GetNameSpaces(),
				ostcAuftragsDaten.GetOverrides(nummernTyp));
		}

		/// <summary>
		/// Unlike the key-request check, this tests the id only for length and digits and does not
		/// call the Helper number checks.
		/// </summary>
		private bool VoraussetzungenFuerAuftragErzeugenErfuellt(string xmlDatei, NummernTyp nummernTyp, string auftragsnummer, string id, string hashcode, out string err)
		{
			err = string.Empty;

			if (!Helper.PathValid(xmlDatei))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", xmlDatei);

				return false;
			}

			if (string.IsNullOrEmpty(auftragsnummer))
			{
				err = "Die Auftragsnummer des Auftrags wurde nicht angegeben!";

				return false;
			}

			// An empty id is rejected before the length test, so id.Length is never read on null.
			if (string.IsNullOrEmpty(id))
			{
				err = "Die ID des Auftrags wurde nicht angegeben!";

				return false;
			}

			// Betriebsnummer and Zahlstellennummer need exactly 8 characters that parse as a long;
			// Institutionskennzeichen needs 9. For example "12345678" passes as Betriebsnummer,
			// while "1234567" or "1234567X" fail.
			long nummer;
			if ((nummernTyp == NummernTyp.Betriebsnummer) || (nummernTyp == NummernTyp.Zahlstellennummer))
			{
				if ((id.Length != 8) || !long.TryParse(id, out nummer))
				{
					err = "Die ID des Auftrags enthält keine 8-stellig Ganzzahl!";
					return false;
				}
			}

			// The two type branches exclude each other, so at most one length rule applies.
			if (nummernTyp == NummernTyp.Institutionskennzeichen)
			{
				if ((id.Length != 9) || !long.TryParse(id, out nummer))
				{
					err = "Die ID des Auftrags enthält keine 9-stellig Ganzzahl!";
					return false;
				}
			}

			// The hashcode only has to be present; its content and length are not checked.
			if (string.IsNullOrEmpty(hashcode))
			{
				err = "Der Hashcode des Auftrags wurde nicht angegeben!";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Erzeugt die XML-Datei für den Antrag für den Server und verschickt ihn.
		/// </summary>
		/// <remarks>
		/// Format der ID:
		/// Betriebsnummer: 8-stellige Zahl
		/// Zahlstellennummer: 8-stellige Zahl
		/// Institutionskennzeichen: 9-stellige Zahl
		/// </remarks>
		/// <param name="xmlDatei">Name der XML-Datei.</param>
		/// <param name="verfahrenen">Verfahren in dem die Schlüssel verschickt werden sollen.</param>
		/// <param name="nummernTyp">Typ der Nummer der Annahmestelle.</param>
		/// <param name="ostcAntragsDaten">Die Daten der Datei des Antrags die verschickt werden soll und Daten des OSTC-Antrags.</param>
		/// <param name="transportDaten">Daten zum Transport des Antrags.</param>
		/// <param name="verschluesselungsParameter">Falls nicht null wird nach der Erzeugung des Antrags die zu verschickende Datei verschlüsselt</param>
		/// <param name="err">Wurde err nicht leer übergeben, dann ist ein Fehler aufgetreten.</param>
		/// <returns>True bei Erfolg.</returns>
		public bool AntragErzeugen(string xmlDatei, VerfahrenenEnum verfahrenen, NummernTyp nummernTyp, OstcAntragsDaten ostcAntragsDaten, TransportDaten transportDaten,
			VerschluesselungsParameter verschluesselungsParameter, out string err)
		{
			#region Parameter prüfen

			// Path and transport data are checked before the temp file name is built.
			if (!VoraussetzungenFuerTransportErfuellt(xmlDatei, transportDaten, nummernTyp, out err))
			{
				return false;
			}

			#endregion

			#region Request-Antrag erzeugen

			// Request-Antrag erzeugen

			#region TempFile anlegen

			string tempDateiAntrag;

			// A null ostcAntragsDaten or Antragsteller throws inside this try when the name is
			// built and is reported through the catch below.
			try
			{
				// The temp name is built from the procedure and the Antragsteller id instead of
				// GetTempFileName. Arbeitgeberverfahren gives "BN" and Leistungserbringerverfahren
				// "IK", then the id, "_", a date from DateTime.Now and ".xml". For id 12345678
				// under Arbeitgeberverfahren the name starts "BN12345678_". The same procedure and
				// id on the same day produce the same path.
				switch (verfahrenen)
				{
					case VerfahrenenEnum.Arbeitgeberverfahren:
						tempDateiAntrag = Path.Combine(Path.GetTempPath(), string.Format(StringHelper.FormatProvider, "BN{0}_{1:ddMMyyy}.xml",
							ostcAntragsDaten.Antragsteller.Id, DateTime.Now));
						break;
					case VerfahrenenEnum.Leistungserbringerverfahren:
						tempDateiAntrag = Path.Combine(Path.GetTempPath(), string.Format(StringHelper.FormatProvider, "IK{0}_{1:ddMMyyy}.xml",
							ostcAntragsDaten.Antragsteller.Id, DateTime.Now));
						break;
					// Any value outside the two procedures is rejected before a file is written.
					default:
						err = "Die Datei für den OSTC-Antrag kann nicht angelegt werden, da das Verfahren ungültig ist!";

						return false;
				}
			}
			catch (Exception ex)
			{
				// Exceptions from Path.GetTempPath, Path.Combine or string.Format are returned as
				// err with the exception message.
				err = string.Format(StringHelper.FormatProvider, "Die Datei für den OSTC-Antrag kann nicht angelegt werden! {0}", ex.Message);

				return false;
			}

			#endregion

			// Request-Antrag erzeugen

			if (!ErzeugeAntragsDatei(tempDateiAntrag, verfahrenen, ostcAntragsDaten, out err))
			{
				return false;
			}

			// Encryption runs after the inner file is written and before it is read into the
			// envelope. With parameters the Base64 payload is the encrypted file; without them it
			// is the plain XML.
			if (verschluesselungsParameter != null)
			{
				// VerschluessleDatei writes the encrypted result over the same temp file.
				if (!VerschluessleDatei(tempDateiAntrag, verschluesselungsParameter, out err))
				{
					Helper.LoescheDatei(tempDateiAntrag);

					return false;
				}
			}

			#endregion

			#region Request und Base64-Antrag erzeugen

			// Request und Base64-Antrag erzeugen

			OstcRequestAntrag requestAntrag;
			// The parameters are passed again so that the envelope gets the plug-in section
			// matching the encryption just done.
			if (!SetzeRequestAntrag(out requestAntrag, verfahrenen, tempDateiAntrag, nummernTyp, transportDaten, verschluesselungsParameter, out err))
			{
				return false;
			}

			#endregion

			#region Ausgabe in xml-Datei erstellen

			// Ausgabe in xml-Datei erstellen

			if (!Xml.XmlDateiSchreiben(xmlDatei, typeof (OstcRequestAntrag), requestAntrag, ref err,
				requestAntrag.GetNameSpaces(), requestAntrag.GetOverrides(nummernTyp)))
			{
				// On a failed write the temp file is deleted before returning.
				Helper.LoescheDatei(tempDateiAntrag);

				return false;
			}

			#endregion

			// On success the temp file is left in the temp folder under its generated name.
			return true;
		}

		/// <summary>
		/// Erstellt die XML-Datei für den Autrag an den Server
		/// </summary>
		/// <param name="xmlDatei">Name der XML-Datei.</param>
		/// <param name="verfahrenen">Verfahren in dem die Schlüssel verschickt werden sollen.</param>
		/// <param name="ostcAntragsDaten">Die Daten des OSTC-Antrags.</param>
		/// <param name="err">Wurde err nicht leer übergeben, dann ist ein Fehler aufgetreten.</param>
		/// <returns>True bei Erfolg.</returns>
		public bool ErzeugeAntragsDatei(string xmlDatei, VerfahrenenEnum verfahrenen, OstcAntragsDaten ostcAntragsDaten, out string err)
		{
			// The null test comes first because the validation call below reads three members of
			// ostcAntragsDaten.
			if (ostcAntragsDaten == null)
			{
				err = "Die Antragsdaten wurden nicht übergeben!";
				return false;
			}

			// Validates the path, then Antragsteller, Antragsinfo and Rechnungsadresse in that
			// order; the first failing part sets err.
			if (!VoraussetzungenFuerAntragErzeugenErfuellt(xmlDatei, verfahrenen, ostcAntragsDaten.Antragsteller, ostcAntragsDaten.Antragsinfo, ostcAntragsDaten.Rechnungsadresse, out err))
			{
				return false;
			}

			OstcAntragsDaten antrag;
			// SetzeAntragsDaten works on a copy: it adds the BN or IK prefix to the Antragsteller
			// id and drops an empty Rechnungsadresse.
			SetzeAntragsDaten(out antrag, ostcAntragsDaten, verfahrenen);

			// No overrides are passed, so the Antragsteller id is written in its IK_BN element
			// with the prefix set above.
			return Xml.XmlDateiSchreiben(xmlDatei, typeof (OstcAntragsDaten), antrag, out err, antrag.GetNameSpaces());
		}

		/// <summary>
		/// Returns at the first failing part; err then holds that part's message.
		/// </summary>
		private bool VoraussetzungenFuerAntragErzeugenErfuellt(string xmlDatei, VerfahrenenEnum verfahrenen, Antragsteller antragsteller, Antragsinfo antragsinfo, Rechnungsadresse rechnungsadresse, out string err)
		{
			if (!Helper.PathValid(xmlDatei))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", xmlDatei);

				return false;
			}

			// The Antragsteller id rules depend on the procedure here, not on a NummernTyp.
			if (!AntragstellerDatenGueltig(antragsteller, verfahrenen, out err))
			{
				return false;
			}

			if (!AntragsinfoDatenGueltig(antragsinfo, out err))
			{
				return false;
			}

			if (!RechnungsadresseDatenGueltig(rechnungsadresse, out err))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prüft die Antragsteller-Daten auf Gültigkeit.
		/// </summary>
		/// <param name="antragsteller">Antragsteller-Daten, die auf Gültigkeit überprüft werden sollen.</param>
		/// <param name="verfahrenen">Verfahren in dem der Antrag gestartet werden soll.</param>
		/// <param name="err">Wurde err nicht leer übergeben, dann ist ein Fehler aufgetreten.</param>
		/// <returns>True wenn der Antragsteller gültig ist.</returns>
		public bool AntragstellerDatenGueltig(Antragsteller antragsteller, VerfahrenenEnum verfahrenen, out string err)
		{
			// Checks run field by field in declaration order and stop at the first problem, so err
			// holds exactly one message.
			err = string.Empty;

			if (antragsteller == null)
			{
				err = "Die Antragstellerdaten wurden nicht angegeben!";

				return false;
			}

			// Presence is tested before the length rule, so Id.Length is never read on null.
			if (string.IsNullOrEmpty(antragsteller.Id))
			{
				err = "Die ID des Antragstellers wurde nicht angegeben!";

				return false;
			}

			// Arbeitgeberverfahren needs an 8-character id and Leistungserbringerverfahren a
			// 9-character id, each parsable as a long. For example "12345678" passes for
			// Arbeitgeber but fails for Leistungserbringer. The BN or IK prefix is added later and
			// is not part of this check.
			long dummy;
			if (verfahrenen == VerfahrenenEnum.Arbeitgeberverfahren)
			{
				if ((antragsteller.Id.Length != 8) || !long.TryParse(antragsteller.Id, out dummy))
				{
					err = "Die ID des Antragstellers enthält keine 8-stellige Ganzzahl!";
					return false;
				}
			}

			if (verfahrenen == VerfahrenenEnum.Leistungserbringerverfahren)
			{
				if ((antragsteller.Id.Length != 9) || !long.TryParse(antragsteller.Id, out dummy))
				{
					err = "Die ID des Antragstellers enthält keine 9-stellige Ganzzahl!";
					return false;
				}
			}

			// Firma is required and may have at most 80 characters.
			if (string.IsNullOrEmpty(antragsteller.Firma))
			{
				err = "Die Firma des Antragstellers wurde nicht angegeben!";

				return false;
			}

			if (antragsteller.Firma.Length > 80)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Firma des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 80);
				return false;
			}

			// Firma may contain only ASCII letters, digits, "/", space and "-". Umlauts, "ß", "&"
			// or "." fail, so "A & B" is rejected. The pattern would match an empty string, but
			// emptiness was already caught above.
			var regEx = new Regex("^[0-9a-zA-Z/ \\-]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			if (!regEx.IsMatch(antragsteller.Firma))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Firma des Antragstellers darf nur folgende Zeichen enthalten: {0}!", "\"A\"-\"Z\", \"a\"-\"z\", \"0\"-\"9\", \"/\", Leerzeichen und \"-\"");
				return false;
			}

			// Anrede is required, at most 10 characters, and may not contain digits.
			if (string.IsNullOrEmpty(antragsteller.Anrede))
			{
				err = "Die Anrede des Antragstellers wurde nicht angegeben!";

				return false;
			}

			if (antragsteller.Anrede.Length > 10)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Anrede des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 10);
				return false;
			}

			// The name pattern allows ASCII letters, "/", space and "-" only, so an umlaut or a
			// digit fails it.
			regEx = new Regex("^[a-zA-Z/ \\-]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			if (!regEx.IsMatch(antragsteller.Anrede))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Anrede des Antragstellers darf nur folgende Zeichen enthalten: {0}!", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"");
				return false;
			}

			// Vorname is optional; its length and character rules apply only when it is not empty.
			if (!string.IsNullOrEmpty(antragsteller.Vorname) && (antragsteller.Vorname.Length > 30))
			{
				err = string.Format(StringHelper.FormatProvider, "Der Vorname des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 30);
				return false;
			}

			regEx = new Regex("^[a-zA-Z/ \\-]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			if (!string.IsNullOrEmpty(antragsteller.Vorname) && !regEx.IsMatch(antragsteller.Vorname))
			{
				err = string.Format(StringHelper.FormatProvider, "Der Vorname des Antragstellers darf nur folgende Zeichen enthalten: {0}!", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"");
				return false;
			}

			// Nachname is required, at most 100 characters, with the same letter-only pattern as
			// Anrede.
			if (string.IsNullOrEmpty(antragsteller.Nachname))
			{
				err = "Der Nachname des Antragstellers wurde nicht angegeben!";

				return false;
			}

			if (antragsteller.Nachname.Length > 100)
			{
				err = string.Format(StringHelper.FormatProvider, "Der Nachname des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 100);
				return false;
			}

			regEx = new Regex("^[a-zA-Z/ \\-]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			if (!regEx.IsMatch(antragsteller.Nachname))
			{
				err = string.Format(StringHelper.FormatProvider, "Der Nachname des Antragstellers darf nur folgende Zeichen enthalten: {0}!", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"");
				return false;
			}

			// Strasse is required and limited to 50 characters, with no character rule.
			if (string.IsNullOrEmpty(antragsteller.Strasse))
			{
				err = "Die Straße des Antragstellers wurde nicht angegeben!";

				return false;
			}

			if (antragsteller.Strasse.Length > 50)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Straße des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 50);
				return false;
			}

			// Hausnummer is optional, at most 10 characters, and may contain any characters.
			if (!string.IsNullOrEmpty(antragsteller.Hausnummer) && (antragsteller.Hausnummer.Length > 10))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Hausnummer des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 10);
				return false;
			}

			// Laenderkennzeichen is optional; if given, it may have at most 3 characters.
			if (!string.IsNullOrEmpty(antragsteller.Laenderkennzeichen) && (antragsteller.Laenderkennzeichen.Length > 3))
			{
				err = string.Format(StringHelper.FormatProvider, "Das Länderkennzeichen des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 3);
				return false;
			}

			// The pattern accepts any string without digits, so "D" passes and "D1" fails.
			regEx = new Regex("^[^0-9]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			if (!string.IsNullOrEmpty(antragsteller.Laenderkennzeichen) && !regEx.IsMatch(antragsteller.Laenderkennzeichen))
			{
				err = string.Format(StringHelper.FormatProvider, "Das Länderkennzeichen des Antragstellers darf keine Zahlen enthalten!");
				return false;
			}

			// Postleitzahl is required, at most 10 characters, with no character rule, so letters
			// and spaces are accepted.
			if (string.IsNullOrEmpty(antragsteller.Postleitzahl))
			{
				err = "Die Postleitzahl des Antragstellers wurde nicht angegeben!";

				return false;
			}

			if (antragsteller.Postleitzahl.Length > 10)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Postleitzahl des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 10);
				return false;
			}

			// Ort is required and limited to 40 characters.
			if (string.IsNullOrEmpty(antragsteller.Ort))
			{
				err = "Der Ort des Antragstellers wurde nicht angegeben!";

				return false;
			}

			if (antragsteller.Ort.Length > 40)
			{
				err = string.Format(StringHelper.FormatProvider, "Der Ort des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 40);
				return false;
			}

			// Telefon is required with at most 25 characters; Telefax below is optional with the
			// same limit.
			if (string.IsNullOrEmpty(antragsteller.Telefon))
			{
				err = "Die Telefonnummer des Antragstellers wurde nicht angegeben!";

				return false;
			}

			if (antragsteller.Telefon.Length > 25)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Telefonnummer des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 25);
				return false;
			}

			if (!string.IsNullOrEmpty(antragsteller.Telefax) && (antragsteller.Telefax.Length > 25))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Telefaxnummer des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 25);
				return false;
			}

			// Email is required and limited to 321 characters.
			if (string.IsNullOrEmpty(antragsteller.Email))
			{
				err = "Die E-Mail-Adresse des Antragstellers wurde nicht angegeben!";

				return false;
			}

			// The 321-character limit is the only length rule for the address.
			if (antragsteller.Email.Length > 321)
			{
				err = string.Format(StringHelper.FormatProvider, "Die E-Mail-Adresse des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 321);
				return false;
			}

			// The address needs at least one "@" and one ".".
			if ((antragsteller.Email.IndexOf('@') < 0) || (antragsteller.Email.IndexOf('.') < 0))
			{
				err = "Die E-Mail-Adresse des Antragstellers muss ein \"@\" und einen \".\" enthalten!";

				return false;
			}

			if (antragsteller.Email.LastIndexOf('@') > antragsteller.Email.LastIndexOf('.'))
			{
				err = "Die E-Mail-Adresse des Antragstellers ist ungültig! Der letzte \".\" muss hinter dem letzten \"@\" angegeben werden!";

				return false;
			}

			// KundenKennwort is optional and limited to 20 characters when given.
			if (!string.IsNullOrEmpty(antragsteller.KundenKennwort) && (antragsteller.KundenKennwort.Length > 20))
			{
				err = string.Format(StringHelper.FormatProvider, "Das Kundenkennwort des Antragstellers darf nicht mehr als {0} Zeichen enthalten!", 20);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Antragsinfo is required. Softwarehaus, Fachanwendung and Lizenznummer are optional,
		/// while Datum, Uhrzeit and RequestSchluessel must be present.
		/// </summary>
		private bool AntragsinfoDatenGueltig(Antragsinfo antragsinfo, out string err)
		{
			err = string.Empty;

			if (antragsinfo == null)
			{
				err = "Die Informationsdaten des Antrags wurden nicht angegeben!";
				return false;
			}

			// Softwarehaus and Fachanwendung may each have at most 40 characters when given.
			if (!string.IsNullOrEmpty(antragsinfo.Softwarehaus) && (antragsinfo.Softwarehaus.Length > 40))
			{
				err = string.Format(StringHelper.FormatProvider, "Das Softwarehaus des Antrags darf nicht mehr als {0} Zeichen enthalten!", 40);
				return false;
			}

			if (!string.IsNullOrEmpty(antragsinfo.Fachanwendung) && (antragsinfo.Fachanwendung.Length > 40))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Fachanwendung des Antrags darf nicht mehr als {0} Zeichen enthalten!", 40);
				return false;
			}

			// A given Lizenznummer must have exactly 8 characters; its content is not checked.
			if (!string.IsNullOrEmpty(antragsinfo.Lizenznummer) && (antragsinfo.Lizenznummer.Length != 8))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Lizenznummer des Antrags muss {0} Zeichen enthalten!", 8);
				return false;
			}

			// Datum is required before the parse and length tests.
			if (string.IsNullOrEmpty(antragsinfo.Datum))
			{
				err = "Das Datum des Antrags wurde nicht angegeben!";

				return false;
			}

			DateTime dummy;
			// Datum must parse with DateTime.TryParse under the current culture and also be
			// exactly 10 characters long. A dd.MM.yyyy or yyyy-MM-dd form is 10 characters; a form
			// with a one-digit day or month parses but is shorter and fails.
			if (!DateTime.TryParse(antragsinfo.Datum, out dummy))
			{
				err = "Das Datum des Antrags ist ungültig!";
				return false;
			}

			// The length test runs after the parse test, so an unparsable value of the right
			// length reports "ungültig" rather than a length error.
			var laenge = 10;
			if (antragsinfo.Datum.Length != laenge)
			{
				err = string.Format(StringHelper.FormatProvider, "Das Datum des Antrags muss {0} Zeichen enthalten!", laenge);
				return false;
			}

			if (string.IsNullOrEmpty(antragsinfo.Uhrzeit))
			{
				err = "Die Uhrzeit des Antrags wurde nicht angegeben!";

				return false;
			}

			// Uhrzeit must also parse as a DateTime; "14:30:00" passes both tests, while "14:30"
			// parses but fails the 8-character rule.
			if (!DateTime.TryParse(antragsinfo.Uhrzeit, out dummy))
			{
				err = "Die Uhrzeit des Antrags ist ungültig!";
				return false;
			}

			// laenge is reused for the time, which must have exactly 8 characters.
			laenge = 8;
			if (antragsinfo.Uhrzeit.Length != laenge)
			{
				err = string.Format(StringHelper.FormatProvider, "Die Uhrzeit des Antrags muss {0} Zeichen enthalten!", laenge);
				return false;
			}

			// RequestSchluessel only has to be present; no format is checked.
			if (string.IsNullOrEmpty(antragsinfo.RequestSchluessel))
			{
				err = "Der Schlüssel des Antrags wurde nicht angegeben!";
				return false;
			}

			return true;
		}

		#endregion

		#region Prüfungen und Hilfsmethoden

		/// <summary>
		/// Overload for internal use that discards which field failed and keeps only the message.
		/// </summary>
		private bool RechnungsadresseDatenGueltig(Rechnungsadresse rechnungsadresse, out string err)
		{
			PruefFeldEnum pruefFeld;
			return RechnungsadresseDatenGueltig(rechnungsadresse, out pruefFeld, out err);
		}

		/// <summary>
		/// Every address field is optional. pruefFeld tells the caller which field failed and stays
		/// Unbekannt on success or when the address is empty.
		/// </summary>
		public bool RechnungsadresseDatenGueltig(Rechnungsadresse rechnungsadresse, out PruefFeldEnum pruefFeld, out string err)
		{
			err = string.Empty;
			pruefFeld = PruefFeldEnum.Unbekannt;

			// A null address or one whose fields are all empty is accepted at once, and
			// SetzeAntragsDaten later drops it from the output.
			if (RechnungsadresseIstLeer(rechnungsadresse))
			{
				return true;
			}

			// Anrede may have at most 10 characters when given.
			if (!string.IsNullOrEmpty(rechnungsadresse.Anrede) && (rechnungsadresse.Anrede.Length > 10))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Anrede der Rechnungsadresse darf nicht mehr als {0} Zeichen enthalten!", 10);
				pruefFeld = PruefFeldEnum.Anrede;
				return false;
			}

			// Anrede, Vorname and Nachname use the letter-only pattern, while Firma below also
			// allows digits.
			var regEx = new Regex("^[a-zA-Z/ \\-]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			if (!string.IsNullOrEmpty(rechnungsadresse.Anrede) && !regEx.IsMatch(rechnungsadresse.Anrede))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Anrede der Rechnungsadresse darf nur folgende Zeichen enthalten: {0}!", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"");
				pruefFeld = PruefFeldEnum.Anrede;
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Vorname) && (rechnungsadresse.Vorname.Length > 30))
			{
				err = string.Format(StringHelper.FormatProvider, "Der Vorname der Rechnungsadresse darf nicht mehr als {0} Zeichen enthalten!", 30);
				pruefFeld = PruefFeldEnum.Vorname;
				return false;
			}

			regEx = new Regex("^[a-zA-Z/ \\-]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			if (!string.IsNullOrEmpty(rechnungsadresse.Vorname) && !regEx.IsMatch(rechnungsadresse.Vorname))
			{
				err = string.Format(StringHelper.FormatProvider, "Der Vorname der Rechnungsadresse darf nur folgende Zeichen enthalten: {0}!", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"");
				pruefFeld = PruefFeldEnum.Vorname;
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Nachname) && (rechnungsadresse.Nachname.Length > 100))
			{
				err = string.Format(StringHelper.FormatProvider, "Der Nachname der Rechnungsadresse darf nicht mehr als {0} Zeichen enthalten!", 100);
				pruefFeld = PruefFeldEnum.Nachname;
				return false;
			}

			regEx = new Regex("^[a-zA-Z/ \\-]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			if (!string.IsNullOrEmpty(rechnungsadresse.Nachname) && !regEx.IsMatch(rechnungsadresse.Nachname))
			{
				err = string.Format(StringHelper.FormatProvider, "Der Nachname der Rechnungsadresse darf nur folgende Zeichen enthalten: {0}!", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"");
				pruefFeld = PruefFeldEnum.Nachname;
				return false;
			}

			// Firma here has the same 80-character limit and character set as the Antragsteller
			// Firma, but is optional.
			if (!string.IsNullOrEmpty(rechnungsadresse.Firma) && (rechnungsadresse.Firma.Length > 80))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Firma der Rechnungsadresse darf nicht mehr als {0} Zeichen enthalten!", 80);
				pruefFeld = PruefFeldEnum.Firma;
				return false;
			}

			// The Firma pattern allows ASCII letters, digits, "/", space and "-".
			regEx = new Regex("^[0-9a-zA-Z/ \\-]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			if (!string.IsNullOrEmpty(rechnungsadresse.Firma) && !regEx.IsMatch(rechnungsadresse.Firma))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Firma der Rechnungsadresse darf nur folgende Zeichen enthalten: {0}!", "\"A\"-\"Z\", \"a\"-\"z\", \"0\"-\"9\", \"/\", Leerzeichen und \"-\"");
				pruefFeld = PruefFeldEnum.Firma;
				return false;
			}

			// Strasse, Hausnummer, Postfach, Postleitzahl and Ort have only length limits and no
			// character rules.
			if (!string.IsNullOrEmpty(rechnungsadresse.Strasse) && (rechnungsadresse.Strasse.Length > 50))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Straße der Rechnungsadresse darf nicht mehr als {0} Zeichen enthalten!", 50);
				pruefFeld = PruefFeldEnum.Strasse;
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Hausnummer) && (rechnungsadresse.Hausnummer.Length > 10))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Hausnummer der Rechnungsadresse darf nicht mehr als {0} Zeichen enthalten!", 10);
				pruefFeld = PruefFeldEnum.HausNummer;
				return false;
			}

			// Postfach exists only in the invoice address and is limited to 10 characters.
			if (!string.IsNullOrEmpty(rechnungsadresse.Postfach) && (rechnungsadresse.Postfach.Length > 10))
			{
				err = string.Format(StringHelper.FormatProvider, "Das Postfach der Rechnungsadresse darf nicht mehr als {0} Zeichen enthalten!", 10);
				pruefFeld = PruefFeldEnum.PostFach;
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Laenderkennzeichen) && (rechnungsadresse.Laenderkennzeichen.Length > 3))
			{
				err = string.Format(StringHelper.FormatProvider, "Das Länderkennzeichen der Rechnungsadresse darf nicht mehr als {0} Zeichen enthalten!", 3);
				pruefFeld = PruefFeldEnum.Land;
				return false;
			}

			// A given Laenderkennzeichen may not contain digits, as for the Antragsteller.
			regEx = new Regex("^[^0-9]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			if (!string.IsNullOrEmpty(rechnungsadresse.Laenderkennzeichen) && !regEx.IsMatch(rechnungsadresse.Laenderkennzeichen))
			{
				err = string.Format(StringHelper.FormatProvider, "Das Länderkennzeichen der Rechnungsadresse darf keine Zahlen enthalten!");
				pruefFeld = PruefFeldEnum.Land;
				return false;
			}

			// Postleitzahl may have at most 10 characters of any kind.
			if (!string.IsNullOrEmpty(rechnungsadresse.Postleitzahl) && (rechnungsadresse.Postleitzahl.Length > 10))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Postleitzahl der Rechnungsadresse darf nicht mehr als {0} Zeichen enthalten!", 10);
				pruefFeld = PruefFeldEnum.Postleitzahl;
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Ort) && (rechnungsadresse.Ort.Length > 40))
			{
				err = string.Format(StringHelper.FormatProvider, "Der Ort der Rechnungsadresse darf nicht mehr als {0} Zeichen enthalten!", 40);
				pruefFeld = PruefFeldEnum.Ort;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prepares the object that ErzeugeAntragsDatei writes, leaving the id prefixing and
		/// address dropping to a copy.
		/// </summary>
		private static void SetzeAntragsDaten(out OstcAntragsDaten antrag, OstcAntragsDaten ostcAntragsDaten, VerfahrenenEnum verfahrenen)
		{
			// The changes below are applied to the copy returned by Helper.CloneManager.Clone.
			antrag = Helper.CloneManager.Clone(ostcAntragsDaten);

			// The procedure picks the prefix: "12345678" becomes "BN12345678" under
			// Arbeitgeberverfahren, and "123456789" becomes "IK123456789" under
			// Leistungserbringerverfahren. Validation ran on the unprefixed id before this.
			if (verfahrenen == VerfahrenenEnum.Arbeitgeberverfahren)
			{
				antrag.Antragsteller.Id = "BN" + antrag.Antragsteller.Id;
			}
			else if (verfahrenen == VerfahrenenEnum.Leistungserbringerverfahren)
			{
				antrag.Antragsteller.Id = "IK" + antrag.Antragsteller.Id;
			}

			// The emptiness test uses the original's address. The copy's address is set to null so
			// that XmlSerializer omits the Rechnungsadresse element.
			if (RechnungsadresseIstLeer(ostcAntragsDaten.Rechnungsadresse))
			{
				antrag.Rechnungsadresse = null;
			}
		}

		/// <summary>
		/// Treats the address as empty when it is null or all ten fields are null or empty. A field
		/// holding only spaces counts as content, so it triggers the full validation.
		/// </summary>
		private static bool RechnungsadresseIstLeer(Rechnungsadresse rechnungsadresse)
		{
			if (rechnungsadresse == null)
			{
				return true;
			}

			// Returns false at the first non-empty field; the order of these tests does not change
			// the result.
			if (!string.IsNullOrEmpty(rechnungsadresse.Firma))
			{
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Anrede))
			{
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Vorname))
			{
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Nachname))
			{
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Strasse))
			{
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Hausnummer))
			{
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Postfach))
			{
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Laenderkennzeichen))
			{
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Postleitzahl))
			{
				return false;
			}

			if (!string.IsNullOrEmpty(rechnungsadresse.Ort))
			{
				return false;
			}

			// Only reached when every field is null or empty.
			return true;
		}

		/// <summary>
		/// Shared precondition of the three build methods: a usable target path, then valid
		/// transport data.
		/// </summary>
		private bool VoraussetzungenFuerTransportErfuellt(string xmlDatei, TransportDaten transportDaten, NummernTyp nummernTyp, out string err)
		{
			if (!Helper.PathValid(xmlDatei))
			{
				err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" enthält keinen gültigen Dateinamen oder der Zugriff auf das Verzeichnis ist nicht möglich!", xmlDatei);

				return false;
			}

			// err comes straight from TransportDatenGueltig, so its message names the failing
			// part.
			if (!TransportDatenGueltig(transportDaten, nummernTyp, out err))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Checks the transport data object, then sender, receiver and software information,
		/// stopping at the first failure.
		/// </summary>
		private bool TransportDatenGueltig(TransportDaten transportDaten, NummernTyp nummernTyp, out string err)
		{
			if (transportDaten == null)
			{
				err = "Die Transportdaten wurden nicht übergeben!";
				return false;
			}

			// The sender id is checked against nummernTyp, including the Helper number check.
			if (!AbsenderDatenGueltig(transportDaten.Absender, nummernTyp, out err))
			{
				return false;
			}

			if (!EmpfaengerDatenGueltig(transportDaten.Empfaenger, out err))
			{
				return false;
			}

			// The software information must name product and manufacturer because it goes into
			// RequestDetails of every request.
			if (!SoftwareInformationsDatenGueltig(transportDaten.Application, out err))
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// The sender must exist, have an id valid for nummernTyp, and have a name.
		/// </summary>
		private bool AbsenderDatenGueltig(Absender sender, NummernTyp nummernTyp, out string err)
		{
			if (sender == null)
			{
				err = "Die Absenderdaten wurden nicht angegeben!";

				return false;
			}

			// The empty aktion makes the messages read "Die ID wurde nicht angegeben!" or "Die ID
			// \"x\" enthält keine ..." without extra words.
			if (!PruefeId(string.Empty, sender.Id, nummernTyp, out err))
			{
				return false;
			}

			// The name is required because it is written into the request header.
			if (string.IsNullOrEmpty(sender.Name))
			{
				err = "Der Name des Absender wurde nicht angegeben!";

				return false;
			}

			return true;
		}

		/// <summary>
		/// Only the presence of the receiver and its id is checked; unlike the sender id, its
		/// format is not.
		/// </summary>
		private static bool EmpfaengerDatenGueltig(Empfaenger receiver, out string err)
		{
			err = string.Empty;

			if (receiver == null)
			{
				err = "Die Empfängerdaten wurden nicht angegeben!";

				return false;
			}

			// A receiver id of any non-empty content is accepted.
			if (string.IsNullOrEmpty(receiver.Id))
			{
				err = "Die Id des Empfängers wurde nicht angegeben!";

				return false;
			}

			return true;
		}

		/// <summary>
		/// Product and Manufacturer are required; RegistrationId is not checked.
		/// </summary>
		private static bool SoftwareInformationsDatenGueltig(Application application, out string err)
		{
			err = string.Empty;

			if (application == null)
			{
				err = "Die Daten zu der übermittelnden Software wurden nicht angegeben!";

				return false;
			}

			// Empty strings count as missing for both fields.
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

		/// <summary>
		/// Checks an id in three steps: presence, then length and digits for nummernTyp, then the
		/// type-specific Helper test. aktion is inserted into each message to say what the id is
		/// for.
		/// </summary>
		private bool PruefeId(string aktion, string id, NummernTyp nummernTyp, out string err)
		{
			err = string.Empty;

			// With aktion "zum Abolen der Schlüsseldaten " this message reads "Die ID zum Abolen
			// der Schlüsseldaten wurde nicht angegeben!".
			if (string.IsNullOrEmpty(id))
			{
				err = string.Format(StringHelper.FormatProvider, "Die ID {0}wurde nicht angegeben!", aktion);

				return false;
			}

			// Betriebsnummer and Zahlstellennummer need 8 characters and Institutionskennzeichen
			// 9, each parsable as a long; "12345678" passes the first rule and "123456789" the
			// second.
			long nummer;
			if ((nummernTyp == NummernTyp.Betriebsnummer) || (nummernTyp == NummernTyp.Zahlstellennummer))
			{
				if ((id.Length != 8) || !long.TryParse(id, out nummer))
				{
					err = string.Format(StringHelper.FormatProvider, "Die ID \"{0}\" {1}enthält keine 8-stellig Ganzzahl!", id, aktion);
					return false;
				}
			}

			if (nummernTyp == NummernTyp.Institutionskennzeichen)
			{
				if ((id.Length != 9) || !long.TryParse(id, out nummer))
				{
					err = string.Format(StringHelper.FormatProvider, "Die ID \"{0}\" {1}enthält keine 9-stellig Ganzzahl!", id, aktion);
					return false;
				}
			}

			// Only ids that passed the length test reach the Helper check for their type; the
			// switch has no default, so any other nummernTyp value passes here.
			switch (nummernTyp)
			{
				// A Betriebsnummer that passes the length test can still fail
				// Helper.IstBetriebsNummer, and then gets its own message.
				case NummernTyp.Betriebsnummer:
					if (!Helper.IstBetriebsNummer(id))
					{
						err = string.Format(StringHelper.FormatProvider, "Die ID \"{0}\" {1}ist keine gültige Betriebsnummer!", id, aktion);

						return false;
					}

					break;
				case NummernTyp.Zahlstellennummer:
					if (!Helper.IstZahlStellenNummer(id))
					{
						err = string.Format(StringHelper.FormatProvider, "Die ID \"{0}\" {1}ist keine gültige Zahlstellennummer!", id, aktion);

						return false;
					}

					break;
				case NummernTyp.Institutionskennzeichen:
					if (!Helper.IstInstitutionskennzeichen(id))
					{
						err = string.Format(StringHelper.FormatProvider, "Die ID \"{0}\" {1}ist kein gültiges Institutionskennzeichen!", id, aktion);

						return false;
					}

					break;
			}

			return true;
		}

		#region Prüfungen der Antworten

		/// <summary>
		/// Validates a response header in order: presence, sender, receiver, then ResponseDetails
		/// with its report. err holds the first failing step's message.
		/// </summary>
		private bool ReponseGueltig(TransportHeaderResponse transportHeaderResponse, out string err)
		{
			if (transportHeaderResponse == null)
			{
				err = "Der TransportHeader wurde nicht angegeben.";
				return false;
			}

			// Sender and receiver are required so that the mappers can read their ids without null
			// checks.
			if (!ResponseAbsenderGueltig(transportHeaderResponse.Absender, out err))
			{
				return false;
			}

			if (!ResponseEmpfaengerGueltig(transportHeaderResponse.Empfaenger, out err))
			{
				return false;
			}
         
			if (!ResponseDetailsGueltig(transportHeaderResponse.ResponseDetails, out err))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Header validation plus the body rule: the body may be absent, but if it is present it
		/// must contain Data.
		/// </summary>
		private bool ReponseGueltig(TransportHeaderResponse transportHeaderResponse, TransportBody transportBody, out string err)
		{
			if (!ReponseGueltig(transportHeaderResponse, out err))
			{
				return false;
			}

			// This lets SetResponseSchluessel read Data.Base64CharSequence whenever the body is
			// not null.
			if (transportBody != null)
			{
				if (transportBody.Data == null)
				{
					err = "Die Daten des TransportBody wurden nicht angegeben!";
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Requires a sender with a SenderID element that has text; the sender name is not
		/// required, and the mappers replace a missing name with an empty string.
		/// </summary>
		private bool ResponseAbsenderGueltig(Absender absender, out string err)
		{
			err = string.Empty;

			if (absender == null)
			{
				err = "Der Absender wurde nicht angegeben!";

				return false;
			}

			if (absender.SenderId == null)
			{
				err = "Der Absender ist leer!";

				return false;
			}

			// Only null is rejected here, so an empty id string passes.
			if (absender.SenderId.Id == null)
			{
				err = "Die Id des Absender wurde nicht angegeben!";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Same structure as the sender check: the receiver, its ReceiverID element and its text
		/// must be present.
		/// </summary>
		private bool ResponseEmpfaengerGueltig(Empfaenger empfaenger, out string err)
		{
			err = string.Empty;

			if (empfaenger == null)
			{
				err = "Der Empfänger wurde nicht angegeben!";

				return false;
			}

			if (empfaenger.ReceiverId == null)
			{
				err = "Der Empfänger ist leer!";

				return false;
			}

			if (empfaenger.ReceiverId.Id == null)
			{
				err = "Die Id des Empfängers wurde nicht angegeben!";
				return false;
			}

			return true;
		}

		/// <summary>
		/// ResponseDetails must exist and carry a ResponseId, whose class the mappers compare; the
		/// report is then checked in full.
		/// </summary>
		private bool ResponseDetailsGueltig(ResponseDetails responseDetails, out string err)
		{
			if (responseDetails == null)
			{
				err = "Die Responsedetails wurden nicht angegeben!";

				return false;
			}

			// Only the ResponseId element is required here; its class and text may still be null.
			if (responseDetails.ResponseId == null)
			{
				err = "Die ResponseId der Responsedetails wurden nicht angegeben!";
				return false;
			}

			// err from the report check is passed through unchanged.
			if (!ReponseReportGueltig(responseDetails.Report, out err))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// A report needs a non-empty highestWeight and at least one flag, and every flag needs a
		/// non-empty code and text. Flag weights are not checked.
		/// </summary>
		private bool ReponseReportGueltig(Report report, out string err)
		{
			err = string.Empty;

			if (report == null)
			{
				err = "Der Report wurde nicht angegeben!";
				return false;
			}

			// HighestWeight must not be empty because GetReportEnum reads it directly.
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

			// A present but empty array is rejected as well as a missing one.
			if (report.ReportFlags.Length == 0)
			{
				err = "Die Flags zum Report sind leer!";
				return false;
			}

			// Stops at the first bad flag, so err names only one flag.
			for (var i = 0; i < report.ReportFlags.Length; i++)
			{
				var reportFlag = report.ReportFlags[i];

				if (string.IsNullOrEmpty(reportFlag.Code))
				{
					// The flag number in the message is 1-based: a second flag with no code gives
					// "Der Code des 2.Flags des Reports ist leer!".
					err = string.Format(StringHelper.FormatProvider, "Der Code des {0}.Flags des Reports ist leer!", i + 1);
					return false;
				}

				if (string.IsNullOrEmpty(reportFlag.Text))
				{
					err = string.Format(StringHelper.FormatProvider, "Der Text des {0}.Flags des Reports ist leer!", i + 1);
					return false;
				}
			}

			return true;
		}

		#endregion

		/// <summary>
		/// Maps a weight string by its ending, compared ignoring case, tested in the order OK,
		/// INFO, WARNING; a weight ending in "Warning" becomes Warnung.
		/// </summary>
		private ReportEnum GetReportEnum(string weight)
		{
			if (weight.EndsWith("OK", StringComparison.OrdinalIgnoreCase))
			{
				return ReportEnum.Ok;
			}

			if (weight.EndsWith("INFO", StringComparison.OrdinalIgnoreCase))
			{
				return ReportEnum.Information;
			}

			if (weight.EndsWith("WARNING", StringComparison.OrdinalIgnoreCase))
			{
				return ReportEnum.Warnung;
			}

			// Every other ending, including unknown values, maps to Fehler.
			return ReportEnum.Fehler;
		}

		#endregion

		#region Strukturen und Enums

		#region Strukturen für Schlüssel

		/// <summary>
		/// Deserialization target for the key response: an XMLTransport root in the response
		/// namespace with header and body in the same namespace.
		/// </summary>
		[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
		// ReSharper disable once InconsistentNaming
		public class OstcSchluesselResponse
		{
			[XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
			public TransportHeaderResponse TransportHeaderResponse { get; set; }

			[XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
			public TransportBody TransportBodyResponse { get; set; }

			/// <summary>
			/// These three fields have defaults that apply when the object is created in code; on
			/// reading, values present in the file replace them.
			/// </summary>
			[XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
			public string SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\Schema\\OSTC-3b-response-SchlüsselAnfragen-1.xsd";
			[XmlAttribute("profile")]
			public string Profile = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";
			[XmlAttribute("version")]
			public string Version = "1.1";

			/// <summary>
			/// Declares the prefixes xsi, xcpt and xres for this type when it is serialized.
			/// </summary>
			public XmlSerializerNamespaces GetNameSpaces()
			{
				var ns = new XmlSerializerNamespaces();
				ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
				ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
				ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

				return ns;
			}
		}

		/// <summary>
		/// Serialization target for the key request that SchluesselDateiAbholenErzeugen writes,
		/// with an XMLTransport root in the request namespace.
		/// </summary>
		[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
		// ReSharper disable once InconsistentNaming
		public class OstcRequestSchluessel
		{
			[XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
			public TransportHeader TransportHeader { get; set; }

			[XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
			public TransportBody TransportBody { get; set; }

			/// <summary>
			/// schemaLocation, profile and version are written as root attributes with these fixed
			/// values.
			/// </summary>
			[XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
			public string SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\Schema\\OSTC-3a-request-SchlüsselAnfragen-1.xsd";
			[XmlAttribute("profile")]
			public string Profile = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";
			[XmlAttribute("version")]
			public string Version = "1.1";

			public XmlSerializerNamespaces GetNameSpaces()
			{
				var ns = new XmlSerializerNamespaces();
				ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
				ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
				ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
				ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");

				return ns;
			}

			/// <summary>
			/// Builds the overrides that SchluesselDateiAbholenErzeugen passes to
			/// Xml.XmlDateiSchreiben. The element name follows nummernTyp: BNR, IK or ZNR.
			/// </summary>
			public XmlAttributeOverrides GetOverrides(NummernTyp nummernTyp)
			{
				var xOver = new XmlAttributeOverrides();
				// XmlIgnore is set to false so that the override clears any ignore on the targeted
				// member.
				var xAttrAdressZeile = new XmlAttributes {XmlIgnore = false};

				switch (nummernTyp)
				{
					case NummernTyp.Betriebsnummer:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("BNR"));
						break;
					case NummernTyp.Institutionskennzeichen:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("IK"));
						break;
					case NummernTyp.Zahlstellennummer:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("ZNR"));
						break;
				}

				// The override is registered for the member named "class" of
				// OstcRequestSchluessel.
				xOver.Add(typeof (OstcRequestSchluessel), "class", xAttrAdressZeile);

				return xOver;
			}
		}

		/// <summary>
		/// Datenstruktur des OSTCSchlüssels.
		/// </summary>
		[XmlRoot("OSTCSchlüssel")]
		// ReSharper disable once InconsistentNaming
		public class OstcSchluesselDaten
		{
			/// <summary>
			/// Auftragsnummer is written as a plain child element of the OSTCSchlüssel root.
			/// </summary>
			[XmlElement("Auftragsnummer")]
			public string Auftragsnummer { get; set; }

			/// <summary>
			/// The id is XmlIgnore by default and is written only when the override from
			/// GetOverrides is passed to the serializer.
			/// </summary>
			[XmlIgnore]
			public string Id { get; set; }

			/// <summary>
			/// noNamespaceSchemaLocation is written in the xsi namespace and names the schema by a
			/// relative path.
			/// </summary>
			[XmlAttribute("noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
			// ReSharper disable once InconsistentNaming
			public string NoNamespaceSchemaLocation = @"../Schema/OSTC 3a-Schlüsseldaten.xsd";

			public XmlSerializerNamespaces GetNameSpaces()
			{
				var ns = new XmlSerializerNamespaces();
				ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

				return ns;
			}

			/// <summary>
			/// Makes the Id visible to XmlSerializer under the element name for nummernTyp; with
			/// Zahlstellennummer an id "12345678" is written as a ZNR element.
			/// </summary>
			public XmlAttributeOverrides GetOverrides(NummernTyp nummernTyp)
			{
				var xOver = new XmlAttributeOverrides();
				// XmlIgnore = false in the override replaces the [XmlIgnore] on the Id property.
				var xAttrAdressZeile = new XmlAttributes {XmlIgnore = false};

				switch (nummernTyp)
				{
					case NummernTyp.Betriebsnummer:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("BNR"));
						break;
					case NummernTyp.Institutionskennzeichen:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("IK"));
						break;
					case NummernTyp.Zahlstellennummer:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("ZNR"));
						break;
				}

				// The override targets the Id property, so only that member is renamed and
				// un-ignored.
				xOver.Add(typeof (OstcSchluesselDaten), "Id", xAttrAdressZeile);

				return xOver;
			}
		}

		#endregion

		#region Strukturen für Aufträge

		/// <summary>
		/// Deserialization target for the Auftrag response; same layout as the key response, with
		/// its own schemaLocation text.
		/// </summary>
		[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
		// ReSharper disable once InconsistentNaming
		public class OstcAuftragResponse
		{
			[XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
			public TransportHeaderResponse TransportHeaderResponse { get; set; }

			[XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
			public TransportBody TransportBodyResponse { get; set; }

			[XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
			public string SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\Schema\\OSTC-2b-response-Auftrag-1.xsd";
			[XmlAttribute("profile")]
			public string Profile = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";
			[XmlAttribute("version")]
			public string Version = "1.1";

			public XmlSerializerNamespaces GetNameSpaces()
			{
				var ns = new XmlSerializerNamespaces();
				ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
				ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
				ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

				return ns;
			}
		}

		/// <summary>
		/// Serialization target for the Auftrag request written by AuftragErzeugen, with header and
		/// body in the request namespace.
		/// </summary>
		[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
		// ReSharper disable once InconsistentNaming
		public class OstcRequestAuftrag
		{
			[XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
			public TransportHeader TransportHeader { get; set; }

			[XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
			public TransportBody TransportBody { get; set; }

			[XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
			public string SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\Schema\\OSTC-2a-request-Auftrag-1.xsd";
			[XmlAttribute("profile")]
			public string Profile = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";
			[XmlAttribute("version")]
			public string Version = "1.1";

			public XmlSerializerNamespaces GetNameSpaces()
			{
				var ns = new XmlSerializerNamespaces();
				ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
				ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
				ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
				ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");

				return ns;
			}

			/// <summary>
			/// Same override scheme as OstcRequestSchluessel, registered for the member named
			/// "class" of this type.
			/// </summary>
			public XmlAttributeOverrides GetOverrides(NummernTyp nummernTyp)
			{
				var xOver = new XmlAttributeOverrides();
				var xAttrAdressZeile = new XmlAttributes {XmlIgnore = false};

				switch (nummernTyp)
				{
					case NummernTyp.Betriebsnummer:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("BNR"));
						break;
					case NummernTyp.Institutionskennzeichen:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("IK"));
						break;
					case NummernTyp.Zahlstellennummer:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("ZNR"));
						break;
				}

				xOver.Add(typeof (OstcRequestAuftrag), "class", xAttrAdressZeile);

				return xOver;
			}
		}

		#endregion

		#region Strukturen für Anträge

		/// <summary>
		/// Deserialization target for the Antrag response; LeseAntragResponse uses only its header.
		/// </summary>
		[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/response/1")]
		// ReSharper disable once InconsistentNaming
		public class OstcAntragResponse
		{
			[XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/response/1")]
			public TransportHeaderResponse TransportHeaderResponse { get; set; }

			[XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/response/1")]
			public TransportBody TransportBodyResponse { get; set; }

			[XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
			public string SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\Schema\\OSTC-1b-response-Antrag-1.xsd";
			[XmlAttribute("profile")]
			public string Profile = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";
			[XmlAttribute("version")]
			public string Version = "1.1";

			public XmlSerializerNamespaces GetNameSpaces()
			{
				var ns = new XmlSerializerNamespaces();
				ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
				ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
				ns.Add("xres", "http://www.extra-standard.de/namespace/response/1");

				return ns;
			}
		}

		/// <summary>
		/// Serialization target for the Antrag request. Unlike the other requests it also has a
		/// TransportPlugIns element, which is present only when SetzeRequestAntrag built it.
		/// </summary>
		[XmlRoot("XMLTransport", Namespace = "http://www.extra-standard.de/namespace/request/1")]
		// ReSharper disable once InconsistentNaming
		public class OstcRequestAntrag
		{
			[XmlElement("TransportHeader", Namespace = "http://www.extra-standard.de/namespace/request/1")]
			public TransportHeader TransportHeader { get; set; }

			/// <summary>
			/// Stays null without encryption parameters, and XmlSerializer then leaves the element
			/// out.
			/// </summary>
			[XmlElement("TransportPlugIns", Namespace = "http://www.extra-standard.de/namespace/request/1")]
			public TransportPlugInsRequest TransportPlugInsRequest { get; set; }

			[XmlElement("TransportBody", Namespace = "http://www.extra-standard.de/namespace/request/1")]
			public TransportBody TransportBody { get; set; }

			[XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
			public string SchemaLocation = "http://www.extra-standard.de/namespace/request/1 ..\\Schema\\OSTC-1a-request-Antrag-1.xsd";
			[XmlAttribute("profile")]
			public string Profile = "http://www.extra-standard.de/profile/DEUEVGKV/1.1";
			[XmlAttribute("version")]
			public string Version = "1.1";

			public XmlSerializerNamespaces GetNameSpaces()
			{
				var ns = new XmlSerializerNamespaces();
				ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
				ns.Add("xcpt", "http://www.extra-standard.de/namespace/components/1");
				ns.Add("xplg", "http://www.extra-standard.de/namespace/plugins/1");
				ns.Add("xreq", "http://www.extra-standard.de/namespace/request/1");

				return ns;
			}

			/// <summary>
			/// Same override scheme as the other request types, registered for the member named
			/// "class" of OstcRequestAntrag.
			/// </summary>
			public XmlAttributeOverrides GetOverrides(NummernTyp nummernTyp)
			{
				var xOver = new XmlAttributeOverrides();
				var xAttrAdressZeile = new XmlAttributes {XmlIgnore = false};

				switch (nummernTyp)
				{
					case NummernTyp.Betriebsnummer:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("BNR"));
						break;
					case NummernTyp.Institutionskennzeichen:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("IK"));
						break;
					case NummernTyp.Zahlstellennummer:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("ZNR"));
						break;
				}

				xOver.Add(typeof (OstcRequestAntrag), "class", xAttrAdressZeile);

				return xOver;
			}
		}

		#endregion

		#region Generelle Structs

		/// <summary>
		/// Common header for requests; TransportHeaderResponse extends it for responses, so sender
		/// and receiver elements are read and written the same way.
		/// </summary>
		public class TransportHeader
		{
			[XmlElement("Sender", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public Absender Absender { get; set; }

			[XmlElement("Receiver", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public Empfaenger Empfaenger { get; set; }

			[XmlElement("RequestDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public RequestDetails RequestDetails { get; set; }
		}

		/// <summary>
		/// The body's only child is Data, which holds the Base64 payload in requests and the key in
		/// key responses.
		/// </summary>
		public class TransportBody
		{
			[XmlElement("Data", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public Data Data { get; set; }
		}

		/// <summary>
		/// Both plug-in children live in the plugins namespace.
		/// </summary>
		public class TransportPlugInsRequest
		{
			[XmlElement("DataTransforms", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
			public DataTransforms DataTransforms { get; set; }

			[XmlElement("DataSource", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
			public DataSource DataSource { get; set; }
		}

		/// <summary>
		/// DataTransforms holds the encryption description for an encrypted Antrag.
		/// </summary>
		public class DataTransforms
		{
			[XmlElement("Encryption", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
			public Encryption Encryption { get; set; }

			/// <summary>
			/// The version attribute is always written as "1.1".
			/// </summary>
			[XmlAttribute("version")]
			public string Version = "1.1";
		}

		/// <summary>
		/// Unlike DataTransforms, the version here is a property and is set to "1.1" in
		/// SetzeRequestAntrag.
		/// </summary>
		public class DataSource
		{
			[XmlAttribute("version")]
			public string Version { get; set; }

			[XmlElement("DataContainer", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
			public DataContainer DataContainer { get; set; }
		}

		/// <summary>
		/// Encryption wraps the algorithm description.
		/// </summary>
		public class Encryption
		{
			[XmlElement("Algorithm", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
			public Algorithmus Algorithmus { get; set; }

			/// <summary>
			/// The order attribute is fixed at "1".
			/// </summary>
			[XmlAttribute("order")]
			public string Reihenfolge = "1";
		}

		/// <summary>
		/// The id attribute holds the algorithm URI built in SetzeRequestAntrag.
		/// </summary>
		public class Algorithmus
		{
			[XmlAttribute("id")]
			public string VerschlueselungsId { get; set; }

			[XmlElement("Specification", Namespace = "http://www.extra-standard.de/namespace/plugins/1")]
			public Specification Specifikation { get; set; }
		}

		/// <summary>
		/// Url and name of the specification document, written as attributes.
		/// </summary>
		public class Specification
		{
			[XmlAttribute("url")]
			public string Url { get; set; }

			[XmlAttribute("name")]
			public string Name { get; set; }
		}

		/// <summary>
		/// All four values are attributes of the DataContainer element and are set in
		/// SetzeRequestAntrag.
		/// </summary>
		public class DataContainer
		{
			[XmlAttribute("type")]
			public string Type { get; set; }

			[XmlAttribute("created")]
			public string Erzeugt { get; set; }

			[XmlAttribute("encoding")]
			public string Encoding { get; set; }

			[XmlAttribute("name")]
			public string Name { get; set; }
		}

		/// <summary>
		/// Holds the sender id twice. Id is an input-only value from TransportDaten, while SenderId
		/// is what XmlSerializer reads and writes; the builders copy Id into SenderId.
		/// </summary>
		public class Absender
		{
			[XmlElement("SenderID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public SenderReceiverId SenderId { get; set; }

			/// <summary>
			/// Ignored by XmlSerializer, so response readers take the sender id from SenderId.Id
			/// instead.
			/// </summary>
			[XmlIgnore]
			public string Id { get; set; }

			[XmlElement("Name")]
			public string Name { get; set; }
		}

		/// <summary>
		/// Same split as Absender: Id is the ignored input value and ReceiverId is the serialized
		/// element.
		/// </summary>
		public class Empfaenger
		{
			[XmlElement("ReceiverID", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public SenderReceiverId ReceiverId { get; set; }

			[XmlIgnore]
			public string Id { get; set; }
		}

		/// <summary>
		/// Writes the type as the class attribute and the id as element text, e.g. a SenderID
		/// element with class "IK" and text "123456789".
		/// </summary>
		public class SenderReceiverId
		{
			[XmlAttribute("class")]
			public string SenderTyp { get; set; }

			[XmlText]
			public string Id { get; set; }
		}

		/// <summary>
		/// Holds the Base64 text; in requests it is the encoded inner file, in key responses the
		/// key.
		/// </summary>
		public class Data
		{
			[XmlElement("Base64CharSequence")]
			public string Base64CharSequence { get; set; }
		}

		/// <summary>
		/// Filled completely in the three SetzeRequest methods; responses use ResponseDetails
		/// instead.
		/// </summary>
		public class RequestDetails
		{
			/// <summary>
			/// RequestID comes from eXTraKomServer.GetRequestId for the sender id.
			/// </summary>
			[XmlElement("RequestID")]
			public string RequestId { get; set; }

			[XmlElement("TimeStamp")]
			public string TimeStamp { get; set; }

			[XmlElement("Application", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public Application Application { get; set; }

			[XmlElement("Procedure")]
			public string Procedure { get; set; }

			[XmlElement("DataType")]
			public string DataType { get; set; }

			[XmlElement("Scenario")]
			public string Scenario { get; set; }
		}

		/// <summary>
		/// Application is serializable and is the type that RequestDetails receives as a clone from
		/// Helper.CloneManager.Clone.
		/// </summary>
		[Serializable]
		public class Application
		{
			[XmlElement("Product")]
			public string Product { get; set; }

			[XmlElement("Manufacturer")]
			public string Manufacturer { get; set; }

			[XmlElement("RegistrationID")]
			public string RegistrationId { get; set; }
		}

		#endregion

		#region Strukturen für Autraege

		/// <summary>
		/// Datenstruktur des OSTCAuftrags.
		/// </summary>
		[XmlRoot("OSTCAuftrag")]
		// ReSharper disable once InconsistentNaming
		public class OstcAuftragsDaten
		{
			/// <summary>
			/// Auftragsnummer and hash are plain child elements of the OSTCAuftrag root.
			/// </summary>
			[XmlElement("Auftragsnummer")]
			public string Auftragsnummer { get; set; }

			/// <summary>
			/// The id is written only through the override from GetOverrides, as a BNR, ZNR or IK
			/// element.
			/// </summary>
			[XmlIgnore]
			public string Id { get; set; }

			/// <summary>
			/// The element name is "hash" while the property is Hashcode.
			/// </summary>
			[XmlElement("hash")]
			public string Hashcode { get; set; }

			/// <summary>
			/// Relative schema path written in the xsi namespace on the root.
			/// </summary>
			[XmlAttribute("noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
			// ReSharper disable once InconsistentNaming
			public string NoNamespaceSchemaLocation = @"../Schema/OSTC 2a-Auftragsdaten.xsd";

			public XmlSerializerNamespaces GetNameSpaces()
			{
				var ns = new XmlSerializerNamespaces();
				ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

				return ns;
			}

			/// <summary>
			/// Same mechanism as OstcSchluesselDaten.GetOverrides: XmlIgnore is lifted from Id and
			/// an element name is chosen by nummernTyp.
			/// </summary>
			public XmlAttributeOverrides GetOverrides(NummernTyp nummernTyp)
			{
				var xOver = new XmlAttributeOverrides();
				var xAttrAdressZeile = new XmlAttributes {XmlIgnore = false};

				switch (nummernTyp)
				{
					case NummernTyp.Betriebsnummer:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("BNR"));
						break;
					case NummernTyp.Institutionskennzeichen:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("IK"));
						break;
					case NummernTyp.Zahlstellennummer:
						xAttrAdressZeile.XmlElements.Add(new XmlElementAttribute("ZNR"));
						break;
				}

				xOver.Add(typeof (OstcAuftragsDaten), "Id", xAttrAdressZeile);

				return xOver;
			}
		}

		#endregion

		#region Strukturen für Anträge

		/// <summary>
		/// Datenstruktur des OSTCAntrags.
		/// </summary>
		[Serializable]
		[XmlRoot("OSTCAntrag")]
		// ReSharper disable once InconsistentNaming
		public class OstcAntragsDaten
		{
			/// <summary>
			/// The three parts are validated separately in ErzeugeAntragsDatei; Antragsinfo and
			/// Antragsteller are required, while Rechnungsadresse may be null or empty.
			/// </summary>
			[XmlElement("Antragsteller")]
			public Antragsteller Antragsteller { get; set; }

			[XmlElement("Antragsinfo")]
			public Antragsinfo Antragsinfo { get; set; }

			[XmlElement("Rechnungsadresse")]
			public Rechnungsadresse Rechnungsadresse { get; set; }

			/// <summary>
			/// Relative schema path for the Antrag data, written as an xsi attribute.
			/// </summary>
			[XmlAttribute("noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
			// ReSharper disable once InconsistentNaming
			public string NoNamespaceSchemaLocation = @"../Schema/OSTC 1a-Antragsdaten.xsd";

			/// <summary>
			/// OstcAntragsDaten has no GetOverrides; ErzeugeAntragsDatei writes it with namespaces
			/// only.
			/// </summary>
			public XmlSerializerNamespaces GetNameSpaces()
			{
				var ns = new XmlSerializerNamespaces();
				ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

				return ns;
			}
		}

		/// <summary>
		/// Field limits and character rules for this class are enforced in
		/// AntragstellerDatenGueltig.
		/// </summary>
		[Serializable]
		public class Antragsteller
		{
			/// <summary>
			/// IK_BN holds the unprefixed id on input and the BN- or IK-prefixed id in the copy
			/// written by ErzeugeAntragsDatei.
			/// </summary>
			[XmlElement("IK_BN")]
			public string Id { get; set; }

			[XmlElement("Firma")]
			public string Firma { get; set; }

			[XmlElement("Anrede")]
			public string Anrede { get; set; }

			[XmlElement("Vorname")]
			public string Vorname { get; set; }

			[XmlElement("Nachname")]
			public string Nachname { get; set; }

			[XmlElement("Strasse")]
			public string Strasse { get; set; }

			[XmlElement("Hausnummer")]
			public string Hausnummer { get; set; }

			/// <summary>
			/// The element name contains an umlaut, as do Requestschlüssel and
			/// Re_Länderkennzeichen.
			/// </summary>
			[XmlElement("Länderkennzeichen")]
			public string Laenderkennzeichen { get; set; }

			[XmlElement("PLZ")]
			public string Postleitzahl { get; set; }

			[XmlElement("Ort")]
			public string Ort { get; set; }

			[XmlElement("Telefon")]
			public string Telefon { get; set; }

			[XmlElement("Telefax")]
			public string Telefax { get; set; }

			[XmlElement("Email")]
			public string Email { get; set; }

			/// <summary>
			/// The property KundenKennwort is written in the "Kennwort" element; it is optional
			/// with at most 20 characters.
			/// </summary>
			[XmlElement("Kennwort")]
			public string KundenKennwort { get; set; }
		}

		/// <summary>
		/// Validated by AntragsinfoDatenGueltig: Datum with 10 characters, Uhrzeit with 8, and
		/// RequestSchluessel required.
		/// </summary>
		[Serializable]
		public class Antragsinfo
		{
			[XmlElement("Softwarehaus")]
			public string Softwarehaus { get; set; }

			[XmlElement("Fachanwendung")]
			public string Fachanwendung { get; set; }

			/// <summary>
			/// Written as "Dakota_Lizenz"; when given it must have exactly 8 characters.
			/// </summary>
			[XmlElement("Dakota_Lizenz")]
			public string Lizenznummer { get; set; }

			/// <summary>
			/// Datum and Uhrzeit are strings, so their format is fixed only by the length and parse
			/// checks.
			/// </summary>
			[XmlElement("Datum")]
			public string Datum { get; set; }

			[XmlElement("Uhrzeit")]
			public string Uhrzeit { get; set; }

			/// <summary>
			/// Required content of the Antrag; only its presence is checked.
			/// </summary>
			[XmlElement("Requestschlüssel")]
			public string RequestSchluessel { get; set; }
		}

		/// <summary>
		/// All fields are optional; if every field is empty, the element is removed before writing.
		/// </summary>
		[Serializable]
		public class Rechnungsadresse
		{
			/// <summary>
			/// Every element name carries the "Re_" prefix, which keeps them apart from the
			/// Antragsteller elements.
			/// </summary>
			[XmlElement("Re_Firma")]
			public string Firma { get; set; }

			[XmlElement("Re_Anrede")]
			public string Anrede { get; set; }

			[XmlElement("Re_Vorname")]
			public string Vorname { get; set; }

			[XmlElement("Re_Nachname")]
			public string Nachname { get; set; }

			[XmlElement("Re_Strasse")]
			public string Strasse { get; set; }

			[XmlElement("Re_Hausnummer")]
			public string Hausnummer { get; set; }

			[XmlElement("Re_Postfach")]
			public string Postfach { get; set; }

			[XmlElement("Re_Länderkennzeichen")]
			public string Laenderkennzeichen { get; set; }

			[XmlElement("Re_PLZ")]
			public string Postleitzahl { get; set; }

			[XmlElement("Re_Ort")]
			public string Ort { get; set; }
		}

		#endregion

		/// <summary>
		/// Names the address field that failed RechnungsadresseDatenGueltig.
		/// </summary>
		public enum PruefFeldEnum
		{
			/// <summary>
			/// Unbekannt is the value when no field failed, including for an empty address.
			/// </summary>
			Unbekannt,
			Anrede,
			Vorname,
			Nachname,
			Firma,
			Strasse,
			HausNummer,
			PostFach,
			Land,
			Postleitzahl,
			Ort
		}

		#endregion

		#region Daten aus den Liefer-Antworten

		/// <summary>
		/// One entry per code after splitting, so a flag with code "A-B" gives two of these.
		/// </summary>
		public class ResponseReportFlags
		{
			public ReportEnum Weight { get; set; }

			public string Code { get; set; }

			public string Text { get; set; }
		}

		/// <summary>
		/// Auftragsnummer is the ResponseId text when the class is "Auftragsbestätigung", otherwise
		/// an empty string.
		/// </summary>
		public class ResponseAuftrag : Response
		{
			public string Auftragsnummer { get; internal set; }
		}

		/// <summary>
		/// Auftragsnummer is the ResponseId text when the class is "Auftragsnummer", otherwise an
		/// empty string.
		/// </summary>
		public class ResponseAntrag : Response
		{
			public string Auftragsnummer { get; internal set; }
		}

		/// <summary>
		/// Null unless the response class is "Zertifikat" and a body is present.
		/// </summary>
		public class ResponseSchluessel : Response
		{
			public string OeffentlicherSchluesselBase64 { get; internal set; }
		}

		/// <summary>
		/// Common result of the three readers; the internal setters leave filling it to this
		/// assembly.
		/// </summary>
		public class Response
		{
			public string AbsenderId { get; internal set; }

			public string AbsenderName { get; internal set; }

			public string EmpfaengerId { get; internal set; }

			public ReportEnum ReportHighestWeight { get; internal set; }

			/// <summary>
			/// Never null after mapping, but it can be empty if every flag code consisted only of
			/// "-".
			/// </summary>
			public List<ResponseReportFlags> ReportFlags { get; internal set; }
		}

		#endregion

		/// <summary>
		/// Selects the id length, the Helper check, the sender class attribute and the override
		/// element name.
		/// </summary>
		public enum NummernTyp
		{
			Betriebsnummer = 0,
			Zahlstellennummer,
			Institutionskennzeichen
		}

		/// <summary>
		/// Selects the Antragsteller id length, the BN or IK prefix, the temp file prefix and the
		/// sender and receiver typing.
		/// </summary>
		public enum VerfahrenenEnum
		{
			Arbeitgeberverfahren = 0,
			Leistungserbringerverfahren
		}

		/// <summary>
		/// Carries the caller's transport input into the build methods.
		/// </summary>
		public class TransportDaten
		{
			/// <summary>
			/// Creates all four parts so that callers can assign their fields directly without null
			/// checks.
			/// </summary>
			public TransportDaten()
			{
				Absender = new Absender();
				Empfaenger = new Empfaenger();
				Daten = new Data();
				Application = new Application();
			}

			public Absender Absender { get; set; }

			public Empfaenger Empfaenger { get; set; }

			/// <summary>
			/// Get-only, so the Data object cannot be replaced; the build methods write their
			/// Base64 text into it.
			/// </summary>
			public Data Daten { get; }
			
			public Application Application { get; set; }
		}

		#region Lese-Strukturen

		/// <summary>
		/// Adds ResponseDetails to the inherited sender, receiver and RequestDetails elements.
		/// </summary>
		public class TransportHeaderResponse : TransportHeader
		{
			[XmlElement("ResponseDetails", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public ResponseDetails ResponseDetails { get; set; }
		}

		/// <summary>
		/// ResponseId and Report are required by ResponseDetailsGueltig; TimeStamp is read but not
		/// used by the mappers.
		/// </summary>
		public class ResponseDetails
		{
			[XmlElement("ResponseID")]
			public ResponseId ResponseId { get; set; }

			[XmlElement("TimeStamp")]
			public string TimeStamp { get; set; }

			[XmlElement("Report", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public Report Report { get; set; }
		}

		/// <summary>
		/// class selects the meaning of the response and Text carries the value, e.g. the
		/// Auftragsnummer.
		/// </summary>
		public class ResponseId
		{
			/// <summary>
			/// Compared ignoring case against "Zertifikat", "Auftragsbestätigung" or
			/// "Auftragsnummer", depending on the mapper.
			/// </summary>
			[XmlAttribute("class")]
			public string Class { get; set; }

			[XmlText]
			public string Text { get; set; }
		}

		/// <summary>
		/// Repeated Flag elements are collected into the array; ReponseReportGueltig rejects both a
		/// null and an empty array.
		/// </summary>
		public class Report
		{
			[XmlAttribute("highestWeight")]
			public string HighestWeight { get; set; }

			/// <summary>
			/// Each Flag element has a weight attribute plus Code and Text child elements.
			/// </summary>
			[XmlElement("Flag", Namespace = "http://www.extra-standard.de/namespace/components/1")]
			public ReportFlag[] ReportFlags { get; set; }
		}

		/// <summary>
		/// Code may hold several codes joined by "-", which the mappers split apart.
		/// </summary>
		public class ReportFlag
		{
			[XmlAttribute("weight")]
			public string Weight { get; set; }

			[XmlElement("Code")]
			public string Code { get; set; }

			[XmlElement("Text")]
			public string Text { get; set; }

		}

		#endregion

		/// <summary>
		/// Target of GetReportEnum, where Fehler is also the fallback for unknown weights.
		/// </summary>
		public enum ReportEnum
		{
			Ok,
			Information,
			Warnung,
			Fehler
		}
	}
}
