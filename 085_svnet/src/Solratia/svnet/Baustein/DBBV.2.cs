/*
 * Parses one DBBV block from a fixed-width line with a single layout of 174 characters, with no
 * version choice. The constructor registers nine fields in order, checks the line length and the
 * layout's end position, stores the CFeld in CFeldHelper, and then runs each field's setter. Each
 * setter copies that field's text into a read-only string property, and the loop stops early once
 * KennungKorrekt is false.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBBV : BausteinGemeinsam
    {
        #region DBBV

        public DBBV(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBBV;

            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

            // The 174 here must equal the end of VERW-ZWECK (125 to 174), otherwise the
            // constructor throws its layout error.
            Laenge = 174;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;

            CFeld cField = new CFeld(Zeile, OffSet);

            cField.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
            cField.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ÜBVER", SetUeberwVerrGutschr));
            // VERMO, KTO and BLZ use the obligation kind MussangabeBedingungen, while IBAN, BIC
            // and KTO-INH are Kannangabe.
            cField.Add(new CFeld.Feld(6, 11, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "VERMO", SetVerMonat));
            cField.Add(new CFeld.Feld(12, 21, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KTO", SetKontoNummer));
            cField.Add(new CFeld.Feld(22, 29, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BLZ", SetBankleitzahl));
            cField.Add(new CFeld.Feld(30, 63, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "IBAN", SetIban));
            cField.Add(new CFeld.Feld(64, 74, 11, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BIC", SetBic));
            cField.Add(new CFeld.Feld(75, 124, 50, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KTO-INH", SetKontoInhaber));
            cField.Add(new CFeld.Feld(125, 174, 50, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VERW-ZWECK", SetVerwendungsZweck));

            // A line of 173 characters or fewer is rejected here, before any field value is read.
            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

            if (Laenge != cField.Felder[cField.Felder.Count - 1].StelleBis)
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

            // This must precede the loop, because every setter below reads through CFeldHelper.
            CFeldHelper = cField;

            foreach (CFeld.Feld f in cField.Felder)
            {
                f.Setter(f.Name, 0);

                // When KennungKorrekt turns false, the rest of the fields are skipped and their
                // properties remain null.
                if (!KennungKorrekt)
                    return;
            }
        }

        #endregion DBBV

        void SetUeberwVerrGutschr(string name, int index) { UeberwVerrGutschr = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetVerMonat(string name, int index) { VerMonat = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetKontoNummer(string name, int index) { KontoNummer = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetBankleitzahl(string name, int index) { Bankleitzahl = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetIban(string name, int index) { Iban = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetBic(string name, int index) { Bic = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetKontoInhaber(string name, int index) { KontoInhaber = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetVerwendungsZweck(string name, int index) { VerwendungsZweck = this.CFeldHelper.GetFieldValueToString(name, index); }


        /// <summary>
        /// These are only written by the constructor's setter calls, so they hold the raw field
        /// text from the line.
        /// </summary>
        public string UeberwVerrGutschr { get; private set; }
        public string VerMonat { get; private set; }
        public string KontoNummer { get; private set; }
        public string Bankleitzahl { get; private set; }
        public string Iban { get; private set; }
        public string Bic { get; private set; }
        public string KontoInhaber { get; private set; }
        public string VerwendungsZweck { get; private set; }
    }
}
