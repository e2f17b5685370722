/*
 * Parses one fixed-width record from a text buffer, using a field layout chosen by the version
 * string passed in. The constructor checks the buffer, registers each field with a CFeld helper
 * and checks that the layout length matches Laenge. It then calls each field's setter in order,
 * and each setter copies that field's string from the helper into a read-only property. Parsing
 * stops after the first setter that leaves KennungKorrekt false, so the later properties stay
 * null. Only version "03" fills AdditionsPflege and Reserve.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBME : BausteinGemeinsam
    {
        /// <summary>
        /// dsmeVersion selects the layout. Exactly "03" gives the 147-character layout, and any
        /// other value, null included, gives the 46-character one.
        /// </summary>
        public DBME(string zeile, int offset, string dsmeVersion)
        {
            // SteinTyp is set before anything else so that every error message below can name the
            // record type through GetSteinTyp.
            this.SteinTyp = BauSteinTyp.DBME;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", this.GetSteinTyp(this.SteinTyp)));
            }
            this.OffSet = offset;
            // A single occurrence, which is why every setter below is called with index 0.
            this.MaxAnzahl = 1;
            this.Anzahl = 1;

            this.Zeile = zeile;
            // In each Feld definition the first two numbers are the 1-based inclusive start and
            // end column and the third is the width. For example, ZRBG spans 7 to 14, and 14 - 7 +
            // 1 = 8 characters.
            var helper = new CFeld(this.Zeile, this.OffSet);
            if (dsmeVersion == "03")
            {
                // Layout "03" repeats the 46 columns of the other layout, then adds a
                // one-character flag at column 47 and a 100-character reserve from 48 to 147. That
                // is why Laenge is 147.
                this.Laenge = 147;
                helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", this.SetStornierung, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZGLE", this.SetGleitzone, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(7, 14, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", this.SetZeitraumBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(15, 22, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", this.SetZeitraumEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(23, 24, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZLTG", this.SetZahlTage, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(25, 25, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", this.SetWaehrungskennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(26, 31, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EG", this.SetEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(32, 35, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BYGR", this.SetBeitragsGruppe, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(36, 44, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "TTSC", this.SetTaetigkeitsSchluessel, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(45, 45, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", this.SetRechtskreis, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(46, 46, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZMF", this.SetMehrfachbeschaeftigung, BausteinGemeinsam.BauSteinTyp.Ohne));
                // This is the only field in this class marked Kannangabe; every other field here
                // is Mussangabe.
                helper.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "KENNZEICHEN ADDITIONS-PFLEGE", this.SetAdditionsPflege, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(48, 147, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", this.SetReserve, BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // Without "03" the record ends at KENNZMF in column 46. AdditionsPflege and
                // Reserve are never set here, so they stay null.
                this.Laenge = 46;
                helper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", this.SetStornierung, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZGLE", this.SetGleitzone, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(7, 14, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", this.SetZeitraumBeginn, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(15, 22, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZREN", this.SetZeitraumEnde, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(23, 24, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZLTG", this.SetZahlTage, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(25, 25, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "WG", this.SetWaehrungskennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(26, 31, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EG", this.SetEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(32, 35, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BYGR", this.SetBeitragsGruppe, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(36, 44, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "TTSC", this.SetTaetigkeitsSchluessel, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(45, 45, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZRK", this.SetRechtskreis, BausteinGemeinsam.BauSteinTyp.Ohne));
                helper.Add(new CFeld.Feld(46, 46, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZMF", this.SetMehrfachbeschaeftigung, BausteinGemeinsam.BauSteinTyp.Ohne));
            }

           
            // Compares the length of the whole buffer with Laenge. For example, a 100-character
            // buffer fails for version "03", which needs 147, but passes the other layout, which
            // needs 46.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", this.GetSteinTyp(this.SteinTyp), this.Laenge));
            }

            // Guards the tables above: the last field's StelleBis must equal Laenge, which is 147
            // for "03" and 46 otherwise. Appending a field therefore also means raising Laenge to
            // its end column.
            if (this.Laenge != helper.Felder[helper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", this.GetSteinTyp(this.SteinTyp)));
            }

            

            // Must be assigned before the loop, because every setter reads through
            // this.CFeldHelper.
            this.CFeldHelper = helper;
            // Setters run in the order the fields were added, so KE is handled first. As soon as
            // KennungKorrekt reads false after a setter, the constructor returns and every later
            // property keeps its default null.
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
        /// Each setter has the name-and-index signature the Feld entries take. It stores the
        /// helper's string for that field name and occurrence, and the setters differ only in the
        /// property they write.
        /// </summary>
        private void SetStornierung(string name, int index)
        {
            this.Stornierung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGleitzone(string name, int index)
        {
            this.Gleitzone = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumBeginn(string name, int index)
        {
            this.ZeitraumBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZeitraumEnde(string name, int index)
        {
            this.ZeitraumEnde = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetZahlTage(string name, int index)
        {
            this.ZahlTage = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetWaehrungskennzeichen(string name, int index)
        {
            this.Waehrungskennzeichen = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEntgelt(string name, int index)
        {
            this.Entgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsGruppe(string name, int index)
        {
            this.BeitragsGruppe = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetTaetigkeitsSchluessel(string name, int index)
        {
            this.TaetigkeitsSchluessel = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetRechtskreis(string name, int index)
        {
            this.Rechtskreis = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMehrfachbeschaeftigung(string name, int index)
        {
            this.Mehrfachbeschaeftigung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAdditionsPflege(string name, int index)
        {
            this.AdditionsPflege = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve(string name, int index)
        {
            this.Reserve = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// These properties are read-only outside the class. Each holds the string
        /// GetFieldValueToString returned for its field, or null if parsing stopped earlier or the
        /// layout lacks the field.
        /// </summary>
        public string Stornierung { get; private set; }

        public string Gleitzone { get; private set; }

        public string ZeitraumBeginn { get; private set; }

        public string ZeitraumEnde { get; private set; }

        public string ZahlTage { get; private set; }

        public string Waehrungskennzeichen { get; private set; }

        public string Entgelt { get; private set; }

        public string BeitragsGruppe { get; private set; }

        public string TaetigkeitsSchluessel { get; private set; }

        public string Rechtskreis { get; private set; }

        public string Mehrfachbeschaeftigung { get; private set; }

        public string AdditionsPflege { get; private set; }

        public string Reserve { get; private set; }
    }
}
