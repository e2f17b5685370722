/*
 * Parses and formats the DBMU block of a fixed-position record line whose layout depends on a
 * version string. The parsing constructor stores the line and offset, then lets SetFelder pick the
 * block length and build a CFeld list of field definitions, each with start, end, width, data
 * type, requirement, name, setter delegate and current value. It checks the line against that
 * layout and runs each field's setter, which reads the field's text through CFeldHelper into a
 * string property. ToString(versionsNr) rebuilds the same layout from the current property values
 * and concatenates them in position order. CFeldHelper must be assigned before any setter runs.
 */
namespace Solratia.svnet.Baustein
{
    using System;
    using System.Linq;
    using System.Text;
    using Solratia.svnet.Feld;

    /// <summary>
    /// Enthält die Felder des DBMU-Bausteins mit den vorhandenen Settern und Gettern.
    /// </summary>
    public class DBMU : BausteinGemeinsam
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DBMU"/> class.
        /// </summary>
        public DBMU()
        {
            // Only the block type is set here: Zeile, OffSet, Laenge and CFeldHelper keep whatever
            // the base class gives them, and every field property stays null until a caller
            // assigns it, for example before calling ToString to build output.
            this.SteinTyp = BauSteinTyp.DBMU;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DBMU"/> class.
        /// </summary>
        /// <param name="zeile">
        /// Der Puffer für die Belegung des DBMU-Bausteins
        /// </param>
        /// <param name="offset">
        /// Der Offset des Puffers
        /// </param>
        /// <param name="dslwVersion">
        /// Die Versions-Nr. der Datensatzbeschreibung Lohnmeldungen
        /// </param>
        public DBMU(string zeile, int offset, string dslwVersion)
        {
            // The type is set before any check, so the error messages below can name the block
            // through GetSteinTyp(this.SteinTyp).
            this.SteinTyp = BauSteinTyp.DBMU;

            // Rejects null and the empty string; a string of spaces passes here and is judged only
            // by the length check further down.
            if (string.IsNullOrEmpty(zeile))
            {
                // Thrown before any state other than SteinTyp is touched, so a failed construction
                // leaves no partly filled layout.
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // OffSet and Zeile must be assigned before SetFelder runs, because SetFelder builds
            // its CFeld from this.Zeile and this.OffSet; setting them afterwards would bind the
            // layout to unset values.
            this.OffSet = offset;
            // The DBMU block occurs only once per line, which matches the fixed index 0 that the
            // setter loop passes for every field.
            this.MaxAnzahl = 1; // muss immer auf 1 gesetzt werden
            // Kept equal to MaxAnzahl; with both at 1 the single occurrence at index 0 is the only
            // one read.
            this.Anzahl = 1; // muss immer auf 1 gesetzt werden
            // The full line is kept as given; the block's own start within it is described by
            // OffSet, not by cutting the string.
            this.Zeile = zeile;

            // es wird das CFelderHelper-Objekt mit den entsprechenden Felder, incl. Getter und Setter erzeugt
            CFeld tempHelper = this.SetFelder(dslwVersion);

            // Laenge is only known after SetFelder, so this check has to follow it. The whole
            // string's length is compared, without taking OffSet into account. Example: for
            // version "08" Laenge is 215, so a 214-character line throws, while a 215-character or
            // longer line passes.
            if (this.Zeile.Length < this.Laenge)
            {
                // The message reports the minimum length chosen by the version, e.g. 204 for any
                // version that falls to the default layout.
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // Cross-checks the layout against Laenge: the last field added must end exactly at
            // Laenge. For "09" to "11" AZ-WOECH ends at 214, for "08" it ends at 215, for "07" ABM
            // ends at 216 and in the default layout ABM ends at 204. This relies on fields being
            // added in ascending position and on every branch adding at least the KE field, so
            // Felder is never empty.
            if (this.Laenge != tempHelper.Felder[tempHelper.Felder.Count - 1].StelleBis)
            {
                // Signals that a layout edit in SetFelder changed field ends without a matching
                // change to Laenge, or the reverse.
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Assigned only after both checks pass, so a rejected line never leaves a helper
            // behind. It must come before the loop, because every setter reads through
            // this.CFeldHelper and would fail without it.
            this.CFeldHelper = tempHelper;
            
            // Runs in the order fields were added in SetFelder, which is ascending position, so KE
            // at positions 1 to 4 is always read first.
            foreach (CFeld.Feld item in tempHelper.Felder)
            {
                // Calls the delegate given to this field in SetFelder, with the field's own name
                // and index 0. The setter looks the field up by that name, so the name string in
                // the layout and the lookup always agree. KE uses SetKennung from the base class;
                // all other setters fill one string property of this class.
                item.Setter(item.Name, 0);

                // bei falscher Kennung führender Nullen werden verschinedene andere Felder falsch interpretiert --> Schleife verlassen
                if (!this.KennungKorrekt)
                {
                    // KE is the first field in every layout, so when KennungKorrekt is false after
                    // its setter the loop ends before any other field is read, and all other
                    // properties of the block stay null.
                    break;
                }
            }
        }

        /// <summary>
        /// Setzt die Felder je nach Versions-Nr.
        /// </summary>
        /// <param name="dslwVersion">
        /// Die Versions-Nr. der Datensatzbeschreibung Lohnmeldungen
        /// </param>
        /// <returns>
        /// Das Feldobjekt für den DBMU-Baustein
        /// </returns>
        private CFeld SetFelder(string dslwVersion)
        {
            // A fresh CFeld bound to the current Zeile and OffSet is built on each call, so the
            // constructor and ToString each get their own field list. This method fills it and
            // sets Laenge but does not store it in CFeldHelper itself.
            CFeld tempFelder = new CFeld(this.Zeile, this.OffSet);

            // Only the exact strings "11", "10", "09", "08" and "07" get their own layout. Any
            // other value, including null, which matches no case label in a C# string switch,
            // falls to the default layout.
            switch (dslwVersion)
            {
                // "11", "10" and "09" share one body: their fields up to position 65 are
                // identical, and they differ only at position 66 below.
                case "11":
                // Falls through to the shared body with "11" and "09"; the later if sends "10"
                // down the ENTGART branch together with "11".
                case "10":
                // Falls through to the shared body as well; at position 66 "09" takes the else
                // branch with AE-FEST.
                case "09":
                    // 214 is the end of AZ-WOECH in both branches below: header fields 1 to 66,
                    // three 48-character periods at 67 to 114, 115 to 162 and 163 to 210, then
                    // four digits at 211 to 214.
                    this.Laenge = 214;

                    // KE sits at positions 1 to 4 as four alphanumeric characters in every layout.
                    // The current Kennung value is passed in, which ToString relies on when it
                    // sets Kennung first; the setter is SetKennung from the base class.
                    tempFelder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SCHUTZFRBEGINN", this.SetSchutzFrBeginn, this.SchutzFrBeginn));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BV-BEGINN", this.SetBeschaeftigungsBeginn, this.BeschaeftigungsBeginn));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LETZTTAG", this.SetLetztBezTag, this.LetztBezTag));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-BV-AM", this.SetBeschaeftBeendetAm, this.BeschaeftBeendetAm));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-BV-ZUM", this.SetBeschaeftBeendetZum, this.BeschaeftBeendetZum));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(45, 46, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BV-GEKUEND", this.SetGrundBeendigung, this.GrundBeendigung));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(47, 54, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "WAEHREELNETTO", this.SetEntgeltWaehrMutterschaft, this.EntgeltWaehrMutterschaft));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(55, 62, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "DATUM-AE-BIS", this.SetWeiterGezArbEntgeltBis, this.WeiterGezArbEntgeltBis));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(63, 64, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FEHLZEIT", this.SetFehlzeitSchutzfrist, this.FehlzeitSchutzfrist));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(65, 65, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AE-UEBER", this.SetNettoUeberGeringf, this.NettoUeberGeringf));

                    // Both branches hold the same 33 fields from position 67 to 214 and differ
                    // only at position 66: "11" and "10" place ENTGART there, read by
                    // SetEntgeltart, while "09" places AE-FEST there, read by
                    // SetFestesMonatsEntgelt. Each period has 48 characters: begin 8, end 8, four
                    // 5-digit hour counts, two 2-digit day counts and an 8-digit amount
                    // (8+8+5+5+5+2+5+2+8). Changing a width in one branch only breaks the shared
                    // length of 214.
                    if (dslwVersion == "11" || dslwVersion == "10")
                    {
                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(66, 66, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ENTGART", this.SetEntgeltart, this.Entgeltart));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(67, 74, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-1", this.SetBeginn1, this.Beginn1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(75, 82, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-1", this.SetEnde1, this.Ende1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(83, 87, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-1", this.SetBezArbStd1, this.BezArbStd1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(88, 92, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-1", this.SetBezMehrArbStd1, this.BezMehrArbStd1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(93, 97, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-1", this.SetUnbezArbStdUnent1, this.UnbezArbStdUnent1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(98, 99, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-1", this.SetUnbezArbTageUnent1, this.UnbezArbTageUnent1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(100, 104, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-1", this.SetUnbezArbStdEntsch1, this.UnbezArbStdEntsch1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(105, 106, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-1", this.SetUnbezArbTageEntsch1, this.UnbezArbTageEntsch1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(107, 114, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-1", this.SetNettoEntgelt1, this.NettoEntgelt1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(115, 122, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-2", this.SetBeginn2, this.Beginn2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(123, 130, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-2", this.SetEnde2, this.Ende2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(131, 135, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-2", this.SetBezArbStd2, this.BezArbStd2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(136, 140, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-2", this.SetBezMehrArbStd2, this.BezMehrArbStd2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(141, 145, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-2", this.SetUnbezArbStdUnent2, this.UnbezArbStdUnent2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(146, 147, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-2", this.SetUnbezArbTageUnent2, this.UnbezArbTageUnent2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(148, 152, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-2", this.SetUnbezArbStdEntsch2, this.UnbezArbStdEntsch2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(153, 154, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-2", this.SetUnbezArbTageEntsch2, this.UnbezArbTageEntsch2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(155, 162, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-2", this.SetNettoEntgelt2, this.NettoEntgelt2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(163, 170, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-3", this.SetBeginn3, this.Beginn3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(171, 178, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-3", this.SetEnde3, this.Ende3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(179, 183, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-3", this.SetBezArbStd3, this.BezArbStd3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(184, 188, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-3", this.SetBezMehrArbStd3, this.BezMehrArbStd3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(189, 193, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-3", this.SetUnbezArbStdUnent3, this.UnbezArbStdUnent3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(194, 195, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-3", this.SetUnbezArbTageUnent3, this.UnbezArbTageUnent3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(196, 200, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-3", this.SetUnbezArbStdEntsch3, this.UnbezArbStdEntsch3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(201, 202, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-3", this.SetUnbezArbTageEntsch3, this.UnbezArbTageEntsch3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(203, 210, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-3", this.SetNettoEntgelt3, this.NettoEntgelt3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(211, 214, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-WOECH", this.SetArbeitszeitWoechentlich, this.ArbeitszeitWoechentlich));
                    }
                    else
                    {
                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(66, 66, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AE-FEST", this.SetFestesMonatsEntgelt, this.FestesMonatsEntgelt));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(67, 74, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-1", this.SetBeginn1, this.Beginn1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(75, 82, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-1", this.SetEnde1, this.Ende1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(83, 87, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-1", this.SetBezArbStd1, this.BezArbStd1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(88, 92, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-1", this.SetBezMehrArbStd1, this.BezMehrArbStd1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(93, 97, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-1", this.SetUnbezArbStdUnent1, this.UnbezArbStdUnent1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(98, 99, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-1", this.SetUnbezArbTageUnent1, this.UnbezArbTageUnent1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(100, 104, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-1", this.SetUnbezArbStdEntsch1, this.UnbezArbStdEntsch1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(105, 106, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-1", this.SetUnbezArbTageEntsch1, this.UnbezArbTageEntsch1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(107, 114, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-1", this.SetNettoEntgelt1, this.NettoEntgelt1));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(115, 122, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-2", this.SetBeginn2, this.Beginn2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(123, 130, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-2", this.SetEnde2, this.Ende2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(131, 135, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-2", this.SetBezArbStd2, this.BezArbStd2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(136, 140, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-2", this.SetBezMehrArbStd2, this.BezMehrArbStd2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(141, 145, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-2", this.SetUnbezArbStdUnent2, this.UnbezArbStdUnent2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(146, 147, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-2", this.SetUnbezArbTageUnent2, this.UnbezArbTageUnent2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(148, 152, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-2", this.SetUnbezArbStdEntsch2, this.UnbezArbStdEntsch2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(153, 154, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-2", this.SetUnbezArbTageEntsch2, this.UnbezArbTageEntsch2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(155, 162, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-2", this.SetNettoEntgelt2, this.NettoEntgelt2));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(163, 170, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-3", this.SetBeginn3, this.Beginn3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(171, 178, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-3", this.SetEnde3, this.Ende3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(179, 183, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-3", this.SetBezArbStd3, this.BezArbStd3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(184, 188, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-3", this.SetBezMehrArbStd3, this.BezMehrArbStd3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(189, 193, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-3", this.SetUnbezArbStdUnent3, this.UnbezArbStdUnent3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(194, 195, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-3", this.SetUnbezArbTageUnent3, this.UnbezArbTageUnent3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(196, 200, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-3", this.SetUnbezArbStdEntsch3, this.UnbezArbStdEntsch3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(201, 202, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-3", this.SetUnbezArbTageEntsch3, this.UnbezArbTageEntsch3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(203, 210, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-3", this.SetNettoEntgelt3, this.NettoEntgelt3));

                        /********************************************************************************************/
                        tempFelder.Add(new CFeld.Feld(211, 214, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-WOECH", this.SetArbeitszeitWoechentlich, this.ArbeitszeitWoechentlich));
                    }

                    // Ends the "09" to "11" layout; Laenge stays 214.
                    break;
                // "08" adds TWAE at 47 to 54 and ZART at 63. It moves WANE to 55 to 62, FEZT to 64
                // and 65, NEVS to 66 and EGMO to 67, so every period field sits one position later
                // than in "09" to "11".
                case "08":
                    // 215 follows from header fields 1 to 67, three 48-character periods at 68 to
                    // 115, 116 to 163 and 164 to 211, and AZ-WOECH at 212 to 215.
                    this.Laenge = 215;

                    // Same KE definition as in the other layouts; positions 1 to 4 never move
                    // between versions.
                    tempFelder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SFBG", this.SetSchutzFrBeginn, this.SchutzFrBeginn));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVBG", this.SetBeschaeftigungsBeginn, this.BeschaeftigungsBeginn));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LZTA", this.SetLetztBezTag, this.LetztBezTag));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVAM", this.SetBeschaeftBeendetAm, this.BeschaeftBeendetAm));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVZU", this.SetBeschaeftBeendetZum, this.BeschaeftBeendetZum));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(45, 46, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVKU", this.SetGrundBeendigung, this.GrundBeendigung));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(47, 54, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TWAE", this.SetTeilwEntgelt, this.TeilwEntgelt));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(55, 62, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "WANE", this.SetEntgeltWaehrMutterschaft, this.EntgeltWaehrMutterschaft));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZART", this.SetZahlungsart, this.Zahlungsart));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(64, 65, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEZT", this.SetFehlzeitSchutzfrist, this.FehlzeitSchutzfrist));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(66, 66, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NEVS", this.SetNettoUeberGeringf, this.NettoUeberGeringf));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(67, 67, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EGMO", this.SetFestesMonatsEntgelt, this.FestesMonatsEntgelt));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(68, 75, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG1", this.SetBeginn1, this.Beginn1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(76, 83, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN1", this.SetEnde1, this.Ende1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(84, 88, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-1", this.SetBezArbStd1, this.BezArbStd1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(89, 93, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-1", this.SetBezMehrArbStd1, this.BezMehrArbStd1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(94, 98, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-1", this.SetUnbezArbStdUnent1, this.UnbezArbStdUnent1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(99, 100, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-1", this.SetUnbezArbTageUnent1, this.UnbezArbTageUnent1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(101, 105, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-1", this.SetUnbezArbStdEntsch1, this.UnbezArbStdEntsch1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(106, 107, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-1", this.SetUnbezArbTageEntsch1, this.UnbezArbTageEntsch1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(108, 115, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-1", this.SetNettoEntgelt1, this.NettoEntgelt1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(116, 123, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-2", this.SetBeginn2, this.Beginn2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(124, 131, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-2", this.SetEnde2, this.Ende2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(132, 136, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-2", this.SetBezArbStd2, this.BezArbStd2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(137, 141, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-2", this.SetBezMehrArbStd2, this.BezMehrArbStd2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(142, 146, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-2", this.SetUnbezArbStdUnent2, this.UnbezArbStdUnent2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(147, 148, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-2", this.SetUnbezArbTageUnent2, this.UnbezArbTageUnent2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(149, 153, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-2", this.SetUnbezArbStdEntsch2, this.UnbezArbStdEntsch2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(154, 155, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-2", this.SetUnbezArbTageEntsch2, this.UnbezArbTageEntsch2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(156, 163, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-2", this.SetNettoEntgelt2, this.NettoEntgelt2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(164, 171, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-3", this.SetBeginn3, this.Beginn3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(172, 179, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-3", this.SetEnde3, this.Ende3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(180, 184, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-3", this.SetBezArbStd3, this.BezArbStd3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(185, 189, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-3", this.SetBezMehrArbStd3, this.BezMehrArbStd3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(190, 194, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-3", this.SetUnbezArbStdUnent3, this.UnbezArbStdUnent3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(195, 196, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-3", this.SetUnbezArbTageUnent3, this.UnbezArbTageUnent3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(197, 201, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-3", this.SetUnbezArbStdEntsch3, this.UnbezArbStdEntsch3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(202, 203, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-3", this.SetUnbezArbTageEntsch3, this.UnbezArbTageEntsch3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(204, 211, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-3", this.SetNettoEntgelt3, this.NettoEntgelt3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(212, 215, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-WOECH", this.SetArbeitszeitWoechentlich, this.ArbeitszeitWoechentlich));

                    // Ends the "08" layout with AZ-WOECH as the last field, ending at 215.
                    break;
                // "07" repeats the "08" layout field for field and appends one alphanumeric
                // character, ABM, at position 216.
                case "07":
                    // 216 is the "08" length of 215 plus the one-character ABM field.
                    this.Laenge = 216;

                    // KE again at positions 1 to 4; SetKennung runs first in the constructor loop
                    // for this version as well.
                    tempFelder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SFBG", this.SetSchutzFrBeginn, this.SchutzFrBeginn));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVBG", this.SetBeschaeftigungsBeginn, this.BeschaeftigungsBeginn));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LZTA", this.SetLetztBezTag, this.LetztBezTag));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVAM", this.SetBeschaeftBeendetAm, this.BeschaeftBeendetAm));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVZU", this.SetBeschaeftBeendetZum, this.BeschaeftBeendetZum));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(45, 46, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVKU", this.SetGrundBeendigung, this.GrundBeendigung));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(47, 54, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TWAE", this.SetTeilwEntgelt, this.TeilwEntgelt));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(55, 62, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "WANE", this.SetEntgeltWaehrMutterschaft, this.EntgeltWaehrMutterschaft));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZART", this.SetZahlungsart, this.Zahlungsart));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(64, 65, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEZT", this.SetFehlzeitSchutzfrist, this.FehlzeitSchutzfrist));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(66, 66, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NEVS", this.SetNettoUeberGeringf, this.NettoUeberGeringf));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(67, 67, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EGMO", this.SetFestesMonatsEntgelt, this.FestesMonatsEntgelt));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(68, 75, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG1", this.SetBeginn1, this.Beginn1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(76, 83, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN1", this.SetEnde1, this.Ende1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(84, 88, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-1", this.SetBezArbStd1, this.BezArbStd1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(89, 93, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-1", this.SetBezMehrArbStd1, this.BezMehrArbStd1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(94, 98, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-1", this.SetUnbezArbStdUnent1, this.UnbezArbStdUnent1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(99, 100, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-1", this.SetUnbezArbTageUnent1, this.UnbezArbTageUnent1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(101, 105, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-1", this.SetUnbezArbStdEntsch1, this.UnbezArbStdEntsch1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(106, 107, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-1", this.SetUnbezArbTageEntsch1, this.UnbezArbTageEntsch1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(108, 115, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-1", this.SetNettoEntgelt1, this.NettoEntgelt1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(116, 123, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-2", this.SetBeginn2, this.Beginn2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(124, 131, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-2", this.SetEnde2, this.Ende2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(132, 136, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-2", this.SetBezArbStd2, this.BezArbStd2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(137, 141, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-2", this.SetBezMehrArbStd2, this.BezMehrArbStd2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(142, 146, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-2", this.SetUnbezArbStdUnent2, this.UnbezArbStdUnent2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(147, 148, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-2", this.SetUnbezArbTageUnent2, this.UnbezArbTageUnent2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(149, 153, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-2", this.SetUnbezArbStdEntsch2, this.UnbezArbStdEntsch2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(154, 155, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-2", this.SetUnbezArbTageEntsch2, this.UnbezArbTageEntsch2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(156, 163, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-2", this.SetNettoEntgelt2, this.NettoEntgelt2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(164, 171, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-3", this.SetBeginn3, this.Beginn3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(172, 179, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-3", this.SetEnde3, this.Ende3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(180, 184, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZAZ-3", this.SetBezArbStd3, this.BezArbStd3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(185, 189, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MASTD-3", this.SetBezMehrArbStd3, this.BezMehrArbStd3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(190, 194, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-STD-3", this.SetUnbezArbStdUnent3, this.UnbezArbStdUnent3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(195, 196, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-UNENT-TAGE-3", this.SetUnbezArbTageUnent3, this.UnbezArbTageUnent3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(197, 201, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-STD-3", this.SetUnbezArbStdEntsch3, this.UnbezArbStdEntsch3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(202, 203, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-ENTSCH-TAGE-3", this.SetUnbezArbTageEntsch3, this.UnbezArbTageEntsch3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(204, 211, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTO-3", this.SetNettoEntgelt3, this.NettoEntgelt3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(212, 215, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZ-WOECH", this.SetArbeitszeitWoechentlich, this.ArbeitszeitWoechentlich));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(216, 216, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABM", this.SetArbBeschaffMassn, this.ArbBeschaffMassn));

                    // Ends the "07" layout; ABM at 216 is its last field, which satisfies the
                    // StelleBis check in the constructor.
                    break;

                // Reached for any version string not listed above, including null and unknown
                // values, so an unexpected version is parsed with this layout rather than
                // rejected.
                default:
                    // 204 follows from header fields 1 to 67, then three 44-character periods
                    // without the two-digit day fields (8+8+5+5+5+5+8) at 68 to 111, 112 to 155
                    // and 156 to 199, AZWO at 200 to 203 and ABM at 204. Because of this, the
                    // UnbezArbTage properties are never filled for this layout.
                    this.Laenge = 204;

                    // KE uses the same name, position and setter as in the other versions; only
                    // later field names differ, such as BEZA1 instead of BEZAZ-1.
                    tempFelder.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "SFBG", this.SetSchutzFrBeginn, this.SchutzFrBeginn));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVBG", this.SetBeschaeftigungsBeginn, this.BeschaeftigungsBeginn));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LZTA", this.SetLetztBezTag, this.LetztBezTag));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVAM", this.SetBeschaeftBeendetAm, this.BeschaeftBeendetAm));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVZU", this.SetBeschaeftBeendetZum, this.BeschaeftBeendetZum));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(45, 46, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVKU", this.SetGrundBeendigung, this.GrundBeendigung));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(47, 54, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TWAE", this.SetTeilwEntgelt, this.TeilwEntgelt));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(55, 62, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "WANE", this.SetEntgeltWaehrMutterschaft, this.EntgeltWaehrMutterschaft));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZART", this.SetZahlungsart, this.Zahlungsart));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(64, 65, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEZT", this.SetFehlzeitSchutzfrist, this.FehlzeitSchutzfrist));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(66, 66, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NEVS", this.SetNettoUeberGeringf, this.NettoUeberGeringf));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(67, 67, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EGMO", this.SetFestesMonatsEntgelt, this.FestesMonatsEntgelt));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(68, 75, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG1", this.SetBeginn1, this.Beginn1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(76, 83, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN1", this.SetEnde1, this.Ende1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(84, 88, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZA1", this.SetBezArbStd1, this.BezArbStd1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(89, 93, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MEST1", this.SetBezMehrArbStd1, this.BezMehrArbStd1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(94, 98, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UEST1", this.SetUnbezArbStdUnent1, this.UnbezArbStdUnent1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(99, 103, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENST1", this.SetUnbezArbStdEntsch1, this.UnbezArbStdEntsch1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(104, 111, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NE1", this.SetNettoEntgelt1, this.NettoEntgelt1));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(112, 119, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG2", this.SetBeginn2, this.Beginn2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(120, 127, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN2", this.SetEnde2, this.Ende2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(128, 132, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZA2", this.SetBezArbStd2, this.BezArbStd2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(133, 137, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MEST2", this.SetBezMehrArbStd2, this.BezMehrArbStd2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(138, 142, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UEST2", this.SetUnbezArbStdUnent2, this.UnbezArbStdUnent2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(143, 147, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENST2", this.SetUnbezArbStdEntsch2, this.UnbezArbStdEntsch2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(148, 155, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NE2", this.SetNettoEntgelt2, this.NettoEntgelt2));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(156, 163, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG3", this.SetBeginn3, this.Beginn3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(164, 171, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN3", this.SetEnde3, this.Ende3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(172, 176, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZA3", this.SetBezArbStd3, this.BezArbStd3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(177, 181, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MEST3", this.SetBezMehrArbStd3, this.BezMehrArbStd3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(182, 186, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UEST3", this.SetUnbezArbStdUnent3, this.UnbezArbStdUnent3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(187, 191, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENST3", this.SetUnbezArbStdEntsch3, this.UnbezArbStdEntsch3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(192, 199, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NE3", this.SetNettoEntgelt3, this.NettoEntgelt3));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(200, 203, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZWO", this.SetArbeitszeitWoechentlich, this.ArbeitszeitWoechentlich));

                    /********************************************************************************************/
                    tempFelder.Add(new CFeld.Feld(204, 204, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABM", this.SetArbBeschaffMassn, this.ArbBeschaffMassn));

                    // Ends the default layout with ABM at 204 as its last field.
                    break;
            }

            // The caller decides what to do with the list: the constructor validates it and stores
            // it in CFeldHelper, while ToString only iterates it. Laenge has been changed as a
            // side effect in both cases.
            return tempFelder;
        }

        /// <summary>
        /// Setzt den &quot;Schutzfrist Beginn&quot;.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetSchutzFrBeginn(string name, int index)
        {
            // Position 5 to 12, eight numeric characters, in every layout. The field is named
            // SCHUTZFRBEGINN for "09" to "11" and SFBG otherwise; the name passed in selects the
            // field.
            this.SchutzFrBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den &quot;Beschaeftigungsbeginn&quot;.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetBeschaeftigungsBeginn(string name, int index)
        {
            // Position 13 to 20 in every layout, named BV-BEGINN for "09" to "11" and BVBG
            // otherwise; the text is stored unchanged as a string, without date parsing.
            this.BeschaeftigungsBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den &quot;Letzten Bezahlten Tag&quot;.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetLetztBezTag(string name, int index)
        {
            // Position 21 to 28 in all layouts. The field is LETZTTAG for "09" to "11", where it
            // is marked MussangabeBedingungen, and LZTA elsewhere, where it is Mussangabe.
            this.LetztBezTag = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den &quot;Beschaeftigungs Beendet&quot; am.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetBeschaeftBeendetAm(string name, int index)
        {
            // Position 29 to 36: ENDE-BV-AM for "09" to "11", BVAM for the other layouts.
            this.BeschaeftBeendetAm = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den &quot;Beschaeftigungs Beendet&quot; zum.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetBeschaeftBeendetZum(string name, int index)
        {
            // Position 37 to 44: ENDE-BV-ZUM for "09" to "11", BVZU otherwise; it follows directly
            // after the "am" field, so the two are never swapped.
            this.BeschaeftBeendetZum = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den &quot;Grund der Beendigung&quot;.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetGrundBeendigung(string name, int index)
        {
            // The only two-character field in the employment-end group, at 45 to 46: BV-GEKUEND
            // for "09" to "11", BVKU otherwise.
            this.GrundBeendigung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Teilweise Entgelt&quot; Waehrung.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetTeilwEntgelt(string name, int index)
        {
            // Only the "08", "07" and default layouts define TWAE, at 47 to 54. For "09" to "11"
            // this setter is never called and the property stays null after parsing.
            this.TeilwEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den &quot;Entgelt Waehr&quot; Mutterschaft.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetEntgeltWaehrMutterschaft(string name, int index)
        {
            // The position depends on the version: WAEHREELNETTO at 47 to 54 for "09" to "11",
            // WANE at 55 to 62 for "08", "07" and the default layout.
            this.EntgeltWaehrMutterschaft = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Zahlungs-Art&quot;.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetZahlungsart(string name, int index)
        {
            // ZART is a single digit at position 63, present only in "08", "07" and the default
            // layout; for "09" to "11" the property remains null.
            this.Zahlungsart = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den Weitere Bezahlung des Arbeits Entgelt&quot;.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetWeiterGezArbEntgeltBis(string name, int index)
        {
            // DATUM-AE-BIS at 55 to 62 exists only in the "09" to "11" layouts, where it takes the
            // slot that WANE holds in older ones; otherwise this setter is not used.
            this.WeiterGezArbEntgeltBis = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Fehlzeit Schutzfrist&quot;.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetFehlzeitSchutzfrist(string name, int index)
        {
            // Two digits, at 63 to 64 (FEHLZEIT) for "09" to "11" and at 64 to 65 (FEZT)
            // elsewhere, because ZART occupies 63 in the older layouts.
            this.FehlzeitSchutzfrist = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Netto Ueber Geringf&quot; Grenze.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetNettoUeberGeringf(string name, int index)
        {
            // One digit, at 65 (AE-UEBER) for "09" to "11" and at 66 (NEVS) elsewhere.
            this.NettoUeberGeringf = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Entgelt Art&quot;.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetEntgeltart(string name, int index)
        {
            // Filled only for "10" and "11", from the one-digit ENTGART field at 66; for every
            // other version the property stays null.
            this.Entgeltart = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt Festes Monats Entgelt &quot;Wochen-Anteilige Bezahlung&quot;.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetFestesMonatsEntgelt(string name, int index)
        {
            // Position 66 (AE-FEST) for "09", position 67 (EGMO) for "08", "07" and default. "10"
            // and "11" do not define it, so it stays null for them.
            this.FestesMonatsEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den &quot;Beginn1&quot; der Bezahlung.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetBeginn1(string name, int index)
        {
            // First period start: BEGINN-1 at 67 to 74 for "09" to "11", BG1 at 68 to 75 for all
            // other layouts.
            this.Beginn1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das &quot;Ende1&quot; der Bezahlung.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetEnde1(string name, int index)
        {
            // First period end, eight characters after Beginn1: ENDE-1 at 75 to 82 for "09" to
            // "11", EN1 at 76 to 83 otherwise.
            this.Ende1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Bezahlte/Geleistete Arbeitszeit&quot; in Stunden Periode 1.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetBezArbStd1(string name, int index)
        {
            // Five digits: BEZAZ-1 at 83 to 87 for "09" to "11", BEZAZ-1 at 84 to 88 for "08" and
            // "07", BEZA1 at 84 to 88 in the default layout.
            this.BezArbStd1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Mehr-Arbeitszeit&quot; in Stunden Periode 1.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetBezMehrArbStd1(string name, int index)
        {
            // Five digits: MASTD-1 at 88 to 92 for "09" to "11", 89 to 93 for "08" and "07"; the
            // default layout names it MEST1 at 89 to 93.
            this.BezMehrArbStd1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Unbezahlte Entgeltfortzahlung&quot; in Stunden Periode 1.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetUnbezArbStdUnent1(string name, int index)
        {
            // Five digits: AZ-UNENT-STD-1 at 93 to 97 for "09" to "11", 94 to 98 for "08" and
            // "07", UEST1 at 94 to 98 in the default layout.
            this.UnbezArbStdUnent1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den &quot;Unbezahlte Sonder-Urlaub&quot; in Stunden Periode 1.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetUnbezArbStdEntsch1(string name, int index)
        {
            // Five digits whose position differs in the default layout: ENST1 at 99 to 103 there,
            // because no day field precedes it; AZ-ENTSCH-STD-1 at 100 to 104 for "09" to "11" and
            // 101 to 105 for "08" and "07".
            this.UnbezArbStdEntsch1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Nettobrutto-Entgeltsumme&quot; fuer Periode 1.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetNettoEntgelt1(string name, int index)
        {
            // Eight digits closing period 1: NETTO-1 at 107 to 114 for "09" to "11", 108 to 115
            // for "08" and "07", NE1 at 104 to 111 in the default layout.
            this.NettoEntgelt1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den &quot;Beginn2&quot; der Bezahlung.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetBeginn2(string name, int index)
        {
            // Start of period 2, 48 characters after Beginn1 in the versioned layouts (115 to 122
            // or 116 to 123) and 44 after it in the default layout (BG2 at 112 to 119).
            this.Beginn2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das &quot;Ende2&quot; der Bezahlung.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetEnde2(string name, int index)
        {
            // ENDE-2 at 123 to 130 for "09" to "11", 124 to 131 for "08" and "07", EN2 at 120 to
            // 127 in the default layout.
            this.Ende2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Bezahlte/Geleistete Arbeitszeit&quot; in Stunden Periode 2.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetBezArbStd2(string name, int index)
        {
            // BEZAZ-2 at 131 to 135 for "09" to "11", 132 to 136 for "08" and "07", BEZA2 at 128
            // to 132 in the default layout.
            this.BezArbStd2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Mehr-Arbeitszeit&quot; in Stunden Periode 2.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetBezMehrArbStd2(string name, int index)
        {
            // MASTD-2 at 136 to 140 for "09" to "11", 137 to 141 for "08" and "07", MEST2 at 133
            // to 137 in the default layout.
            this.BezMehrArbStd2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Unbezahlte Entgeltfortzahlung&quot; in Stunden Periode 2.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetUnbezArbStdUnent2(string name, int index)
        {
            // AZ-UNENT-STD-2 at 141 to 145 for "09" to "11", 142 to 146 for "08" and "07", UEST2
            // at 138 to 142 in the default layout.
            this.UnbezArbStdUnent2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den &quot;Unbezahlte Sonder-Urlaub&quot; in Stunden Periode 2.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetUnbezArbStdEntsch2(string name, int index)
        {
            // AZ-ENTSCH-STD-2 at 148 to 152 for "09" to "11", 149 to 153 for "08" and "07", ENST2
            // at 143 to 147 in the default layout.
            this.UnbezArbStdEntsch2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Nettobrutto-Entgeltsumme&quot; fuer Periode 2.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetNettoEntgelt2(string name, int index)
        {
            // NETTO-2 at 155 to 162 for "09" to "11", 156 to 163 for "08" and "07", NE2 at 148 to
            // 155 in the default layout.
            this.NettoEntgelt2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den &quot;Beginn3&quot; der Bezahlung.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetBeginn3(string name, int index)
        {
            // Start of period 3: BEGINN-3 at 163 to 170 for "09" to "11", 164 to 171 for "08" and
            // "07", BG3 at 156 to 163 in the default layout.
            this.Beginn3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt das &quot;Ende3&quot; der Bezahlung.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetEnde3(string name, int index)
        {
            // ENDE-3 at 171 to 178 for "09" to "11", 172 to 179 for "08" and "07", EN3 at 164 to
            // 171 in the default layout.
            this.Ende3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Bezahlte/Geleistete Arbeitszeit&quot; in Stunden Periode 3.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetBezArbStd3(string name, int index)
        {
            // BEZAZ-3 at 179 to 183 for "09" to "11", 180 to 184 for "08" and "07", BEZA3 at 172
            // to 176 in the default layout.
            this.BezArbStd3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Mehr-Arbeitszeit&quot; in Stunden Periode 3.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetBezMehrArbStd3(string name, int index)
        {
            // MASTD-3 at 184 to 188 for "09" to "11", 185 to 189 for "08" and "07", MEST3 at 177
            // to 181 in the default layout.
            this.BezMehrArbStd3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Unbezahlte Entgeltfortzahlung&quot; in Stunden Periode 3.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetUnbezArbStdUnent3(string name, int index)
        {
            // AZ-UNENT-STD-3 at 189 to 193 for "09" to "11", 190 to 194 for "08" and "07", UEST3
            // at 182 to 186 in the default layout.
            this.UnbezArbStdUnent3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt den &quot;Unbezahlte Sonder-Urlaub&quot; in Stunden Periode 3.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetUnbezArbStdEntsch3(string name, int index)
        {
            // AZ-ENTSCH-STD-3 at 196 to 200 for "09" to "11", 197 to 201 for "08" and "07", ENST3
            // at 187 to 191 in the default layout.
            this.UnbezArbStdEntsch3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Nettobrutto-Entgeltsumme&quot; fuer Periode 3.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetNettoEntgelt3(string name, int index)
        {
            // NETTO-3 at 203 to 210 for "09" to "11", 204 to 211 for "08" and "07", NE3 at 192 to
            // 199 in the default layout; it is the last field of the third period.
            this.NettoEntgelt3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Wochenarbeitszeit&quot;.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetArbeitszeitWoechentlich(string name, int index)
        {
            // Four digits following the third period: AZ-WOECH at 211 to 214 ("09" to "11") or 212
            // to 215 ("08", "07"), AZWO at 200 to 203 in the default layout. For "08" to "11" it
            // is the last field, so its end must equal Laenge.
            this.ArbeitszeitWoechentlich = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Arbeitsbeschaffungsmassnahmen&quot;.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetArbBeschaffMassn(string name, int index)
        {
            // ABM is the only alphanumeric field besides KE and exists only in "07" (position 216)
            // and the default layout (position 204), where it is the last field; for "08" to "11"
            // the property stays null.
            this.ArbBeschaffMassn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Unbezahlte Abwesenheit&quot; In Tagen der Periode 1.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetUnbezArbTageUnent1(string name, int index)
        {
            // The two-digit AZ-UNENT-TAGE-1 sits at 98 to 99 for "09" to "11" and at 99 to 100 for
            // "08" and "07"; the default layout has no such field, so this setter never runs
            // there.
            this.UnbezArbTageUnent1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Unbezahlte Abwesenheit&quot; In Tagen fuer Periode 2.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetUnbezArbTageUnent2(string name, int index)
        {
            // AZ-UNENT-TAGE-2 at 146 to 147 for "09" to "11" and 147 to 148 for "08" and "07"; not
            // defined in the default layout.
            this.UnbezArbTageUnent2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt &quot;Unbezahlte Abwesenheit&quot; In Tagen für Periode 3.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetUnbezArbTageUnent3(string name, int index)
        {
            // AZ-UNENT-TAGE-3 at 194 to 195 for "09" to "11" and 195 to 196 for "08" and "07"; not
            // defined in the default layout.
            this.UnbezArbTageUnent3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Unbezahlte Sonder-Urlaub&quot; in Tagen Periode 1.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetUnbezArbTageEntsch1(string name, int index)
        {
            // AZ-ENTSCH-TAGE-1 at 105 to 106 for "09" to "11" and 106 to 107 for "08" and "07";
            // the default layout lacks the day fields, which is why its periods are four
            // characters shorter.
            this.UnbezArbTageEntsch1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Unbezahlte Sonder-Urlaub&quot; in Tagen forPeriode 2.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetUnbezArbTageEntsch2(string name, int index)
        {
            // AZ-ENTSCH-TAGE-2 at 153 to 154 for "09" to "11" and 154 to 155 for "08" and "07";
            // absent from the default layout.
            this.UnbezArbTageEntsch2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die &quot;Unbezahlte Sonder-Urlaub&quot; in Tage Periode 3.
        /// </summary>
        /// <param name="name">
        /// Der Name des Feldes
        /// </param>
        /// <param name="index">
        /// Der Index des Feldes
        /// </param>
        private void SetUnbezArbTageEntsch3(string name, int index)
        {
            // AZ-ENTSCH-TAGE-3 at 201 to 202 for "09" to "11" and 202 to 203 for "08" and "07";
            // absent from the default layout, so the property keeps its previous value, null after
            // parsing.
            this.UnbezArbTageEntsch3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Gets or sets the schutzFrBeginn
        /// </summary>
        public string SchutzFrBeginn { get; set; }

        /// <summary>
        /// Gets or sets the beschaeftigungsBeginn
        /// </summary>
        public string BeschaeftigungsBeginn { get; set; }

        /// <summary>
        /// Gets or sets the letztBezTag
        /// </summary>
        public string LetztBezTag { get; set; }

        /// <summary>
        /// Gets or sets the beschaeftBeendetAm
        /// </summary>
        public string BeschaeftBeendetAm { get; set; }

        /// <summary>
        /// Gets or sets the beschaeftBeendetZum
        /// </summary>
        public string BeschaeftBeendetZum { get; set; }

        /// <summary>
        /// Gets or sets the grundBeendigung
        /// </summary>
        public string GrundBeendigung { get; set; }

        /// <summary>
        /// Gets or sets the teilwEntgelt
        /// </summary>
        public string TeilwEntgelt { get; set; }

        /// <summary>
        /// Gets or sets the entgeltWaehrMutterschaft
        /// </summary>
        public string EntgeltWaehrMutterschaft { get; set; }

        /// <summary>
        /// Gets or sets the zahlungsart
        /// </summary>
        public string Zahlungsart { get; set; }

        /// <summary>
        /// Gets or sets the weiterGezArbEntgeltBis
        /// </summary>
        public string WeiterGezArbEntgeltBis { get; set; }

        /// <summary>
        /// Gets or sets the fehlzeitSchutzfrist
        /// </summary>
        public string FehlzeitSchutzfrist { get; set; }

        /// <summary>
        /// Gets or sets the nettoUeberGeringf
        /// </summary>
        public string NettoUeberGeringf { get; set; }

        /// <summary>
        /// Gets or sets the entgeltart
        /// </summary>
        public string Entgeltart { get; set; }

        /// <summary>
        /// Gets or sets the festesMonatsEntgelt
        /// </summary>
        public string FestesMonatsEntgelt { get; set; }

        /// <summary>
        /// Gets or sets the beginn1
        /// </summary>
        public string Beginn1 { get; set; }

        /// <summary>
        /// Gets or sets the ende1
        /// </summary>
        public string Ende1 { get; set; }

        /// <summary>
        /// Gets or sets the bezArbStd1
        /// </summary>
        public string BezArbStd1 { get; set; }

        /// <summary>
        /// Gets or sets the bezMehrArbStd1
        /// </summary>
        public string BezMehrArbStd1 { get; set; }

        /// <summary>
        /// Gets or sets the unbezArbStdUnent1
        /// </summary>
        public string UnbezArbStdUnent1 { get; set; }

        /// <summary>
        /// Gets or sets the unbezArbStdEntsch1
        /// </summary>
        public string UnbezArbStdEntsch1 { get; set; }

        /// <summary>
        /// Gets or sets the nettoEntgelt1
        /// </summary>
        public string NettoEntgelt1 { get; set; }

        /// <summary>
        /// Gets or sets the beginn2
        /// </summary>
        public string Beginn2 { get; set; }

        /// <summary>
        /// Gets or sets the ende2
        /// </summary>
        public string Ende2 { get; set; }

        /// <summary>
        /// Gets or sets the bezArbStd2
        /// </summary>
        public string BezArbStd2 { get; set; }

        /// <summary>
        /// Gets or sets the bezMehrArbStd2
        /// </summary>
        public string BezMehrArbStd2 { get; set; }

        /// <summary>
        /// Gets or sets the unbezArbStdUnent2
        /// </summary>
        public string UnbezArbStdUnent2 { get; set; }

        /// <summary>
        /// Gets or sets the unbezArbStdEntsch2
        /// </summary>
        public string UnbezArbStdEntsch2 { get; set; }

        /// <summary>
        /// Gets or sets the nettoEntgelt2
        /// </summary>
        public string NettoEntgelt2 { get; set; }

        /// <summary>
        /// Gets or sets the beginn3
        /// </summary>
        public string Beginn3 { get; set; }

        /// <summary>
        /// Gets or sets the ende3
        /// </summary>
        public string Ende3 { get; set; }

        /// <summary>
        /// Gets or sets the bezArbStd3
        /// </summary>
        public string BezArbStd3 { get; set; }

        /// <summary>
        /// Gets or sets the bezMehrArbStd3
        /// </summary>
        public string BezMehrArbStd3 { get; set; }

        /// <summary>
        /// Gets or sets the unbezArbStdUnent3
        /// </summary>
        public string UnbezArbStdUnent3 { get; set; }

        /// <summary>
        /// Gets or sets the unbezArbStdEntsch3
        /// </summary>
        public string UnbezArbStdEntsch3 { get; set; }

        /// <summary>
        /// Gets or sets the nettoEntgelt3
        /// </summary>
        public string NettoEntgelt3 { get; set; }

        /// <summary>
        /// Gets or sets the arbeitszeitWoechentlich
        /// </summary>
        public string ArbeitszeitWoechentlich { get; set; }

        /// <summary>
        /// Gets or sets the arbBeschaffMassn
        /// </summary>
        public string ArbBeschaffMassn { get; set; }

        /// <summary>
        /// Gets or sets the unbezArbTageUnent1
        /// </summary>
        public string UnbezArbTageUnent1 { get; set; }

        /// <summary>
        /// Gets or sets the unbezArbTageUnent2
        /// </summary>
        public string UnbezArbTageUnent2 { get; set; }

        /// <summary>
        /// Gets or sets the unbezArbTageUnent3
        /// </summary>
        public string UnbezArbTageUnent3 { get; set; }

        /// <summary>
        /// Gets or sets the unbezArbTageEntsch1
        /// </summary>
        public string UnbezArbTageEntsch1 { get; set; }

        /// <summary>
        /// Gets or sets the unbezArbTageEntsch2
        /// </summary>
        public string UnbezArbTageEntsch2 { get; set; }

        /// <summary>
        /// Gets or sets the unbezArbTageEntsch3
        /// </summary>
        public string UnbezArbTageEntsch3 { get; set; }

        /// <summary>
        /// ToString-Methode
        /// </summary>
        /// <param name="versionsNr">
        /// Die Versions-Nr. der Datensatzbeschreibung Lohnmeldungen
        /// </param>
        /// <returns>
        /// Die Werte der Felder aufbereitet für die Protokollierung
        /// </returns>
        public string ToString(string versionsNr)
        {
            // Must run before SetFelder, because SetFelder passes each property's value into its
            // field at the moment the field is built; setting Kennung afterwards would leave the
            // old value in the KE field. This overwrites Kennung on the instance as a side effect.
            // This overload takes a version and stands apart from the parameterless ToString.
            this.Kennung = GetSteinTyp(this.SteinTyp);
            // The version given here may differ from the one used at construction; the layout, and
            // Laenge as a side effect, follow this argument. A property that the chosen layout
            // does not define is simply not written out.
            CFeld tempFelder = this.SetFelder(versionsNr);
            // Starts empty; each field's formatted text is appended in turn below.
            StringBuilder sb = new StringBuilder(string.Empty);

            // Felder in der richtigen Reihenfolge
            foreach (CFeld.Feld item in tempFelder.Felder)
            {
                // GetFieldValue receives the field's name and the value captured when the field
                // was built, and returns its formatted text. Items are appended without
                // separators, so the result is the field texts concatenated in ascending position
                // order.
                sb.Append(tempFelder.GetFieldValue(item.Name, item.FieldValue));
            }

            // Returns the concatenated field texts; the object's own properties other than Kennung
            // and Laenge are not changed by this method.
            return sb.ToString();
        }
    }
}
