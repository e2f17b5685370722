using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

// ReSharper disable once CheckNamespace
namespace Solratia.svnet.BausteinSub
{
    /// <summary>
    /// Die Klasse beschreibt ein DEÜV-BausteinSub für den Meldesatz 10, 20, 30 und 40
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class DBVOAU : UnterBauStein
    {
        /// <summary>
        /// Beginn der Arbeitsunfähigkeit
        /// </summary>
        public string BeginnAu { get; private set; }

        /// <summary>
        /// Ende der Arbeitsunfähigkeit
        /// </summary>
        public string EndeAu { get; private set; }

        /// <summary>
        /// Arbeitsunfähigkeit ohne oder mit Entgeltfortzahlung
        /// </summary>
        public string ArbeitsUnfaehigkeit { get; private set; }

        /// <summary>
        /// Zeitraum der Freistellung
        /// </summary>
        public string TeilBeginn { get; private set; }

        /// <summary>
        /// Zeitraum der Freistellung
        /// </summary>
        public string TeilEnde { get; private set; }

        /// <summary>
        /// Schlüssel Freistellung/AU
        /// </summary>
        public string KennzAu { get; private set; }

        /// <summary>
        /// Beginn des Freistellungszeitraums
        /// </summary>
        public string TeilAuBeginn { get; private set; }

        /// <summary>
        /// Ende des Freistellungszeitraums
        /// </summary>
        public string TeilAuEnde { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="zeile">Ein Pufferbereich</param>
        /// <param name="offset">Die Position im Pufferbereich an der der Satz beginnt</param>
        /// <param name="index">Die Position im Pufferbereich an der der Satz beginnt</param>
        /// <param name="dslwVersion">Versionsnummer der Tarifvereinbarung (09 und 10 mit erweiterten Feldern)</param>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn der Puffer leer ist</exception>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn der Puffer die Mindestlänge unterschreitet</exception>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn die Länge des Satze falsch definiert wurde</exception>
        public DBVOAU(string zeile, int offset, int index, string dslwVersion)
        {
            // Typ
            this.SteinTyp = UnterBauSteinTyp.DBVO;

            // Prüfungen
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // Länge des Bausteines
            if (dslwVersion != null && (dslwVersion == "09" || dslwVersion == "10"))
            {
                this.Laenge = 50;
            }
            else
            {
                this.Laenge = 33;
            }

            // Anzahl der Sätze
            this.OffSet = offset;
            this.MaxAnzahl = index + 1;
            this.Anzahl = 0;
            this.Zeile = zeile;

            var cFeld = new CFeld(this.Zeile, this.OffSet, this.MaxAnzahl);

            cFeld.Add(new CFeld.Feld(1, 8, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGINN-AU", this.SetBeginnAu, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(9, 16, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-AU", this.SetEndeAu, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(17, 17, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KZ-NACHWEIS", this.SetArbeitsUnfaehigkeit, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(18, 25, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEIL-NACHWEISAU-BEGINN", this.SetTeilBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(26, 33, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEIL-NACHWEISAU-ENDE", this.SetTeilEnde, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Versionsnummer der veränderten Metasprache bzw. Tarifvereinbarungen
            if (dslwVersion != null && (dslwVersion == "09" || dslwVersion == "10"))
            {
                // These three fields exist only in the extended layout, so for other versions
                // KennzAu, TeilAuBeginn and TeilAuEnde stay null.
                cFeld.Add(new CFeld.Feld(34, 34, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KZ-AU-nn", this.SetKennzAu, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new CFeld.Feld(35, 42, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "TEIL-ANR-AUBEGINN-nn", this.SetTeilAuBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
                cFeld.Add(new CFeld.Feld(43, 50, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "TEIL-ANR-AUENDE-nn", this.SetTeilAuEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
            }

            // Prüfung
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // Prüfung, ob die Länge des Satze falsch definiert wurde
            if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Assigned before the setters, which read through CFeldHelper.
            this.CFeldHelper = cFeld;

            // SetzeFelder aufrufen
            foreach (var feld in cFeld.Felder)
            {
                feld.Setter(feld.Name, index);
            }
        }

        private void SetBeginnAu(string name, int index)
        {
            this.BeginnAu = this.CFeldHelper.GetFieldValueToString(name, index);

            // Only the start of incapacity counts a record; an empty start is not counted.
            if (!string.IsNullOrEmpty(this.BeginnAu))
            {
                this.Anzahl++;
            }
        }

        private void SetEndeAu(string name, int index)
        {
            this.EndeAu = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitsUnfaehigkeit(string name, int index)
        {
            this.ArbeitsUnfaehigkeit = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTeilBeginn(string name, int index)
        {
            this.TeilBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTeilEnde(string name, int index)
        {
            this.TeilEnde = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKennzAu(string name, int index)
        {
            this.KennzAu = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTeilAuBeginn(string name, int index)
        {
            this.TeilAuBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTeilAuEnde(string name, int index)
        {
            this.TeilAuEnde = this.CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
