/*
 * Parses the 20-character DBFU header, then a variable number of DBFUFU entries that follow it in
 * the same line. The header's one-character ANFU field, read through SetAnzahlFu, gives how many
 * entries to build. Each entry is built from the same line; their lengths are summed into
 * LaengeFu, and Anzahl counts them. If KennungKorrekt is false after any header setter, no entries
 * are built.
 */
using System;
using System.Collections.Generic;
using Solratia.svnet.Feld;
using Solratia.svnet.BausteinSub;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Unterstrukturen eines Bausteines ohne ein eigenes Kennung; hier: DBFU
    /// Baustein DBFU: Daten zur Finanzamtsemeldung
    /// </summary>
    public class DBFU : BausteinGemeinsam
    {
        #region fields

        /// <summary>
        /// Datenbereich DBFUFU
        /// </summary>
        public List<DBFUFU> FuDaten;

        #endregion

        public DBFU(string zeile, int offset)
        {
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBFU;
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");

            OffSet = offset;
            MaxAnzahl = 1;
            // Anzahl is raised once per DBFUFU built, so it ends equal to the number of entries in
            // FuDaten.
            Anzahl = 0; //0.. n
            LaengeFu = 0; // wg. Aufaddieren der Feldlaengen durch n Bausteine
            Zeile = zeile;
            FuDaten = new List<DBFUFU>();

            CFeld cFeld = new CFeld(Zeile, OffSet);

            // Laenge covers only the header, which ends with RESERVE at position 20. The entries
            // are not part of it; their total length goes into LaengeFu.
            Laenge = 20;

            // die Kennung muss in jeden Baustein
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe
                , "KE"
                , SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));

            // ANFU
            // Datentyp Anzahl Field: Anzahl = Gesamtzahl der Finanzamtseinzugsstellen in dieser Meldung
            // Bei Zweig 57 mit Nachlassdaten ungleich 1 sonst 0
            cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe
                , "ANFU"
                , SetAnzahlFu, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Reserve
            cFeld.Add(new CFeld.Feld(6, 20, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe
                , "RESERVE"
                , SetReserve, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Pruefung
            if (this.Zeile.Length < this.Laenge)
                throw new ArgumentException(
                    string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            if (this.Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");


            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                feld.Setter(feld.Name, 0);
                // break is used rather than return so the code after the loop still runs. That
                // loop's condition repeats the KennungKorrekt test, so it builds nothing in this
                // case.
                if (KennungKorrekt == false)
                    break;
            }

            // jetzt können n Bausteine folgen => Z.05.5. muss gegen Anz abgeglichen werden
            for (int i = 0; i < this.AnzahlFu && KennungKorrekt; i++)
            {
                // Every entry gets the same start, directly after the header (OffSet + Laenge),
                // together with its index i. For example, with OffSet 100 and ANFU 2, entries 0
                // and 1 both receive 120.
                DBFUFU fu = new DBFUFU(Zeile, this.OffSet + this.Laenge, i);
                FuDaten.Add(fu);
                // Tells a caller how many characters the entries take after the header. For
                // example, two entries of length L give 2L.
                LaengeFu += fu.Laenge;
                this.Anzahl++;
            }
        }

        #region methods

        private void SetAnzahlFu(string name, int index)
        {
            // Read as an int, since this count drives the entry loop in the constructor.
            AnzahlFu = CFeldHelper.GetFieldValueToInt(name, index);
        }
        public int AnzahlFu { get; private set; }
        public int LaengeFu { get; private set; }

        private void SetReserve(string name, int index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Positions 6 to 20 (15 characters), stored as text.
        /// </summary>
        public string Reserve { get; private set; }

        #endregion
    }
}
