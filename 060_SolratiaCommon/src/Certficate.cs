using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Solratia.Common.Enumeration;

namespace Solratia.Common
{
    /// <summary>
    /// Die Klasse kann ein einzelnes Zertifikat beschreiben 
    /// </summary>
    public class Certficate
    {

        #region Eigenschaften


        /// <summary>
        /// ID passend zur Liste der enzelnen Zertifikate
        /// Eine ID muss eindeutig sein.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        ///  Seriennummer des zugehörigen Zertifikats
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        ///  Name des Zertifikatstinhabers
        /// </summary>
        public string Institution { get; set; }

        /// <summary>
        ///  ggf. ein Kontaktperson (Vorname/Nachname) des Zertifikatstinhabers
        /// </summary>
        public string ContactPerson { get; set; }

        /// <summary>
        /// Beginn der Gültigkeit des Zertifikats
        /// </summary>
        public DateTime? ValidFrom { get; set; }

        /// <summary>
        /// Ende der Gültigkeit des Zertifikats
        /// </summary>
        public DateTime? ValidTill { get; set; }

        /// <summary>
        /// Signaturalgorithmus des Zertifikats
        /// </summary>
        public eSignatureAlgorithm SignatureAlgorithm { get; set; }

        /// <summary>
        /// Thumbprint des Zertifikats
        /// </summary>
        public string HashCode { get; set; }

        /// <summary>
        /// Schlüssellänge in Bit
        /// </summary>
        public int KeyBitLength { get; set; }

        /// <summary>
        /// Statusinformationen zum Zertifikat
        /// </summary>
        public eCertficateStatus Status { get; set; }

        #endregion Eigenschaften
    }

}
