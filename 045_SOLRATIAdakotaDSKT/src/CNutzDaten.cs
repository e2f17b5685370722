using SOLRATIA.dakota.DSKT.Datensatz;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Diagnostics;

namespace SOLRATIA.dakota.DSKT;

/// <summary>
/// Holds all records read from one stream, with counters for pre-records (VOSZ) and post-records
/// (NCSZ).
/// </summary>
public class CNutzDaten
{
    // Properties
    public int AnzahlNcsz { get; private set; } = 0;
    public int AnzahlVosz { get; private set; } = 0;
    /// <summary>
    /// Never null here; the null checks below only guard against later changes.
    /// </summary>
    public List<CDatensatz> DatenSaetze { get; private set; } = [];
    public string VerarbeitungsFehler { get; private set; }
    private ArrayList DateiInhalt { get; set; } = null;
    private string ErrMsg { get; set; }

    /// <summary>
    /// Name der aufrufenden Methode (Frame 1 des Stacks), sonst "unbekannt".
    /// </summary>
    public static string GetMethodenName()
    {
        StackTrace stackTrace = new StackTrace();
        string methodenName = "unbekannt";
        try
        {
            methodenName = stackTrace.GetFrame(1).GetMethod().Name;
        }
        catch { }
        return methodenName;
    }

    /// <summary>
    /// Throws when the stream is null, empty or unreadable, so a built instance always has at least
    /// one record.
    /// </summary>
    public CNutzDaten(Stream inputStream, Encoding encoding)
    {
        try
        {
            if (inputStream == null)
            {
                throw new ArgumentException("Es wurde kein Stream angegeben!!");
            }

            ErrMsg = string.Empty;
            if (!ProcessStream(inputStream, encoding))
            {
                throw new Exception("Der Stream wurde nicht verarbeitet! " + ErrMsg);
            }
        }
        catch
        {
            // Rethrows unchanged; the try block adds nothing to the exception.
            throw;
        }
    }

    /// <summary>
    /// Verarbeitet einen Stream mit Nutzdaten
    /// </summary>
    /// <param name="inputStream">Eingabestream</param>
    /// <param name="encoding">von der Zeichenkette zu verwendende Codierung</param>
    /// <returns>true, wenn der Stream verarbeitet wurde</returns>
    public bool ProcessStream(Stream inputStream, Encoding encoding)
    {
        ErrMsg = string.Empty;
        if (inputStream == null)
        {
            throw new ArgumentException("Es wurde kein Stream angegeben!!");
        }
        bool result = true;
        VerarbeitungsFehler = string.Empty;

        // Clears old results and counters so that a second call does not add to the first.
        DatenSaetze?.Clear();
        DateiInhalt?.Clear();
        AnzahlVosz = 0;
        AnzahlNcsz = 0;
        SetKksContent(inputStream, encoding);
        // Any line error makes the whole stream fail, even when other lines were read.
        if (DatenSaetze == null || DatenSaetze.Count == 0 ||
            !string.IsNullOrWhiteSpace(ErrMsg) ||
            !string.IsNullOrWhiteSpace(VerarbeitungsFehler))
        {
            if (!string.IsNullOrWhiteSpace(ErrMsg))
            {
                // Stream-level errors come before line errors, so only the first kind is reported
                // when both are present.
                throw new Exception(ErrMsg);
            }
            if (!string.IsNullOrWhiteSpace(VerarbeitungsFehler))
            {
                throw new Exception(VerarbeitungsFehler);
            }
            // Only reached when lines exist but none became a record, which is reported as a wrong
            // format.
            ErrMsg = DateiInhalt == null || DateiInhalt.Count == 0 ?
                        "Der Stream enthält keine Nutzdaten." :
                        "Der Stream hat das falsche Format.";
            throw new Exception(ErrMsg);
        }

        return result;
    }

    /// <summary>
    /// Liefert den gewünschten Datensatz aus den Nutzdaten.
    /// </summary>
    /// <param name="zeile">der Datensatz als String</param>
    /// <param name="satzTyp">NCSZ oder VOSZ</param>
    /// <param name="zeilenNr">Zeilennummer in der Schnittstellendatei</param>
    /// <returns>der erzeugte Datensatz</returns>
    private CDatensatz GetValue(string zeile, string satzTyp, int zeilenNr)
    {
        // The empty instance only serves as a caller; GetValue returns a new object.
        return new CDatensatz(zeilenNr).GetValue(zeile, satzTyp, zeilenNr);
    }

