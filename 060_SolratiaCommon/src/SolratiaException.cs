using System;
using System.Runtime.Serialization;

namespace Solratia.Common
{
    /// <summary>
    /// Solratia-Standard-Exception, die um eine Message erweitert wurde.
    /// </summary>
    [Serializable]
    public class SolratiaException : Exception
    {
        #region Eigenschaften

        /// <summary>
        /// Property für die Fehlermeldung
        /// </summary>
        public Message Msg { get; private set; }

        /// <summary>
        /// liefert den Message-Text zurück
        /// </summary>
        /// <returns>Message.ErrorText</returns>
        public override string Message
        {
            get
            {
                // A Message object takes precedence. Without one, or when its ErrorText is null,
                // the text given to the base constructor is returned.
                return Msg?.ErrorText ?? base.Message;
            }
        }
        #endregion

        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        public SolratiaException() : base() { }

        /// <summary>
        /// setzt den Member Msg auf das übergebene Objekt
        /// </summary>
        /// <param name="msg">Objekt, auf das Msg gesetzt werden soll</param>
        public SolratiaException(Message msg) : base()
        {
            // The base gets no text here, so the exception text depends on Msg. A null msg falls
            // back to the framework's default exception text.
            Msg = msg;
        }

        /// <summary>
        /// Konstruktor, der die Basisklasse mit einer Message aufruft.
        /// </summary>
        /// <param name="message">Fehlermeldung</param>
        public SolratiaException(string message) : base(message) { }

        /// <summary>
        /// Konstruktor, der die Basisklasse mit zwei Parametern aufruft
        /// </summary>
        /// <param name="message">Fehlermeldung</param>
        /// <param name="innerException">Expcetion, die die aktuelle Exception innerhalb einer try-catch-Umgebung ausgelöst hat</param>
        public SolratiaException(string message, Exception innerException)
            : base(message, innerException) { }

        /// <summary>
        /// Konstruktor für die Deserialisierung
        /// </summary>
        protected SolratiaException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Überschriebene Methode, die die Eigenschaft ErrorText zurückliefert
        /// </summary>
        /// <returns>Fehlername</returns>
        public override string ToString()
        {
            // Returns only the text, without the type name, inner exception or stack trace that
            // Exception.ToString would add.
            return Msg?.ErrorText ?? Message;
        }
    }
}
