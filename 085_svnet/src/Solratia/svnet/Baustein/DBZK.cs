/*
 * Parses a fixed-width block of payment data from a text line into string properties. Its layout
 * depends on the version string passed in. With "04" the block is 92 characters long and has an
 * extra one-character field at the end. Any other value, including null, gives 91 characters. The
 * constructor registers field definitions with setter delegates in a CFeld helper, checks the line
 * length and that the last field ends at Laenge, then stores the helper. It then runs the setters
 * in order until KennungKorrekt turns false, so each property is filled from the helper's text for
 * its field.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Baustein Versorgungsbezüge: Invaliditäts-, Ruhegeld-, Pension, Witwen-/r-, O-, Halbwaisen- und Waisenrente, Versorgungskaptal
    /// </summary>
    public class DBZK : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Eine Zeile aus der Quelle</param>
        /// <param name="offset">Die Offset im der Zeile</param>
        /// <param name="dsvzVersion">Version der DSVZ-Meldung</param>
        public DBZK(string zeile, int offset, string dsvzVersion)
        {
            // SteinTyp is set first so that the exception messages below can name the block type.
            this.SteinTyp = BauSteinTyp.DBZK;
            // A null or empty line throws before the length or the fields are set up.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // The null test only lets null fall through to the else branch. Since the comparison
            // is an exact string match, "4" or "05" also give 91.
            if(dsvzVersion != null && dsvzVersion == "04")
            {
                // Version "04" adds ART VB at position 92, so the block grows by one character.
                this.Laenge = 92;
            }
            else
            {
                // Without ART VB, the last field is BEITRPV, ending at 91.
                this.Laenge = 91;
            }

            this.OffSet = offset;
            this.MaxAnzahl = 1;
            this.Anzahl = 1;
            this.Zeile = zeile;

            // CFeldHelper selbst aufbauen
            CFeld cFeldHelper = new CFeld(this.Zeile, this.OffSet);
            // The positions are 1-based and inclusive, and the length is end minus start plus one.
            // For example, KAPBETR runs from 64 to 75, which gives 12. The entries are contiguous
            // from 1 to 91. Every entry is Mussangabe, and the setters run in this order.
            cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(this.SetKennung), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", new CFeld.Feld.SetValue(this.SetStornierung), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", new CFeld.Feld.SetValue(this.SetAbgabegrund), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(7, 7, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZBEIH", new CFeld.Feld.SetValue(this.SetBeihilfe), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(8, 15, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VBBG", new CFeld.Feld.SetValue(this.SetVersorgungsBezugBeginn), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VBEN", new CFeld.Feld.SetValue(this.SetVersorgungsBezugEnde), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(24, 31, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VBAEN", new CFeld.Feld.SetValue(this.SetVersorgungsBezugAenderung), BauSteinTyp.Ohne));
            // VBBETR, KAPBETR, BEITRKV and BEITRPV are registered as AlphaNumerisch, while the
            // other 8-character entries are Numerisch.
            cFeldHelper.Add(new CFeld.Feld(32, 39, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VBBETR", new CFeld.Feld.SetValue(this.SetVersorgungsBezugHoehe), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(40, 47, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KAPAUSBG", new CFeld.Feld.SetValue(this.SetKapitalleistungZeitpunkt), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(48, 55, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KAPZRBG", new CFeld.Feld.SetValue(this.SetKapitalleistungBeginn), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(56, 63, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KAPZREN", new CFeld.Feld.SetValue(this.SetKapitalleistungEnde), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(64, 75, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KAPBETR", new CFeld.Feld.SetValue(this.SetKapitalleistungHoehe), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(76, 83, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRKV", new CFeld.Feld.SetValue(this.SetBeitragKv), BauSteinTyp.Ohne));
            cFeldHelper.Add(new CFeld.Feld(84, 91, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEITRPV", new CFeld.Feld.SetValue(this.SetBeitragPv), BauSteinTyp.Ohne));

            // This test must stay identical to the one that chooses Laenge above. If the two
            // disagree, the StelleBis check below throws.
            if(dsvzVersion != null && dsvzVersion == "04")
            {
                // This entry is the only one that depends on the version. It is added last, so its
                // end position of 92 becomes the one compared with Laenge.
                cFeldHelper.Add(new CFeld.Feld(92, 92, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ART VB", new CFeld.Feld.SetValue(this.SetArtVersorgungsbezug), BauSteinTyp.Ohne));
            }

            // muss ausreichend groß sein !
            if (this.Zeile.Length < this.Laenge)
            {
                // This is reached when the whole line, counted from its first character, is
                // shorter than Laenge. For example, a 91-character line with version "04" throws,
                // because Laenge is 92.
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!"
                                                          , GetSteinTyp(this.SteinTyp)
                                                          , this.Laenge));
            }
            // With version "04", the last entry is ART VB ending at 92. Otherwise it is BEITRPV
            // ending at 91. Either must equal Laenge, or the constructor throws.
            if (this.Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Helper übernehmen
            this.CFeldHelper = cFeldHelper;
            // The setters read through this.CFeldHelper, which is why it is assigned just before
            // this loop. Every call passes index 0, matching the single occurrence set by
            // MaxAnzahl and Anzahl.
            foreach (CFeld.Feld f in cFeldHelper.Felder)
            {
                // alle setter iterieren
                f.Setter(f.Name, 0);

                // abbrechen, falls ein fehler aufgetreten ist
                if (!this.KennungKorrekt)
                {
                    // After the first setter that leaves KennungKorrekt false, the remaining
                    // fields are not read, and their properties stay null.
                    break;
                }
            }
        }

        /// <summary>
        /// Each Set method is the SetValue delegate of one Feld. It stores the string that
        /// GetFieldValueToString returns for the name and index passed in by the constructor loop.
        /// </summary>
        private void SetStornierung(string name, int index)
        {
            this.Stornierung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbgabegrund(string name, int index)
        {
            this.Abgabegrund = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeihilfe(string name, int index)
        {
            this.Beihilfe = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVersorgungsBezugBeginn(string name, int index)
        {
            this.VersorgungsBezugBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVersorgungsBezugEnde(string name, int index)
        {
            this.VersorgungsBezugEnde = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVersorgungsBezugAenderung(string name, int index)
        {
            this.VersorgungsBezugAenderung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVersorgungsBezugHoehe(string name, int index)
        {
            this.VersorgungsBezugHoehe = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKapitalleistungZeitpunkt(string name, int index)
        {
            this.KapitalleistungZeitpunkt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKapitalleistungBeginn(string name, int index)
        {
            this.KapitalleistungBeginn = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKapitalleistungEnde(string name, int index)
        {
            this.KapitalleistungEnde = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetKapitalleistungHoehe(string name, int index)
        {
            this.KapitalleistungHoehe = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragKv(string name, int index)
        {
            this.BeitragKv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragPv(string name, int index)
        {
            this.BeitragPv = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// This is registered only for version "04". For any other version it is never called, so
        /// ArtVersorgungsbezug stays null.
        /// </summary>
        private void SetArtVersorgungsbezug(string name, int index)
        {
            this.ArtVersorgungsbezug = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Kennzeichen Stornierung
        /// </summary>
        public string Stornierung { get; private set; }

        /// <summary>
        /// Abgabegrund
        /// </summary>
        public string Abgabegrund { get; private set; }

        /// <summary>
        /// Kennzeichen Beihilfe
        /// </summary>
        public string Beihilfe { get; private set; }

        /// <summary>
        /// Beginn des Versorgungsbezugs
        /// </summary>
        public string VersorgungsBezugBeginn { get; private set; }

        /// <summary>
        /// Ende des Versorgungsbezugs
        /// </summary>
        public string VersorgungsBezugEnde { get; private set; }

        /// <summary>
        /// Änderungsdatum des Versorgungsbezugs
        /// </summary>
        public string VersorgungsBezugAenderung { get; private set; }

        /// <summary>
        /// Betrag des Versorgungsbezugs
        /// </summary>
        public string VersorgungsBezugHoehe { get; private set; }

        /// <summary>
        /// Zeitpunkt der Auszahlung der Kapitalleistung
        /// </summary>
        public string KapitalleistungZeitpunkt { get; private set; }

        /// <summary>
        /// Beginn des Zeitraums der Kapitalleistung
        /// </summary>
        public string KapitalleistungBeginn { get; private set; }

        /// <summary>
        /// Ende des Zeitraums der Kapitalleistung
        /// </summary>
        public string KapitalleistungEnde { get; private set; }

        /// <summary>
        /// Betrag der Kapitalleistung
        /// </summary>
        public string KapitalleistungHoehe { get; private set; }

        /// <summary>
        /// Beitrag zur Krankenversicherung
        /// </summary>
        public string BeitragKv { get; private set; }

        /// <summary>
        /// Beitrag zur Pflegeversicherung
        /// </summary>
        public string BeitragPv { get; private set; }

        /// <summary>
        /// Art des Versorgungsbezugs
        /// </summary>
        public string ArtVersorgungsbezug { get; private set; }
    }
}
