/*
 * Parses one fixed-width DBHA text record: the constructor checks the buffer, declares two fields
 * by 1-based character positions (identifier at 1–4, numeric entitlement year at 5–7), confirms
 * the last field ends exactly at the record length, then runs each field's setter in order.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBHA : BausteinGemeinsam
    {
        public DBHA(string zeile, Int32 offset)
        {
            SteinTyp = BauSteinTyp.DBHA;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

            Laenge = 7;
            OffSet = offset;

            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            var cFeld = new CFeld(Zeile, OffSet);
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(5, 7, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "URLAUBSANSPRUCHJAHR", SetUrlaubsAnspruchJahr, BauSteinTyp.Ohne));

            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

            // Catches field layouts that do not end at the record length; here the last field ends
            // at 7, matching Laenge.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

            // Must be assigned before the setter loop, because SetUrlaubsAnspruchJahr reads
            // through CFeldHelper.
            CFeldHelper = cFeld;

            foreach (var item in cFeld.Felder)
            {
                item.Setter(item.Name, 0);

                // The identifier is set first, so an incorrect one leaves the remaining fields
                // unset.
                if (!KennungKorrekt) return;
            }
        }

        private void SetUrlaubsAnspruchJahr(string name, int index)
        {
            UrlaubsAnspruchJahr = CFeldHelper.GetFieldValueToString(name, index);
        }

        #region Property´s
        public string UrlaubsAnspruchJahr { get; private set; }
        #endregion
    }
}
