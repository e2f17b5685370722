/*
 * Parses one fixed-width section of a text line, 321 characters long and starting at a given
 * offset, into contact-person and address strings. The constructor registers thirteen field
 * definitions in a CFeld helper, each with its start and end position, length, data type,
 * requirement kind, name and a setter delegate. It then checks the line length and that the last
 * field ends exactly at Laenge, and stores the helper. Finally it calls the setters in
 * registration order until KennungKorrekt turns false, and each setter copies its field's text
 * into a property. The inherited members SteinTyp, Laenge, OffSet, Zeile, CFeldHelper and
 * KennungKorrekt carry the state between these steps.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Baustein Ansprechpartner und Anschrift
    /// </summary>
    public class DBAA : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Eine Zeile aus der Quelle</param>
        /// <param name="offset">Die Offset im der Zeile</param>
        public DBAA(string zeile, int offset)
        {
            // SteinTyp is set before the empty-line check so that the exception message can
            // already name the block type through GetSteinTyp.
            this.SteinTyp = BauSteinTyp.DBAA;
            // A null or empty line throws here, before any helper is built.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }
            // The value 321 does two jobs: it is the minimum number of characters needed from
            // OffSet on, and it must equal the end position of the last registered field, NRB at
            // 313 to 321.
            this.Laenge = 321;
            this.OffSet = offset;
            // There is a single occurrence of this block, so the setter loop below passes index 0
            // for every field.
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;

            // CFeldHelper selbst aufbauen
            CFeld cFeldHelper = new CFeld(this.Zeile, this.OffSet);
            // The positions are 1-based and inclusive, and the third argument is end minus start
            // plus one. For example, NAME-AP runs from 6 to 35, which gives 30. The entries are
            // contiguous, with each one starting one past the previous end. The setters later run
            // in this order, so KE is read first.
            cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(this.SetKennung), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ANR-AP", new CFeld.Feld.SetValue(this.SetGeschlechtAnsprechPartner), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(6, 35, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME-AP", new CFeld.Feld.SetValue(this.SetNameAnsprechPartner), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(36, 55, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "TEL-AP", new CFeld.Feld.SetValue(this.SetTelefonAnsprechPartner), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(56, 75, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "FAX-AP", new CFeld.Feld.SetValue(this.SetFaxAnsprechPartner), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(76, 145, 70, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "EMAIL-AP", new CFeld.Feld.SetValue(this.SetEmailAnsprechPartner), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(146, 175, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "NABE1", new CFeld.Feld.SetValue(this.SetName1), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(176, 205, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "NABE2", new CFeld.Feld.SetValue(this.SetName2), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(206, 235, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "NABE3", new CFeld.Feld.SetValue(this.SetName3), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(236, 245, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "PLZB", new CFeld.Feld.SetValue(this.SetPlz), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(246, 279, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "ORTB", new CFeld.Feld.SetValue(this.SetOrt), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(280, 312, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "STRB", new CFeld.Feld.SetValue(this.SetStrasse), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(313, 321, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "NRB", new CFeld.Feld.SetValue(this.SetHausNr), BauSteinTyp.Ohne));

            // muss ausreichend groß sein !
            if (this.Zeile.Length < this.OffSet + this.Laenge)
            {
                // Lines shorter than offset plus 321 characters are rejected before any field is parsed. Extra
                // characters beyond offset plus 321 are ignored.
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!"
                                                          , GetSteinTyp(this.SteinTyp)
                                                          , this.Laenge));
            }
            // This compares Laenge with the StelleBis of the last added entry. If a field is
            // appended after NRB, or 321 is changed in only one of the two places, the constructor
            // throws here.
            if (this.Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Helper übernehmen
            this.CFeldHelper = cFeldHelper;
            // The helper is assigned just above because every setter reads through
            // this.CFeldHelper. Running the loop before that assignment would leave the setters
            // without a helper.
            foreach (CFeld.Feld f in cFeldHelper.Felder)
            {
                // alle setter iterieren
                f.Setter(f.Name, 0);

                // abbrechen, falls ein fehler aufgetreten ist
                if (!this.KennungKorrekt)
                {
                    // Once KennungKorrekt is false, no further setters run, and their properties
                    // keep their default value of null.
                    break;
                }
            }
        }

        /// <summary>
        /// Each Set method is handed to one Feld as its SetValue delegate and runs once from the
        /// constructor loop. It stores the string that GetFieldValueToString returns for the given
        /// field name and index.
        /// </summary>
        private void SetGeschlechtAnsprechPartner(string name, int index)
        {
            this.GeschlechtAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNameAnsprechPartner(string name, int index)
        {
            this.NameAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTelefonAnsprechPartner(string name, int index)
        {
            this.TelefonAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFaxAnsprechPartner(string name, int index)
        {
            this.FaxAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEmailAnsprechPartner(string name, int index)
        {
            this.EmailAnsprechPartner = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName1(string name, int index)
        {
            this.Name1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName2(string name, int index)
        {
            this.Name2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName3(string name, int index)
        {
            this.Name3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPlz(string name, int index)
        {
            this.Plz = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrt(string name, int index)
        {
            this.Ort = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetStrasse(string name, int index)
        {
            this.Strasse = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHausNr(string name, int index)
        {
            this.HausNr = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Anrede des Ansprechpartners
        /// </summary>
        public string GeschlechtAnsprechPartner { get; private set; }

        /// <summary>
        /// Name des Ansprechpartners
        /// </summary>
        public string NameAnsprechPartner { get; private set; }

        /// <summary>
        /// Telefonnummer des Ansprechpartners
        /// </summary>
        public string TelefonAnsprechPartner { get; private set; }

        /// <summary>
        /// Faxnummer des Ansprechpartners
        /// </summary>
        public string FaxAnsprechPartner { get; private set; }

        /// <summary>
        /// Filled from EMAIL-AP, positions 76 to 145, 70 characters, registered as Kannangabe.
        /// </summary>
        public string EmailAnsprechPartner { get; private set; }

        /// <summary>
        /// Filled from NABE1, positions 146 to 175, 30 characters.
        /// </summary>
        public string Name1 { get; private set; }

        /// <summary>
        /// Filled from NABE2, positions 176 to 205, 30 characters.
        /// </summary>
        public string Name2 { get; private set; }

        /// <summary>
        /// Filled from NABE3, positions 206 to 235, 30 characters.
        /// </summary>
        public string Name3 { get; private set; }

        /// <summary>
        /// Postleitzahl
        /// </summary>
        public string Plz { get; private set; }

        /// <summary>
        /// Ort
        /// </summary>
        public string Ort { get; private set; }

        /// <summary>
        /// Filled from STRB, positions 280 to 312, 33 characters.
        /// </summary>
        public string Strasse { get; private set; }

        /// <summary>
        /// Filled from NRB, positions 313 to 321, 9 characters; it is the last field, and its end
        /// must match Laenge.
        /// </summary>
        public string HausNr { get; private set; }
    }
}
