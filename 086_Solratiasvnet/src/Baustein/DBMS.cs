using System;
using System.Linq;
using System.Text;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DBMS Satzart
    /// </summary>
    public class DBMS : BausteinGemeinsam
    {
        /// <summary>
        /// Standardconstructor
        /// </summary>
        public DBMS()
        {
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBMS;
        }

        /// <summary>
        /// Baustein für die DBMS Satzart
        /// </summary>
        /// <param name="zeile">Puffer der geparst werden soll</param>
        /// <param name="offset">Position ab der im Puffer ausgewertet werden soll</param>
        public DBMS(string zeile, int offset)
        {
            // Set first because the null-check message uses the block type name.
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBMS;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // 22 must equal StelleBis of the last field, ZREN at 15 to 22.
            Laenge = 22;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            // Zeile must be assigned before SetFelder reads it.
            Zeile = zeile;

            // CFeldHelper als member, um die Bausteinlänge zu überprüfen
            Solratia.svnet.Feld.CFeld CFeldHelper = this.SetFelder();

            // The field table is built before this check, so a short buffer is rejected only after
            // SetFelder; for offset 0 at least 22 characters are needed.
            if (Zeile.Length < OffSet + Laenge)// es kommt auf die Laenge vom Baustein + Offset an
            {
                throw new ArgumentException(
                    string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                    GetSteinTyp(SteinTyp), Laenge)
                );
            }

            // Catches a field table whose last end position no longer matches Laenge.
            if (Laenge != CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // CFeldHelper wird in mehreren Berechnungen verwendet
            this.CFeldHelper = CFeldHelper;

            // KE is read first, so a wrong identifier stops parsing before the flags and dates.
            foreach (Solratia.svnet.Feld.CFeld.Feld curItem in CFeldHelper.Felder)
            {
                curItem.Setter(curItem.Name, 0);
                // Wenn die KEIntern nicht ok ist bekommen wir es
                // ja nicht mit darum hier beenden wir die
                // recours.
                if (!this.KennungKorrekt)
                {
                    // Later properties stay unset; callers must check KennungKorrekt.
                    return;
                }
            }
        }

        /// <summary>
        /// Initialisieren/Überschreiben der CFeld.Felder
        /// </summary>
        /// <returns>Solratia.svnet.Feld.CFeld</returns>
        private Solratia.svnet.Feld.CFeld SetFelder()
        {
            var CFeldHelper = new Solratia.svnet.Feld.CFeld(Zeile, OffSet);

            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, this.Kennung));
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 5, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", this.SetStornierung, this.Stornierung));
            // Same layout as DBMM except position 6, which here is a numeric Sozialausgleich flag
            // instead of an alphanumeric one.
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(6, 6, 1, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "KENNZSOZA", this.SetSozialausgleich, this.Sozialausgleich));
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(7, 14, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", this.SetZeitraumBeginn, this.ZeitraumBeginn));
            CFeldHelper.Add(new Solratia.svnet.Feld.CFeld.Feld(15, 22, 8, Solratia.svnet.Feld.CFeld.Feld.DatenTyp.Numerisch, Solratia.svnet.Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZREN", this.SetZeitraumEnde, this.ZeitraumEnde));

            return CFeldHelper;
        }

        /// <summary>
        /// Stornierung
        /// </summary>
        /// <param name="name">Feldbezeichnung der Kennung</param>
        /// <param name="index">index im Baustein wo es abgelegt werden soll</param>
        private void SetStornierung(string name, int index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Sozialausgleich
        /// </summary>
        /// <param name="name">Feldbezeichnung der Kennung</param>
        /// <param name="index">index im Baustein wo es abgelegt werden soll</param>
        private void SetSozialausgleich(string name, int index)
        {
            Sozialausgleich = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Zeitraum Beginn
        /// </summary>
        /// <param name="name">Feldbezeichnung der Kennung</param>
        /// <param name="index">index im Baustein wo es abgelegt werden soll</param>
        private void SetZeitraumBeginn(string name, int index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Zeitraum Ende
        /// </summary>
        /// <param name="name">Feldbezeichnung der Kennung</param>
        /// <param name="index">index im Baustein wo es abgelegt werden soll</param>
        private void SetZeitraumEnde(string name, int index)
        {
            ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Stornierung
        /// </summary>
        public string Stornierung { get; set; }

        /// <summary>
        /// Sozialausgleich
        /// </summary>
        public string Sozialausgleich { get; set; }

        /// <summary>
        /// Zeitraum Beginn
        /// </summary>
        public string ZeitraumBeginn { get; set; }

        /// <summary>
        /// Zeitraum Ende
        /// </summary>
        public string ZeitraumEnde { get; set; }

        /// <summary>
        /// Gibt den gesamten Baustein als string zurück
        /// </summary>
        /// <returns>kompletter Baustein</returns>
        public override string ToString()
        {
            // Writes the identifier from SteinTyp so default-constructed blocks carry the correct
            // KE.
            Kennung = GetSteinTyp(SteinTyp);
            // Rebuilt so each field takes the current property value, not the values captured when
            // parsing.
            Solratia.svnet.Feld.CFeld CFeldHelper = this.SetFelder();
            StringBuilder SB = new StringBuilder(string.Empty);

            foreach (Feld.CFeld.Feld Curitem in CFeldHelper.Felder)
            {
                SB.Append(CFeldHelper.GetFieldValue(Curitem.Name, Curitem.FieldValue));
            }
            return SB.ToString();
        }
    }
}
