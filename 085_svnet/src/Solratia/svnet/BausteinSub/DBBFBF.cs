using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

// ReSharper disable once CheckNamespace
namespace Solratia.svnet.BausteinSub
{
    /// <summary>
    /// Die Klasse beschreibt einen DEÜV-BausteinSub für die Meldesätze 10, 20, 30 und 40
    /// </summary>
    public class DBBFBF : UnterBauStein
    {
        /// <summary>
        /// Bestandsfehlermeldung
        /// </summary>
        public string BestandsFehler { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="zeile">Ein Pufferbereich</param>
        /// <param name="offset">Die Position im Pufferbereich an der der Satz beginnt</param>
        /// <param name="index">Die Position im Pufferbereich an der der Satz beginnt</param>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn der Puffer leer ist</exception>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn der Puffer die Mindestlänge unterschreitet</exception>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn die Länge des Satze falsch definiert wurde</exception>
        public DBBFBF(string zeile, int offset, int index)
        {
            // Sätze---------------------------------------------Muss---------Kann
            // Bestandsfehler                                   DBBF

            // Typ
            this.SteinTyp = UnterBauSteinTyp.DBBF;

            // Prüfungen
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // Anzahl der Sätze
            this.OffSet = offset;
            // The index is zero-based, so CFeld is told to allow index + 1 records; index 2 gives
            // MaxAnzahl 3.
            this.MaxAnzahl = index + 1;
            // Starts at 1 and is raised by the setter only when the read error text is not empty.
            this.Anzahl = 1;
            this.Zeile = zeile;

            var cFeld = new CFeld(this.Zeile, this.OffSet, this.MaxAnzahl);

            // Puffer
            this.Laenge = 72;

            // Fehlersatz
            cFeld.Add(new CFeld.Feld(1, 72, 72, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BF", this.SetBestandsFehler, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Prüfung
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // Prüfung, ob die Länge des Satzes falsch definiert wurde
            if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            this.CFeldHelper = cFeld;

            // SetzeFelder aufrufen
            foreach (var feld in cFeld.Felder)
            {
                // Every field is read for the record at the given index, not for record 0.
                feld.Setter(feld.Name, index);
            }
        }

        private void SetBestandsFehler(string name, int index)
        {
            this.BestandsFehler = this.CFeldHelper.GetFieldValueToString(name, index);

            // A blank error text leaves the count unchanged, so an empty slot does not count as a
            // record.
            if (!string.IsNullOrEmpty(this.BestandsFehler))
            {
                this.Anzahl++;
            }
        }
    }
}
