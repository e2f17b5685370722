using Solratia.Common.Enumeration;

namespace Solratia.Common {
    /// <summary>
    /// Fehlerklasse zur Anzeige in der Anwendung
    /// </summary>
    public class Error {

        /// <summary>
        /// Teil der Anwendung
        /// </summary>
        public string Part { get; set; }

        /// <summary>
        /// Modul der Anwendung
        /// </summary>
        public string Modul { get; set; }

        /// <summary>
        /// Fehlertext
        /// </summary>
        public string ErrorText { get; set; }

        /// <summary>
        /// Hilfetext zum Fehler
        /// </summary>
        public string ErrorHelp { get; set; }

        /// <summary>
        /// Fehlercode
        /// </summary>
        public eErrorCode ErrorCode { get; set; }

        /// <summary>
        /// Fehlerart
        /// </summary>
        public eErrorType ErrorType { get; set; }

        /// <summary>
        /// Kategorie fuer Email
        /// </summary>
        public eMailCategory MailCategory { get; set; }

        /// <summary>
        /// Erstellt eine Kopie der Fehlerinformationen
        /// </summary>
        /// <returns>Kopie des Fehlers</returns>
        public Error Copy() {
            // This is a member-by-member copy. All members are strings or enums, so the copy
            // shares no mutable state with the source.
            return new Error() {
                ErrorCode = ErrorCode,
                ErrorHelp = ErrorHelp,
                ErrorText = ErrorText,
                ErrorType = ErrorType,
                MailCategory = MailCategory,
                Modul = Modul,
                Part = Part
            };
        }

    }

}
