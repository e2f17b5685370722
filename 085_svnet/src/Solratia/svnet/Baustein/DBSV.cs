/*
 * Parses the 5-character DBSV block: a 4-character identifier followed by the one-character
 * KENNZSVA field. Its constructor registers both fields, checks the buffer and the layout lengths,
 * and then calls each setter in order. The loop stops if KennungKorrekt reads false.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary> SV-Ausweis (DBSV) </summary>
	public class DBSV : BausteinGemeinsam
    {
        #region Konstruktor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="zeile">Zu verwendende Zeile</param>
        /// <param name="offset">Offset</param>
        /// <exception cref="ArgumentException">Gesetzte Datenstruktur ist fehlerhaft bzw.
        /// Puffer für den Datensatz ist leer</exception>
        public DBSV(string zeile, int offset)
        {
            // Set first so the empty-buffer message names the block.
            SteinTyp = BauSteinTyp.DBSV;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

			// 5 equals KENNZSVA's end position, which the layout check below requires.
			Laenge = 5;
            OffSet = offset;

            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;
            var feldHelper = new CFeld(Zeile, OffSet);

            // Kennung
            feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "KE", SetKennung, BauSteinTyp.Ohne));

            // KENNZSVA
            feldHelper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "KENNZSVA", SetSvAusweisErstellen, BauSteinTyp.Ohne));

            // Any line shorter than 5 characters throws here.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(
                    string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                        GetSteinTyp(SteinTyp), Laenge));
            }

            // Only the last field's end is compared: KENNZSVA ends at 5.
            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) +
                                            "\" ist falsch definiert");
            }

            CFeldHelper = feldHelper;

            foreach (var f in feldHelper.Felder)
            {
                // Each setter runs with occurrence index 0, since the block occurs once.
                f.Setter(f.Name, 0);
                if (!KennungKorrekt)
                {
                    // Skipping after a failed identifier leaves SvAusweisErstellen null.
                    break;
                }
            }
        }

        #endregion Konstruktor

        #region Setter

        /// <summary>
        /// Reads KENNZSVA at position 5; it is registered as alphanumeric, unlike DBSO's numeric
        /// flag.
        /// </summary>
        private void SetSvAusweisErstellen(string name, int index)
        {
            SvAusweisErstellen = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion Setter

        #region Properties
        
        /// <summary> Kennzeichen SV-Ausweis :1/Ja, 4/N</summary>
        public string SvAusweisErstellen { get; private set; }
        #endregion Properties
    }
}
