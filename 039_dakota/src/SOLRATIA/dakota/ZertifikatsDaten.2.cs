using System;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Stellt die Daten bereit, die ein Hauptschlüssel- oder Kanalzertifikateantrag enthalten muss.
    /// </summary>
    [Serializable]
    public class ZertifikatsDaten
    {
        #region Konstruktoren

        /// <summary>
        /// Konstruktor. Init
        /// </summary>
        protected ZertifikatsDaten()
        {
            // The nested objects are created here so the validation can read Nummer and Adresse
            // without null checks on the containers.
            EmailAdresse = new EmailAdresse();
            // Telefon and Telefax are separate instances, so changing one does not change the
            // other.
            Telefon = new TeleKommNr();
            Telefax = new TeleKommNr();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Liefert/setzt das Verschlüsselungsverfahren, welches bei der Identifikation und beim Zugang genutzt wird.
        /// </summary>
        public Crypt.VerschluesselungsverfahrenEnum VerschluesselungsVerfahren { get; set; }


        /// <summary>
        /// Liefert/setzt die ID des Zertifikats
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Liefert/setzt die Institution
        /// </summary>
        public string Institution { get; set; }

        /// <summary>
        /// Liefert/setzt den Ansprechpartner.
        /// </summary>
        public virtual string AnsprechPartner { get; set; }

        /// <summary>
        /// Liefert/setzt die E-Mail-Adresse des Ansprechpartners
        /// </summary>
        public EmailAdresse EmailAdresse { get; set; }

        /// <summary>
        /// Liefert/setzt die Straße.
        /// </summary>
        public string Strasse { get; set; }

        /// <summary>
        /// Liefert/setzt die Postleitzahl
        /// </summary>
        public string Postleitzahl { get; set; }

        /// <summary>
        /// Liefert/setzt den Ort
        /// </summary>
        public string Ort { get; set; }

        /// <summary>
        /// Liefert/setzt die Telefon-Nummer
        /// </summary>
        public TeleKommNr Telefon { get; set; }

        /// <summary>
        /// Liefert/setzt die Telefax-Nummer
        /// </summary>
        public TeleKommNr Telefax { get; set; }

        /// <summary>
        /// Liefert/setzt das Datum der Gültigkeit des Zertifikats (von)
        /// </summary>
        public DateTime? ZertifikatGueltigVon { get; set; }

        /// <summary>
        /// Liefert/setzt das Datum der Gültigkeit des Zertifikats (bis)
        /// </summary>
        public DateTime? ZertifikatGueltigBis { get; set; }

        /// <summary>
        /// Liefert/setzt den Status des Zertifikats
        /// </summary>
        public Crypt.ZertifikatsStatusEnum ZertifikatsStatus { get; set; }

        /// <summary>
        /// Liefert/setzt den HashCode.
        /// </summary>
        public string HashCode { get; set; }

        /// <summary>
        /// Liefert/setzt die SerienNummer.
        /// </summary>
        public string SerienNummer { get; set; }
        #endregion
    }
}
