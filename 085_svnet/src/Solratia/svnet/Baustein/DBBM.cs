/*
 * Parses one fixed-width record of 611 characters from a text buffer into string properties. The
 * constructor first validates the buffer. It then builds a CFeld table that gives each field a
 * start position, an end position and a width. Finally it walks that table and calls each entry's
 * private setter, which reads that field's text through CFeldHelper and stores it in the matching
 * property. The layout depends on dsmeVersion: "05" and "06" take a 6-character field out of the
 * reserve area. All values, numeric ones included, are kept as strings.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Bausteinmantel
    /// </summary>
    public class DBBM : BausteinGemeinsam
    {
        /// <summary>
        /// Baustein Bausteinmantel
        /// </summary>
        public DBBM(string zeile, Int32 offset, String dsmeVersion)
        {
            // SteinTyp is set first because every error message below names the record through
            // GetSteinTyp(SteinTyp).
            SteinTyp = BauSteinTyp.DBBM;

            // A null or empty buffer is rejected before any other state is set or any field table
            // is built.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            // The offset and buffer are stored first because the CFeld table on the next lines is
            // built from Zeile and OffSet; MaxAnzahl and Anzahl are both fixed at 1 for this
            // record.
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            CFeld cFeld = new CFeld(Zeile, OffSet);

            // Laenge is the total record width. Positions below are 1-based and inclusive, so
            // width is end minus start plus one; for example 6 to 17 gives 12 for AVSNR. The
            // fields follow one another without gaps, and each entry pairs a field name with the
            // setter that fills its property.
            Laenge = 611;
            // KE is the first entry, so its setter is the first one the loop below calls.
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(6, 17, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AVSNR", SetVersicherungsnummer, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(18, 20, 3, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "APERSGR", SetPersonengruppe, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(21, 22, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AGD", SetAbgabegrund, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(23, 25, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ASASC", SetStaatsangehoerigkeit, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(26, 26, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AKENNZMIDI", SetMidiJob, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(27, 34, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AZRBG", SetZeitraumBeginn, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(35, 42, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AZREN", SetZeitraumEnde, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(43, 48, 6, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AEG", SetEntgelt, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(49, 52, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ABYGR", SetBeitragsgruppe, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(53, 61, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ATTSC", SetTaetigkeit, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AKENNZRK", SetRechtsKr, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AKENNZMF", SetMehrfachBesch, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AZRBG-KV", SetKvBeginn, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(72, 79, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AZREN-KV", SetKvEnde, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(80, 87, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AEZEG", SetEinmalEntg, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(88, 95, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ALFDKV", SetEntgeltKvPv, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(96, 103, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ALFDRV", SetEntgeltRv, BauSteinTyp.Ohne));
            cFeld.Add(new CFeld.Feld(104, 111, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ALFDAV", SetEntgeltAv, BauSteinTyp.Ohne));
            // Versions "05" and "06" add AEGRB at 112 to 117 and shrink the reserve to 118 to 611
            // (6 + 494 = 500 characters). Any other value, null included, keeps the 500-character
            // reserve from 112. Both branches end at 611, which the end-position check below
            // relies on.
            if (dsmeVersion == "05" || dsmeVersion == "06")
            {
                cFeld.Add(new CFeld.Feld(112, 117, 6, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AEGRB", SetEntgeltRentenBerechnung, BauSteinTyp.Ohne));
                cFeld.Add(new CFeld.Feld(118, 611, 494, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, BauSteinTyp.Ohne));
            }
            else
            {
                cFeld.Add(new CFeld.Feld(112, 611, 500, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, BauSteinTyp.Ohne));
            }

            // The buffer must hold at least Laenge characters and a longer buffer passes; for
            // example 600 characters throws here while 700 does not.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Only the last field's end position is compared with Laenge, so in both version
            // branches the table must close at 611.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Every setter reads its value through CFeldHelper, so it has to point at this table
            // before the loop starts.
            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Each setter gets its own field name and index 0 and copies that field's text
                // into its property. After each call KennungKorrekt is checked; once it reads
                // false the constructor returns, and the properties of all later fields stay null.
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) { return; }
            }
        }

        /// <summary>
        /// All setters here share one shape: they look up the named field at the given index
        /// through CFeldHelper and store the resulting string. They are private and are passed to
        /// CFeld.Feld, so within this class they are reached only through the constructor loop.
        /// </summary>
        private void SetStornierung(String name, Int32 index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

		/// <summary>
		/// Every property has a private setter, so its value comes only from parsing the buffer.
		/// </summary>
		public String Stornierung { get; private set; }

        private void SetVersicherungsnummer(String name, Int32 index)
        {
            Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Versicherungsnummer { get; private set; }

        private void SetPersonengruppe(String name, Int32 index)
        {
            Personengruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

		/// <summary>
		/// Declared numeric in the table but still stored as the string GetFieldValueToString
		/// returns.
		/// </summary>
		public String Personengruppe { get; private set; }

        private void SetAbgabegrund(String name, Int32 index)
        {
            Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Abgabegrund { get; private set; }

        private void SetStaatsangehoerigkeit(String name, Int32 index)
        {
            Staatsangehoerigkeit = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Staatsangehoerigkeit { get; private set; }

        private void SetMidiJob(String name, Int32 index)
        {
            MidiJob = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String MidiJob { get; private set; }

        private void SetZeitraumBeginn(String name, Int32 index)
        {
            ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

		/// <summary>
		/// Kept as the 8-character text of a numeric field, not as a date type.
		/// </summary>
		public String ZeitraumBeginn { get; private set; }

        private void SetZeitraumEnde(String name, Int32 index)
        {
            ZeitraumEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String ZeitraumEnde { get; private set; }

        private void SetEntgelt(String name, Int32 index)
        {
            Entgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Entgelt { get; private set; }

        private void SetBeitragsgruppe(String name, Int32 index)
        {
            Beitragsgruppe = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Beitragsgruppe { get; private set; }

        private void SetTaetigkeit(String name, Int32 index)
        {
            Taetigkeit = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Taetigkeit { get; private set; }

        private void SetRechtsKr(String name, Int32 index)
        {
            RechtsKr = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String RechtsKr { get; private set; }

        private void SetMehrfachBesch(String name, Int32 index)
        {
            MehrfachBesch = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String MehrfachBesch { get; private set; }

        private void SetKvBeginn(String name, Int32 index)
        {
            KvBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String KvBeginn { get; private set; }

        private void SetKvEnde(String name, Int32 index)
        {
            KvEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String KvEnde { get; private set; }

        private void SetEinmalEntg(String name, Int32 index)
        {
            EinmalEntg = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String EinmalEntg { get; private set; }

        private void SetEntgeltKvPv(String name, Int32 index)
        {
            EntgeltKvPv = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String EntgeltKvPv { get; private set; }

        private void SetEntgeltRv(String name, Int32 index)
        {
            EntgeltRv = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String EntgeltRv { get; private set; }

        private void SetEntgeltAv(String name, Int32 index)
        {
            EntgeltAv = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String EntgeltAv { get; private set; }

        /// <summary>
        /// Filled only when dsmeVersion is "05" or "06"; for other versions the field is absent
        /// from the table, so its setter is never called and the property stays null.
        /// </summary>
        private void SetEntgeltRentenBerechnung(String name, Int32 index)
        {
            EntgeltRentenBerechnung = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String EntgeltRentenBerechnung { get; private set; }

        /// <summary>
        /// RESERVE spans 118 to 611 or 112 to 611 depending on the version, so its text is 494 or
        /// 500 characters wide.
        /// </summary>
        private void SetReserve(String name, Int32 index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }

		public String Reserve { get; private set; }
    }
}
