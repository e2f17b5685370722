using Solratia.svnet.BausteinSub;
using Solratia.svnet.Feld;
using System;
using System.Collections.Generic;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// DEÜV-Blockvorspann Statusdaten Offsetzeiten
    /// </summary>
    public class DBVO : BausteinGemeinsam
    {
        /// <summary>
        /// Arbeitsunfähigkeit
        /// </summary>
        public string ArbeitsUnfaehigkeit { get; private set; }
        /// <summary>
        /// beginnAu
        /// </summary>
        public string BeginnAu { get; private set; }
        /// <summary>
        /// beginn1
        /// </summary>
        public string Beginn1 { get; private set; }
        /// <summary>
        /// ende1
        /// </summary>
        public string Ende1 { get; private set; }
        /// <summary>
        /// beginn2
        /// </summary>
        public string Beginn2 { get; private set; }
        /// <summary>
        /// ende2
        /// </summary>
        public string Ende2 { get; private set; }
        /// <summary>
        /// beginn3
        /// </summary>
        public string Beginn3 { get; private set; }
        /// <summary>
        /// ende3
        /// </summary>
        public string Ende3 { get; private set; }
        /// <summary>
        /// beginn4
        /// </summary>
        public string Beginn4 { get; private set; }
        /// <summary>
        /// ende4
        /// </summary>
        public string Ende4 { get; private set; }
        /// <summary>
        /// beginn5
        /// </summary>
        public string Beginn5 { get; private set; }
        /// <summary>
        /// ende5
        /// </summary>
        public string Ende5 { get; private set; }
        /// <summary>
        /// beginn6
        /// </summary>
        public string Beginn6 { get; private set; }
        /// <summary>
        /// ende6
        /// </summary>
        public string Ende6 { get; private set; }
        /// <summary>
        /// beginn7
        /// </summary>
        public string Beginn7 { get; private set; }
        /// <summary>
        /// ende7
        /// </summary>
        public string Ende7 { get; private set; }
        /// <summary>
        /// beginn8
        /// </summary>
        public string Beginn8 { get; private set; }
        /// <summary>
        /// ende8
        /// </summary>
        public string Ende8 { get; private set; }
        /// <summary>
        /// beginn9
        /// </summary>
        public string Beginn9 { get; private set; }
        /// <summary>
        /// ende9
        /// </summary>
        public string Ende9 { get; private set; }
        /// <summary>
        /// beginn10
        /// </summary>
        public string Beginn10 { get; private set; }
        /// <summary>
        /// ende10
        /// </summary>
        public string Ende10 { get; private set; }
        /// <summary>
        /// beginn11
        /// </summary>
        public string Beginn11 { get; private set; }
        /// <summary>
        /// ende11
        /// </summary>
        public string Ende11 { get; private set; }
        /// <summary>
        /// beginn12
        /// </summary>
        public string Beginn12 { get; private set; }
        /// <summary>
        /// ende12
        /// </summary>
        public string Ende12 { get; private set; }
        /// <summary>
        /// beginn13
        /// </summary>
        public string Beginn13 { get; private set; }
        /// <summary>
        /// ende13
        /// </summary>
        public string Ende13 { get; private set; }
        /// <summary>
        /// beginn14
        /// </summary>
        public string Beginn14 { get; private set; }
        /// <summary>
        /// ende14
        /// </summary>
        public string Ende14 { get; private set; }
        /// <summary>
        /// beginn15
        /// </summary>
        public string Beginn15 { get; private set; }
        /// <summary>
        /// ende15
        /// </summary>
        public string Ende15 { get; private set; }
        /// <summary>
        /// Grundantrag
        /// </summary>
        public string GrundAnforderung { get; private set; }
        /// <summary>
        /// Beginn der AU SV-Träger
        /// </summary>
        public string BeginnAuSvTraeger { get; private set; }
        /// <summary>
        /// AU Datensätze
        /// </summary>
        public List<DBVOAU> AuDaten;
        /// <summary>
        /// AU Gesamtlänge
        /// </summary>
        public int LaengeAu { get; private set; }
        /// <summary>
        /// AU Anzahl
        /// </summary>
        public int AnzahlAu { get; private set; }

        /// <summary>
        /// Konstrukor
        /// </summary>
        /// <param name="zeile">die zu prüfende Zeile</param>
        public DBVO(string zeile, int offset, string dslwVersion) : base()
        {
            // The block type is set before any validation because the error messages below read it
            // through GetSteinTyp; moving this line after the null check would leave those
            // messages without the right block name.
            SteinTyp = BausteinGemeinsam.BauSteinTyp.DBVO;

            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
            }

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            LaengeAu = 0;
            this.Zeile = zeile;


            CFeld cf = new CFeld(Zeile, OffSet);
            // The version decides the whole layout. "07" to "10" select the short 24-character
            // header, which is followed by a variable number of DBVOAU records. Any other value,
            // including null, selects the 253-character layout with fifteen fixed begin/end pairs.
            // The comparison is an exact string match, so "7" or " 07" falls into the long layout.
            if (dslwVersion != null && (dslwVersion == "07" ||
                                        dslwVersion == "08" ||
                                        dslwVersion == "09" ||
                                        dslwVersion == "10"
                    ))
            {
                
                // Laenge covers only this header. The DBVOAU records that follow are counted
                // separately in LaengeAu, so a caller needs Laenge + LaengeAu to skip past the
                // whole block. For example, with Laenge 24 and three records of length n, that is
                // 24 + 3n characters.
                Laenge = 24;
                // AuDaten is created only in this branch. In the long layout it stays null, and
                // AnzahlAu stays 0 because SetAnzahlAu is never registered there, so the record
                // loop at the end does not run.
                AuDaten = new List<DBVOAU>();               

                // Positions are 1-based and inclusive, and the third value is the width: 6..13 is
                // 8 characters. The fields must be contiguous and added in ascending order,
                // because the length check below compares Laenge with the StelleBis of the last
                // field added.
                cf.Add(new CFeld.Feld(  1,  4,  4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe                      , "KE", SetKennung, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(  5,  5,  1, CFeld.Feld.DatenTyp.Numerisch     , CFeld.Feld.ArtTyp.Mussangabe                      , "GRUNDAV", SetGrundAnforderung, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(  6, 13,  8, CFeld.Feld.DatenTyp.Numerisch     , CFeld.Feld.ArtTyp.Mussangabe                      , "AU-AB-AG", SetBeginnAu, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld( 14, 21,  8, CFeld.Feld.DatenTyp.Numerisch     , CFeld.Feld.ArtTyp.Mussangabe                      , "AU-AB-SV", SetBeginnAuSvTraeger, BauSteinTyp.Ohne));
                // In this layout the incapacity indicator is at position 22, while the long layout
                // has it at position 5. The same property is filled from different places
                // depending on the version.
                cf.Add(new CFeld.Feld( 22, 22,  1, CFeld.Feld.DatenTyp.Numerisch     , CFeld.Feld.ArtTyp.Mussangabe                      , "KZ-AK-AU", SetArbeitsUnfaehigkeit, BauSteinTyp.Ohne));
                // This is a two-digit numeric count, so 0 to 99 DBVOAU records can follow. It is
                // read as an int and drives the record loop, which means a value of 0 yields an
                // empty AuDaten list.
                cf.Add(new CFeld.Feld( 23, 24,  2, CFeld.Feld.DatenTyp.Numerisch     , CFeld.Feld.ArtTyp.Mussangabe                      , "ANZAHL-AU", SetAnzahlAu, BauSteinTyp.Ohne));
            }
            else
            {
                // The 253 characters are 5 for KE and KZAU, 8 for AUAB, and fifteen begin/end
                // pairs of 8 characters each: 5 + 8 + 15 * 16 = 253, which matches the StelleBis
                // 0x00fd of EN15.
                Laenge = 253;                

                // The hex positions give the same 1-based inclusive ranges as the decimal ones
                // above: 0x0001..0x0004 is 1..4.
                cf.Add(new CFeld.Feld(0x0001, 0x0004, 0x0004, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe             , "KE"    , SetKennung   , BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x0005, 0x0005, 0x0001, CFeld.Feld.DatenTyp.Numerisch     , CFeld.Feld.ArtTyp.Mussangabe             , "KZAU"  , SetArbeitsUnfaehigkeit, BauSteinTyp.Ohne));
                // MussangabeBedingungen marks a field as required only under conditions, unlike
                // the Mussangabe fields. The dates in this layout carry that kind, so they may
                // legitimately be blank.
                cf.Add(new CFeld.Feld(0x0006, 0x000d, 0x0008, CFeld.Feld.DatenTyp.Numerisch     , CFeld.Feld.ArtTyp.MussangabeBedingungen, "AUAB"  , SetBeginnAu           , BauSteinTyp.Ohne));

                // Each pair takes 16 characters: BGk starts at 14 + 16*(k-1) and ENk at 22 +
                // 16*(k-1). For example, BG15 is 14 + 224 = 238 = 0x00ee, and EN15 ends at 253 =
                // 0x00fd.
                cf.Add(new CFeld.Feld(0x000e, 0x0015, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG1" , SetBeginn1, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x0016, 0x001d, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN1" , SetEnde1, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x001e, 0x0025, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG2" , SetBeginn2, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x0026, 0x002d, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN2" , SetEnde2, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x002e, 0x0035, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG3" , SetBeginn3, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x0036, 0x003d, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN3" , SetEnde3, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x003e, 0x0045, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG4" , SetBeginn4, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x0046, 0x004d, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN4" , SetEnde4, BauSteinTyp.Ohne));
                
                cf.Add(new CFeld.Feld(0x004e, 0x0055, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG5" , SetBeginn5, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x0056, 0x005d, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN5" , SetEnde5, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x005e, 0x0065, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG6" , SetBeginn6, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x0066, 0x006d, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN6" , SetEnde6, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x006e, 0x0075, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG7" , SetBeginn7, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x0076, 0x007d, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN7" , SetEnde7, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x007e, 0x0085, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG8" , SetBeginn8, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x0086, 0x008d, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN8" , SetEnde8, BauSteinTyp.Ohne));

                cf.Add(new CFeld.Feld(0x008e, 0x0095, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG9" , SetBeginn9, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x0096, 0x009d, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN9" , SetEnde9, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x009e, 0x00a5, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG10", SetBeginn10, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x00a6, 0x00ad, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN10", SetEnde10, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x00ae, 0x00b5, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG11", SetBeginn11, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x00b6, 0x00bd, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN11", SetEnde11, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x00be, 0x00c5, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG12", SetBeginn12, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x00c6, 0x00cd, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN12", SetEnde12, BauSteinTyp.Ohne));
                                                                                                                                                                
                cf.Add(new CFeld.Feld(0x00ce, 0x00d5, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG13", SetBeginn13, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x00d6, 0x00dd, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN13", SetEnde13, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x00de, 0x00e5, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG14", SetBeginn14, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x00e6, 0x00ed, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN14", SetEnde14, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x00ee, 0x00f5, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BG15", SetBeginn15, BauSteinTyp.Ohne));
                cf.Add(new CFeld.Feld(0x00f6, 0x00fd, 0x0008, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "EN15", SetEnde15, BauSteinTyp.Ohne));
            }
            
      

            // This compares the whole buffer length with Laenge alone and does not add OffSet. A
            // block placed at a later offset therefore passes this check as long as the buffer
            // holds at least Laenge characters in total.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
            }

            // This guards the field table against itself, not the input. If a field is added,
            // removed or resized without updating Laenge, every construction throws, whatever the
            // data.
            if (Laenge != cf.Felder[cf.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException($"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert");
            }

            // CFeldHelper has to be assigned before the setters run, because every Set method
            // reads its value through it.
            this.CFeldHelper = cf;

            // Fields are read in the order they were added, each with index 0. Once KennungKorrekt
            // turns false, the remaining properties keep their default null or 0, and AnzahlAu in
            // particular stays 0.
            foreach (CFeld.Feld f in cf.Felder)
            {
                f.Setter(f.Name, 0);
                if (!KennungKorrekt)
                {
                    break;
                }
            }
            // KennungKorrekt is checked again here so that no records are parsed after a failed
            // identifier. If the identifier was wrong the count was never read anyway, but the
            // check keeps the loop from relying on that.
            for (int i = 0; i < AnzahlAu; i++)
            {
                if (!KennungKorrekt)
                {
                    break;
                }
                // Every record receives the same start position, OffSet + Laenge, right after this
                // header, together with its index i. Where record i actually lies inside the
                // buffer is therefore up to DBVOAU.
                DBVOAU dbvoau = new DBVOAU(Zeile, OffSet + Laenge, i, dslwVersion);
                AuDaten.Add(dbvoau);
                // LaengeAu accumulates the actual lengths of the parsed records rather than
                // multiplying a fixed size, so records of differing length are summed correctly.
                LaengeAu += dbvoau.Laenge;
            }
        }
        /// <summary>
        /// Arbeitsunfähigkeit lesen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetArbeitsUnfaehigkeit(string name, int index)
        {
            // The value is kept as text, exactly as CFeldHelper returns it, with no conversion to
            // a number.
            this.ArbeitsUnfaehigkeit = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beginn AU setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginnAu(string name, int index)
        {
            // The 8-digit value is stored as a string, and no date parsing happens here.
            this.BeginnAu = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beginn 1 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn1(string name, int index)
        {
            // Like all begin and end dates, this is stored as raw text from an 8-character numeric
            // field. Fields that are not filled are not turned into null here.
            this.Beginn1 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Ende 1 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde1(string name, int index)
        {
            this.Ende1 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beginn 2 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn2(string name, int index)
        {
            this.Beginn2 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Ende 2 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde2(string name, int index)
        {
            this.Ende2 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beginn 3 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn3(string name, int index)
        {
            this.Beginn3 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Ende 3 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde3(string name, int index)
        {
           Ende3 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beginn 4 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn4(string name, int index)
        {
            this.Beginn4 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Ende 4 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde4(string name, int index)
        {
           this.Ende4 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beginn 5 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn5(string name, int index)
        {
           this.Beginn5 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Ende 5 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde5(string name, int index)
        {
            this.Ende5 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beginn 6 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn6(string name, int index)
        {
            this.Beginn6 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Ende 6 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde6(string name, int index)
        {
            this.Ende6 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beginn 7 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn7(string name, int index)
        {
            this.Beginn7 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Ende 7 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde7(string name, int index)
        {
           Ende7 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beginn 8 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn8(string name, int index)
        {
            this.Beginn8 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Ende 8 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde8(string name, int index)
        {
           Ende8 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beginn 9 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn9(string name, int index)
        {
           Beginn9 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Ende 9 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde9(string name, int index)
        {
           Ende9 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beginn 10 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn10(string name, int index)
        {
          Beginn10 = CFeldHelper.GetFieldValueToString(name, index);

        }
        /// <summary>
        /// Ende 10 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde10(string name, int index)
        {
            Ende10 = CFeldHelper.GetFieldValueToString(name, index);
                
        }
        /// <summary>
        /// Beginn 11 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn11(string name, int index)
        {
            Beginn11 = CFeldHelper.GetFieldValueToString(name, index);       
        }
        /// <summary>
        /// Ende 11 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde11(string name, int index)
        {
            Ende11 = CFeldHelper.GetFieldValueToString(name, index);                
        }
        /// <summary>
        /// Beginn 12 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn12(string name, int index)
        {
            Beginn12 = CFeldHelper.GetFieldValueToString(name, index);    
        }
        /// <summary>
        /// Ende 12 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde12(string name, int index)
        {
            Ende12 = CFeldHelper.GetFieldValueToString(name, index);        
        }
        
        /// <summary>
        /// Beginn 13 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn13(string name, int index)
        {
            Beginn13 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Ende 13 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde13(string name, int index)
        {
            Ende13 = CFeldHelper.GetFieldValueToString(name, index);                
        }
        /// <summary>
        /// Beginn 14 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn14(string name, int index)
        {
            Beginn14 = CFeldHelper.GetFieldValueToString(name, index); 
        }
        /// <summary>
        /// Ende 14 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde14(string name, int index)
        {
            Ende14 = CFeldHelper.GetFieldValueToString(name, index);        
        }
        /// <summary>
        /// Beginn 15 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginn15(string name, int index)
        {
            Beginn15 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Ende 15 setzen
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetEnde15(string name, int index)
        {
            Ende15 = CFeldHelper.GetFieldValueToString(name, index);                
        }
        /// <summary>
        /// Grundantrag
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetGrundAnforderung(string name, int index)
        {
           // This is read only in the short layout, so for other versions GrundAnforderung stays
           // null.
           this.GrundAnforderung = CFeldHelper.GetFieldValueToString(name, index);                
        }
        /// <summary>
        /// Beginn der AU SV_Träger
        /// </summary>
        /// <param name="name">Feldname</param>
        /// <param name="index">Index (default 0)</param>
        private void SetBeginnAuSvTraeger(string name, int index)
        {
            // This is read only in the short layout, so for other versions BeginnAuSvTraeger stays
            // null.
            this.BeginnAuSvTraeger = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// AU Anzahl
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetAnzahlAu(string name,int index)
        {
            // This is the only setter that parses a number. The resulting int is used directly as
            // the loop bound for the DBVOAU records.
            AnzahlAu = CFeldHelper.GetFieldValueToInt(name, index);
        }
    }
}
