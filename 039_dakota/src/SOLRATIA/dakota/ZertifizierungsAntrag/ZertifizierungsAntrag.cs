/*
 * Holds certification request data on top of the shared certificate data and controls its XML
 * form. The constructor registers a set-or-not-blank condition per property name, and each
 * ShouldSerialize method passes that same name to Check, so the serializer can drop unset values.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;

namespace SOLRATIA.dakota.ZertifizierungsAntrag
{
    [Serializable]
    public class ZertifizierungsAntrag : Datentypen.ZertifikatsDaten
    {
        private string ansprechPartner;
        public string AnredeAnsprechPartner { get; set; }

        public override string AnsprechPartner
        {
            get
            {
                // With a non-blank last name, the first and last names are joined by one space and
                // blank parts are skipped, so a blank first name with last name "X" gives "X";
                // otherwise the stored value is returned.
                switch (!string.IsNullOrWhiteSpace(NachnameAnsprechPartner))
                {
                    case true: return string.Join(@" ", new[] { VornameAnsprechPartner, NachnameAnsprechPartner }.Where(x => !string.IsNullOrWhiteSpace(x)));
                    default: return ansprechPartner;
                }
            }
            // Blank input is stored as null, and the stored value is only read back while the last
            // name is blank.
            set => ansprechPartner = string.IsNullOrWhiteSpace(value) ? null : value;
        }

        public DateTime? AntragBestaetigtAm { get; set; }
        public DateTime? AntragGestelltAm { get; set; }
        public string AuftragsNummer { get; set; }
        public string HausNummer { get; set; } = string.Empty;
        /// <summary>
        /// Marked XmlIgnore, so the password object never goes into the XML.
        /// </summary>
        [XmlIgnore]
        public VerschlWort Kennwort { get; set; } = new VerschlWort();
        /// <summary>
        /// The default "D" makes IsFirmaValid demand a postal code of exactly
        /// PostleitzahlDeutschland characters.
        /// </summary>
        public string Land { get; set; } = "D";

        public string NachnameAnsprechPartner { get; set; } = string.Empty;
        public SignatureAlgorithm? Signaturalgorithmus { get; set; }
        public string VornameAnsprechPartner { get; set; } = string.Empty;
        public string VorgangsnummerGuid { get; set; }
        public DateTime? ZertifizierungsAntwortEingelesenAm { get; set; }

        public ZertifizierungsAntrag() : base()
        {
            // Each key is a nameof, so renaming a property keeps it paired with the Check call in
            // its ShouldSerialize method.
            AddSerializeRule(nameof(AnredeAnsprechPartner), () => !string.IsNullOrWhiteSpace(AnredeAnsprechPartner));
            AddSerializeRule(nameof(AntragBestaetigtAm), () => AntragBestaetigtAm.HasValue);
            AddSerializeRule(nameof(AntragGestelltAm), () => AntragGestelltAm.HasValue);
            AddSerializeRule(nameof(AuftragsNummer), () => !string.IsNullOrWhiteSpace(AuftragsNummer));
            AddSerializeRule(nameof(Signaturalgorithmus), () => Signaturalgorithmus.HasValue);
            AddSerializeRule(nameof(VorgangsnummerGuid), () => !string.IsNullOrWhiteSpace(VorgangsnummerGuid));
            AddSerializeRule(nameof(ZertifizierungsAntwortEingelesenAm), () => ZertifizierungsAntwortEingelesenAm.HasValue);
        }

        /// <summary>
        /// XmlSerializer calls ShouldSerialize plus the property name and skips the property when
        /// the method returns false.
        /// </summary>
        public bool ShouldSerializeAnredeAnsprechPartner() => Check(nameof(AnredeAnsprechPartner));
        public bool ShouldSerializeAntragBestaetigtAm() => Check(nameof(AntragBestaetigtAm));
        public bool ShouldSerializeAntragGestelltAm() => Check(nameof(AntragGestelltAm));
        public bool ShouldSerializeAuftragsNummer() => Check(nameof(AuftragsNummer));
        public bool ShouldSerializeSignaturalgorithmus() => Check(nameof(Signaturalgorithmus));
        public bool ShouldSerializeVorgangsnummerGuid() => Check(nameof(VorgangsnummerGuid));
        public bool ShouldSerializeZertifizierungsAntwortEingelesenAm() => Check(nameof(ZertifizierungsAntwortEingelesenAm));
    }
}
