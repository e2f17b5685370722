using System;

using Solratia.Common.Fehlercodes;

namespace Solratia.Common
{
    /// <summary>
    /// Basisklasse für den Fachdienst-Datentyp.
    /// </summary>
    public abstract class Message
    {
        /// <summary>
        /// Bekommt und setzt den Zeitpunkt des erstellten Fehlers.
        /// </summary>
        public DateTime Zeitpunkt { get; set; }

        /// <summary>
        /// Fehlercode-Instanz der KOM-Fehlertabelle.
        /// </summary>
        public ErrorCode ErrorCode { get; set; }

        /// <summary>
        /// Eine detaillierte Erklärung des Fehlers.
        /// </summary>
        public string ErrorHelp { get; set; }

        /// <summary>
        /// Fehlertyp als Enumeration (INFORMATION, WARNING, FAILURE, ERROR).
        /// </summary>
        public eErrorType ErrorType { get; set; }

        /// <summary>
        /// Kategorie des Fehlers (ALL, INFORMATIONAL, ERROR, CRITICAL)
        /// </summary>
        public EmailCategory MailCategory { get; set; }

        /// <summary>
        /// Bekommt und setzt den Fehlertext.
        /// </summary>
        public string ErrorText { get; set; }

        /// <summary>
        /// Flagge, ob der Fehler von einem Programm aus ersellt wurde.
        /// </summary>
        public bool? Automatisch { get; set; }

        /// <summary>
        /// Nutzerkennung, der die Aktion ausgeführt hat.
        /// </summary>
        public string Nutzer { get; set; }

        /// <summary>
        /// Die Platzhalter des Fehlertextes.
        /// </summary>
        public object[] Variables { get; set; }

        /// <summary>
        /// Basiskonstruktor.
        /// </summary>
        protected Message()
        {
            // Creation time in local time, not UTC.
            Zeitpunkt = DateTime.Now;
        }

        /// <summary>
        /// Basiskontruktor mit Variablen.
        /// </summary>
        /// <param name="variables"></param>
        protected Message(params object[] variables)
        {
            // The variables are stored as given. No text is built from them in this constructor.
            Zeitpunkt = DateTime.Now;
            Variables = variables;
        }

        /// <summary>
        /// Überladene Methode, um Fehlermeldungsklasse mit einem Fehlercode vom übergebenen ErrorCode
        /// zu initialisieren.
        /// </summary>
        /// <param name="errorCode">Fehlernummer, die initialisiert werden soll</param>
        /// <param name="variables">Fehlervariablen, die zum Errechnen des Fehlertextes verwendet werden sollen</param>
        protected Message(ErrorCode errorCode, params object[] variables)
        {
            Zeitpunkt = DateTime.Now;
            Variables = variables;

            // Set before the lookup, so the code is kept even when no entry is found.
            ErrorCode = errorCode;

            // The repository receives the variables so it can fill the placeholders of the error
            // text.
            Error error = Fehlercodes.ErrorRepository.GetError(errorCode, variables);

            // When no entry is found, only a placeholder text is set. ErrorHelp stays null, and
            // ErrorType and MailCategory keep their default enum values.
            if (error != null)
            {
                ErrorText = error.ErrorText;
                ErrorHelp = error.ErrorHelp;
                ErrorType = error.ErrorType;
                MailCategory = error.MailCategory;
            }
            else // den Fehlertext nimmt man erst einmal als den Fehlercode.
            {
                // For example, a code whose value is 42 gives "Fehler 42".
                ErrorText = "Fehler " + (int)errorCode;
            }
        }
    }
}
