using System;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.IO.Compression;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Definiert einen Hauptschlüssel- oder Kanalzertifikateantrag.
    /// </summary>
    [Serializable]
    public class ZertifizierungsAntrag : ZertifikatsDaten
    {

        #region private Felder
        /// <summary>
        /// Holds a value set directly; the getter overwrites it when salutation, first and last
        /// name are all present.
        /// </summary>
        private string _ansprechPartner;
        #endregion

        #region public Methoden

        #region Konstruktoren

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ZertifizierungsAntrag()
        {
            // Kennwort is marked XmlIgnore, so after XML deserialization it holds only this
            // constructor's default, not a stored value.
            Kennwort = new VerschlWort();
            // Land defaults to "D", so the German five-digit postcode rule applies unless another
            // country is set.
            Land = "D";
        }
        #endregion

        #region Properties

        /// <summary>
        /// Liefert/setzt die Auftragsnummer
        /// </summary>
        public string AuftragsNummer { get; set; }

        /// <summary>
        /// Liefert/setzt den Ansprechpartner.
        /// Sind Anrede, Vorname und Nachname gesetzt, wird der Ansprechpartner daraus zusammengesetzt.
        /// </summary>
        public override string AnsprechPartner
        {
            // Reading the property has a side effect: the composed name replaces the stored value,
            // so a value set earlier is lost once all three parts are set.
            get
            {
                // Das Ansprechpartner-Objekt wird aus der Anrede, Vorname und Nachname des Ansprechpartners zusammengesetzt,
                // falls die Anrede, Vorname und Nachname gesetzt sind.
                if (!string.IsNullOrEmpty(AnredeAnsprechPartner) && !string.IsNullOrEmpty(VornameAnsprechPartner) && !string.IsNullOrEmpty(NachnameAnsprechPartner))
                {
                    // Example: "Herr", "Max", "Muster" gives "Herr Max Muster". If any part is
                    // null or empty, the last stored value is returned unchanged.
                    _ansprechPartner = AnredeAnsprechPartner + " " + VornameAnsprechPartner + " " + NachnameAnsprechPartner;
                }

                return _ansprechPartner;
            }
            set { _ansprechPartner = value; }
        }

        /// <summary>
        /// Liefert/setzt die Anrede des Ansprechpartners
        /// </summary>
        public string AnredeAnsprechPartner { get; set; }

        /// <summary>
        /// Liefert/setzt den Vornamen des Ansprechpartners
        /// </summary>
        public string VornameAnsprechPartner { get; set; }

        /// <summary>
        /// Liefert/setzt den Nachnamen des Ansprechpartners
        /// </summary>
        public string NachnameAnsprechPartner { get; set; }

        /// <summary>
        /// Liefert/setzt die Hausnummer
        /// </summary>
        public string HausNummer { get; set; }

        /// <summary>
        /// Liefert/setzt das Land
        /// </summary>
        public string Land { get; set; }

        /// <summary>
        /// Liefert/setzt das Kennwort.
        /// </summary>
        [XmlIgnore]
        public VerschlWort Kennwort { get; set; }

        /// <summary>
        /// Liefert/setzt das Datum, an dem der Antrag gestellt wurde
        /// </summary>
        public DateTime? AntragGestelltAm { get; set; }

        /// <summary>
        /// Liefert/setzt das Datum, an dem der Antrag bestätigt wurde
        /// </summary>
        public DateTime? AntragBestaetigtAm { get; set; }

        /// <summary>
        /// Liefert/setzt das Datum, an dem die Antwort des BfD,
        /// das Hauptschlüsselzertifikat oder das Kanalzertifikat einzulesen,
        /// abgeschickt wurde.
        /// </summary>
        public DateTime? ZertifizierungsAntwortEingelesenAm { get; set; }
        #endregion

        #endregion
    }
}
