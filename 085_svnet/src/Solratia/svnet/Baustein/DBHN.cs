using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

// ReSharper disable once CheckNamespace
namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Die Klasse beschreibt einen DEÜV-Baustein für die Entgeltmeldung (Heimarbeiter)
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class DBHN : BausteinGemeinsam
    {
        /// <summary>
        /// Tag der Ausgabe
        /// </summary>
        public string TagDerAusgabe { get; private set; }

        /// <summary>
        /// Tag der Ablieferung
        /// </summary>
        public string TagDerAblieferung { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="zeile">Ein Pufferbereich</param>
        /// <param name="offset">Die Position im Pufferbereich an der der Satz beginnt</param>
        /// <param name="versionsNrAlg">Die Versionsnummer des Algorithmusbausteins (02/03 = HAB03)</param>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn der Puffer leer ist</exception>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn der Puffer die Mindestlänge unterschreitet</exception>
        /// <exception cref="System.ArgumentException">Wird ausgeworfen wenn die Länge des Satze falsch definiert wurde</exception>
        public DBHN(string zeile, int offset, string versionsNrAlg)
        {
            // Sätze---------------------------------------------Muss---------Kann
            // Tag der Ausgabe                                  DBHN           HAB02
            // Tag der Ablieferung                              DBHN           HAB03

            // Typ
            this.SteinTyp = BauSteinTyp.DBHN;

            // Prüfung
            if (string.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;

            // The field list is built before the length checks so that the last field's end
            // position can be compared with Laenge.
            var cFeld = new CFeld(this.Zeile, this.OffSet);

            // Versionsnummer des Algorithmusbausteins (02/03 = HAB03)
            if (versionsNrAlg != null && (versionsNrAlg == "02" || versionsNrAlg == "03"))
            {
                // With algorithm version "02" or "03" the two dates are 8 characters each, giving
                // 4 + 8 + 8 = 20.
                this.Laenge = 20;

                cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BauSteinTyp.Ohne));
                cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "HEIMARBAUSG", this.SetTagDerAusgabe, BauSteinTyp.Ohne));
                cFeld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "HEIMARBABL", this.SetTagDerAblieferung, BauSteinTyp.Ohne));
            }
            else
            {
                // Any other version, including null, uses 40-character date fields: 4 + 40 + 40 =
                // 84.
                this.Laenge = 84;

                cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BauSteinTyp.Ohne));
                cFeld.Add(new CFeld.Feld(5, 44, 40, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "HEIMARBAUSG", this.SetTagDerAusgabe, BauSteinTyp.Ohne));
                cFeld.Add(new CFeld.Feld(45, 84, 40, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "HEIMARBABL", this.SetTagDerAblieferung, BauSteinTyp.Ohne));
            }

            // Checked against the whole buffer length, not against the part after the offset.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // Prüfung, ob die Länge des Satze falsch definiert wurde
            if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Must be assigned before the setters run, because each setter reads through
            // CFeldHelper.
            this.CFeldHelper = cFeld;

            // SetzeFelder aufrufen
            foreach (var feld in cFeld.Felder)
            {
                // This block always reads record 0, since it has a single occurrence (MaxAnzahl
                // and Anzahl are 1).
                feld.Setter(feld.Name, 0);

                // The identifier field comes first, so a wrong identifier stops parsing before the
                // date fields are read.
                if (!this.KennungKorrekt)
                {
                    return;
                }
            }
        }

        private void SetTagDerAusgabe(string name, int index)
        {
            this.TagDerAusgabe = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTagDerAblieferung(string name, int index)
        {
            this.TagDerAblieferung = this.CFeldHelper.GetFieldValueToString(name, index);
        }
    }
}
