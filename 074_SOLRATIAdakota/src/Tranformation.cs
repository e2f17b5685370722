using System.Xml.Serialization;

namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Generische Transfomationsklasse
        /// </summary>
        public class Tranformation
        {
            /// <summary>
            /// Gets or sets the datei gruesse vor transformation.
            /// </summary>
            /// <value>
            /// The datei gruesse vor transformation.
            /// </value>
            public long DateiGroesseVorTransformation { get; set; }
            /// <summary>
            /// Gets or sets the datei gruesse nach transformation.
            /// </summary>
            /// <value>
            /// The datei gruesse nach transformation.
            /// </value>
            public long DateiGroesseNachTransformation { get; set; }
        }
    }
}
