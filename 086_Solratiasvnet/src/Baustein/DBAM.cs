/*
 * Parses a fixed-width record of 55 characters into Kalenderjahr and Reserve, and turns those
 * properties back into one string. The constructor builds a field table with SetFelder and checks
 * the input against Laenge. It then stores the table in CFeldHelper and runs each field's setter
 * delegate, which reads that field's text through the helper. ToString builds a fresh table from
 * the current property values and joins the fields in layout order.
 */
using System;
using System.Text;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{

    /// <summary>
    /// Vorgangsbausteinkennung
    /// </summary>
    public class DBAM : BausteinGemeinsam
    {
        #region Public Constructors

        /// <summary>
        /// Only SteinTyp is set here, so the string properties of this class stay null until they
        /// are assigned.
        /// </summary>
        public DBAM() { SteinTyp = BauSteinTyp.DBAM; }

        /// <summary>
        /// SteinTyp is set first so that every error message below can name the record type through
        /// GetSteinTyp.
        /// </summary>
        public DBAM(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBAM;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }
            OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            Zeile = zeile;
            Laenge = 55;
            var tHelper = SetFelder();
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }
            // The fields cover positions 1–4, 5–8 and 9–55, which is 4 + 4 + 47 = 55 characters.
            // Only the last StelleBis is compared with Laenge, so changing a width means moving
            // the later positions and Laenge together.
            if (Laenge != tHelper.Felder[tHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(
                    $"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");
            }
            // This must be assigned before the loop, because each setter reads its value through
            // CFeldHelper.
            CFeldHelper = tHelper;
            // Setters run in table order with index 0, the single occurrence allowed by MaxAnzahl
            // 1. Once KennungKorrekt is false after a setter, the remaining fields stay unread.
            foreach (var tFeld in CFeldHelper.Felder)
            {
                tFeld.Setter(tFeld.Name, 0);
                if (!KennungKorrekt)
                {
                    return;
                }
            }
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// Each Feld receives the property value current at this call, which is why ToString builds
        /// the table anew.
        /// </summary>
        private CFeld SetFelder()
        {
            var tHelper = new CFeld(Zeile, OffSet);
            tHelper.Add(new CFeld.Feld(
                1,
                4,
                4,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "KE",
                SetKennung,
                Kennung,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                5,
                8,
                4,
                CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "AFKJ",
                SetKalenderjahr,
                Kalenderjahr,
                BauSteinTyp.Ohne));
            tHelper.Add(new CFeld.Feld(
                9,
                55,
                47,
                CFeld.Feld.DatenTyp.AlphaNumerisch,
                CFeld.Feld.ArtTyp.Mussangabe,
                "RESERVE",
                SetReserve,
                Reserve,
                BauSteinTyp.Ohne));
            return tHelper;
        }

        private void SetKalenderjahr(string name, int index)
        {
            Kalenderjahr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve(string name, int index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// AFKJ bei Antragsfeststellung maßgebendes Kalenderjahr
        /// Pattern : JJJJ
        /// Mussangabe
        /// </summary>
        public string Kalenderjahr
        { get; set; }

        /// <summary>
        /// Reserve
        /// Pattern : X{047}
        /// Mussangabe
        /// </summary>
        public string Reserve
        { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// 	ToString -  erzeugt den String anhand der CFeld-Struktur
        ///                wichtig : setzt das Kennungsfeld anhand dem merker im BausteinTyp neu
        ///                Verhindert, dass die Kennung manuell falsch steht ...
        /// </summary>
        public override string ToString()
        {
            // This runs before SetFelder, so the first field comes from SteinTyp and not from any
            // value already stored in Kennung.
            Kennung = GetSteinTyp(SteinTyp);
            var tHelper = SetFelder();
            var tZeile = new StringBuilder(string.Empty);
            foreach (var Feld in tHelper.Felder)
            {
                tZeile.Append(tHelper.GetFieldValue(Feld.Name, Feld.FieldValue));
            }
            return tZeile.ToString();
        }

        #endregion Public Methods
    }
}
