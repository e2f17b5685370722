using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Solratia.svnet.Baustein;
using Solratia.svnet.Xml;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Geführtes Schlüssel-Wert-Paar
    /// </summary>
    public class CDatensatz
    {
        public enum DatenSatzTyp
        {
            VOSZ,
            DSKO,
            NCSZ,
            BW02,
            BW03,
            DSAB,
            DSAS,
            DSBD,
            DSBE,
            DSSD,
            DSER,
            DSEU,
            DSKK,
            DSLN,
            DSLW,
            DSME,
            DSNE,
            DSRA,
            DSVV,   // Der DSVV ist in der neu integrierten SVT nicht mehr vorhanden, wird aber zur Prüfung alter Datensätze weiter mitgeführt
            DSVZ,
            SVTOAG     // in SVT: T Z CO APV , danach folgt die Trans-Nr (optional 10-stellig)            
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="CDatensatz"/> Klasse.
        /// </summary>
        public CDatensatz(){}

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="CDatensatz"/> Klasse.
        /// </summary>
        /// <param name="zeilenNummer">Die Position der zu erstellenden Zeile in der originalen Datei.</param>
        public CDatensatz(int zeilenNummer)
        {
            ZeilenNr = zeilenNummer;
        }

        /// <summary>
        /// Der Datensatztyp 
        /// </summary>
        public DatenSatzTyp SatzTyp { get; internal set; }

        /// <summary>
        /// Die Kopfdaten in der ersten Datenzeile einer Datei
        /// </summary>
        public VOSZ VOSZ { get; private set; }

        /// <summary>
        /// Nutzdatencheck: Satz NCSZ
        /// </summary>
        public NCSZ NCSZ { get; private set; }

        /// <summary>
        /// Der erste DatenSatz für Nutzdatencheck: Satz VOSZ
        /// </summary>
        public VOSZ VOSZ1 { get; internal set; }

        /// <summary>
        /// Der zweite DatenSatz für Nutzdatencheck: Satz VOSZ
        /// </summary>
        public VOSZ VOSZ2 { get; set; }

        /// <summary>
        /// Nutzdatencheck: Der erste DatenSatz Satz NCSZ
        /// </summary>
        public NCSZ NCSZ1 { get; internal set; }

        /// <summary>
        /// Nutzdatencheck: Der zweite DatenSatz Satz NCSZ
        /// </summary>
        public NCSZ NCSZ2 { get; internal set; }
        
        /// <summary>
        /// Der Datensatz BW02 ist eine Kontostandsmittelung, die von der DRV erstellt wird.
        /// </summary>
        public BW02 BW02 { get; private set; }

        /// <summary>
        /// Der Datensatz BW03 ist eine Buchungsmittelung, die von der DRV erstellt wird.
        /// </summary>
        public BW03 BW03 { get; private set; }

        /// <summary>
        /// Der Satztyp DSAB ist eine Abrechnung einer Lohn-Rückforderung zwischen Arbeitgeber und Verursacher.
        /// </summary>
        public DSAB DSAB { get; private set; }

        /// <summary>
        /// Der Satztyp DSAS übernimmt Arbeitgeberdaten zwecks Meldungsabstimmung.
        /// </summary>
        public DSAS DSAS { get; private set; }

        /// <summary>
        /// Der Satztyp DSBD ist für Betriebsstättendaten beim Rückforderungsverfahren.
        /// </summary>
        public DSBD DSBD { get; private set; }

        /// <summary>
        /// Der Satztyp DSBE ist eine Vorankündigung über einen Antrag auf Ersatzleistung.
        /// </summary>
        public DSBE DSBE { get; private set; }

        /// <summary>
        /// Der Satztyp DSER ist die Mitteilung einer Erfolgsquote zwischen dem Verursacher und der DRV Bund.
        /// </summary>
        public DSER DSER { get; private set; }

        /// <summary>
        /// Der Satztyp DSEU ist die Mitteilung einer Entscheidung zwischen einem Unfallversicherungsträger und der DRV Bund.
        /// </summary>
        public DSEU DSEU { get; private set; }

        /// <summary>
        /// Der Satztyp DSKK übermittelt Erstattungsbeträge für Krankenbehandlung.
        /// </summary>
        public DSKK DSKK { get; private set; }

        /// <summary>
        /// Der Satztyp DSLN übernimmt Satzaufbau und Struktur für Lohndaten in der Abwicklung.
        /// </summary>
        public DSLN DSLN { get; private set; }

        /// <summary>
        /// Der Satztyp DSKO ist ein Kostenersatzanspruch.
        /// </summary>
        public DSKO DSKO { get; private set; }

        /// <summary>
        /// Der Satztyp DSLW ist eine Weiterbearbeitung zwischen dem Unfallversicherungsträger und der DRV Bund.
        /// </summary>
        public DSLW DSLW { get; private set; }

        /// <summary>
        /// Der Satztyp DSME übermittelt die Monatsersatzleistung für Rückforderungsverfahren.
        /// </summary>
        public DSME DSME { get; private set; }

        /// <summary>
        /// Der Satztyp DSNE ist eine Abrechnung ohne Ersatzleistungen.
        /// </summary>
        public DSNE DSNE { get; private set; }

        /// <summary>
        /// Der Satztyp DSRA ist eine Meldung über eine Rentenabrechnung.
        /// </summary>
        public DSRA DSRA { get; private set; }

        /// <summary>
        /// Der Satztyp DSSD übernimmt ergänzende Daten für Meldungsabstimmung.
        /// </summary>
        public DSSD DSSD { get; private set; }

        /// <summary>
        /// Der Satztyp DSVV ist ein Datensatz zu den variablen Daten. (ab V1.2).
        /// </summary>
        public DSVV DSVV { get; private set; }
                
        /// <summary>
        /// Der Satztyp DSVZ ist ein Verursacherzahlungen.
        /// </summary>
        public DSVZ DSVZ { get; private set; }

        /// <summary>
        /// enthält die Vorgangsnummer für die DRV-Sollstellung
        /// </summary>
        public SVTOAG SVTOAG { get; internal set; }

        /// <summary>
        /// Anzahl der DBFEs
        /// </summary>
        public int DBFECnt { get; private set; }

        /// <summary>
        /// Anzahl der DBFUs
        /// </summary>
        public int DBFUCnt { get; private set; }
        
        /// <summary>
        /// Das Verfahrensmerkmal
        /// </summary>
        private string Verfahrensmerkmal { get; set; }

        /// <summary>
        /// Die Zeilennummer in der originalen Datei um später die originale Reihenfolge beibehalten zu können.
        /// </summary>
        public int ZeilenNr { get; private set; }

        /// <summary>
        /// Enthält die Transaktionsnummer, wenn diese in einem Datensatz vorhanden ist.
        /// </summary>
        public long TransaktionsNummer { get; set; }
        
        /// <summary>
        /// BBNR des Absenders in der Datenzeile des Vorgangs.
        /// </summary>
        public string BbnrFirmaProtokoll { get; set; }

        /// <summary>
        /// Nutzername des Benutzers
        /// </summary>
        public string BenutzerNameProtokoll { get; set; }
        public long DateiId { get; set; }
        public bool VorgangsIdExist { get; set; }

        /// <summary>
        /// Die zulässigen Datensatztypen
        /// </summary>
        /// <exception cref="T:System.IO.InvalidDataException"></exception>
        private static DatenSatzTyp GetSatzTyp(string satzTyp)
        {
            // Matches the record-type text against every enum name, ignoring case, so "dsab" and
            // "DSAB" both resolve to DatenSatzTyp.DSAB.
            foreach (var enumVal in Enum.GetValues(typeof(DatenSatzTyp)))
            {
                if (string.Compare(satzTyp, "" + enumVal.ToString().ToUpper(CultureInfo.InvariantCulture), StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return (DatenSatzTyp)enumVal;
                }
            }
            // Any text that is not an enum name ends here, so callers of GetValue get an
            // InvalidDataException instead of null for an unknown record type.
            throw new InvalidDataException( "Der Datensatz \"" + satzTyp + "\" ist unbekannt!");
        }

        /// <summary>
        /// Ermittelt aus einem String den Schlüssel und den Wert und übergibt diese zurück.
        /// </summary>
        /// <param name="zeile">Der zu überprüfende String</param>
        /// <param name="satzTyp">der Satztyp in Textform</param>
        /// <param name="zeilenNr">die Zeilennummer im Kontext der gesamten Datei</param>
        /// <returns>Ein befülltes Schlüssel-Wert-Paar-Objekt</returns>
        internal CDatensatz GetValue(string zeile, string satzTyp, int zeilenNr)
        {
            // Throws before anything is built when satzTyp is unknown.
            var datenSatzTyp = GetSatzTyp(satzTyp);

            // The result is a new instance carrying the line number; the instance this method is
            // called on is left unchanged.
            var datensatz = new CDatensatz(zeilenNr) { SatzTyp = datenSatzTyp };

            // Every case fills exactly one record property and leaves all the others null, so
            // readers must branch on SatzTyp before touching a record property.
            switch (datensatz.SatzTyp)
            {
                case DatenSatzTyp.VOSZ:
                    datensatz.VOSZ = new VOSZ(zeile);
                    datensatz.DBFECnt = datensatz.VOSZ.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.VOSZ.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.NCSZ:
                    datensatz.NCSZ = new NCSZ(zeile);
                    datensatz.DBFECnt = datensatz.NCSZ.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.NCSZ.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSKO:
                    datensatz.DSKO = new DSKO(zeile);
                    datensatz.DBFECnt = datensatz.DSKO.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSKO.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.BW02:
                    datensatz.BW02 = new BW02(zeile);
                    datensatz.DBFECnt = datensatz.BW02.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.BW02.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.BW03:
                    datensatz.BW03 = new BW03(zeile);
                    datensatz.DBFECnt = datensatz.BW03.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.BW03.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSAB:
                    datensatz.DSAB = new DSAB(zeile);
                    datensatz.DBFECnt = datensatz.DSAB.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSAB.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSAS:
                    datensatz.DSAS = new DSAS(zeile);
                    datensatz.DBFECnt = datensatz.DSAS.DBFE.Anzahl;
                    // DBFUCnt stays at 0 unless the record actually carries a DBFU block.
                    if (datensatz.DSAS.HasDBFU)
                    {
                        datensatz.DBFUCnt = datensatz.DSAS.DBFU.AnzahlFu;
                    }
                    datensatz.Verfahrensmerkmal = datensatz.DSAS.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSBD:
                    datensatz.DSBD = new DSBD(zeile);
                    datensatz.DBFECnt = datensatz.DSBD.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSBD.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSBE:
                    datensatz.DSBE = new DSBE(zeile);
                    datensatz.DBFECnt = datensatz.DSBE.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSBE.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSER:
                    datensatz.DSER = new DSER(zeile);
                    datensatz.DBFECnt = datensatz.DSER.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSER.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSEU:
                    datensatz.DSEU = new DSEU(zeile);
                    datensatz.DBFECnt = datensatz.DSEU.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSEU.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSKK:
                    datensatz.DSKK = new DSKK(zeile);
                    datensatz.DBFECnt = datensatz.DSKK.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSKK.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSLN:
                    datensatz.DSLN = new DSLN(zeile);
                    datensatz.DBFECnt = datensatz.DSLN.DBFE.Anzahl;
                    // As with DSAS, DBFUCnt stays at 0 when no DBFU block is present.
                    if (datensatz.DSLN.HasDBFU)
                    {
                        datensatz.DBFUCnt = datensatz.DSLN.DBFU.AnzahlFu;
                    }
                    datensatz.Verfahrensmerkmal = datensatz.DSLN.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSLW:
                    datensatz.DSLW = new DSLW(zeile);
                    datensatz.DBFECnt = datensatz.DSLW.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSLW.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSME:
                    datensatz.DSME = new DSME(zeile);
                    datensatz.DBFECnt = datensatz.DSME.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSME.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSNE:
                    datensatz.DSNE = new DSNE(zeile);
                    datensatz.DBFECnt = datensatz.DSNE.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSNE.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSRA:
                    datensatz.DSRA = new DSRA(zeile);
                    datensatz.DBFECnt = datensatz.DSRA.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSRA.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSSD:
                    datensatz.DSSD = new DSSD(zeile);
                    // DSSD carries no DBFE block, so its count is fixed at 0; this matches GetDBFE
                    // returning null for DSSD.
                    datensatz.DBFECnt = 0;
                    datensatz.Verfahrensmerkmal = datensatz.DSSD.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSVV:
                    datensatz.DSVV = new DSVV(zeile);
                    datensatz.DBFECnt = datensatz.DSVV.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSVV.Verfahrensmerkmal;
                    break;
                case DatenSatzTyp.DSVZ:
                    datensatz.DSVZ = new DSVZ(zeile);
                    datensatz.DBFECnt = datensatz.DSVZ.DBFE.Anzahl;
                    datensatz.Verfahrensmerkmal = datensatz.DSVZ.Verfahrensmerkmal;
                    break;
                // Reached for SVTOAG, which GetSatzTyp accepts but which has no case here, so the
                // caller receives null rather than a record.
                default:
                    return null;
            }
            return datensatz;
        }

        /// <summary>
        /// Den DBFE im Datesatz lesen.
        /// In einem Datensatz wird immer nur ein DBFE aufgeführt
        /// </summary>
        /// <param name="datensatz">Der Datensatz</param>
        /// <returns>Den DBFE</returns>
        /// <exception cref="T:System.NotImplementedException"></exception>
        public DBFE GetDBFE(CDatensatz datensatz)
        {
            // Assumes the record property that matches SatzTyp is set, as GetValue does; any other
            // property is null and would throw here.
            switch (datensatz.SatzTyp)
            {
                case DatenSatzTyp.BW02:
                    return datensatz.BW02.DBFE;
                case DatenSatzTyp.BW03:
                    return datensatz.BW03.DBFE;
                case DatenSatzTyp.DSAB:
                    return datensatz.DSAB.DBFE;
                case DatenSatzTyp.DSAS:
                    return datensatz.DSAS.DBFE;
                case DatenSatzTyp.DSBD:
                    return datensatz.DSBD.DBFE;
                case DatenSatzTyp.DSBE:
                    return datensatz.DSBE.DBFE;
                case DatenSatzTyp.DSER:
                    return datensatz.DSER.DBFE;
                case DatenSatzTyp.DSEU:
                    return datensatz.DSEU.DBFE;
                case DatenSatzTyp.DSKK:
                    return datensatz.DSKK.DBFE;
                case DatenSatzTyp.DSKO:
                    return datensatz.DSKO.DBFE;    // Satztyp DSKO und DSLN benötigen KV-Abschnitt *
                case DatenSatzTyp.DSLN:
                    return datensatz.DSLN.DBFE;    // Satztyp DSKO und DSLN benötigen KV-Abschnitt *
                case DatenSatzTyp.DSLW:
                    return datensatz.DSLW.DBFE;
                case DatenSatzTyp.DSME:
                    return datensatz.DSME.DBFE;
                case DatenSatzTyp.DSNE:
                    return datensatz.DSNE.DBFE;
                case DatenSatzTyp.DSRA:
                    return datensatz.DSRA.DBFE;
                // DSSD has no DBFE block, so callers must handle a null result.
                case DatenSatzTyp.DSSD:
                    return null;
                case DatenSatzTyp.DSVV:
                    return datensatz.DSVV.DBFE;
                case DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.DBFE;
                case DatenSatzTyp.NCSZ:
                    return datensatz.NCSZ.DBFE;
                case DatenSatzTyp.VOSZ:
                     return datensatz.VOSZ.DBFE;
                // Reached for SVTOAG, the only enum value without a case here.
                default:
                    throw new NotImplementedException(string.Format(@"Das Ermitteln des DBFE für den Datensatz ""{0}"" ist nicht implementiert!", datensatz.SatzTyp));
            }
        }


        /// <summary>
        /// Den DBFU im Datesatz lesen.
        /// In einem Datensatz wird immer nur ein DBFU aufgeführt
        /// </summary>
        /// <param name="datensatz">Der Datensatz</param>
        /// <returns>Den DBFU</returns>
        public DBFU GetDBFU(CDatensatz datensatz)
        {
            // Only DSAS and DSLN can carry a DBFU; every other type, and a DSAS or DSLN without
            // one, yields null here or from the record.
            switch (datensatz.SatzTyp)
            {
                case DatenSatzTyp.DSAS:
                    return datensatz.DSAS.DBFU;
                case DatenSatzTyp.DSLN:
                    return datensatz.DSLN.DBFU;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Erstelldatum im Datesatz lesen.
        /// </summary>
        /// <param name="datensatz">Der Datensatz</param>
        /// <returns>Erstelldatum als string</returns>
        public string GetErstellDatum(CDatensatz datensatz)
        {
            // VOSZ, NCSZ, DSKO and SVTOAG fall through to the empty string, so an empty result
            // does not mean the date field was blank.
            switch (datensatz.SatzTyp)
            {
                case DatenSatzTyp.BW02:
                    return datensatz.BW02.ErstellDatum;
                case DatenSatzTyp.BW03:
                    return datensatz.BW03.ErstellDatum;
                case DatenSatzTyp.DSAB:
                    return datensatz.DSAB.ErstellDatum;
                case DatenSatzTyp.DSAS:
                    return datensatz.DSAS.ErstellDatum;
                case DatenSatzTyp.DSBD:
                    return datensatz.DSBD.ErstellDatum;
                case DatenSatzTyp.DSBE:
                    return datensatz.DSBE.ErstellDatum;
                case DatenSatzTyp.DSER:
                    return datensatz.DSER.ErstellDatum;
                case DatenSatzTyp.DSEU:
                    return datensatz.DSEU.ErstellDatum;
                case DatenSatzTyp.DSKK:
                    return datensatz.DSKK.ErstellDatum;
                case DatenSatzTyp.DSLN:
                    return datensatz.DSLN.ErstellDatum;
                case DatenSatzTyp.DSLW:
                    return datensatz.DSLW.ErstellDatum;
                case DatenSatzTyp.DSME:
                    return datensatz.DSME.ErstellDatum;
                case DatenSatzTyp.DSNE:
                    return datensatz.DSNE.ErstellDatum;
                case DatenSatzTyp.DSRA:
                    return datensatz.DSRA.ErstellDatum;
                case DatenSatzTyp.DSSD:
                    return datensatz.DSSD.ErstellDatum;
                case DatenSatzTyp.DSVV:
                    return datensatz.DSVV.ErstellDatum;
                case DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.ErstellDatum;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Verursacher im Datesatz lesen.
        /// </summary>
        /// <param name="datensatz">Der Datensatz</param>
        /// <returns>Verursacher als string</returns>
        public string GetVerursacher(CDatensatz datensatz)
        {
            // The originator comes from a different field per type, for example the employer
            // number for BW02 and DSKK and the paying office for BW03 and DSVZ.
            switch (datensatz.SatzTyp)
            {
                case DatenSatzTyp.BW02:
                    return datensatz.BW02.BbnrArbeitgeber;
                case DatenSatzTyp.BW03:
                    return datensatz.BW03.BbnrZahlstelle;
                case DatenSatzTyp.DSAB:
                    return datensatz.DSAB.BbnrVerursacher;
                // DSAS, DSLN and DSSD deliberately report no originator.
                case DatenSatzTyp.DSAS:
                    return string.Empty;
                case DatenSatzTyp.DSBD:
                    return datensatz.DSBD.BbnrBetriebsStaette;
                case DatenSatzTyp.DSBE:
                    return datensatz.DSBE.BbnrVerursacher;
                case DatenSatzTyp.DSER:
                    return datensatz.DSER.BbnrVerursacher;
                case DatenSatzTyp.DSEU:
                    return datensatz.DSEU.BbnrVerursacher;
                case DatenSatzTyp.DSKK:
                    return datensatz.DSKK.BbnrArbeitgeber;
                case DatenSatzTyp.DSLN:
                    return string.Empty;
                case DatenSatzTyp.DSLW:
                    return datensatz.DSLW.BbnrVerursacher;
                case DatenSatzTyp.DSME:
                    return datensatz.DSME.BbnrVerursacher;
                case DatenSatzTyp.DSNE:
                    return datensatz.DSNE.BbnrVerursacher;
                case DatenSatzTyp.DSRA:
                    return datensatz.DSRA.BbnrAg;
                case DatenSatzTyp.DSSD:
                    return string.Empty;
                case DatenSatzTyp.DSVV:
                    return datensatz.DSVV.BbnrVerursacher;
                case DatenSatzTyp.DSVZ:
                    return datensatz.DSVZ.BbnrZahlstelle;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Doppelt aufgeführte Felder gibt es nicht mehr. 
        /// Die Ausnahme stellen die Felder Transaktionsnummer dar, diese können doppelt auftauchen. Der einzige Job wird in der ITSGSEP1 ausgeführt (JobNoDoublPAET20)
        /// * Das Feld ReferenzBescheidverursacher ist zwar noch vorhanden, wird aber in der NutzdatenVananlaysis nicht mehr ausgewertet.
        /// </summary>
        /// <param name="datensatz">Der Datensatz</param>
        /// <returns>die transaktionsnummer als string</returns>
        public string GetTransNr(CDatensatz datensatz)
        {
            // Holds the preferred candidate; it stays empty unless the field is at least minLength
            // characters long.
            string value = string.Empty;      // Feld 49 oder Referenz bei alten Datensätzen *
            // Fallback candidate, only filled for DSME and only read when value yields no number.
            string aktz = string.Empty;       // Feld 14 oder AZ_Krankenkasse * (extra behandeln, dieses tritt doppelt auf)
            // Must match minLength in ExtractTransNr; shorter fields are dropped here already.
            const int minLength = 20;

            // Types without a case (VOSZ, NCSZ, DSKO, DSKK, SVTOAG) leave both candidates empty,
            // so the result is the empty string.
            switch (datensatz.SatzTyp)
            {
                case DatenSatzTyp.BW02:
                    if (!string.IsNullOrEmpty(datensatz.BW02.DatensatzId) && datensatz.BW02.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.BW02.DatensatzId;
                    }
                break;
                case DatenSatzTyp.BW03:
                    if (!string.IsNullOrEmpty(datensatz.BW03.DatensatzId) && datensatz.BW03.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.BW03.DatensatzId;
                    }
                break;
                case DatenSatzTyp.DSAB:
                    if (!string.IsNullOrEmpty(datensatz.DSAB.DatensatzId) && datensatz.DSAB.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.DSAB.DatensatzId;
                    }
                break;
                case DatenSatzTyp.DSAS:
                    if (!string.IsNullOrEmpty(datensatz.DSAS.DatensatzId) && datensatz.DSAS.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.DSAS.DatensatzId;
                    }
                break;
                case DatenSatzTyp.DSBD:
                    if (!string.IsNullOrEmpty(datensatz.DSBD.DatensatzId) && datensatz.DSBD.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.DSBD.DatensatzId;
                    }
                break;
                case DatenSatzTyp.DSBE:
                    // Ordinal text comparison of two-digit versions: "02" and "03" pass, "01" does
                    // not. Widths must stay equal, since "1" would sort after "02".
                    if (string.Compare(datensatz.DSBE.VersionsNr, "02", StringComparison.Ordinal) >= 0
                        && !string.IsNullOrEmpty(datensatz.DSBE.DatensatzId) && datensatz.DSBE.DatensatzId.Length >= minLength)
                    { // V1.7 (V01.07) und höher
                        value = datensatz.DSBE.DatensatzId;
                    }
                    else if (!string.IsNullOrEmpty(datensatz.DSBE.AktenzeichenVerursacher) && datensatz.DSBE.AktenzeichenVerursacher.Length >= minLength)
                    {  // V1.2(V01.02) bis V1.06(V01.06), Referenznummer nur beim Verursacher möglich, Arbeitgeber unterstützt diese noch nicht (s. IMG_DSBE_MANUELL11_20120621)
                        value = datensatz.DSBE.AktenzeichenVerursacher;
                    }
                break;
                case DatenSatzTyp.DSER:
                    if (!string.IsNullOrEmpty(datensatz.DSER.DatensatzId) && datensatz.DSER.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.DSER.DatensatzId;
                    }
                break;
                case DatenSatzTyp.DSEU:
                    if (!string.IsNullOrEmpty(datensatz.DSEU.DatensatzId) && datensatz.DSEU.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.DSEU.DatensatzId;
                    }
                break;
                case DatenSatzTyp.DSRA:
                    if (!string.IsNullOrEmpty(datensatz.DSRA.DatensatzId) && datensatz.DSRA.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.DSRA.DatensatzId;
                    }
                break;
                case DatenSatzTyp.DSLN:
                    if (!string.IsNullOrEmpty(datensatz.DSLN.DatensatzId) && datensatz.DSLN.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.DSLN.DatensatzId;
                    }
                break;
                case DatenSatzTyp.DSLW:
                    if (!string.IsNullOrEmpty(datensatz.DSLW.DatensatzId) && datensatz.DSLW.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.DSLW.DatensatzId;
                    }
                break;
                case DatenSatzTyp.DSME:
                    // Ordinal comparison: "03" and later read DatensatzId, while "01" and "02"
                    // skip it and rely on the case file number below.
                    if (string.Compare(datensatz.DSME.VersionsNr, "03", StringComparison.Ordinal) >= 0)
                    {  // DSME mit VERS=03 enthält Datensatzidentifikationsnummer(Transaktionsnummer), bei allen alteren Versionen fehlt die Referenznummer
                        if (!string.IsNullOrEmpty(datensatz.DSME.DatensatzId) && datensatz.DSME.DatensatzId.Length >= minLength)
                        {
                            value = datensatz.DSME.DatensatzId;
                        }
                    }
                    // Read for every DSME version, but used only when DatensatzId gives no number.
                    if (!string.IsNullOrEmpty(datensatz.DSME.AktenzeichenKrankenkasse) && datensatz.DSME.AktenzeichenKrankenkasse.Length >= minLength)
                    {
                        aktz = datensatz.DSME.AktenzeichenKrankenkasse;
                    }
                break;
                case DatenSatzTyp.DSNE:
                    if (!string.IsNullOrEmpty(datensatz.DSNE.DatensatzId) && datensatz.DSNE.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.DSNE.DatensatzId;
                    }
                break;
                case DatenSatzTyp.DSSD:
                    if (!string.IsNullOrEmpty(datensatz.DSSD.DatensatzId) && datensatz.DSSD.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.DSSD.DatensatzId;
                    }
                break;
                case DatenSatzTyp.DSVV:
                    if (!string.IsNullOrEmpty(datensatz.DSVV.DatensatzId) && datensatz.DSVV.DatensatzId.Length >= minLength)
                    {
                        value = datensatz.DSVV.DatensatzId;
                    }
                break;
                case DatenSatzTyp.DSVZ:
                    // Same version rule as DSBE: "02" and later use DatensatzId; older versions,
                    // or a short DatensatzId, fall back to the originator's file number.
                    if (string.Compare(datensatz.DSVZ.VersionsNr, "02", StringComparison.Ordinal) >= 0
                        && !string.IsNullOrEmpty(datensatz.DSVZ.DatensatzId) && datensatz.DSVZ.DatensatzId.Length >= minLength)
                    {  // V1.7 und höher
                        value = datensatz.DSVZ.DatensatzId;
                    }
                    else if (!string.IsNullOrEmpty(datensatz.DSVZ.AktenzeichenVerursacher) && datensatz.DSVZ.AktenzeichenVerursacher.Length >= minLength)
                    {  // V1.2 bis V1.6, Referenznummer nur beim Verursacher möglich bei Krankenkasse ist kein Referenzfeld vorhanden (s. IMG_DSVZ_MANUELL11_20120621)
                        value = datensatz.DSVZ.AktenzeichenVerursacher;
                    }
                break;
            }

            // The DSME fallback is tried only when the preferred field is missing, too short or
            // not in the expected layout.
            string transNr = ExtractTransNr(value);
            if (string.IsNullOrEmpty(transNr))
            { // dann nehmen wir den Wert aus dem string aktz
                transNr = ExtractTransNr(aktz);
            }
            return transNr;
        }

        /// <summary>
        /// die Transaktionsnummer aus einem String mit einer Länge von >= minLength extrahieren
        /// </summary>
        /// <param name="value">der string, aus dem die trans-nr extrahiert werden soll</param>
        /// <returns>die trans-nr</returns>
        public static string ExtractTransNr(string value)
        {
            // Must stay equal to minLength in GetTransNr; the Substring(10, 10) below also needs
            // at least 20 characters.
            const int minLength = 20;
            // Null, empty and short input give the empty string, never an exception.
            if (string.IsNullOrEmpty(value) || value.Length < minLength)
            {
                return string.Empty;
            }

            // nur wenn der Wert wie erwartet ist

            if ("COAP".Any(c => value.ToUpper(CultureInfo.InvariantCulture).IndexOf(c) == 8 && value.IndexOf(' ') == 9) )
            {   // Ablauf: COAPV 04-stellige laufende Nummer, danach die letzen 10 Stellen der Transaktionsnummer aus dem Integrierten Service, z.B. COA01 0000004328830JBAU

                // Position 8 must hold one of C, O, A or P (case ignored), and it must be the
                // first occurrence of that letter. Position 9 must hold the first space in the
                // string.
                long transNr;
                // Takes characters 10 to 19. If they do not parse as a number, the result is empty
                // rather than an exception.
                if (!long.TryParse(value.Substring(10, 10).Trim(), out transNr))
                {
                    return string.Empty;
                }
                // Rebuilding the text from the parsed number drops leading zeros; for example,
                // characters 10 to 19 of "0000012345" give "12345".
                return Convert.ToString(transNr);
            }
            // Any other layout at positions 8 and 9 gives the empty string.
            return string.Empty;
        }

    }
}
