/*
 * Reads a stream of Nutzdaten into a list of CDatensatz records and reports problems as
 * exceptions. ProcessStream clears earlier results and trial-parses the first nodes to decide
 * whether the stream is XML. It then either turns the whole XML document into one SVTOAG record or
 * splits plain text into lines whose first four characters select the record type. Both paths pass
 * records to DatenSatzHinzufuegen, which stores the source text, counts VOSZ and NCSZ records and
 * fills DatenSaetze. Fatal and per-line errors are collected separately, and ProcessStream turns
 * either, or an empty result, into an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Solratia.svnet.Datensatz;

namespace Solratia.svnet
{
    public class CNutzDaten
    {
        /// <summary>
        /// Signature for a trace callback: a level, a format string and its arguments; the instance
        /// keeps the delegate passed to either constructor in _trace.
        /// </summary>
        public delegate void TraceDelegate(short traceLevel, String message, params object[] args);
        readonly TraceDelegate _trace;

        /// <summary>
        /// Returns the name of the method that called it, taken from stack frame 1 (frame 0 is this
        /// method itself); if that frame cannot be read, the caught exception leaves the default
        /// "unbekannt".
        /// </summary>
        public static string GetMethodenName( )
        {
            // StackTrace instanziieren
            StackTrace st = new StackTrace( );
            // inhalt füllen
            String sName = "unbekannt";
            // try catch für den fall, dass keine initiale methode existiert immer um 1 geht es hoch im stack, somit 0 = aktuelle methode
            try
            {
                sName = st.GetFrame( 1 ).GetMethod( ).Name;
                // st.GetFrame( 1 ).GetMethod() gibt die methodeninfo als object zurück und danach fragt man nach dem namen
            }
            catch
            { }

            // zurückliefern
            return sName;
        }

        /// <summary>
        /// Builds an instance without reading anything; ProcessStream must be called afterwards to
        /// fill DatenSaetze.
        /// </summary>
        public CNutzDaten(TraceDelegate trace)
        {
            _trace = trace;
            ErrMsg = String.Empty;
            return;
        }

        /// <summary>
        /// Processes the stream at once via ProcessStream; a null stream gives an
        /// ArgumentException, and every exception from processing reaches the caller unchanged,
        /// since the catch block only rethrows.
        /// </summary>
        public CNutzDaten(TraceDelegate trace, System.IO.Stream inputStream, System.Text.Encoding encoding)
        {
            try
            {
                if (null == inputStream)
                {
                    throw new System.ArgumentException("Es wurde kein Stream angegeben!!");
                }
                _trace = trace;
                ErrMsg = String.Empty;

                if (!ProcessStream(inputStream, encoding))
                {
                    throw new System.Exception("Der Stream wurde nicht verarbeitet! " + ErrMsg);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true whenever it returns, because every failure is reported by throwing. The
        /// stream must support seeking, since detection and the line reader both seek to position
        /// 0.
        /// </summary>
        public bool ProcessStream(System.IO.Stream inputStream, System.Text.Encoding encoding)
        {
            ErrMsg = String.Empty;

            if (null == inputStream)
            {
                throw new System.ArgumentException("Es wurde kein Stream angegeben!!");
            }

            bool results = true;
            VerarbeitungsFehler = String.Empty;

            // DatenSaetze, AnzahlVosz, AnzahlNcsz and DateiInhalt are reset here, so a second call
            // on the same instance starts from an empty state.
            if (null != DatenSaetze)
            {
                DatenSaetze.Clear();
            }
            AnzahlVosz = 0;
            AnzahlNcsz = 0;
            DateiInhalt = null;

            if (IsXmlContent(inputStream, encoding))
            {
                SetXmlContent(inputStream, encoding);
            }
            else
            {
                SetKksContent(inputStream, encoding);
            }

            // Precedence: a fatal ErrMsg wins over the collected per-line errors, and only when
            // both are blank does an empty result become an error; so one bad line fails the whole
            // call even if other records were read.
            if (DatenSaetze == null || DatenSaetze.Count == 0 || !String.IsNullOrEmpty(ErrMsg) || !String.IsNullOrWhiteSpace(VerarbeitungsFehler))
            {
                if (!String.IsNullOrWhiteSpace(ErrMsg))
                {
                    throw new System.Exception(ErrMsg);
                }
                if (!String.IsNullOrWhiteSpace(VerarbeitungsFehler))
                {
                    throw new System.Exception(VerarbeitungsFehler);
                }
                // The message depends on whether any text lines were collected into DateiInhalt;
                // lines that were read but produced no record, for example all shorter than four
                // characters, give the wrong-format message.
                ErrMsg = (DateiInhalt == null || DateiInhalt.Count == 0) ? "Der Stream enthält keine Nutzdaten." : "Der Stream hat das falsche Format.";
                throw new System.Exception(ErrMsg);
            }

            return results;
        }

        /// <summary>
        /// The stream counts as XML as long as reading its first nodes throws nothing; any
        /// exception, typically an XmlException on plain text, selects the line format. With
        /// XmlResolver set to null the reader resolves no external resources during this check.
        /// </summary>
        private static bool IsXmlContent(System.IO.Stream inputStream, System.Text.Encoding encoding)
        {
            inputStream.Seek(0, System.IO.SeekOrigin.Begin);

            try
            {
                // XML-Inhalt erkennen, indem die ersten Knoten gelesen werden.
                System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new System.IO.StreamReader(inputStream, encoding)) { Namespaces = false, XmlResolver = null };
                int i = 0;
                // Read runs before the count test, so up to six Read calls are made: after the
                // fifth increment i is 5, and a sixth Read still runs before i < 5 ends the loop.
                while (reader.Read() && i < 5)
                {
                    ++i;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Works in two passes: first every non-empty line is collected into DateiInhalt, then each
        /// collected line is turned into a record. A failure inside one line is appended to
        /// VerarbeitungsFehler and the loop goes on; a failure outside the per-line try sets ErrMsg
        /// instead.
        /// </summary>
        private void SetKksContent(System.IO.Stream inputStream, System.Text.Encoding encoding)
        {
            int diffLesenZeile = 0;
            try
            {
                inputStream.Seek(0, System.IO.SeekOrigin.Begin);

                // Nutzdaten aus dem Stream holen
                var reader = new System.IO.StreamReader(inputStream, encoding);
                string content;
                while (null != (content = reader.ReadLine()))
                {
                    if (String.IsNullOrEmpty(content))
                    {
                        continue;
                    }

                    if (DateiInhalt == null)
                    {
                        DateiInhalt = new ArrayList( );
                    }
                    DateiInhalt.Add( content );
                }

                // Anhand des Zeileninhaltes Facharten-Datensatz-Objekt bilden
                foreach (string zeile in DateiInhalt)
                {
                    ++diffLesenZeile;

                    // Lines of fewer than four characters cannot hold the type code and are
                    // skipped, but they still advance the line counter.
                    if (String.IsNullOrEmpty(zeile) || zeile.Length < 4)
                    {
                        // Zeile ist nicht gültig
                        continue;
                    }

                    try
                    {
                        // The first four characters are the record type code handed to CDatensatz;
                        // a null result means the line yields no record and is passed over without
                        // an error.
                        CDatensatz values = GetValue(zeile, zeile.Substring(0, 4), diffLesenZeile);
                        if (null == values)
                        {
                            continue;
                        }

                        DatenSatzHinzufuegen(values, zeile, encoding);
                    }
                    catch (Exception ex)
                    {
                        if (!String.IsNullOrEmpty(VerarbeitungsFehler))
                        {
                            VerarbeitungsFehler += System.Environment.NewLine;
                        }

                        VerarbeitungsFehler += String.Format("Der Datensatz in Zeile {0} konnte nicht verarbeitet werden! {1}", diffLesenZeile, ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // diffLesenZeile holds the number of the line being processed when the failure
                // happened, or 0 if it happened before the second pass began.
                ErrMsg = String.Format("Fehler beim Verarbeiten des Datensatzes in Zeile {0}! {1}", diffLesenZeile, ExceptionMsg.ExceptionToString(ex));
            }
        }

        /// <summary>
        /// The whole XML document becomes a single record of type SVTOAG: ReadXml returns the
        /// parsed content for its SVTOAG property and hands back the raw XML text through xml,
        /// which DatenSatzHinzufuegen stores as the record's text. Any exception sets ErrMsg before
        /// a record is added.
        /// </summary>
        private void SetXmlContent(System.IO.Stream inputStream, System.Text.Encoding encoding)
        {
            try
            {
                NutzdatenXml nutzdaten = new NutzdatenXml();
                
                string xml;
                CDatensatz saetze = new CDatensatz
                {
                    SVTOAG = nutzdaten.ReadXml(inputStream, encoding, out xml),
                    SatzTyp = CDatensatz.DatenSatzTyp.SVTOAG
                };

                DatenSatzHinzufuegen(saetze, xml, encoding);
            }
            catch (Exception ex)
            {
                ErrMsg = "Fehler beim Verarbeiten des XML-Streams! " + ExceptionMsg.ExceptionToString(ex);
            }
        }

        /// <summary>
        /// Numbers of VOSZ and NCSZ records in the stream last processed, raised in
        /// DatenSatzHinzufuegen.
        /// </summary>
        public int AnzahlVosz { get; private set; }
        public int AnzahlNcsz { get; private set; }
        
        private static CDatensatz GetValue(string zeile, string satzTyp, int zeilenNr)
        {
            CDatensatz ds = new CDatensatz(zeilenNr);
            return ds.GetValue(zeile, satzTyp, zeilenNr);
        }

        /// <summary>
        /// ErrMsg holds an error that stopped parsing altogether; VerarbeitungsFehler collects
        /// failures of single lines. ProcessStream clears both at the start and throws if either is
        /// set at the end.
        /// </summary>
        private string ErrMsg { get; set; }
        public string VerarbeitungsFehler { get; private set; }
        private ArrayList DateiInhalt { get; set; }

        /// <summary>
        /// The list object is never replaced, only cleared and refilled, so a reference taken by a
        /// caller shows the contents of the latest call.
        /// </summary>
        public readonly List< CDatensatz > DatenSaetze = new List< CDatensatz >();

        /// <summary>
        /// Produces a loggable form of a value: marker strings for null and for whitespace-only
        /// text, otherwise at most the first 1024 characters, so a 3000-character line is cut to
        /// 1024.
        /// </summary>
        private static string GetData(string value)
        {
            if (value == null)
            {
                return ">NULL<";
            }
            if (string.IsNullOrWhiteSpace(value))
            {
                return ">LEER<";
            }
            return value.Substring(0, Math.Min(value.Length, 1024));
        }

        /// <summary>
        /// Null records are ignored. The first VOSZ record gets its VOSZ data copied into VOSZ1 and
        /// every later one into VOSZ2, and NCSZ likewise; records VOSZ, NCSZ, VOSZ give VOSZ1 on
        /// the first, NCSZ1 on the second and VOSZ2 on the third. Other types are only stored.
        /// </summary>
        private void DatenSatzHinzufuegen(CDatensatz datensatz, string value, System.Text.Encoding encoding)
        {
            if (datensatz != null)
            {
                // Stores the source text (one line, or the whole XML) on the record before it is
                // counted and added.
                datensatz.Datensatz = SetDatensatz(value, encoding);

                switch (datensatz.SatzTyp)
                {
                    case CDatensatz.DatenSatzTyp.VOSZ:
                        AnzahlVosz++;
                        if (AnzahlVosz == 1)
                        {
                            datensatz.VOSZ1 = datensatz.VOSZ;
                        }
                        else
                        {
                            datensatz.VOSZ2 = datensatz.VOSZ;
                        }
                        break;
                    case CDatensatz.DatenSatzTyp.NCSZ:
                        AnzahlNcsz++;
                        if (AnzahlNcsz == 1)
                        {
                            datensatz.NCSZ1 = datensatz.NCSZ;
                        }
                        else
                        {
                            datensatz.NCSZ2 = datensatz.NCSZ;
                        }
                        break;
                }

                DatenSaetze.Add(datensatz);
            }
        }

        /// <summary>
        /// The text has already been decoded with the input encoding and is stored unchanged, so
        /// non-ASCII characters are kept whatever the input encoding.
        /// </summary>
        private string SetDatensatz(string value, System.Text.Encoding encoding)
        {
            // Whitespace-only content is stored as an empty string.
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            return value;
        }

        /// <summary>
        /// The static fields zeile and zeilennummer carry a source line number between methods:
        /// ExceptionToString clears them, StackFrameToString sets them from the first frame that
        /// has a file name, and the placeholder written under "Fehler in Zeile" is replaced with
        /// that number at the very end.
        /// </summary>
        private static class ExceptionMsg
        {
            private static int zeile;
            private static string zeilennummer = "";


            /// <summary>
            /// Erstellt aus den Informationen einer Exception eine Defaultfehlermeldung
            /// </summary>
            /// <param name="objException">Exceptionobjekt dessen Infos in einen String gebracht werden sollen</param>
            /// <returns>Alle Informationen des Exceptionobjekt in einem String zusammengefasst</returns>
            internal static string ExceptionToString(Exception objException)
            {
                zeile = 0;
                zeilennummer = string.Empty;
                System.Text.StringBuilder sbExceptionFormat = new System.Text.StringBuilder();
                sbExceptionFormat.Append(System.Environment.NewLine);

                // Inner exceptions are formatted first, recursively, so a chain prints innermost
                // first, each outer level following an "(Outer Exception)" header. The recursive
                // call also resets and may set the shared line fields.
                if (objException.InnerException != null)
                {
                    sbExceptionFormat.Append("(Inner Exception)");
                    sbExceptionFormat.Append(System.Environment.NewLine);
                    sbExceptionFormat.Append(ExceptionToString(objException.InnerException));

                    sbExceptionFormat.Append(System.Environment.NewLine);

                    sbExceptionFormat.Append("(Outer Exception)");
                    sbExceptionFormat.Append(System.Environment.NewLine);
                }

                // Each property read sits in its own try, so a failing getter puts its message
                // into the text instead of ending the report.
                try
                {
                    sbExceptionFormat.Append("Quelle: " + objException.Source);
                }
                catch (Exception ex)
                {
                    sbExceptionFormat.Append(ex.Message);
                }
                sbExceptionFormat.Append(System.Environment.NewLine);
                sbExceptionFormat.Append("Typ: ");

                try
                {
                    sbExceptionFormat.Append(objException.GetType().FullName);
                }
                catch (Exception ex)
                {
                    sbExceptionFormat.Append(ex.Message);
                }
                sbExceptionFormat.Append(System.Environment.NewLine);
                sbExceptionFormat.Append("Nachricht: ");

                try
                {
                    sbExceptionFormat.Append(objException.Message);
                }
                catch (Exception ex)
                {
                    sbExceptionFormat.Append(ex.Message);
                }
                sbExceptionFormat.Append(System.Environment.NewLine);
                sbExceptionFormat.Append("Thread ID: ");

                try
                {
                    sbExceptionFormat.Append(System.Threading.Thread.CurrentThread.ManagedThreadId);
                }
                catch (Exception ex)
                {
                    sbExceptionFormat.Append(ex.Message);
                }
                sbExceptionFormat.Append(System.Environment.NewLine);
                sbExceptionFormat.Append("Fehler in Methode: ");

                try
                {
                    // If TargetSite is null, the catch writes the message of the resulting
                    // exception instead of a method name.
                    sbExceptionFormat.Append(objException.TargetSite.Name);
                }
                catch (Exception ex)
                {
                    sbExceptionFormat.Append(ex.Message);
                }
                sbExceptionFormat.Append(System.Environment.NewLine);
                sbExceptionFormat.Append("Fehler in Zeile: ");

                try
                {
                    // The line number is not known until the stack trace below has been walked, so
                    // it is filled in by the Replace in the return statement; it stays empty if no
                    // frame had file information.
                    sbExceptionFormat.Append("XXXXXXXX");
                }
                catch (Exception ex)
                {
                    sbExceptionFormat.Append(ex.Message);
                }
                sbExceptionFormat.Append(System.Environment.NewLine);

                try
                {
                    string strStackTrace = EnhancedStackTrace(objException);
                    sbExceptionFormat.Append(strStackTrace);
                }
                catch (Exception ex)
                {
                    sbExceptionFormat.Append(ex.Message);
                }
                sbExceptionFormat.Append(System.Environment.NewLine);
                return sbExceptionFormat.ToString().Replace("XXXXXXXX", zeilennummer);
            }

            private static string EnhancedStackTrace(Exception objException)
            {
                // Passing true requests file, line and column data, which is present only when
                // symbol files are available; the empty skip name keeps every frame.
                return EnhancedStackTrace(new StackTrace(objException, true), "");
            }

            /// <summary>
            /// Builds a "Stack Trace" block with one entry per frame; a frame is left out when its
            /// declaring type's name contains strSkipClassName, compared ignoring case.
            /// </summary>
            private static string EnhancedStackTrace(StackTrace objStackTrace, string strSkipClassName = "")
            {
                System.Text.StringBuilder sbString = new System.Text.StringBuilder();
                sbString.Append(System.Environment.NewLine);
                sbString.Append("---------- Stack Trace ----------");
                sbString.Append(System.Environment.NewLine);

                System.Diagnostics.StackFrame objStackFrame = default(System.Diagnostics.StackFrame);

                int i = 0;
                for (i = 0; i <= objStackTrace.FrameCount - 1; i++)
                {
                    objStackFrame = objStackTrace.GetFrame(i);
                    System.Reflection.MethodBase objMethodBase = objStackFrame.GetMethod();

                    if (objMethodBase.DeclaringType != null && !string.IsNullOrEmpty(strSkipClassName))
                    {
                        if (objMethodBase.DeclaringType.Name.IndexOf(strSkipClassName, StringComparison.OrdinalIgnoreCase) > -1)
                        {
                            continue;
                        }
                    }
                    sbString.Append(StackFrameToString(objStackFrame));
                }

                sbString.Append(System.Environment.NewLine);

                return sbString.ToString();
            }

            /// <summary>
            /// Renders one frame as two lines: namespace, type, method and "Type name" parameter
            /// pairs, then the location. Without a file name it shows the executing assembly's file
            /// name and the native offset padded to five digits (123 becomes 00123); otherwise the
            /// source file with the line padded to four digits, the column to two and the IL offset
            /// when known, e.g. "Zeile 0042, Spalte 07, IL 0012".
            /// </summary>
            private static string StackFrameToString(System.Diagnostics.StackFrame sf)
            {
                var sbStackFrame = new System.Text.StringBuilder();
                System.Reflection.MethodBase objMethodBase = sf.GetMethod();
                sbStackFrame.Append("   ");

                if (objMethodBase.DeclaringType != null)
                {
                    sbStackFrame.Append(objMethodBase.DeclaringType.Namespace);
                }

                sbStackFrame.Append(".");

                if (objMethodBase.DeclaringType != null)
                {
                    sbStackFrame.Append(objMethodBase.DeclaringType.Name);
                }

                sbStackFrame.Append(".");
                sbStackFrame.Append(objMethodBase.Name);

                var objParameters = sf.GetMethod().GetParameters();
                sbStackFrame.Append("(");
                int j = 0;

                foreach (var objParameter in objParameters)
                {
                    j++;

                    if (j > 1)
                    {
                        sbStackFrame.Append(", ");
                    }

                    sbStackFrame.Append(objParameter.ParameterType.Name);
                    sbStackFrame.Append(" ");
                    sbStackFrame.Append(objParameter.Name);
                }

                sbStackFrame.Append(")");
                sbStackFrame.Append(System.Environment.NewLine);
                sbStackFrame.Append("       ");

                if (string.IsNullOrEmpty(sf.GetFileName()))
                {
                    sbStackFrame.Append(System.IO.Path.GetFileName(System.Reflection.Assembly.GetExecutingAssembly().Location));
                    sbStackFrame.Append(": JIT ");
                    sbStackFrame.Append(string.Format("{0:#00000}", sf.GetNativeOffset()));
                }
                else
                {
                    sbStackFrame.Append(System.IO.Path.GetFileName(sf.GetFileName()));
                    sbStackFrame.Append(": Zeile ");

                    // Only the first frame with a file name since the last reset sets
                    // zeilennummer; zeile = 1 marks it as taken, so later frames leave it alone.
                    if (zeile == 0)
                    {
                        zeilennummer = sf.GetFileLineNumber().ToString(System.Globalization.CultureInfo.InvariantCulture);
                        zeile = 1;
                    }

                    sbStackFrame.Append(string.Format("{0:#0000}", sf.GetFileLineNumber()));
                    sbStackFrame.Append(", Spalte ");
                    sbStackFrame.Append(string.Format("{0:#00}", sf.GetFileColumnNumber()));

                    // GetILOffset returns -1 when the offset is unknown, and the IL part is then
                    // left out.
                    if (sf.GetILOffset() != -1)
                    {
                        sbStackFrame.Append(", IL ");
                        sbStackFrame.Append(string.Format("{0:#0000}", sf.GetILOffset()));
                    }
                }

                sbStackFrame.Append(System.Environment.NewLine);
                return sbStackFrame.ToString();
            }

        }
    }
}
