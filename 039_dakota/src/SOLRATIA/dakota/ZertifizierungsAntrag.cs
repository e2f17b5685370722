/*
 * Extends the certificate data with the fields of a certification request: contact-person name
 * parts, house number, country, order number, request timestamps and a password object. The
 * constructor sets the country to "D" and the salutation and first name to empty strings. The
 * contact-person property is derived from the first and last name whenever a last name is present.
 */
using System;
using System.Xml.Serialization;
using Solratia.dakota.Crypt;
using System.Security;

namespace Solratia.dakota
{
    /// <summary>
    /// Enthält die Daten eines Zertifizierungsantrages.
    /// </summary>
    [Serializable]
    public class ZertifizierungsAntrag : ZertifikatsDaten
    {
        /// <summary>
        /// Backing value for AnsprechPartner. It is returned unchanged only while
        /// NachnameAnsprechPartner is blank, and the getter overwrites it once a last name exists.
        /// </summary>
        private string ansprechPartner;

        #region Konstruktor / Destruktor
        public ZertifizierungsAntrag()
        {
            Kennwort = new VerschlWort();
            // The country defaults to "D", which ZertifizierungsAntragPruefung treats as Germany
            // and then requires a five-character postal code.
            Land = "D";
            AnredeAnsprechPartner = string.Empty;
            VornameAnsprechPartner = string.Empty;
        }

        #endregion


        #region Eigenschaften

        public string AnredeAnsprechPartner { get; set; }

        /// <summary>
        /// Ansprechperson im Unternehmen
        /// </summary>
        public override string AnsprechPartner
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(NachnameAnsprechPartner))
                {
                    // With first name "A" and last name "B" this yields "A B". An empty first name
                    // yields " B", with a leading space.
                    ansprechPartner = VornameAnsprechPartner + " " + NachnameAnsprechPartner;
                }
                return ansprechPartner;
            }
            set
            {
                // A value set here survives only until the next read while a last name is set,
                // because the getter then rebuilds it.
                this.ansprechPartner = value;
            }
        }

        public DateTime? AntragBestaetigtAm { get; set; }

        public DateTime? AntragGestelltAm { get; set; }

        public string AuftragsNummer { get; set; }

        public string HausNummer { get; set; }

        /// <summary>
        /// The password object is left out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public VerschlWort Kennwort { get; set; }

        /// <summary>
        /// 3 Zeichen
        /// </summary>
        public string Land { get; set; }

        /// <summary>
        /// 100 Zeichen
        /// </summary>
        public string NachnameAnsprechPartner { get; set; }

        public SignatureAlgorithm Signaturalgorithmus { get; set; }

        public string VorgangsnummerGuid { get; set; }

        /// <summary>
        /// 30 Zeichen
        /// </summary>
        public string VornameAnsprechPartner { get; set; }

        public DateTime? ZertifizierungsAntwortEingelesenAm { get; set; }

        #endregion

    }
}
