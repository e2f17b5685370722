using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solratia.Common
{
    /// <summary>
    /// Enthält die Daten einer Email
    /// </summary>
    public class Email
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Email()
        {
            // Starts empty so that validation and attaching can enumerate it without a null check;
            // the setter is internal, so outside callers can only add to or clear this list and
            // never replace it.
            this.Attachments = new List<String>();
        }

        /// <summary>
        /// Der Emailbetreff
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Der Emailtext
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Die Dateien, welche als Anhang hinzugefügt werden sollen
        /// mit vollem Pfad.
        /// </summary>
        public IList<string> Attachments { get; internal set; }
    }
}
