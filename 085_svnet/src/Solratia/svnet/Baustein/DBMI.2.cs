/*
 * Parses one fixed-width, 153-character record of nine fields from a buffer at a given offset. The
 * constructor validates the buffer length including the offset and registers the layout with a
 * CFeld helper. It then checks that the layout ends at Laenge and calls the setters in field
 * order, and each setter copies its field's string into a read-only property. A false
 * KennungKorrekt after any setter ends the loop, leaving the later properties null.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBMI : BausteinGemeinsam
    {
        
        public DBMI(string zeile, int offset)
        {
            // Set first so the error messages can name the record type.
            this.SteinTyp = BauSteinTyp.DBMI;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", this.GetSteinTyp(this.SteinTyp)));
            }
            this.Laenge = 153;
            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;

            // This check adds the offset to the record length. With offset 10, for example, the
            // buffer needs at least 10 + 153 = 163 characters.
            if (zeile.Length < this.OffSet + this.Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", this.GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            this.Zeile = zeile;
            // This helper is also given MaxAnzahl, which is 1, and the setters read occurrence 0.
            var helper = new CFeld(this.Zeile, this.OffSet, this.MaxAnzahl);

            helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(5, 24, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KEAN", this.SetKennungArbnehmer, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(25, 54, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "FMNA", this.SetFamilienName, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(55, 84, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VONA", this.SetVorName, BausteinGemeinsam.BauSteinTyp.Ohne));
            // VOSA, NAZU and TITEL are the three fields marked Pflichtangabe; the other six are
            // Mussangabe.
            helper.Add(new CFeld.Feld(85, 104, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VOSA", this.SetVorsatz, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(105, 124, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAZU", this.SetZusatz, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(125, 144, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "TITEL", this.SetTitel, BausteinGemeinsam.BauSteinTyp.Ohne));
            helper.Add(new CFeld.Feld(145, 145, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "GE", this.SetGeschlecht, BausteinGemeinsam.BauSteinTyp.Ohne));
            // GBDT is the only Numerisch field here. Its end column, 153, closes the record.
            helper.Add(new CFeld.Feld(146, 153, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GBDT", this.SetGeburtsdatum, BausteinGemeinsam.BauSteinTyp.Ohne));

            // The last field must end exactly at Laenge (153), so the layout and the declared
            // length cannot drift apart.
            if (this.Laenge != helper.Felder[helper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", this.GetSteinTyp(this.SteinTyp)));
            }

            // Assigned before the loop because the setters read through this.CFeldHelper.
            this.CFeldHelper = helper;
            // Fields are read in added order, starting with KE. If KennungKorrekt is false after a
            // setter, the constructor returns and the remaining properties stay null.
            foreach (CFeld.Feld feld in helper.Felder)
            {
                feld.Setter(feld.Name, 0);
                if (!this.KennungKorrekt)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Like the other setters, this one stores the helper's string for the given field name and
        /// occurrence index.
        /// </summary>
        private void SetKennungArbnehmer(string name, int index)
        {
            this.KennungArbnehmer = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFamilienName(string name, int index)
        {
            this.FamilienName = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVorName(string name, int index)
        {
            this.VorName = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVorsatz(string name, int index)
        {
            this.Vorsatz = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZusatz(string name, int index)
        {
            this.Zusatz = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTitel(string name, int index)
        {
            this.Titel = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGeschlecht(string name, int index)
        {
            this.Geschlecht = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGeburtsdatum(string name, int index)
        {
            this.Geburtsdatum = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// These properties are read-only outside the class and stay null when parsing stopped
        /// before their field.
        /// </summary>
        public string KennungArbnehmer{ get; private set; }

        public string FamilienName { get; private set; }

        public string VorName { get; private set; }

        public string Vorsatz { get; private set; }

        public string Zusatz { get; private set; }

        public string Titel { get; private set; }

        public string Geschlecht { get; private set; }

        public string Geburtsdatum { get; private set; }
    }
}
