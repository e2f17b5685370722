/*
 * Parses the fixed-width DBAP block of a record line into contact-person and address strings. The
 * constructor registers thirteen field definitions on a CFeld helper. Each definition holds a
 * 1-based start and end position, a length, a data type, a requirement kind, a field name and a
 * private setter delegate. The constructor then checks the layout and calls every setter in the
 * order the fields were added. Each setter reads its value back through CFeldHelper by field name
 * and index and stores it in a property with a private setter, so the properties are filled only
 * during construction. Reading stops early when KennungKorrekt turns false, which leaves the later
 * properties null.
 */
using Solratia.svnet.Feld;
using System;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Unterstrukturen eines Bausteines ohne ein eigenes Kennung; hier: DBAP
    /// Baustein DBAP: Ansprechpartner
    /// </summary>
    public class DBAP : BausteinGemeinsam
    {
        /// <summary>
        /// zeile is the whole input line and offset is where this block starts in it. CFeld is
        /// given both, while the positions below run from 1 to 321 within the block.
        /// </summary>
        public DBAP(string zeile, int offset)
        {
            // SteinTyp is set before the empty check so that the error message can name the block
            // type through GetSteinTyp.
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBAP;
            if (String.IsNullOrEmpty(zeile))
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");

            // Laenge must equal the end position of the last field: NRB ends at 321, and the check
            // further down throws otherwise. MaxAnzahl and Anzahl of 1 mark a block that occurs
            // once.
            Laenge = 321;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            CFeld cFeld = new CFeld(Zeile, OffSet);

            // die Kennung muss in jeden Baustein
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe
                , "KE"
                , SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: geschlecht
            cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe,
                "ANR-AP",
                SetGeschlechtAnsprechPartner, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: Name
            cFeld.Add(new CFeld.Feld(6, 35, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "NAME-AP",
                SetNameAnsprechPartner, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: telefon
            cFeld.Add(new CFeld.Feld(36, 55, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "TEL-AP",
                SetTelefonAnsprechPartner, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: fax
            cFeld.Add(new CFeld.Feld(56, 75, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                "FAX-AP",
                SetFaxAnsprechPartner, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: email
            cFeld.Add(new CFeld.Feld(76, 145, 70, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe,
                "EMAIL-AP",
                SetEmailAnsprechPartner, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: name1
            cFeld.Add(new CFeld.Feld(146, 175, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "NABE1",
                SetName1, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: name2
            cFeld.Add(new CFeld.Feld(176, 205, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                "NABE2",
                SetName2, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: name3
            cFeld.Add(new CFeld.Feld(206, 235, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                "NABE3",
                SetName3, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: Plz
            cFeld.Add(new CFeld.Feld(236, 245, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "PLZB",
                SetPlz, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: Ort
            cFeld.Add(new CFeld.Feld(246, 279, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                "ORTB",
                SetOrt, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: Strasse
            cFeld.Add(new CFeld.Feld(280, 312, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                "STRB",
                SetStrasse, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Feld: HausNr
            cFeld.Add(new CFeld.Feld(313, 321, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe,
                "NRB",
                SetHausNr, BausteinGemeinsam.BauSteinTyp.Ohne));

            // Pruefung
            if (Zeile.Length < Laenge)
                throw new ArgumentException(
                    String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            // Guards the field table above: if a field is added or resized without updating
            // Laenge, construction fails here instead of reading misaligned text. The preceding
            // check compares the whole line length with Laenge, without adding OffSet.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");

            // CFeldHelper must be assigned before the setters run, because each setter reads
            // through it.
            CFeldHelper = cFeld;
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Index 0 is used because DBAP occurs once. KE was added first, so its setter runs
                // before any other.
                feld.Setter(feld.Name, 0);
                // Checked after every setter, so the first false value ends construction and all
                // fields after that one stay unset.
                if (KennungKorrekt == false)
                    return;
            }
        }



        // geschlecht
        private void SetGeschlechtAnsprechPartner(string name, int index)
        {
            // The name and index come from the loop in the constructor. The value is the string
            // CFeldHelper returns for the one-character field at position 5.
            GeschlechtAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string GeschlechtAnsprechPartner { get; private set; }

        // "NAME-AP"
        private void SetNameAnsprechPartner(string name, int index)
        {
            NameAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Filled from positions 6 to 35 (30 characters), a Mussangabe field.
        /// </summary>
        public string NameAnsprechPartner { get; private set; }

        // "TEL-AP"
        private void SetTelefonAnsprechPartner(string name, int index)
        {
            TelefonAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Positions 36 to 55. The value is kept as text even though it is a phone number, since
        /// the field is declared AlphaNumerisch.
        /// </summary>
        public string TelefonAnsprechPartner { get; private set; }

        // "FAX-AP"
        private void SetFaxAnsprechPartner(string name, int index)
        {
            FaxAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Positions 56 to 75, a Kannangabe field, so the text may be blank.
        /// </summary>
        public string FaxAnsprechPartner { get; private set; }

        // "EMAIL-AP"
        private void SetEmailAnsprechPartner(string name, int index)
        {
            EmailAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Positions 76 to 145, the widest field in the block at 70 characters.
        /// </summary>
        public string EmailAnsprechPartner { get; private set; }

        // NABE1
        private void SetName1(string name, int index)
        {
            Name1 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// NABE1 to NABE3 are three consecutive 30-character fields (146 to 235). Only the first is
        /// Mussangabe.
        /// </summary>
        public string Name1 { get; private set; }

        // NABE2
        private void SetName2(string name, int index)
        {
            Name2 = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string Name2 { get; private set; }

        // NABE3
        private void SetName3(string name, int index)
        {
            Name3 = CFeldHelper.GetFieldValueToString(name, index);
        }
        public string Name3 { get; private set; }

        // PLZB
        private void SetPlz(string name, int index)
        {
            Plz = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Positions 236 to 245. It is declared AlphaNumerisch and stored as a string, not parsed
        /// as a number.
        /// </summary>
        public string Plz { get; private set; }

        // ORTB
        private void SetOrt(string name, int index)
        {
            Ort = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Positions 246 to 279 (34 characters).
        /// </summary>
        public string Ort { get; private set; }

        // STRB
        private void SetStrasse(string name, int index)
        {
            Strasse = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Positions 280 to 312, a Kannangabe field.
        /// </summary>
        public string Strasse { get; private set; }

        // NRB
        private void SetHausNr(string name, int index)
        {
            HausNr = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Positions 313 to 321. This last field defines the block length checked against Laenge.
        /// </summary>
        public string HausNr { get; private set; }
    }
}
