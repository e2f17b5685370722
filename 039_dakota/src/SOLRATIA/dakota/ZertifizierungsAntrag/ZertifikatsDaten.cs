/*
 * Holds the certificate data of a certification request: contact details, address, validity span,
 * status, serial number and key length. Only derived types can create it, since the constructor is
 * protected; Clone returns a shallow copy.
 */
using System;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Crypt;

namespace SOLRATIA.dakota.ZertifizierungsAntrag
{
    [Serializable]
    public class ZertifikatsDaten:ICloneable
    {
        /// <summary>
        /// Fills email, phone and fax at once, so right after construction these three are not
        /// null.
        /// </summary>
        protected ZertifikatsDaten()
        {
            EmailAdresse = new EmailAdresse();
            Telefon = new TeleKommNr();
            Telefax = new TeleKommNr();
        }

        public EncryptionType VerschluesselungsVerfahren { get; set; }
        public string Id { get; set; }
        public string Institution { get; set; }

        /// <summary>
        /// The only virtual member, so a derived type may override it.
        /// </summary>
        public virtual string AnsprechPartner { get; set; }
        public EmailAdresse EmailAdresse { get; set; }
        public string Strasse { get; set; }
        public string Postleitzahl { get; set; }
        public string Ort { get; set; }
        public TeleKommNr Telefon { get; set; }
        public TeleKommNr Telefax { get; set; }
        public DateTime? ZertifikatGueltigVon { get; set; }
        public DateTime? ZertifikatGueltigBis { get; set; }
        public CertificateStatus CertificateStatus { get; set; }
        public string HashCode { get; set; }
        public string SerienNummer { get; set; }
        public int KeyBitLength { get; set; }

        public object Clone()
        {
            // Shallow copy: any field holding an object reference points to the same object in
            // clone and original.
            return MemberwiseClone();
        }
    }
}
