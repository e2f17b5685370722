/*
 * Parses one fixed-width block of a record into string properties. The constructor checks the
 * input and builds a field table from start, end and length positions. In that table, positions 32
 * to 35 depend on the version argument. It then calls one setter per field, in table order; each
 * setter reads its slice through the shared CFeldHelper. Only the last setter can shrink the block
 * length, from 60 to 45, when its slice is empty, unreadable or starts with DBAN or DBPS.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein
{
    /// <summary>
    /// Each instance holds exactly one occurrence of the block, because MaxAnzahl and Anzahl are
    /// both 1, so every setter reads index 0.
    /// </summary>
    public class DBKZ : BausteinGemeinsam
    {
        #region constructor

        /// <summary>
        /// Beitragskonto (DBKZ)
        /// </summary>
        /// <param name="zeile">Der Baustein wird über einen gesamten Datensatz aufgerufen. Das Bausteinarray muss mindestens 60 stellig sein!</param>
        /// <param name="offset">Stellenverschiebung des Datensatzes im Array</param>
        /// <param name="dsvzVersion"></param>
        public DBKZ(string zeile, int offset, string dsvzVersion)
        {
            // The type is set before the empty check, so the exception message can already name
            // the block through GetSteinTyp.
            SteinTyp = BauSteinTyp.DBKZ;

            // A null or empty buffer is rejected at once, before any field table is built.
            if (string.IsNullOrEmpty(zeile))
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

            // 60 is the full length with the optional last field included; SetBbnrKkNeu may later
            // lower it by that field's 15 positions.
            Laenge = 60;
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            Zeile = zeile;

            // The helper gets the whole buffer plus the offset; field positions in the table are
            // given relative to the block, not to the buffer.
            var feldHelper = new CFeld(Zeile, OffSet);
            // The identifier field comes first and uses the shared SetKennung, so a wrong
            // identifier is detected before any other property is filled.
            feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", SetAbgabegrund, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(7, 7, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZABF", SetBeitragsabführungspflicht, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(8, 15, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABFBG", SetBeitragsabfuehrungBeginn, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABFEN", SetBeitragsabfuehrungEnde, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(24, 31, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABFAEN", SetAenderungsZeitpunkt, BauSteinTyp.Ohne));

            // For version "02", positions 32 to 35 fill Reserve2 and Beitragssatz stays null; for
            // any other value, including null, they fill Beitragssatz and Reserve2 stays null.
            if (dsvzVersion == "02") // Satz RV - 2002
                feldHelper.Add(new CFeld.Feld(32, 35, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
            else
                feldHelper.Add(new CFeld.Feld(32, 35, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BYSATZ", SetBeitragssatz, BausteinGemeinsam.BauSteinTyp.Ohne));

            feldHelper.Add(new CFeld.Feld(36, 36, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZMFB", SetMehrfachbezug, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(37, 43, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VBMAX", SetMaxBeitragsVersBezug, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(44, 44, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, BauSteinTyp.Ohne));
            feldHelper.Add(new CFeld.Feld(45, 45, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZAEN", SetVeraenderungsmeldung, BauSteinTyp.Ohne));
            // This must stay the last entry: SetBbnrKkNeu and the length check both take the final
            // element of Felder, and reordering would subtract the wrong field's length.
            feldHelper.Add(new CFeld.Feld(46, 60, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRKKN", SetBbnrKkNeu, BauSteinTyp.Ohne));

            // This compares the buffer's total length with 60 and does not take the offset into
            // account; a 59-character buffer throws here.
            if (Zeile.Length < Laenge)
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

            // This consistency check compares against the table itself: the last field ends at 60,
            // so Laenge 60 passes, while a table ending at 59 would throw.
            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
                throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

            // CFeldHelper must be assigned before the loop, because every setter reads its value
            // through this property rather than through the local variable.
            CFeldHelper = feldHelper;
            // Setters run in the order the fields were added. If KennungKorrekt is false after any
            // setter, the constructor returns early, leaving all later properties null and Laenge
            // at 60.
            foreach (CFeld.Feld feld in feldHelper.Felder)
            {
                // The field's own name is passed back, so the helper can locate that field's
                // positions; index 0 refers to the single occurrence.
                feld.Setter(feld.Name, 0);
                if (KennungKorrekt == false)
                    return;
            }
        }

        /// <summary>
        /// Stornierung - Schlüssel für die Übertragung
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetStornierung(string name, int index)
        {
            // This setter and the plain ones after it copy the text from the helper unchanged,
            // with no numeric or date conversion, even for fields declared Numerisch.
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Abgabegrund - Schlüssel für den Grund der Abgabe
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetAbgabegrund(string name, int index)
        {
            Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beitragsabführungspflicht
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBeitragsabführungspflicht(string name, int index)
        {
            Beitragsabführungspflicht = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Beitragsabführung Beginn
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBeitragsabfuehrungBeginn(string name, int index)
        {
            BeitragsabfuehrungBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Beitragsabführung Ende
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBeitragsabfuehrungEnde(string name, int index)
        {
            BeitragsabfuehrungEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Änderungs-Zeitpunkt
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetAenderungsZeitpunkt(string name, int index)
        {
            AenderungsZeitpunkt = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Beitragssatz
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBeitragssatz(string name, int index)
        {
            Beitragssatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Reserve2 (Nur Satzart Version 02)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Mehrfachbezug
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetMehrfachbezug(string name, int index)
        {
            Mehrfachbezug = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Maximaler Beitrag versicherungspflichtige Beschäftigung
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetMaxBeitragsVersBezug(string name, int index)
        {
            MaxBeitragsVersBezug = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Reserve für künftige Erweiterungen
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Veränderungsmeldung
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetVeraenderungsmeldung(string name, int index)
        {
            Veraenderungsmeldung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// BBNRKKN - wählbares Verfahren
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        private void SetBbnrKkNeu(string name, int index)
        {
            // Any exception while reading or testing the last field is caught below. That field is
            // then treated as absent: Laenge drops by 15, and BbnrKkNeu keeps whatever was
            // assigned before the failure, possibly null.
            try
            {
                BbnrKkNeu = CFeldHelper.GetFieldValueToString(name, index);
                // There are three cases. A value of at least 4 characters is checked for its
                // prefix. An empty value shrinks the block. A non-empty value shorter than 4
                // characters is kept, and Laenge stays 60.
                if ((!String.IsNullOrEmpty(BbnrKkNeu)) && (BbnrKkNeu.Length >= 4))
                {
                    // The comparison ignores case and culture, so "dbps..." counts like "DBPS...".
                    // Any other prefix keeps the value and returns with Laenge still 60.
                    if ((String.Compare(BbnrKkNeu.Substring(0, 4), "DBAN", StringComparison.InvariantCultureIgnoreCase) != 0) &&
                        (String.Compare(BbnrKkNeu.Substring(0, 4), "DBPS", StringComparison.InvariantCultureIgnoreCase) != 0))
                    {
                        return;
                    }
                    // For a DBAN or DBPS prefix, the field counts as not part of this block.
                    // Laenge becomes 60 - 15 = 45 and the read text is discarded.
                    Laenge -= CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].Laenge;
                    BbnrKkNeu = String.Empty;
                }
                else
                {
                    // An empty value likewise lowers Laenge from 60 to 45, leaving BbnrKkNeu
                    // empty.
                    if (String.IsNullOrEmpty(BbnrKkNeu))
                        Laenge -= CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].Laenge;
                }
            }
            catch
            {
                // Bei Satzart_'RV' Version 02 ist das Feld nicht vorhanden!
                Laenge -= CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].Laenge;
            }
        }
        #endregion constructor


        #region Accessoren

        /// <summary>
        /// Stornierung
        /// </summary>
        public string Stornierung { get; private set; }

        /// <summary>
        /// Abgabegrund
        /// </summary>
        public string Abgabegrund { get; private set; }

        /// <summary>
        /// Beitragsabführung pflicht
        /// </summary>
        public string Beitragsabführungspflicht { get; private set; }

        /// <summary>
        /// Beitragsabführung Beginn
        /// </summary>
        public string BeitragsabfuehrungBeginn { get; private set; }

        /// <summary>
        /// Beitragsabführung Ende
        /// </summary>
        public string BeitragsabfuehrungEnde { get; private set; }

        /// <summary>
        /// Änderungszeitpunkt
        /// </summary>
        public string AenderungsZeitpunkt { get; private set; }

        /// <summary>
        /// Beitragssatz
        /// </summary>
        public string Beitragssatz { get; private set; }

        /// <summary>
        /// Reserve2 (Nur Satzart Version 02)
        /// </summary>
        public string Reserve2 { get; set; }

        /// <summary>
        /// MehrfachBezug
        /// </summary>
        public string Mehrfachbezug { get; private set; }

        /// <summary>
        /// Max.Beitrag aus versicherungspflichtige Beschäftigung
        /// </summary>
        public string MaxBeitragsVersBezug { get; private set; }

        /// <summary>
        /// Reserve für künftige Erweiterungen
        /// </summary>
        public string Reserve1 { get; private set; }

        /// <summary>
        /// Veränderungsmeldung
        /// </summary>
        public string Veraenderungsmeldung { get; private set; }

        /// <summary>
        /// BBNRKKN - wählbares Verfahren
        /// </summary>
        public string BbnrKkNeu { get; private set; }

        #endregion Accessoren
    }
}
