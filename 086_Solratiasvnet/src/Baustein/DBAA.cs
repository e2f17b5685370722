/*
 * Parses and writes the DBAA block, a 321-character fixed-width section holding a contact person
 * and a sender address. The parsing constructor checks the line and the field layout, installs the
 * field list as CFeldHelper and then runs the field setters in order, with the identifier first,
 * so a wrong identifier throws before any other property is filled. SetFelder serves both
 * directions: ToString rebuilds the list from the current property values and joins the text of
 * every field.
 */
using System;
using System.Text;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Die Datenbausteinklasse DBAA ist für die Ansprechpartner des Arbeitgebers zuständig.
    /// </summary>
    public class DBAA : BausteinGemeinsam
    {
        /// <summary>
        /// Leaves all properties unset and Laenge at 0; meant for filling the properties directly
        /// and then calling ToString.
        /// </summary>
        public DBAA()
        {
            SteinTyp = BauSteinTyp.DBAA;
        }

        /// <summary>
        /// Throws ArgumentException for a null or empty line, for a line too short for the block at
        /// the given offset, or for an identifier other than DBAA.
        /// </summary>
        public DBAA(string zeile, int offset)
        {
            SteinTyp = BauSteinTyp.DBAA;
            if (string.IsNullOrEmpty(zeile)) throw new ArgumentException(@"Der Puffer für den """ + GetSteinTyp(SteinTyp) + @""" darf nicht leer sein!");
            Laenge = 321;
            OffSet = offset;
            MaxAnzahl = 1;
            // The block occurs once per record, so the maximum and the actual count are both 1.
            Anzahl = 1;
            Zeile = zeile;
            // The property values handed to the fields are still null here; the setter loop below
            // fills the properties afterwards.
            Feld.CFeld f = SetFelder();

            // The block starts at the offset, so the line must reach offset plus block length.
            if (Zeile.Length < OffSet + Laenge)
            {
                throw new ArgumentException($@"Der Puffer für den ""{GetSteinTyp(SteinTyp)}"" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // The last field, NRB, spans 313 to 321, so this check holds only while the field
            // positions end exactly at Laenge. Widening a field without shifting the later fields
            // and Laenge makes every parse throw.
            if (Laenge != f.Felder[f.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(@"Die Länge des """ + GetSteinTyp(SteinTyp) + @""" ist falsch definiert");
            }

            // Must come before the setter loop, because each setter reads through CFeldHelper and
            // not through f.
            CFeldHelper = f;

            foreach (Feld.CFeld.Feld feld in f.Felder)
            {
                // Wenn die Kennung nicht DBAA ist ' KennungKorrekt = false' wird der SetWert nicht ausgeführt. 
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) break;
            }
        }

        /// <summary>
        /// Positions are 1-based and inclusive, and the length is end minus start plus one, e.g.
        /// NAME-AP runs from 6 to 35 for 30 characters. The list must stay in position order,
        /// because ToString joins the fields in list order and the constructor checks the last
        /// entry. Each field takes the value its property holds at the moment the list is built.
        /// </summary>
        private Feld.CFeld SetFelder()
        {
            Feld.CFeld f = new Feld.CFeld(Zeile, OffSet);
            // Kennung
            f.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, BauSteinTyp.Ohne));
            // Anrede
            f.Add(new Feld.CFeld.Feld(5, 5, 1, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "ANR-AP", SetGeschlechtAnsprechPartner, GeschlechtAnsprechPartner, BauSteinTyp.Ohne));
            // PersName des Ansprechpartners
            f.Add(new Feld.CFeld.Feld(6, 35, 30, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "NAME-AP", SetNameAnsprechPartner, NameAnsprechPartner, BauSteinTyp.Ohne));
            // Telefon des Ansprechpartners
            f.Add(new Feld.CFeld.Feld(36, 55, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "TEL-AP", SetTelefonAnsprechPartner, TelefonAnsprechPartner, BauSteinTyp.Ohne));
            // Fax des Ansprechpartners
            f.Add(new Feld.CFeld.Feld(56, 75, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Kannangabe, "FAX-AP", SetFaxAnsprechPartner, FaxAnsprechPartner, BauSteinTyp.Ohne));
            // E-Mail-Adresse des Ansprechpartners 
            f.Add(new Feld.CFeld.Feld(76, 145, 70, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Kannangabe, "EMAIL-AP", SetEmailAnsprechPartner, EmailAnsprechPartner, BauSteinTyp.Ohne));
            // Bezeichnung Absender 
            f.Add(new Feld.CFeld.Feld(146, 175, 30, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Kannangabe, "NABE1", SetName1, Name1, BauSteinTyp.Ohne));
            // Zusatz
            f.Add(new Feld.CFeld.Feld(176, 205, 30, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Kannangabe, "NABE2", SetName2, Name2, BauSteinTyp.Ohne));
            // Zusatz
            f.Add(new Feld.CFeld.Feld(206, 235, 30, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Kannangabe, "NABE3", SetName3, Name3, BauSteinTyp.Ohne));
            // PLZ der Hauptniederlassung 
            f.Add(new Feld.CFeld.Feld(236, 245, 10, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Kannangabe, "PLZB", SetPlz, Plz, BauSteinTyp.Ohne));
            // Ort der Hauptniederlassung
            f.Add(new Feld.CFeld.Feld(246, 279, 34, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Kannangabe, "ORTB", SetOrt, Ort, BauSteinTyp.Ohne));
            // Strasse der Hauptniederlassung 
            f.Add(new Feld.CFeld.Feld(280, 312, 33, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Kannangabe, "STRB", SetStrasse, Strasse, BauSteinTyp.Ohne));
            // Hausnummer der Hauptniederlassung
            f.Add(new Feld.CFeld.Feld(313, 321, 9, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Kannangabe, "NRB", SetHausNr, HausNr, BauSteinTyp.Ohne));
            return f;
        }

        /// <summary>
        /// Each setter stores the text of the field named by name at the given index. The field
        /// list passes its own name, so each field reaches its own setter.
        /// </summary>
        private void SetGeschlechtAnsprechPartner(string name, int index)
        {
            GeschlechtAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNameAnsprechPartner(string name, int index)
        {
            NameAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTelefonAnsprechPartner(string name, int index)
        {
            TelefonAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFaxAnsprechPartner(string name, int index)
        {
            FaxAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEmailAnsprechPartner(string name, int index)
        {
            EmailAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName1(string name, int index)
        {
            Name1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName2(string name, int index)
        {
            Name2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetName3(string name, int index)
        {
            Name3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetPlz(string name, int index)
        {
            Plz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetOrt(string name, int index)
        {
            Ort = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetStrasse(string name, int index)
        {
            Strasse = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHausNr(string name, int index)
        {
            HausNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Inhalt Anrede des Ansprechpartners, Zeichen: 1
        /// </summary>
        public string GeschlechtAnsprechPartner { get; set; }

        /// <summary>
        /// Name des Ansprechpartners.
        /// </summary>
        public string NameAnsprechPartner { get; set; }

        /// <summary>
        /// Telefon des Ansprechpartners.
        /// </summary>
        public string TelefonAnsprechPartner { get; set; }

        /// <summary>
        /// Inhalt Fax des Ansprechpartners.
        /// </summary>
        public string FaxAnsprechPartner { get; set; }

        /// <summary>
        /// E-Mail Adresse des Ansprechpartners.
        /// </summary>
        public string EmailAnsprechPartner { get; set; }

        /// <summary>
        /// Inhalt Bezeichnung Arbeitgeber 1.
        /// </summary>
        public string Name1 { get; set; }

        /// <summary>
        /// Inhalt Bezeichnung Arbeitgeber 2.
        /// </summary>
        public string Name2 { get; set; }

        /// <summary>
        /// Inhalt Bezeichnung Arbeitgeber 3.
        /// </summary>
        public string Name3 { get; set; }

        /// <summary>
        /// Inhalt PLZ.
        /// </summary>
        public string Plz { get; set; }

        /// <summary>
        /// Inhalt Ort.
        /// </summary>
        public string Ort { get; set; }

        /// <summary>
        /// Inhalt Strasse.
        /// </summary>
        public string Strasse { get; set; }

        /// <summary>
        /// Inhalt Hausnummer.
        /// </summary>
        public string HausNr { get; set; }

        /// <summary>
        /// Kennung is set to DBAA before the list is rebuilt, because the list copies each
        /// property's value when it is built. Without this step, an unset Kennung from the
        /// parameterless constructor would go into the identifier position. The output follows the
        /// field order of SetFelder, one CFeld.GetFieldValue result per field.
        /// </summary>
        public override string ToString()
        {
            Kennung = GetSteinTyp(SteinTyp);
            Feld.CFeld f = SetFelder();

            StringBuilder s = new StringBuilder(string.Empty);

            foreach (Feld.CFeld.Feld feld in f.Felder)
            {
                s.Append(f.GetFieldValue(feld.Name, feld.FieldValue));
            }

            return s.ToString();
        }
    }
}
