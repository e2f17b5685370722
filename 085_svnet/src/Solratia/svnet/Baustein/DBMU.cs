namespace Solratia.svnet.Baustein
{
    using System;
    using Solratia.svnet.Feld;

    /// <summary>
    /// Feldereinteilung für den Produktivdatenbaustein "DBMU" (Leistungen nach dem Mutterschutzgesetz)
    /// 08 :  25.10.2011 - Ausgelöst wegen Eintreffen eines DBMN mit falscher Feldbelegung 08
    /// 09 :  13.01.2014 - Leistungen ab 1. Januar 2014
    /// 10 :  01.02.2015 - Einführung weiterer Zahlungsarten im Feld ENTGART
    /// </summary>
    public class DBMU : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Daten mit startOffset</param>
        /// <param name="offset">Startoffset</param>
        /// <param name="dslwVersion">DSLW-Version</param>
        public DBMU(string zeile, int offset, string dslwVersion)
        {
            this.SteinTyp = BauSteinTyp.DBMU;

            // A null or empty buffer is rejected before any state is set. A buffer that is too
            // short is only caught after the layout is chosen, because the required length depends
            // on the version.
            if (string.IsNullOrEmpty(zeile))
            {
                // The message names the record type from SteinTyp, so SteinTyp must be set before
                // this check, as it is on the line above.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // Positions in the field definitions below count from 1 and include both ends. The
            // width argument always equals bis - von + 1. For example, SCHUTZFRBEGINN at 5..12 is
            // 8 characters. A new field must keep all three values consistent.
            this.OffSet = offset;
            // This record occurs exactly once, so the maximum and the current count are both 1.
            this.MaxAnzahl = 1;   // Max. Anzahl von 01-99
            this.Anzahl = 1;   // Aktuelle Anzahl
            this.Zeile = zeile;

            // Definition der DBMU - Tabelle
            CFeld cFeld = new CFeld(this.Zeile, this.OffSet);

            // The version is matched as an exact string. Any value other than "07", "08", "09" or
            // "10" falls through to the default layout, including null and unpadded values such as
            // "9". That layout is 204 characters long.
            switch (dslwVersion)
            {
                case "09":
                case "10":
                    #region >=09
                    // 214 characters for "09" and "10". KE (4) is followed by seven 8-character
                    // dates/amounts, two 2-character codes and one 1-character flag up to position
                    // 65. Next come the 1-character field at 66, three reference blocks of 48
                    // characters each (67..210) and the 4-character weekly hours at 211..214.
                    this.Laenge = 214;
                    #region >= 01
                    cFeld.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                    // From "09" on, only KE, SCHUTZFRBEGINN, BV-BEGINN, AE-UEBER and the field at
                    // 66 are Mussangabe. The other fields of this header are
                    // MussangabeBedingungen, whereas the older layouts mark the whole header as
                    // Mussangabe.
                    cFeld.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "SCHUTZFRBEGINN", SetSchutzFrBeginn));
                    cFeld.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BV-BEGINN", SetBeschaeftigungsBeginn));
                    cFeld.Add(new Feld.CFeld.Feld(21, 28, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LETZTTAG", SetLetztBezTag));
                    cFeld.Add(new Feld.CFeld.Feld(29, 36, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-BV-AM", SetBeschaeftBeendetAm));
                    cFeld.Add(new Feld.CFeld.Feld(37, 44, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-BV-ZUM", SetBeschaeftBeendetZum));
                    cFeld.Add(new Feld.CFeld.Feld(45, 46, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BV-GEKUEND", SetGrundBeendigung));
                    // In "09"/"10", positions 47..54 feed EntgeltWaehrMutterschaft. In the older
                    // layouts, the same property is read from 55..62, and 47..54 goes to
                    // TeilwEntgelt. The same property therefore comes from a different position
                    // depending on the version.
                    cFeld.Add(new Feld.CFeld.Feld(47, 54, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "WAEHREELNETTO", SetEntgeltWaehrMutterschaft));
                    // DATUM-AE-BIS exists only in "09"/"10". WeiterGezArbEntgeltBis stays null for
                    // every other version.
                    cFeld.Add(new Feld.CFeld.Feld(55, 62, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "DATUM-AE-BIS", SetWeiterGezArbEntgeltBis));
                    // In "09"/"10", the absence field sits at 63..64. In the older layouts it sits
                    // at 64..65, after the 1-character ZART, which is not present here.
                    // Zahlungsart therefore stays null for "09"/"10".
                    cFeld.Add(new Feld.CFeld.Feld(63, 64, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "FEHLZEIT", SetFehlzeitSchutzfrist));
                    cFeld.Add(new Feld.CFeld.Feld(65, 65, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AE-UEBER", SetNettoUeberGeringf));
                    #endregion

                    #region >= 10

                    // Versions "09" and "10" share one layout except at position 66. "10" reads
                    // ENTGART there into Entgeltart, and "09" reads AE-FEST into
                    // FestesMonatsEntgelt. Exactly one of these two blocks runs, so position 66 is
                    // read only once. The field list also stays in ascending position order, and
                    // the length check relies on that because it looks only at the last entry.
                    if (dslwVersion == "10")
                    {
                        cFeld.Add(new Feld.CFeld.Feld(66, 66, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ENTGART", SetEntgeltart));
                    }

                    #endregion

                    #region  >= 09

                    // This block runs only for "09". For "10", FestesMonatsEntgelt is never set
                    // and stays null. For "09", Entgeltart stays null.
                    if (dslwVersion == "09")
                    {
                        cFeld.Add(new Feld.CFeld.Feld(66, 66, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AE-FEST", SetFestesMonatsEntgelt));
                    }

                    // The reference block 1 starts at 67 here, one position earlier than in
                    // "07"/"08" (68). This is because the header has one fewer 1-character field.
                    // Each block is 48 characters: two dates (16), three hour counts of 5 (15),
                    // two day counts of 2 (4), a second 5-character hour count and the 8-character
                    // amount. For example, 67..114 is 48 characters.
                    cFeld.Add(new Feld.CFeld.Feld(67, 74, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-1", SetBeginn1));
                    cFeld.Add(new Feld.CFeld.Feld(75, 82, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-1", SetEnde1));
                    cFeld.Add(new Feld.CFeld.Feld(83, 87, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-1", SetBezArbStd1));
                    cFeld.Add(new Feld.CFeld.Feld(88, 92, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-1", SetBezMehrArbStd1));
                    cFeld.Add(new Feld.CFeld.Feld(93, 97, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-1", SetUnbezArbStdUnent1));
                    cFeld.Add(new Feld.CFeld.Feld(98, 99, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-1", SetUnbezArbTageUnent1));
                    cFeld.Add(new Feld.CFeld.Feld(100, 104, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-1", SetUnbezArbStdEntsch1));
                    cFeld.Add(new Feld.CFeld.Feld(105, 106, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-1", SetUnbezArbTageEntsch1));
                    cFeld.Add(new Feld.CFeld.Feld(107, 114, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-1", SetNettoEntgelt1));

                    // Block 2 starts exactly 48 positions after block 1 (67 + 48 = 115). Block 3
                    // follows at 163 (115 + 48). A change to the width of any field in one block
                    // shifts all later blocks and the weekly hours.
                    cFeld.Add(new Feld.CFeld.Feld(115, 122, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-2", SetBeginn2));
                    cFeld.Add(new Feld.CFeld.Feld(123, 130, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-2", SetEnde2));
                    cFeld.Add(new Feld.CFeld.Feld(131, 135, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-2", SetBezArbStd2));
                    cFeld.Add(new Feld.CFeld.Feld(136, 140, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-2", SetBezMehrArbStd2));
                    cFeld.Add(new Feld.CFeld.Feld(141, 145, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-2", SetUnbezArbStdUnent2));
                    cFeld.Add(new Feld.CFeld.Feld(146, 147, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-2", SetUnbezArbTageUnent2));
                    cFeld.Add(new Feld.CFeld.Feld(148, 152, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-2", SetUnbezArbStdEntsch2));
                    cFeld.Add(new Feld.CFeld.Feld(153, 154, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-2", SetUnbezArbTageEntsch2));
                    cFeld.Add(new Feld.CFeld.Feld(155, 162, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-2", SetNettoEntgelt2));

                    cFeld.Add(new Feld.CFeld.Feld(163, 170, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-3", SetBeginn3));
                    cFeld.Add(new Feld.CFeld.Feld(171, 178, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-3", SetEnde3));
                    cFeld.Add(new Feld.CFeld.Feld(179, 183, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-3", SetBezArbStd3));
                    cFeld.Add(new Feld.CFeld.Feld(184, 188, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-3", SetBezMehrArbStd3));
                    cFeld.Add(new Feld.CFeld.Feld(189, 193, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-3", SetUnbezArbStdUnent3));
                    cFeld.Add(new Feld.CFeld.Feld(194, 195, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-3", SetUnbezArbTageUnent3));
                    cFeld.Add(new Feld.CFeld.Feld(196, 200, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-3", SetUnbezArbStdEntsch3));
                    cFeld.Add(new Feld.CFeld.Feld(201, 202, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-3", SetUnbezArbTageEntsch3));
                    cFeld.Add(new Feld.CFeld.Feld(203, 210, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-3", SetNettoEntgelt3));

                    // The weekly hours field is 4 characters wide and ends at the record's last
                    // position, 214. The length check compares against this field.
                    cFeld.Add(new Feld.CFeld.Feld(211, 214, 4, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-WOECH", SetArbeitszeitWoechentlich));
                    #endregion
                    break;
                #endregion

                case "08":
                    #region >=07 [bis 09]
                    // 215 characters for "08". This is the same layout as "07" without the
                    // trailing 1-character ABM field, so ArbBeschaffMassn stays null for "08".
                    this.Laenge = 215;
                    #region >= 01
                    cFeld.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                    cFeld.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "SFBG", SetSchutzFrBeginn));
                    cFeld.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVBG", SetBeschaeftigungsBeginn));
                    // In the "07"/"08" layouts and the default layout, every header field up to
                    // position 67 is Mussangabe. Only the reference blocks and the weekly hours
                    // are MussangabeBedingungen.
                    cFeld.Add(new Feld.CFeld.Feld(21, 28, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "LZTA", SetLetztBezTag));
                    cFeld.Add(new Feld.CFeld.Feld(29, 36, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVAM", SetBeschaeftBeendetAm));
                    cFeld.Add(new Feld.CFeld.Feld(37, 44, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVZU", SetBeschaeftBeendetZum));
                    cFeld.Add(new Feld.CFeld.Feld(45, 46, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVKU", SetGrundBeendigung));
                    // TWAE at 47..54 exists only up to "08" and in the default layout. For
                    // "09"/"10", TeilwEntgelt stays null.
                    cFeld.Add(new Feld.CFeld.Feld(47, 54, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "TWAE", SetTeilwEntgelt));
                    cFeld.Add(new Feld.CFeld.Feld(55, 62, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "WANE", SetEntgeltWaehrMutterschaft));
                    // ZART is a 1-character field at 63 that exists only up to "08" and in the
                    // default layout. It pushes FEZT to 64..65.
                    cFeld.Add(new Feld.CFeld.Feld(63, 63, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZART", SetZahlungsart));
                    cFeld.Add(new Feld.CFeld.Feld(64, 65, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "FEZT", SetFehlzeitSchutzfrist));
                    cFeld.Add(new Feld.CFeld.Feld(66, 66, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "NEVS", SetNettoUeberGeringf));
                    // Position 67 feeds FestesMonatsEntgelt here, while for "09" the same property
                    // comes from position 66.
                    cFeld.Add(new Feld.CFeld.Feld(67, 67, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "EGMO", SetFestesMonatsEntgelt));
                    // Reference block 1 starts at 68 and is 48 characters long (68..115), with the
                    // same inner layout as in "09"/"10". Block 2 starts at 116 and block 3 at 164.
                    cFeld.Add(new Feld.CFeld.Feld(68, 75, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG1", SetBeginn1));
                    cFeld.Add(new Feld.CFeld.Feld(76, 83, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN1", SetEnde1));
                    cFeld.Add(new Feld.CFeld.Feld(84, 88, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-1", SetBezArbStd1));
                    cFeld.Add(new Feld.CFeld.Feld(89, 93, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-1", SetBezMehrArbStd1));
                    cFeld.Add(new Feld.CFeld.Feld(94, 98, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-1", SetUnbezArbStdUnent1));
                    // The day counts (AZ-UNENT-TAGE, AZ-ENTSCH-TAGE) appear in "07" and later. The
                    // default layout has no day fields, so UnbezArbTage... properties stay null
                    // for it.
                    cFeld.Add(new Feld.CFeld.Feld(99, 100, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-1", SetUnbezArbTageUnent1));
                    cFeld.Add(new Feld.CFeld.Feld(101, 105, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-1", SetUnbezArbStdEntsch1));
                    cFeld.Add(new Feld.CFeld.Feld(106, 107, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-1", SetUnbezArbTageEntsch1));
                    cFeld.Add(new Feld.CFeld.Feld(108, 115, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-1", SetNettoEntgelt1));

                    cFeld.Add(new Feld.CFeld.Feld(116, 123, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-2", SetBeginn2));
                    cFeld.Add(new Feld.CFeld.Feld(124, 131, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-2", SetEnde2));
                    cFeld.Add(new Feld.CFeld.Feld(132, 136, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-2", SetBezArbStd2));
                    cFeld.Add(new Feld.CFeld.Feld(137, 141, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-2", SetBezMehrArbStd2));
                    cFeld.Add(new Feld.CFeld.Feld(142, 146, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-2", SetUnbezArbStdUnent2));
                    cFeld.Add(new Feld.CFeld.Feld(147, 148, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-2", SetUnbezArbTageUnent2));
                    cFeld.Add(new Feld.CFeld.Feld(149, 153, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-2", SetUnbezArbStdEntsch2));
                    cFeld.Add(new Feld.CFeld.Feld(154, 155, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-2", SetUnbezArbTageEntsch2));
                    cFeld.Add(new Feld.CFeld.Feld(156, 163, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-2", SetNettoEntgelt2));

                    cFeld.Add(new Feld.CFeld.Feld(164, 171, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-3", SetBeginn3));
                    cFeld.Add(new Feld.CFeld.Feld(172, 179, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-3", SetEnde3));
                    cFeld.Add(new Feld.CFeld.Feld(180, 184, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-3", SetBezArbStd3));
                    cFeld.Add(new Feld.CFeld.Feld(185, 189, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-3", SetBezMehrArbStd3));
                    cFeld.Add(new Feld.CFeld.Feld(190, 194, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-3", SetUnbezArbStdUnent3));
                    cFeld.Add(new Feld.CFeld.Feld(195, 196, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-3", SetUnbezArbTageUnent3));
                    cFeld.Add(new Feld.CFeld.Feld(197, 201, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-3", SetUnbezArbStdEntsch3));
                    cFeld.Add(new Feld.CFeld.Feld(202, 203, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-3", SetUnbezArbTageEntsch3));
                    cFeld.Add(new Feld.CFeld.Feld(204, 211, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-3", SetNettoEntgelt3));

                    // Here the weekly hours field ends at 215, which matches Laenge = 215 for
                    // "08".
                    cFeld.Add(new Feld.CFeld.Feld(212, 215, 4, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-WOECH", SetArbeitszeitWoechentlich));
                    #endregion
                    break;
                #endregion

                case "07":
                    #region >=07 [bis 08]
                    // 216 characters for "07". This is the "08" layout plus ABM at position 216,
                    // so the last field ends at 216 and the length check passes.
                    this.Laenge = 216;
                    #region >=01

                    cFeld.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                    cFeld.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "SFBG", SetSchutzFrBeginn));
                    cFeld.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVBG", SetBeschaeftigungsBeginn));
                    cFeld.Add(new Feld.CFeld.Feld(21, 28, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "LZTA", SetLetztBezTag));
                    cFeld.Add(new Feld.CFeld.Feld(29, 36, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVAM", SetBeschaeftBeendetAm));
                    cFeld.Add(new Feld.CFeld.Feld(37, 44, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVZU", SetBeschaeftBeendetZum));
                    cFeld.Add(new Feld.CFeld.Feld(45, 46, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVKU", SetGrundBeendigung));
                    cFeld.Add(new Feld.CFeld.Feld(47, 54, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "TWAE", SetTeilwEntgelt));
                    cFeld.Add(new Feld.CFeld.Feld(55, 62, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "WANE", SetEntgeltWaehrMutterschaft));
                    cFeld.Add(new Feld.CFeld.Feld(63, 63, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZART", SetZahlungsart));
                    cFeld.Add(new Feld.CFeld.Feld(64, 65, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "FEZT", SetFehlzeitSchutzfrist));
                    cFeld.Add(new Feld.CFeld.Feld(66, 66, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "NEVS", SetNettoUeberGeringf));
                    cFeld.Add(new Feld.CFeld.Feld(67, 67, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "EGMO", SetFestesMonatsEntgelt));
                    cFeld.Add(new Feld.CFeld.Feld(68, 75, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG1", SetBeginn1));
                    cFeld.Add(new Feld.CFeld.Feld(76, 83, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN1", SetEnde1));
                    cFeld.Add(new Feld.CFeld.Feld(84, 88, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-1", SetBezArbStd1));
                    cFeld.Add(new Feld.CFeld.Feld(89, 93, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-1", SetBezMehrArbStd1));
                    cFeld.Add(new Feld.CFeld.Feld(94, 98, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-1", SetUnbezArbStdUnent1));
                    cFeld.Add(new Feld.CFeld.Feld(99, 100, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-1", SetUnbezArbTageUnent1));
                    cFeld.Add(new Feld.CFeld.Feld(101, 105, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-1", SetUnbezArbStdEntsch1));
                    cFeld.Add(new Feld.CFeld.Feld(106, 107, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-1", SetUnbezArbTageEntsch1));
                    cFeld.Add(new Feld.CFeld.Feld(108, 115, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-1", SetNettoEntgelt1));

                    cFeld.Add(new Feld.CFeld.Feld(116, 123, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-2", SetBeginn2));
                    cFeld.Add(new Feld.CFeld.Feld(124, 131, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-2", SetEnde2));
                    cFeld.Add(new Feld.CFeld.Feld(132, 136, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-2", SetBezArbStd2));
                    cFeld.Add(new Feld.CFeld.Feld(137, 141, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-2", SetBezMehrArbStd2));
                    cFeld.Add(new Feld.CFeld.Feld(142, 146, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-2", SetUnbezArbStdUnent2));
                    cFeld.Add(new Feld.CFeld.Feld(147, 148, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-2", SetUnbezArbTageUnent2));
                    cFeld.Add(new Feld.CFeld.Feld(149, 153, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-2", SetUnbezArbStdEntsch2));
                    cFeld.Add(new Feld.CFeld.Feld(154, 155, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-2", SetUnbezArbTageEntsch2));
                    cFeld.Add(new Feld.CFeld.Feld(156, 163, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-2", SetNettoEntgelt2));

                    cFeld.Add(new Feld.CFeld.Feld(164, 171, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-3", SetBeginn3));
                    cFeld.Add(new Feld.CFeld.Feld(172, 179, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-3", SetEnde3));
                    cFeld.Add(new Feld.CFeld.Feld(180, 184, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-3", SetBezArbStd3));
                    cFeld.Add(new Feld.CFeld.Feld(185, 189, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-3", SetBezMehrArbStd3));
                    cFeld.Add(new Feld.CFeld.Feld(190, 194, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-3", SetUnbezArbStdUnent3));
                    cFeld.Add(new Feld.CFeld.Feld(195, 196, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-3", SetUnbezArbTageUnent3));
                    cFeld.Add(new Feld.CFeld.Feld(197, 201, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-3", SetUnbezArbStdEntsch3));
                    cFeld.Add(new Feld.CFeld.Feld(202, 203, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-3", SetUnbezArbTageEntsch3));
                    cFeld.Add(new Feld.CFeld.Feld(204, 211, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-3", SetNettoEntgelt3));

                    cFeld.Add(new Feld.CFeld.Feld(212, 215, 4, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-WOECH", SetArbeitszeitWoechentlich));
                    // ABM is the only header field apart from KE that is read as AlphaNumerisch.
                    // It is also the last field, so its end position, 216, must match Laenge.
                    cFeld.Add(new Feld.CFeld.Feld(216, 216, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ABM", SetArbBeschaffMassn));
                    #endregion

                    #endregion
                    break;

                default:
                    #region < 07
                    // 204 characters for every version not listed above. Its reference blocks have
                    // no day counts, so each block is 44 characters: 8 + 8 + 5 + 5 + 5 + 5 + 8.
                    // Block 1 runs 68..111, block 2 runs 112..155 and block 3 runs 156..199,
                    // followed by AZWO at 200..203 and ABM at 204.
                    this.Laenge = 204;

                    cFeld.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                    cFeld.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "SFBG", SetSchutzFrBeginn));
                    cFeld.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVBG", SetBeschaeftigungsBeginn));
                    cFeld.Add(new Feld.CFeld.Feld(21, 28, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "LZTA", SetLetztBezTag));
                    cFeld.Add(new Feld.CFeld.Feld(29, 36, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVAM", SetBeschaeftBeendetAm));
                    cFeld.Add(new Feld.CFeld.Feld(37, 44, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVZU", SetBeschaeftBeendetZum));
                    cFeld.Add(new Feld.CFeld.Feld(45, 46, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVKU", SetGrundBeendigung));
                    cFeld.Add(new Feld.CFeld.Feld(47, 54, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "TWAE", SetTeilwEntgelt));
                    cFeld.Add(new Feld.CFeld.Feld(55, 62, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "WANE", SetEntgeltWaehrMutterschaft));
                    cFeld.Add(new Feld.CFeld.Feld(63, 63, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZART", SetZahlungsart));
                    cFeld.Add(new Feld.CFeld.Feld(64, 65, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "FEZT", SetFehlzeitSchutzfrist));
                    cFeld.Add(new Feld.CFeld.Feld(66, 66, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "NEVS", SetNettoUeberGeringf));
                    cFeld.Add(new Feld.CFeld.Feld(67, 67, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "EGMO", SetFestesMonatsEntgelt));
                    cFeld.Add(new Feld.CFeld.Feld(68, 75, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG1", SetBeginn1));
                    cFeld.Add(new Feld.CFeld.Feld(76, 83, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN1", SetEnde1));
                    // In this layout, the four hour counts are consecutive 5-character fields,
                    // with no 2-character day count between them. As a result, ENST1 starts at 99,
                    // where "07"/"08" have AZ-UNENT-TAGE-1.
                    cFeld.Add(new Feld.CFeld.Feld(84, 88, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZA1", SetBezArbStd1));
                    cFeld.Add(new Feld.CFeld.Feld(89, 93, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MEST1", SetBezMehrArbStd1));
                    cFeld.Add(new Feld.CFeld.Feld(94, 98, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UEST1", SetUnbezArbStdUnent1));
                    cFeld.Add(new Feld.CFeld.Feld(99, 103, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENST1", SetUnbezArbStdEntsch1));
                    cFeld.Add(new Feld.CFeld.Feld(104, 111, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NE1", SetNettoEntgelt1));

                    // Block 2 starts 44 positions after block 1 (68 + 44 = 112), not 48 as in the
                    // newer layouts.
                    cFeld.Add(new Feld.CFeld.Feld(112, 119, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG2", SetBeginn2));
                    cFeld.Add(new Feld.CFeld.Feld(120, 127, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN2", SetEnde2));
                    cFeld.Add(new Feld.CFeld.Feld(128, 132, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZA2", SetBezArbStd2));
                    cFeld.Add(new Feld.CFeld.Feld(133, 137, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MEST2", SetBezMehrArbStd2));
                    cFeld.Add(new Feld.CFeld.Feld(138, 142, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UEST2", SetUnbezArbStdUnent2));
                    cFeld.Add(new Feld.CFeld.Feld(143, 147, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENST2", SetUnbezArbStdEntsch2));
                    cFeld.Add(new Feld.CFeld.Feld(148, 155, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NE2", SetNettoEntgelt2));

                    cFeld.Add(new Feld.CFeld.Feld(156, 163, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG3", SetBeginn3));
                    cFeld.Add(new Feld.CFeld.Feld(164, 171, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN3", SetEnde3));
                    cFeld.Add(new Feld.CFeld.Feld(172, 176, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZA3", SetBezArbStd3));
                    cFeld.Add(new Feld.CFeld.Feld(177, 181, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MEST3", SetBezMehrArbStd3));
                    cFeld.Add(new Feld.CFeld.Feld(182, 186, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UEST3", SetUnbezArbStdUnent3));
                    cFeld.Add(new Feld.CFeld.Feld(187, 191, 5, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENST3", SetUnbezArbStdEntsch3));
                    cFeld.Add(new Feld.CFeld.Feld(192, 199, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "NE3", SetNettoEntgelt3));

                    // The weekly hours field sits at 200..203. ABM then closes the record at 204,
                    // which is the value of Laenge for this layout.
                    cFeld.Add(new Feld.CFeld.Feld(200, 203, 4, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZWO", SetArbeitszeitWoechentlich));
                    cFeld.Add(new Feld.CFeld.Feld(204, 204, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ABM", SetArbBeschaffMassn));
                    #endregion
                    break;
            }

            // Plausibilitätsprüfungen
            if (this.Zeile.Length < this.Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // The declared record length must equal the end position of the last field added in
            // the chosen layout. This ties Laenge to the field table, so editing one without the
            // other fails here at construction and not later while reading. Example for "09"/"10":
            // the last field is AZ-WOECH at 211..214 and Laenge is 214, so the check passes. For
            // "07" the last field is ABM at 216 and Laenge is 216.
            if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // CFeldHelper has to be assigned before the setter loop below. Every Set... method
            // reads through this.CFeldHelper, so moving this line after the loop would make the
            // first setter read through a helper that has not been set yet.
            this.CFeldHelper = cFeld;

            // Hole alle Werte in Abhängigkeit der einzelnen Felder und überschreibe die Eigenschaften durch die Setter
            foreach (var feld in cFeld.Felder)
            {
                // Every field is read with index 0, because each field of this record occurs once
                // (MaxAnzahl = 1). Fields are read in the order they were added, so KE, at
                // positions 1..4, is always read first.
                feld.Setter(feld.Name, 0);

                // KennungKorrekt is checked after each setter. Once it is false, the remaining
                // fields are not read and their properties stay null. Since KE comes first, a
                // record whose KE leaves KennungKorrekt false has no other property filled in.
                if (!this.KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld SchutzFrBeginn zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetSchutzFrBeginn(string name, int index)
        {
            // All setters follow the same pattern. Each reads the value named by the field
            // definition through CFeldHelper and writes one property. A setter is only called for
            // fields in the chosen layout, so a property that belongs to no field of that version
            // keeps its default, null.
            this.SchutzFrBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld BeschaeftigungsBeginn zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetBeschaeftigungsBeginn(string name, int index)
        {
            this.BeschaeftigungsBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld LetztBezTag zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetLetztBezTag(string name, int index)
        {
            this.LetztBezTag = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld BeschaeftBeendetAm zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetBeschaeftBeendetAm(string name, int index)
        {
            this.BeschaeftBeendetAm = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld BeschaeftBeendetZum zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetBeschaeftBeendetZum(string name, int index)
        {
            this.BeschaeftBeendetZum = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld GrundBeendigung zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetGrundBeendigung(string name, int index)
        {
            this.GrundBeendigung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld TeilwEntgelt zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetTeilwEntgelt(string name, int index)
        {
            this.TeilwEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld EntgeltWaehrMutterschaft zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetEntgeltWaehrMutterschaft(string name, int index)
        {
            this.EntgeltWaehrMutterschaft = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld Zahlungsart zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetZahlungsart(string name, int index)
        {
            // Zahlungsart is only set up to "08" and in the default layout. From "10" on, the
            // payment kind is read into Entgeltart instead, which has a different value range.
            this.Zahlungsart = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld WeiterGezArbEntgeltBis zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetWeiterGezArbEntgeltBis(string name, int index)
        {
            this.WeiterGezArbEntgeltBis = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld FehlzeitSchutzfrist zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetFehlzeitSchutzfrist(string name, int index)
        {
            this.FehlzeitSchutzfrist = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld NettoUeberGeringf zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetNettoUeberGeringf(string name, int index)
        {
            this.NettoUeberGeringf = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld Entgeltart zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetEntgeltart(string name, int index)
        {
            // Entgeltart is only set when the version is "10".
            this.Entgeltart = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld FestesMonatsEntgelt zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetFestesMonatsEntgelt(string name, int index)
        {
            // FestesMonatsEntgelt is set for "09" from position 66. For "07", "08" and the default
            // layout it is set from position 67, and for "10" it is not set at all.
            this.FestesMonatsEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld Beginn1 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetBeginn1(string name, int index)
        {
            this.Beginn1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld Ende1 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetEnde1(string name, int index)
        {
            this.Ende1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld BezArbStd1 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetBezArbStd1(string name, int index)
        {
            this.BezArbStd1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld BezMehrArbStd1 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetBezMehrArbStd1(string name, int index)
        {
            this.BezMehrArbStd1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld UnbezArbStdUnent1 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetUnbezArbStdUnent1(string name, int index)
        {
            this.UnbezArbStdUnent1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld UnbezArbStdEntsch1 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetUnbezArbStdEntsch1(string name, int index)
        {
            this.UnbezArbStdEntsch1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld NettoEntgelt1 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetNettoEntgelt1(string name, int index)
        {
            this.NettoEntgelt1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld Beginn2 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetBeginn2(string name, int index)
        {
            this.Beginn2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld Ende2 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetEnde2(string name, int index)
        {
            this.Ende2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld BezArbStd2 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetBezArbStd2(string name, int index)
        {
            this.BezArbStd2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld BezMehrArbStd2 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetBezMehrArbStd2(string name, int index)
        {
            this.BezMehrArbStd2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld UnbezArbStdUnent2 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetUnbezArbStdUnent2(string name, int index)
        {
            this.UnbezArbStdUnent2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld UnbezArbStdEntsch2 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetUnbezArbStdEntsch2(string name, int index)
        {
            this.UnbezArbStdEntsch2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld NettoEntgelt2 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetNettoEntgelt2(string name, int index)
        {
            this.NettoEntgelt2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld Beginn3 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetBeginn3(string name, int index)
        {
            this.Beginn3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld Ende3 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetEnde3(string name, int index)
        {
            this.Ende3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld BezArbStd3 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetBezArbStd3(string name, int index)
        {
            this.BezArbStd3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld BezMehrArbStd3 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetBezMehrArbStd3(string name, int index)
        {
            this.BezMehrArbStd3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld UnbezArbStdUnent3 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetUnbezArbStdUnent3(string name, int index)
        {
            this.UnbezArbStdUnent3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld UnbezArbStdEntsch3 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetUnbezArbStdEntsch3(string name, int index)
        {
            this.UnbezArbStdEntsch3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld NettoEntgelt3 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetNettoEntgelt3(string name, int index)
        {
            this.NettoEntgelt3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld ArbeitszeitWoechentlich zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetArbeitszeitWoechentlich(string name, int index)
        {
            // The weekly hours come from the last field of every layout. This setter therefore
            // runs last unless the loop stopped earlier on KennungKorrekt.
            this.ArbeitszeitWoechentlich = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld ArbBeschaffMassn zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetArbBeschaffMassn(string name, int index)
        {
            // ArbBeschaffMassn is only set for "07" and the default layout.
            this.ArbBeschaffMassn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld UnbezArbTageUnent1 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetUnbezArbTageUnent1(string name, int index)
        {
            this.UnbezArbTageUnent1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld UnbezArbTageUnent2 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetUnbezArbTageUnent2(string name, int index)
        {
            this.UnbezArbTageUnent2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld UnbezArbTageUnent3 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetUnbezArbTageUnent3(string name, int index)
        {
            this.UnbezArbTageUnent3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld UnbezArbTageEntsch1 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetUnbezArbTageEntsch1(string name, int index)
        {
            this.UnbezArbTageEntsch1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld UnbezArbTageEntsch2 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetUnbezArbTageEntsch2(string name, int index)
        {
            this.UnbezArbTageEntsch2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Bestimmt den Wert des Feldes und setzt diesen in die dem Feld UnbezArbTageEntsch3 zugewiesene Eigenschaft.
        /// </summary>
        /// <param name="name">Name des Feldes</param>
        /// <param name="index">Index des Feldes (bei mehrfachen Feldern, z.B. BG1, BG2 ...</param>
        private void SetUnbezArbTageEntsch3(string name, int index)
        {
            this.UnbezArbTageEntsch3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Beginn der Schutzfrist für diesen Zeitraum            
        /// TT.LL.JJJJ            
        /// </summary>
        public string SchutzFrBeginn { get; private set; }

        /// <summary>
        /// Beginn der Beschäftigung
        /// TT.MM.JJJJ
        /// </summary>
        public string BeschaeftigungsBeginn { get; private set; }

        /// <summary>
        /// Letzter bezahlter Tag
        /// TT.MM.JJJJ
        /// </summary>
        public string LetztBezTag { get; private set; }

        /// <summary>
        /// Ende der Beschäftigung am
        /// TT.MM.JJJJ
        /// </summary>
        public string BeschaeftBeendetAm { get; private set; }

        /// <summary>
        /// Ende der Beschäftigung zum
        /// TT.MM.JJJJ
        /// </summary>
        public string BeschaeftBeendetZum { get; private set; }

        /// <summary>
        /// Grund der Beendigung
        /// 00
        /// </summary>
        public string GrundBeendigung { get; private set; }

        /// <summary>
        /// Teilweise Entgeltzahlung des AG bis (entfällt ab 2015!)
        /// TT.MM.JJJJ 
        /// </summary>
        public string TeilwEntgelt { get; private set; }

        /// <summary>
        /// Entgelt während der Schutzfrist 
        /// (entfällt ab 2015!)
        /// 
        /// Entgelt während der Schutzfrist 
        /// im Schwangerschaftsnachweis auf "An- und Abwesenheit in der Mutterschutzfrist zu Beginn"
        /// 
        /// Beginn der Schutzfrist (entfällt ab 2015!)
        /// TT.MM.JJJJ
        /// </summary>
        public string EntgeltWaehrMutterschaft { get; private set; }

        /// <summary>
        /// Zahlungsart
        /// 0 = arbeitnehmerlose Zahlung / 1 = arbeitnehmerbezogene Zahlung
        /// </summary>
        public string Zahlungsart { get; private set; }

        /// <summary>
        /// Weiterzahlung des AG bis   (entfällt ab 2015!)
        /// TT.MM.JJJJ
        /// </summary>
        public string WeiterGezArbEntgeltBis { get; private set; }

        /// <summary>
        /// Fehlzeit (entfällt ab 2015!)
        /// 00
        /// </summary>
        public string FehlzeitSchutzfrist { get; private set; }

        /// <summary>
        /// Versorgungsbezug oder höher als das Nettoarbeitsentgelt (entfällt ab 2015!)
        /// 0 = Nein
        /// 1 = Ja, Beitragsgruppenerweiterung 6100 
        /// 2 = Leistung übersteigt Nettoarbeitsentgelt
        /// </summary>
        public string NettoUeberGeringf { get; private set; }

        /// <summary>
        /// Entgeltart (seit 2015)
        /// 0 = keine Zahlung / 1 = arbeitnehmerlose Zahlung / 2 = arbeitnehmerbezogene Zahlung
        /// </summary>
        public string Entgeltart { get; private set; }

        /// <summary>
        /// Schwangere mit festem Monatsentgelt 
        /// (entfällt nach 2014!)
        /// 0 = Nein 
        /// 1 = Ja
        /// </summary>
        public string FestesMonatsEntgelt { get; private set; }

        /// <summary>
        /// Beginn Bezugsgruppe 1
        /// TT.MM.JJJJ
        /// </summary>
        public string Beginn1 { get; private set; }

        /// <summary>
        /// Ende Bezugsgruppe 1
        /// TT.MM.JJJJ
        /// </summary>
        public string Ende1 { get; private set; }

        /// <summary>
        /// Anzahl der bezahlten Arbeitsstunden  1
        /// </summary>
        public string BezArbStd1 { get; private set; }

        /// <summary>
        /// Anzahl der mehrbezahlten Arbeitsstunden 1
        /// </summary>
        public string BezMehrArbStd1 { get; private set; }

        /// <summary>
        /// Unbezahlte und nicht entschädigungsrelevante Arbeitsstunden  1
        /// </summary>
        public string UnbezArbStdUnent1 { get; private set; }

        /// <summary>
        /// Unbezahlte permanente Arbeitsstunden  1
        /// </summary>
        public string UnbezArbStdEntsch1 { get; private set; }

        /// <summary>
        /// Entgelt für den Zeitraum  1
        /// </summary>
        public string NettoEntgelt1 { get; private set; }

        /// <summary>
        /// Beginn Bezugsgruppe 2
        /// TT.MM.JJJJ
        /// </summary>
        public string Beginn2 { get; private set; }

        /// <summary>
        /// Ende Bezugsgruppe 2
        /// TT.MM.JJJJ
        /// </summary>
        public string Ende2 { get; private set; }

        /// <summary>
        /// Anzahl der bezahlten Arbeitsstunden  2
        /// </summary>
        public string BezArbStd2 { get; private set; }

        /// <summary>
        /// Anzahl der mehrbezahlten Arbeitsstunden 2
        /// </summary>
        public string BezMehrArbStd2 { get; private set; }

        /// <summary>
        /// Unbezahlte und nicht entschädigungsrelevante Arbeitsstunden  2
        /// </summary>
        public string UnbezArbStdUnent2 { get; private set; }

        /// <summary>
        /// Unbezahlte permanente Arbeitsstunden  2
        /// </summary>
        public string UnbezArbStdEntsch2 { get; private set; }

        /// <summary>
        /// Entgelt für den Zeitraum  2
        /// </summary>
        public string NettoEntgelt2 { get; private set; }

        /// <summary>
        /// Beginn Bezugsgruppe 3
        /// TT.MM.JJJJ
        /// </summary>
        public string Beginn3 { get; private set; }

        /// <summary>
        /// Ende Bezugsgruppe 3
        /// TT.MM.JJJJ
        /// </summary>
        public string Ende3 { get; private set; }

        /// <summary>
        /// Anzahl der bezahlten Arbeitsstunden  3
        /// </summary>
        public string BezArbStd3 { get; private set; }

        /// <summary>
        /// Anzahl der mehrbezahlten Arbeitsstunden 3
        /// </summary>
        public string BezMehrArbStd3 { get; private set; }

        /// <summary>
        /// Unbezahlte und nicht entschädigungsrelevante Arbeitsstunden  3
        /// </summary>
        public string UnbezArbStdUnent3 { get; private set; }

        /// <summary>
        /// Unbezahlte permanente Arbeitsstunden  3
        /// </summary>
        public string UnbezArbStdEntsch3 { get; private set; }

        /// <summary>
        /// Entgelt für den Zeitraum  3
        /// </summary>
        public string NettoEntgelt3 { get; private set; }

        /// <summary>
        /// Arbeitszeit pro Woche
        /// HH:mm
        /// </summary>
        public string ArbeitszeitWoechentlich { get; private set; }

        /// <summary>
        /// Arbeitsbeschaffungsmaßnahme
        /// 0 = Nein / 1 = Ja
        /// </summary>
        public string ArbBeschaffMassn { get; private set; }

        /// <summary>
        /// Unbezahlte und nicht entschädigungsrelevante Arbeitstage  1
        /// </summary>
        public string UnbezArbTageUnent1 { get; private set; }

        /// <summary>
        /// Unbezahlte und nicht entschädigungsrelevante Arbeitstage  2
        /// </summary>
        public string UnbezArbTageUnent2 { get; private set; }

        /// <summary>
        /// Unbezahlte und nicht entschädigungsrelevante Arbeitstage  3
        /// </summary>
        public string UnbezArbTageUnent3 { get; private set; }

        /// <summary>
        /// Unbezahlte permanente Arbeitstage  1
        /// </summary>
        public string UnbezArbTageEntsch1 { get; private set; }

        /// <summary>
        /// Unbezahlte permanente Arbeitstage  2
        /// </summary>
        public string UnbezArbTageEntsch2 { get; private set; }

        /// <summary>
        /// Unbezahlte permanente Arbeitstage  3
        /// </summary>
        public string UnbezArbTageEntsch3 { get; private set; }
    }
}
