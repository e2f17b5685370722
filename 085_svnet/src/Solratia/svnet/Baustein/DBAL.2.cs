/*
 * Parses one fixed-width text record into named string properties, with a field layout chosen by a
 * version string. The constructor checks the input and picks the expected record length and field
 * table for the version. It then checks the line length and the table's own consistency, and
 * stores the table in CFeldHelper. Finally it runs each field's setter in table order, and each
 * setter copies its field's text from CFeldHelper into a property. Properties whose field is not
 * in the chosen layout, or is never reached because the loop stops early, stay null.
 */
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// Holds a record that occurs once (MaxAnzahl and Anzahl are both 1), so every field is read at
    /// index 0. All values are kept as the raw substrings; the class does no conversion to numbers
    /// or dates.
    /// </summary>
    public class DBAL : BausteinGemeinsam
    {
        /// <summary>
        /// Throws ArgumentException when the line is null or empty, shorter than the layout length,
        /// or when the field table's last end position differs from that length. Any dslwVersion
        /// other than "08" or "07", including null, falls to the default layout, since a C# switch
        /// on a null string matches no case label.
        /// </summary>
        public DBAL(string zeile, int offset, string dslwVersion)
        {
            // SteinTyp is set before the empty check because the error messages read it through
            // GetSteinTyp.
            SteinTyp = BauSteinTyp.DBAL;
            // IsNullOrEmpty covers both null and "", so a null line gets this message rather than
            // a NullReferenceException further down.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            }

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            // The helper gets the line and offset before any field is added. Fields are registered
            // in ascending position order, and the check after the switch depends on that order
            // because it looks only at the last entry.
            var cFeldHelper = new CFeld(Zeile, OffSet);

            // Each field gives from and to positions, both inclusive and counted from 1, plus a
            // length equal to to - from + 1. For example, (5, 12, 8) spans 12 - 5 + 1 = 8
            // characters. When a field is inserted or widened, every later field must shift by the
            // same amount, and Laenge must change with it.
            switch (dslwVersion)
            {
                // Layout "08" has 99 characters in 18 fields. It has no ABM field, so the LAG
                // fields start at 68, one place earlier than in "07". KennzAbm, LetztTagAu and
                // MerkmalKnappschaft stay null.
                case "08":
                    Laenge = 99;
                    cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AB", SetDatumAbAu, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(13, 13, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AE-ERSTTAG", SetAeErstattung, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EGZBIS", SetWeiterGezArbEntgeltBis, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AE-VERGLEICHNETTO", SetKennzVergleichNetto, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AEBIS", SetArbEntgeltBis, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-BV-AM", SetArbeitsverhEndeAm, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(39, 46, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-BV-ZUM", SetArbeitsverhEndeZum, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(47, 48, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GRUNDBEEND", SetGrundBeend, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(49, 49, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PFLZUSCHLAG", SetPfZuschlag, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(50, 50, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARBZEITMOD", SetArbzeitMod, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(51, 51, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MM-KUG", SetKennzKurzArbeitszeit, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(52, 59, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KUG-BEGINN", SetKurzArbeitszeitBeginn, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(60, 67, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KUG-ENDE", SetKurzArbeitszeitEnde, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(68, 75, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LAG-BEGINN 1", SetLagBeginn1, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(76, 83, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LAG-ENDE 1", SetLagEnde1, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(84, 91, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LAG-BEGINN 2", SetLagBeginn2, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(92, 99, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LAG-ENDE 2", SetLagEnde2, BauSteinTyp.Ohne));
                    break;
                // Layout "07" has 100 characters in 19 fields. It is "08" with a one-character ABM
                // field at 68, which pushes the four LAG fields to 69 through 100. Two field names
                // differ from "08": BEENDAVAM and BEENDAVZUM. That is harmless, because each
                // setter reads by the name it is given.
                case "07":
                    Laenge = 100;
                    cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AB", SetDatumAbAu, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(13, 13, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AE-ERSTTAG", SetAeErstattung, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EGZBIS", SetWeiterGezArbEntgeltBis, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AE-VERGLEICHNETTO", SetKennzVergleichNetto, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AEBIS", SetArbEntgeltBis, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEENDAVAM", SetArbeitsverhEndeAm, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(39, 46, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEENDAVZUM", SetArbeitsverhEndeZum, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(47, 48, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GRUNDBEEND", SetGrundBeend, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(49, 49, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PFLZUSCHLAG", SetPfZuschlag, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(50, 50, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARBZEITMOD", SetArbzeitMod, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(51, 51, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MM-KUG", SetKennzKurzArbeitszeit, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(52, 59, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KUG-BEGINN", SetKurzArbeitszeitBeginn, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(60, 67, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KUG-ENDE", SetKurzArbeitszeitEnde, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(68, 68, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABM", SetKennzAbm, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(69, 76, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LAG-BEGINN 1", SetLagBeginn1, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(77, 84, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LAG-ENDE 1", SetLagEnde1, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(85, 92, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LAG-BEGINN 2", SetLagBeginn2, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(93, 100, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LAG-ENDE 2", SetLagEnde2, BauSteinTyp.Ohne)); break;
                // The default layout has 108 characters in 20 fields. An 8-character LETZTAG at
                // 13-20 replaces the 1-character AE-ERSTTAG. That moves every later field 7 places
                // right (EGZBIS goes from 14-21 to 21-28), and MM-KNAPPSCHAFT is added at 108.
                // AeErstattung stays null here.
                default:
                    Laenge = 108;
                    cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AB", SetDatumAbAu, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LETZTAG", SetLetztTagAu, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EGZBIS", SetWeiterGezArbEntgeltBis, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(29, 29, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AE-VERGLEICHNETTO", SetKennzVergleichNetto, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(30, 37, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AEBIS", SetArbEntgeltBis, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(38, 45, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEENDAVAM", SetArbeitsverhEndeAm, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(46, 53, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEENDAVZUM", SetArbeitsverhEndeZum, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(54, 55, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GRUNDBEEND", SetGrundBeend, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(56, 56, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PFLZUSCHLAG", SetPfZuschlag, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(57, 57, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARBZEITMOD", SetArbzeitMod, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(58, 58, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MM-KUG", SetKennzKurzArbeitszeit, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(59, 66, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KUG-BEGINN", SetKurzArbeitszeitBeginn, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(67, 74, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KUG-ENDE", SetKurzArbeitszeitEnde, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(75, 75, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABM", SetKennzAbm, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(76, 83, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LAG-BEGINN 1", SetLagBeginn1, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(84, 91, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LAG-ENDE 1", SetLagEnde1, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(92, 99, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LAG-BEGINN 2", SetLagBeginn2, BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(100, 107, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LAG-ENDE 2", SetLagEnde2, BauSteinTyp.Ohne));
                    // This last entry ends at 108, which matches Laenge, so the consistency check
                    // below passes for this layout.
                    cFeldHelper.Add(new CFeld.Feld(108, 108, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MM-KNAPPSCHAFT", SetMerkmalKnappschaft, BauSteinTyp.Ohne));
                    break;
            }

            // Only a minimum is enforced; characters past Laenge are accepted and ignored. The
            // comparison uses Zeile.Length alone, without adding the offset.
            if (Zeile.Length < Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Catches a field table that disagrees with its declared length. For example, if "07"
            // set Laenge to 100 but its last field ended at 99, construction would throw here. The
            // check looks only at the last field, so gaps or overlaps between earlier fields are
            // not detected.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            }

            // Must run before the setter loop: every Set method reads through the CFeldHelper
            // property, not through the local variable.
            CFeldHelper = cFeldHelper;

            // Fields are processed in registration order, so KE is handled first.
            foreach (var item in cFeldHelper.Felder)
            {
                // Every setter is called with index 0, matching the single occurrence of this
                // record. It receives the field's own registered name, which keeps the lookup
                // consistent even when layouts use different names.
                item.Setter(item.Name, 0);

                // KennungKorrekt is checked after every setter. Once it is false, the constructor
                // returns without reading the remaining fields, and their properties stay null;
                // the object is still created and no exception is thrown.
                if (!KennungKorrekt)
                {
                    return;
                }
            }
        }


        /// <summary>
        /// Reads the AB field, which holds 8 numeric characters in every layout at positions 5-12.
        /// </summary>
        private void SetDatumAbAu(string name, int index)
        {
            DatumAbAu = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Only the "08" and "07" layouts register AE-ERSTTAG, a single numeric character at 13. In
        /// the default layout this setter is never called.
        /// </summary>
        private void SetAeErstattung(string name, int index)
        {
            AeErstattung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Only the default layout registers LETZTAG (13-20), so this property is filled only when
        /// the version is neither "08" nor "07".
        /// </summary>
        private void SetLetztTagAu(string name, int index)
        {
            LetztTagAu = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Reads EGZBIS. It sits at 14-21 in "08" and "07" and at 21-28 in the default layout.
        /// </summary>
        private void SetWeiterGezArbEntgeltBis(string name, int index)
        {
            WeiterGezArbEntgeltBis = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzVergleichNetto(string name, int index)
        {
            KennzVergleichNetto = CFeldHelper.GetFieldValueToString(name, index);
        }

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
        /// Reads the two-character GRUNDBEEND field, at 47-48 in "08" and "07" and at 54-55 in the
        /// default layout.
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
        /// Only "07" (position 68) and the default layout (position 75) register ABM; with "08"
        /// this is never called and KennzAbm stays null.
        /// </summary>
        private void SetKennzAbm(string name, int index)
        {
            KennzAbm = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The four LAG setters fill the last 32 characters before any trailing flag: 68-99 in
        /// "08", 69-100 in "07", 76-107 in the default layout.
        /// </summary>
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

        private void SetLagEnde2(string name, int index)
        {
            LagEnde2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Only the default layout registers MM-KNAPPSCHAFT, its final character at 108.
        /// </summary>
        private void SetMerkmalKnappschaft(string name, int index)
        {
            MerkmalKnappschaft = CFeldHelper.GetFieldValueToString(name, index);
        }


        #region "Properties"
        /// <summary>
        /// Each property holds the exact substring the helper returns for its field. It is null
        /// until its setter runs, and stays null if its field is absent from the chosen layout or
        /// the setter loop stopped early.
        /// </summary>
        public string DatumAbAu { get; private set; }
        public string AeErstattung { get; private set; }
        /// <summary>
        /// Non-null only for the default layout; in the same records AeErstattung stays null,
        /// because the two fields share the space after AB.
        /// </summary>
        public string LetztTagAu { get; private set; }
        public string WeiterGezArbEntgeltBis { get; private set; }
        public string KennzVergleichNetto { get; private set; }
        public string ArbEntgeltBis { get; private set; }
        public string ArbeitsverhEndeAm { get; private set; }
        public string ArbeitsverhEndeZum { get; private set; }
        public string GrundBeend { get; private set; }
        public string PfZuschlag { get; private set; }
        public string ArbzeitMod { get; private set; }
        public string KennzKurzArbeitszeit { get; private set; }
        public string KurzArbeitszeitBeginn { get; private set; }
        public string KurzArbeitszeitEnde { get; private set; }
        /// <summary>
        /// Null for layout "08", which has no ABM field.
        /// </summary>
        public string KennzAbm { get; private set; }
        public string LagBeginn1 { get; private set; }
        public string LagEnde1 { get; private set; }
        public string LagBeginn2 { get; private set; }
        public string LagEnde2 { get; private set; }
        /// <summary>
        /// Set only with the default layout; for "08" and "07" it stays null.
        /// </summary>
        public string MerkmalKnappschaft { get; private set; }
        #endregion
    }
}
