/*
 * Parses one DBBT block out of a fixed-width text line, and the dserVersion argument picks the
 * field layout: "01" uses 63 characters, "04" uses 180, and any other value, null included, uses
 * 71. Each field gets a 1-based inclusive position range with its width (start 6, end 13, width
 * 8), a data type, an obligation kind, a name and a setter. These are registered with a CFeld over
 * the line. Once the length checks pass, the CFeld is kept in CFeldHelper. The setters then run in
 * registration order, and each copies its field's text into a read-only string property.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    public class DBBT : BausteinGemeinsam
    {
        #region DBBT

        /// <summary>
        /// Throws ArgumentException when zeile is null or empty, when it is shorter than the chosen
        /// layout, or when the layout's last field does not end at Laenge.
        /// </summary>
        public DBBT(string zeile, int offset, string dserVersion)
        {
            SteinTyp = BauSteinTyp.DBBT;

            // The check comes right after SteinTyp is set, so the message can name the block type.
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;

            // Zeile and OffSet must already be assigned here, because the CFeld is built from them
            // and every field added below refers to this line.
            CFeld cField = new CFeld(Zeile, OffSet);

            // Only the exact strings "01" and "04" select their own layouts. Every other value
            // goes to default, and switching on a null string also ends in default.
            switch (dserVersion)
            {
                // The "01" layout reads positions 23 to 30 as the numeric LETZTAT, marks FBRUTAU
                // only as Kannangabe and FAGANT as Mussangabe, and stops after ARTBV at 63.
                case "01":
                    Laenge = 63;
                    cField.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                    cField.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNST", SetKennzVerarbeitung));
                    cField.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", SetErstZeitrVom));
                    cField.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", SetErstZeitrBis));
                    cField.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB", SetArtAbrechnung));
                    cField.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "LETZTAT", SetLetzterArbeitstag));
                    cField.Add(new CFeld.Feld(31, 39, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "FBRUTAU", SetFortgezsBruttoArbEntgelt));
                    cField.Add(new CFeld.Feld(40, 48, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FAGANT", SetFortgezArbeitgeberanteile));
                    cField.Add(new CFeld.Feld(49, 53, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ", SetErstattungsSatz));
                    cField.Add(new CFeld.Feld(54, 62, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U", SetErstattungsBetrag));
                    cField.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARTBV", SetArtBeschaeftigungsverbot));
                    break;
                // The "04" layout turns 23 to 30 into the alphanumeric RESERVE1, makes FBRUTAU
                // Mussangabe and FAGANT Pflichtangabe, and adds MUTEN, EZB and a 100-character
                // RESERVE2 (81 to 180).
                case "04":
                    Laenge = 180;
                    cField.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                    cField.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNST", SetKennzVerarbeitung));
                    cField.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", SetErstZeitrVom));
                    cField.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", SetErstZeitrBis));
                    cField.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB", SetArtAbrechnung));
                    cField.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));
                    cField.Add(new CFeld.Feld(31, 39, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FBRUTAU", SetFortgezsBruttoArbEntgelt));
                    cField.Add(new CFeld.Feld(40, 48, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "FAGANT", SetFortgezArbeitgeberanteile));
                    cField.Add(new CFeld.Feld(49, 53, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ", SetErstattungsSatz));
                    cField.Add(new CFeld.Feld(54, 62, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U", SetErstattungsBetrag));
                    cField.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARTBV", SetArtBeschaeftigungsverbot));
                    cField.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "MUTEN", SetMutmasslicherEntbindungstag));
                    cField.Add(new CFeld.Feld(72, 80, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EZB", SetErstFaehigeAgZuwendBav));
                    cField.Add(new CFeld.Feld(81, 180, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2));
                    break;
                // The default layout matches "04" up to MUTEN at 64 to 71 but has neither EZB nor
                // RESERVE2, so it ends at 71.
                default:
                    Laenge = 71;
                    cField.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
                    cField.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNST", SetKennzVerarbeitung));
                    cField.Add(new CFeld.Feld(6, 13, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", SetErstZeitrVom));
                    cField.Add(new CFeld.Feld(14, 21, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", SetErstZeitrBis));
                    cField.Add(new CFeld.Feld(22, 22, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARTAB", SetArtAbrechnung));
                    cField.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));
                    cField.Add(new CFeld.Feld(31, 39, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FBRUTAU", SetFortgezsBruttoArbEntgelt));
                    cField.Add(new CFeld.Feld(40, 48, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "FAGANT", SetFortgezArbeitgeberanteile));
                    cField.Add(new CFeld.Feld(49, 53, 5, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ESATZ", SetErstattungsSatz));
                    cField.Add(new CFeld.Feld(54, 62, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EB-U", SetErstattungsBetrag));
                    cField.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "ARTBV", SetArtBeschaeftigungsverbot));
                    cField.Add(new CFeld.Feld(64, 71, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "MUTEN", SetMutmasslicherEntbindungstag));
                    break;
            }

            // This check must follow the switch, because Laenge depends on the version. For
            // example, a 71-character line passes under the default layout but fails under "04",
            // which needs 180.
            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

            // A consistency check on the table above. The last field added must end exactly at
            // Laenge, as RESERVE2 at 180 does for "04". A layout edited without updating Laenge
            // fails here.
            if (Laenge != cField.Felder[cField.Felder.Count - 1].StelleBis)
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

            // The setters read through this.CFeldHelper, so it has to be assigned before the loop
            // that calls them.
            CFeldHelper = cField;

            // The fields are visited in the order they were added, so KE is handled first. Index 0
            // is passed because this block has a single occurrence.
            foreach (CFeld.Feld f in cField.Felder)
            {
                f.Setter(f.Name, 0);

                // As soon as KennungKorrekt reads false after a setter, the constructor returns
                // without an exception. Properties not reached yet stay null.
                if (!KennungKorrekt)
                    return;
            }
        }

        #endregion DBBT

        /// <summary>
        /// Each setter looks up its value by the name the loop passes in, which is the name of the
        /// Feld it was registered with, so every setter only ever reads its own field.
        /// </summary>
        void SetKennzVerarbeitung(string name, int index) { KennzVerarbeitung = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetErstZeitrVom(string name, int index) { ErstZeitrVom = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetErstZeitrBis(string name, int index) { ErstZeitrBis = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetArtAbrechnung(string name, int index) { ArtAbrechnung = this.CFeldHelper.GetFieldValueToString(name, index); }
        /// <summary>
        /// Only the "01" layout registers this setter, so under any other version LetzterArbeitstag
        /// stays null.
        /// </summary>
        void SetLetzterArbeitstag(string name, int index) { LetzterArbeitstag = this.CFeldHelper.GetFieldValueToString(name, index); }
        /// <summary>
        /// Registered only by "04" and default, so under "01" Reserve1 stays null. The same holds
        /// for MutmasslicherEntbindungstag. ErstFaehigeAgZuwendBav and Reserve2 are set only under
        /// "04".
        /// </summary>
        void SetReserve1(string name, int index) { Reserve1 = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetFortgezsBruttoArbEntgelt(string name, int index) { FortgezsBruttoArbEntgelt = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetFortgezArbeitgeberanteile(string name, int index) { FortgezArbeitgeberanteile = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetErstattungsSatz(string name, int index) { ErstattungsSatz = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetErstattungsBetrag(string name, int index) { ErstattungsBetrag = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetArtBeschaeftigungsverbot(string name, int index) { ArtBeschaeftigungsverbot = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetMutmasslicherEntbindungstag(string name, int index) { MutmasslicherEntbindungstag = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetErstFaehigeAgZuwendBav(string name, int index) { ErstFaehigeAgZuwendBav = this.CFeldHelper.GetFieldValueToString(name, index); }
        void SetReserve2(string name, int index) { Reserve2 = this.CFeldHelper.GetFieldValueToString(name, index); }


        /// <summary>
        /// The private setters mean only the constructor's field setters fill these values, and
        /// each stays as read from the line.
        /// </summary>
        public string KennzVerarbeitung { get; private set; }
        public string ErstZeitrVom { get; private set; }
        public string ErstZeitrBis { get; private set; }
        public string ArtAbrechnung { get; private set; }
        public string LetzterArbeitstag { get; private set; }
        public string Reserve1 { get; private set; }
        public string FortgezsBruttoArbEntgelt { get; private set; }
        public string FortgezArbeitgeberanteile { get; private set; }
        public string ErstattungsSatz { get; private set; }
        public string ErstattungsBetrag { get; private set; }
        public string ArtBeschaeftigungsverbot { get; private set; }
        public string MutmasslicherEntbindungstag { get; private set; }
        public string ErstFaehigeAgZuwendBav { get; private set; }
        public string Reserve2 { get; private set; }
    }
}
