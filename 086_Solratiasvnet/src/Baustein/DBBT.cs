/*
 * Parses one fixed-width DBBT block out of a text line and writes it back out. The constructor
 * checks the line and asks SetFelder for the field layout of the given version. It then checks the
 * line against that layout and runs each field's setter, which copies the field's text into a
 * string property through the shared CFeldHelper. SetFelder defines the layout for both
 * directions: ToString calls it again and joins the fields it returns. SetFelder also sets Laenge,
 * so whichever call ran last decides its value.
 */
using System;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    public class DBBT : BausteinGemeinsam
    {
        /// <summary>
        /// Sets only the block type. Zeile, OffSet and every field property keep their defaults
        /// until they are assigned, for example before calling ToString.
        /// </summary>
        public DBBT()
        {
            SteinTyp = BauSteinTyp.DBBT;
        }
        /// <summary>
        /// Throws ArgumentException in three cases: zeile is empty, zeile is shorter than the
        /// version's length, or the layout's last field does not end at that length.
        /// </summary>
        public DBBT(string zeile, int offset, string dserVersion)
        {
            SteinTyp = BauSteinTyp.DBBT;

            #region Pruefungen
            // Null and empty are rejected alike, before anything is stored, and GetSteinTyp
            // supplies the block name for the message.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            #endregion

            OffSet = offset;
            // Both counts are fixed at 1 for this block type.
            MaxAnzahl = 1;
            Anzahl = 1;


            // Zeile and OffSet must be in place before SetFelder runs, because it builds the CFeld
            // from both. SetFelder also sets Laenge, which the two checks below rely on.
            Zeile = zeile;
            CFeld cFeld = SetFelder(dserVersion);

            // Compares the whole length of zeile with Laenge, without taking offset into account.
            // For example, version "04" sets Laenge to 180, so a 150-character line throws here.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", 
                    GetSteinTyp(SteinTyp), 
                    Laenge));
            }

            // Checks the layout against itself: the last field added must end exactly at Laenge.
            // For "01", ARTBV ends at 63 and Laenge is 63; for "05" and "06", RESERVE2 ends at
            // 180, matching Laenge 180. Changing a field range or Laenge without the other makes
            // every parse for that version throw here.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Assigned only after both checks pass and before the setter loop, because each setter
            // in this class reads its text through CFeldHelper. The helper must therefore be the
            // layout just built for this line.
            CFeldHelper = cFeld;
            foreach (CFeld.Feld item in cFeld.Felder)
            {
                // Each field's setter is called with the field's own name and index 0. Fields run
                // in the order they were added, which is ascending position.
                item.Setter(item.Name, 0);
                // Parsing stops after the first setter that leaves KennungKorrekt false. KE is the
                // first field in every layout, so the first check comes right after it. Properties
                // not yet reached stay null.
                if (!KennungKorrekt)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Builds the field list for a version and sets Laenge as a side effect. Each Feld gets a
        /// start position, an end position, and a width equal to end − start + 1 (81 to 180 is 100
        /// wide). It also gets a data type, an ArtTyp, its name, its setter and the property's
        /// value at the moment of the call. Every layout adds its fields in ascending order with no
        /// gaps.
        /// </summary>
        private CFeld SetFelder(string dserVersion)
        {
            CFeld cFeld = new CFeld(Zeile, OffSet);
            // A null or unrecognised version falls through to default, the 71-character layout.
            switch (dserVersion)
            {
                // Version "01" is the only 63-character layout and the only one that reads
                // positions 23 to 30 as LETZTAT. FBRUTAU is a Kannangabe here but a Mussangabe in
                // every other layout; FAGANT is a Mussangabe here but a Pflichtangabe elsewhere.
                case "01":
                    Laenge = 63;
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE",
                        SetKennung, Kennung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNST",
                        SetKennzVerarbeitung, KennzVerarbeitung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM",
                        SetErstZeitrVom, ErstZeitrVom, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS",
                        SetErstZeitrBis, ErstZeitrBis, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB",
                        SetArtAbrechnung, ArtAbrechnung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LETZTAT",
                        SetLetzterArbeitstag, LetzterArbeitstag, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(31, 39, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "FBRUTAU",
                        SetFortgezsBruttoArbEntgelt, FortgezsBruttoArbEntgelt, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(40, 48, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FAGANT",
                        SetFortgezArbeitgeberanteile, FortgezArbeitgeberanteile, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(49, 53, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ",
                        SetErstattungsSatz, ErstattungsSatz, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(54, 62, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U",
                        SetErstattungsBetrag, ErstattungsBetrag, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARTBV",
                        SetArtBeschaeftigungsverbot, ArtBeschaeftigungsverbot, BauSteinTyp.Ohne));
                    break;
                // Matches the default layout field for field through MUTEN, which ends at 71. It
                // then adds EZB at 72 to 80 and fills the record to 180 with a 100-wide RESERVE2.
                case "04":
                    Laenge = 180;
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE",
                        SetKennung, Kennung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNST",
                        SetKennzVerarbeitung, KennzVerarbeitung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM",
                        SetErstZeitrVom, ErstZeitrVom, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS",
                        SetErstZeitrBis, ErstZeitrBis, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB",
                        SetArtAbrechnung, ArtAbrechnung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1",
                        SetReserve1, Reserve1, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(31, 39, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FBRUTAU",
                        SetFortgezsBruttoArbEntgelt, FortgezsBruttoArbEntgelt, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(40, 48, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "FAGANT",
                        SetFortgezArbeitgeberanteile, FortgezArbeitgeberanteile, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(49, 53, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ",
                        SetErstattungsSatz, ErstattungsSatz, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(54, 62, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U",
                        SetErstattungsBetrag, ErstattungsBetrag, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARTBV",
                        SetArtBeschaeftigungsverbot, ArtBeschaeftigungsverbot, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "MUTEN",
                        SetMutmasslicherEntbindungstag, MutmasslicherEntbindungstag, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(72, 80, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EZB",
                        SetErstFaehigeAgZuwendBav, ErstFaehigeAgZuwendBav, BauSteinTyp.Ohne));

                    cFeld.Add(new CFeld.Feld(81, 180, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2",
                        SetReserve2, Reserve2, BauSteinTyp.Ohne));
                    break;
                // Versions "05" and "06" share one layout and differ only at position 22. After
                // the fields of "04" through EZB, they insert SVAE at 81 to 89, which shrinks
                // RESERVE2 to 91 positions so the record still ends at 180.
                case "05":
                case "06":
                    Laenge = 180;
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE",
                        SetKennung, Kennung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNST",
                        SetKennzVerarbeitung, KennzVerarbeitung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM",
                        SetErstZeitrVom, ErstZeitrVom, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS",
                        SetErstZeitrBis, ErstZeitrBis, BauSteinTyp.Ohne));
                    // Position 22 is read as alphanumeric RESERVE3 for "06" and as numeric ARTAB
                    // for "05".
                    if (dserVersion.Equals("06"))
                    {
                        cFeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3",
                            SetReserve3, Reserve3, BauSteinTyp.Ohne));
                    }
                    else
                    {
                        cFeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB",
                            SetArtAbrechnung, ArtAbrechnung, BauSteinTyp.Ohne));
                    }
                    cFeld.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1",
                        SetReserve1, Reserve1, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(31, 39, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FBRUTAU",
                        SetFortgezsBruttoArbEntgelt, FortgezsBruttoArbEntgelt, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(40, 48, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "FAGANT",
                        SetFortgezArbeitgeberanteile, FortgezArbeitgeberanteile, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(49, 53, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ",
                        SetErstattungsSatz, ErstattungsSatz, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(54, 62, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U",
                        SetErstattungsBetrag, ErstattungsBetrag, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARTBV",
                        SetArtBeschaeftigungsverbot, ArtBeschaeftigungsverbot, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "MUTEN",
                        SetMutmasslicherEntbindungstag, MutmasslicherEntbindungstag, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(72, 80, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EZB",
                        SetErstFaehigeAgZuwendBav, ErstFaehigeAgZuwendBav, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(81, 89, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SVAE",
                        SetSvPflArbeitsEntgelt, SvPflArbeitsEntgelt, BauSteinTyp.Ohne));

                    cFeld.Add(new CFeld.Feld(90, 180, 91, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2",
                        SetReserve2, Reserve2, BauSteinTyp.Ohne));
                    break;
                // The default layout is 71 characters and ends with MUTEN. It has no EZB, SVAE or
                // RESERVE2, so those properties stay null when parsing with it.
                default:
                    Laenge = 71;
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE",
                        SetKennung, Kennung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNST",
                        SetKennzVerarbeitung, KennzVerarbeitung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM",
                        SetErstZeitrVom, ErstZeitrVom, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS",
                        SetErstZeitrBis, ErstZeitrBis, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB",
                        SetArtAbrechnung, ArtAbrechnung, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1",
                        SetReserve1, Reserve1, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(31, 39, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FBRUTAU",
                        SetFortgezsBruttoArbEntgelt, FortgezsBruttoArbEntgelt, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(40, 48, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "FAGANT",
                        SetFortgezArbeitgeberanteile, FortgezArbeitgeberanteile, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(49, 53, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ",
                        SetErstattungsSatz, ErstattungsSatz, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(54, 62, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U",
                        SetErstattungsBetrag, ErstattungsBetrag, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARTBV",
                        SetArtBeschaeftigungsverbot, ArtBeschaeftigungsverbot, BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "MUTEN",
                        SetMutmasslicherEntbindungstag, MutmasslicherEntbindungstag, BauSteinTyp.Ohne));
                    break;
            }

            // The list is not stored here. The constructor keeps it in CFeldHelper, while ToString
            // uses it only locally.
            return cFeld;
        }

        #region SETTER

        /// <summary>
        /// Each setter below copies the text of one field, looked up by the name and index it is
        /// called with, into its property. SetFelder binds them to fields, and they rely on
        /// CFeldHelper already holding the layout for the line being parsed.
        /// </summary>
        private void SetKennzVerarbeitung(string name, int index)
        {
            KennzVerarbeitung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstZeitrVom(string name, int index)
        {
            ErstZeitrVom = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstZeitrBis(string name, int index)
        {
            ErstZeitrBis = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArtAbrechnung(string name, int index)
        {
            ArtAbrechnung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetLetzterArbeitstag(string name, int index)
        {
            LetzterArbeitstag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetFortgezsBruttoArbEntgelt(string name, int index)
        {
            FortgezsBruttoArbEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetFortgezArbeitgeberanteile(string name, int index)
        {
            FortgezArbeitgeberanteile = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstattungsSatz(string name, int index)
        {
            ErstattungsSatz = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstattungsBetrag(string name, int index)
        {
            ErstattungsBetrag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArtBeschaeftigungsverbot(string name, int index)
        {
            ArtBeschaeftigungsverbot = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetMutmasslicherEntbindungstag(string name, int index)
        {
            MutmasslicherEntbindungstag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstFaehigeAgZuwendBav(string name, int index)
        {
            ErstFaehigeAgZuwendBav = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetSvPflArbeitsEntgelt(string name, int index)
        {
            SvPflArbeitsEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Only the "06" layout binds this setter, at position 22.
        /// </summary>
        private void SetReserve3(string name, int index)
        {
            Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion


        #region PROPS
        /// <summary>
        /// Which properties a parse fills depends on the version. LetzterArbeitstag is filled only
        /// in "01", Reserve3 only in "06", and SvPflArbeitsEntgelt only in "05" and "06".
        /// ArtAbrechnung is filled in all but "06", and ErstFaehigeAgZuwendBav and Reserve2 only in
        /// "04", "05" and "06". Unbound properties stay null.
        /// </summary>
        public string KennzVerarbeitung { get; set; }
        public string ErstZeitrVom { get; set; }
        public string ErstZeitrBis { get; set; }
        public string ArtAbrechnung { get; set; }
        public string LetzterArbeitstag { get; set; }
        public string Reserve1 { get; set; }
        public string FortgezsBruttoArbEntgelt { get; set; }
        public string FortgezArbeitgeberanteile { get; set; }
        public string ErstattungsSatz { get; set; }
        public string ErstattungsBetrag { get; set; }
        public string ArtBeschaeftigungsverbot { get; set; }
        public string MutmasslicherEntbindungstag { get; set; }
        public string ErstFaehigeAgZuwendBav { get; set; }
        public string SvPflArbeitsEntgelt { get; set; }
        /// <summary>
        /// Holds the trailing filler: 100 positions in "04", 91 in "05" and "06".
        /// </summary>
        public string Reserve2 { get; set; }
        public string Reserve3 { get; set; }

        #endregion

        /// <summary>
        /// Gibt die Nutzdaten des DBBT zurück
        /// </summary>
        public string ToString(string versionsNr)
        {
            // Kennung is reset from the block type before the layout is built, because SetFelder
            // reads the property values at call time. The KE field therefore gets the value
            // GetSteinTyp returns, whatever was parsed or assigned before.
            Kennung = GetSteinTyp(SteinTyp);
            // A fresh layout is built instead of reusing CFeldHelper, so the fields carry the
            // properties' current values, and versionsNr may differ from the version used when
            // parsing. This call also overwrites Laenge with the length for versionsNr, for
            // example 180 for "04".
            CFeld cFeld = SetFelder(versionsNr);

            StringBuilder strBld = new StringBuilder(string.Empty);
            // Fields are joined in list order, which is ascending position, so the output follows
            // the same layout the constructor reads.
            foreach (CFeld.Feld item in cFeld.Felder)
            {
                strBld.Append(cFeld.GetFieldValue(item.Name, item.FieldValue));
            }
            // No separator or terminator is added between fields, so the result is one unbroken
            // string.
            return strBld.ToString();
        }
    }
}
