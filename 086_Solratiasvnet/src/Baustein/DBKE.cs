/*
 * Reads and writes one fixed-width DBKE record from a text line. The constructor checks the buffer
 * and calls SetFelder, which builds a CFeld table giving each field's position, width, data type,
 * requirement kind, setter and current value. It then checks the buffer against the resulting
 * length, stores the table in CFeldHelper and runs every field's setter in table order, so each
 * setter pulls its slice of text into a string property. ToString(string) goes the other way: it
 * rebuilds the same table from the current property values and joins the formatted text of every
 * field. The version string decides the tail of the table and the total length: 175 characters for
 * "02" and "03", 172 for any other value.
 */
#region

using System;
using System.Text;
using Solratia.svnet.Feld;

#endregion

namespace Solratia.svnet.Baustein
{
    /// <summary>
    ///     DBKE; Arbeits- und Beschäftigungsverhältnisende
    /// </summary>
    public class DBKE : BausteinGemeinsam
    {
        #region Construktor DBKE

        /// <summary>
        ///     DBKE; Arbeits- und Beschäftigungsverhältnisende
        /// </summary>
        public DBKE()
        {
            // The parameterless constructor sets only the block type. Zeile, OffSet and every
            // property keep their defaults, so a block made this way gets its content only through
            // the properties before ToString(string) writes it.
            SteinTyp = BauSteinTyp.DBKE;
        }


        /// <summary>
        ///     DBKE; Arbeits- und Beschäftigungsverhältnisende aus einem Puffer einlesen
        /// </summary>
        /// <param name="zeile">Puffer mit den Daten, welche geparst werden sollen</param>
        /// <param name="offset">offset im Puffer, ab wo geparst werden soll</param>
        /// <param name="versionsNrAlg">Version der ALG Daten, die eingelesen werden sollen</param>
        public DBKE(string zeile, int offset, string versionsNrAlg)
        {
            // SteinTyp is set before the empty check because the error message uses
            // GetSteinTyp(SteinTyp) to name the block.
            SteinTyp = BauSteinTyp.DBKE;

            // Both null and "" throw here. A buffer that exists but is too short is caught further
            // down, once SetFelder has set Laenge.
            if(string.IsNullOrEmpty(zeile))
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");

            // OffSet and Zeile must be assigned before SetFelder runs, because SetFelder passes
            // both into the new CFeld it builds.
            OffSet = offset;
            // This block holds a single record: MaxAnzahl and Anzahl are both 1, and the setter
            // loop below passes index 0 to every field.
            MaxAnzahl = 1;
            Anzahl = 1;

            // Zeile keeps the whole buffer as given. The offset is not cut off here; it reaches
            // CFeld only through OffSet.
            Zeile = zeile;

            // SetFelder also sets Laenge, so both length checks must come after this call. For
            // example, versionsNrAlg "02" gives Laenge 175, while "04" or null gives 172.
            var cFeld = SetFelder(versionsNrAlg);

            // The whole string length is compared with Laenge, and OffSet plays no part in this
            // comparison. With version "03", a 174-character buffer throws and a 175-character
            // buffer passes.
            if(Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                    GetSteinTyp(SteinTyp), Laenge));

            // This checks the table itself: the last field's StelleBis must equal Laenge. For
            // "02"/"03" the last field is BFHG, ending at 175. Otherwise it is ABFGEZ, ending at
            // 172, so both branches pass. A field added at the end of SetFelder without updating
            // Laenge would make every parsing construction throw here.
            if(Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            // CFeldHelper must hold the table before the loop, because every setter reads its
            // value through CFeldHelper.GetFieldValueToString.
            CFeldHelper = cFeld;

            // Fields are processed in the order SetFelder added them, so the KE field at positions
            // 1 to 4 is always handled first.
            foreach(var feld in cFeld.Felder)
            {
                // Each Setter is one of the private Set methods registered in SetFelder. It
                // receives the field's own name, so the name alone selects which slice of text the
                // property gets.
                feld.Setter(feld.Name, 0);
                // KennungKorrekt is checked after every setter. If it is false after the first
                // field, the constructor returns before any DBKE property is filled, and those
                // properties stay null. A false value later leaves every property after that point
                // unset.
                if(!KennungKorrekt) return;
            }
        }

