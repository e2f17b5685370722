/*
 * Holds the mutable state of one file found by dakota: its paths and names, sender and recipient,
 * timestamps, flags, and the results and error texts of checking, encryption or decryption and
 * transmission. The class is plain data apart from four string properties whose setters clip the
 * value to a field width from AuftragsSatz, so these values fit that record's layout. Most string
 * properties start as string.Empty and the object properties DakotaQuittung and
 * DakotaStatusabfrage start as new instances, so reading them before assignment does not yield
 * null.
 */
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using static SOLRATIA.dakota.Konstanten.DakotaConstant;
using SOLRATIA.dakota.Kommunikation;
using EncryptionType = SOLRATIA.dakota.Datentypen.Enumeration.EncryptionType;
using Enum = System.Enum;
using AuftragsSatz = SOLRATIA.dakota.Datentypen.AuftragsSatz;
using SOLRATIA.dakota.Crypt;
using System;
using System.Collections.Generic;
using SOLRATIA.dakota.extraCore;
using SOLRATIA.dakota.Datentypen;

namespace SOLRATIA.dakota.FunktionenCore
{
    /// <summary>
    /// Informationen über eine Datei die von dakota gefunden wurde 
    /// </summary>
    public class GefundeneDatei
    {
        public string AbsenderEigner { get; set; } = string.Empty;

        public string AbsenderPhysikalisch { get; set; } = string.Empty;

        public string ArchivPfad { get; set; } = string.Empty;

        public string Ausgabepfad { get; set; } = string.Empty;

        /// <summary>
        /// Daten der dakota Quittung wenn die Datei eine dakota Quittung ist
        /// </summary>
        public QuittungItem DakotaQuittung { get; set; } = new QuittungItem();

        /// <summary>
        /// Starts as a fresh StatusabfrageFile, so callers can fill its members without creating it
        /// first.
        /// </summary>
        public StatusabfrageFile DakotaStatusabfrage { get; set; } = new StatusabfrageFile();

        public string DataType { get; set; } = string.Empty;

        public string DateifolgeNummer { get; set; } = string.Empty;

        public string Dateiname { get; set; } = string.Empty;

        public string DateinameOriginal { get; set; } = string.Empty;

        public string Dateipfad { get; set; } = string.Empty;

        /// <summary>
        /// Backing field written only by the DateiBezeichnung setter, so it always holds a clipped
        /// value or string.Empty.
        /// </summary>
        string dateiBezeichnung = string.Empty;

        public string DateiBezeichnung
        {
            get => dateiBezeichnung;
            set
            {
                // A new AuftragsSatz is created on every assignment just to read the configured
                // width of the DATEINAME element.
                var l = new AuftragsSatz();
                // An empty input is stored as string.Empty; otherwise Math.Min keeps a short value
                // whole and cuts a long one. For example, with a width of 8, "ABCDEFGHIJ" becomes
                // "ABCDEFGH" and "ABC" stays "ABC". The extra characters are dropped silently.
                dateiBezeichnung = value.IsEmpty()
                    ? string.Empty
                    : value.Substring(0, Math.Min(value.Length, l.GetElementLength(AuftragsSatz.ElementTypes.DATEINAME)));
            }
        }

        /// <summary>
        /// Nullable, so it stays null until a creation time is assigned.
        /// </summary>
        public DateTime? DateiErstellungsZeitpunkt { get; set; }

        public long DateiGroesse { get; set; }

        public long DateiGroesseVerschluesselt { get; set; }

        /// <summary>
        /// Backing field for DateinamePhysikalischOderEmail, kept within the
        /// DATEINAME_PHYSIKALISCH_ODER_EMAIL width by the setter below.
        /// </summary>
        string dateinamePhysikalischOderEmail = string.Empty;

        public string DateinamePhysikalischOderEmail
        {
            get => dateinamePhysikalischOderEmail;
            set
            {
                var l = new AuftragsSatz();
                // Same clipping rule as DateiBezeichnung: an empty value becomes string.Empty, and
                // a longer value is cut to the element width.
                dateinamePhysikalischOderEmail = value.IsEmpty()
                    ? string.Empty
                    : value.Substring(0, Math.Min(value.Length, l.GetElementLength(AuftragsSatz.ElementTypes.DATEINAME_PHYSIKALISCH_ODER_EMAIL)));
            }
        }

        public FileType DateiTyp { get; set; }

        public bool DateiZugelassen { get; set; }

        /// <summary>
        /// Ergebnis der Entschlüsselung
        /// </summary>
        public bool DecryptionResult { get; set; }

        public CharacterEncoding DestFileEncoding { get; set; }

        /// <summary>
        /// The setter is internal, so only code in the same assembly can set the signature value.
        /// </summary>
        public string ElektronischeUnterschrift { get; internal set; } = string.Empty;

        /// <summary>
        /// Has no initializer, unlike most properties here, so it keeps the type's default until
        /// assigned.
        /// </summary>
        public EmailAdresse EmpfaengerEmailAdresse { get; set; }

        public string EmpfaengerNutzer { get; set; } = string.Empty;

        public string EmpfaengerPhysikalisch { get; set; } = string.Empty;

        public string EmpfaengerSynchron { get; set; } = string.Empty;

        /// <summary>
        /// Ergebnis der Verschlüsselung
        /// </summary>
        public EncryptionResult EncryptionResult { get; set; }

