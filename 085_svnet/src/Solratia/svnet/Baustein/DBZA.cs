namespace Solratia.svnet.Baustein
{
    using System;

    using Solratia.svnet.Feld;

    /// <summary>
    /// Definiert einen Baustein für die Arbeitszeitdaten und prüft ob alles in Ordnung ist.
    /// </summary>
    /// <seealso cref="Solratia.svnet.Baustein.BausteinGemeinsam" />
    public class DBZA : BausteinGemeinsam
    {

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DBZA"/> Klasse.Definition AZ für die DSLW 07-10
        /// Definition AZ für die DSLW ab Version 01
        /// </summary>
        /// <param name="zeile">Der zu prüfende Buffer.</param>
        /// <param name="offset">Der Offset der Prüfung.</param>
        /// <param name="dslwVersion">The dslw version.</param>
        /// <exception cref="ArgumentException">
        /// Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!
        /// or
        /// Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!
        /// or
        /// Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert
        /// </exception>
        public DBZA(string zeile, int offset, string dslwVersion)
        {
            this.SteinTyp = BauSteinTyp.DBZA;

            // Null and empty buffers are rejected before any field is defined. SteinTyp is set
            // first so this message can name the block type.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(this.SteinTyp)}\" darf nicht leer sein!");
            }

            this.OffSet = offset;

            // This block occurs exactly once per record, which is why the setters below always
            // receive index 0.
            this.MaxAnzahl = 1;
            this.Anzahl = 1;

            this.Zeile = zeile;

            CFeld cf = new CFeld(this.Zeile, this.OffSet);

            // je nach DSLWVersion definitionsanpassungen
            if (dslwVersion != null && 
                (dslwVersion == "07" || dslwVersion == "08" || dslwVersion == "09" || dslwVersion == "10"))
            {
                // Definition AZ für die DSLW 07-10
                this.Laenge = 60;
                cf.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANZAHL-STD", this.SetAnzahlStunden, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(10, 13, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "REG-AZ", this.SetArbeitszeitWoech, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(14, 18, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MAZR-1", this.SetMehrArbStd1, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(19, 26, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZBEGINN-2", this.SetBeginn2, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(27, 34, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZENDE-2", this.SetEnde2, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(35, 39, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MAZR-2", this.SetMehrArbStd2, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(40, 47, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZBEGINN-3", this.SetBeginn3, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(48, 55, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZENDE-3", this.SetEnde3, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(56, 60, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MAZR-3", this.SetMehrArbStd3, BausteinGemeinsam.BauSteinTyp.Ohne));
            }
            else
            {
                // Definition AZ für die DSLW ab Version 01
                this.Laenge = 76;
                cf.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", this.SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ANSTD", this.SetAnzahlStunden, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(10, 13, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "REGAZ", this.SetArbeitszeitWoech, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZBE1", this.SetBeginn1, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(22, 29, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZEN1", this.SetEnde1, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(30, 34, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MAZR1", this.SetMehrArbStd1, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(35, 42, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZBE2", this.SetBeginn2, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(43, 50, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZEN2", this.SetEnde2, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(51, 55, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MAZR2", this.SetMehrArbStd2, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(56, 63, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZBE3", this.SetBeginn3, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZEN3", this.SetEnde3, BausteinGemeinsam.BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(72, 76, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MAZR3", this.SetMehrArbStd3, BausteinGemeinsam.BauSteinTyp.Ohne));
            }

            // Only the buffer length is compared with Laenge; the offset is not added to it here.
            // Any trailing characters beyond Laenge are accepted.
            if (this.Zeile.Length < this.Laenge)
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(this.SteinTyp)}\" muss mindestens {this.Laenge} Zeichen enthalten!");
            }

            // The last field's end position must equal Laenge, so a field list that stops short of
            // or overruns the declared block length is rejected. This catches edits where a field
            // is added, removed or resized without updating Laenge. Example: the layout for 07 to
            // 10 ends with MAZR-3 at 56..60, matching Laenge 60.
            if (this.Laenge != cf.Felder[cf.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // CFeldHelper must be assigned before the loop, because every setter reads its value
            // through CFeldHelper.
            this.CFeldHelper = cf;
            // Setters run in list order, with index 0 because MaxAnzahl is 1. After each setter
            // the loop checks KennungKorrekt and stops once it is false. KE comes first, so every
            // later property stays null when the check fails on it. Keep KE at the head of both
            // layouts, or fields before it would be read regardless of the check.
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
        /// Setzt die AnzahlStunden.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetAnzahlStunden(string name, int index)
        {
            // The value is stored as the field's text; no number conversion happens here, so the 5
            // characters of ANZAHL-STD or ANSTD are kept as read.
            this.AnzahlStunden = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die ArbeitszeitWoech.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetArbeitszeitWoech(string name, int index)
        {
            this.ArbeitszeitWoech = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Beginn1.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetBeginn1(string name, int index)
        {
            // Set only by the 76-character layout; after parsing a 07 to 10 block, Beginn1 is
            // null.
            this.Beginn1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die Ende1.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetEnde1(string name, int index)
        {
            // Set only by the 76-character layout; after parsing a 07 to 10 block, Ende1 is null.
            this.Ende1 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Setzt die MehrArbStd1.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetMehrArbStd1(string name, int index)
        {
            this.MehrArbStd1 = this.CFeldHelper.GetFieldValueToString(name, index);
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
        /// Setzt die MehrArbStd2.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetMehrArbStd2(string name, int index)
        {
            this.MehrArbStd2 = this.CFeldHelper.GetFieldValueToString(name, index);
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
        /// Setzt die MehrArbStd3.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        private void SetMehrArbStd3(string name, int index)
        {
            this.MehrArbStd3 = this.CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Ruft die Anzahl Stunden ab.
        /// </summary>
        public string AnzahlStunden { get; private set; }

        /// <summary>
        /// Ruft die Arbeitszeit Woech ab.
        /// </summary>
        public string ArbeitszeitWoech { get; private set; }

        /// <summary>
        /// Ruft die Beginn1 ab.
        /// </summary>
        public string Beginn1 { get; private set; }

        /// <summary>
        /// Ruft die Ende1 ab.
        /// </summary>
        public string Ende1 { get; private set; }

        /// <summary>
        /// Ruft die Mehr Arb Std1 ab.
        /// </summary>
        public string MehrArbStd1 { get; private set; }

        /// <summary>
        /// Ruft die Beginn2 ab.
        /// </summary>
        public string Beginn2 { get; private set; }

        /// <summary>
        /// Ruft die Ende2 ab.
        /// </summary>
        public string Ende2 { get; private set; }

        /// <summary>
        /// Ruft die Mehr Arb Std2 ab.
        /// </summary>
        public string MehrArbStd2 { get; private set; }

        /// <summary>
        /// Ruft die Beginn3 ab.
        /// </summary>
        public string Beginn3 { get; private set; }

        /// <summary>
        /// Ruft die Ende3 ab.
        /// </summary>
        public string Ende3 { get; private set; }

        /// <summary>
        /// Ruft die Mehr Arb Std3 ab.
        /// </summary>
        public string MehrArbStd3 { get; private set; }
    }
}
