using System;
using System.Xml.Serialization;
using Solratia.dakota.Crypt;
using System.Security;

namespace Solratia.dakota
{
    /// <summary>
    /// Enthält die Daten eines Zertifikats.
    /// </summary>
    [Serializable]
    public class ZertifikatsDaten : ICloneable
    {
        /// <summary>
        /// Use factory method.
        /// </summary>
        protected ZertifikatsDaten()
        {
            // The nested objects are created here so the validation can read EmailAdresse.Adresse
            // and Telefon.Nummer without null checks.
            EmailAdresse = new EmailAdresse();
            Telefon = new TeleKommNr();
            Telefax = new TeleKommNr();
        }

        #region Eigenschaften
        public EncryptionType VerschluesselungsVerfahren { get; set; }

        ///<summary>
        ///Eindeutige Kennung eines Geschäfts-Zertifikates in Form von "Vorgangsnummer/Outlet".
        /// </summary>
        /// <example>
        /// "123456/123456789" - ohne Leerzeichen und "/"
        /// </example>
        public string Id { get; set; }

        /// <summary>
        /// 80 Zeichen (enthält den "Nachnamen" und "Vornamen").
        /// </summary>
        public string Institution { get; set; }

        ///<summary>
        /// Ansprechperson im Unternehmen.
        ///</summary>
        public virtual string AnsprechPartner { get; set; }

        /// <summary>
        /// E-Mail-Adresse der Ansprechperson
        /// </summary>
        public EmailAdresse EmailAdresse { get; set; }

        /// <summary>
        /// Postanschrift inkl. PLZ und Ort sowie der Telefonnummer.
        /// 50 Zeichen.
        /// </summary>
        public string Strasse { get; set; }

        /// <summary>
        /// 10 Zeichen
        /// </summary>
        public string Postleitzahl { get; set; }

        /// <summary>
        /// 40 Zeichen
        /// </summary>
        public string Ort { get; set; }

        /// <summary>
        /// 25 Zeichen
        /// </summary>
        public TeleKommNr Telefon { get; set; }

        /// <summary>
        /// 25 Zeichen
        /// </summary>
        public TeleKommNr Telefax { get; set; }

        public DateTime? ZertifikatGueltigVon { get; set; }

        public DateTime? ZertifikatGueltigBis { get; set; }

        public CertificateStatus CertificateStatus { get; set; }

        public string HashCode { get; set; }

        public string SerienNummer { get; set; }

        public int KeyBitLength { get; set; }
        #endregion


        #region Methoden oeffentlich
        /// <summary>
        /// Erstellt eine Kopie dieser Instanz der klasse ZertifikastDaten
        /// </summary>
        /// <returns>
        /// Eine Kopie des Objektes.
        /// </returns>
        public object Clone()
        {
            // MemberwiseClone is a shallow copy. EmailAdresse, Telefon and Telefax stay shared
            // between the original and the copy, so changing one of them through the copy also
            // changes the original.
            return MemberwiseClone();
        }

        #endregion

    }
}
