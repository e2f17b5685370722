/*
 * Parses one fixed-width record line into this block's values. The constructor rejects an empty
 * line and defines a field layout of an identifier field and a numeric field. It then checks the
 * line length and the layout's end against the expected length. Finally it runs each field's
 * setter in turn, and the setters read their text through the shared field helper.
 */
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    public class DBHA : BausteinGemeinsam
    {
        #region Constructors

        public DBHA(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBHA;

            // Prüfung ob ein gültiger Satz übermittelt wurde
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            Laenge = 7;
            OffSet = offset;

            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            CFeld cF = new CFeld(Zeile, OffSet);
            cF.Add(new CFeld.Feld(id:1, stelleFrom : 4, stelleTo : 4, datenTyp : CFeld.Feld.DatenTyp.AlphaNumerisch, artTyp : CFeld.Feld.ArtTyp.Mussangabe, name:"KE", setter : new CFeld.Feld.SetValue(SetKennung), steinTyp : BausteinGemeinsam.BauSteinTyp.Ohne));
            cF.Add(new CFeld.Feld(5, 7, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "URLAUBSANSPRUCHJAHR", new CFeld.Feld.SetValue(SetUrlaubsAnspruchJahr), BausteinGemeinsam.BauSteinTyp.Ohne));
            // Prüfung der übergebenen Länge
            if (Zeile.Length < Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            if (Laenge != cF.Felder[cF.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Must be assigned before the setter loop, because SetUrlaubsAnspruchJahr reads values
            // through CFeldHelper.
            CFeldHelper = cF;

            foreach (CFeld.Feld f in CFeldHelper.Felder)
            {
                // Index 0 is passed because MaxAnzahl and Anzahl allow only one occurrence of this
                // block.
                f.Setter(f.Name, 0);
                // When the identifier field fails its check, later fields are not set, so
                // UrlaubsAnspruchJahr stays null.
                if (!KennungKorrekt) return;
            }
        }
        #endregion
        #region Methods
        
        private void SetUrlaubsAnspruchJahr(string name, int index)
        {
            UrlaubsAnspruchJahr = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
        #region Properties

        public string UrlaubsAnspruchJahr { get; private set; }

        #endregion        
    }
}
