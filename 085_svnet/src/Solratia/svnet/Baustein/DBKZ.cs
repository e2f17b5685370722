/*
 * Splits one fixed-width segment of a text line into string properties. The constructor chooses
 * the segment length and field layout from the version code and checks the line and the layout
 * against that length. It then stores the field list in CFeldHelper and runs each field's setter
 * in declaration order. Each setter reads its own slice through CFeldHelper, so CFeldHelper must
 * be assigned before the loop. The optional 15-character field can lower Laenge after the checks,
 * so afterwards Laenge shows whether that field was present.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    public class DBKZ : BausteinGemeinsam
    {
        /// <summary>
        /// Throws ArgumentException in three cases: the line is null or empty, the line is shorter
        /// than the chosen length, or the last field does not end at that length. Only version "04"
        /// changes the length; null and any other code use 60.
        /// </summary>
        public DBKZ(string zeile, int offset, string dsvzVersion)
        {
            SteinTyp = BauSteinTyp.DBKZ;
            if (String.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }
            if (dsvzVersion != null && dsvzVersion == "04")
            {
                Laenge = 68;
            }
            else
            {
                Laenge = 60;
            }
            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;
            CFeld cFeld = new CFeld(Zeile, OffSet);

            #region cFeld für den DBKZ füllen

            // Positions are 1-based and contiguous, so each field starts one after the previous
            // StelleBis. Each length equals StelleBis minus StelleVon plus one; for example, 8 to
            // 15 holds 8 characters.
            cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
            cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung));
            cFeld.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", SetAbgabegrund));
            cFeld.Add(new CFeld.Feld(7, 7, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZABF", SetBeitragsabführungspflicht));
            cFeld.Add(new CFeld.Feld(8, 15, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABFBG", SetBeitragsabfuehrungBeginn));
            cFeld.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABFEN", SetBeitragsabfuehrungEnde));
            cFeld.Add(new CFeld.Feld(24, 31, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ABFAEN", SetAenderungsZeitpunkt));
            // Positions 32 to 35 are read as Reserve2 for versions 02, 03 and 04 and as
            // Beitragssatz otherwise, so at most one of the two properties gets a value and the
            // other stays null.
            if (dsvzVersion != null && (dsvzVersion == "04" || dsvzVersion == "03" || dsvzVersion == "02"))
            {
                cFeld.Add(new CFeld.Feld(32, 35, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2));
            }
            else
            {
                cFeld.Add(new CFeld.Feld(32, 35, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BYSATZ", SetBeitragssatz));
            }
            cFeld.Add(new CFeld.Feld(36, 36, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZMFB", SetMehrfachbezug));
            cFeld.Add(new CFeld.Feld(37, 43, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VBMAX", SetMaxBeitragsVersBezug));
            cFeld.Add(new CFeld.Feld(44, 44, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));
            cFeld.Add(new CFeld.Feld(45, 45, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZAEN", SetVeraenderungsmeldung));
            cFeld.Add(new CFeld.Feld(46, 60, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRKKN", SetBbnrKkNeu));

            // Only version 04 appends the fields from 61 to 68; in other versions KennzFreibetrag
            // and HoeheFreibetrag stay null.
            if (dsvzVersion != null && dsvzVersion == "04")
            {
                cFeld.Add(new CFeld.Feld(61, 61, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZFB", SetKennzFreibetrag));
                cFeld.Add(new CFeld.Feld(62, 68, 7, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FB", SetHoeheFreibetrag));
            }

            #endregion

            // Example: outside version 04 a 59-character line throws here, while a line of 60 or
            // more characters passes.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp),Laenge));
            }
            // Checks the layout itself: the last added field must end at Laenge. For version 04
            // that is FB ending at 68, otherwise BBNRKKN ending at 60. Both checks run before any
            // setter, so the later reduction of Laenge in SetBbnrKkNeu cannot trigger them.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }
            // Assigned before the loop because every setter reads through CFeldHelper; placing
            // this after the loop would leave the setters with no field list.
            CFeldHelper = cFeld;
            foreach (CFeld.Feld cFld in cFeld.Felder)

            {
                // Setters run in field order, so KE is read first and its result decides whether
                // any further field is read.
                cFld.Setter(cFld.Name, 0);
                // Checked after each setter; once KennungKorrekt is false the loop stops, and
                // every property of a later field keeps null.
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Each property holds the text returned by GetFieldValueToString for its field,
        /// unconverted; a property whose field was never read stays null.
        /// </summary>
        public string Stornierung { get; private set; }
        public string Abgabegrund { get; private set; }
        public string Beitragsabführungspflicht { get; private set; }
        public string BeitragsabfuehrungBeginn { get; private set; }
        public string BeitragsabfuehrungEnde { get; private set; }
        public string AenderungsZeitpunkt { get; private set; }
        public string Beitragssatz { get; private set; }
        public string Reserve2 { get; set; }
        public string Mehrfachbezug { get; private set; }
        public string MaxBeitragsVersBezug { get; private set; }
        public string Reserve1 { get; private set; }
        public string Veraenderungsmeldung { get; private set; }
        public string BbnrKkNeu { get; private set; }
        public string KennzFreibetrag { get; private set; }
        public string HoeheFreibetrag { get; private set; }

        #region private Setter

        /// <summary>
        /// The setters below share one shape: each is called with a field name and index and stores
        /// GetFieldValueToString's result unchanged.
        /// </summary>
        private void SetStornierung(string name, int index)
        {
            Stornierung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbgabegrund(string name, int index)
        {
            Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsabführungspflicht(string name, int index)
        {
            Beitragsabführungspflicht = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsabfuehrungBeginn(string name, int index)
        {
            BeitragsabfuehrungBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragsabfuehrungEnde(string name, int index)
        {
            BeitragsabfuehrungEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAenderungsZeitpunkt(string name, int index)
        {
            AenderungsZeitpunkt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeitragssatz(string name, int index)
        {
            Beitragssatz = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve2(string name, int index)
        {
            Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMehrfachbezug(string name, int index)
        {
            Mehrfachbezug = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMaxBeitragsVersBezug(string name, int index)
        {
            MaxBeitragsVersBezug = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVeraenderungsmeldung(string name, int index)
        {
            Veraenderungsmeldung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Reads the conditional field at positions 46 to 60 and decides whether it is really
        /// present. Three cases lower Laenge by the field length of 15: a value starting with DBAN
        /// or DBPS, an empty value, or an exception while reading. Any other value is kept and
        /// Laenge stays as set.
        /// </summary>
        private void SetBbnrKkNeu(string name, int index)
        {
            try
            {
                BbnrKkNeu = CFeldHelper.GetFieldValueToString(name, index);
                if (!string.IsNullOrEmpty(BbnrKkNeu) && BbnrKkNeu.Length >= 4)
                {
                    // InvariantCultureIgnoreCase makes lower- or mixed-case prefixes such as
                    // "dban" match too.
                    if (string.Compare(BbnrKkNeu.Substring(0, 4), "DBAN", StringComparison.InvariantCultureIgnoreCase) != 0 &&
                      string.Compare(BbnrKkNeu.Substring(0, 4), "DBPS", StringComparison.InvariantCultureIgnoreCase) != 0)
                    {
                        // Any other prefix counts as real data, so both the value and Laenge stay
                        // unchanged.
                        return;
                    }

                    // When the field starts with DBAN or DBPS, the next segment follows directly
                    // and this optional field is absent. The segment length then drops by the
                    // length of this field, e.g. 60 - 15 = 45 outside version 04.
                    // The value is cleared so the next segment's text is not kept as data.
                    Laenge = Laenge - GetFeldLaenge(name);
                    BbnrKkNeu = string.Empty;
                }
                else if (string.IsNullOrEmpty(BbnrKkNeu))
                {
                    // An empty field also counts as absent; the value stays empty, the same result
                    // the DBAN/DBPS case reaches by clearing.
                    Laenge = Laenge - GetFeldLaenge(name);
                }
            }
            catch
            {
                // If reading throws, the field counts as absent too. BbnrKkNeu is then not
                // assigned and keeps its earlier value, which is null when called from the
                // constructor. Example for version 04: 68 - 15 = 53.
                Laenge = Laenge - GetFeldLaenge(name);
            }
        }

        /// <summary>
        /// Linear search by name. "BBNRKKN" returns 15, and an unknown name returns 0, which makes
        /// the subtraction in SetBbnrKkNeu change nothing.
        /// </summary>
        private int GetFeldLaenge(string name)
        {
            foreach (CFeld.Feld fld in CFeldHelper.Felder)
            {
                if (fld.Name == name)
                {
                    return fld.Laenge;
                }
            }
            return 0;
        }

        /// <summary>
        /// Registered only for version 04, so this setter runs only for that version.
        /// </summary>
        private void SetKennzFreibetrag(string name, int index)
        {
            KennzFreibetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The seven numeric characters at 62 to 68 are stored as a string; no numeric conversion
        /// happens here.
        /// </summary>
        private void SetHoeheFreibetrag(string name, int index)
        {
            HoeheFreibetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        #endregion
    }
}
