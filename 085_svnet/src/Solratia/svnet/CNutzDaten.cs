/*
 * Loads a data file into a list of CDatensatz records, either by deserializing one XML document or
 * by parsing a text file line by line. The constructor checks that the file exists, stores the
 * trace callback and the path, and runs VerarbeiteDatei. VerarbeiteDatei uses IsXmlFile to pick
 * the format, reads text lines into dateiInhalt and then hands over to GetInhalt. GetInhalt turns
 * each line, or the XML object, into records and passes them through DatenSatzHinzufuegen, which
 * counts VOSZ and NCSZ records. Read failures, XML failures and an empty result surface as
 * exceptions from the constructor, while per-line parse errors are only collected in
 * VerarbeitungsFehler.
 */
#nullable enable

namespace Solratia.svnet
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Text;
	using System.Xml;
	using System.Xml.Serialization;

	using Solratia.svnet.Datensatz;

	public class CNutzDaten
	{
		#region public

		#region Delegate:	TraceDelegate

		/// <summary>
		/// Callback used for all logging; this class passes level 4 on method entry and exit and
		/// level 3 for the record-count summary.
		/// </summary>
		public delegate void TraceDelegate(short traceLevel, string message, params object[]? args);

		#endregion


		private readonly TraceDelegate _trace;

		/// <summary>
		/// Filled only through DatenSatzHinzufuegen while the constructor runs; the field is
		/// readonly, but the list itself can still be changed by callers.
		/// </summary>
		public readonly List<CDatensatz> DatenSaetze = new List<CDatensatz>();

		/// <summary>
		/// _trace and Filename are assigned before VerarbeiteDatei runs because that method traces
		/// and opens the file by name. A missing file throws FileNotFoundException, and a false
		/// result from VerarbeiteDatei is turned into an Exception that carries ErrMsg.
		/// </summary>
		public CNutzDaten(TraceDelegate trace, string file)
		{
			try
			{
				if (!File.Exists(file))
				{
					throw new FileNotFoundException($"Die Datei \"{file}\" existiert nicht!");
				}

				this._trace = trace;
				this.Filename = file;
				this.ErrMsg = string.Empty;

				if (!this.VerarbeiteDatei())
				{
					throw new Exception($"Die Datei \"{file}\" wurde nicht verarbeitet! {this.ErrMsg}");
				}
			}
			catch
			{
				throw;
			}

			return;
		}

		/// <summary>
		/// Number of VOSZ records added so far; DatenSatzHinzufuegen uses it to tell the first such
		/// record from the later ones.
		/// </summary>
		public int AnzahlVosz
		{
			get;
			private set;
		}

		/// <summary>
		/// Same count for NCSZ records, used in the same way.
		/// </summary>
		public int AnzahlNcsz
		{
			get;
			private set;
		}

		#endregion

		#region private

		/// <summary>
		/// Latin-1 maps each of the 256 byte values to exactly one character, so any byte sequence
		/// in the input reads without decoding errors.
		/// </summary>
		private static Encoding StandardEncoding => Encoding.GetEncoding("ISO-8859-1");

		/// <summary>
		/// German culture used when formatting the XML error messages.
		/// </summary>
		private static IFormatProvider FormatProvider => CultureInfo.GetCultureInfo("de-DE");

		/// <summary>
		/// Frame 0 of the new StackTrace is this method itself, so frame 1 is the caller whose name
		/// is returned. If that frame or its method cannot be resolved, the exception is swallowed
		/// and "unbekannt" is returned.
		/// </summary>
		public static string GetMethodenName()
		{
			StackTrace objSt = new StackTrace();
			string rueckgabe = "unbekannt";

			try
			{
				rueckgabe = objSt.GetFrame(1).GetMethod().Name;
			}
			catch
			{
			}
			return rueckgabe;
		}

		/// <summary>
		/// A throwaway CDatensatz is created only to call its GetValue, which decides which record
		/// to return; a null result means the line yields no record, and GetInhalt skips it.
		/// </summary>
		private static CDatensatz? GetValue(string zeile, string satzTyp, int zeilenNr)
		{
			CDatensatz datenSatzTmp = new CDatensatz(zeilenNr);
			return datenSatzTmp.GetValue(zeile, satzTyp, zeilenNr);
		}

		private string Filename
		{
			get;
			set;
		}

		private string ErrMsg
		{
			get;
			set;
		}

		/// <summary>
		/// Holds one message for each text line whose parsing threw, joined with newlines.
		/// GetInhalt resets it to empty, and it never makes loading fail.
		/// </summary>
		public string? VerarbeitungsFehler
		{
			get;
			private set;
		}

		/// <summary>
		/// Non-empty lines of a text file in read order; stays null for XML files and for text
		/// files that have no non-empty line.
		/// </summary>
		private ArrayList? dateiInhalt
		{
			get;
			set;
		}

		/// <summary>
		/// Text files are read completely into dateiInhalt before parsing, while XML files skip
		/// this step because XmlFileRead opens them itself. GetInhalt throws directly when no
		/// record was produced, and that exception passes on to the constructor instead of becoming
		/// a false result.
		/// </summary>
		private bool VerarbeiteDatei()
		{
			string methodenName;
			methodenName = nameof(VerarbeiteDatei);
			this._trace(4, $"{methodenName} betreten...");

			bool bearbeitet = true;
			bool isXmlFile = IsXmlFile(this.Filename);

			if (!isXmlFile)
			{
				// The file is opened with FileShare.None, so opening fails if another process
				// holds it in a conflicting mode; that case lands in the catch below and returns
				// false.
				try
				{
					using StreamReader sr = new StreamReader(new FileStream(this.Filename, FileMode.Open, FileAccess.Read, FileShare.None), CNutzDaten.StandardEncoding);
					string zeile;

					while ((zeile = sr.ReadLine()) != null)
					{
						if (!string.IsNullOrEmpty(zeile))
						{
							if (this.dateiInhalt == null)
							{
								this.dateiInhalt = new ArrayList();
							}
							this.dateiInhalt.Add(zeile);
						}
					}
				}
				catch (Exception ex)
				{
					this.ErrMsg = $"Fehler {100} beim Lesen! {CNutzDaten.ExceptionMsg.ExceptionToString(ex)}";
					bearbeitet = false;
				} 
			}

			if (bearbeitet)
			{
				GetInhalt(isXmlFile);

				if (!string.IsNullOrEmpty(this.ErrMsg))
				{
					bearbeitet = false;
				}
				else
				{
					// Uses the singular only for exactly one record: 1 gives "1 Datensatz", while
					// 0 or 5 give "Datensätze".
					this._trace(3, $"die Datei \"{this.Filename}\" enthält {this.DatenSaetze?.Count ?? 0} {(this.DatenSaetze != null ? (this.DatenSaetze.Count == 1 ? "Datensatz" : "Datensätze") : "Datensätze")}...");
				}
			}

			this._trace(4, $"{methodenName} verlassen, success={bearbeitet}...");
			return bearbeitet;
		}

		/// <summary>
		/// The format is judged by the first non-empty line only: it counts as XML when that line
		/// starts with "&lt;?xml" in any letter case. XML without a declaration line, or a file
		/// with only empty lines, is treated as text.
		/// </summary>
		private static bool IsXmlFile(string file)
		{
			using StreamReader sr = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read), CNutzDaten.StandardEncoding);
			string zeileTmp;

			while ((zeileTmp = sr.ReadLine()) != null)
			{
				if (!string.IsNullOrEmpty(zeileTmp))
				{
					return zeileTmp.StartsWith("<?xml", StringComparison.OrdinalIgnoreCase);
				}
			}
			return false;
		}

		/// <summary>
		/// Produces the records from either source and requires that at least one record results;
		/// otherwise it sets ErrMsg and throws.
		/// </summary>
		private void GetInhalt(bool isXmlFile)
		{
			int zeilenNr = 0;
			this.VerarbeitungsFehler = string.Empty;

			if (isXmlFile)
			{
				// In the XML case the whole file becomes one SVTOAG object wrapped in a single
				// CDatensatz, and any problem reported by XmlFileRead is thrown with its message.
				if (XmlFileRead(this.Filename, typeof(Xml.SVTOAG), out object? nutzdatensatz, out string? errMsg))
				{
					// Die eingelesenen Daten übertragen 
					CDatensatz dsTmp = new CDatensatz
					{
						SVTOAG = (Xml.SVTOAG?)nutzdatensatz,
						SatzTyp = CDatensatz.DatenSatzTyp.SVTOAG
					};
					// SVTOAG matches no case in the switch of DatenSatzHinzufuegen, so it is
					// appended without changing the VOSZ or NCSZ counts.
					this.DatenSatzHinzufuegen(dsTmp);
				}
				else
				{
					throw new Exception(errMsg);
				}
			}
			else
			{
				try
				{ 
					foreach (string zeile in this.dateiInhalt)
					{
						zeilenNr++;

						// The first four characters are passed as the record type, so lines
						// shorter than four characters are skipped silently; for example, a
						// 120-character line passes its characters 0 to 3.
						if (!string.IsNullOrEmpty(zeile) && zeile.Length >= 4)
						{
							try
							{
								CDatensatz? datensatz = CNutzDaten.GetValue(zeile, zeile.Substring(0, 4), zeilenNr);

								if (datensatz == null)
								{
									continue;
								}

								this.DatenSatzHinzufuegen(datensatz);
							}
							catch (Exception ex)
							{
								// A line that fails is recorded and the loop moves on, so one bad
								// line does not stop the remaining lines from loading.
								if (!string.IsNullOrEmpty(this.VerarbeitungsFehler))
								{
									this.VerarbeitungsFehler += Environment.NewLine;
								}
								this.VerarbeitungsFehler += $"Der Datensatz in Zeile {zeilenNr} konnte nicht verarbeitet werden! {ex.Message}";
							} 
						}
					}
				}
				catch (Exception ex)
				{
					// Reached for errors outside the per-line handling, for example when
					// dateiInhalt is null. The message set here is replaced below if no record was
					// produced.
					this.ErrMsg = $"Fehler beim Verarbeiten des Datensatzes in Zeile {zeilenNr}! {CNutzDaten.ExceptionMsg.ExceptionToString(ex)}";
				}
			}

			if ((this.DatenSaetze == null) || (this.DatenSaetze.Count == 0))
			{
				// Separates the two empty outcomes: no stored lines gives "keine Nutzdaten", while
				// lines that produced no record give "falsches Format".
				this.ErrMsg = (this.dateiInhalt == null) || (this.dateiInhalt.Count == 0) ? "Die Datei enthält keine Nutzdaten." : "Die Datei hat das falsche Format.";
				throw new Exception(this.ErrMsg);
			}

			return;
		}

