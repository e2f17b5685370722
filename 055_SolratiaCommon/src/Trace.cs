using System;

using NORBEMEX.Trace;

namespace Solratia.Common {
    using System;

    /// <summary>
    /// 	Indicates that the marked method builds string by format pattern and (optional) arguments. Parameter, which contains format string, should be given in constructor. The format string should be in <see cref="string.Format(IFormatProvider,string,object[])" />
    /// 	-like form
    /// 
    /// <para>
    /// 	Usage example:
    /// </para>
    /// 
    /// </summary>
    /// <code>
    /// <para>
    /// 	<![CDATA[
    /// [StringFormatMethod("message")]
    /// void ShowError(string message, params object[] args) { /* do something */ }
    /// 
    /// void Foo() {
    ///   ShowError("Failed: {0}"); // Warning: Non-existing argument in format string
    /// }
    /// 
    /// ]]>
    /// </para>
    /// </code>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method |
                    AttributeTargets.Property | AttributeTargets.Delegate)]
    sealed class StringFormatMethodAttribute : Attribute
    {        
        /// <summary>
        /// The name must match a parameter of the marked method so format strings can be checked
        /// against their arguments at the call site.
        /// </summary>
        public StringFormatMethodAttribute([NotNull] string formatParameterName) {
            FormatParameterName = formatParameterName;
        }

        [NotNull]
        public string FormatParameterName { get; private set; }
    }
    /// <summary>
    /// Statische Hilfsklasse für das Tracing
    /// </summary>
    public static class Trace {
        /// <summary>
        /// Einstellung, um das Tracing standardmässig zu aktivieren oder zu deaktivieren
        /// </summary>
        public static bool Enabled { get; set; }
        /// <summary>
        /// Klasse initialisieren - ruft die intern Initialisierung auf.
        /// </summary>
        public static void InitialisiereTrace(string programName, string traceFile) {
            NORBEMEX.Trace.Trace.Initialisieren(programName, traceFile);
            // Must run after Initialisieren so the level set here applies to the freshly
            // initialised trace; later changes to Tracelevel take effect only on the next Info,
            // Warn or Error call.
            NORBEMEX.Trace.Trace.TraceLevel = Tracelevel;
        }

        /// <summary>
        /// Tracelevel, welches alle Tracemeldungen, die ein höheres Level haben, ausgibt
        /// </summary>
        public static Tracelevel Tracelevel { get; set; } = Tracelevel.Info;
        #region Trace-Funktionen
        /// <summary>
        /// Debugausgabe - wird in Version 1.0.0.0 noch nicht umgesetzt.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="variables"></param>
        [StringFormatMethod("text")]
        public static void Debug(string text, params object[] variables) {
        }
        /// <summary>
        /// Tracing mit Level INFO
        /// </summary>
        /// <param name="text"></param>
        /// <param name="variables"></param>
        [StringFormatMethod("text")]
        public static void Info(string text, params object[] variables) {
            // When Enabled is false the message is not even formatted, so disabled info tracing
            // costs only this check.
            if (Enabled) {
                string traceText = FormatText(text, variables);
                // The level is pushed on every call because Tracelevel can be changed after
                // InitialisiereTrace; without this the underlying trace keeps the value copied at
                // initialisation.
                NORBEMEX.Trace.Trace.TraceLevel = Tracelevel;
                NORBEMEX.Trace.Trace.Info(traceText);                
            }
        }
        /// <summary>
        /// Tracing mit Level WARNUNG
        /// </summary>
        /// <param name="text"></param>
        /// <param name="variables"></param>
        [StringFormatMethod("text")]
        public static void Warn(string text, params object[] variables) {
            if (Enabled) {
                string traceText = FormatText(text, variables);
                NORBEMEX.Trace.Trace.TraceLevel = Tracelevel;
                NORBEMEX.Trace.Trace.Warnung(traceText);
            }
        }
        /// <summary>
        /// Tracing mit Level FEHLER
        /// </summary>
        /// <param name="text"></param>
        /// <param name="variables"></param>
        [StringFormatMethod("text")]
        public static void Error(string text, params object[] variables) {            
            string traceText = FormatText(text, variables);

            // Unlike Info and Warn, errors are written regardless of Enabled; only the level set
            // on the underlying trace decides whether they appear.
            NORBEMEX.Trace.Trace.TraceLevel = Tracelevel;
            NORBEMEX.Trace.Trace.Fehler(traceText);
        }
        /// <summary>
        /// Tracing mit Level STATUS
        /// </summary>
        /// <param name="text"></param>
        /// <param name="variables"></param>
        [StringFormatMethod("text")]
        public static void System(string text, params object[] variables) {
            // Status output ignores Enabled and does not resync the level, so it uses whatever
            // level was last pushed to the underlying trace.
            NORBEMEX.Trace.Trace.Status(FormatText(text, variables));
        }
        #endregion
        #region private Hilfsfunktionen
        /// <summary>
        /// TraceText-Objecte werden in string geparst.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="variables"></param>
        /// <returns></returns>
        private static string FormatText(string text, object[] variables) {
            // Any exception from formatting, such as a placeholder index beyond the argument count
            // or a malformed brace, is swallowed and the raw format string is traced instead, so a
            // bad message never throws from a trace call.
            try {
                return string.Format(Constant.FormatProvider, text, variables);
            } catch {
                return text;
            }
        }
        #endregion
    }
}
