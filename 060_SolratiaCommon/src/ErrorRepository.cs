using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Solratia.Common.Enumeration;
using Solratia.Common.Tracing;

namespace Solratia.Common {

    /// <summary>
    /// Repository fuer Fehlermeldungen
    /// </summary>
    public static class ErrorRepository {

        /// <summary>
        /// Column positions in a semicolon-separated line. Column 5 is never read.
        /// </summary>
        private const int INDEX_PART = 0;
        private const int INDEX_MODUL = 1;
        private const int INDEX_ENUM = 2;
        private const int INDEX_ERRORTYPE = 3;
        private const int INDEX_MAILCATEGORY = 4;
        private const int INDEX_MESSAGE = 6;
        private const int INDEX_HELP = 7;

        /// <summary>
        /// A line needs at least 8 fields, so indices 0 to 7 exist. The help text is still only
        /// read when there are more than 8 fields.
        /// </summary>
        private const int MIN_COUNT_FIELDS = 8;

        /// <summary>
        /// Liste mit den Fehlern
        /// </summary>
        private static Dictionary<eErrorCode, Error> _errorMessages;

        /// <summary>
        /// Fehlermeldung auf basis des Fehlercodes und deren Variable holen <para />
        /// Falls Code nicht gefunden wird, dann wird null zurueck gegeben!
        /// </summary>
        /// <param name="code">Fehlercode</param>
        /// <param name="variables">Variablen fuer den Fehlercode</param>
        /// <returns>Fehlermeldung</returns>
        public static Error GetError(eErrorCode code, params object[] variables) {

            // This is null until SetErrorMessages has run, so lookups before loading give null
            // rather than throwing.
            if (_errorMessages == null) {
                return null;
            }

            Error errorFromDic;
            _errorMessages.TryGetValue(code, out errorFromDic);

            if (errorFromDic == null) {
                return null;
            }

            // A fresh instance is returned, so a caller changing the result never changes the
            // cached catalogue entry.
            return new Error {
                Part = errorFromDic.Part,
                Modul = errorFromDic.Modul,
                ErrorCode = errorFromDic.ErrorCode,
                ErrorHelp = errorFromDic.ErrorHelp,
                ErrorType = errorFromDic.ErrorType,
                MailCategory = errorFromDic.MailCategory,
                ErrorText = GetFormattedErrorText(code, errorFromDic.ErrorText, variables)
            };
        }

        /// <summary>
        /// Initialisierung des Repository
        /// </summary>
        /// <param name="fileErrorCodes">Datei fuer Fehlermeldungen</param>
        /// <exception cref="FileNotFoundException">Wenn die Datei fuer die Fehlermeldungen nicht existiert</exception>
        public static void SetErrorMessages(string fileErrorCodes) {

            if (!File.Exists(fileErrorCodes)) {
                throw new FileNotFoundException(string.Format(Constant.FormatProvider, "Die Datei '{0}' wurde nicht gefunden. Das Programm kann nicht ausgeführt werden." +
                                                                                        "\r\n\nFühren Sie eine Reparaturinstallation aus, um das Problem zu beheben." +
                                                                                        "" + System.IO.Path.GetFullPath(Constant.FILE_ERROR_CODES), fileErrorCodes));
            }

            // The old catalogue is replaced before reading. If reading throws partway, the entries
            // added so far stay in place.
            _errorMessages = new Dictionary<eErrorCode, Error>();
            FileStream fileStream = null;

            try {

                fileStream = File.Open(fileErrorCodes, FileMode.Open, FileAccess.Read);
                // On .NET Framework, Encoding.Default is the system ANSI code page, so the file
                // must be saved in that encoding.
                using (var streamReader = new StreamReader(fileStream, Encoding.Default)) {

                    // #851: an dieser Stelle macht die FileStream.Dispose() im finally-Block keinen Sinn mehr,
                    // da der StreamReader jetzt für das Freigeben des FileStreams zuständig ist.
                    fileStream = null;

                    // Lines that are too short or have no known code are skipped without notice.
                    while (!streamReader.EndOfStream) {

                        var line = streamReader.ReadLine();
                        if (line != null) {
                            CreateErrorFromLine(line);
                        }
                    }
                }
            }
            finally {
                fileStream?.Dispose();
            }
        }

