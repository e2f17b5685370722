using SOLRATIA.dakota.DSKT.BausteinSub;
using SOLRATIA.dakota.DSKT.Feld;
using System;
using System.Collections.Generic;
using System.Text;

namespace SOLRATIA.dakota.DSKT.Baustein
{

    #pragma warning disable 1591
    /// <summary>
    /// DBUV – Die Entgeltmeldung an die Unfallversicherung
    /// </summary>
    public class DBUV : BausteinGemeinsam
    #pragma warning restore 1591
    {

        #pragma warning disable 1591
        /// <summary>
        /// Raw one-digit count of the UV sub-blocks that follow. AnzahlUv parses it, and null
        /// counts as 0.
        /// </summary>
        [FeldName("ANUV")]
        public string? AnzahlUvRaw { get; set; }
        #pragma warning restore 1591

        /// <summary>
        /// Gibt die "normale" anzahl von der klassen variable zurück
        /// </summary>
        public int AnzahlUv { get { return int.Parse(this.AnzahlUvRaw ?? "0"); } }
        /// <summary>
        /// Running total of the characters taken by the parsed UV sub-blocks. It is 86 per entry,
        /// so for example 3 entries give 258.
        /// </summary>
        public int LaengeUv { get; set; }
        /// <summary>
        /// Holds the sub-blocks in the order they were read. ToString writes them back in this same
        /// order.
        /// </summary>
        public List<DBUVUV> UvDaten { get; set; } = [];

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="zeile">Der zeilenstring aus dem der Baustein ausgelesen werden soll</param>
        /// <param name="offset">Beginn des Bausteines im Zeilenstring</param>
        public DBUV(string zeile, int offset)
        {
            // der typ des Bausteines selber
            this.SteinTyp = BauSteinTyp.DBUV;

            // Zeilenstring darf nicht leer sein
            if (String.IsNullOrWhiteSpace(zeile))
            {
                // A null or blank line is rejected before the count field is parsed.
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(this.SteinTyp) + "\" darf nicht leer sein!");
            }

            // die feste länge des bausteinstring
            this.Laenge = 5;

            // der aktuelle offset im zeilenstring
            this.OffSet = offset;

            // maximale Anzahl des Vorkommens für diesen Baustein
            this.MaxAnzahl = 1;

            // Anzahl des Vorkommens für diesen Baustein
            this.Anzahl = 1;

            // Länge der UV-Bausteine innerhalb dieses Bausteines definieren
            this.LaengeUv = 0;

            // übergebenen wert in den diesen wert speichern
            this.Zeile = zeile;

            // The header is only 5 characters long. The UV sub-blocks after it are not part of
            // Laenge and are tracked in LaengeUv instead.
            this.CFeldHelper = this.SetFelder();
            this.ValidateValueLength(this.Zeile, this.Laenge);
            this.ValidateFieldConfiguration(this.CFeldHelper, this.Laenge);

            Dictionary<string, string> feldWerte = this.ParseValues(this.CFeldHelper, 0);
            AutomaticMapper.MapAutomatically(this, feldWerte);

            // die UV-Bausteine einlesen, solange die Kennung korrekt ist
            for (int cI = 0; cI < AnzahlUv && KennungKorrekt; cI++)
            {
                // Every sub-block gets the position just after the 5-character header, together
                // with its index cI.
                DBUVUV cdbUV = new DBUVUV(Zeile, OffSet + Laenge, cI);
                UvDaten.Add(cdbUV);
                LaengeUv += cdbUV.Laenge;
            }
        }

        /// <summary>
        /// Überschreibt diese Methode zum schreiben als string
        /// </summary>
        /// <returns>Der objektbaustein inhalt als Zeileninformation</returns>
        public override string ToString()
        {
            // Writes the header first and then each UV sub-block, so the output keeps the layout
            // the block was read in.
            StringBuilder result = new StringBuilder();

            result.Append(AutomaticMapper.SerializeAutomatically(this, CFeldHelper));
            foreach (DBUVUV item in UvDaten)
            {
                result.Append(item);
            }
            return result.ToString();
        }

        /// <summary>
        /// Setzen der Felder in diesem Baustein
        /// </summary>
        private FieldSet SetFelder()
        {
            FieldSet result = new FieldSet(Zeile, OffSet, 0);

            result.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));
            result.Add(new FieldDefinition(5, 5, 1, FiledDataTyp.Numerisch, "ANUV"));

            return result;
        }
    }
}
