using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// eXTra Transport-Daten
        /// </summary>
        public class TransportDaten
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="TransportDaten"/> class.
            /// </summary>
            public TransportDaten()
            {
                // All parts are pre-created, so null checks fail only when a caller sets them to
                // null explicitly.
                this.Absender = new Absender();
                this.Empfaenger = new Empfaenger();
                this.Application = new Application();
                // KontaktEmailAdresse is pre-created, so TransportDatenSendenGueltig only catches
                // an explicit null.
                KontaktEmailAdresse = new EmailAdresse();
            }

            /// <summary>
            /// Gets or sets the request identifier.
            /// </summary>
            /// <value>
            /// The request identifier.
            /// </value>
            public string RequestId { get; set; }
            /// <summary>
            /// Gets or sets the absender.
            /// </summary>
            /// <value>
            /// The absender.
            /// </value>
            public Absender Absender { get; set; }
            /// <summary>
            /// Gets or sets the empfaenger.
            /// </summary>
            /// <value>
            /// The empfaenger.
            /// </value>
            public Empfaenger Empfaenger { get; set; }
            /// <summary>
            /// Gets or sets the application.
            /// </summary>
            /// <value>
            /// The application.
            /// </value>
            public Application Application { get; set; }

            /// <summary>
            /// Gets or sets the kontakt email adresse.
            /// </summary>
            /// <value>
            /// The kontakt email adresse.
            /// </value>
            public EmailAdresse KontaktEmailAdresse { get; set; }
        }
    }
}
