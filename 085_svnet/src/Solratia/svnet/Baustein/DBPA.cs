/*
 * Parses a 208-character fixed-width record from a buffer into string properties. The constructor
 * rejects an empty buffer and describes each field in a CFeld table by start, end and width. It
 * then checks the buffer length and that the table ends at 208. Finally it runs each field's
 * setter, which copies that field's text from CFeldHelper into its property, and stops early if
 * KennungKorrekt reads false after any setter.
 */
using Solratia.svnet.Feld;
using System;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Alternative Postanschrift
    /// </summary>
    public class DBPA : BausteinGemeinsam
    {
        /// <summary>
        /// Baustein : Alternative Postanschrift
        /// </summary>
        public DBPA(string zeile, int offset)
        {
            // SteinTyp is set before the empty check so that the exception text can name the
            // record.
            SteinTyp = BauSteinTyp.DBPA;

            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // Laenge is set before the fields are added; the same value is later compared with
            // both the buffer length and the last field's end.
            Laenge = 208;

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            CFeld cFeld = new CFeld(Zeile, OffSet);

            // Positions are 1-based, inclusive and without gaps: 5 to 34 is 30 characters, 95 to
            // 104 is 10, and 205 to 208 closes the record at 208. The ArtTyp values differ per
            // field, but this class itself does not branch on them.
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(5, 34, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NAMEPA1", SetName1, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(35, 64, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAMEPA2", SetName2, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(65, 94, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAMEPA3", SetName3, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(95, 104, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PLZPA", SetPlz, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(105, 138, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ORTPA", SetOrt, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(139, 171, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STRPA", SetStrasse, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(172, 180, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "HNRPA", SetHausNummer, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(181, 190, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PLZPO", SetPlzPostfach, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(191, 200, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "POSTFACH", SetPostfach, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(201, 203, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LDKZPA", SetLaenderKennzeichen, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(204, 204, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZLPA", SetPostAnschriftLoeschen, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(205, 208, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, BauSteinTyp.Ohne));

            // Only a buffer shorter than 208 characters is rejected; extra characters are
            // accepted.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Only the last field's end is compared with Laenge, so adding or widening a field
            // means shrinking RESERVE or changing Laenge as well.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Set before the loop because each setter reads its value through CFeldHelper.
            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Each setter receives its field name and index 0; if KennungKorrekt is false
                // after a call, the constructor returns and the later properties keep their
                // default null.
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) { return; }
            }
        }

        /// <summary>
        /// Every setter here reads the named field at the given index through CFeldHelper and
        /// stores the string; being private, they are reached only through the constructor loop.
        /// </summary>
        private void SetName1(String name, Int32 index)
        {
            Name1 = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Name1 { get; private set; }

        private void SetName2(String name, Int32 index)
        {
            Name2 = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Name2 { get; private set; }

        private void SetName3(String name, Int32 index)
        {
            Name3 = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Name3 { get; private set; }

        private void SetPlz(String name, Int32 index)
        {
            Plz = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Plz { get; private set; }

        private void SetOrt(String name, Int32 index)
        {
            Ort = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Ort { get; private set; }

        private void SetStrasse(String name, Int32 index)
        {
            Strasse = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Strasse { get; private set; }

        private void SetHausNummer(String name, Int32 index)
        {
            HausNummer = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String HausNummer { get; private set; }

        private void SetPlzPostfach(String name, Int32 index)
        {
            PlzPostfach = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String PlzPostfach { get; private set; }

        private void SetPostfach(String name, Int32 index)
        {
            Postfach = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Postfach { get; private set; }

        private void SetLaenderKennzeichen(String name, Int32 index)
        {
            LaenderKennzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String LaenderKennzeichen { get; private set; }

        /// <summary>
        /// KENNZLPA is the single character at position 204, kept exactly as read; this class does
        /// not interpret it.
        /// </summary>
        private void SetPostAnschriftLoeschen(String name, Int32 index)
        {
            PostAnschriftLoeschen = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String PostAnschriftLoeschen { get; private set; }

        private void SetReserve(String name, Int32 index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Reserve { get; private set; }
    }
}
