/*
 * Reads and writes the fixed-width text record for the 'Kündigung' data block, whose field layout
 * depends on a version string. The parsing constructor stores the buffer and offset, then has
 * SetFelder build the field table for the version, which also sets Laenge. It then checks the
 * buffer against that length and runs each field's setter in table order. Every setter reads its
 * value through CFeldHelper into the matching string property. ToString(versionsNr) builds a fresh
 * table from the current property values and joins the formatted fields back into one record
 * string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Der Datenbaustein 'Kündigung' enthält die Angaben zur Beendigung des Arbeitsverhältnisses.
    /// </summary>
    public class DBKU : BausteinGemeinsam
    {
        #region -- Public Methods --

        /// <summary>
        /// Konstruktor des Datenbaustein 'Kündigung'
        /// </summary>
        public DBKU()
        {
            // Only the block type is set here, so every data property stays null until a caller
            // assigns it. This is the starting point for building a record that is later written
            // out with ToString(versionsNr).
            SteinTyp = BauSteinTyp.DBKU;
        }

        /// <summary>
        /// Konstruktor des Datenbaustein 'Kündigung'
        /// </summary>
        /// <param name="versionsNrAlg">Die Versionsnummer vom Service alg</param>
        /// <param name="offset">Aktueller Record-Positionssoffset.
        /// Der Offset muss nach dem letzten Feld die Länge des Feldes haben damit ein 
        /// neuer Baustein berechnet werden kann.</param>
        /// <param name="zeile">Datenstream des aktuellen Bausteins</param>

        public DBKU(string zeile, int offset, string versionsNrAlg)
        {
            // SteinTyp is set before any check because both error messages below build their text
            // from GetSteinTyp(SteinTyp).
            SteinTyp = BauSteinTyp.DBKU;

            // A null or empty buffer is rejected before OffSet, Zeile or the field table are
            // touched, so nothing is parsed from it.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // OffSet and Zeile must be set before SetFelder runs, because SetFelder creates its
            // CFeld from exactly these two values.
            OffSet = offset;
            // The block occurs exactly once, which matches the fixed index 0 that the setter loop
            // below passes to every field.
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // Selecting the layout also sets Laenge as a side effect, and the length check on the
            // next line depends on that value. Any version string other than "03" or "02", null
            // included, falls through to the default layout of 62 characters.
            var feld = SetFelder(versionsNrAlg);

            // Compares the length of the whole buffer string with Laenge. For example, version
            // "03" needs at least 103 characters and the default layout needs at least 62.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Checks that the tables agree with themselves: the last field must end exactly at
            // Laenge. In version "03" KFBZ ends at 103, in "02" it ends at 101, and in the default
            // layout AVVERZ ends at 62. Changing a position or length in a table without changing
            // Laenge to match makes this throw.
            if (Laenge != feld.Felder[feld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // The helper is assigned only after both checks pass and before any setter runs. Each
            // SetXxx method reads its value through CFeldHelper, so running the loop before this
            // assignment would fail.
            CFeldHelper = feld;

            // Fields run in table order, and KE is the first entry in every layout. The
            // KennungKorrekt check after each setter stops parsing as soon as that flag is false.
            // Any properties later in the table are then left at whatever value they already had.
            foreach (var baustein in feld.Felder)
            {
                // The field's own name and index 0 are passed in, so each setter looks up exactly
                // one value in the single occurrence of this block.
                baustein.Setter(baustein.Name, 0);
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        #endregion -- Public Methods --

        #region -- Private Methods --

        /// <summary>
        /// Builds a new CFeld bound to the current Zeile and OffSet and fills it with the field
        /// table for the given version. Each entry gives the 1-based start and end position, the
        /// length, the data type, the requirement kind, the field name, the setter and the
        /// property's current value. The constructor uses the table for parsing, and ToString uses
        /// it for writing, where those current values are what gets encoded. Each call also
        /// overwrites Laenge.
        /// </summary>
        private Feld.CFeld SetFelder(string versionsNrAlg)
        {

            var feld = new Feld.CFeld(Zeile, OffSet);

            switch (versionsNrAlg)
            {
                // Version "03" has 27 contiguous fields over 103 characters. Each field starts one
                // position after the previous one ends, and its length is end minus start plus
                // one; for example AVEND runs 5..12, which is 8 characters.
                case "03":
                    Laenge = 103;

                    // The 4-character KE field comes first in all three layouts, so it is always
                    // the first setter the constructor runs.
                    feld.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    feld.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVEND", SetArbeitsVerhaeltnisEnde, ArbeitsVerhaeltnisEnde));
                    feld.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "BVENDE", SetBeschaeftigungsVerhaeltnisEnde, BeschaeftigungsVerhaeltnisEnde));
                    feld.Add(new Feld.CFeld.Feld(21, 21, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFR", SetBefristeterArbeitsVertrag, BefristeterArbeitsVertrag));
                    // AVBFURSP (8 digits at 22..29) exists in "03" and "02" but not in the default
                    // layout, where the following fields start 8 positions earlier.
                    feld.Add(new Feld.CFeld.Feld(22, 29, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFURSP", SetArbeitsVertragBefristetBis, ArbeitsVertragBefristetBis));
                    feld.Add(new Feld.CFeld.Feld(30, 30, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVUWFWZ", SetUnwiderruflicheFreistellungMitWeiterzahlung, UnwiderruflicheFreistellungMitWeiterzahlung));
                    feld.Add(new Feld.CFeld.Feld(31, 38, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVUWFWZBEG", SetBeginnUnwiderruflicheFreistellungMitWeiterzahlung, BeginnUnwiderruflicheFreistellungMitWeiterzahlung));
                    // AVKUEAM is also missing from the default layout, so EndeArbeitsverhaeltnis
                    // is only read or written for "03" and "02".
                    feld.Add(new Feld.CFeld.Feld(39, 46, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUEAM", SetEndeArbeitsverhaeltnis, EndeArbeitsverhaeltnis));
                    feld.Add(new Feld.CFeld.Feld(47, 47, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVKUEDU", SetKuendigungDurch, KuendigungDurch));
                    feld.Add(new Feld.CFeld.Feld(48, 48, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVKUEBETR", SetBetriebsbedingteKuendigung, BetriebsbedingteKuendigung));
                    feld.Add(new Feld.CFeld.Feld(49, 49, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUESCHUKL", SetKuendigungsschutzKlage, KuendigungsschutzKlage));
                    feld.Add(new Feld.CFeld.Feld(50, 50, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUEAL", SetKuendigungsAnlass, KuendigungsAnlass));
                    feld.Add(new Feld.CFeld.Feld(51, 51, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVENLZ", SetLeistungsZahlungBeiBeendigung, LeistungsZahlungBeiBeendigung));
                    feld.Add(new Feld.CFeld.Feld(52, 53, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVENLZG", SetGrundFuerUngewissheit, GrundFuerUngewissheit));
                    feld.Add(new Feld.CFeld.Feld(54, 54, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ABF", SetAbfindung, Abfindung));
                    // ABFHOE takes 10 numeric characters, 55..64, directly before the field that
                    // only version "03" has.
                    feld.Add(new Feld.CFeld.Feld(55, 64, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ABFHOE", SetAbfindungHoeheBrutto, AbfindungHoeheBrutto));
                    // The 2-digit UNTERNEHMENSZUGEHOER field appears only in "03". It is what
                    // makes this layout two characters longer than "02" and shifts every later
                    // field by two.
                    feld.Add(new Feld.CFeld.Feld(65, 66, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNTERNEHMENSZUGEHOER", SetZugehoerigkeit, Zugehoerigkeit));
                    feld.Add(new Feld.CFeld.Feld(67, 67, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVEGEN", SetArbeitsentgeltNachEndeBv, ArbeitsentgeltNachEndeBv));
                    feld.Add(new Feld.CFeld.Feld(68, 75, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BVEGENB", SetArbeitsentgeltNachEndeBvBis, ArbeitsentgeltNachEndeBvBis));
                    feld.Add(new Feld.CFeld.Feld(76, 76, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVENUAG", SetUrlaubsabgeltungBeiBeendigung, UrlaubsabgeltungBeiBeendigung));
                    feld.Add(new Feld.CFeld.Feld(77, 79, 3, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "URLTAGEAV", SetUrlaubstageNachEndeAv, UrlaubstageNachEndeAv));
                    // AVENUR and UAGHOE (80..87 and 88..97) are likewise absent from the default
                    // layout.
                    feld.Add(new Feld.CFeld.Feld(80, 87, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVENUR", SetUrlaubsDauerNachEndeAv, UrlaubsDauerNachEndeAv));
                    feld.Add(new Feld.CFeld.Feld(88, 97, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UAGHOE", SetHoeheUrlaubsabgeltung, HoeheUrlaubsabgeltung));
                    // The last four fields are marked Pflichtangabe. AVVERZ starts at 98, right
                    // after UAGHOE ends at 97.
                    feld.Add(new Feld.CFeld.Feld(98, 98, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "AVVERZ", SetVerzichtAufAnsprueche, VerzichtAufAnsprueche));
                    feld.Add(new Feld.CFeld.Feld(99, 101, 3, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "KF", SetKuendigungsFrist, KuendigungsFrist));
                    feld.Add(new Feld.CFeld.Feld(102, 102, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "KFZE", SetKuendigungsZeiteinheit, KuendigungsZeiteinheit));
                    // KFBZ ends at 103, which must stay equal to Laenge above, or the
                    // constructor's consistency check throws.
                    feld.Add(new Feld.CFeld.Feld(103, 103, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "KFBZ", SetKuendigungBezugszeitpunkt, KuendigungBezugszeitpunkt));
                    break;
                // Version "02" has the same 26 fields as "03" without UNTERNEHMENSZUGEHOER, so
                // Zugehoerigkeit is neither parsed nor written here. All fields from BVEGEN on
                // start two positions earlier than in "03", for example BVEGEN at 65 instead of
                // 67, and the record ends at 101.
                case "02":
                    Laenge = 101;
                    feld.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    feld.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVEND", SetArbeitsVerhaeltnisEnde, ArbeitsVerhaeltnisEnde));
                    feld.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "BVENDE", SetBeschaeftigungsVerhaeltnisEnde, BeschaeftigungsVerhaeltnisEnde));
                    feld.Add(new Feld.CFeld.Feld(21, 21, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFR", SetBefristeterArbeitsVertrag, BefristeterArbeitsVertrag));
                    feld.Add(new Feld.CFeld.Feld(22, 29, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFURSP", SetArbeitsVertragBefristetBis, ArbeitsVertragBefristetBis));
                    feld.Add(new Feld.CFeld.Feld(30, 30, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVUWFWZ", SetUnwiderruflicheFreistellungMitWeiterzahlung, UnwiderruflicheFreistellungMitWeiterzahlung));
                    feld.Add(new Feld.CFeld.Feld(31, 38, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVUWFWZBEG", SetBeginnUnwiderruflicheFreistellungMitWeiterzahlung, BeginnUnwiderruflicheFreistellungMitWeiterzahlung));
                    feld.Add(new Feld.CFeld.Feld(39, 46, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUEAM", SetEndeArbeitsverhaeltnis, EndeArbeitsverhaeltnis));
                    feld.Add(new Feld.CFeld.Feld(47, 47, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVKUEDU", SetKuendigungDurch, KuendigungDurch));
                    feld.Add(new Feld.CFeld.Feld(48, 48, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVKUEBETR", SetBetriebsbedingteKuendigung, BetriebsbedingteKuendigung));
                    feld.Add(new Feld.CFeld.Feld(49, 49, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUESCHUKL", SetKuendigungsschutzKlage, KuendigungsschutzKlage));
                    feld.Add(new Feld.CFeld.Feld(50, 50, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUEAL", SetKuendigungsAnlass, KuendigungsAnlass));
                    feld.Add(new Feld.CFeld.Feld(51, 51, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVENLZ", SetLeistungsZahlungBeiBeendigung, LeistungsZahlungBeiBeendigung));
                    feld.Add(new Feld.CFeld.Feld(52, 53, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVENLZG", SetGrundFuerUngewissheit, GrundFuerUngewissheit));
                    feld.Add(new Feld.CFeld.Feld(54, 54, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ABF", SetAbfindung, Abfindung));
                    feld.Add(new Feld.CFeld.Feld(55, 64, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ABFHOE", SetAbfindungHoeheBrutto, AbfindungHoeheBrutto));
                    // Starting at 65 follows directly from ABFHOE ending at 64, because this
                    // layout has no field in between.
                    feld.Add(new Feld.CFeld.Feld(65, 65, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVEGEN", SetArbeitsentgeltNachEndeBv, ArbeitsentgeltNachEndeBv));
                    feld.Add(new Feld.CFeld.Feld(66, 73, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BVEGENB", SetArbeitsentgeltNachEndeBvBis, ArbeitsentgeltNachEndeBvBis));
                    feld.Add(new Feld.CFeld.Feld(74, 74, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVENUAG", SetUrlaubsabgeltungBeiBeendigung, UrlaubsabgeltungBeiBeendigung));
                    feld.Add(new Feld.CFeld.Feld(75, 77, 3, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "URLTAGEAV", SetUrlaubstageNachEndeAv, UrlaubstageNachEndeAv));
                    feld.Add(new Feld.CFeld.Feld(78, 85, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVENUR", SetUrlaubsDauerNachEndeAv, UrlaubsDauerNachEndeAv));
                    feld.Add(new Feld.CFeld.Feld(86, 95, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UAGHOE", SetHoeheUrlaubsabgeltung, HoeheUrlaubsabgeltung));
                    feld.Add(new Feld.CFeld.Feld(96, 96, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "AVVERZ", SetVerzichtAufAnsprueche, VerzichtAufAnsprueche));
                    feld.Add(new Feld.CFeld.Feld(97, 99, 3, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "KF", SetKuendigungsFrist, KuendigungsFrist));
                    feld.Add(new Feld.CFeld.Feld(100, 100, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "KFZE", SetKuendigungsZeiteinheit, KuendigungsZeiteinheit));
                    // KFBZ ends at 101, which matches Laenge for this version.
                    feld.Add(new Feld.CFeld.Feld(101, 101, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "KFBZ", SetKuendigungBezugszeitpunkt, KuendigungBezugszeitpunkt));
                    break;
                // Used for every unrecognised version string. It has 19 fields over 62 characters,
                // with no AVBFURSP, AVKUEAM, UNTERNEHMENSZUGEHOER, AVENUR, UAGHOE, KF, KFZE or
                // KFBZ. The properties behind those fields are neither parsed nor written in this
                // layout.
                default:
                    Laenge = 62;
                    feld.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    feld.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVEND", SetArbeitsVerhaeltnisEnde, ArbeitsVerhaeltnisEnde));
                    feld.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "BVENDE", SetBeschaeftigungsVerhaeltnisEnde, BeschaeftigungsVerhaeltnisEnde));
                    feld.Add(new Feld.CFeld.Feld(21, 21, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVBFR", SetBefristeterArbeitsVertrag, BefristeterArbeitsVertrag));
                    // AVUWFWZ sits at 22 here, directly after AVBFR, because AVBFURSP is missing
                    // from this layout.
                    feld.Add(new Feld.CFeld.Feld(22, 22, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "AVUWFWZ", SetUnwiderruflicheFreistellungMitWeiterzahlung, UnwiderruflicheFreistellungMitWeiterzahlung));
                    feld.Add(new Feld.CFeld.Feld(23, 30, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVUWFWZBEG", SetBeginnUnwiderruflicheFreistellungMitWeiterzahlung, BeginnUnwiderruflicheFreistellungMitWeiterzahlung));
                    // AVKUEDU follows AVUWFWZBEG at 31 because there is no AVKUEAM here, which in
                    // the longer layouts occupies 39..46.
                    feld.Add(new Feld.CFeld.Feld(31, 31, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVKUEDU", SetKuendigungDurch, KuendigungDurch));
                    feld.Add(new Feld.CFeld.Feld(32, 32, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVKUEBETR", SetBetriebsbedingteKuendigung, BetriebsbedingteKuendigung));
                    feld.Add(new Feld.CFeld.Feld(33, 33, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUESCHUKL", SetKuendigungsschutzKlage, KuendigungsschutzKlage));
                    feld.Add(new Feld.CFeld.Feld(34, 34, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVKUEAL", SetKuendigungsAnlass, KuendigungsAnlass));
                    feld.Add(new Feld.CFeld.Feld(35, 35, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVENLZ", SetLeistungsZahlungBeiBeendigung, LeistungsZahlungBeiBeendigung));
                    feld.Add(new Feld.CFeld.Feld(36, 37, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "AVENLZG", SetGrundFuerUngewissheit, GrundFuerUngewissheit));
                    feld.Add(new Feld.CFeld.Feld(38, 38, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ABF", SetAbfindung, Abfindung));
            // ABFHOE runs 39..48, 16 positions earlier than in "03" and "02", because the two
            // 8-character fields are missing.
            feld.Add(new Feld.CFeld.Feld(39, 48, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ABFHOE", SetAbfindungHoeheBrutto, AbfindungHoeheBrutto));
                    feld.Add(new Feld.CFeld.Feld(49, 49, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BVEGEN", SetArbeitsentgeltNachEndeBv, ArbeitsentgeltNachEndeBv));
                    feld.Add(new Feld.CFeld.Feld(50, 57, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "BVEGENB", SetArbeitsentgeltNachEndeBvBis, ArbeitsentgeltNachEndeBvBis));
                    feld.Add(new Feld.CFeld.Feld(58, 58, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "AVENUAG", SetUrlaubsabgeltungBeiBeendigung, UrlaubsabgeltungBeiBeendigung));
                    // URLTAGEAV ends at 61, so the single-character AVVERZ below fills the last
                    // position, 62.
                    feld.Add(new Feld.CFeld.Feld(59, 61, 3, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "URLTAGEAV", SetUrlaubstageNachEndeAv, UrlaubstageNachEndeAv));
                    // AVVERZ is the last field in this layout, and its end of 62 equals Laenge.
                    feld.Add(new Feld.CFeld.Feld(62, 62, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "AVVERZ", SetVerzichtAufAnsprueche, VerzichtAufAnsprueche));
                    break;
            }
            
            // The caller receives the freshly built table, and Laenge is already set for the
            // chosen version.
            return feld;
        }
		
        /// <summary>
        /// All setters below share one pattern. Each reads the value for the given field name and
        /// index through CFeldHelper.GetFieldValueToString and stores it in its property. They only
        /// work after the constructor has assigned CFeldHelper.
        /// </summary>
        private void SetArbeitsVerhaeltnisEnde(string name, int index)
        {
            ArbeitsVerhaeltnisEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeschaeftigungsVerhaeltnisEnde(string name, int index)
        {
            BeschaeftigungsVerhaeltnisEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBefristeterArbeitsVertrag(string name, int index)
        {
            BefristeterArbeitsVertrag = CFeldHelper.GetFieldValueToString(name, index);
        }
        
        private void SetArbeitsVertragBefristetBis(string name, int index)
        {
            ArbeitsVertragBefristetBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Fills the one-character field AVUWFWZ. Its position depends on the layout: 30 in "03"
        /// and "02", 22 in the default layout.
        /// </summary>
        private void SetUnwiderruflicheFreistellungMitWeiterzahlung(string name, int index)
        {
            UnwiderruflicheFreistellungMitWeiterzahlung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginnUnwiderruflicheFreistellungMitWeiterzahlung(string name, int index)
        {
            BeginnUnwiderruflicheFreistellungMitWeiterzahlung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEndeArbeitsverhaeltnis(string name, int index)
        {
            EndeArbeitsverhaeltnis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungDurch(string name, int index)
        {
            KuendigungDurch = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBetriebsbedingteKuendigung(string name, int index)
        {
            BetriebsbedingteKuendigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungsschutzKlage(string name, int index)
        {
            KuendigungsschutzKlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungsAnlass(string name, int index)
        {
            KuendigungsAnlass = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLeistungsZahlungBeiBeendigung(string name, int index)
        {
            LeistungsZahlungBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGrundFuerUngewissheit(string name, int index)
        {
            // Reads AVENLZG, a 2-digit numeric field, into GrundFuerUngewissheit.
            GrundFuerUngewissheit = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbfindung(string name, int index)
        {
            Abfindung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbfindungHoeheBrutto(string name, int index)
        {
            AbfindungHoeheBrutto = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// This setter is registered only in the "03" layout, so it never runs for "02" or
        /// unrecognised versions.
        /// </summary>
        private void SetZugehoerigkeit(string name, int index)
        {
            Zugehoerigkeit = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitsentgeltNachEndeBv(string name, int index)
        {
            ArbeitsentgeltNachEndeBv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitsentgeltNachEndeBvBis(string name, int index)
        {
            // Reads BVEGENB, the 8-digit field that follows BVEGEN in every layout.
            ArbeitsentgeltNachEndeBvBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUrlaubsabgeltungBeiBeendigung(string name, int index)
        {
            UrlaubsabgeltungBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUrlaubstageNachEndeAv(string name, int index)
        {
            UrlaubstageNachEndeAv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUrlaubsDauerNachEndeAv(string name, int index)
        {
            // Registered only in "03" and "02", which are the layouts that contain AVENUR.
            UrlaubsDauerNachEndeAv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHoeheUrlaubsabgeltung(string name, int index)
        {
            HoeheUrlaubsabgeltung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVerzichtAufAnsprueche(string name, int index)
        {
            // AVVERZ is the one field at the end of every layout, so this setter is the last one
            // the constructor's loop runs.
            VerzichtAufAnsprueche = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungsFrist(string name, int index)
        {
            // This and the two setters below exist only in the "03" and "02" layouts, for KF (3
            // digits), KFZE and KFBZ.
            KuendigungsFrist = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungsZeiteinheit(string name, int index)
        {
            KuendigungsZeiteinheit = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungBezugszeitpunkt(string name, int index)
        {
            KuendigungBezugszeitpunkt = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion -- Private Methods --

        /// <summary>
        /// 9. Arbeitsverhältnis beendet seit
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public string ArbeitsVerhaeltnisEnde { get; set; }

        /// <summary>
        /// 10. Beschäftigungsverhältnis beendet seit
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public string BeschaeftigungsVerhaeltnisEnde { get; set; }

        /// <summary>
        /// 11. Arbeitsvertrag ist befristet worden
        /// </summary>
        public string BefristeterArbeitsVertrag { get; set; }

        /// <summary>
        /// 12. Arbeitsvertrag ist befristet bis spätestens
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public string ArbeitsVertragBefristetBis { get; set; }

        /// <summary>
        /// 13. Unwiderrufliche Freistellung unter Weiterzahlung
        /// </summary>
        public string UnwiderruflicheFreistellungMitWeiterzahlung { get; set; }

        /// <summary>
        /// 13. Beginn der Freistellung
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public string BeginnUnwiderruflicheFreistellungMitWeiterzahlung { get; set; }

        /// <summary>
        /// 14. Arb.Verh.e Kündigungstermin / Befristung bzw. -Aufhebung ist gültig ab
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public string EndeArbeitsverhaeltnis { get; set; }

        /// <summary>
        /// 15. Kündigung durch
        /// </summary>
        public string KuendigungDurch { get; set; }

        /// <summary>
        /// 16. Betriebsbedingte Kündigung
        /// </summary>
        public string BetriebsbedingteKuendigung { get; set; }

        /// <summary>
        /// 17. Schutzklage
        /// </summary>
        public string KuendigungsschutzKlage { get; set; }

        /// <summary>
        /// 18. Kündigungsanlass
        /// </summary>
        public string KuendigungsAnlass { get; set; }

        /// <summary>
        /// 19. Leistungszahlung bei Beendigung
        /// </summary>
        public string LeistungsZahlungBeiBeendigung { get; set; }

        /// <summary>
        /// 20. Ungewissheit wegen
        /// </summary>
        public string GrundFuerUngewissheit { get; set; }

        /// <summary>
        /// 21. Abfindung
        /// </summary>
        public string Abfindung { get; set; }

        /// <summary>
        /// 22. Abfindungshöhe brutto
        /// </summary>
        public string AbfindungHoeheBrutto { get; set; }

        /// <summary>
        /// 23. Rechnerische Unternehmenszugehörigkeit
        /// </summary>
        public string Zugehoerigkeit { get; set; }

        /// <summary>
        /// 24. Arbeitgeberpflichten nach Ende des Beschäftigungsverhältnisses
        /// </summary>
        public string ArbeitsentgeltNachEndeBv { get; set; }

        /// <summary>
        /// 24.1 Arbeitgeberpflichten nach Ende des Beschäftigungsverhältnisses bis zum
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public string ArbeitsentgeltNachEndeBvBis { get; set; }

        /// <summary>
        /// 25. Urlaubsabgeltung für verbliebenen Urlaub
        /// </summary>
        public string UrlaubsabgeltungBeiBeendigung { get; set; }

        /// <summary>
        /// 26. Bezeichnung der Urlaubstage für verbleibenden Urlaub
        /// </summary>
        public string UrlaubstageNachEndeAv { get; set; }

        /// <summary>
        /// 27. Dauer des verbleibenden Urlaubs in Tagen
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public string UrlaubsDauerNachEndeAv { get; set; }

        /// <summary>
        /// 28. Urlaubsabgeltung
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public string HoeheUrlaubsabgeltung { get; set; }

        /// <summary>
        /// 29. Lohnverzicht wegen Verzichts auf Ansprüche
        /// </summary>
        public string VerzichtAufAnsprueche { get; set; }

        /// <summary>
        /// 33b. Kündigungsfrist
        /// </summary>
        public string KuendigungsFrist { get; set; }

        /// <summary>
        /// 33c. Einheit der Kündigungsfrist
        /// </summary>
        public string KuendigungsZeiteinheit { get; set; }

        /// <summary>
        /// 33d. Kündigungsfrist gültig ab
        /// </summary>
        public string KuendigungBezugszeitpunkt { get; set; }

        /// <summary>
        /// Feld überschreiben mit codiertem Inhalt
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public string ToString(string versionsNr)
        {
            // Kennung is reset from the block type before the table is built. That makes the KE
            // field always write the block's own code rather than any value read earlier.
            Kennung = GetSteinTyp(SteinTyp);
            // The layout follows the version given here, which may differ from the one used when
            // parsing. Fields that are missing from the chosen layout, such as KF in the default
            // layout, are left out of the output. Building the table again also resets Laenge to
            // this version's length.
            var felder = SetFelder(versionsNr);
            var s = new StringBuilder(string.Empty);

            // The fields are appended in table order, which is also ascending position order, so
            // the joined string follows the fixed-width record layout.
            foreach (var feld in felder.Felder)
            {
                // GetFieldValue receives the field name and the property value that was captured
                // when the table was built. It returns the text that is appended for that field.
                s.Append(felder.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // A record string is returned for every version string, because unrecognised versions
            // are written with the 62-character default layout.
            return s.ToString();
        }
    }
}
