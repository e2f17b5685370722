/*
 * Parses the 13-character DBSO block, which holds an identifier, a one-digit KENNZSTSO flag and
 * the 8-digit ZRBGSO value. It registers the three fields with CFeld and checks the buffer and the
 * layout lengths. It then calls each field's setter in order and stops once KennungKorrekt reads
 * false.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary> Stornierung der Sofortmeldung (DBSO) </summary>
	public class DBSO : BausteinGemeinsam
    {
        #region Konstruktor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="zeile">Zu verwendende Zeile</param>
        /// <param name="offset">Offset</param>
        /// <exception cref="ArgumentException">Gesetzte Datenstruktur ist fehlerhaft bzw.
        /// Puffer für den Datensatz ist leer</exception>
        public DBSO(string zeile, int offset)
        {
            // Set first so the empty-buffer message can name the block.
            SteinTyp = BauSteinTyp.DBSO;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

			// Fixed at 13, which matches ZRBGSO's end position, so the layout check below passes
			// as long as the field table stays unchanged.
			Laenge = 13;
            OffSet = offset;

            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;
            var feldHelper = new CFeld(Zeile, OffSet);

            // Kennung
            feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "KE", SetKennung, BauSteinTyp.Ohne));

            // KENNZSTSO
            feldHelper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "KENNZSTSO", SetStornierung, BauSteinTyp.Ohne));

            // ZRBGSO
            feldHelper.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "ZRBGSO", SetZeitraumBeginn, BauSteinTyp.Ohne));

            // Compares the full line length: any line shorter than 13 characters throws.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(
                    string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                        GetSteinTyp(SteinTyp), Laenge));
            }

            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) +
                                            "\" ist falsch definiert");
            }

            // Assigned before the loop because both setters read through CFeldHelper.
            CFeldHelper = feldHelper;

            foreach (var f in feldHelper.Felder)
            {
                f.Setter(f.Name, 0);
                // If the identifier check fails, Stornierung and ZeitraumBeginn stay null.
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }
        #endregion Konstruktor

        #region Setter

		/// <summary>
		/// Reads the one-character KENNZSTSO field at position 5 as a string.
		/// </summary>
		private void SetStornierung(string name, int index)
		{
			Stornierung = CFeldHelper.GetFieldValueToString(name, index);
		}

		/// <summary>
		/// Reads ZRBGSO, positions 6–13.
		/// </summary>
		private void SetZeitraumBeginn(string name, int index)
		{
			ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
		}
		#endregion Setter

		#region Properties
        /// <summary> Stornierung : 1/Y, 4/N</summary>
		public string Stornierung { get; private set; }

		/// <summary> Beginn des Zeitraums </summary>
		public string ZeitraumBeginn { get; private set; }
		#endregion Properties
	}
}
