namespace Solratia.svnet.Baustein
{
    using System;

    using Solratia.svnet.Feld;

    /// <summary>
    /// Erweiterungsteil Lohnt / Separater Teil Entgelt 
    /// Separater Teil Lohn 
    /// </summary>
    /// <seealso cref="Solratia.svnet.Baustein.BausteinGemeinsam" />
    public class DBZE : BausteinGemeinsam
    {

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBZE" /> Klasse.
        /// Erweiterungsteil Lohnt / Separater Teil Entgelt
        /// Separater Teil Lohn
        /// </summary>
        /// <param name="zeile">Der zu prüfende Buffer.</param>
        /// <param name="offset">Der Offset der Prüfung.</param>
        /// <exception cref="ArgumentException">
        /// Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!
        /// or
        /// Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!
        /// or
        /// Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert
        /// </exception>
        public DBZE(string zeile, int offset, string dslwVersion)
        {
            this.SteinTyp = BauSteinTyp.DBZE;

            // Null and empty buffers throw before any layout is chosen. SteinTyp is already set so
            // the message can name the block.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(this.SteinTyp)}\" darf nicht leer sein!");
            }

            this.OffSet = offset;

            // The block appears exactly once, so every setter is called with index 0.
            this.MaxAnzahl = 1;
            this.Anzahl = 1;

            this.Zeile = zeile;

            CFeld cf = new CFeld(this.Zeile, this.OffSet);

