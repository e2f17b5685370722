using SOLRATIA.svnet.BausteinSub;
using SOLRATIA.svnet.Feld;
using System;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// DBUN - Unfall und Einmalzahlungen
    /// </summary>
    public class DBUN : BausteinGemeinsam
    {
        /// <summary>
        /// Konstruktor DBUN
        /// </summary>
        /// <param name="zeile">Der zu parsende String</param>
        /// <param name="offset">Der Parsing Offset</param>
        public DBUN(string zeile, int offset, string dslwVersion)
        {
            // The type is set before the empty check because the error message names the record
            // through GetSteinTyp(SteinTyp).
            SteinTyp = BauSteinTyp.DBUN;
            // A null or empty buffer is rejected before anything else, so every later step can
            // assume Zeile holds characters.
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));
            // OffSet is where this record starts inside Zeile; the field positions below count
            // from it, not from the start of the string.
            OffSet = offset;
            // The record occurs exactly once, so every setter below reads occurrence 0.
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;
            // The helper gets the buffer and offset now; field definitions are added per version
            // and read only after both length checks pass.
            CFeld cFeldHelper = new CFeld(Zeile, OffSet);

            // The format version selects the layout. Any value other than "08" or "07", including
            // null, falls through to the longest layout.
            switch (dslwVersion)
            {
                // Positions are 1-based and inclusive, and the third number is the width. For
                // example, 5 to 24 is 24 - 5 + 1 = 20 characters. The widths must add up to
                // Laenge: 4+20+8+15+8+8+8+8+8 = 87.
                case "08":
                    Laenge = 87;
                    // KE must stay the first field in every layout, because a wrong identifier
                    // stops the setter loop before any other field is read.
                    cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(5, 24, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNFALLAZ", new CFeld.Feld.SetValue(SetUnfallaktenzeichen), BauSteinTyp.Ohne));
                    // In this layout the date at 25-32 is read as V-TAG into TagVersicherungsfall.
                    cFeldHelper.Add(new CFeld.Feld(25, 32, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "V-TAG", new CFeld.Feld.SetValue(SetTagVersicherungsfall), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(33, 47, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", new CFeld.Feld.SetValue(SetIkTraeger), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(48, 55, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZUSCHL-1", new CFeld.Feld.SetValue(SetZuschlaege1), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(56, 63, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZUSCHL-2", new CFeld.Feld.SetValue(SetZuschlaege2), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZUSCHL-3", new CFeld.Feld.SetValue(SetZuschlaege3), BauSteinTyp.Ohne));
                    // Only this layout has FREISTZUSCHL, so AusgefZuschlaege stays null for every
                    // other version.
                    cFeldHelper.Add(new CFeld.Feld(72, 79, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FREISTZUSCHL", new CFeld.Feld.SetValue(SetAusgefZuschlaege), BauSteinTyp.Ohne));
                    // EZUV is the last field here, and its end position 87 must equal Laenge, or
                    // the check after the switch throws.
                    cFeldHelper.Add(new CFeld.Feld(80, 87, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZUV", new CFeld.Feld.SetValue(SetEinmalZahlungen), BauSteinTyp.Ohne));
                    break;

                // This layout is the "08" layout without FREISTZUSCHL. EZUV moves up to 72-79,
                // giving 4+20+8+15+8+8+8+8 = 79.
                case "07":
                    Laenge = 79;
                    cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(5, 24, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNKZ", new CFeld.Feld.SetValue(SetUnfallaktenzeichen), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(25, 32, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "V-TAG", new CFeld.Feld.SetValue(SetTagVersicherungsfall), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(33, 47, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", new CFeld.Feld.SetValue(SetIkTraeger), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(48, 55, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU1", new CFeld.Feld.SetValue(SetZuschlaege1), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(56, 63, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU2", new CFeld.Feld.SetValue(SetZuschlaege2), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU3", new CFeld.Feld.SetValue(SetZuschlaege3), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(72, 79, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZUV", new CFeld.Feld.SetValue(SetEinmalZahlungen), BauSteinTyp.Ohne));
                    break;

                default:
                    // The default layout holds three surcharge periods instead of one-off
                    // payments, so EinmalZahlungen and AusgefZuschlaege stay null for it.
                    Laenge = 127;
                    cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", new CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(5, 24, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNKZ", new CFeld.Feld.SetValue(SetUnfallaktenzeichen), BauSteinTyp.Ohne));
                    // UTAG uses the same positions as V-TAG, and its setter writes the same
                    // TagVersicherungsfall property.
                    cFeldHelper.Add(new CFeld.Feld(25, 32, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UTAG", new CFeld.Feld.SetValue(SetUnfalltag), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(33, 47, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", new CFeld.Feld.SetValue(SetIkTraeger), BauSteinTyp.Ohne));
                    // LSTFR is defined as alphanumeric, unlike the numeric amounts that follow.
                    cFeldHelper.Add(new CFeld.Feld(48, 55, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTFR", new CFeld.Feld.SetValue(SetLstFreiZuschlaege), BauSteinTyp.Ohne));
                    // Each period takes 24 characters: begin, end and amount of 8 each. The three
                    // periods fill 48 to 127, since 47 + 3 × 24 = 119 + 8 = 127.
                    cFeldHelper.Add(new CFeld.Feld(56, 63, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTBG1", new CFeld.Feld.SetValue(SetBeginn1), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTEN1", new CFeld.Feld.SetValue(SetEnde1), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(72, 79, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU1", new CFeld.Feld.SetValue(SetZuschlaege1), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(80, 87, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTBG2", new CFeld.Feld.SetValue(SetBeginn2), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(88, 95, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTEN2", new CFeld.Feld.SetValue(SetEnde2), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(96, 103, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU2", new CFeld.Feld.SetValue(SetZuschlaege2), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(104, 111, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTBG3", new CFeld.Feld.SetValue(SetBeginn3), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(112, 119, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTEN3", new CFeld.Feld.SetValue(SetEnde3), BauSteinTyp.Ohne));
                    cFeldHelper.Add(new CFeld.Feld(120, 127, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU3", new CFeld.Feld.SetValue(SetZuschlaege3), BauSteinTyp.Ohne));
                    break;
            }

            // This check must come after the switch, because Laenge is only known once the version
            // has chosen a layout.
            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            // This guards the field tables. If a field is added or moved so that the last end
            // position no longer equals Laenge, construction fails instead of reading a shifted
            // layout.
            if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

            // The property must be set before the setters run, because each setter reads its value
            // through CFeldHelper.
            CFeldHelper = cFeldHelper;

            // Fields are read in the order they were added, which puts KE first.
            foreach (CFeld.Feld feld in cFeldHelper.Felder)
            {
                // Each setter gets the field name and occurrence 0, and reads that field's text
                // into its property.
                feld.Setter.Invoke(feld.Name, 0);
                // Once the identifier is found to be wrong, the remaining fields are left unread
                // and their properties stay null.
                if (!KennungKorrekt)
                    return;
            }
        }

        /// <summary>
        /// Methode setzt Wert Unfallaktenzeichen 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetUnfallaktenzeichen(string name, int index)
        {
            Unfallaktenzeichen = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt Wert Unfalltag 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetUnfalltag(string name, int index)
        {
            // UTAG and V-TAG both fill TagVersicherungsfall, so callers see one property whatever
            // the version.
            TagVersicherungsfall = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Methode setzt Wert IkTraeger 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetIkTraeger(string name, int index)
        {
            IkTraeger = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt Wert LstFreiZuschlaege 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetLstFreiZuschlaege(string name, int index)
        {
            LstFreiZuschlaege = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt Wert Beginn1 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetBeginn1(string name, int index)
        {
            Beginn1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt Wert Ende1 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetEnde1(string name, int index)
        {
            Ende1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt Wert Zuschlaege1 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetZuschlaege1(string name, int index)
        {
            Zuschlaege1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt Wert Beginn2 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetBeginn2(string name, int index)
        {
            Beginn2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt Wert Ende2 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetEnde2(string name, int index)
        {
            Ende2 = CFeldHelper.GetFieldValueToString(name, index);
        }



        /// <summary>
        /// Methode setzt Wert Zuschlaege2 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetZuschlaege2(string name, int index)
        {
            Zuschlaege2 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Methode setzt Wert Beginn3 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetBeginn3(string name, int index)
        {
            Beginn3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt Wert Ende3 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetEnde3(string name, int index)
        {
            Ende3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt Wert Zuschlaege3 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetZuschlaege3(string name, int index)
        {
            Zuschlaege3 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt Wert AusgefZuschlaege 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetAusgefZuschlaege(string name, int index)
        {
            // This setter is used only by the "08" layout.
            AusgefZuschlaege = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Methode setzt Wert TagVersicherungsfall 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetTagVersicherungsfall(string name, int index)
        {
            // This setter is used only by the "08" and "07" layouts, for the V-TAG field.
            TagVersicherungsfall = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Methode setzt Wert EinmalZahlungen 
        /// </summary>
        /// <param name="name">Feld</param>
        /// <param name="index">Die Messageindex</param>
        private void SetEinmalZahlungen(string name, int index)
        {
            // EinmalZahlungen is set only in the "08" and "07" layouts.
            EinmalZahlungen = CFeldHelper.GetFieldValueToString(name, index);
        }


        /// <summary>
        /// Das Unfallaktenzeichen
        /// </summary>
        public string Unfallaktenzeichen { get; private set; }

        /// <summary>
        /// Das IK des Unfallträgers 
        /// </summary>
        public string IkTraeger { get; private set; }

        /// <summary>
        /// Der Betrag der Lohn-, Entgelt- od. Erwerbsersatzleistung, die im Monat des Versicherungsfalles freizustellen ist 
        /// </summary>
        public string LstFreiZuschlaege { get; private set; }

        /// <summary>
        ///  Das Datum des ersten Beginn der Aufhebungszeitraumes wegen Erhöhung des Zahlbetrages 
        /// </summary>
        public string Beginn1 { get; private set; }

        /// <summary>
        /// Das Datum des ersten Ende der Aufhebungszeitraumes wegen Erhöhung des Zahlbetrages 
        /// </summary>
        public string Ende1 { get; private set; }

        /// <summary>
        /// Der Betrag der freigestellten Entgeltlichen Leistung ersten Aufhebungszeitraumes  
        /// </summary>
        public string Zuschlaege1 { get; private set; }

        /// <summary>
        ///  Das Datum des zweiten Beginn der Aufhebungszeitraumes wegen Erhöhung des Zahlbetrages 
        /// </summary>
        public string Beginn2 { get; private set; }

        /// <summary>
        /// Das Datum des zweiten Ende der Aufhebungszeitraumes wegen Erhöhung des Zahlbetrages
        /// </summary>
        public string Ende2 { get; private set; }

        /// <summary>
        /// Der Betrag der freigestellten Entgeltlichen Leistung erweiten Aufhebungszeitraumes   
        /// </summary>
        public string Zuschlaege2 { get; private set; }

        /// <summary>
        ///  Das Datum des dritten Beginn der Aufhebungszeitraumes wegen Erhöhung des Zahlbetrages 
        /// </summary>
        public string Beginn3 { get; private set; }

        /// <summary>
        /// Das Datum des dritten Ende der Aufhebungszeitraumes wegen Erhöhung des Zahlbetrages
        /// </summary>
        public string Ende3 { get; private set; }

        /// <summary>
        /// Der Betrag der freigestellten Entgeltlichen Leistung dritten Aufhebungszeitraumes     
        /// </summary>
        public string Zuschlaege3 { get; private set; }

        /// <summary>
        /// Nachzuzahlender Lohn-, Entgelt- oder Erwerbsersatz für den Monat des Versicherungsfalles. 
        /// </summary>
        public string AusgefZuschlaege { get; set; }

        /// <summary>
        /// Der Tag des tödlichen Versicherungsfalls 
        /// </summary>
        public string TagVersicherungsfall { get; private set; }

        /// <summary>
        /// Der Betrag bei Zahlung einer einmaligen Leistung 
        /// </summary>
        public string EinmalZahlungen { get; private set; }

    }

}