        #endregion

        /// <summary>
        ///     Setzen der Attribute
        /// </summary>
        /// <param name="versionsNrAlg">Version der ALG Daten</param>
        /// <returns>CFeld</returns>
        private CFeld SetFelder(string versionsNrAlg)
        {
            // The CFeld is built over the current Zeile and OffSet. Each Feld below takes a start
            // and end position, width, data type, requirement kind, field name, setter, the
            // property's current value, and BauSteinTyp.Ohne. Positions start at 1 and the end is
            // inclusive, so width equals end minus start plus one; for example, 5 to 12 gives 8.
            var cFeld = new CFeld(Zeile, OffSet);
            // The value arguments are read at the moment SetFelder runs. During parsing they are
            // the properties' defaults; during ToString(string) they are whatever the caller has
            // set. KE is the only Mussangabe field, VLBAV and BFHG are MussangabeBedingungen, and
            // every other field is Kannangabe.
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung,
                BauSteinTyp.Ohne));
            // AVEND and BVEND are two adjacent 8-character numeric fields, at 5 to 12 and 13 to
            // 20.
            cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVEND", SetArbeitsverhaeltnisEnde,
                ArbeitsverhaeltnisEnde, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BVEND", SetBeschaeftigungsverhaeltnisEnde,
                BeschaeftigungsverhaeltnisEnde, BauSteinTyp.Ohne));
            // AVBFR and AVBFSCHR are one-character alphanumeric fields at positions 21 and 22,
            // followed by two 8-character numeric fields at 23 to 30 and 31 to 38.
            cFeld.Add(new CFeld.Feld(21, 21, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVBFR", SetBefristeterArbeitsVertrag,
                BefristeterArbeitsVertrag, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVBFSCHR", SetSchriftlicheBefristung,
                SchriftlicheBefristung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVBFURSP", SetDatumUrspBefristung,
                DatumUrspBefristung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVBFABSCHL", SetAbschlussBefristeterArbeitsvertrag,
                AbschlussBefristeterArbeitsvertrag, BauSteinTyp.Ohne));
            // VLBAV is one of only two fields with ArtTyp.MussangabeBedingungen. The other is
            // BFHG, which exists only in the "02"/"03" table.
            cFeld.Add(new CFeld.Feld(39, 39, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VLBAV",
                SetBefristeterArbeitsvertragVerlaengert, BefristeterArbeitsvertragVerlaengert, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(40, 47, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVBFABVL", SetVerlaengerungBefristeterArbeitsvertrag,
                VerlaengerungBefristeterArbeitsvertrag, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVBFRL", SetBefristetundLaengegAls2Monate,
                BefristetundLaengegAls2Monate, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(49, 56, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVKUEAM", SetKuendigungArbeitsvertrag,
                KuendigungArbeitsvertrag, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(57, 57, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVUWFWZ", SetUnwiderruflicheFreistellungMitWeiterzahlung, 
                UnwiderruflicheFreistellungMitWeiterzahlung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(58, 65, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVUWFWZBEG",
                SetBeginnUnwiderruflicheFreistellungMitWeiterzahlung, BeginnUnwiderruflicheFreistellungMitWeiterzahlung, BauSteinTyp.Ohne));
            // AVLETZTRL is the only 6-character field, at 66 to 71, so the next field starts at
            // 72.
            cFeld.Add(new CFeld.Feld(66, 71, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVLETZTRL", SetLetzteVollstaendigeEntgeltAbrechnung,
                LetzteVollstaendigeEntgeltAbrechnung, BauSteinTyp.Ohne));
            // AVKUEDU is a one-character field declared Numerisch, unlike most of the
            // one-character alphanumeric fields around it. AVKUEZUST, KFZE and KFBZ are handled
            // the same way.
            cFeld.Add(new CFeld.Feld(72, 72, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVKUEDU", SetKuendigungArbeitsvertragDurch,
                KuendigungArbeitsvertragDurch, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(73, 73, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVKUESCH", SetKuendigungSchriftlich,
                KuendigungSchriftlich, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(74, 74, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVKUEBETR", SetBetriebsbedingteKuendigung,
                BetriebsbedingteKuendigung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(75, 75, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVKUESCHUKL", SetKuendigungsschutzKlage,
                KuendigungsschutzKlage, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(76, 76, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVKUEZUST", SetArtDerZustellungDerKuendigung,
                ArtDerZustellungDerKuendigung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(77, 77, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVKUEAL", SetKuendigungsanlass,
                Kuendigungsanlass, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(78, 78, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVKUEALAM", SetKuendigungsanlassAbmahnung,
                KuendigungsanlassAbmahnung, BauSteinTyp.Ohne));
            // AVAMDAT, 79 to 86, is the only multi-character field among the single-character
            // fields from 72 to 88.
            cFeld.Add(new CFeld.Feld(79, 86, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVAMDAT", SetDatumDerAbmahnung, DatumDerAbmahnung,
                BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(87, 87, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVKUEZVB", SetZusaetzlicheKuendigungsVereinbarungen,
                ZusaetzlicheKuendigungsVereinbarungen, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(88, 88, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "SAW", SetSozialauswahlVorgenommen,
                SozialauswahlVorgenommen, BauSteinTyp.Ohne));
            // SAWPRSC is a 3-character alphanumeric field at 89 to 91. KF at 108 to 110 has the
            // same width and type.
            cFeld.Add(new CFeld.Feld(89, 91, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "SAWPRSC", SetSozialauswahlPruefungVonArbeitsagentur,
                SozialauswahlPruefungVonArbeitsagentur, BauSteinTyp.Ohne));
            // AGKUEAM and AGKUEZU are two back-to-back 8-character numeric fields covering 92 to
            // 107.
            cFeld.Add(new CFeld.Feld(92, 99, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AGKUEAM", SetKuendigungDurchAGWaereWann,
                KuendigungDurchAGWaereWann, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(100, 107, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AGKUEZU", SetKuendigungDurchAGWaereZuWelchemZeitpunkt,
                KuendigungDurchAGWaereZuWelchemZeitpunkt, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(108, 110, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KF", SetKuendigungsfrist, Kuendigungsfrist,
                BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(111, 111, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "KFZE", SetKuendigungsfristZeiteinheit,
                KuendigungsfristZeiteinheit, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(112, 112, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "KFBZ", SetBezugszeitpunktKuendigungsfrist,
                BezugszeitpunktKuendigungsfrist, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(113, 113, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KA", SetAusschlussDerKuendigung,
                AusschlussDerKuendigung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(114, 114, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KAU", SetZeitlichUnbegrenzterAusschluss,
                ZeitlichUnbegrenzterAusschluss, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(115, 115, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KAUAUG", SetGrundFuerAufhebung,
                GrundFuerAufhebung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(116, 116, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "OKGL", SetOrdentlicheKuendigungNurGegenLeistung,
                OrdentlicheKuendigungNurGegenLeistung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(117, 117, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "OKGLFG", SetFristgebundeneKuendigung,
                FristgebundeneKuendigung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(118, 118, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVENLZ", SetLeistungszahlungBeiBeendigung,
                LeistungszahlungBeiBeendigung, BauSteinTyp.Ohne));
            // AVENLZG is a 2-character numeric field at 119 to 120.
            cFeld.Add(new CFeld.Feld(119, 120, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVENLZG", SetGrundFuerUngewissheitAufLeistungszahlung,
                GrundFuerUngewissheitAufLeistungszahlung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(121, 121, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ABF", SetAbfindung, Abfindung,
                BauSteinTyp.Ohne));
            // ABFHOE takes 10 numeric characters, 122 to 131, the widest field in the part of the
            // table shared by all versions.
            cFeld.Add(new CFeld.Feld(122, 131, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ABFHOE", SetAbfindungHoeheBrutto, AbfindungHoeheBrutto,
                BauSteinTyp.Ohne));
            // BETZU is 2 characters wide but declared AlphaNumerisch, not Numerisch.
            cFeld.Add(new CFeld.Feld(132, 133, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BETZU", SetBetriebsZugehoerigkeit,
                BetriebsZugehoerigkeit, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(134, 134, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BVEGEN", SetArbeitsentgeltNachEnde,
                ArbeitsentgeltNachEnde, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(135, 142, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BVEGENB", SetArbeitsentgeltNachEndeBis,
                ArbeitsentgeltNachEndeBis, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(143, 143, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVENUAG", SetUrlaubsabgeltungBeiBeendigung,
                UrlaubsabgeltungBeiBeendigung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(144, 151, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "BVENUR", SetUrlaubsdauerNachEnde, UrlaubsdauerNachEnde,
                BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(152, 152, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVENVL", SetVorruhestandsleistungBeiBeendigung,
                VorruhestandsleistungBeiBeendigung, BauSteinTyp.Ohne));
            // AVENVGB ends at 160, the last position shared by all versions. Everything after it
            // depends on versionsNrAlg.
            cFeld.Add(new CFeld.Feld(153, 160, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVENVGB", SetBeginnVorruhestandsleistungBeiBeendigung,
                BeginnVorruhestandsleistungBeiBeendigung, BauSteinTyp.Ohne));

            // This is an exact string comparison, so only "02" and "03" select this branch. Values
            // such as "2", " 03" or null fall through to the else branch.
            if(versionsNrAlg == "03" || versionsNrAlg == "02")
            {
                // 175 = 160 + AVENVG 5 + ABFMONAT 1 + ABFGEZ 1 + BFHG 8, which matches BFHG ending
                // at 175.
                Laenge = 175;
                // In this table AVENVG has only 5 numeric characters, 161 to 165.
                cFeld.Add(new CFeld.Feld(161, 165, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVENVG", SetVorruhestandsgeldBeiBeendigung,
                    VorruhestandsgeldBeiBeendigung, BauSteinTyp.Ohne));
                cFeld.Add(new CFeld.Feld(166, 166, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ABFMONAT", SetAbfindungBisZu05Monatsentgelte,
                    AbfindungBisZu05Monatsentgelte, BauSteinTyp.Ohne));
                cFeld.Add(new CFeld.Feld(167, 167, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ABFGEZ", SetWaereAbfindungGezahltWorden,
                    WaereAbfindungGezahltWorden, BauSteinTyp.Ohne));
                // BFHG exists only in this branch. For other versions SetBefristungHaetteGeendet
                // is never registered, so BefristungHaetteGeendet is neither read nor written.
                cFeld.Add(new CFeld.Feld(168, 175, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BFHG", SetBefristungHaetteGeendet,
                    BefristungHaetteGeendet, BauSteinTyp.Ohne));
            }
            else
            {
                // 172 = 160 + AVENVG 10 + ABFMONAT 1 + ABFGEZ 1, which matches ABFGEZ ending at
                // 172.
                Laenge = 172;
                // AVENVG is 10 characters wide here, 161 to 170. This moves ABFMONAT from 166 to
                // 171 and ABFGEZ from 167 to 172, compared with the "02"/"03" table.
                cFeld.Add(new CFeld.Feld(161, 170, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVENVG", SetVorruhestandsgeldBeiBeendigung,
                    VorruhestandsgeldBeiBeendigung, BauSteinTyp.Ohne));
                cFeld.Add(new CFeld.Feld(171, 171, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ABFMONAT", SetAbfindungBisZu05Monatsentgelte,
                    AbfindungBisZu05Monatsentgelte, BauSteinTyp.Ohne));
                cFeld.Add(new CFeld.Feld(172, 172, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ABFGEZ", SetWaereAbfindungGezahltWorden,
                    WaereAbfindungGezahltWorden, BauSteinTyp.Ohne));
            }
            // The returned table holds 50 fields for "02"/"03" and 49 for any other version: 46
            // shared fields plus 4 or 3 version-specific ones.
            return cFeld;
        }

        #region Definition der Felder

        /// <summary>
        /// Each setter matches the delegate that CFeld.Feld expects and is called by the
        /// constructor loop with the field's name and index 0. It assigns its property the string
        /// that CFeldHelper.GetFieldValueToString returns for that name, with no conversion, so
        /// numeric fields are also stored as text.
        /// </summary>
        private void SetArbeitsverhaeltnisEnde(string name, int index)
        {
            ArbeitsverhaeltnisEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The setter does not hard-code a field name and uses the name the loop passes in. Which
        /// property receives which slice is therefore set only by how SetFelder pairs this setter
        /// with a Feld, here BVEND at 13 to 20.
        /// </summary>
        private void SetBeschaeftigungsverhaeltnisEnde(string name, int index)
        {
            BeschaeftigungsverhaeltnisEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Receives the one-character AVBFR slice at position 21.
        /// </summary>
        private void SetBefristeterArbeitsVertrag(string name, int index)
        {
            BefristeterArbeitsVertrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSchriftlicheBefristung(string name, int index)
        {
            SchriftlicheBefristung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Receives AVBFURSP, 8 numeric characters at 23 to 30, as a string.
        /// </summary>
        private void SetDatumUrspBefristung(string name, int index)
        {
            DatumUrspBefristung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbschlussBefristeterArbeitsvertrag(string name, int index)
        {
            AbschlussBefristeterArbeitsvertrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// VLBAV at position 39 is read like the optional fields. Its MussangabeBedingungen kind is
        /// only handed on to the Feld and is not checked here.
        /// </summary>
        private void SetBefristeterArbeitsvertragVerlaengert(string name, int index)
        {
            BefristeterArbeitsvertragVerlaengert = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Receives AVBFABVL, 8 characters at 40 to 47.
        /// </summary>
        private void SetVerlaengerungBefristeterArbeitsvertrag(string name, int index)
        {
            VerlaengerungBefristeterArbeitsvertrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBefristetundLaengegAls2Monate(string name, int index)
        {
            BefristetundLaengegAls2Monate = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Receives AVKUEAM at 49 to 56.
        /// </summary>
        private void SetKuendigungArbeitsvertrag(string name, int index)
        {
            KuendigungArbeitsvertrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUnwiderruflicheFreistellungMitWeiterzahlung(string name, int index)
        {
            UnwiderruflicheFreistellungMitWeiterzahlung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Receives AVUWFWZBEG at 58 to 65.
        /// </summary>
        private void SetBeginnUnwiderruflicheFreistellungMitWeiterzahlung(string name, int index)
        {
            BeginnUnwiderruflicheFreistellungMitWeiterzahlung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLetzteVollstaendigeEntgeltAbrechnung(string name, int index)
        {
            // Receives the 6-character AVLETZTRL slice from 66 to 71.
            LetzteVollstaendigeEntgeltAbrechnung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungArbeitsvertragDurch(string name, int index)
        {
            // AVKUEDU is declared Numerisch but is still stored as the string returned for
            // position 72.
            KuendigungArbeitsvertragDurch = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungSchriftlich(string name, int index)
        {
            KuendigungSchriftlich = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBetriebsbedingteKuendigung(string name, int index)
        {
            BetriebsbedingteKuendigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungsschutzKlage(string name, int index)
        {
            KuendigungsschutzKlage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArtDerZustellungDerKuendigung(string name, int index)
        {
            // AVKUEZUST at position 76 is another single numeric character kept as text.
            ArtDerZustellungDerKuendigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungsanlass(string name, int index)
        {
            Kuendigungsanlass = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungsanlassAbmahnung(string name, int index)
        {
            KuendigungsanlassAbmahnung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDatumDerAbmahnung(string name, int index)
        {
            // Receives AVAMDAT, 8 characters at 79 to 86.
            DatumDerAbmahnung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZusaetzlicheKuendigungsVereinbarungen(string name, int index)
        {
            ZusaetzlicheKuendigungsVereinbarungen = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSozialauswahlVorgenommen(string name, int index)
        {
            SozialauswahlVorgenommen = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetSozialauswahlPruefungVonArbeitsagentur(string name, int index)
        {
            // Receives the 3-character SAWPRSC slice from 89 to 91.
            SozialauswahlPruefungVonArbeitsagentur = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungDurchAGWaereWann(string name, int index)
        {
            // Receives AGKUEAM at 92 to 99.
            KuendigungDurchAGWaereWann = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungDurchAGWaereZuWelchemZeitpunkt(string name, int index)
        {
            // Receives AGKUEZU at 100 to 107.
            KuendigungDurchAGWaereZuWelchemZeitpunkt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungsfrist(string name, int index)
        {
            // KF (108 to 110) is filled by this setter, and its neighbours KFZE (111) and KFBZ
            // (112) by the next two, each independently.
            Kuendigungsfrist = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKuendigungsfristZeiteinheit(string name, int index)
        {
            KuendigungsfristZeiteinheit = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBezugszeitpunktKuendigungsfrist(string name, int index)
        {
            BezugszeitpunktKuendigungsfrist = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAusschlussDerKuendigung(string name, int index)
        {
            AusschlussDerKuendigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitlichUnbegrenzterAusschluss(string name, int index)
        {
            ZeitlichUnbegrenzterAusschluss = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGrundFuerAufhebung(string name, int index)
        {
            GrundFuerAufhebung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrdentlicheKuendigungNurGegenLeistung(string name, int index)
        {
            OrdentlicheKuendigungNurGegenLeistung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFristgebundeneKuendigung(string name, int index)
        {
            FristgebundeneKuendigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLeistungszahlungBeiBeendigung(string name, int index)
        {
            LeistungszahlungBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGrundFuerUngewissheitAufLeistungszahlung(string name, int index)
        {
            // Receives the 2-character numeric AVENLZG slice, 119 to 120.
            GrundFuerUngewissheitAufLeistungszahlung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbfindung(string name, int index)
        {
            Abfindung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbfindungHoeheBrutto(string name, int index)
        {
            // ABFHOE, 10 characters at 122 to 131, is kept as text; any numeric interpretation
            // happens outside this class.
            AbfindungHoeheBrutto = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBetriebsZugehoerigkeit(string name, int index)
        {
            // Receives BETZU, 2 alphanumeric characters at 132 to 133.
            BetriebsZugehoerigkeit = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitsentgeltNachEnde(string name, int index)
        {
            ArbeitsentgeltNachEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitsentgeltNachEndeBis(string name, int index)
        {
            // Receives BVEGENB at 135 to 142.
            ArbeitsentgeltNachEndeBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUrlaubsabgeltungBeiBeendigung(string name, int index)
        {
            UrlaubsabgeltungBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUrlaubsdauerNachEnde(string name, int index)
        {
            // Receives BVENUR at 144 to 151.
            UrlaubsdauerNachEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVorruhestandsleistungBeiBeendigung(string name, int index)
        {
            VorruhestandsleistungBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeginnVorruhestandsleistungBeiBeendigung(string name, int index)
        {
            // Receives AVENVGB at 153 to 160, the last field common to all versions.
            BeginnVorruhestandsleistungBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVorruhestandsgeldBeiBeendigung(string name, int index)
        {
            // The slice width depends on the version used at construction: 5 characters for
            // "02"/"03" and 10 otherwise.
            VorruhestandsgeldBeiBeendigung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbfindungBisZu05Monatsentgelte(string name, int index)
        {
            // Reads position 166 under "02"/"03" and position 171 otherwise, because the wider
            // AVENVG shifts it.
            AbfindungBisZu05Monatsentgelte = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetWaereAbfindungGezahltWorden(string name, int index)
        {
            // Reads position 167 under "02"/"03" and 172 otherwise. In the latter case it is the
            // last field of the table.
            WaereAbfindungGezahltWorden = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBefristungHaetteGeendet(string name, int index)
        {
            // Called only when the block was parsed with "02" or "03". With other versions
            // BefristungHaetteGeendet keeps its previous value, null for a freshly parsed block.
            BefristungHaetteGeendet = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion

        #region Get/Set

        /// <summary>
        ///     Arbeitsverhältnisende
        /// </summary>
        public string ArbeitsverhaeltnisEnde { get; set; }

        /// <summary>
        ///     Beschäftigungsverhältnisende
        /// </summary>
        public string BeschaeftigungsverhaeltnisEnde { get; set; }

        /// <summary>
        ///     Befristeter Arbeitsvertrag
        /// </summary>
        public string BefristeterArbeitsVertrag { get; set; }

        /// <summary>
        ///     Schriftliche Befristung ( wichtig für Altersteilzeit )
        /// </summary>
        public string SchriftlicheBefristung { get; set; }

        /// <summary>
        ///     Datum des ursprünglichen befristeten Arbeitsvertrages ( wichtig für Altersteilzeit )
        /// </summary>
        public string DatumUrspBefristung { get; set; }

        /// <summary>
        ///     Abschluss befristeter Arbeitsvertrag
        /// </summary>
        public string AbschlussBefristeterArbeitsvertrag { get; set; }

        /// <summary>
        ///     Befristeter Arbeitsvertrag verlängert
        /// </summary>
        public string BefristeterArbeitsvertragVerlaengert { get; set; }

        /// <summary>
        ///     Verlängerung befristeter Arbeitsvertrag
        /// </summary>
        public string VerlaengerungBefristeterArbeitsvertrag { get; set; }

        /// <summary>
        ///     Befristet und länger als 2 Monate
        /// </summary>
        public string BefristetundLaengegAls2Monate { get; set; }

        /// <summary>
        ///     Kündigung Arbeitsvertrag
        /// </summary>
        public string KuendigungArbeitsvertrag { get; set; }

        /// <summary>
        ///     Unwiderufliche Freistellung mit Weiterzahlung
        /// </summary>
        public string UnwiderruflicheFreistellungMitWeiterzahlung { get; set; }

        /// <summary>
        ///     BeginnUnwiderruflicheFreistellungMitWeiterzahlung
        /// </summary>
        public string BeginnUnwiderruflicheFreistellungMitWeiterzahlung { get; set; }

        /// <summary>
        ///     Letzte vollständige Entgeltsabrechnung
        /// </summary>
        public string LetzteVollstaendigeEntgeltAbrechnung { get; set; }

        /// <summary>
        ///     Kündigung Arbeitsvertrag durch
        /// </summary>
        public string KuendigungArbeitsvertragDurch { get; set; }

        /// <summary>
        ///     Kündigung schriftlich
        /// </summary>
        public string KuendigungSchriftlich { get; set; }

        /// <summary>
        ///     betriebsbedingte Kündigung
        /// </summary>
        public string BetriebsbedingteKuendigung { get; set; }

        /// <summary>
        ///     Kündigungsschutzklage (Wichtig zur Beurteilung von Entlassungsentschädigungen im Rahmen der Insolvenzbereini
        ///     gungsperiode)
        /// </summary>
        public string KuendigungsschutzKlage { get; set; }

        /// <summary>
        ///     Art der Zustellung der Kündigung
        /// </summary>
        public string ArtDerZustellungDerKuendigung { get; set; }

        /// <summary>
        ///     Kündigungsanlass
        /// </summary>
        public string Kuendigungsanlass { get; set; }

        /// <summary>
        ///     Kündigungsanlass Abmahnung
        /// </summary>
        public string KuendigungsanlassAbmahnung { get; set; }

        /// <summary>
        ///     Datum einer im Kündigungszusammenhang stehender Abmahnung
        /// </summary>
        public string DatumDerAbmahnung { get; set; }

        /// <summary>
        ///     Zusaetzliche Kündigungsvereinbarungen
        /// </summary>
        public string ZusaetzlicheKuendigungsVereinbarungen { get; set; }

        /// <summary>
        ///     Sozialauswahl vorgenommen
        /// </summary>
        public string SozialauswahlVorgenommen { get; set; }

        /// <summary>
        ///     Sozialauswahlprüfung von Arbeitsagent.
        /// </summary>
        public string SozialauswahlPruefungVonArbeitsagentur { get; set; }

        /// <summary>
        ///     Kündigung durch Arbeitgeber wäre wann
        /// </summary>
        public string KuendigungDurchAGWaereWann { get; set; }

        /// <summary>
        ///     Kündugung durch Arbeitgeber wäre zu welchem Zeitpunkt
        /// </summary>
        public string KuendigungDurchAGWaereZuWelchemZeitpunkt { get; set; }

        /// <summary>
        ///     Kündigungsfrist
        /// </summary>
        public string Kuendigungsfrist { get; set; }

        /// <summary>
        ///     Kündigungsfristzeiteinheit
        /// </summary>
        public string KuendigungsfristZeiteinheit { get; set; }

        /// <summary>
        ///     Bezugszeitpunkt Kündigungsfrist
        /// </summary>
        public string BezugszeitpunktKuendigungsfrist { get; set; }

        /// <summary>
        ///     Kündigung ausgeschlossen
        /// </summary>
        public string AusschlussDerKuendigung { get; set; }

        /// <summary>
        ///     Ausschluss zeitlich unbegrandet
        /// </summary>
        public string ZeitlichUnbegrenzterAusschluss { get; set; }

        /// <summary>
        ///     Grund für Aufhebung
        /// </summary>
        public string GrundFuerAufhebung { get; set; }

        /// <summary>
        ///     Ordentliche Kündigung nur gegen Leistung
        /// </summary>
        public string OrdentlicheKuendigungNurGegenLeistung { get; set; }

        /// <summary>
        ///     Fristgebundene Kündigung
        /// </summary>
        public string FristgebundeneKuendigung { get; set; }

        /// <summary>
        ///     Leistungszahlung bei Beendigung
        /// </summary>
        public string LeistungszahlungBeiBeendigung { get; set; }

        /// <summary>
        ///     Grund für Ungewissheit der Leistungszahlung
        /// </summary>
        public string GrundFuerUngewissheitAufLeistungszahlung { get; set; }

        /// <summary>
        ///     Abfindung
        /// </summary>
        public string Abfindung { get; set; }

        /// <summary>
        ///     Abfindung Höhe Brutto
        /// </summary>
        public string AbfindungHoeheBrutto { get; set; }

        /// <summary>
        ///     Betriebszugehörig Jahre
        /// </summary>
        public string BetriebsZugehoerigkeit { get; set; }

        /// <summary>
        ///     Arbeitsentgelt nach Beendigung
        /// </summary>
        public string ArbeitsentgeltNachEnde { get; set; }

        /// <summary>
        ///     Arbeitsentgelt nach Beendigung bis
        /// </summary>
        public string ArbeitsentgeltNachEndeBis { get; set; }

        /// <summary>
        ///     Urlaubsabgeltung bei Beendigung
        /// </summary>
        public string UrlaubsabgeltungBeiBeendigung { get; set; }

        /// <summary>
        ///     Urlaubsdauer nach Ende
        /// </summary>
        public string UrlaubsdauerNachEnde { get; set; }

        /// <summary>
        ///     Vorruhestandsleistung bei Beendigung
        /// </summary>
        public string VorruhestandsleistungBeiBeendigung { get; set; }

        /// <summary>
        ///     Beginn Vorruhestandsleistung bei Beendigung
        /// </summary>
        public string BeginnVorruhestandsleistungBeiBeendigung { get; set; }

        /// <summary>
        ///     Vorruhestandsgeld bei Beendigung
        /// </summary>
        public string VorruhestandsgeldBeiBeendigung { get; set; }

        /// <summary>
        ///     Abfindung bis zu 0,5 Monatsentgelte
        /// </summary>
        public string AbfindungBisZu05Monatsentgelte { get; set; }

        /// <summary>
        ///     Abfindung wäre in voller Höhe gezahlt worden
        /// </summary>
        public string WaereAbfindungGezahltWorden { get; set; }

        /// <summary>
        ///     Befristung hätte geendet
        /// </summary>
        public string BefristungHaetteGeendet { get; set; }

        #endregion

        /// <summary>
        ///     Ausgabe der Strings
        /// </summary>
        public string ToString(string versionsNr)
        {
            // Kennung is overwritten from SteinTyp before the table is built, so the KE field
            // written out always carries this block's own type name, whatever was parsed.
            Kennung = GetSteinTyp(SteinTyp);
            var sb = new StringBuilder(string.Empty);
            // SetFelder is called again with the output version, which also resets Laenge and
            // builds CFeld over the current Zeile and OffSet. Writing with a different version
            // from the one used for parsing changes the table; for example, parsing as "03" and
            // writing as "01" drops BFHG and widens AVENVG to 10 characters.
            var cFeld = SetFelder(versionsNr);
            foreach(var field in cFeld.Felder)
            {
                // Field texts are appended in table order with no separator, so positions in the
                // result follow SetFelder. No length check against Laenge is done here.
                sb.Append(cFeld.GetFieldValue(field.Name, field.FieldValue));
            }
            // This is an overload that takes a version string, not an override of
            // object.ToString().
            return sb.ToString();
        }
    }
}
