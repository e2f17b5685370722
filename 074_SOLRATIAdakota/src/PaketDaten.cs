using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// eXTra-Paket-Daten
        /// </summary>
        public class PaketDaten
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PaketDaten"/> class.
            /// </summary>
            public PaketDaten()
            {
                this.Absender = new Absender();
                this.Empfaenger = new Empfaenger();
                // The address object is pre-created, but its Adresse stays empty until set, so
                // validation rejects it until a caller fills it in.
                KontaktEmailAdresse = new EmailAdresse();
                // The default encoding I7 is one of the four values that PaketDatenGueltig
                // accepts.
                Encoding = "I7";
            }
            /// <summary>
            /// Gets or sets the encryptete nutzdatendatei.
            /// </summary>
            /// <value>
            /// The encryptete nutzdatendatei.
            /// </value>
            public string VerschluesselteNutzdatenDatei { get; set; }
            /// <summary>
            /// Gets or sets the dateifolge nummer.
            /// </summary>
            /// <value>
            /// The dateifolge nummer.
            /// </value>
            public string DateifolgeNummer { get; set; }
            /// <summary>
            /// Gets or sets the kompression.
            /// </summary>
            /// <value>
            /// The kompression.
            /// </value>
            public Kompression Kompression { get; set; }
            /// <summary>
            /// Gets or sets the verschluesselung.
            /// </summary>
            /// <value>
            /// The verschluesselung.
            /// </value>
            public Verschluesselung Verschluesselung { get; set; }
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
            /// Gets or sets the kontakt email adresse.
            /// </summary>
            /// <value>
            /// The kontakt email adresse.
            /// </value>
            public EmailAdresse KontaktEmailAdresse { get; set; }
            /// <summary>
            /// Gets or sets the encoding.
            /// </summary>
            /// <value>
            /// The encoding.
            /// </value>
            public string Encoding { get; set; }
        }
    }
}
