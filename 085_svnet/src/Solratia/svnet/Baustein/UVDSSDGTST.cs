/*
 * Parses one 89-character fixed-width entry, selected by a caller-supplied index, into five string
 * properties. The constructor builds a CFeld table of five contiguous fields and checks the buffer
 * length. It also checks that the table ends at 89. It then calls every field's setter with the
 * caller's index, and each setter copies that field's text from CFeldHelper into its property.
 */
using Solratia.svnet.Feld;
using System;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Unfallversicherungsdaten: Betriebsnummer für Gefahrtarifstelle
    /// </summary>
    public class UVDSSDGTST : BausteinGemeinsam
    {
        /// <summary>
        /// Baustein : UVDSSDGTST
        /// </summary>
        public UVDSSDGTST(String zeile, Int32 offset, Int32 index)
        {
            // There is no separate empty-buffer check; the buffer's size is first tested by the
            // length check after the table is built.
            SteinTyp = BauSteinTyp.UVGTST;

            OffSet = offset;
            // MaxAnzahl is derived from the caller's index, so index 2 gives MaxAnzahl 3, while
            // Anzahl stays 1 for this single entry.
            MaxAnzahl = index + 1;
            Anzahl = 1;
            Zeile = zeile;

            Laenge = 89;

            CFeld cFeld = new CFeld(Zeile, OffSet);

            // Fields run 1 to 15, 16 to 23, 24 to 73, 74 to 81 and 82 to 89 (widths 15, 8, 50, 8,
            // 8), ending exactly at Laenge; this table has no KE field.
            cFeld.Add(new CFeld.Feld(1, 15, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRGTnn", SetBnrGtSt, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GTSTnn", SetGefahrtarifStelle, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(24, 73, 50, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GTSTNAMEnn", SetGtStName, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(74, 81, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GTSTVONnn", SetGueltigVon, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(82, 89, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GTSTBISnn", SetGueltigBis, BauSteinTyp.Ohne));

            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            CFeldHelper = cFeld;
            // Every setter runs with the given index rather than 0, and there is no KennungKorrekt
            // check, so all five properties are filled unless a call throws.
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                feld.Setter(feld.Name, index);
            }
        }

        private void SetBnrGtSt(String name, Int32 index)
        {
            BnrGtSt = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String BnrGtSt { get; private set; }

        private void SetGefahrtarifStelle(String name, Int32 index)
        {
            GefahrtarifStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String GefahrtarifStelle { get; private set; }

        private void SetGtStName(String name, Int32 index)
        {
            GtStName = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String GtStName { get; private set; }

        private void SetGueltigVon(String name, Int32 index)
        {
            GueltigVon = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String GueltigVon { get; private set; }

        private void SetGueltigBis(String name, Int32 index)
        {
            GueltigBis = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String GueltigBis { get; private set; }
    }
}
