using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

// ReSharper disable once CheckNamespace
namespace Solratia.svnet.BausteinSub
{
    /// <summary>
    /// Die Klasse beschreibt ein DEÜV-BausteinSub für den Meldesatz 10, 20, 30 und 40
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class DBFRFR : UnterBauStein
    {
        /// <summary>
        /// Freistellung
        /// </summary>
        public string Freistellung { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="zeile">Ein Pufferbereich</param>
        /// <param name="offset">Die Position im Pufferbereich an der der Satz beginnt</param>
        /// <param name="index">Die Position im Pufferbereich an der der Satz beginnt</param>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn der Puffer leer ist</exception>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn der Puffer die Mindestlänge unterschreitet</exception>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn die Länge des Satze falsch definiert wurde</exception>
        public DBFRFR(string zeile, int offset, int index)
        {
            // Typ
            this.SteinTyp = UnterBauSteinTyp.DBFR;

            // Prüfungen
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // Länge des Bausteines
            this.Laenge = 8;

            // Anzahl der Sätze
            this.OffSet = offset;
            // Zero-based index; CFeld gets room for index + 1 records.
            this.MaxAnzahl = index + 1;
            this.Anzahl = 1;
            this.Zeile = zeile;

            var cFeld = new CFeld(this.Zeile, this.OffSet, this.MaxAnzahl); 

            // The field covers the whole 8-character block.
            cFeld.Add(new CFeld.Feld(1, 8, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TAG-nn", this.SetFreistellung, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Prüfung, ob die Länge des Satze falsch definiert wurde
            if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Prüfung
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            this.CFeldHelper = cFeld;

            // SetzeFelder aufrufen
            foreach (var feld in cFeld.Felder)
            {
                // Reads the record at the given index.
                feld.Setter(feld.Name, index);
            }
        }

        private void SetFreistellung(string name, int index)
        {
            this.Freistellung = this.CFeldHelper.GetFieldValueToString(name, index);

            // Zähler erhöhen
            if (!string.IsNullOrEmpty(this.Freistellung))
            {
                this.Anzahl++;
            }
        }
    }
}
