/*
 * Splits one fixed-width block of at least 174 characters into nine fields and exposes eight of
 * them as string properties. The constructor checks the buffer, registers each field's position in
 * a CFeld helper, stores that helper in CFeldHelper and then calls every field's setter in
 * position order. Each setter reads its field back from the helper as a string, by name at index
 * 0. Reading stops after the first setter that leaves KennungKorrekt false.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein {
    public class DBBV : BausteinGemeinsam {
        public DBBV(string zeile, int offset) {
            // The type is set first so that every error message below can name the block through
            // GetSteinTyp.
            SteinTyp = BauSteinTyp.DBBV;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException("Der Puffer für den \"" +  GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");

            Laenge = 174;
            OffSet = offset;
            // The block is read once per instance, so the count and the maximum are both 1.
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            CFeld helper = new CFeld(Zeile, OffSet);
            // Positions are 1-based and inclusive, with the length given too, e.g. 6 to 11 is 6
            // characters; the nine fields follow each other without gaps from 1 to 174.
            helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE",                   SetKennung,
                                    BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ÜBVER",             SetUeberwVerrGutschr,
                                    BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(6, 11, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VERMO", SetVerMonat,
                                    BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(12, 21, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KTO", SetKontoNummer,
                                    BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(22, 29, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BLZ", SetBankleitzahl,
                                    BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(30, 63, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "IBAN", SetIban,
                                    BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(64, 74, 11, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BIC", SetBic,
                                    BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(75, 124, 50, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KTO-INH", SetKontoInhaber,
                                    BauSteinTyp.Ohne));
            // The last field ends at Laenge: 125 + 50 - 1 = 174.
            helper.Add(new CFeld.Feld(125, Laenge, 50, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VERW-ZWECK", SetVerwendungsZweck,
                                    BauSteinTyp.Ohne));

            // Checked only after the fields are defined; a longer buffer passes, so this enforces
            // a minimum length only.
            if (Zeile.Length < Laenge)
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");

            // Throws when the end of the last field differs from Laenge, keeping the field table
            // and the block length in step.
            if (Laenge != helper.Felder[helper.Felder.Count - 1].StelleBis)
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            // Must be assigned before the loop, because every setter reads through CFeldHelper.
            CFeldHelper = helper;
            foreach (var feld in helper.Felder) {
                feld.Setter(feld.Name, 0);
                // Checked after each setter, starting with the one for KE; once it is false, the
                // remaining properties keep their default null.
                if (!KennungKorrekt)
                    break;
            }
        }

        /// <summary>
        /// Every setter has the (name, index) signature the field table expects and copies that
        /// field's text into its property.
        /// </summary>
        private void SetUeberwVerrGutschr(string name, int index) {
            UeberwVerrGutschr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVerMonat(string name, int index) {
            VerMonat = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKontoNummer(string name, int index) {
            KontoNummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBankleitzahl(string name, int index) {
            Bankleitzahl = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetIban(string name, int index) {
            Iban = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBic(string name, int index) {
            Bic = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKontoInhaber(string name, int index) {
            KontoInhaber = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVerwendungsZweck(string name, int index) {
            VerwendungsZweck = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Set only by the constructor's setter loop; a property stays null if the loop stopped
        /// before its field.
        /// </summary>
        public string UeberwVerrGutschr { get;   private set; }
        public string VerMonat          { get; private set; }
        public string KontoNummer       { get; private set; }
        public string Bankleitzahl      { get; private set; }
        public string Iban              { get; private set; }
        public string Bic               { get; private set; }
        public string KontoInhaber      { get; private set; }
        public string VerwendungsZweck  { get; private set; }
    }
}
