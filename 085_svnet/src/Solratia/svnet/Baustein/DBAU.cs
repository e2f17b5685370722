/*
 * Parses one DBAU block from a fixed-width record string whose layout depends on the DSER version
 * passed in. The constructor registers the common fields from position 1 to 93, then adds
 * version-specific fields for "04" or "05" and sets the expected length. It checks the buffer
 * against that length and against the last field's end position, and finally runs every field
 * setter in order. Each setter reads its value through CFeldHelper and stores it in a string
 * property, so numeric fields are also kept as text.
 */
using Solratia.svnet.helper;
using System;
using Solratia.svnet.enums.svnet;
using Solratia.svnet.Feld;
using Solratia.svnet.Messages;


namespace Solratia.svnet.Baustein
{
    ///<summary>
    /// Teil Arbeitsunfähigkeit (U1, U2) der zugehörigen Arbeitsunfähigkeit-Meldung (u1, u2)
    /// </summary>
    public class DBAU : BausteinGemeinsam
    {
        ///<param name="zeile">Der BausteinString wird in der Datenaufbereitung gefüllt.</param>
        ///<param name="offset">Gibt die Startstelle im String beim Lesen des Bausteins an (z.B. in einem Messages-Satz)</param>
        ///<param name="dserVersion">Die DSER-Version; bei "04" und "05" werden zusätzliche Felder gelesen.</param>
        public DBAU(string zeile, int offset, string dserVersion)
        {
            

            // Assigned before validation so the exception messages can name the block type.
            this.SteinTyp = BauSteinTyp.DBAU;

            // Null or empty input fails immediately with an ArgumentException.
            if (String.IsNullOrEmpty(zeile))
            {
                throw new System.ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // Unlike DBAN and DBAV, Laenge is not set here; it depends on the version and is
            // chosen in the switch below.
            this.OffSet   = offset;
            
            // One occurrence only, which is why every setter below is called with index 0.
            MaxAnzahl = 1;
            Anzahl    = 1;

            this.Zeile    =  zeile;
            // vorhandene Zeile parsen ...
            CFeld parsing = new CFeld(this.Zeile, this.OffSet);
                        

            // DBAU-Kennung  = Syntax-Check
            parsing.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));