// XmlSerializer error handling
		private static string? xmlFehler = null;

		/// <summary>
		/// The three handlers append to the static xmlFehler while Deserialize runs, with a space
		/// between entries. XmlFileRead clears it before deserializing and reads it afterwards, so
		/// it reflects only the latest call.
		/// </summary>
		private static void SerializerUnknownAttribute(object? sender, XmlAttributeEventArgs e)
		{
			xmlFehler += (string.IsNullOrEmpty(xmlFehler) ? "" : " ") + string.Format(FormatProvider, "Das Attribut \"{0}\" \"{1}\" in Zeile {2} Spalte {3} ist unbekannt.", new object[] { e.Attr.Name, e.Attr.InnerXml, e.LineNumber, e.LinePosition });
		}
		private static void SerializerUnknownElement(object? sender, XmlElementEventArgs e)
		{
			xmlFehler += (string.IsNullOrEmpty(xmlFehler) ? "" : " ") + string.Format(FormatProvider, "Das Element \"{0}\" \"{1}\" in Zeile {2} Spalte {3} ist unbekannt.", new object[] { e.Element.Name, e.Element.InnerXml, e.LineNumber, e.LinePosition });
		}
		private static void SerializerUnknownNode(object? sender, XmlNodeEventArgs e)
		{
			xmlFehler += (string.IsNullOrEmpty(xmlFehler) ? "" : " ") + string.Format(FormatProvider, "Der Knoten \"{0}\" in Zeile {1} Spalte {2} ist unbekannt.", new object[] { e.Name, e.LineNumber, e.LinePosition});
		}

		/// <summary>
		/// File öffnen und als Stream zum Deserialisieren übergeben.
		/// </summary>
		/// <param name="xmlDatei">File mit Pfad, von dem der XML-Text geholt wird.</param>
		/// <param name="type">Typ der Nutzdaten, die deserialisiert werden.</param>
		/// <param name="xmlObjekt">Das deserialisierte Objekt.</param>
		/// <param name="err">Ausführliche Fehlerbeschreibung</param>
		/// <returns>Rückmeldung mit Erfolg, wenn Datei vorhanden und XML-Struktur korrekt.</returns>
		private static bool XmlFileRead(string xmlDatei, Type type, out object? xmlObjekt, out string? err)
		{
			// Cleared first so that messages left over from an earlier file are not reported for
			// this one.
			xmlFehler = string.Empty;
			xmlObjekt = null;

			// Datei muss vorhanden und nicht leer sein
			if (!File.Exists(xmlDatei))
			{
				err = string.Format(FormatProvider, "Die XML-Datei \"{0}\" existiert nicht!", xmlDatei);
				return false;
			}

			// GetFileLength reports failure only through err, so err has to be checked before the
			// length is used.
			long fileLength = CNutzDaten.GetFileLength(xmlDatei, out err);

			if (!string.IsNullOrEmpty(err))
			{
				return false;
			}

			if (fileLength == 0)
			{
				err = string.Format(FormatProvider, "Die XML-Datei \"{0}\" ist leer!", xmlDatei);
				return false;
			}

			//Xml-Serializer bauen. 
			XmlSerializer serializer;

			try
			{
				// Building a serializer can throw when the type cannot be mapped, which is why it
				// has its own catch.
				serializer = new XmlSerializer(type);
				serializer.UnknownAttribute += new XmlAttributeEventHandler(SerializerUnknownAttribute);
				serializer.UnknownElement += new XmlElementEventHandler(SerializerUnknownElement);
				serializer.UnknownNode += new XmlNodeEventHandler(SerializerUnknownNode);
			}
			catch (Exception ex)
			{
				err = string.Format(FormatProvider, "Die XML-Datei \"{0}\" kann nicht gelesen werden! {1}",
					xmlDatei,
					CNutzDaten.GetExceptionMessage(ex)
				);

				return false;
			}

			// Xml-File einlesen.
			FileStream? xmlFile = null;

			try
			{
				// The stream is kept in a variable so that finally can close it even when
				// XmlReader.Create or Deserialize throws; the reader itself is disposed by its
				// using statement when the try block ends.
				xmlFile = new FileStream(xmlDatei, FileMode.Open, FileAccess.Read, FileShare.Read);
				XmlReaderSettings xmlLeseEinstellung = new XmlReaderSettings
				{
					IgnoreComments = true,
					IgnoreWhitespace = true,
				};

				using XmlReader reader = XmlReader.Create(xmlFile, xmlLeseEinstellung);
				try
				{
					// Unknown attributes, elements and nodes do not make Deserialize throw; they
					// are only reported through the handlers registered above.
					xmlObjekt = serializer.Deserialize(reader);
				}
				catch (Exception ex)
				{
					err = string.Format(FormatProvider, "Die XML-Datei \"{0}\" kann nicht gelesen werden! {1}",
						xmlDatei,
						CNutzDaten.GetExceptionMessage(ex)
					);

					return false;
				}
			}
			catch (Exception ex)
			{
				err = string.Format(FormatProvider, "Die XML-Datei \"{0}\" kann nicht gelesen werden! {1}", xmlDatei, ex.Message);
				return false;
			}
			finally
			{
				if (xmlFile != null)
				{
					xmlFile.Close();
				}
				xmlFile?.Dispose();
			}

			// Fehler in der Serialisierung haben Vorrang
			if (!string.IsNullOrEmpty(xmlFehler))
			{
				// Even when Deserialize returned an object, any collected unknown-content message
				// makes the call fail; xmlObjekt is still set in that case.
				err = string.Format(FormatProvider, "Die XML-Datei \"{0}\" ist nicht gültig! {1}", xmlDatei, xmlFehler);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns 0 both for a missing file and for a FileInfo failure, but only the failure sets
		/// err, so callers tell the two apart by err.
		/// </summary>
		private static long GetFileLength(string fileName, out string? err)
		{
			err = string.Empty;

			if (!File.Exists(fileName))
			{
				return 0;
			}

			try
			{
				FileInfo fi = new FileInfo(fileName);
				return fi.Length;
			}
			catch (Exception ex)
			{
				err = string.Format(FormatProvider, "Die Dateiinformation der Datei \"{0}\" kann nicht ermittelt werden! {1}", fileName, ex.Message);

				return 0;
			}
		}

		/// <summary>
		/// Joins the messages of the exception and of each nested inner exception with single
		/// spaces, outermost first: an outer "A" with inner "B" whose inner is "C" gives "A B C".
		/// </summary>
		private static string GetExceptionMessage(Exception ex)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(ex.Message);

			while (ex.InnerException != null)
			{
				sb.Append(" ");
				sb.Append(ex.InnerException.Message);
				ex = ex.InnerException;
			}

			return sb.ToString();
		}

		/// <summary>
		/// Builds a multi-line report with source, type, message, thread, method and stack trace.
		/// The static fields zeile and zeilennummer carry the first source line number from
		/// StackFrameToString back to ExceptionToString.
		/// </summary>
		private static class ExceptionMsg
		{
			private static int zeile = 0;

			internal static string ExceptionToString(Exception objException)
			{
				zeile = 0;
				zeilennummer = string.Empty;
				StringBuilder sbRet = new StringBuilder();

				sbRet.Append(Environment.NewLine);

				// The inner exception is reported first, recursively, between the "(Inner
				// Exception)" and "(Outer Exception)" markers.
				if (objException.InnerException != null)
				{
					sbRet.Append("(Inner Exception)");
					sbRet.Append(Environment.NewLine);
					sbRet.Append(CNutzDaten.ExceptionMsg.ExceptionToString(objException.InnerException));
					sbRet.Append(Environment.NewLine);
					sbRet.Append("(Outer Exception)");
					sbRet.Append(Environment.NewLine);
				}
				// Retrieve the information that the system has put together about the exception where it was caught.
				try
				{
					sbRet.Append("Quelle: " + objException.Source);
				}
				catch (Exception ex)
				{
					sbRet.Append(ex.Message);
				}
				sbRet.Append(Environment.NewLine);
				sbRet.Append("Typ: ");
				try
				{
					sbRet.Append(objException.GetType().FullName);
				}
				catch (Exception ex)
				{
					sbRet.Append(ex.Message);
				}
				sbRet.Append(Environment.NewLine);
				sbRet.Append("Nachricht: ");
				try
				{
					sbRet.Append(objException.Message);
				}
				catch (Exception ex)
				{
					sbRet.Append(ex.Message);
				}
				sbRet.Append(Environment.NewLine);
				sbRet.Append("Thread ID: ");
				try
				{
					sbRet.Append(System.Threading.Thread.CurrentThread.ManagedThreadId);
				}
				catch (Exception ex)
				{
					sbRet.Append(ex.Message);
				}
				sbRet.Append(Environment.NewLine);
				sbRet.Append("Fehler in Methode: ");
				try
				{
					sbRet.Append(objException.TargetSite.Name);
				}
				catch (Exception ex)
				{
					sbRet.Append(ex.Message);
				}
				sbRet.Append(Environment.NewLine);
				sbRet.Append("Fehler in Zeile: ");
				try
				{
					// This marker text is replaced at the end with zeilennummer, which is only
					// known after the stack trace below has been formatted.
					sbRet.Append("XXXXXXXX");
				}
				catch (Exception ex)
				{
					sbRet.Append(ex.Message);
				}
				sbRet.Append(Environment.NewLine);
				try
				{
					string strEnhancedStackTrace = EnhancedStackTrace(objException);
					sbRet.Append(strEnhancedStackTrace);
				}
				catch (Exception ex)
				{
					sbRet.Append(ex.Message);
				}
				sbRet.Append(Environment.NewLine);

				// Because the recursive call for an inner exception runs first and can leave zeile
				// at 1, the outer report can show the line number found in the inner exception's
				// trace.
				return sbRet.ToString().Replace("XXXXXXXX", zeilennummer);
			}

			private static string EnhancedStackTrace(Exception objException)
			{
				// Passes an empty skip name, so every frame of the exception's trace is listed.
				return CNutzDaten.ExceptionMsg.EnhancedStackTrace(new StackTrace(objException, true), "");
			}

			private static string EnhancedStackTrace(StackTrace objStackTrace, string strSkipClassName = "")
			{
				StringBuilder sbRet = new StringBuilder();

				sbRet.Append(Environment.NewLine);
				sbRet.Append("---------- Stack Trace ----------");
				sbRet.Append(Environment.NewLine);

				int iLop;

				for (iLop = 0; iLop <= objStackTrace.FrameCount - 1; iLop++)
				{
					StackFrame objStackFrame = objStackTrace.GetFrame(iLop);
					MemberInfo objMethodBase = objStackFrame.GetMethod();

					// A frame is listed when its declaring type is unknown, when no skip name is
					// given, or when the type name does not contain the skip name in any letter
					// case.
					if ((objMethodBase.DeclaringType == null) || string.IsNullOrEmpty(strSkipClassName) || (objMethodBase.DeclaringType.Name.IndexOf(strSkipClassName, StringComparison.InvariantCultureIgnoreCase) <= -1))
					{
						sbRet.Append(CNutzDaten.ExceptionMsg.StackFrameToString(objStackFrame));
					}
				}

				sbRet.Append(Environment.NewLine);

				return sbRet.ToString();
			}

			private static string StackFrameToString(StackFrame sf)
			{
				StringBuilder sbRet = new StringBuilder();

				MemberInfo objMethodBase = sf.GetMethod();

				sbRet.Append("   ");

				if (objMethodBase.DeclaringType != null)
				{
					sbRet.Append(objMethodBase.DeclaringType.Namespace);
				}

				sbRet.Append(".");

				if (objMethodBase.DeclaringType != null)
				{
					sbRet.Append(objMethodBase.DeclaringType.Name);
				}

				sbRet.Append(".");
				sbRet.Append(objMethodBase.Name);

				ParameterInfo[] arrParameterInfo = sf.GetMethod().GetParameters();

				sbRet.Append("(");

				int iLop = 0;

				foreach (ParameterInfo objParameterInfo in arrParameterInfo)
				{
					iLop = iLop + 1;

					if (iLop > 1)
					{
						sbRet.Append(", ");
					}

					sbRet.Append(objParameterInfo.ParameterType.Name);
					sbRet.Append(" ");
					sbRet.Append(objParameterInfo.Name);
				}

				sbRet.Append(")");
				sbRet.Append(Environment.NewLine);
				sbRet.Append("       ");

				if (string.IsNullOrEmpty(sf.GetFileName()))
				{
					// Frames without file information show the executing assembly's file name and
					// the native offset, padded to five digits: 42 becomes "00042".
					sbRet.Append(Path.GetFileName(Assembly.GetExecutingAssembly().Location));
					sbRet.Append(": JIT ");
					sbRet.Append(string.Format("{0:#00000}", sf.GetNativeOffset()));
				}
				else
				{
					sbRet.Append(Path.GetFileName(sf.GetFileName()));
					sbRet.Append(": Zeile ");
					// Only the first frame with file information in a report sets zeilennummer;
					// setting zeile to 1 blocks all later frames.
					if (zeile == 0)
					{
						int iZeilennummer = sf.GetFileLineNumber();
						zeilennummer = iZeilennummer.ToString(CultureInfo.InvariantCulture); ;
						zeile = 1;
					}
					sbRet.Append(string.Format("{0:#0000}", sf.GetFileLineNumber()));
					sbRet.Append(", Spalte ");
					sbRet.Append(string.Format("{0:#00}", sf.GetFileColumnNumber()));
					// StackFrame returns -1 when the IL offset is unknown, and then the IL part is
					// left out.
					if (sf.GetILOffset() != -1)
					{
						sbRet.Append(", IL ");
						sbRet.Append(string.Format("{0:#0000}", sf.GetILOffset()));
					}
				}

				sbRet.Append(Environment.NewLine);

				return sbRet.ToString();
			}

			private static string zeilennummer = "";

		}

		/// <summary>
		/// Null records are ignored. The first VOSZ record gets its VOSZ copied to VOSZ1 and each
		/// later one to VOSZ2, so with three VOSZ lines the second and third both fill VOSZ2. NCSZ
		/// is handled the same way, and any other type is appended unchanged.
		/// </summary>
		private void DatenSatzHinzufuegen(CDatensatz? datensatz)
		{
			if (datensatz != null)
			{
				switch (datensatz.SatzTyp)
				{
					case CDatensatz.DatenSatzTyp.VOSZ:
						this.AnzahlVosz++;

						if (this.AnzahlVosz == 1)
						{
							datensatz.VOSZ1 = datensatz.VOSZ;
						}
						else
						{
							datensatz.VOSZ2 = datensatz.VOSZ;
						}
						break;

					case CDatensatz.DatenSatzTyp.NCSZ:
						this.AnzahlNcsz++;

						if (this.AnzahlNcsz == 1)
						{
							datensatz.NCSZ1 = datensatz.NCSZ;
						}
						else
						{
							datensatz.NCSZ2 = datensatz.NCSZ;
						}
						break;
				}

				this.DatenSaetze.Add(datensatz);
			}
		}



		#endregion
	}
}