    /// <summary>
    /// Fügt einen Datensatz der Liste der Datensätze hinzu.
    /// </summary>
    /// <param name="datensatz">der hinzuzufügende Datensatz</param>
    /// <param name="value">der Wert des hinzuzufügenden Datensatzes</param>
    /// <param name="encoding">Encoding</param>
    private void DatenSatzHinzufuegen(CDatensatz datensatz, string value, Encoding encoding)
    {
        if (datensatz != null)
        {
            // Replaces the raw line set in CDatensatz.GetValue with its re-encoded form.
            datensatz.Datensatz = SetDatensatz(value, encoding);

            switch (datensatz.SatzTyp)
            {
                case CDatensatz.DatenSatzTyp.VOSZ:
                    AnzahlVosz++;
                    // The first VOSZ in the stream goes to VOSZ1 and every later one to VOSZ2,
                    // which keeps only the latest; NCSZ works the same way.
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
    /// Erzeugt den finalen Datensatz. Die Zeile ist bereits mit dem Encoding des Streams gelesen und wird unverändert übernommen.
    /// </summary>
    /// <param name="value">der Datensatz als String</param>
    /// <param name="encoding">das Encoding des Streams; die Zeile ist damit bereits decodiert, es wird hier nicht mehr verwendet</param>
    /// <returns>der Datensatz</returns>
    private string SetDatensatz(string value, Encoding encoding)
    {
        // The StreamReader has already decoded the line with the stream encoding, so it is kept
        // as read; a blank line becomes empty.
        return string.IsNullOrWhiteSpace(value) ? string.Empty : value;
    }

    /// <summary>
    /// Liest den Stream zeilenweise ein und erzeugt aus jeder Zeile einen Datensatz.
    /// </summary>
    /// <param name="inputStream">Eingabestream</param>
    /// <param name="encoding">von der Zeichenkette zu verwendende Codierung</param>
    private void SetKksContent(Stream inputStream, Encoding encoding)
    {
        int zeilenNr = 0;
        try
        {
            // Rewinds first, so the stream must be seekable; otherwise the error is caught below
            // and stored in ErrMsg.
            inputStream.Seek(0, SeekOrigin.Begin);
            // Disposing the reader also closes the stream passed by the caller.
            using (StreamReader reader = new StreamReader(inputStream, encoding))
            {
                string zeile;
                while ((zeile = reader.ReadLine()) != null)
                {
                    // Blank lines are dropped before numbering, so zeilenNr counts non-blank
                    // lines, not physical file lines.
                    if (!string.IsNullOrWhiteSpace(zeile))
                    {
                        DateiInhalt ??= new ArrayList();
                        DateiInhalt.Add(zeile);
                    }
                }
            }

            if (DateiInhalt == null || DateiInhalt.Count == 0)
            {
                ErrMsg = "Der Stream enthält keine Nutzdaten.";
                return;
            }

            foreach (string inhalt in DateiInhalt)
            {
                zeilenNr++;
                // Lines shorter than 4 characters are skipped silently, since the record type is
                // taken from the first 4 characters.
                if (!string.IsNullOrWhiteSpace(inhalt) && inhalt.Length >= 4)
                {
                    try
                    {
                        CDatensatz datensatz = GetValue(inhalt, inhalt.Substring(0, 4), zeilenNr);
                        if (datensatz == null)
                        {
                            continue;
                        }
                        DatenSatzHinzufuegen(datensatz, inhalt, encoding);
                    }
                    catch (Exception ex)
                    {
                        if (!string.IsNullOrWhiteSpace(VerarbeitungsFehler))
                        {
                            VerarbeitungsFehler += Environment.NewLine;
                        }
                        VerarbeitungsFehler += $"Der Datensatz in Zeile {zeilenNr} konnte nicht verarbeitet werden! {ex}";
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Catches only errors outside the line loop, such as seeking or reading.
            ErrMsg = $"Fehler beim Verarbeiten des Datensatzes in Zeile {zeilenNr}! {ExceptionMsg.ExceptionToString(ex)}";
        }
    }

    /// <summary>
    /// Formats an exception with its inner exceptions, details and stack trace for the error text.
    /// </summary>
    private static class ExceptionMsg
    {
        // Variablen ********************************************************
        private static int zeile = 0;
        private static string zeilennummer = "";

        // Methoden *****************************************************
        /// <summary>
        /// Konvertiert eine Exception in einen String. Hintergrund ist das Schließen der Dateien Exceptions verwirft.
        /// </summary>
        /// <param name="objException">die zu konvertierende Exception</param>
        /// <returns>die Exception als formatierter Text</returns>
        internal static string ExceptionToString(Exception objException)
        {
            // Reset on each call, including the recursive one for the inner exception.
            zeile = 0;
            zeilennummer = "";

            StringBuilder strErrorMsg = new StringBuilder();

            //String mit Steuerzeichen
            strErrorMsg.Append(Environment.NewLine);
            if (objException.InnerException != null)
            {
                strErrorMsg.Append("(Inner Exception)");
                strErrorMsg.Append(Environment.NewLine);
                // Inner exceptions are formatted first, so the deepest cause appears at the top.
                strErrorMsg.Append(ExceptionToString(objException.InnerException));
                strErrorMsg.Append(Environment.NewLine);
                strErrorMsg.Append("(Outer Exception)");
                strErrorMsg.Append(Environment.NewLine);
            }

            // Quelle
            try
            {
                strErrorMsg.Append("Quelle: " + objException.Source);
            }
            catch (Exception ex)
            {
                strErrorMsg.Append(ex.Message);
            }
            strErrorMsg.Append(Environment.NewLine);

            // Typ
            strErrorMsg.Append("Typ: ");
            try
            {
                strErrorMsg.Append(objException.GetType().FullName);
            }
            catch (Exception ex)
            {
                strErrorMsg.Append(ex.Message);
            }
            strErrorMsg.Append(Environment.NewLine);

            // Nachricht
            strErrorMsg.Append("Nachricht: ");
            try
            {
                strErrorMsg.Append(objException.Message);
            }
            catch (Exception ex)
            {
                strErrorMsg.Append(ex.Message);
            }
            strErrorMsg.Append(Environment.NewLine);

            // Thread
            strErrorMsg.Append("Thread ID: ");
            try
            {
                strErrorMsg.Append(Environment.CurrentManagedThreadId);
            }
            catch (Exception ex)
            {
                strErrorMsg.Append(ex.Message);
            }
            strErrorMsg.Append(Environment.NewLine);

            // Methode
            strErrorMsg.Append("Fehler in Methode: ");
            try
            {
                strErrorMsg.Append(objException.TargetSite?.Name);
            }
            catch (Exception ex)
            {
                strErrorMsg.Append(ex.Message);
            }
            strErrorMsg.Append(Environment.NewLine);

            // Zeile
            strErrorMsg.Append("Fehler in Zeile: ");
            try
            {
                // Marker replaced before return with the first source line number found in the
                // stack trace.
                strErrorMsg.Append("XXXXXXXX");   // Platzhalter für Zeile, wird vor return ersetzt
            }
            catch (Exception ex)
            {
                strErrorMsg.Append(ex.Message);
            }
            strErrorMsg.Append(Environment.NewLine);

            try
            {
                string stackTrace = EnhancedStackTrace(objException);
                strErrorMsg.Append(stackTrace);
            }
            catch (Exception ex)
            {
                strErrorMsg.Append(ex.Message);
            }

            strErrorMsg.Append(Environment.NewLine);

            // Each inner call replaces its own marker, so the outer text only shows the outer
            // exception's line; without debug info the line stays empty.
            return strErrorMsg.ToString().Replace("XXXXXXXX", zeilennummer);
        }

        /// <summary>
        /// Erstellt einen formatierten Stacktrace zu einer übergebenen Exception, 
        /// ohne die Trace Ausgaben aus der Klasse dBug. 
        /// Verwendet die Klassen StackTrace und StackFrame auf der Ausgabe der StackFrames mit 
        /// StackFrameToString() zuzugreifen. 
        /// </summary>
        /// <param name="objException">The exception</param>
        /// <returns>Der formatierte Stacktrace</returns>
        private static string EnhancedStackTrace(Exception objException)
        {
            return EnhancedStackTrace(new StackTrace(objException, true));
        }

        /// <summary>
        /// Erstellt einen formatierten Stacktrace, ohne die Trace Ausgaben aus der Klasse dBug. 
        /// Verwendet die Klassen StackTrace und StackFrame auf der Ausgabe der StackFrames mit 
        /// StackFrameToString() zuzugreifen. 
        /// </summary>
        /// <param name="objStackTrace">The stack trace.</param>
        /// <param name="strSkipClassName">Name of the string skip class.</param>
        /// <returns>Der formatierte Stacktrace</returns>
        private static string EnhancedStackTrace(StackTrace objStackTrace, string strSkipClassName = "")
        {
            int intCounter = 0;

            StringBuilder sb = new StringBuilder();

            sb.Append(Environment.NewLine);
            sb.Append("---------- Stack Trace ----------");
            sb.Append(Environment.NewLine);

            // Stackframes holen
            for (intCounter = 0; intCounter <= objStackTrace.FrameCount - 1; intCounter++)
            {
                StackFrame stackFrame = objStackTrace.GetFrame(intCounter);

                // Ignorieren bestimmter Klassen, z.B. dBug. 
                if (stackFrame?.GetMethod()?.DeclaringType == null ||
                    string.IsNullOrWhiteSpace(strSkipClassName) ||
                    stackFrame.GetMethod().DeclaringType.Name.IndexOf(strSkipClassName, StringComparison.InvariantCultureIgnoreCase) <= -1)
                {
                    sb.Append(StackFrameToString(stackFrame));
                }
            }

            sb.Append(Environment.NewLine);
            return sb.ToString();
        }

        /// <summary>
        /// formatiert einen einzelnen Stackframe.
        /// </summary>
        /// <param name="sf">der Stackframe</param>
        /// <returns>formatierte Darstellung des Stackframes</returns>
        private static string StackFrameToString(StackFrame sf)
        {
            if (sf == null) return string.Empty;

            StringBuilder sb = new StringBuilder();
            var method = sf?.GetMethod();

            // Erstellt die Textzeile
            sb.Append("   ");

            if (method?.DeclaringType != null)
                sb.Append(method.DeclaringType.Namespace);
            sb.Append('.');
            if (method?.DeclaringType != null)
                sb.Append(method.DeclaringType.Name);
            sb.Append('.');
            sb.Append(method?.Name);

            ParameterInfo[] objParameters = sf?.GetMethod()?.GetParameters();
            if (objParameters != null)
            {
                sb.Append('(');
                int intCounter = 0;
                foreach (ParameterInfo objParameter in objParameters)
                {
                    intCounter++;
                    if (intCounter > 1) sb.Append(", ");
                    sb.Append(objParameter.ParameterType.Name);
                    sb.Append(' ');
                    sb.Append(objParameter.Name);
                }
                sb.Append(')');
                sb.Append(Environment.NewLine);
            }
            sb.Append("       ");

            // Datei holen
            if (string.IsNullOrWhiteSpace(sf?.GetFileName()))
            {
                sb.Append(Path.GetFileName(Assembly.GetExecutingAssembly().Location));
                sb.Append(": JIT ");
                sb.Append($"{sf?.GetNativeOffset():#00000}");
            }
            else
            {
                sb.Append(Path.GetFileName(sf.GetFileName()));
                sb.Append(": Zeile ");
                // Only the first frame with a file name sets the line number used by the marker.
                if (zeile == 0)
                {
                    zeilennummer = sf.GetFileLineNumber().ToString(CultureInfo.InvariantCulture);
                    zeile = 1;
                }
                sb.Append($"{sf.GetFileLineNumber():#0000}"); //Zeile::4 Stellen mit führender Null
                sb.Append(", Spalte ");
                sb.Append($"{sf.GetFileColumnNumber():#00}");
                if (sf.GetILOffset() != -1)
                {
                    sb.Append(", IL ");
                    sb.Append($"{sf.GetILOffset():#0000}");
                }
            }
            sb.Append(Environment.NewLine);
            return sb.ToString();
        }
    }

    public delegate void TraceDelegate(short traceLevel, string message, params object[] args);
}