            // Fields are registered in position order with no gaps, each length being end minus
            // start plus one. The last field's end position is what the length check compares
            // against.
            parsing.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,"KENNZV", SetKennzVerarbeitung, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", SetErstZeitrVom, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", SetErstZeitrBis, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB", SetArtAbrechnung, BauSteinTyp.Ohne)); 
            // EG takes positions 23 to 31, so 31 minus 23 plus 1 gives its 9 characters.
            parsing.Add(new CFeld.Feld(23, 31, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EG", SetEntgelt, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(32, 32, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTEG", SetArtEntgelt, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(33, 33, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABTG", SetAbtretung, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(34, 38, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AUSFALLZ", SetAusfallzeit, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(39, 39, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAUSFALLZ", SetArtAusfallzeit, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(40, 43, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZWOECH", SetArbeitszeitWoechentlich, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(44, 47, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "AZTGL", SetArbeitszeitTaeglich, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(48, 56, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "FBRUTAU", SetFortgezsBruttoArbEntgelt, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(57, 65, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FAGANT", SetFortgezArbeitgeberanteile, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(66, 70, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ", SetErstattungsSatz, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(71, 79, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U", SetErstattungsBetrag, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(80, 80, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "URAU", SetUrsacheAu, BauSteinTyp.Ohne));
            parsing.Add(new CFeld.Feld(81, 81, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "AUTG", SetKennzAuTag, BauSteinTyp.Ohne));
            // RESERVE1 fills 82 to 85 so that LAT starts at 86; removing it would shift every
            // later field.
            parsing.Add(new CFeld.Feld(82, 85, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1",  SetReserve1, BauSteinTyp.Ohne));
            // LAT ends at 93, the block length used when no extended version is given.
            parsing.Add(new CFeld.Feld(86, 93, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LAT", SetLetzterArbeitstag, BauSteinTyp.Ohne));
            
            // The version string must match exactly; any other value, including null, takes the
            // default branch and reads only the 93-character base layout.
            switch (dserVersion)
            {
                // Version 05 splits positions 94 to 202 into EZB (9), SVAE (9) and RESERVE2 (91):
                // 9 + 9 + 91 = 109, and 93 + 109 = 202.
                case "05":
                    this.Laenge   = 202;
                    parsing.Add(new CFeld.Feld(94, 102, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EZB", SetErstFaehigeAgZuwendBav, BauSteinTyp.Ohne));
                    parsing.Add(new CFeld.Feld(103, 111, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "SVAE", SetSvPflArbeitsEntgelt, BauSteinTyp.Ohne));
                    parsing.Add(new CFeld.Feld(112, 202, 91, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, BauSteinTyp.Ohne));
                    break;
                // Version 04 has no SVAE, so RESERVE2 starts at 103 and takes 100 characters to
                // keep the same end position 202; SvPflArbeitsEntgelt then stays null.
                case "04":
                    this.Laenge   = 202;
                    parsing.Add(new CFeld.Feld(94, 102, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EZB", SetErstFaehigeAgZuwendBav, BauSteinTyp.Ohne));
                    parsing.Add(new CFeld.Feld(103, 202, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, BauSteinTyp.Ohne));
                    break;
                // With the base layout the three version-specific properties are never set and
                // stay null.
                default:
                    this.Laenge   = 93;
                    break;
            }
            

           
            



            // A buffer shorter than the version's length, e.g. 150 characters under version 05
            // where 202 are needed, throws before any field is read.
            if (Zeile.Length < this.Laenge)
            {
                throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(this.SteinTyp), this.Laenge));
            }
            // Catches a mismatch between the Laenge chosen in the switch and the last registered
            // field, e.g. when a field is added to one version branch without changing its length.
            if (this.Laenge != parsing.Felder[parsing.Felder.Count - 1].StelleBis)
            {
                throw new System.ArgumentException("Die Länge des \"" + GetSteinTyp(this.SteinTyp) + "\" ist falsch definiert");
            }

            // Must be assigned before the loop because every setter reads its value through
            // CFeldHelper.
            this.CFeldHelper = parsing;

          
            
            
            foreach (CFeld.Feld feld in parsing.Felder)
            {
                // Setters run in registration order. Once KennungKorrekt is false after a call,
                // the constructor returns and leaves the remaining properties null without raising
                // an error.
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) return;
            }


           
        }







        /// <summary>
        /// Each setter stores the text of the named field at the given index; they are only invoked
        /// through the delegates registered above.
        /// </summary>
        private void SetKennzVerarbeitung(string name, int index)
        {
            this.KennzVerarbeitung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstZeitrVom(string name, int index)
        {
            this.ErstZeitrVom = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstZeitrBis(string name, int index)
        {
            this.ErstZeitrBis = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArtAbrechnung(string name, int index)
        {
            this.ArtAbrechnung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetEntgelt(string name, int index)
        {
            this.Entgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArtEntgelt(string name, int index)
        {
            this.ArtEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAbtretung(string name, int index)
        {
            this.Abtretung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAusfallzeit(string name, int index)
        {
            this.Ausfallzeit = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArtAusfallzeit(string name, int index)
        {
            this.ArtAusfallzeit = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArbeitszeitWoechentlich(string name, int index)
        {
            this.ArbeitszeitWoechentlich = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArbeitszeitTaeglich(string name, int index)
        {
            this.ArbeitszeitTaeglich = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetFortgezsBruttoArbEntgelt(string name, int index)
        {
            this.FortgezsBruttoArbEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetFortgezArbeitgeberanteile(string name, int index)
        {
            this.FortgezArbeitgeberanteile = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstattungsSatz(string name, int index)
        {
            this.ErstattungsSatz = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstattungsBetrag(string name, int index)
        {
            this.ErstattungsBetrag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetUrsacheAu(string name, int index)
        {
            this.UrsacheAu = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetKennzAuTag(string name, int index)
        {
            this.KennzAuTag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetReserve1(string name, int index)
        {
            this.Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetLetzterArbeitstag(string name, int index)
        {
            this.LetzterArbeitstag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstFaehigeAgZuwendBav(string name, int index)
        {
            this.ErstFaehigeAgZuwendBav = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetSvPflArbeitsEntgelt(string name, int index)
        {
            this.SvPflArbeitsEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetReserve2(string name, int index)
        {
            this.Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }


        //Properties für Baustein DBAU

        public string KennzVerarbeitung { get; private set; }
        /// <summary>
        /// Dates, amounts and codes are all exposed as strings exactly as GetFieldValueToString
        /// returns them, so callers must convert them themselves.
        /// </summary>
        public string ErstZeitrVom { get; private set; }
        public string ErstZeitrBis { get; private set; }
        public string ArtAbrechnung { get; private set; }
        public string Entgelt { get; private set; }
        public string ArtEntgelt { get; private set; }
        public string Abtretung { get; private set; }
        public string Ausfallzeit { get; private set; }
        public string ArtAusfallzeit { get; private set; }
        public string ArbeitszeitWoechentlich { get; private set; }
        public string ArbeitszeitTaeglich { get; private set; }
        public string FortgezsBruttoArbEntgelt { get; private set; }
        public string FortgezArbeitgeberanteile { get; private set; }
        public string ErstattungsSatz { get; private set; }
        public string ErstattungsBetrag { get; private set; }
        public string UrsacheAu { get; private set; }
        public string KennzAuTag { get; private set; }
        public string Reserve1 { get; private set; }
        public string LetzterArbeitstag { get; private set; }
        /// <summary>
        /// Set only for version 04 or 05.
        /// </summary>
        public string ErstFaehigeAgZuwendBav { get; private set; }
        /// <summary>
        /// Set only for version 05.
        /// </summary>
        public string SvPflArbeitsEntgelt { get; private set; }
        /// <summary>
        /// Read from 91 characters under version 05 and from 100 characters under version 04.
        /// </summary>
        public string Reserve2 { get; private set; }
    

    }
}
