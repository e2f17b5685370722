/*
 * Reads a text file as ISO-8859-1, drops empty lines and turns each remaining line into a record,
 * chosen by its first four characters, collected in DatenSaetze. The constructor runs the whole
 * pass: it checks that the file exists, then calls VerarbeiteDatei, which fills _dateiInhalt and
 * hands it to GetInhalt for parsing. Errors that stop the whole file end up in ErrMsg and surface
 * as exceptions. Errors in single lines are gathered in VerarbeitungsFehler while parsing goes on.
 * The nested ExceptionMsg formats exceptions with a stack trace for ErrMsg.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using SOLRATIA.svnet.Datensatz;

namespace SOLRATIA.svnet {
	public class CNutzDaten {
		public static string GetMethodenName() {
			// Frame 0 is this method itself, so frame 1 is the method that called it; if that
			// lookup throws, "unbekannt" is returned.
			StackTrace stackTrace = new StackTrace();
			string methodenName = "unbekannt";
			try {
				methodenName = stackTrace.GetFrame(1).GetMethod().Name;
			} catch { }
			return methodenName;
		}

		public int AnzahlVosz { get; private set; }
		public int AnzahlNcsz { get; private set; }

		/// <summary>
		/// Builds a fresh record for the line number and lets it parse the line for the given
		/// four-character type; a null result means the line is skipped.
		/// </summary>
		private static CDatensatz GetValue(string zeile, string satzTyp, int zeilenNr) {
			CDatensatz datenSatz = new CDatensatz(zeilenNr);
			return datenSatz.GetValue(zeile, satzTyp, zeilenNr);
		}

		private readonly TraceDelegate _trace;
		private string Filename { get; set; }
		private string ErrMsg { get; set; }
		public string VerarbeitungsFehler { get; private set; }
		private ArrayList _dateiInhalt;
		public readonly List<CDatensatz> DatenSaetze = new List<CDatensatz>();

		private static Encoding StandardEncoding {
			get { return Encoding.GetEncoding("ISO-8859-1"); }
		}

		public delegate void TraceDelegate(short traceLevel, string message, params object[] args);
		/// <summary>
		/// The whole file is read and parsed here, so a constructed instance already holds its
		/// records.
		/// </summary>
		public CNutzDaten(TraceDelegate trace, string file) {
			try {
				if (!File.Exists(file)) {
					throw new FileNotFoundException(string.Format("Die Datei \"{0}\" existiert nicht!", file));
				}
				_trace = trace;
				Filename = file;
				ErrMsg = string.Empty;

				if (!VerarbeiteDatei()) {
					throw new Exception(string.Format("Die Datei \"{0}\" wurde nicht verarbeitet! {1}", file, ErrMsg));
				}
			} catch {
				throw;
			}
		}

		// ==================================================================================
		//                 Methoden für die Verarbeitung der Datei - Anfang
		// ==================================================================================
		private bool VerarbeiteDatei() {
			_trace(4, "VerarbeiteDatei betreten...");
			var success = true;
			try {
				// FileShare.None makes the open fail while another handle has the file open; that
				// failure lands in the catch below as error 100.
				using (StreamReader sr = new StreamReader(new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.None), StandardEncoding)) {
					string s;
					while ((s = sr.ReadLine()) != null) {
						if (string.IsNullOrEmpty(s)) {
							// Leerzeilen überspringen
							continue;
						}

						// The list is created only when a non-empty line is read, so a file of
						// blank lines leaves it null.
						if (_dateiInhalt == null) {
							_dateiInhalt = new ArrayList();
						}
						_dateiInhalt.Add(s);
					}
				}
			} catch (Exception exception) {
				ErrMsg = string.Format("Fehler {0} beim Lesen! {1}", 100, ExceptionMsg.ExceptionToString(exception));
				success = false;
			}

			if (success) {
				// GetInhalt runs outside the try above, so its own exception for an empty or
				// unparsable file leaves this method and the constructor directly.
				GetInhalt();

				if (!string.IsNullOrEmpty(ErrMsg)) {
					success = false;
				} else {
					// Picks the singular for exactly one record, for example "enthält 1
					// Datensatz", and the plural otherwise.
					_trace((short)3, string.Format("die Datei \"{0}\" enthält {1} {2}...", Filename, DatenSaetze?.Count ?? 0, DatenSaetze != null && DatenSaetze.Count == 1 ? "Datensatz" : "Datensätze"));
				}
			}
			_trace(4, "VerarbeiteDatei verlassen, success=" + success + "...");
			return success;
		}

		private void GetInhalt() {
			// Counts the stored non-empty lines, so a number in the messages can differ from the
			// physical line in the file when blank lines were dropped.
			int zeilenNr = 0;
			VerarbeitungsFehler = string.Empty;
			try {
				foreach (string zeile in _dateiInhalt) {
					zeilenNr++;
					if (string.IsNullOrEmpty(zeile) || zeile.Length < 4) {
						// leere oder ungültige Zeilen überspringen
						continue;
					}

					try {
						// The first four characters select the record type; lines shorter than
						// four were skipped above.
						CDatensatz tmp = GetValue(zeile, zeile.Substring(0, 4), zeilenNr);
						if (tmp == null) {
							continue;
						}
						DatenSatzHinzufuegen(tmp);
					} catch (Exception exp) {
						// Each failing line adds one message, separated by newlines, and the loop
						// goes on with the next line.
						if (!string.IsNullOrEmpty(VerarbeitungsFehler)) {
							VerarbeitungsFehler += Environment.NewLine;
						}
						VerarbeitungsFehler += string.Format("Der Datensatz in Zeile {0} konnte nicht verarbeitet werden! {1}", zeilenNr, exp.Message);
					}
				}
			} catch (Exception exp) {
				ErrMsg = string.Format("Fehler beim Verarbeiten des Datensatzes in Zeile {0}! {1}", zeilenNr, ExceptionMsg.ExceptionToString(exp));
			}

			// With no records at all, the message tells an empty file apart from one whose lines
			// all failed or were skipped, and parsing ends with an exception.
			if (DatenSaetze == null || DatenSaetze.Count == 0) {
				ErrMsg = _dateiInhalt == null || _dateiInhalt.Count == 0 ? "Die Datei enthält keine Nutzdaten." : "Die Datei hat das falsche Format.";
				throw new Exception(ErrMsg);
			}
		}

		private void DatenSatzHinzufuegen(CDatensatz datensatz) {
			if (datensatz != null) {
				// The first VOSZ record copies its VOSZ into VOSZ1, and every later one copies it
				// into VOSZ2; NCSZ works the same way. Records of other types are only appended.
				switch (datensatz.SatzTyp) {
					case CDatensatz.DatenSatzTyp.VOSZ:
						AnzahlVosz++;
						if (AnzahlVosz == 1) {
							datensatz.VOSZ1 = datensatz.VOSZ;
						} else {
							datensatz.VOSZ2 = datensatz.VOSZ;
						}
						break;
					case CDatensatz.DatenSatzTyp.NCSZ:
						AnzahlNcsz++;
						if (AnzahlNcsz == 1) {
							datensatz.NCSZ1 = datensatz.NCSZ;
						} else {
							datensatz.NCSZ2 = datensatz.NCSZ;
						}
						break;
				}

				DatenSaetze.Add(datensatz);
			}
		}

		private static class ExceptionMsg {
			private static int _zeile;
			private static string _zeilennummer = "";
			internal static string ExceptionToString(Exception objException) {
				// The static fields are reset per call; the stack trace below fills _zeilennummer,
				// which then replaces the placeholder.
				_zeile = 0;
				_zeilennummer = string.Empty;
				StringBuilder sb = new StringBuilder();

				sb.Append(Environment.NewLine);

				if (objException.InnerException != null) {
					// Falls es eine "InnerException" gibt, dann zuerst diese auflisten
					sb.Append("(Inner Exception)");
					sb.Append(Environment.NewLine);

					// The inner exception is formatted first, wrapped in the markers, and the
					// outer details follow.
					sb.Append(ExceptionToString(objException.InnerException)); 	// Rekursiv die Exception-Message holen

					sb.Append(Environment.NewLine);
					sb.Append("(Outer Exception)");
					sb.Append(Environment.NewLine);
				}

				try {
					sb.Append("Quelle: " + objException.Source);
				} catch (Exception e) {
					sb.Append(e.Message);
				}
				sb.Append(Environment.NewLine);

				sb.Append("Typ: ");
				try {
					sb.Append(objException.GetType().FullName);
				} catch (Exception e) {
					sb.Append(e.Message);
				}
				sb.Append(Environment.NewLine);

				sb.Append("Nachricht: ");
				try {
					sb.Append(objException.Message);
				} catch (Exception e) {
					sb.Append(e.Message);
				}
				sb.Append(Environment.NewLine);

				sb.Append("Thread ID: ");
				try {
					sb.Append(Thread.CurrentThread.ManagedThreadId);
				} catch (Exception e) {
					sb.Append(e.Message);
				}
				sb.Append(Environment.NewLine);

				sb.Append("Fehler in Methode: ");
				try {
					sb.Append(objException.TargetSite.Name);
				} catch (Exception e) {
					sb.Append(e.Message);
				}
				sb.Append(Environment.NewLine);

				sb.Append("Fehler in Zeile: ");
				try {
					sb.Append("XXXXXXXX"); // wird unten mit korrektem Wert ersetzt!
				} catch (Exception e) {
					sb.Append(e.Message);
				}
				sb.Append(Environment.NewLine);

				try {
					string tmp = EnhancedStackTrace(objException);
					sb.Append(tmp);
				} catch (Exception e) {
					sb.Append(e.Message);
				}
				sb.Append(Environment.NewLine);

				// If no frame had file information, _zeilennummer stays empty and the line value
				// is left blank.
				return sb.ToString().Replace("XXXXXXXX", _zeilennummer);
			}


			private static string EnhancedStackTrace(Exception objException) {
				// Passing true captures file, line and column data where debug symbols exist; the
				// empty skip name keeps every frame.
				return EnhancedStackTrace(new StackTrace(objException, true), "");
			}

			private static string EnhancedStackTrace(StackTrace objStackTrace, string strSkipClassName = "") {
				StringBuilder sb = new StringBuilder();
				sb.Append(Environment.NewLine);
				sb.Append("---------- Stack Trace ----------");
				sb.Append(Environment.NewLine);

				for (int i = 0; i <= objStackTrace.FrameCount - 1; i++) {
					StackFrame objStackFrame = objStackTrace.GetFrame(i);
					MemberInfo reflectionMethod = objStackFrame.GetMethod();
					// A frame is printed when its type is unknown, when no skip name is given, or
					// when its type name does not contain the skip name, ignoring case.
					if (reflectionMethod.DeclaringType == null || string.IsNullOrEmpty(strSkipClassName)
						|| reflectionMethod.DeclaringType.Name.IndexOf(strSkipClassName, StringComparison.InvariantCultureIgnoreCase) <= -1) // alle StackFrames der Klasse die in der Hierarchie über uns liegt ausblenden. Der Stack wird verkürzt.
					{
						sb.Append(StackFrameToString(objStackFrame));
					}
				}
				sb.Append(Environment.NewLine);
				return sb.ToString();
			}

			private static string StackFrameToString(StackFrame sf) {
				StringBuilder sb = new StringBuilder();

				MemberInfo reflectionMethod = sf.GetMethod();

				// Gives a line such as "   Namespace.Type.Method(String zeile, Int32 index)".
				sb.Append("   ");
			    if (reflectionMethod.DeclaringType != null) {
			        sb.Append(reflectionMethod.DeclaringType.Namespace);
			    }
			    sb.Append(".");
			    if (reflectionMethod.DeclaringType != null) {
			        sb.Append(reflectionMethod.DeclaringType.Name);
			    }
			    sb.Append(".");
				sb.Append(reflectionMethod.Name);

				// ------- Parameter (Variablen-Typ, Name) in Stacktrace aufnehmen -------
				ParameterInfo[] tmp = sf.GetMethod().GetParameters();
				sb.Append("(");
				int i = 0;
				foreach (ParameterInfo pi in tmp) {
					i++;
					if (i > 1) {
						sb.Append(", ");
					}

					sb.Append(pi.ParameterType.Name);
					sb.Append(" ");
					sb.Append(pi.Name);
				}
				sb.Append(")");
				sb.Append(Environment.NewLine);

				// ------- Erste Zeile: Dateinamen und/oder Name der ausführbaren Datei sowie die Zeilennummern
				// oder die MSIL Offsets ausgeben -------
				sb.Append("       ");

				if (string.IsNullOrEmpty(sf.GetFileName())) {
					// Without file data the assembly containing this code is named, not the
					// frame's own assembly, and the native offset is padded to five digits, for
					// example 42 becomes 00042.
					sb.Append(Path.GetFileName(Assembly.GetExecutingAssembly().Location));

					sb.Append(": JIT ");
					sb.Append($"{sf.GetNativeOffset():#00000}");
				} else {
					sb.Append(Path.GetFileName(sf.GetFileName()));
					sb.Append(": Zeile ");
					// Only the first frame with file data sets the line number used for "Fehler in
					// Zeile".
					if (_zeile == 0) {
						int tmpZeile = sf.GetFileLineNumber();
						_zeilennummer = tmpZeile.ToString(CultureInfo.InvariantCulture);
						_zeile = 1;
					}
					sb.Append($"{sf.GetFileLineNumber():#0000}");
					sb.Append(", Spalte ");
					sb.Append($"{sf.GetFileColumnNumber():#00}");

					// The IL offset is appended only when the runtime knows it.
					if (sf.GetILOffset() != StackFrame.OFFSET_UNKNOWN) {
						sb.Append(", IL ");
						sb.Append($"{sf.GetILOffset():#0000}");
					}
				}
				sb.Append(Environment.NewLine);

				return sb.ToString();
			}

		}
	}
}
