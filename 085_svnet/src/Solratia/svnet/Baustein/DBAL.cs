/*
 * Parses one fixed-width DBAL record from a text line into string properties, with the field
 * layout chosen by the dslwVersion argument. The constructor checks the input and registers each
 * field's position, width, type, name and setter on a CFeld helper. It then checks the buffer
 * length against the layout and calls every registered setter in order. Each setter pulls its
 * value from the stored helper by field name, so the helper must be assigned before the setters
 * run. Properties whose fields are not in the chosen layout stay null, and reading stops early
 * once the inherited KennungKorrekt flag reads false.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// A record block that occurs once per line. SteinTyp, OffSet, Zeile, Laenge, Anzahl,
    /// MaxAnzahl, CFeldHelper and KennungKorrekt are inherited from BausteinGemeinsam; this class
    /// only fills them and the DBAL-specific properties below.
    /// </summary>
    public class DBAL : BausteinGemeinsam
    {
        /// <summary>
        /// Does all parsing in the constructor. It throws ArgumentException when zeile is null or
        /// empty, when zeile is shorter than the layout length, or when the layout length disagrees
        /// with the end of its last field. dslwVersion only selects the layout; any value other
        /// than "07" through "10" falls through to the default layout.
        /// </summary>
        public DBAL(string zeile, int offset, string dslwVersion)
        {
            // Baustein-Typ merken
            SteinTyp = BauSteinTyp.DBAL;

            // string.IsNullOrEmpty covers both null and "", so a null line gives the same error as
            // an empty one. SteinTyp is set first because the error text is built from
            // GetSteinTyp(SteinTyp).
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // MaxAnzahl and Anzahl are both one because the block occurs only once. This matches
            // the fixed index 0 that the setter loop passes to every field.
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;


            // The helper gets the same line and offset stored just above. Fields are added to it
            // in ascending position order, which the length check after the switch depends on.
            var feldHelper = new CFeld(Zeile, OffSet);
            // There are four layouts: "09" and "10" share 90 characters, "08" has 99, "07" has
            // 100, and everything else (including null, since a null string matches no case) has
            // 108. In every layout the fields are contiguous, so each field starts one position
            // after the previous one ends and its width equals end minus start plus one, e.g.
            // 5..12 gives 8.
            switch (dslwVersion)
            {
                // This layout has no AE-VERGLEICHNETTO, AEBIS, ABM, LETZTAG or MM-KNAPPSCHAFT
                // field, so KennzVergleichNetto, ArbEntgeltBis, KennzAbm, LetztTagAu and
                // MerkmalKnappschaft stay null for these versions.
                case "09":
                case "10":
                    // Länge des Bausteins 
                    Laenge = 90;

                    // Felder anlegen
                    feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "KE", SetKennung));
                    // The field is registered as "DATUM-AB" here but as "AB" in the other layouts.
                    // That works because the loop passes each field's own registered name back to
                    // its setter, so the name and the setter only need to agree within one entry.
                    feldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "DATUM-AB", SetDatumAbAu));
                    feldHelper.Add(new CFeld.Feld(13, 13, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "AE-ERSTTAG", SetAeErstattung));
                    feldHelper.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "DATUM-EGZBIS", SetWeiterGezArbEntgeltBis));
                    // Everything from here on sits 9 positions earlier than in the "08" layout,
                    // because the 1-character AE-VERGLEICHNETTO and the 8-character AEBIS are
                    // missing. For example, ENDE-BV-AM starts at 22 here and at 31 in "08".
                    feldHelper.Add(new CFeld.Feld(22, 29, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "ENDE-BV-AM", SetArbeitsverhEndeAm));
                    feldHelper.Add(new CFeld.Feld(30, 37, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "ENDE-BV-ZUM", SetArbeitsverhEndeZum));
                    feldHelper.Add(new CFeld.Feld(38, 39, 2, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "GRUNDBEEND", SetGrundBeend));
                    feldHelper.Add(new CFeld.Feld(40, 40, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "PFLZUSCHLAG", SetPfZuschlag));
                    feldHelper.Add(new CFeld.Feld(41, 41, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "ARBZEITMOD", SetArbzeitMod));
                    feldHelper.Add(new CFeld.Feld(42, 42, 1, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "MM-KUG", SetKennzKurzArbeitszeit));
                    feldHelper.Add(new CFeld.Feld(43, 50, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "KUG-BEGINN", SetKurzArbeitszeitBeginn));
                    feldHelper.Add(new CFeld.Feld(51, 58, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "KUG-ENDE", SetKurzArbeitszeitEnde));
                    feldHelper.Add(new CFeld.Feld(59, 66, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-BEGINN 1", SetLagBeginn1));
                    feldHelper.Add(new CFeld.Feld(67, 74, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-ENDE 1", SetLagEnde1));
                    feldHelper.Add(new CFeld.Feld(75, 82, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-BEGINN 2", SetLagBeginn2));
                    feldHelper.Add(new CFeld.Feld(83, 90, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-ENDE 2", SetLagEnde2));
                    break;
                // This is the 90-character layout with AE-VERGLEICHNETTO (1) and AEBIS (8)
                // inserted after EGZBIS: 90 + 9 = 99, so LAG-ENDE 2 ends at 99.
                case "08":
                    // Länge des Bausteins 
                    Laenge = 99;

                    // Felder anlegen
                    feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "KE", SetKennung));
                    feldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "AB", SetDatumAbAu));
                    feldHelper.Add(new CFeld.Feld(13, 13, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "AE-ERSTTAG", SetAeErstattung));
                    feldHelper.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "EGZBIS", SetWeiterGezArbEntgeltBis));
                    // This single character at 22 is what pushes AEBIS and all later fields one
                    // position further than a plain 8-character insert would.
                    feldHelper.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "AE-VERGLEICHNETTO", SetKennzVergleichNetto));
                    feldHelper.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "AEBIS", SetArbEntgeltBis));
                    feldHelper.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "ENDE-BV-AM", SetArbeitsverhEndeAm));
                    feldHelper.Add(new CFeld.Feld(39, 46, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "ENDE-BV-ZUM", SetArbeitsverhEndeZum));
                    feldHelper.Add(new CFeld.Feld(47, 48, 2, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "GRUNDBEEND", SetGrundBeend));
                    feldHelper.Add(new CFeld.Feld(49, 49, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "PFLZUSCHLAG", SetPfZuschlag));
                    feldHelper.Add(new CFeld.Feld(50, 50, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "ARBZEITMOD", SetArbzeitMod));
                    feldHelper.Add(new CFeld.Feld(51, 51, 1, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "MM-KUG", SetKennzKurzArbeitszeit));
                    feldHelper.Add(new CFeld.Feld(52, 59, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "KUG-BEGINN", SetKurzArbeitszeitBeginn));
                    feldHelper.Add(new CFeld.Feld(60, 67, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "KUG-ENDE", SetKurzArbeitszeitEnde));
                    feldHelper.Add(new CFeld.Feld(68, 75, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-BEGINN 1", SetLagBeginn1));
                    feldHelper.Add(new CFeld.Feld(76, 83, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-ENDE 1", SetLagEnde1));
                    feldHelper.Add(new CFeld.Feld(84, 91, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-BEGINN 2", SetLagBeginn2));
                    feldHelper.Add(new CFeld.Feld(92, 99, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-ENDE 2", SetLagEnde2));
                    break;
                // This matches "08" up to KUG-ENDE at 60..67. It then inserts the 1-character ABM
                // at 68, so every LAG field moves one position right and the length grows from 99
                // to 100.
                case "07":
                    // Länge des Bausteins 
                    Laenge = 100;

                    // Felder anlegen
                    feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "KE", SetKennung));
                    feldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "AB", SetDatumAbAu));
                    feldHelper.Add(new CFeld.Feld(13, 13, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "AE-ERSTTAG", SetAeErstattung));
                    feldHelper.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "EGZBIS", SetWeiterGezArbEntgeltBis));
                    feldHelper.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "AE-VERGLEICHNETTO", SetKennzVergleichNetto));
                    feldHelper.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "AEBIS", SetArbEntgeltBis));
                    // Only the registered names BEENDAVAM and BEENDAVZUM differ from "08". The
                    // positions and setters are the same, so ArbeitsverhEndeAm and
                    // ArbeitsverhEndeZum are filled either way.
                    feldHelper.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "BEENDAVAM", SetArbeitsverhEndeAm));
                    feldHelper.Add(new CFeld.Feld(39, 46, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "BEENDAVZUM", SetArbeitsverhEndeZum));
                    feldHelper.Add(new CFeld.Feld(47, 48, 2, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "GRUNDBEEND", SetGrundBeend));
                    feldHelper.Add(new CFeld.Feld(49, 49, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "PFLZUSCHLAG", SetPfZuschlag));
                    feldHelper.Add(new CFeld.Feld(50, 50, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "ARBZEITMOD", SetArbzeitMod));
                    feldHelper.Add(new CFeld.Feld(51, 51, 1, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "MM-KUG", SetKennzKurzArbeitszeit));
                    feldHelper.Add(new CFeld.Feld(52, 59, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "KUG-BEGINN", SetKurzArbeitszeitBeginn));
                    feldHelper.Add(new CFeld.Feld(60, 67, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "KUG-ENDE", SetKurzArbeitszeitEnde));
                    // ABM exists only in this layout and the default one, so KennzAbm is null for
                    // "08" to "10".
                    feldHelper.Add(new CFeld.Feld(68, 68, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "ABM", SetKennzAbm));
                    feldHelper.Add(new CFeld.Feld(69, 76, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-BEGINN 1", SetLagBeginn1));
                    feldHelper.Add(new CFeld.Feld(77, 84, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-ENDE 1", SetLagEnde1));
                    feldHelper.Add(new CFeld.Feld(85, 92, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-BEGINN 2", SetLagBeginn2));
                    feldHelper.Add(new CFeld.Feld(93, 100, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-ENDE 2", SetLagEnde2));
                    break;
                // This differs from "07" in two places. The 8-character LETZTAG at 13..20 replaces
                // the 1-character AE-ERSTTAG, which shifts every later field 7 positions right
                // (EGZBIS moves from 14 to 21). A trailing 1-character MM-KNAPPSCHAFT is also
                // added. The result is 100 + 7 + 1 = 108.
                default:
                    // Länge des Bausteins 
                    Laenge = 108;

                    // Felder anlegen
                    feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "KE", SetKennung));
                    feldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "AB", SetDatumAbAu));
                    // AE-ERSTTAG is not registered in this layout, so AeErstattung stays null here
                    // while LetztTagAu is filled.
                    feldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "LETZTAG", SetLetztTagAu));
                    feldHelper.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "EGZBIS", SetWeiterGezArbEntgeltBis));
                    feldHelper.Add(new CFeld.Feld(29, 29, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "AE-VERGLEICHNETTO", SetKennzVergleichNetto));
                    feldHelper.Add(new CFeld.Feld(30, 37, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "AEBIS", SetArbEntgeltBis));
                    feldHelper.Add(new CFeld.Feld(38, 45, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "BEENDAVAM", SetArbeitsverhEndeAm));
                    feldHelper.Add(new CFeld.Feld(46, 53, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "BEENDAVZUM", SetArbeitsverhEndeZum));
                    feldHelper.Add(new CFeld.Feld(54, 55, 2, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "GRUNDBEEND", SetGrundBeend));
                    feldHelper.Add(new CFeld.Feld(56, 56, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "PFLZUSCHLAG", SetPfZuschlag));
                    feldHelper.Add(new CFeld.Feld(57, 57, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "ARBZEITMOD", SetArbzeitMod));
                    feldHelper.Add(new CFeld.Feld(58, 58, 1, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe,
                        "MM-KUG", SetKennzKurzArbeitszeit));
                    feldHelper.Add(new CFeld.Feld(59, 66, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "KUG-BEGINN", SetKurzArbeitszeitBeginn));
                    feldHelper.Add(new CFeld.Feld(67, 74, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "KUG-ENDE", SetKurzArbeitszeitEnde));
                    feldHelper.Add(new CFeld.Feld(75, 75, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "ABM", SetKennzAbm));
                    feldHelper.Add(new CFeld.Feld(76, 83, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-BEGINN 1", SetLagBeginn1));
                    feldHelper.Add(new CFeld.Feld(84, 91, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-ENDE 1", SetLagEnde1));
                    feldHelper.Add(new CFeld.Feld(92, 99, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-BEGINN 2", SetLagBeginn2));
                    feldHelper.Add(new CFeld.Feld(100, 107, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.MussangabeBedingungen,
                        "LAG-ENDE 2", SetLagEnde2));
                    // This is the last field, so its end of 108 must equal Laenge or the
                    // consistency check below throws.
                    feldHelper.Add(new CFeld.Feld(108, 108, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "MM-KNAPPSCHAFT", SetMerkmalKnappschaft));
                    break;
            }

            // Länge des Puffers prüfen
            if (Zeile.Length < Laenge)
            {
                // This check can only follow the switch, because Laenge is known only once a
                // layout has been chosen. With the default layout, a 107-character line is
                // rejected and the message states 108.
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            // Die Länge aus der Klasse muss stimmen!
            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                // This compares the declared layout length with StelleBis of the last registered
                // field, so it fails on an inconsistent layout table rather than on bad input.
                // Every branch adds at least one field, so Count - 1 is never negative.
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // This must come before the loop, because every setter reads through CFeldHelper.
            // Without this assignment the setters would not see the helper that was just built.
            CFeldHelper = feldHelper;

            // Alle Felder aufrufen
            foreach (var field in feldHelper.Felder)
            {
                // Each setter receives the name it was registered with plus index 0, the only
                // occurrence, so it reads exactly its own field.
                field.Setter.Invoke(field.Name, 0);

                // KE is registered first in every layout, so this flag is tested right after the
                // first setter runs. Once it reads false, no further setters run and their
                // properties keep the default null.
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Every setter below follows the same pattern: it looks up the value by the name it was
        /// given, at the given index, through the helper assigned in the constructor, and stores
        /// the string in a property with a private setter.
        /// </summary>
        private void SetDatumAbAu(string name, int index)
        {
            DatumAbAu = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// AeErstattung is registered in the "07", "08" and "09"/"10" layouts and never in the
        /// default one.
        /// </summary>
        private void SetAeErstattung(string name, int index)
        {
            AeErstattung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// LetztTagAu is only called from the default layout, where it reads the 8-character
        /// LETZTAG field at 13..20.
        /// </summary>
        private void SetLetztTagAu(string name, int index)
        {
            LetztTagAu = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// This setter is shared by "DATUM-EGZBIS" in the "09"/"10" layout and "EGZBIS" in the
        /// others. Its position ranges from 14..21 up to 21..28.
        /// </summary>
        private void SetWeiterGezArbEntgeltBis(string name, int index)
        {
            WeiterGezArbEntgeltBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// KennzVergleichNetto is registered in "07", "08" and the default layout, always as a
        /// single alphanumeric character.
        /// </summary>
        private void SetKennzVergleichNetto(string name, int index)
        {
            KennzVergleichNetto = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// ArbEntgeltBis comes from AEBIS, an 8-digit field that directly follows AE-VERGLEICHNETTO
        /// in every layout that has it.
        /// </summary>
        private void SetArbEntgeltBis(string name, int index)
        {
            ArbEntgeltBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitsverhEndeAm(string name, int index)
        {
            ArbeitsverhEndeAm = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitsverhEndeZum(string name, int index)
        {
            ArbeitsverhEndeZum = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// GrundBeend is the only 2-character field in every layout.
        /// </summary>
        private void SetGrundBeend(string name, int index)
        {
            GrundBeend = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPfZuschlag(string name, int index)
        {
            PfZuschlag = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbzeitMod(string name, int index)
        {
            ArbzeitMod = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// This reads the 1-digit MM-KUG field. The property comments on the KUG and LAG dates
        /// refer to it as MMKUG = 1.
        /// </summary>
        private void SetKennzKurzArbeitszeit(string name, int index)
        {
            KennzKurzArbeitszeit = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKurzArbeitszeitBeginn(string name, int index)
        {
            KurzArbeitszeitBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKurzArbeitszeitEnde(string name, int index)
        {
            KurzArbeitszeitEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// KennzAbm is only filled in the "07" and default layouts. In those layouts it sits
        /// between KUG-ENDE and LAG-BEGINN 1.
        /// </summary>
        private void SetKennzAbm(string name, int index)
        {
            KennzAbm = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLagBeginn1(string name, int index)
        {
            LagBeginn1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLagEnde1(string name, int index)
        {
            LagEnde1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetLagBeginn2(string name, int index)
        {
            LagBeginn2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// LAG-ENDE 2 is the last field in every layout except the default one, where
        /// MM-KNAPPSCHAFT follows it.
        /// </summary>
        private void SetLagEnde2(string name, int index)
        {
            LagEnde2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// MerkmalKnappschaft is only filled in the default layout, from the single digit at 108.
        /// </summary>
        private void SetMerkmalKnappschaft(string name, int index)
        {
            MerkmalKnappschaft = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Datum des AU-Beginns( = Beginn des Arbeitsunfähigkeits-Zeitraums) oder
        /// der Knappschaftsausfallzeit
        /// </summary>
        public string DatumAbAu { get; private set; }
        /// <summary>
        /// Erstattungsfälle AAG
        /// 1 = AAG-Fall;
        /// 2 = U1-Fall
        /// Leerzeichen für Normalfälle
        /// </summary>
        public string AeErstattung { get; private set; }
        /// <summary>
        /// Datum des letzten Tages der Arbeitsunfähigkeit
        /// </summary>
        public string LetztTagAu { get; private set; }
        /// <summary>
        /// Statusübergreifend ggf. das Datum, an dem die Gezahlten Arbeits-
        /// entgeltes endet
        /// </summary>
        public string WeiterGezArbEntgeltBis { get; private set; }
        /// <summary>
        /// Kennzeichen für das gekürzte Netto-Arbeitsentgelt
        /// </summary>
        public string KennzVergleichNetto { get; private set; }
        /// <summary>
        /// Bis zu dem Tag des Feldes Beginn steht das AE nicht nur vorübergehend aus
        /// </summary>
        public string ArbEntgeltBis { get; private set; }
        /// <summary>
        /// AM: Datum der arbeitsrechtlichen Beendigung des Beschäftigungsverhältnisses
        /// </summary>
        public string ArbeitsverhEndeAm { get; private set; }
        /// <summary>
        /// ZUM: Datum der arbeitsrechtlichen Beendigung des Beschäftigungsverhältnisses
        /// </summary>
        public string ArbeitsverhEndeZum { get; private set; }
        /// <summary>
        /// Kennzeichnung des Beendigungsgrundes
        /// </summary>
        public string GrundBeend { get; private set; }
        /// <summary>
        /// 0 = kein Pflegezuschlag vereinbart
        /// 1 = es besteht Anspruch auf den Pflegezuschlag
        /// 2 = es besteht nur noch dann Anspruch auf den Pflegezuschlag, wenn
        /// die Kinder erst nach dem 31.12.1984 geboren sind
        /// </summary>
        public string PfZuschlag { get; private set; }
        /// <summary>
        /// This holds ARBZEITMOD, a 1-character alphanumeric field that is registered in every
        /// layout.
        /// </summary>
        public string ArbzeitMod { get; private set; }
        /// <summary>
        /// This holds MM-KUG, a 1-digit field that is registered in every layout. The
        /// KurzArbeitszeit and Lag comments below refer to it as MMKUG.
        /// </summary>
        public string KennzKurzArbeitszeit { get; private set; }
        /// <summary>
        /// Bedingung: MMKUG = 1
        /// Immer Datum des ersten Tages der Kurzarbeit
        /// </summary>
        public string KurzArbeitszeitBeginn { get; private set; }
        /// <summary>
        /// Bedingung: MMKUG = 1
        /// Immer Datum des letzten Tages der Kurzarbeit
        /// </summary>
        public string KurzArbeitszeitEnde { get; private set; }
        /// <summary>
        /// This holds ABM, a 1-character field. It is null for versions "08", "09" and "10", whose
        /// layouts do not register it.
        /// </summary>
        public string KennzAbm { get; private set; }
        /// <summary>
        /// Bedingung: MMKUG = 1
        /// Datum des ersten Tages der angegebenen Kurzarbeitsunter -
        /// brechung im Zeitraum der vergangenen 400 Tage
        /// </summary>
        public string LagBeginn1 { get; private set; }
        /// <summary>
        /// Bedingung: MMKUG = 1
        /// Datum des letzten Tages der angegebenen Kurzarbeitsunter -
        /// brechung im Zeitraum der vergangenen 400 Tage
        /// </summary>
        public string LagEnde1 { get; private set; }
        /// <summary>
        /// This is the start of the second interruption interval, an 8-digit field that is
        /// registered in every layout and sits right after LAG-ENDE 1.
        /// </summary>
        public string LagBeginn2 { get; private set; }
        /// <summary>
        /// This is the end of the second interruption interval. It stays null if reading stopped
        /// early because KennungKorrekt was false.
        /// </summary>
        public string LagEnde2 { get; private set; }
        /// <summary>
        /// Merkmal, ob Meldung von Knappschaft zu versenden ist
        /// </summary>
        public string MerkmalKnappschaft { get; private set; }
    }
}
