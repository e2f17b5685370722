/*
 * Parses one fixed-width DBAU record into string properties, with a layout that depends on the
 * dserVersion argument. The constructor registers twenty fields common to every version. When
 * dserVersion is "04" it adds two more and sets Laenge to 202; otherwise it sets Laenge to 93. It
 * then checks the buffer length and that the last field ends at Laenge, stores the helper in
 * CFeldHelper, and calls each field's setter in order. Every setter assigns the string that
 * CFeldHelper returns for its field name, even for fields declared Numerisch.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBAU : BausteinGemeinsam
    {
        public string KennzVerarbeitung { get; private set; }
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
        /// Filled only when dserVersion is "04". For any other version this property and Reserve2
        /// stay null, because their fields are never registered.
        /// </summary>
        public string ErstFaehigeAgZuwendBav { get; private set; }
        public string Reserve2 { get; private set; }

        public DBAU(string zeile, int offset, string dserVersion)
        {
            SteinTyp = BauSteinTyp.DBAU;

            // Null or empty input throws here. Unlike DBAN, Laenge is not set yet because it
            // depends on dserVersion further down.
            if (string.IsNullOrEmpty(zeile)) throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

            // OffSet is stored before the helper is built because CFeld receives it together with
            // Zeile.
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;
            var feldHelper = new CFeld(Zeile,OffSet);
            // Positions 1 to 93 are shared by all versions. Each field's three numbers fit start,
            // end and length; for example, EZEIT-VOM at 6 to 13 has length 8. Consecutive fields
            // leave no gaps.
            feldHelper.Add(new CFeld.Feld(1,4,4,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,"KE",SetKennung,BauSteinTyp.Ohne)); 
            feldHelper.Add(new CFeld.Feld(5,5,1,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"KENNZV",SetKennzVerarbeitung)); 
            feldHelper.Add(new CFeld.Feld(6,13,8,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"EZEIT-VOM",SetErstZeitrVom)); 
            feldHelper.Add(new CFeld.Feld(14,21,8,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"EZEIT-BIS",SetErstZeitrBis));
            feldHelper.Add(new CFeld.Feld(22,22,1,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"ARTAB",SetArtAbrechnung));
            feldHelper.Add(new CFeld.Feld(23,31,9,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"EG",SetEntgelt));
            feldHelper.Add(new CFeld.Feld(32,32,1,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"ARTEG",SetArtEntgelt));
            feldHelper.Add(new CFeld.Feld(33,33,1,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,"ABTG",SetAbtretung));
            feldHelper.Add(new CFeld.Feld(34,38,5,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"AUSFALLZ",SetAusfallzeit));
            feldHelper.Add(new CFeld.Feld(39,39,1,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"ARTAUSFALLZ",SetArtAusfallzeit));
            // AZWOECH and AZTGL carry ArtTyp.MussangabeBedingungen and FBRUTAU carries Kannangabe.
            // The constructor only passes these values to CFeld.Feld and does no checking of its
            // own on them.
            feldHelper.Add(new CFeld.Feld(40,43,4,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.MussangabeBedingungen,"AZWOECH",SetArbeitszeitWoechentlich));
            feldHelper.Add(new CFeld.Feld(44,47,4,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.MussangabeBedingungen,"AZTGL",SetArbeitszeitTaeglich));
            feldHelper.Add(new CFeld.Feld(48,56,9,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Kannangabe,"FBRUTAU",SetFortgezsBruttoArbEntgelt));
            feldHelper.Add(new CFeld.Feld(57,65,9,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"FAGANT",SetFortgezArbeitgeberanteile));
            feldHelper.Add(new CFeld.Feld(66,70,5,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"ESATZ",SetErstattungsSatz));
            feldHelper.Add(new CFeld.Feld(71,79,9,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"EB-U",SetErstattungsBetrag));
            feldHelper.Add(new CFeld.Feld(80,80,1,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Pflichtangabe,"URAU",SetUrsacheAu));
            feldHelper.Add(new CFeld.Feld(81,81,1,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,"AUTG",SetKennzAuTag));
            feldHelper.Add(new CFeld.Feld(82,85,4,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,"RESERVE1",SetReserve1));
            feldHelper.Add(new CFeld.Feld(86,93,8,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Mussangabe,"LAT",SetLetzterArbeitstag));



            // Only the exact string "04" selects the longer layout; null, "4" or any other value
            // gives the 93-character layout ending with LAT. Example: "04" with a 150-character
            // buffer would satisfy the short layout's minimum of 93, but it throws below because
            // 150 is less than 202.
            if (dserVersion == "04")
            {
                Laenge = 202;
                // These two fields continue directly after LAT's end at 93. RESERVE2 ends at 202,
                // which is what the Laenge check below requires.
                feldHelper.Add(new CFeld.Feld(94,102,9,CFeld.Feld.DatenTyp.Numerisch,CFeld.Feld.ArtTyp.Pflichtangabe,"EZB",SetErstFaehigeAgZuwendBav));
                feldHelper.Add(new CFeld.Feld(103,202,100,CFeld.Feld.DatenTyp.AlphaNumerisch,CFeld.Feld.ArtTyp.Mussangabe,"RESERVE2",SetReserve2));
            }
            else
                Laenge = 93;

            // The last field's StelleBis must equal Laenge: 93 for LAT in the short layout and 202
            // for RESERVE2 in the long one. A field added to either branch without adjusting
            // Laenge therefore makes construction throw.
            if (Zeile.Length < Laenge) throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis) throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));
            // Assigned before the loop because every setter reads CFeldHelper to fetch its value.
            CFeldHelper = feldHelper;
            foreach (var feld in feldHelper.Felder) 
            { 
                // Setters run in registration order with index 0, so KE is processed first. As
                // soon as KennungKorrekt is false the constructor returns, and all later
                // properties keep null.
                feld.Setter(feld.Name, 0);
                if (!KennungKorrekt) return;
            }
        }

        /// <summary>
        /// Each setter below follows the same pattern. The name it receives is the field's
        /// registered name, taken from feld.Name in the constructor loop, and it is forwarded with
        /// the index to GetFieldValueToString.
        /// </summary>
        private void SetKennzVerarbeitung(string name, int index)
        {
            KennzVerarbeitung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstZeitrVom(string name, int index)
        {
            ErstZeitrVom = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstZeitrBis(string name, int index)
        {
            ErstZeitrBis = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArtAbrechnung(string name, int index)
        {
            ArtAbrechnung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetEntgelt(string name, int index)
        {
            Entgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArtEntgelt(string name, int index)
        {
            ArtEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAbtretung(string name, int index)
        {
            Abtretung = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetAusfallzeit(string name, int index)
        {
            Ausfallzeit = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArtAusfallzeit(string name, int index)
        {
            ArtAusfallzeit = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArbeitszeitWoechentlich(string name, int index)
        {
            ArbeitszeitWoechentlich = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetArbeitszeitTaeglich(string name, int index)
        {
            ArbeitszeitTaeglich = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetFortgezsBruttoArbEntgelt(string name, int index)
        {
            FortgezsBruttoArbEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetFortgezArbeitgeberanteile(string name, int index)
        {
            FortgezArbeitgeberanteile = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstattungsSatz(string name, int index)
        {
            ErstattungsSatz = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstattungsBetrag(string name, int index)
        {
            ErstattungsBetrag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetUrsacheAu(string name, int index)
        {
            UrsacheAu = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetKennzAuTag(string name, int index)
        {
            KennzAuTag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// LAT is the last field of the short layout, so its end position 93 is the value that
        /// Laenge is compared with when dserVersion is not "04".
        /// </summary>
        private void SetLetzterArbeitstag(string name, int index)
        {
            LetzterArbeitstag = CFeldHelper.GetFieldValueToString(name, index);
        }
        private void SetErstFaehigeAgZuwendBav(string name, int index)
        {
            ErstFaehigeAgZuwendBav = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Only reached with the "04" layout, since RESERVE2 is registered nowhere else.
        /// </summary>
        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

    }
}
