using System;

using SOLRATIA.dakota;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Die Klasse stellt das Verschlüsselungsverfahren bereit.
    /// </summary>
    public partial class Crypt
    {

        /// <summary>
        /// Enthält die Details des Zertifikats.
        /// </summary>
        public class ZertifikatsDetails
        {
            /// <summary>
            /// Die Id des Zertifikats (BSNR / IK / VKNR).
            /// </summary>
            public string Id { get; set; }

            /// <summary>
            /// Die Zertifikatsseriennummer.
            /// </summary>
            public string SerienNummer { get; set; }

            /// <summary>
            /// Die Zertifikatsinstitution.
            /// </summary>
            public string Institution { get; set; }

            /// <summary>
            /// Der Ansprechpartner des Zertifikatsbesitzers.
            /// </summary>
            public string Ansprechpartner { get; set; }

            /// <summary>
            /// Das Datum, ab dem das Zertifikat gült. Nur wenn der Wert gesetzt ist, ist es gültig.
            /// </summary>
            public DateTime? GueltigVon { get; set; }

            /// <summary>
            /// Das Datum, bis zu dem das Zertifikat gültig ist. Nur wenn der Wert gesetzt ist, ist es gültig.
            /// </summary>
            public DateTime? GueltigBis { get; set; }

            /// <summary>
            /// Der Signaturalgorithmus des Zertifikats.
            /// </summary>
            public SignaturalgorithmusEnum Signaturalgorithmus { get; set; }

            /// <summary>
            /// Der Status des Zertifikats.
            /// </summary>
            public ZertifikatsStatusEnum ZertifikatsStatus { get; set; }
        }

        /// <summary>
        /// Definiert den Status des Zertifikats.
        /// </summary>
        public enum ZertifikatsStatusEnum
        {
            /// <summary>
            /// Der Zertifikatsstatus ist unbekannt
            /// </summary>
            Unbekannt = 0,

            /// <summary>
            /// Konfiguration ist fertig.
            /// </summary>
            FertigKonfiguriert = 1,

            /// <summary>
            /// Es ist kein privater Schlüssel für die Dekodierung vorhanden
            /// </summary>
            KeinPrivaterSchluessel = 2,

            /// <summary>
            /// Der Zertifizierungs An-/Antrag vom Systemverantwortlichen nachsenden.
            /// </summary>
            ZertifizierungsAntragNichtGestellt = 3,


            /// <summary>
            /// Die Antwort auf den Antrag muss von Datei eingelesen werden.
            /// </summary>
            ZertifizierungsAntwortNichtEingelesen = 4,

            /// <summary>
            /// Keine gültigen Zertifikate vorhanden.
            /// </summary>
            ZuWenigZertifikate = 5,

            /// <summary>
            /// Das Zertifikat ist abgelaufen.
            /// </summary>
            Abgelaufen = 6
        }


        /// <summary>
        /// Definiert das Verfahren, mit dem verschlüsselt wird.
        /// </summary>
        public enum VerschluesselungsApi
        {
            /// <summary>
            /// Ist nicht definiert
            /// </summary>
            Unbekannt = 0,

            /// <summary>
            /// Die crypt50.dll von Chilkat.
            /// </summary>
            CryptApi50 = 1
        }

        /// <summary>
        /// Definiert die Verschlüsselungsverfahren einer Datei.
        /// </summary>
        public enum VerschluesselungsverfahrenEnum
        {
            /// <summary>
            /// Unbekannt.
            /// </summary>
            Unbekannt = 0,

            /// <summary>
            /// Die Datei ist nicht verschlüsselt.
            /// </summary>
            Unverschluesselt = 1,

            /// <summary>
            /// Verschlüsselung nach PKCS#7.
            /// </summary>
            PKCS7 = 2,

            /// <summary>
            /// Verschlüsselung nach PEM.
            /// </summary>
            PEM = 3
        }

        /// <summary>
        /// Definiert die Signaturalgorithmen.
        /// </summary>
        public enum SignaturalgorithmusEnum
        {
            /// <summary>
            /// Unbekannt.
            /// </summary>
            Unbekannt = 0,

            /// <summary>
            /// Signaturalgorithmus sha-1
            /// </summary>
            Sha1 = 1,

            /// <summary>
            /// Signaturalgorithmus sha-256
            /// </summary>
            Sha256 = 2,

            /// <summary>
            /// Signaturalgorithmushat gemischt.
            /// </summary>
            Gemischt = 3
        }

        /// <summary>
        /// Definiert den benutzen Verfahrens-Präfix.
        /// </summary>                
        public enum VerfahrensPraefixEnum
        {
            /// <summary>
            /// Unbekannt.
            /// </summary>
            Unbekannt = 0,

            /// <summary>
            /// BN - Betriebsstättennummer     
            /// </summary>
            BN = 1,

            /// <summary>
            /// IK - Institutionskennzeichen    
            /// </summary>
            IK = 2
        }

        /// <summary>
        /// Beschreibt, ob die Zerifikatdatei in Ordnung ist.
        /// </summary>
        public enum ZertifizierungsantwortInfoEnum
        {
            /// <summary>
            ///  Die Datei ist in Ordnung.
            /// </summary>
            DateiIstOk,

            /// <summary>
            /// Die Datei ist beschädigt.
            /// </summary>
            DateiIstBeschaedigt,

            /// <summary>
            ///  Die Datei ist okay, passt aber nicht zum privaten Schlüssel.
            /// </summary>
            DateiPasstNichtZumPrivatenSchluessel
        }

        /// <summary>
        /// Definiert das resultierende Ergebnis der Entschlüsselung.
        /// </summary>
        public enum EntschluesselungsErgebnis
        {
            /// <summary>
            /// Die Daten sind nicht entschlüsselt, da bei der Initialisierung ein Fehler augetreten ist.
            /// </summary>
            NichtEntschluesselt = 0,

            /// <summary>
            /// Die Entschlüsselung war erfolgreich.
            /// </summary>
            Ok,

            /// <summary>
            /// Fehler bei der Initialisierung oder Entschlüsselung, da ein Parameter nicht korrekt war.
            /// </summary>
            ParameterNichtGueltig,

            /// <summary>
            /// Fehler bei der Initialisierung oder Entschlüsselung, da ein allgemeiner Fehler augetreten ist.
            /// </summary>
            FehlerAufgetreten,

            /// <summary>
            /// Fehler bei der Initialisierung oder Entschlüsselung, da die Daten nicht entschlüsselt werden konnten, also möglicherweise beschädigt oder nicht verschlüsselt sind.
            /// </summary>
            BeschaedigtOderNichtVerschluesselt
        }
    }
}
