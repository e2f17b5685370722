/*
 * Parses one fixed-width DSAB record string into typed properties and a chain of optional
 * sub-blocks that follow the fixed part. The constructor picks a field layout from the two
 * characters at positions 5-6. Each field is registered in a CFeld list with its one-based start,
 * end, width and setter. The buffer length is then checked against MinSatzLaenge and every setter
 * is called in registration order. Each block setter reads its block right after MinSatzLaenge
 * plus the lengths of all blocks already read, so the setters depend on that order and on the
 * flags and counts written by earlier setters. Whatever text remains after the fixed part and all
 * blocks is handed to DBFE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Datensatz AB (Arbeitsbescheinigung - Meldung einer Arbeitsbescheinigung)
    /// </summary>
    public class DSAB : DatensatzGemeinsam
    {
        #region Members

        /// <summary>
        /// Error indicator and error count, each read as an int from a one-character numeric field
        /// at positions 47 and 48 in every layout.
        /// </summary>
        public int FehlerKennzeichen { get; private set; }
        public int FehlerAnzahl { get; private set; }
        /// <summary>
        /// String fields filled by their setters from fixed positions; DSID is 32 characters wide
        /// in version 03 and 40 in the other layouts.
        /// </summary>
        public string Versicherungsnummer { get; private set; }
        public string BbnrVerursacher { get; private set; }
        public string BbnrAbrechnungsStelle { get; private set; }
        public string AktenzeichenVerursacher { get; private set; }
        public string DatensatzId { get; private set; }
        /// <summary>
        /// Start date kept as the raw 8-character string from positions 151-158, with no conversion
        /// to a date.
        /// </summary>
        public string BeginnArbeitsverhaeltnis { get; private set; }
        /// <summary>
        /// Block flags start from their one-character marker field and are then overwritten with
        /// the block's KennungKorrekt, so a flag stays true only when the block at the computed
        /// offset carries the expected identifier.
        /// </summary>
        public bool HasDBNA { get; private set; }
        public bool HasDBAN { get; private set; }
        public bool HasDBAG { get; private set; }
        public bool HasDBAB { get; private set; }
        /// <summary>
        /// Block counts read as ints from two-character marker fields; when a count is above zero
        /// the matching list gets exactly that many entries, and a count of zero leaves the list
        /// unbuilt.
        /// </summary>
        public int AnzahlDBSE { get; private set; }
        /// <summary>
        /// AnzahlDBSV is filled only by the default layout (MMSV at 165-166); versions 02 and 03
        /// register no field for it, so it stays 0 and DBSVALG is never built for them.
        /// </summary>
        public int AnzahlDBSV { get; private set; }
        public int AnzahlDBAZ { get; private set; }
        public int AnzahlDBEN { get; private set; }
        public int AnzahlDBFZ { get; private set; }
        public bool HasDBHA { get; private set; }
        public bool HasDBKE { get; private set; }
        /// <summary>
        /// HasDBSA and AnzahlDBSB have marker fields only in versions 02 and 03 (positions 167 and
        /// 168-169), so in the default layout they stay false and 0.
        /// </summary>
        public bool HasDBSA { get; private set; }
        public int AnzahlDBSB { get; private set; }
        /// <summary>
        /// Reserve1 is registered only in version 03 (positions 143-150, which shortens DSID);
        /// Reserve2 only in versions 02 and 03 (positions 165-166).
        /// </summary>
        public string Reserve1 { get; private set; }
        public string Reserve2 { get; private set; }

        /// <summary>
        /// Bausteine des Datensatzes
        /// </summary>
        public DBFE DBFE;
        /// <summary>
        /// Single blocks are assigned whenever their marker is set, even if the identifier check
        /// then clears the flag, so code using them should test the Has flag rather than null.
        /// </summary>
        public DBNA DBNA;
        public DBAN DBAN;
        public DBAG DBAG;
        public DBAB DBAB;
        /// <summary>
        /// Lists are created only when their count is above zero; otherwise they keep their earlier
        /// value, null on a new instance, and every offset sum in this class reads them only behind
        /// a count &gt; 0 guard.
        /// </summary>
        public List<DBSE> DBSE;
        public DBSA DBSA;
        public List<DBSB> DBSB;
        public List<DBSVALG> DBSVALG;
        public List<DBAZ> DBAZ;
        public List<DBEN> DBEN;
        public List<DBFZ> DBFZ;
        public DBHA DBHA;
        public DBKE DBKE;

        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor mit Befüllung der Stammdaten und 
        /// des Containers (Eingabe-/Ausgabepuffers)
        /// </summary>
        /// <param name="zeile">Eingabe-/Ausgabepuffer</param>
        public DSAB(string zeile)
        {
            // Set before the buffer is validated because the error messages below name the record
            // type through GetSatzTyp(SatzTyp).
            SatzTyp = CDatensatz.DatenSatzTyp.DSAB;
            // Highest version handled explicitly; the switch below has cases for 03 and 02 and a
            // default layout for every other value.
            MaxVersionNr = "03";

            // Rejects null and empty buffers up front so the later Length and Substring calls
            // never see null.
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");

            // In the 02 and 03 layouts positions 5-6 (zero-based 4 and 5) hold the version; if
            // they parse as an int, e.g. "DSAB03..." gives "03", VersionsNr is taken from them,
            // otherwise it keeps its prior value and the switch falls to the default layout.
            if (!string.IsNullOrEmpty(zeile) && zeile.Length > 6)
            {
                int iDummy;
                if (int.TryParse(zeile.Substring(4, 2), out iDummy))//im Meldezeitraum "Okt" kann es noch beide Satzversionen geben!
                {
                    VersionsNr = zeile.Substring(4, 2);
                }
            }

            // Stored before the layout is built because the block setters read Zeile directly, and
            // CFeld receives the same string as the source for all field values.
            Zeile = zeile;
            CFeld satzAufteilung = new CFeld(Zeile, 0);

            // Versions 03 and 02 share every position except that 03 splits 111-150 into a
            // 32-character DSID and an 8-character Reserve1; the default layout moves VERNR to
            // 25-26, moves VF and BBNRAB forward, and has MMSV instead of RESERVE2, MMSA and MMSB,
            // ending at 174.
            switch (VersionsNr)
            {
                case "03":
                    MinSatzLaenge = 177;
                    // Each Feld takes the one-based inclusive start and end position, the width,
                    // the data type, the requirement kind, the name and the setter, so 1-4 is 4
                    // characters wide; block marker fields also carry the BauSteinTyp they
                    // announce.
                    satzAufteilung.Add(new CFeld.Feld( 1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"KE",		SetKennung));
                    satzAufteilung.Add(new CFeld.Feld( 5, 6, 2, CFeld.Feld.DatenTyp.Numerisch,		CFeld.Feld.ArtTyp.Mussangabe,	"VERNR",	SetVersionsNr));
                    CFeldHelper = satzAufteilung;
                    // CFeldHelper must point at the layout before this call because the setters
                    // read field values through it; invoking the just-added VERNR setter now sets
                    // VersionsNr from the field while the rest of the layout is still being added,
                    // and the loop below calls it again.
                    satzAufteilung.Felder[satzAufteilung.Felder.Count - 1].Setter.Invoke("VERNR", 0);   
                    satzAufteilung.Add(new CFeld.Feld( 7,11, 5, CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"VF",		SetVerfahrensmerkmal));
                    satzAufteilung.Add(new CFeld.Feld(12,26,15, CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"BBNRAB",	SetBbnrAbsender));
                    satzAufteilung.Add(new CFeld.Feld(27,46,20, CFeld.Feld.DatenTyp.Numerisch,		CFeld.Feld.ArtTyp.Mussangabe,	"ED",		SetDatumErstellung));
                    satzAufteilung.Add(new CFeld.Feld(47,47, 1, CFeld.Feld.DatenTyp.Numerisch,		CFeld.Feld.ArtTyp.Mussangabe,	"FEKZ",		SetFehlerKennzeichen));
                    satzAufteilung.Add(new CFeld.Feld(48,48, 1, CFeld.Feld.DatenTyp.Numerisch,		CFeld.Feld.ArtTyp.Mussangabe,	"FEAN",		SetFehlerAnzahl));
                    // Only VSNR is marked Pflichtangabe here; the following identifiers are
                    // Kannangaben.
                    satzAufteilung.Add(new CFeld.Feld(49,60,12, CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Pflichtangabe,"VSNR",		SetVersicherungsnummer));
                    satzAufteilung.Add(new CFeld.Feld(61,75,15, CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Kannangabe,	"BBNRVU",	SetBbnrVerursacher));
                    satzAufteilung.Add(new CFeld.Feld(76,95,20, CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Kannangabe,	"AZVU",		SetAktenzeichenVerursacher));
                    satzAufteilung.Add(new CFeld.Feld(96,110,15,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Kannangabe,	"BBNRAS",	SetBbnrAbrechnungsStelle));
                    // DSID is 32 wide (111-142) in this version so that Reserve1 fits at 143-150;
                    // version 02 and the default layout keep DSID 40 wide (111-150).
                    satzAufteilung.Add(new CFeld.Feld(111,142,32,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Kannangabe,	"DSID",		SetDatensatzId));
                    satzAufteilung.Add(new CFeld.Feld(143,150,8,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"RESERVE1",	SetReserve1));
                    satzAufteilung.Add(new CFeld.Feld(151,158,8,CFeld.Feld.DatenTyp.Numerisch,		CFeld.Feld.ArtTyp.Mussangabe,	"AVBEG",	SetBeginnArbeitsverhaeltnis));
                    // From here on each marker announces a block stored after position 177; the
                    // setters later run in this order, and each one derives its block's offset
                    // from the flags and counts set by the markers before it, so reordering these
                    // lines changes where blocks are read.
                    satzAufteilung.Add(new CFeld.Feld(159,159,1,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"MMNA",		SetHasDBNA,		BausteinGemeinsam.BauSteinTyp.DBNA));
                    satzAufteilung.Add(new CFeld.Feld(160,160,1,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"MMAN",		SetHasDBAN,		BausteinGemeinsam.BauSteinTyp.DBAN));
                    satzAufteilung.Add(new CFeld.Feld(161,161,1,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"MMAG",		SetHasDBAG,		BausteinGemeinsam.BauSteinTyp.DBAG));
                    satzAufteilung.Add(new CFeld.Feld(162,162,1,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"MMAB",		SetHasDBAB,		BausteinGemeinsam.BauSteinTyp.DBAB));
                    satzAufteilung.Add(new CFeld.Feld(163,164,2,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"MMSE",		SetAnzahlDBSE,	BausteinGemeinsam.BauSteinTyp.DBSE));
                    // RESERVE2 sits between MMSE and MMSA; its setter only stores the text and
                    // places no block.
                    satzAufteilung.Add(new CFeld.Feld(165,166,2,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"RESERVE2",	SetReserve2));
                    satzAufteilung.Add(new CFeld.Feld(167,167,1,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMSA",		SetHasDBSA,		BausteinGemeinsam.BauSteinTyp.DBSA));
                    satzAufteilung.Add(new CFeld.Feld(168,169,2,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMSB",		SetAnzahlDBSB,	BausteinGemeinsam.BauSteinTyp.DBSB));
                    satzAufteilung.Add(new CFeld.Feld(170,171,2,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMAZ",		SetAnzahlDBAZ,	BausteinGemeinsam.BauSteinTyp.DBAZ));
                    satzAufteilung.Add(new CFeld.Feld(172,173,2,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMEN",		SetAnzahlDBEN,	BausteinGemeinsam.BauSteinTyp.DBEN));
                    satzAufteilung.Add(new CFeld.Feld(174,175,2,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMFZ",		SetAnzahlDBFZ,	BausteinGemeinsam.BauSteinTyp.DBFZ));
                    satzAufteilung.Add(new CFeld.Feld(176,176,1,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMHA",		SetHasDBHA,		BausteinGemeinsam.BauSteinTyp.DBHA));
                    // MMKE is the last field, so its end position 177 must equal MinSatzLaenge or
                    // the consistency check after the switch throws.
                    satzAufteilung.Add(new CFeld.Feld(177,177,1,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMKE",		SetHasDBKE,		BausteinGemeinsam.BauSteinTyp.DBKE));
                break;

                case "02":
                    // Same total length as version 03; here the 111-150 range is one DSID field
                    // and no Reserve1 exists.
                    MinSatzLaenge = 177;
                    satzAufteilung.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"KE",		SetKennung));
                    satzAufteilung.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch,		CFeld.Feld.ArtTyp.Mussangabe,	"VERNR",	SetVersionsNr));
                    CFeldHelper = satzAufteilung;
                    satzAufteilung.Felder[satzAufteilung.Felder.Count - 1].Setter.Invoke("VERNR", 0);
                    satzAufteilung.Add(new CFeld.Feld( 7,11, 5, CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"VF",		SetVerfahrensmerkmal));
                    satzAufteilung.Add(new CFeld.Feld(12,26,15, CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"BBNRAB",	SetBbnrAbsender));
                    satzAufteilung.Add(new CFeld.Feld(27,46,20, CFeld.Feld.DatenTyp.Numerisch,		CFeld.Feld.ArtTyp.Mussangabe,	"ED",		SetDatumErstellung));
                    satzAufteilung.Add(new CFeld.Feld(47,47, 1, CFeld.Feld.DatenTyp.Numerisch,		CFeld.Feld.ArtTyp.Mussangabe,	"FEKZ",		SetFehlerKennzeichen));
                    satzAufteilung.Add(new CFeld.Feld(48,48, 1, CFeld.Feld.DatenTyp.Numerisch,		CFeld.Feld.ArtTyp.Mussangabe,	"FEAN",		SetFehlerAnzahl));
                    satzAufteilung.Add(new CFeld.Feld(49,60,12, CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Pflichtangabe,"VSNR",		SetVersicherungsnummer));
                    satzAufteilung.Add(new CFeld.Feld(61,75,15, CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Kannangabe,	"BBNRVU",	SetBbnrVerursacher));
                    satzAufteilung.Add(new CFeld.Feld(76,95,20, CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Kannangabe,	"AZVU",		SetAktenzeichenVerursacher));
                    satzAufteilung.Add(new CFeld.Feld(96,110,15,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Kannangabe,	"BBNRAS",	SetBbnrAbrechnungsStelle));
                    satzAufteilung.Add(new CFeld.Feld(111,150,40,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Kannangabe,	"DSID",		SetDatensatzId));
                    satzAufteilung.Add(new CFeld.Feld(151,158,8,CFeld.Feld.DatenTyp.Numerisch,		CFeld.Feld.ArtTyp.Mussangabe,	"AVBEG",	SetBeginnArbeitsverhaeltnis));
                    satzAufteilung.Add(new CFeld.Feld(159,159,1,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"MMNA",		SetHasDBNA,		BausteinGemeinsam.BauSteinTyp.DBNA));
                    satzAufteilung.Add(new CFeld.Feld(160,160,1,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"MMAN",		SetHasDBAN,		BausteinGemeinsam.BauSteinTyp.DBAN));
                    satzAufteilung.Add(new CFeld.Feld(161,161,1,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"MMAG",		SetHasDBAG,		BausteinGemeinsam.BauSteinTyp.DBAG));
                    satzAufteilung.Add(new CFeld.Feld(162,162,1,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"MMAB",		SetHasDBAB,		BausteinGemeinsam.BauSteinTyp.DBAB));
                    satzAufteilung.Add(new CFeld.Feld(163,164,2,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"MMSE",		SetAnzahlDBSE,	BausteinGemeinsam.BauSteinTyp.DBSE));
                    satzAufteilung.Add(new CFeld.Feld(165,166,2,CFeld.Feld.DatenTyp.AlphaNumerisch,	CFeld.Feld.ArtTyp.Mussangabe,	"RESERVE2",	SetReserve2));
                    satzAufteilung.Add(new CFeld.Feld(167,167,1,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMSA",		SetHasDBSA,		BausteinGemeinsam.BauSteinTyp.DBSA));
                    satzAufteilung.Add(new CFeld.Feld(168,169,2,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMSB",		SetAnzahlDBSB,	BausteinGemeinsam.BauSteinTyp.DBSB));
                    satzAufteilung.Add(new CFeld.Feld(170,171,2,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMAZ",		SetAnzahlDBAZ,	BausteinGemeinsam.BauSteinTyp.DBAZ));
                    satzAufteilung.Add(new CFeld.Feld(172,173,2,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMEN",		SetAnzahlDBEN,	BausteinGemeinsam.BauSteinTyp.DBEN));
                    satzAufteilung.Add(new CFeld.Feld(174,175,2,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMFZ",		SetAnzahlDBFZ,	BausteinGemeinsam.BauSteinTyp.DBFZ));
                    satzAufteilung.Add(new CFeld.Feld(176,176,1,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMHA",		SetHasDBHA,		BausteinGemeinsam.BauSteinTyp.DBHA));
                    satzAufteilung.Add(new CFeld.Feld(177,177,1,CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,	"MMKE",		SetHasDBKE,		BausteinGemeinsam.BauSteinTyp.DBKE));
                break;

                default:
                    // This layout is three characters shorter than 02 and 03 because it lacks
                    // RESERVE2 (2), MMSA (1) and MMSB (2) but adds MMSV (2): 177 - 5 + 2 = 174,
                    // where its last field MMKE ends.
                    MinSatzLaenge = 174;
                    satzAufteilung.Add(new CFeld.Feld(  1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,   "KE",         SetKennung));
                    satzAufteilung.Add(new CFeld.Feld(  5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,   "VF",         SetVerfahrensmerkmal));
                    satzAufteilung.Add(new CFeld.Feld( 10,24,15, CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,   "BBNRAB",     SetBbnrAbsender));
                    // VERNR sits after VF and BBNRAB in this layout, at positions 25-26, so the
                    // version read here replaces any value taken from positions 5-6 before the
                    // switch.
                    satzAufteilung.Add(new CFeld.Feld( 25,26, 2, CFeld.Feld.DatenTyp.Numerisch,     CFeld.Feld.ArtTyp.Mussangabe,   "VERNR",      SetVersionsNr));
                    CFeldHelper = satzAufteilung;
                    satzAufteilung.Felder[satzAufteilung.Felder.Count - 1].Setter.Invoke("VERNR", 0);
                    satzAufteilung.Add(new CFeld.Feld( 27,46,20, CFeld.Feld.DatenTyp.Numerisch,     CFeld.Feld.ArtTyp.Mussangabe,   "ED",         SetDatumErstellung));
                    satzAufteilung.Add(new CFeld.Feld( 47,47, 1, CFeld.Feld.DatenTyp.Numerisch,     CFeld.Feld.ArtTyp.Mussangabe,   "FEKZ",       SetFehlerKennzeichen));
                    satzAufteilung.Add(new CFeld.Feld( 48,48, 1, CFeld.Feld.DatenTyp.Numerisch,     CFeld.Feld.ArtTyp.Mussangabe,   "FEAN",		  SetFehlerAnzahl));
                    satzAufteilung.Add(new CFeld.Feld( 49,60,12, CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Pflichtangabe,"VSNR",       SetVersicherungsnummer));
                    satzAufteilung.Add(new CFeld.Feld( 61,75,15, CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Kannangabe,	 "BBNRVU",     SetBbnrVerursacher));
                    satzAufteilung.Add(new CFeld.Feld( 76,95,20, CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Kannangabe,	 "AZVU",       SetAktenzeichenVerursacher));
                    satzAufteilung.Add(new CFeld.Feld( 96,110,15,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Kannangabe,	 "BBNRAS",     SetBbnrAbrechnungsStelle));
                    satzAufteilung.Add(new CFeld.Feld(111,150,40,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Kannangabe,	 "DSID",       SetDatensatzId));
                    satzAufteilung.Add(new CFeld.Feld(151,158, 8,CFeld.Feld.DatenTyp.Numerisch,     CFeld.Feld.ArtTyp.Mussangabe,	 "AVBEG",	   SetBeginnArbeitsverhaeltnis));
                    satzAufteilung.Add(new CFeld.Feld(159,159, 1,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,    "MMNA",	   SetHasDBNA,	 BausteinGemeinsam.BauSteinTyp.DBNA));
                    satzAufteilung.Add(new CFeld.Feld(160,160, 1,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,    "MMAN",	   SetHasDBAN,	 BausteinGemeinsam.BauSteinTyp.DBAN));
                    satzAufteilung.Add(new CFeld.Feld(161,161, 1,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,    "MMAG",	   SetHasDBAG,	 BausteinGemeinsam.BauSteinTyp.DBAG));
                    satzAufteilung.Add(new CFeld.Feld(162,162, 1,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,    "MMAB",	   SetHasDBAB,	 BausteinGemeinsam.BauSteinTyp.DBAB));
                    satzAufteilung.Add(new CFeld.Feld(163,164, 2,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,    "MMSE",	   SetAnzahlDBSE,BausteinGemeinsam.BauSteinTyp.DBSE));
                    // MMSV exists only in this layout; its count drives DBSVALG, which the offset
                    // sums place after DBSB and before DBAZ.
                    satzAufteilung.Add(new CFeld.Feld(165,166, 2,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,    "MMSV",	   SetAnzahlDBSV,BausteinGemeinsam.BauSteinTyp.DBSVALG));
                    satzAufteilung.Add(new CFeld.Feld(167,168, 2,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,    "MMAZ",	   SetAnzahlDBAZ,BausteinGemeinsam.BauSteinTyp.DBAZ));
                    satzAufteilung.Add(new CFeld.Feld(169,170, 2,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,    "MMEN",	   SetAnzahlDBEN,BausteinGemeinsam.BauSteinTyp.DBEN));
                    satzAufteilung.Add(new CFeld.Feld(171,172, 2,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,    "MMFZ",	   SetAnzahlDBFZ,BausteinGemeinsam.BauSteinTyp.DBFZ));
                    satzAufteilung.Add(new CFeld.Feld(173,173, 1,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,    "MMHA",	   SetHasDBHA,	 BausteinGemeinsam.BauSteinTyp.DBHA));
                    satzAufteilung.Add(new CFeld.Feld(174,174, 1,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,    "MMKE",	   SetHasDBKE,	 BausteinGemeinsam.BauSteinTyp.DBKE));
                break;
            }

            // Checked after the switch because MinSatzLaenge depends on the layout; a buffer
            // shorter than the fixed part is rejected before any setter reads fields, e.g. a
            // version 03 buffer of 170 characters fails against 177.
            if (Zeile.Length < MinSatzLaenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(SatzTyp), MinSatzLaenge));

            // Checks the layout itself: the last registered field must end exactly at
            // MinSatzLaenge, because every block offset starts there and a mismatch would shift
            // all blocks.
            if (MinSatzLaenge != satzAufteilung.Felder[satzAufteilung.Felder.Count-1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})", 
                                            GetSatzTyp(SatzTyp), MinSatzLaenge, satzAufteilung.Felder[satzAufteilung.Felder.Count-1].StelleBis));
            }

            // Reassigned so every setter in the loop reads from the completed layout.
            CFeldHelper = satzAufteilung;
            // Setters run in registration order, which matches the order the block offsets assume:
            // DBNA, DBAN, DBAG, DBAB, DBSE, DBSA, DBSB, DBSVALG, DBAZ, DBEN, DBFZ, DBHA, DBKE;
            // every setter receives index 0.
            foreach (CFeld.Feld feld in satzAufteilung.Felder)
            {
                feld.Setter.Invoke(feld.Name, 0);//Klassen-Felder initialisieren (sonst Nullrefernce Exception im Konstruktor)
            }

            // Only a buffer longer than the fixed part can hold blocks and a DBFE tail; the same
            // offset sum the setters use gives the total block length, e.g. 177 plus a
            // 40-character DBNA and two 30-character DBSE entries gives 277, leaving 23 characters
            // of a 300-character buffer for DbfeContainer.
            if (zeile.Length > MinSatzLaenge)
            {
                int laenge = 0;
                if (HasDBNA)
                    laenge += DBNA.Laenge;
                if (HasDBAN)
                    laenge += DBAN.Laenge;
                if (HasDBAG)
                    laenge += DBAG.Laenge;
                if (HasDBAB)
                    laenge += DBAB.Laenge;
                // Lists are summed only behind their count guard because they stay unbuilt when
                // the count is 0.
                if (AnzahlDBSE > 0)
                    laenge += DBSE.Sum(dbse => dbse.Laenge);
                if (HasDBSA)
                    laenge += DBSA.Laenge;
                if (AnzahlDBSB > 0)
                    laenge += DBSB.Sum(dbsb => dbsb.Laenge);
                if (AnzahlDBSV > 0)
                    laenge += DBSVALG.Sum(dbsv => dbsv.Laenge);
                if (AnzahlDBAZ > 0)
                    laenge += DBAZ.Sum(dbaz => dbaz.Laenge);
                if (AnzahlDBEN > 0)
                    laenge += DBEN.Sum(dben => dben.Laenge);
                if (AnzahlDBFZ > 0)
                    laenge += DBFZ.Sum(dbfz => dbfz.Laenge);
                if (HasDBHA)
                    laenge += DBHA.Laenge;
                if (HasDBKE)
                    laenge += DBKE.Laenge;

                // If the blocks consume the buffer exactly or reach past it, DbfeContainer is not
                // assigned here and keeps its prior value.
                if (zeile.Length > MinSatzLaenge + laenge)
                    DbfeContainer = zeile.Substring(MinSatzLaenge + laenge);
            }

            // DBFE is constructed on every path that gets this far, including when no tail was
            // found.
            SetDBFE(DbfeContainer);
        }

        #endregion

        #region Felder

        /// <summary>
        /// Wraps the text left after the fixed part and all blocks into a DBFE block.
        /// </summary>
        private void SetDBFE(string dbfeZeile)
        {
            DBFE = new DBFE(dbfeZeile);
        }

        /// <summary>
        /// Each simple setter reads its field through CFeldHelper by name and index and stores the
        /// converted value; it relies on CFeldHelper already pointing at this record's layout.
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index)
        {
            FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetFehlerAnzahl(string name, int index)
        {
            FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        private void SetVersicherungsnummer(string name, int index)
        {
            Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrVerursacher(string name, int index)
        {
            BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenVerursacher(string name, int index)
        {
            AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatensatzId(string name, int index)
        {
            DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginnArbeitsverhaeltnis(string name, int index)
        {
            BeginnArbeitsverhaeltnis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// If the MMNA marker is set, DBNA is parsed directly after the fixed part at
        /// MinSatzLaenge, and the flag is reset to the block's KennungKorrekt so later offset sums
        /// skip a block whose identifier does not match.
        /// </summary>
        private void SetHasDBNA(string name, int index)
        {
            HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBNA)
            {
                DBNA = new DBNA(Zeile, MinSatzLaenge);
                HasDBNA = DBNA.KennungKorrekt;
            }
        }

        /// <summary>
        /// DBAN follows DBNA only when DBNA was accepted; e.g. with MinSatzLaenge 177 and a DBNA of
        /// length 50, DBAN is read at 227, and without DBNA at 177.
        /// </summary>
        private void SetHasDBAN(string name, int index)
        {
            HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAN)
            {
                int laenge = MinSatzLaenge;
                if (HasDBNA)
                    laenge += DBNA.Laenge;
                
                DBAN = new DBAN(Zeile, laenge);
                HasDBAN = DBAN.KennungKorrekt;
            }
        }

        /// <summary>
        /// The offset counts only DBNA and DBAN, the blocks whose setters ran before this one.
        /// </summary>
        private void SetHasDBAG(string name, int index)
        {
            HasDBAG = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAG)
            {
                int laenge = MinSatzLaenge;
                if (HasDBNA)
                    laenge += DBNA.Laenge;
                if (HasDBAN)
                    laenge += DBAN.Laenge;

                DBAG = new DBAG(Zeile, laenge);
                HasDBAG = DBAG.KennungKorrekt;
            }
        }

        /// <summary>
        /// Same pattern one step further: DBAB starts after whichever of DBNA, DBAN and DBAG were
        /// accepted.
        /// </summary>
        private void SetHasDBAB(string name, int index)
        {
            HasDBAB = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAB)
            {
                int laenge = MinSatzLaenge;
                if (HasDBNA)
                    laenge += DBNA.Laenge;
                if (HasDBAN)
                    laenge += DBAN.Laenge;
                if (HasDBAG)
                    laenge += DBAG.Laenge;

                DBAB = new DBAB(Zeile, laenge);
                HasDBAB = DBAB.KennungKorrekt;
            }
        }

        /// <summary>
        /// Stores the reserve text; it takes no part in any block offset.
        /// </summary>
        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Unlike the single-block setters, the offset is computed before the count is checked.
        /// </summary>
        private void SetAnzahlDBSE(string name, int index)
        {
            AnzahlDBSE = CFeldHelper.GetFieldValueToInt(name, index);

            int laenge = MinSatzLaenge;
            if (HasDBNA)
                laenge += DBNA.Laenge;
            if (HasDBAN)
                laenge += DBAN.Laenge;
            if (HasDBAG)
                laenge += DBAG.Laenge;
            if (HasDBAB)
                laenge += DBAB.Laenge;

            // Each DBSE is read at the running offset, which then advances by that entry's own
            // Laenge, so entries may differ in length; the DBSE constructor also receives
            // VersionsNr. A count of 0 creates no list.
            if (AnzahlDBSE > 0)
            {
                DBSE = new List<DBSE>();
                for (int i = 0; i < AnzahlDBSE; i++)
                {
                    DBSE.Add(new DBSE(Zeile, laenge, VersionsNr));
                    laenge += DBSE[i].Laenge;
                }
            }
        }

        /// <summary>
        /// DBSA comes after all DBSE entries; the offset is summed even when the marker is off, but
        /// DBSA is built and its identifier checked only when the marker is on.
        /// </summary>
        private void SetHasDBSA(string name, int index)
        {
            HasDBSA = CFeldHelper.GetFieldValueToBool(name, index);

            int laenge = MinSatzLaenge;
            if (HasDBNA)
                laenge += DBNA.Laenge;
            if (HasDBAN)
                laenge += DBAN.Laenge;
            if (HasDBAG)
                laenge += DBAG.Laenge;
            if (HasDBAB)
                laenge += DBAB.Laenge;
            if (AnzahlDBSE > 0)
                laenge += DBSE.Sum(dbse => dbse.Laenge);


            if (HasDBSA)
            {
                DBSA = new DBSA(Zeile, laenge);
                HasDBSA = DBSA.KennungKorrekt;
            }
        }

        /// <summary>
        /// DBSB entries follow DBSA; the list is presized to the count and each entry starts where
        /// the previous one ends, e.g. a first entry at 200 with length 25 puts the second at 225.
        /// </summary>
        private void SetAnzahlDBSB(string name, int index)
        {
            AnzahlDBSB = CFeldHelper.GetFieldValueToInt(name, index);

            int laenge = MinSatzLaenge;
            if (HasDBNA)
                laenge += DBNA.Laenge;
            if (HasDBAN)
                laenge += DBAN.Laenge;
            if (HasDBAG)
                laenge += DBAG.Laenge;
            if (HasDBAB)
                laenge += DBAB.Laenge;
            if (AnzahlDBSE > 0)
                laenge += DBSE.Sum(dbse => dbse.Laenge);
            if (HasDBSA)
                laenge += DBSA.Laenge;

            if (AnzahlDBSB > 0)
            {
                DBSB = new List<DBSB>(AnzahlDBSB);
                for (int i = 0; i < AnzahlDBSB; i++)
                {
                    DBSB.Add(new DBSB(Zeile, laenge));
                    laenge += DBSB[i].Laenge;
                }
            }
        }

        /// <summary>
        /// Set only from the default layout's MMSV field; its entries sit after DBSB and before
        /// DBAZ in the offset chain.
        /// </summary>
        private void SetAnzahlDBSV(string name, int index)
        {
            AnzahlDBSV = CFeldHelper.GetFieldValueToInt(name, index);

            int laenge = MinSatzLaenge;
            if (HasDBNA)
                laenge += DBNA.Laenge;
            if (HasDBAN)
                laenge += DBAN.Laenge;
            if (HasDBAG)
                laenge += DBAG.Laenge;
            if (HasDBAB)
                laenge += DBAB.Laenge;
            if (AnzahlDBSE > 0)
                laenge += DBSE.Sum(dbse => dbse.Laenge);
            if (HasDBSA)
                laenge += DBSA.Laenge;
            if (AnzahlDBSB > 0)
                laenge += DBSB.Sum(dbsb => dbsb.Laenge);

            if (AnzahlDBSV > 0)
            {
                DBSVALG = new List<DBSVALG>();
                for (int i = 0; i < AnzahlDBSV; i++)
                {
                    DBSVALG.Add(new DBSVALG(Zeile, laenge));
                    laenge += DBSVALG[i].Laenge;
                }
            }
        }

        /// <summary>
        /// DBAZ entries follow DBSVALG; every earlier block kind is summed here because this setter
        /// runs after all of them in each layout.
        /// </summary>
        private void SetAnzahlDBAZ(string name, int index)
        {
            AnzahlDBAZ = CFeldHelper.GetFieldValueToInt(name, index);

            int laenge = MinSatzLaenge;
            if (HasDBNA)
                laenge += DBNA.Laenge;
            if (HasDBAN)
                laenge += DBAN.Laenge;
            if (HasDBAG)
                laenge += DBAG.Laenge;
            if (HasDBAB)
                laenge += DBAB.Laenge;
            if (AnzahlDBSE > 0)
                laenge += DBSE.Sum(dbse => dbse.Laenge);
            if (HasDBSA)
                laenge += DBSA.Laenge;
            if (AnzahlDBSB > 0)
                laenge += DBSB.Sum(dbsb => dbsb.Laenge);
            if (AnzahlDBSV > 0)
                laenge += DBSVALG.Sum(dbsv => dbsv.Laenge);

            if (AnzahlDBAZ > 0)
            {
                DBAZ = new List<DBAZ>(AnzahlDBAZ);
                for (int i = 0; i < AnzahlDBAZ; i++)
                {
                    DBAZ.Add(new DBAZ(Zeile, laenge));
                    laenge += DBAZ[i].Laenge;
                }
            }
        }

        /// <summary>
        /// DBEN entries start after all DBAZ entries and, like DBSE, are built with VersionsNr.
        /// </summary>
        private void SetAnzahlDBEN(string name, int index)
        {
            AnzahlDBEN = CFeldHelper.GetFieldValueToInt(name, index);

            int laenge = MinSatzLaenge;
            if (HasDBNA)
                laenge += DBNA.Laenge;
            if (HasDBAN)
                laenge += DBAN.Laenge;
            if (HasDBAG)
                laenge += DBAG.Laenge;
            if (HasDBAB)
                laenge += DBAB.Laenge;
            if (AnzahlDBSE > 0)
                laenge += DBSE.Sum(dbse => dbse.Laenge);
            if (HasDBSA)
                laenge += DBSA.Laenge;
            if (AnzahlDBSB > 0)
                laenge += DBSB.Sum(dbsb => dbsb.Laenge);
            if (AnzahlDBSV > 0)
                laenge += DBSVALG.Sum(dbsv => dbsv.Laenge);
            if (AnzahlDBAZ > 0)
                laenge += DBAZ.Sum(dbaz => dbaz.Laenge);

            if (AnzahlDBEN > 0)
            {
                DBEN = new List<DBEN>();
                for (int i = 0; i < AnzahlDBEN; i++)
                {
                    DBEN.Add(new DBEN(Zeile, laenge, VersionsNr));
                    laenge += DBEN[i].Laenge;
                }
            }
        }

        /// <summary>
        /// DBFZ entries start after all DBEN entries, with the same running-offset loop as the
        /// other lists.
        /// </summary>
        private void SetAnzahlDBFZ(string name, int index)
        {
            AnzahlDBFZ = CFeldHelper.GetFieldValueToInt(name, index);

            int laenge = MinSatzLaenge;
            if (HasDBNA)
                laenge += DBNA.Laenge;
            if (HasDBAN)
                laenge += DBAN.Laenge;
            if (HasDBAG)
                laenge += DBAG.Laenge;
            if (HasDBAB)
                laenge += DBAB.Laenge;
            if (AnzahlDBSE > 0)
                laenge += DBSE.Sum(dbse => dbse.Laenge);
            if (HasDBSA)
                laenge += DBSA.Laenge;
            if (AnzahlDBSB > 0)
                laenge += DBSB.Sum(dbsb => dbsb.Laenge);
            if (AnzahlDBSV > 0)
                laenge += DBSVALG.Sum(dbsv => dbsv.Laenge);
            if (AnzahlDBAZ > 0)
                laenge += DBAZ.Sum(dbaz => dbaz.Laenge);
            if (AnzahlDBEN > 0)
                laenge += DBEN.Sum(dben => dben.Laenge);

            if (AnzahlDBFZ > 0)
            {
                DBFZ = new List<DBFZ>();
                for (int i = 0; i < AnzahlDBFZ; i++)
                {
                    DBFZ.Add(new DBFZ(Zeile, laenge));
                    laenge += DBFZ[i].Laenge;
                }
            }
        }

        /// <summary>
        /// DBHA is read after every repeated block; its offset sum covers all eleven block kinds
        /// that precede it.
        /// </summary>
        private void SetHasDBHA(string name, int index)
        {
            HasDBHA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBHA)
            {
                int laenge = MinSatzLaenge;
                if (HasDBNA)
                    laenge += DBNA.Laenge;
                if (HasDBAN)
                    laenge += DBAN.Laenge;
                if (HasDBAG)
                    laenge += DBAG.Laenge;
                if (HasDBAB)
                    laenge += DBAB.Laenge;
                if (AnzahlDBSE > 0)
                    laenge += DBSE.Sum(dbse => dbse.Laenge);
                if (HasDBSA)
                    laenge += DBSA.Laenge;
                if (AnzahlDBSB > 0)
                    laenge += DBSB.Sum(dbsb => dbsb.Laenge);
                if (AnzahlDBSV > 0)
                    laenge += DBSVALG.Sum(dbsv => dbsv.Laenge);
                if (AnzahlDBAZ > 0)
                    laenge += DBAZ.Sum(dbaz => dbaz.Laenge);
                if (AnzahlDBEN > 0)
                    laenge += DBEN.Sum(dben => dben.Laenge);
                if (AnzahlDBFZ > 0)
                    laenge += DBFZ.Sum(dbfz => dbfz.Laenge);

                DBHA = new DBHA(Zeile, laenge);
                HasDBHA = DBHA.KennungKorrekt;
            }
        }

        /// <summary>
        /// DBKE is the last block: its offset adds DBHA to the DBHA chain and it is built with
        /// VersionsNr. The constructor's tail calculation repeats this sum including DBKE, so a new
        /// block kind has to enter both places, and every later setter, to keep DBFE aligned.
        /// </summary>
        private void SetHasDBKE(string name, int index)
        {
            HasDBKE = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBKE)
            {
                int laenge = MinSatzLaenge;
                if (HasDBNA)
                    laenge += DBNA.Laenge;
                if (HasDBAN)
                    laenge += DBAN.Laenge;
                if (HasDBAG)
                    laenge += DBAG.Laenge;
                if (HasDBAB)
                    laenge += DBAB.Laenge;
                if (AnzahlDBSE > 0)
                    laenge += DBSE.Sum(dbse => dbse.Laenge);
                if (HasDBSA)
                    laenge += DBSA.Laenge;
                if (AnzahlDBSB > 0)
                    laenge += DBSB.Sum(dbsb => dbsb.Laenge);
                if (AnzahlDBSV > 0)
                    laenge += DBSVALG.Sum(dbsv => dbsv.Laenge);
                if (AnzahlDBAZ > 0)
                    laenge += DBAZ.Sum(dbaz => dbaz.Laenge);
                if (AnzahlDBEN > 0)
                    laenge += DBEN.Sum(dben => dben.Laenge);
                if (AnzahlDBFZ > 0)
                    laenge += DBFZ.Sum(dbfz => dbfz.Laenge);
                if (HasDBHA)
                    laenge += DBHA.Laenge;
                
                DBKE = new DBKE(Zeile, laenge, VersionsNr);
                HasDBKE = DBKE.KennungKorrekt;
            }
        }


        #endregion
    }
}