            // je nach DSLWVersion definitionsanpassungen
            if (dslwVersion != null && dslwVersion == "07")
            {
                // The short layout has no period dates and no ANZT1. Beginn1 to Ende3,
                // AnzahlArbTage1 and ArbTageFreistellung therefore stay null. KuerzFaktor is set
                // only here, in KUERZFAKTOR at 13..16.
                this.Laenge = 16;
                cf.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRAEN", this.SetBruttoArbEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(6, 7, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANZT", this.SetAnzTage, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(8, 9, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ANZT2", this.SetAnzahlArbTage2, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(10, 11, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ANZT3", this.SetAnzahlArbTage3, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(12, 12, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KUERZAE", this.SetKuerzArbEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(13, 16, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "KUERZFAKTOR", this.SetSetKuerzFaktor, BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // In the long layout each of the three periods takes 18 characters: an 8-character
                // begin, an 8-character end and a 2-character day count. Example: Z1B 8..15, Z1E
                // 16..23, ANZT1 24..25, with the next period starting at 26. KuerzFaktor is never
                // set in this layout and stays null.
                this.Laenge = 64;
                cf.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BRAEN", this.SetBruttoArbEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(6, 7, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANZT", this.SetAnzTage, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(8, 15, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Z1B", this.SetBeginn1, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Z1E", this.SetEnde1, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(24, 25, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ANZT1", this.SetAnzahlArbTage1, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(26, 33, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Z2B", this.SetBeginn2, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(34, 41, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Z2E", this.SetEnde2, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(42, 43, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ANZT2", this.SetAnzahlArbTage2, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(44, 51, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Z3B", this.SetBeginn3, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(52, 59, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "Z3E", this.SetEnde3, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(60, 61, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ANZT3", this.SetAnzahlArbTage3, BausteinGemeinsam.BauSteinTyp.Ohne));
                // The cut flag moves from position 12 in the short layout to 62 here, followed by
                // ANZAT at 63..64. ANZAT ends the block and must match Laenge 64.
                cf.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KAE", this.SetKuerzArbEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(63, 64, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ANZAT", this.SetArbTageFreistellung, BausteinGemeinsam.BauSteinTyp.Ohne));
            }

            // The buffer length is compared only with Laenge; the offset is not included. Longer
            // buffers are accepted.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(this.SteinTyp)}\" muss mindestens {this.Laenge} Zeichen enthalten!");
            }

            // The last field's end position must equal Laenge. Example: ANZAT ends at 64 and
            // KUERZFAKTOR ends at 16. Resizing a field without updating Laenge throws here.
            if (this.Laenge != cf.Felder[cf.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Setters read their values through CFeldHelper, so it has to be assigned before the
            // loop starts.
            this.CFeldHelper = cf;
            // Setters run in definition order and stop as soon as KennungKorrekt is false after a
            // call. KE is first, so every later property remains null when that check fails.
            foreach (CFeld.Feld f in cf.Felder)
            {
                f.Setter.Invoke(f.Name, 0);
                if (!this.KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Setzt die BruttoArbEntgelt.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetBruttoArbEntgelt(string name, int index)
        {
            // The one-character field at position 5 is kept as text. Both layouts place it at the
            // same position, so its value does not depend on the version.
            this.BruttoArbEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die AnzTage.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetAnzTage(string name, int index)
        {
            this.AnzTage = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Beginn1.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetBeginn1(string name, int index)
        {
            this.Beginn1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Ende1.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetEnde1(string name, int index)
        {
            this.Ende1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die AnzahlArbTage1.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetAnzahlArbTage1(string name, int index)
        {
            // AnzahlArbTage1 exists only in the long layout. AnzahlArbTage2 and 3 exist in both
            // layouts, at different positions.
            this.AnzahlArbTage1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Beginn2.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetBeginn2(string name, int index)
        {
            this.Beginn2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Ende2.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetEnde2(string name, int index)
        {
            this.Ende2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die AnzahlArbTage2.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetAnzahlArbTage2(string name, int index)
        {
            this.AnzahlArbTage2 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Beginn3.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetBeginn3(string name, int index)
        {
            this.Beginn3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Ende3.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetEnde3(string name, int index)
        {
            this.Ende3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die AnzahlArbTage3.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetAnzahlArbTage3(string name, int index)
        {
            this.AnzahlArbTage3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die KuerzArbEntgelt.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetKuerzArbEntgelt(string name, int index)
        {
            this.KuerzArbEntgelt = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die ArbTageFreistellung.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetArbTageFreistellung(string name, int index)
        {
            // Filled only by the long layout; in the 07 layout this property stays null.
            this.ArbTageFreistellung = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die KuerzFaktor.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetSetKuerzFaktor(string name, int index)
        {
            // Filled only by the 07 layout; the name SetSetKuerzFaktor is referenced by that field
            // definition and must stay in step with it.
            this.KuerzFaktor = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Ruft die Brutto Arb Entgelt ab.
        /// </summary>
        public string BruttoArbEntgelt { get; private set; }

        /// <summary>
        /// Ruft die Anz Tage ab.
        /// </summary>
        public string AnzTage { get; private set; }

        /// <summary>
        /// Ruft die Beginn1 ab.
        /// </summary>
        public string Beginn1 { get; private set; }

        /// <summary>
        /// Ruft die Ende1 ab.
        /// </summary>
        public string Ende1 { get; private set; }

        /// <summary>
        /// Ruft die Anzahl Arb Tage1 ab.
        /// </summary>
        public string AnzahlArbTage1 { get; private set; }

        /// <summary>
        /// Ruft die Beginn2 ab.
        /// </summary>
        public string Beginn2 { get; private set; }

        /// <summary>
        /// Ruft die Ende2 ab.
        /// </summary>
        public string Ende2 { get; private set; }

        /// <summary>
        /// Ruft die Anzahl Arb Tage2 ab.
        /// </summary>
        public string AnzahlArbTage2 { get; private set; }

        /// <summary>
        /// Ruft die Beginn3 ab.
        /// </summary>
        public string Beginn3 { get; private set; }

        /// <summary>
        /// Ruft die Ende3 ab.
        /// </summary>
        public string Ende3 { get; private set; }

        /// <summary>
        /// Ruft die Anzahl Arb Tage3 ab.
        /// </summary>
        public string AnzahlArbTage3 { get; private set; }

        /// <summary>
        /// Ruft die Kuerz Arb Entgelt ab.
        /// </summary>
        public string KuerzArbEntgelt { get; private set; }

        /// <summary>
        /// Ruft die Arb Tage Freistellung ab.
        /// </summary>
        public string ArbTageFreistellung { get; private set; }

        /// <summary>
        /// Ruft die Kurz Faktor ab.
        /// </summary>
        public string KuerzFaktor { get; private set; }
    }
}