        /// <summary>
        /// Gibt an ob die Datei Versicherungsnummern enthält
        /// </summary>
        public bool EnthaeltVersicherungsNummern { get; set; }

        /// <summary>
        /// Zeitpunkt der Entschlüsselung
        /// </summary>
        public DateTime? EntschluesselungsZeitpunkt { get; set; }

        /// <summary>
        /// Has no initializer, so it keeps the type's default until assigned.
        /// </summary>
        public ExtraInformation ExtraInformation { get; set; }

        public string Guid { get; set; } = string.Empty;

        /// <summary>
        /// Die Datei wurde aus irgend einem Grund als zu ignorieren erkannt
        /// </summary>
        public bool IgnoriereDatei { get; set; }

        public bool IsFileTransmissionVerzeichnisAusgabe { get; set; }

        public bool IsSynchronousContentError { get; set; }

        public bool IsSynchronousTechnicalError { get; set; }

        public string KassenArt { get; set; } = string.Empty;

        public string Komprimierung { get; set; } = string.Empty;

        public bool NeuversandAusArchiv { get; set; }

        /// <summary>
        /// Der Fehler der bei der Prüfung aufgetreten ist
        /// </summary>
        public string PruefFehler { get; set; } = string.Empty;

        /// <summary>
        /// Zeitpunkt der Dateiprüfung
        /// </summary>
        public DateTime? PruefZeitpunkt { get; set; }

        /// <summary>
        /// Welches Encoding hat die Quell-Datei
        /// </summary>
        public CharacterEncoding SourceFileEncoding { get; set; }

        /// <summary>
        /// Starts as an empty list through the collection expression, so callers can add entries
        /// without a null check.
        /// </summary>
        public List<ExtraInformation> StatusabfrageInformationen { get; set; } = [];

        /// <summary>
        /// Backing field for TransferNummer, written only through the clipping setter.
        /// </summary>
        string transferNummer = string.Empty;

        public string TransferNummer
        {
            get => transferNummer;
            set
            {
                var l = new AuftragsSatz();
                // The value is clipped to the TRANSFER_NUMMER width. Anything past that width is
                // lost without an error.
                transferNummer = value.IsEmpty()
                    ? string.Empty
                    : value.Substring(0, Math.Min(value.Length, l.GetElementLength(AuftragsSatz.ElementTypes.TRANSFER_NUMMER)));
            }
        }

        public bool Uebertragen { get; set; }

        /// <summary>
        /// Fehler der bei der Übertragung aufgetreten ist
        /// </summary>
        public string UebertragungsFehler { get; set; } = string.Empty;

        public TransmissionType UebertragungsArt { get; set; }

        /// <summary>
        /// A second TransmissionType next to UebertragungsArt. Both start at the enum's default
        /// value until assigned.
        /// </summary>
        public TransmissionType UebertragungsArtAlternativ { get; set; }

        /// <summary>
        /// Starts at 0. No code here increments it or limits its value.
        /// </summary>
        public int UebertragungsVersuche { get; set; }

        /// <summary>
        /// Zeitpunkt der Dateiübertragung
        /// </summary>
        public DateTime? UebertragungsZeitpunkt { get; set; }

        public bool Verarbeitet { get; set; }

        public bool VerarbeitungsBestaetigung { get; set; }

        public string VerfahrenKennung { get; set; } = string.Empty;

        /// <summary>
        /// Der Fehler bei der ver- oder Entschlüsselung aufgetreten ist
        /// </summary>
        public string VerOderEntschluesselungsFehler { get; set; } = string.Empty;

        /// <summary>
        /// Gibt die Art der Verschlüsselung bekannt.
        /// </summary>
        public string Verschluesselungsart { get; internal set; } = string.Empty;

        /// <summary>
        /// Backing field for Version, written only through the clipping setter.
        /// </summary>
        string version = string.Empty;

        public string Version
        {
            get => version;
            set
            {
                var l = new AuftragsSatz();
                // The value is clipped to the VERSION width of AuftragsSatz, the same way as the
                // other clipped properties.
                version = value.IsEmpty()
                    ? string.Empty
                    : value.Substring(0, Math.Min(value.Length, l.GetElementLength(AuftragsSatz.ElementTypes.VERSION)));
            }
        }

        /// <summary>
        /// Alias-resolved to the EncryptionType in Datentypen.Enumeration by the using at the top
        /// of the file.
        /// </summary>
        public EncryptionType Verschluesselungsverfahren { get; set; }

        /// <summary>
        /// Nullable, so it stays null until an encryption time is assigned.
        /// </summary>
        public DateTime? VerschluesselungsZeitpunkt { get; set; }

        public string VersicherungsNummernDatei { get; set; } = string.Empty;

        public string VerzeichnisAusgabeInformationsDatei { get; set; } = string.Empty;

        public string VerzeichnisBeiVerzeichnisAusgabe { get; set; } = string.Empty;

        public VerzeichnisTypEnum VerzeichnisTyp { get; set; }

        public string VerzeichnisMitZeitStempel { get; set; } = string.Empty;

        public string ZertifikatsVerzeichnis { get; set; } = string.Empty;

        public string Zielpfad { get; set; } = string.Empty;

        public bool Warnung { get; set; }
    }
}