        /// <summary>
        /// Erzeuge Fehler und fuege in Liste hinzu basierend auf der Zeile
        /// </summary>
        /// <param name="line">Zeile aus der Datei <see cref="Constant.FILE_ERROR_CODES"/></param>
        private static void CreateErrorFromLine(string line) {

            // A literal backslash-n in the file becomes a real line break. The split has no
            // escape, so a ';' inside a message always starts a new field.
            var splitByte = line.Replace("\\n", Environment.NewLine).Split(new[] {';'});
            if (splitByte.Length < MIN_COUNT_FIELDS) {
                return;
            }

            eErrorCode enumErrorCode;
            // TryParse accepts a member name (case-sensitive) or a numeric string such as "1003".
            // A number with no named member still parses, so it is stored.
            if (!Enum.TryParse(splitByte[INDEX_ENUM], out enumErrorCode)) {
                return;
            }

            // enum-Werte pruefen
            eErrorType enumErrorType;
            eMailCategory enumMailCategory;

            // The message text is kept untrimmed, while Part and Modul are trimmed.
            Error error = new Error {
                ErrorCode = enumErrorCode,
                ErrorText = splitByte[INDEX_MESSAGE],
                Part = splitByte[INDEX_PART]?.Trim(),
                Modul = splitByte[INDEX_MODUL]?.Trim()
            };

            // If the value does not parse, ErrorType keeps its default None.
            if (Enum.TryParse(splitByte[INDEX_ERRORTYPE], out enumErrorType)) {
                error.ErrorType = enumErrorType;
            }

            // If the value does not parse, MailCategory keeps its default None.
            if (Enum.TryParse(splitByte[INDEX_MAILCATEGORY], out enumMailCategory)) {
                error.MailCategory = enumMailCategory;
            }

            // Hilfetext optional
            if (splitByte.Length > MIN_COUNT_FIELDS && !string.IsNullOrEmpty(splitByte[INDEX_HELP])) {
                error.ErrorHelp = splitByte[INDEX_HELP];
            }

            // Add throws ArgumentException on a duplicate code, which stops the whole load at that
            // line.
            _errorMessages.Add(enumErrorCode, error);
        }

        /// <summary>
        /// Liefert formatierten Fehlertext zurueck
        /// </summary>
        /// <param name="code">Fehlercode</param>
        /// <param name="errorText">Fehlermeldung</param>
        /// <param name="variables">Variablen</param>
        /// <returns>Formatierter Fehlertext</returns>
        private static string GetFormattedErrorText(eErrorCode code, string errorText, object[] variables) {

            try {

                // With no variables the text is returned unformatted, so braces in it stay
                // literal.
                if (variables.Length == 0) {
                    return errorText;
                }

                // A placeholder beyond the argument count, e.g. "{1}" with one variable, throws a
                // FormatException. That is caught below.
                return string.Format(Constant.FormatProvider, errorText, variables);
            }
            catch (Exception ex) {
                // The failure is only traced, and the caller still gets the raw text with a marker
                // appended.
                Trace.Warn("Fehler {0} kann nicht korrekt formatiert werden: {1}", (int) code, ex.Message);
                return string.Format(Constant.FormatProvider, "{0} (Fehler kann nicht korrekt formatiert werden!)", errorText);
            }
        }

        /// <summary>
        /// Liefert die Fehlermeldungen als Dictionary zurueck
        /// </summary>
        /// <returns>Kopien der Fehlermeldungen</returns>
        public static Dictionary<eErrorCode, Error> GetErrorsAsDictionary() {

            if (_errorMessages == null) {
                return new Dictionary<eErrorCode, Error>();
            }

            // The entries are copies, so callers can edit the result without affecting the
            // catalogue.
            Dictionary<eErrorCode, Error> errors = new Dictionary<eErrorCode, Error>(_errorMessages.Count);

            foreach (var error in _errorMessages) {
                var copiedError = error.Value.Copy();
                errors.Add(error.Key, copiedError);
            }

            return errors;
        }

    }
}
