using Solratia.svnet.Baustein;
using Solratia.svnet.Xml;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Enthält alle benötigten Eigenschaften zur Verarbeitung eines Datensatzes und der Bausteine.
    /// </summary>
    public class CDatensatz
    {
        /// <summary>
        /// Kurzeinheit des Datensatzes (DSKO, BW02, DSBD, DSBE, DSAK, DSAS, DSLN,...)
        /// </summary>
        public string Datensatz { get; set; }

        /// <summary>
        /// Länge eines Datensatztypus. Mindestlängen siehe Fachkonzept (Datenstruktur aller Bausteine).
        /// </summary>
        private const int DATENSATZID_MIN_LEN = 20;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public CDatensatz()
        {

        }

        /// <summary>
        /// Initial mit der Zeilenummer aufrufen, mit der der Datensatz in der Hauptstruktur verankert werden soll.
        /// </summary>
        /// <param name="zeilenNummer">Zeilennummer des Datensatzes aus der Datei.</param>
        public CDatensatz(int zeilenNummer)
        {
            // Line numbers start counting from the file, as the caller passes them in, and are
            // stored unchanged.
            this.ZeilenNr = zeilenNummer;
        }

        #region Bausteine

        /// <summary>
        /// Datensatztypen
        /// </summary>
        public enum DatenSatzTyp
        {
            /// <summary>
            /// Datensatzvorspann
            /// </summary>
            VOSZ = 0,
            /// <summary>
            /// Datensatzkopf
            /// </summary>
            DSKO = 1,
            /// <summary>
            /// Nachricht Vorspann
            /// </summary>
            NCSZ = 2,
            /// <summary>
            /// BW02		Bescheinigung über den Arbeitgeberanteil und den Beitragszuschuss zur Krankenversicherung
            /// </summary>
            BW02 = 3,
            /// <summary>
            /// Bescheinigung über den Arbeitgeberanteil und den Beitragszuschuss zur Pflege-, Renten- und Arbeitslosenversicherung
            /// </summary>
            BW03 = 4,
            /// <summary>
            /// DSAB		Rentenversicherung - Beginn der Ausbildung/Abschluss der Meldung
            /// </summary>
            DSAB = 5,
            /// <summary>
            /// Rentenversicherung - Rentenversicherungsausweis
            /// </summary>
            DSAK = 6,
            /// <summary>
            /// DSAS		Krankenversicherung - Geringfügigkeit/Geschätzte Arbeitsstunden
            /// </summary>
            DSAS = 7,
            /// <summary>
            /// BDA - Mitteilung über die Zuordnung der Beitragsnachweise zu der Versicherungsnummer.
            /// </summary>
            DSBD = 8,
            /// <summary>
            /// BDA - Mitteilung über einen Einmalbetrag
            /// </summary>
            DSBE = 9,
            /// <summary>
            /// DSSD		Krankenversicherung - Abmeldung
            /// </summary>
            DSSD = 10,
            /// <summary>
            /// Krankenversicherung - Rückmeldung zum Abmeldung
            /// </summary>
            DSER = 11,
            /// <summary>
            /// Krankenversicherung - Beitragszuschuss/Kassenwechsel
            /// </summary>
            DSEU = 12,
            /// <summary>
            /// Unfallversicherung - Kontenklärung
            /// </summary>
            DSKK = 13,
            /// <summary>
            /// Krankenversicherung - Nachweis Gesamtbeitrag und Beitragszuschuss
            /// </summary>
            DSLN = 14,
            /// <summary>
            /// BDA - Mitteilung über Zu- und Abgänge in landwirtschaftlichen Kurzarbeitergeldverfahren
            /// </summary>
            DSLW = 15,
            /// <summary>
            /// DSME		Krankenversicherung - Meldungen
            /// </summary>
            DSME = 16,
            /// <summary>
            /// DSNE		Krankenversicherung - Nachträgliche Meldungen
            /// </summary>
            DSNE = 17,
            /// <summary>
            /// DSRA		Rentenversicherung - Rentenversicherungsausweis / resonderte Meldung
            /// </summary>
            DSRA = 18,
            /// <summary>
            /// DSVV		Pflegeversicherung - Voranmeldung
            /// </summary>
            DSVV = 19,
            /// <summary>
            /// DSVZ		Pflegeversicherung - BDA / GKV - Zahlstelle
            /// </summary>
            DSVZ = 20,
            /// <summary>
            /// Euroabkommen
            /// </summary>
            SVTOAG = 21
        }
        #endregion Bausteine

        #region Properties

        public DatenSatzTyp SatzTyp { get; set; }

        #region Bausteine

        /// <summary>
        /// BE_VOSZ ==> K.2d	Datensatzvorspann
        /// </summary>
        public VOSZ VOSZ { get; set; }

        /// <summary>
        /// BE_NCSZ ==> K.1c	Nachrichtenvorspann 
        /// </summary>
        public NCSZ NCSZ { get; set; }

        /// <summary>
        /// BE_VOSZ ==> K.2d	Datensatzvorspann
        /// </summary>
        public VOSZ VOSZ1 { get; set; }

        /// <summary>
        /// BE_VOSZ ==> K.2d	Datensatzvorspann
        /// </summary>
        public VOSZ VOSZ2 { get; set; }

        /// <summary>
        /// BE_NCSZ ==> K.1c	Nachrichtenvorspann 
        /// </summary>
        public NCSZ NCSZ1 { get; set; }

        /// <summary>
        /// BE_NCSZ ==> K.1c	Nachrichtenvorspann 
        /// </summary>
        public NCSZ NCSZ2 { get; set; }

        /// <summary>
        /// BW02	Bescheinigung über den Arbeitgeberanteil und den Beitragszuschuss zur Krankenversicherung 
        /// (ehemals DSL4)
        /// </summary>
        public BW02 BW02 { get; set; }

        /// <summary>
        /// BW03	Bescheinigung über den Arbeitgeberanteil und den Beitragszuschuss zur Pflege-, Renten- 
        /// und Arbeitslosenversicherung
        /// (ehemals DSL5)
        /// </summary>
        public BW03 BW03 { get; set; }

        /// <summary>
        /// DSAB	Rentenversicherung 
        /// - Beginn der Ausbildung / Abschluss der Meldung 
        /// (ehemals DSLS)
        /// </summary>
        public DSAB DSAB { get; set; }

        /// <summary>
        /// DSAS	Krankenversicherung 
        /// - Geringfügigkeit/Geschätzte Arbeitsstunden 
        /// (ehemals DSL6)
        /// </summary>
        public DSAS DSAS { get; set; }

        /// <summary>
        /// DSAK	Rentenversicherung 
        /// - Rentenversicherungsausweis 
        /// (ehemals DSR8)
        /// </summary>
        public DSAK DSAK { get; set; }

        /// <summary>
        /// DSBD	BDA 
        /// - Mitteilung über die Zuordnung der Beitragsnachweise zu der Versicherungsnummer. 
        /// (ehemals DSI0)
        /// </summary>
        public DSBD DSBD { get; set; }

        /// <summary>
        /// DSBE	BDA 
        /// - Mitteilung über einen Einmalbetrag 
        /// (ehemals DSE4)
        /// </summary>
        public DSBE DSBE { get; set; }

        /// <summary>
        /// DSER	Krankenversicherung 
        /// - Rückmeldung zum Abmeldung 
        /// (ehemals DSL8)
        /// </summary>
        public DSER DSER { get; set; }

        /// <summary>
        /// DSEU	Krankenversicherung 
        /// - Beitragszuschuss/Kassenwechsel 
        /// (ehemals DSL9)
        /// </summary>
        public DSEU DSEU { get; set; }

        /// <summary>
        /// DSKK	Unfallversicherung 
        /// - Kontenklärung 
        /// (ehemals DSU6)
        /// </summary>
        public DSKK DSKK { get; set; }

        /// <summary>
        /// DSLN	Krankenversicherung 
        /// - Nachweis Gesamtbeitrag und Beitragszuschuss 
        /// (ehemals DSL7)
        /// </summary>
        public DSLN DSLN { get; set; }

        /// <summary>
        /// DSKO	Krankenkasse ==> K.2f	Datensatzkopf
        /// </summary>
        public DSKO DSKO { get; set; }

        /// <summary>
        /// DSLW	BDA 
        /// - Mitteilung über Zu- und Abgänge in landwirtschaftlichen Kurzarbeitergeldverfahren 
        /// (ehemals DSIN)
        /// </summary>
        public DSLW DSLW { get; set; }

        /// <summary>
        /// DSME	Krankenversicherung 
        /// - Meldungen 
        /// (ehemals DSL1)
        /// </summary>
        public DSME DSME { get; set; }

        /// <summary>
        /// DSNE	Krankenversicherung 
        /// - Nachträgliche Meldungen 
        /// (ehemals DSL2)
        /// </summary>
        public DSNE DSNE { get; set; }

        /// <summary>
        /// DSRA	Rentenversicherung 
        /// - Rentenversicherungsausweis / resonderte Meldung 
        /// (ehemals DSRV)
        /// </summary>
        public DSRA DSRA { get; set; }

        /// <summary>
        /// DSSD	Krankenversicherung 
        /// - Abmeldung 
        /// (ehemals DSL3)
        /// </summary>
        public DSSD DSSD { get; set; }

        /// <summary>
        /// DSVV	Pflegeversicherung 
        /// - Voranmeldung 
        /// (ehemals DSFI)
        /// </summary>
        public DSVV DSVV { get; set; }

        /// <summary>
        /// DSVZ	Pflegeversicherung 
        /// - BDA / GKV - Zahlstelle 
        /// (ehemals DSFA)
        /// </summary>
        public DSVZ DSVZ { get; set; }

        /// <summary>
        /// SVTOAG Datensatz
        /// </summary>
        public SVTOAG SVTOAG { get; set; }
        #endregion Bausteine

        /// <summary>
        /// enthält die Anzahl c/DBFE der Datei wie sie in der Datei steht. Wird zur Prüfung verwendet, ob die 
        /// Anzahl mit i/DBFE übereinstimmt
        /// </summary>
        public int DBFECnt { get; set; }

        /// <summary>
        /// enthält die Anzahl c/DBFU der Datei wie sie in der Datei steht. Wird zur Prüfung verwendet, ob die 
        /// Anzahl mit i/DBFU übereinstimmt
        /// </summary>
        public int DBFUCnt { get; set; }

        /// <summary>
        /// In den Vorspannsätzen wird eine sich änderndes Verfahrensmerkmal gesetzt.
        /// Im DSKO steht das Verfahrensmerkmal (z.B. KV)
        /// </summary>
        private string Verfahrensmerkmal { get; set; }

        /// <summary>
        /// Enthält die aktuelle Zeilenummer
        /// </summary>
        public int ZeilenNr { get; set; }

        /// <summary>
        /// Enthält die aktuelle TransaktionsNr, bzw. die letztgezeichnende
        /// </summary>
        public Int64 TransaktionsNummer { get; set; }

        /// <summary>
        /// BBNR der 1. Firma
        /// </summary>
        public string BbnrFirmaProtokoll { get; set; }

        /// <summary>
        /// Benutzername für das Protokoll
        /// </summary>
        public string BenutzerNameProtokoll { get; set; }

        /// <summary>
        /// DateId gibt an, in welcher NDS-Datei der Datensatz steht
        /// </summary>
        public Int64 DateiId { get; set; }

        /// <summary>
        /// Gibt an, ob in einer Datensatzsequenz der DSxx ein Nachweissyschlüssel (Vo) vorhanden war (false: nicht vorhanden)
        /// </summary>
        public bool VorgangsIdExist { get; set; }

        #endregion Properties

        #region Methoden

        /// <summary>
        /// Ermittelt den Datensatztypen
        /// </summary>
        /// <param name="satzTyp">Datensatztyp als String aus der Datei</param>
        /// <returns>Gibt den aufgezählten Datensatztyp zurück</returns>
        private static DatenSatzTyp GetSatzTyp(string satzTyp)
        {
            // The type code is matched against the enum names without regard to case. An unknown
            // code throws InvalidDataException, so every later step can rely on a known type. A
            // null code also throws, because Compare orders null before every name.
            foreach (var item in Enum.GetValues(typeof(DatenSatzTyp)))
            {
                if (string.Compare(satzTyp, item.ToString().ToUpper(CultureInfo.InvariantCulture), StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return (DatenSatzTyp)item;
                }
            }

            throw new InvalidDataException("Der Datensatz \"" + satzTyp + "\" ist unbekannt!");
        }


        /// <summary>
        /// Erzeugt den Datensatz
        /// </summary>
        /// <param name="zeile">String aus der Datei</param>
        /// <param name="satzTyp">Schlüssel des Datensatztyps</param>
        /// <param name="zeilenNr">Zeilennummer aus der Datei</param>
        /// <returns>Einen Datensatztypen nach Header BE_KK_NDSLST_V003. Hierzu gehören alle Datensatzgruppen.</returns>
        internal CDatensatz GetValue(string zeile, string satzTyp, int zeilenNr)
        {
            CDatensatz.DatenSatzTyp datensatztyp = GetSatzTyp(satzTyp);
            // A new instance is built for each line. The instance this method is called on is not
            // changed, and only the line number and the parsed block are carried over.
            var datensatz = new CDatensatz(zeilenNr) { SatzTyp = datensatztyp };
            switch (datensatz.SatzTyp)
            {

                case DatenSatzTyp.VOSZ:
                    datensatz.VOSZ = new VOSZ(zeile);
                    // The c/DBFE count is copied from the block as it was read, so later checks
                    // can compare it with the number of i/DBFE blocks found.
                    datensatz.DBFECnt = datensatz.VOSZ.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.VOSZ.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.NCSZ:
                    datensatz.NCSZ = new NCSZ(zeile);
                    datensatz.DBFECnt = datensatz.NCSZ.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.NCSZ.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSKO:
                    datensatz.DSKO = new DSKO(zeile);
                    datensatz.DBFECnt = datensatz.DSKO.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSKO.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.BW02:
                    datensatz.BW02 = new BW02(zeile);
                    datensatz.DBFECnt = datensatz.BW02.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.BW02.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.BW03:
                    datensatz.BW03 = new BW03(zeile);
                    datensatz.DBFECnt = datensatz.BW03.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.BW03.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSAB:
                    datensatz.DSAB = new DSAB(zeile);
                    datensatz.DBFECnt = datensatz.DSAB.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSAB.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSAK:
                    datensatz.DSAK = new DSAK(zeile);
                    datensatz.DBFECnt = datensatz.DSAK.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSAK.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSAS:
                    datensatz.DSAS = new DSAS(zeile);
                    datensatz.DBFECnt = datensatz.DSAS.DBFE.Anzahl;
                    // Only DSAS and DSLN can carry a DBFU count. Without HasDBFU, DBFUCnt keeps
                    // its default of 0.
                    if (datensatz.DSAS.HasDBFU)
                    {
                        datensatz.DBFUCnt = datensatz.DSAS.DBFU.AnzahlFu;
                    }

                    datensatz.Verfahrensmerkmal = datensatz.DSAS.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSBD:
                    datensatz.DSBD = new DSBD(zeile);
                    datensatz.DBFECnt = datensatz.DSBD.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSBD.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSBE:
                    datensatz.DSBE = new DSBE(zeile);
                    datensatz.DBFECnt = datensatz.DSBE.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSBE.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSER:
                    datensatz.DSER = new DSER(zeile);
                    datensatz.DBFECnt = datensatz.DSER.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSER.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSEU:
                    datensatz.DSEU = new DSEU(zeile);
                    datensatz.DBFECnt = datensatz.DSEU.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSEU.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSKK:
                    datensatz.DSKK = new DSKK(zeile);
                    datensatz.DBFECnt = datensatz.DSKK.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSKK.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSLN:
                    datensatz.DSLN = new DSLN(zeile);
                    datensatz.DBFECnt = datensatz.DSLN.DBFE.Anzahl;
                    if (datensatz.DSLN.HasDBFU)
                    {
                        datensatz.DBFUCnt = datensatz.DSLN.DBFU.AnzahlFu;
                    }

                    datensatz.Verfahrensmerkmal = datensatz.DSLN.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSLW:
                    datensatz.DSLW = new DSLW(zeile);
                    datensatz.DBFECnt = datensatz.DSLW.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSLW.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSME:
                    datensatz.DSME = new DSME(zeile);
                    datensatz.DBFECnt = datensatz.DSME.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSME.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSNE:
                    datensatz.DSNE = new DSNE(zeile);
                    datensatz.DBFECnt = datensatz.DSNE.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSNE.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSRA:
                    datensatz.DSRA = new DSRA(zeile);
                    datensatz.DBFECnt = datensatz.DSRA.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSRA.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSSD:
                    datensatz.DSSD = new DSSD(zeile);
                    // For DSSD the DBFE count is always 0, which matches GetDBFE returning null
                    // for this type.
                    datensatz.DBFECnt = 0;
                    datensatz.Verfahrensmerkmal = datensatz.DSSD.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSVV:
                    datensatz.DSVV = new DSVV(zeile);
                    datensatz.DBFECnt = datensatz.DSVV.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSVV.Verfahrensmerkmal;
                    return datensatz;

                case DatenSatzTyp.DSVZ:
                    datensatz.DSVZ = new DSVZ(zeile);
                    datensatz.DBFECnt = datensatz.DSVZ.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSVZ.Verfahrensmerkmal;
                    return datensatz;

                // SVTOAG is a known type but is not parsed here, so GetValue returns null for it.
                // Callers must handle a null result.
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Gibt den Datensatz "i" (Info) zurück.
        /// </summary>
        /// <param name="datensatz">Datensatz für den i/DBFE gesucht wird</param>
        /// <returns>DBFE</returns>
        public DBFE GetDBFE(CDatensatz datensatz)
        {
            // Each case reads the block that GetValue filled for the same SatzTyp. If SatzTyp is
            // changed afterwards without filling the matching property, a NullReferenceException
            // follows. SVTOAG throws NotImplementedException.
            switch (datensatz.SatzTyp)
            {
                case CDatensatz.DatenSatzTyp.BW02:
                    return datensatz.BW02.DBFE;

                case CDatensatz.DatenSatzTyp.BW03:
                    return datensatz.BW03.DBFE;

                case CDatensatz.DatenSatzTyp.DSAB:
                    return datensatz.DSAB.DBFE;

                case CDatensatz.DatenSatzTyp.DSAK:
                    return datensatz.DSAK.DBFE;

                case CDatensatz.DatenSatzTyp.DSAS:
                    return datensatz.DSAS.DBFE;

                case CDatensatz.DatenSatzTyp.DSBD:
                    return datensatz.DSBD.DBFE;

                case CDatensatz.DatenSatzTyp.DSBE:
                    return datensatz.DSBE.DBFE;

                case CDatensatz.DatenSatzTyp.DSER:
                    return datensatz.DSER.DBFE;

                case CDatensatz.DatenSatzTyp.DSEU:
                    return datensatz.DSEU.DBFE;

                case CDatensatz.DatenSatzTyp.DSKK:
                    return datensatz.DSKK.DBFE;

                case CDatensatz.DatenSatzTyp.DSKO:
                    return datensatz.DSKO.DBFE;

                case CDatensatz.DatenSatzTyp.DSLN:
                    return datensatz.DSLN.DBFE;

                case CDatensatz.DatenSatzTyp.DSLW:
                    return datensatz.DSLW.DBFE;

                case CDatensatz.DatenSatzTyp.DSME:
                    return datensatz.DSME.DBFE;

                case CDatensatz.DatenSatzTyp.DSNE:
                    return datensatz.DSNE.DBFE;

                case CDatensatz.DatenSatzTyp.DSRA:
                    return datensatz.DSRA.DBFE;

                // DSSD records have no DBFE block here, so callers must allow for null.
                case CDatensatz.DatenSatzTyp.DSSD:
                    return null;

                case CDatensatz.DatenSatzTyp.DSVV:
                    return datensatz.DSVV.DBFE;

                case CDatensatz.DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.DBFE;

                case CDatensatz.DatenSatzTyp.NCSZ:
                    return datensatz.NCSZ.DBFE;

                case CDatensatz.DatenSatzTyp.VOSZ:
                    return datensatz.VOSZ.DBFE;

                default:
                    throw new NotImplementedException(string.Format("Das Ermitteln des DBFE für den Datensatz \"{0}\" ist nicht implementiert!", datensatz.SatzTyp));
            }
        }

        /// <summary>
        /// Gibt die DatensatzId des Typs CDatensatz anhand des übergebenen Datensatzobjekts zurück.
        /// </summary>
        /// <param name="datensatz">Datensatz für den die DatensatzId gesucht wird</param>
        /// <returns>DatensatzId</returns>
        public string GetDatensatzId(CDatensatz datensatz)
        {
            string id = string.Empty;
            string idAz = string.Empty;
            // The types not listed here (VOSZ, NCSZ, DSKO, DSKK, SVTOAG) always give an empty
            // string. Only values of at least DATENSATZID_MIN_LEN characters are taken, so a short
            // identifier also gives an empty string.
            switch (datensatz.SatzTyp)
            {

                case CDatensatz.DatenSatzTyp.BW02:
                    if (!string.IsNullOrEmpty(datensatz.BW02.DatensatzId) && (datensatz.BW02.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.BW02.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.BW03:
                    if (!string.IsNullOrEmpty(datensatz.BW03.DatensatzId) && (datensatz.BW03.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.BW03.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSAB:
                    if (!string.IsNullOrEmpty(datensatz.DSAB.DatensatzId) && (datensatz.DSAB.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSAB.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSAK:
                    if (!string.IsNullOrEmpty(datensatz.DSAK.DatensatzId) && (datensatz.DSAK.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSAK.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSAS:
                    if (!string.IsNullOrEmpty(datensatz.DSAS.DatensatzId) && (datensatz.DSAS.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSAS.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSBD:
                    if (!string.IsNullOrEmpty(datensatz.DSBD.DatensatzId) && (datensatz.DSBD.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSBD.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSBE:
                    // For versions "02" and later the record identifier is used. For older
                    // versions, or when that identifier is too short, the originator's file
                    // reference is used, but only if it also has at least 20 characters.
                    if ((string.Compare(datensatz.DSBE.VersionsNr, "02", StringComparison.Ordinal) >= 0) && !string.IsNullOrEmpty(datensatz.DSBE.DatensatzId) && (datensatz.DSBE.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSBE.DatensatzId;
                    }
                    else if (!string.IsNullOrEmpty(datensatz.DSBE.AktenzeichenVerursacher) && (datensatz.DSBE.AktenzeichenVerursacher.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSBE.AktenzeichenVerursacher;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSER:
                    if (!string.IsNullOrEmpty(datensatz.DSER.DatensatzId) && (datensatz.DSER.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSER.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSEU:
                    if (!string.IsNullOrEmpty(datensatz.DSEU.DatensatzId) && (datensatz.DSEU.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSEU.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSRA:
                    if (!string.IsNullOrEmpty(datensatz.DSRA.DatensatzId) && (datensatz.DSRA.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSRA.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSLN:
                    if (!string.IsNullOrEmpty(datensatz.DSLN.DatensatzId) && (datensatz.DSLN.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSLN.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSLW:
                    if (!string.IsNullOrEmpty(datensatz.DSLW.DatensatzId) && (datensatz.DSLW.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSLW.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSME:
                    // VersionsNr is compared as ordinal text, so the rule holds for two-digit
                    // values such as "03", "04" or "10", but "3" would sort after "03". If
                    // VersionsNr is null, Compare returns a negative value and only the file
                    // reference branch below is used.
                    if ((string.Compare(datensatz.DSME.VersionsNr, "03", StringComparison.Ordinal) >= 0) && !string.IsNullOrEmpty(datensatz.DSME.DatensatzId) && (datensatz.DSME.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSME.DatensatzId;
                    }

                    // This check runs even when the version test above succeeded. idAz is kept
                    // only as a fallback and is applied after the switch.
                    if (!string.IsNullOrEmpty(datensatz.DSME.AktenzeichenKrankenkasse) && (datensatz.DSME.AktenzeichenKrankenkasse.Length >= DATENSATZID_MIN_LEN))
                    {
                        idAz = datensatz.DSME.AktenzeichenKrankenkasse;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSNE:
                    if (!string.IsNullOrEmpty(datensatz.DSNE.DatensatzId) && (datensatz.DSNE.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSNE.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSSD:
                    if (!string.IsNullOrEmpty(datensatz.DSSD.DatensatzId) && (datensatz.DSSD.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSSD.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSVV:
                    if (!string.IsNullOrEmpty(datensatz.DSVV.DatensatzId) && (datensatz.DSVV.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSVV.DatensatzId;
                    }

                    break;

                case CDatensatz.DatenSatzTyp.DSVZ:
                    // The same version rule as DSBE applies: from "02" on the record identifier is
                    // used, and otherwise the originator's file reference.
                    if ((string.Compare(datensatz.DSVZ.VersionsNr, "02", StringComparison.Ordinal) >= 0) && !string.IsNullOrEmpty(datensatz.DSVZ.DatensatzId) && (datensatz.DSVZ.DatensatzId.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSVZ.DatensatzId;
                    }
                    else if (!string.IsNullOrEmpty(datensatz.DSVZ.AktenzeichenVerursacher) && (datensatz.DSVZ.AktenzeichenVerursacher.Length >= DATENSATZID_MIN_LEN))
                    {
                        id = datensatz.DSVZ.AktenzeichenVerursacher;
                    }

                    break;
            }

            // The DSME file reference (idAz) is used only when no identifier was found, or the one
            // found is only whitespace. For every other record type idAz stays empty, so an empty
            // string is returned.
            if (string.IsNullOrWhiteSpace(id))
            {
                id = idAz;
            }

            return id;
        }

        /// <summary>
        /// Liefert den DBFU (Schlüssel -i/DBFU-) eines bestimmten Datensatzes zurück.
        /// </summary>
        /// <param name="datensatz">Datensatz für den der -i/DBFU- gesucht wird</param>
        /// <returns>DBFU</returns>
        public DBFU GetDBFU(CDatensatz datensatz)
        {
            // Only DSAS and DSLN have a DBFU. For every other type the result is null, and for
            // those two it can still be null when the block is absent.
            switch (datensatz.SatzTyp)
            {
                case DatenSatzTyp.DSAS:
                    return datensatz.DSAS.DBFU;

                case DatenSatzTyp.DSLN:
                    return datensatz.DSLN.DBFU;

                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Liefert das Erstell-Datum ("ErstellDatum") eines Datensatzes zurück.
        /// </summary>
        /// <param name="datensatz">Datensatz für den das Erstelldatum gesucht wird</param>
        /// <returns>Erstelldatum</returns>
        public string GetErstellDatum(CDatensatz datensatz)
        {
            // VOSZ, NCSZ, DSKO and SVTOAG have no creation date in this method and give an empty
            // string instead of throwing. GetVerursacher, GetAbsender, GetKennung and
            // GetVersionsNr below follow the same rule.
            switch (datensatz.SatzTyp)
            {
                case CDatensatz.DatenSatzTyp.BW02:
                    return datensatz.BW02.ErstellDatum;

                case CDatensatz.DatenSatzTyp.BW03:
                    return datensatz.BW03.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSAB:
                    return datensatz.DSAB.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSAK:
                    return datensatz.DSAK.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSAS:
                    return datensatz.DSAS.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSBD:
                    return datensatz.DSBD.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSBE:
                    return datensatz.DSBE.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSER:
                    return datensatz.DSER.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSEU:
                    return datensatz.DSEU.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSKK:
                    return datensatz.DSKK.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSLN:
                    return datensatz.DSLN.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSLW:
                    return datensatz.DSLW.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSME:
                    return datensatz.DSME.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSNE:
                    return datensatz.DSNE.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSRA:
                    return datensatz.DSRA.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSSD:
                    return datensatz.DSSD.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSVV:
                    return datensatz.DSVV.ErstellDatum;

                case CDatensatz.DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.ErstellDatum;

                default:
                    break;
            }

            return string.Empty;
        }


        /// <summary>
        /// Liefert die BBNRVerursacher ("BbnrVerursacher") eines bestimmten Datensatzes zurück.
        /// </summary>
        /// <param name="datensatz">Datensatz für den die BBNR des Verursachers gesucht wird</param>
        /// <returns>BBNR des Verursachers</returns>
        public string GetVerursacher(CDatensatz datensatz)
        {
            // The field that holds the originator differs by record type, for example the employer
            // BBNR for BW02 and DSKK, or the paying office for BW03 and DSVZ.
            switch (datensatz.SatzTyp)
            {
                case CDatensatz.DatenSatzTyp.BW02:
                    return datensatz.BW02.BbnrArbeitgeber;

                case CDatensatz.DatenSatzTyp.BW03:
                    return datensatz.BW03.BbnrZahlstelle;

                case CDatensatz.DatenSatzTyp.DSAB:
                    return datensatz.DSAB.BbnrVerursacher;

                case CDatensatz.DatenSatzTyp.DSAK:
                    return datensatz.DSAK.BbnrVerursacher;

                case CDatensatz.DatenSatzTyp.DSAS:
                    return datensatz.DSAS.BbnrLohnBetrieb;

                case CDatensatz.DatenSatzTyp.DSBD:
                    return datensatz.DSBD.BbnrBetriebsStaette;

                case CDatensatz.DatenSatzTyp.DSBE:
                    return datensatz.DSBE.BbnrVerursacher;

                case CDatensatz.DatenSatzTyp.DSER:
                    return datensatz.DSER.BbnrVerursacher;

                case CDatensatz.DatenSatzTyp.DSEU:
                    return datensatz.DSEU.BbnrVerursacher;

                case CDatensatz.DatenSatzTyp.DSKK:
                    return datensatz.DSKK.BbnrArbeitgeber;

                case CDatensatz.DatenSatzTyp.DSLN:
                    return datensatz.DSLN.BbnrLohnBetrieb;

                case CDatensatz.DatenSatzTyp.DSLW:
                    return datensatz.DSLW.BbnrVerursacher;

                case CDatensatz.DatenSatzTyp.DSME:
                    return datensatz.DSME.BbnrVerursacher;

                case CDatensatz.DatenSatzTyp.DSNE:
                    return datensatz.DSNE.BbnrVerursacher;

                case CDatensatz.DatenSatzTyp.DSRA:
                    return datensatz.DSRA.BbnrAg;

                case CDatensatz.DatenSatzTyp.DSSD:
                    return datensatz.DSSD.BbnrLohnBetrieb;

                case CDatensatz.DatenSatzTyp.DSVV:
                    return datensatz.DSVV.BbnrVerursacher;

                case CDatensatz.DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.BbnrZahlstelle;

                default:
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Liefert die BBNRAbsender ("BbnrAbsender") eines bestimmten Datensatzes zurück.
        /// </summary>
        /// <param name="datensatz">Datensatz für den die BBNR des Absenders gesucht wird</param>
        /// <returns>BBNR des Absenders</returns>
        public string GetAbsender(CDatensatz datensatz)
        {
            switch (datensatz.SatzTyp)
            {
                case CDatensatz.DatenSatzTyp.BW02:
                    return datensatz.BW02.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.BW03:
                    return datensatz.BW03.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSAB:
                    return datensatz.DSAB.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSAK:
                    return datensatz.DSAK.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSAS:
                    return datensatz.DSAS.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSBD:
                    return datensatz.DSBD.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSBE:
                    return datensatz.DSBE.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSER:
                    return datensatz.DSER.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSEU:
                    return datensatz.DSEU.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSKK:
                    return datensatz.DSKK.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSLN:
                    return datensatz.DSLN.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSLW:
                    return datensatz.DSLW.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSME:
                    return datensatz.DSME.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSNE:
                    return datensatz.DSNE.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSRA:
                    return datensatz.DSRA.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSSD:
                    return datensatz.DSSD.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSVV:
                    return datensatz.DSVV.BbnrAbsender;

                case CDatensatz.DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.BbnrAbsender;

                default:
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Liefert die Kennung ("Kennung") eines bestimmten Datensatzes zurück.
        /// </summary>
        /// <param name="datensatz">Datensatz für den die Kennung gesucht wird</param>
        /// <returns>Kennung</returns>
        public string GetKennung(CDatensatz datensatz)
        {
            switch (datensatz.SatzTyp)
            {
                case CDatensatz.DatenSatzTyp.BW02:
                    return datensatz.BW02.Kennung;

                case CDatensatz.DatenSatzTyp.BW03:
                    return datensatz.BW03.Kennung;

                case CDatensatz.DatenSatzTyp.DSAB:
                    return datensatz.DSAB.Kennung;

                case CDatensatz.DatenSatzTyp.DSAK:
                    return datensatz.DSAK.Kennung;

                case CDatensatz.DatenSatzTyp.DSAS:
                    return datensatz.DSAS.Kennung;

                case CDatensatz.DatenSatzTyp.DSBD:
                    return datensatz.DSBD.Kennung;

                case CDatensatz.DatenSatzTyp.DSBE:
                    return datensatz.DSBE.Kennung;

                case CDatensatz.DatenSatzTyp.DSER:
                    return datensatz.DSER.Kennung;

                case CDatensatz.DatenSatzTyp.DSEU:
                    return datensatz.DSEU.Kennung;

                case CDatensatz.DatenSatzTyp.DSKK:
                    return datensatz.DSKK.Kennung;

                case CDatensatz.DatenSatzTyp.DSLN:
                    return datensatz.DSLN.Kennung;

                case CDatensatz.DatenSatzTyp.DSLW:
                    return datensatz.DSLW.Kennung;

                case CDatensatz.DatenSatzTyp.DSME:
                    return datensatz.DSME.Kennung;

                case CDatensatz.DatenSatzTyp.DSNE:
                    return datensatz.DSNE.Kennung;

                case CDatensatz.DatenSatzTyp.DSRA:
                    return datensatz.DSRA.Kennung;

                case CDatensatz.DatenSatzTyp.DSSD:
                    return datensatz.DSSD.Kennung;

                case CDatensatz.DatenSatzTyp.DSVV:
                    return datensatz.DSVV.Kennung;

                case CDatensatz.DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.Kennung;

                default:
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Liefert die VersionsNr ("VersionsNr"), also die aktuell Version der DEÜV-Baustein, des übergebenen 
        /// Datensatzes zurück.
        /// </summary>
        /// <param name="datensatz">Datensatz für den die DEÜV-Baustein gesucht wird</param>
        /// <returns>DEÜV-Baustein als Versionsnummer</returns>
        public string GetVersionsNr(CDatensatz datensatz)
        {
            switch (datensatz.SatzTyp)
            {
                case CDatensatz.DatenSatzTyp.BW02:
                    return datensatz.BW02.VersionsNr;

                case CDatensatz.DatenSatzTyp.BW03:
                    return datensatz.BW03.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSAB:
                    return datensatz.DSAB.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSAK:
                    return datensatz.DSAK.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSAS:
                    return datensatz.DSAS.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSBD:
                    return datensatz.DSBD.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSBE:
                    return datensatz.DSBE.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSER:
                    return datensatz.DSER.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSEU:
                    return datensatz.DSEU.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSKK:
                    return datensatz.DSKK.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSLN:
                    return datensatz.DSLN.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSLW:
                    return datensatz.DSLW.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSME:
                    return datensatz.DSME.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSNE:
                    return datensatz.DSNE.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSRA:
                    return datensatz.DSRA.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSSD:
                    return datensatz.DSSD.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSVV:
                    return datensatz.DSVV.VersionsNr;

                case CDatensatz.DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.VersionsNr;

                default:
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Liefert die TransNr des Datensatzes zurück. Die TransNr beginnt ab der Stelle 10. (die letzten 10 Stellen der mindesten 20 lange Zeichenkette)
        /// </summary>
        /// <param name="datensatz">Datensatz für die TransNr ermittelt werden soll</param>
        /// <returns>TransNr</returns>
        public string GetTransNr(CDatensatz datensatz)
        {
            // This is empty whenever GetDatensatzId finds no usable identifier or the identifier
            // does not have the expected layout.
            return CDatensatz.ExtractTransNr(this.GetDatensatzId(datensatz));
        }

        /// <summary>
        /// Liefert die TransNr des Datensatzes zurück. Die TransNr beginnt ab der Stelle 10. (die letzten 10 Stellen der mindesten 20 lange Zeichenkette)
        /// </summary>
        /// <param name="value">Datensatzkennung (DatensatzId) der ermittelten TransNr für den eine Manipulation ermöglicht werden soll.</param>
        /// <returns>TransNr</returns>
        public static string ExtractTransNr(string value)
        {
            // Null, empty or values shorter than 20 characters give an empty string, so callers
            // never get an exception from this method.
            if (String.IsNullOrEmpty(value) || value.Length < CDatensatz.DATENSATZID_MIN_LEN)
            {
                return string.Empty;
            }

            // The identifier is accepted only when one of the letters C, O, A or P is the first
            // occurrence of that letter in the upper-cased value and sits at index 8, and the
            // first space in the value is at index 9. For example "M9899000C 3812142099" has 'C'
            // at 8 and ' ' at 9. Any other layout falls through to the empty result below.
            if ("COAP".Any(c => value.ToUpper(CultureInfo.InvariantCulture).IndexOf(c) == 8 && value.IndexOf(' ') == 9))
            {
                // Wenn in der Position 8 bzw. 9 eine Trennung zw. Kennung & TransNr (also ein Leerzeichen) steht...
                // ----------------------------------------------------------
                // 01234567890 12345678901 234
                // M9899000100    3812142099
                Int64 transNr;
                // The number is read from index 10 (DATENSATZID_MIN_LEN - 10) to the end and
                // trimmed, so any length beyond 20 is included, not only the last ten characters.
                // If the rest is not a whole Int64 (letters, or more than 19 digits), the result
                // is empty rather than an exception.
                if (!Int64.TryParse(value.Substring(CDatensatz.DATENSATZID_MIN_LEN - 10).Trim(), out transNr))
                {
                    return string.Empty;
                }

                // Parsing and formatting again drops leading zeros and surrounding blanks, so
                // "0003812142" comes back as "3812142".
                return Convert.ToString(transNr);
            }

            // Fehlerfall....(falscher Aufbau der Datensatzkennung)
            return string.Empty;
        }
        #endregion Methoden

    }

}
