using System;
using System.Linq;
using System.Text;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Datei-Bankverbindungsbaustein
    /// </summary>
    public class DBBV : BausteinGemeinsam
    {
        /// <summary>
        /// Konstructor 1: Mit den Baustein ermitteln, ohne Daten mit zugeben.
        /// </summary>
        public DBBV()
        {
            // Only the block type is set here; fields stay null until assigned, and ToString fills
            // in Kennung itself.
            SteinTyp = BauSteinTyp.DBBV;
        }

        /// <summary>
        /// Konstructor 2: Mit den Baustein ermitteln, mit Daten mitgeben.
        /// </summary>
        /// <param name="zeile">Ausgelesene Daten des aktualisierten SEDOX-Stein</param>
        /// <param name="offset">On der Line  kommentz die Stelle</param>
        public DBBV(string zeile, int offset)
        {
            // The type must be set before the empty check so the error message can name the block.
            SteinTyp = BauSteinTyp.DBBV;
            // Der Puffer darf nicht leer sein.
            if (string.IsNullOrEmpty(zeile) == true)
            {
                // Null and empty buffers are both rejected here, before any field table is built
                // from them.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            // Länge vom Baustein
            Laenge = 174;
            // OffSet zu SetWork
            OffSet = offset;
            // Baustein Höchst-Anzahl Vorkommen im Bereich
            MaxAnzahl = 1;
            // Baustein Anzahl Vorkommen im Bereich
            Anzahl = 1;
            Zeile = zeile;
            // The field table is built before the length checks because the second check needs its
            // last field; building it does not read the buffer yet.
            CFeld cFeld = SetFelder();
            // Der Puffer darf nicht kleiner als die Länge sein
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }
            // Prüfung gegen die Stellen der Felder
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }
            // The setters read through CFeldHelper, so it must be assigned before the loop below
            // runs.
            CFeldHelper = cFeld;
            // Alle Felder vom Baustein aus dem Zeile/Puffer holen und setzen der Variablen mit den Werten 
            // des Baustein.
            foreach (CFeld.Feld item in cFeld.Felder)
            {
                // Index 0 is always passed because each field occurs only once in this block.
                item.Setter(item.Name, 0);
                // Once KennungKorrekt is false after a setter, the remaining fields stay unset and
                // the constructor returns without throwing.
                if (KennungKorrekt == false)
                {
                    return;
                }
            }
        }


        // Gesamte Felder vom Baustein mit (Stelle von, Stelle bis, Daten-Typ, Art, Namen, Konvertierung
        // auf eigene Membervariable ) Setzen
        private CFeld SetFelder()
        {
            // Each Feld takes start position, end position, width, data type, kind, name, setter,
            // current property value and a sub-block type. Positions are 1-based and inclusive, so
            // width = end - start + 1. For example, 12..21 gives 10.
            CFeld CFeldK = new CFeld(Zeile, OffSet);

            // Fields must stay contiguous and in ascending order, because ToString concatenates
            // them in exactly this order.
            CFeldK.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "KE", SetKennung, Kennung, BauSteinTyp.Ohne));

            CFeldK.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ÜBVER",
                SetUeberwVerrGutschr, UeberwVerrGutschr, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(6, 11, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                "VERMO", SetVerMonat, VerMonat, BauSteinTyp.Ohne));
            CFeldK.Add(
                new CFeld.Feld(12, 21, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen,
                    "KTO", SetKontoNummer, KontoNummer, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(22, 29, 8, CFeld.Feld.DatenTyp.Numerisch,
                CFeld.Feld.ArtTyp.MussangabeBedingungen, "BLZ", SetBankleitzahl, Bankleitzahl, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(30, 63, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                "IBAN", SetIban, Iban, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(64, 74, 11, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                "BIC", SetBic, Bic, BauSteinTyp.Ohne));
            CFeldK.Add(new CFeld.Feld(75, 124, 50, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                "KTO-INH", SetKontoInhaber, KontoInhaber, BauSteinTyp.Ohne));
            // This last field ends at 174, which is the value checked against Laenge.
            CFeldK.Add(new CFeld.Feld(125, 174, 50, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe,
                "VERW-ZWECK", SetVerwendungsZweck, VerwendungsZweck, BauSteinTyp.Ohne));

            return CFeldK;
        }

        // Die Setter
        private void SetUeberwVerrGutschr(string name, int index)
        {
            UeberwVerrGutschr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVerMonat(string name, int index)
        {
            VerMonat = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKontoNummer(string name, int index)
        {
            KontoNummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBankleitzahl(string name, int index)
        {
            Bankleitzahl = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetIban(string name, int index)
        {
            Iban = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBic(string name, int index)
        {
            Bic = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKontoInhaber(string name, int index)
        {
            KontoInhaber = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVerwendungsZweck(string name, int index)
        {
            VerwendungsZweck = CFeldHelper.GetFieldValueToString(name, index);
        }

        #region Eigenschaften

        // Felder vom Baustein werden mit Properties versorgt
        /// <inheritdoc />
        public string UeberwVerrGutschr { get; set; }

        /// <inheritdoc />
        public string VerMonat { get; set; }

        /// <inheritdoc />
        public string KontoNummer { get; set; }

        /// <inheritdoc />
        public string Bankleitzahl { get; set; }

        /// <inheritdoc />
        public string Iban { get; set; }

        /// <inheritdoc />
        public string Bic { get; set; }

        /// <inheritdoc />
        public string KontoInhaber { get; set; }

        /// <inheritdoc />
        public string VerwendungsZweck { get; set; }

        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            // Kennung is set from the block type before the table is rebuilt, because each Feld
            // takes the property value current at the time it is built.
            Kennung = GetSteinTyp(SteinTyp);

            // The table is rebuilt rather than reusing CFeldHelper, so values assigned to
            // properties after parsing are written out.
            CFeld CFeldK = SetFelder();

            StringBuilder Pffr = new StringBuilder(string.Empty);
            foreach (CFeld.Feld Obj in CFeldK.Felder)
            {
                // Each value is formatted by CFeld to its field's width; the output is the fields
                // joined in table order.
                Pffr.Append(CFeldK.GetFieldValue(Obj.Name, Obj.FieldValue));
            }
            return Pffr.ToString();
        }
    }
}
