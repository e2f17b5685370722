/*
 * Parses the DBSF block, a fixed-width section of a record line, into string properties.
 * dslwVersion selects either a 58-character layout with nine fields or a 61-character layout with
 * eleven. Both layouts register their fields with CFeld and share the same setters. The block is
 * validated against the buffer length and its own layout before any setter runs. The setters are
 * then called in registration order, each reading its field by name through CFeldHelper. The loop
 * stops as soon as KennungKorrekt reads false.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary> Daten zur Seefahrt (DBSF) </summary>
	public class DBSF : BausteinGemeinsam
    {
        #region Konstruktor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="zeile">Zu verwendende Zeile</param>
        /// <param name="offset">Offset</param>
        /// <param name="dslwVersion">DSLW Version</param>
        /// <exception cref="ArgumentException">Gesetzte Datenstruktur ist fehlerhaft bzw.
        /// Puffer für den Datensatz ist leer</exception>
        public DBSF(string zeile, int offset, string dslwVersion)
        {
            // Set first because both error messages below name the block through
            // GetSteinTyp(SteinTyp).
            SteinTyp = BauSteinTyp.DBSF;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            OffSet = offset;
            
            // Single occurrence; the setter loop reads only occurrence index 0.
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;
            // Fields added to this helper are later walked in the order added, and the last one
            // must end at Laenge.
            var feldHelper = new CFeld(Zeile, OffSet);

            // Exact string match: only "07", "08", "09" and "10" select the shorter layout. Null,
            // any other value, and differently written forms such as "7" use the 61-character
            // layout.
            if (dslwVersion == "07" || dslwVersion == "08" || dslwVersion == "09" || dslwVersion == "10")
            {
                // Nine fields ending at 58. Unlike the other layout it has no UTAG and GRAB, so
                // KZDHEU starts at 39 instead of 42.
                Laenge = 58;

                // Kennung
                feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "KE", SetKennung, BauSteinTyp.Ohne));

                // AU-BORD
                feldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "AU-BORD", SetAuBord, BauSteinTyp.Ohne));

                // AU-INLAND
                feldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "AU-INLAND", SetAuInland, BauSteinTyp.Ohne));

                // U-ANSPRUCH
                feldHelper.Add(new CFeld.Feld(21, 22, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "U-ANSPRUCH", SetUrlaubsAnspruch, BauSteinTyp.Ohne));

                // VERLAENGERUNG-VON
                feldHelper.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "VERLAENG-VON", SetVerlaengerungBeginn, BauSteinTyp.Ohne));

                // VERLAENGERUNG-BIS
                feldHelper.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "VERLAENG-BIS", SetVerlaengerungEnde, BauSteinTyp.Ohne));

                // KZDHEU
                feldHelper.Add(new CFeld.Feld(39, 42, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "KZDHEU", SetKennzahlDurchschnittsheuer, BauSteinTyp.Ohne));

                // DHEU
                feldHelper.Add(new CFeld.Feld(43, 50, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "DHEU", SetDurchschnittsHeuer, BauSteinTyp.Ohne));

                // HEU-NETTO
                feldHelper.Add(new CFeld.Feld(51, 58, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "HEU-NETTO", SetNettoheuer, BauSteinTyp.Ohne));
            }
            else
            {
                // Eleven fields ending at 61. UTAG (39–40) and GRAB (41) add 3 positions, which
                // moves KZDH, DHEU and HEU-NETTO 3 places to the right. Field names here are the
                // short forms, e.g. AUBO instead of AU-BORD.
                Laenge = 61;

                // Kennung
                feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "KE", SetKennung, BauSteinTyp.Ohne));

                // AUBO
                feldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "AUBO", SetAuBord, BauSteinTyp.Ohne));

                // AUIL
                feldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "AUIL", SetAuInland, BauSteinTyp.Ohne));

                // UANS
                feldHelper.Add(new CFeld.Feld(21, 22, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "UANS", SetUrlaubsAnspruch, BauSteinTyp.Ohne));

                // VEBG
                feldHelper.Add(new CFeld.Feld(23, 30, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "VEBG", SetVerlaengerungBeginn, BauSteinTyp.Ohne));

                // VEEN
                feldHelper.Add(new CFeld.Feld(31, 38, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "VEEN", SetVerlaengerungEnde, BauSteinTyp.Ohne));

                // UTAG
                feldHelper.Add(new CFeld.Feld(39, 40, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "UTAG", SetAbgegolteneTage, BauSteinTyp.Ohne));

                // GRAB
                feldHelper.Add(new CFeld.Feld(41, 41, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "GRAB", SetAbgeltungGrund,
                    BauSteinTyp.Ohne));

                // KZDH
                feldHelper.Add(new CFeld.Feld(42, 45, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "KZDH", SetKennzahlDurchschnittsheuer, BauSteinTyp.Ohne));

                // DHEU
                feldHelper.Add(new CFeld.Feld(46, 53, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "DHEU", SetDurchschnittsHeuer, BauSteinTyp.Ohne));

                // HEU-NETTO
                feldHelper.Add(new CFeld.Feld(54, 61, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "HEU-NETTO", SetNettoheuer, BauSteinTyp.Ohne));
            }

            // Laenge differs per branch, so this check can only run after the layout is chosen. A
            // 60-character line passes for versions 07 to 10 but throws otherwise.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(
                    string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                        GetSteinTyp(SteinTyp), Laenge));
            }

            // Compares Laenge with the end of HEU-NETTO, 58 or 61 depending on the branch; earlier
            // fields are not checked for gaps.
            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) +
                                            "\" ist falsch definiert");
            }

            // Assigned before the loop because the setters read through CFeldHelper.
            CFeldHelper = feldHelper;

            // Each Feld passes its own registered name, so shared setters find their field under
            // either naming scheme.
            foreach (var f in feldHelper.Felder)
            {
                f.Setter(f.Name, 0);
                // Once the flag is false after a setter, the remaining fields are skipped and
                // their properties stay null.
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }
        #endregion Konstruktor

        #region Setter

        /// <summary>
        /// These setters serve both layouts although the field names differ, e.g. "AU-BORD" and
        /// "AUBO". That works because each setter gets the name of the field it was registered
        /// with.
        /// </summary>
        private void SetAuBord(string name, int index)
        {
            AuBord = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAuInland(string name, int index)
        {
            AuInland = CFeldHelper.GetFieldValueToString(name, index);
        }
               
        /// <summary>
        /// U-ANSPRUCH/UANS sits at positions 21–22 in both layouts.
        /// </summary>
        private void SetUrlaubsAnspruch(string name, int index)
        {
            UrlaubsAnspruch = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVerlaengerungBeginn(string name, int index)
        {
            VerlaengerungBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetVerlaengerungEnde(string name, int index)
        {
            VerlaengerungEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// SetAbgegolteneTage and SetAbgeltungGrund are registered only in the 61-character layout.
        /// With versions 07 to 10, AbgegolteneTage and AbgeltungGrund stay null.
        /// </summary>
        private void SetAbgegolteneTage(string name, int index)
        {
            AbgegolteneTage = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbgeltungGrund(string name, int index)
        {
            AbgeltungGrund = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Reads positions 39–42 in the short layout and 42–45 in the long one.
        /// </summary>
        private void SetKennzahlDurchschnittsheuer(string name, int index)
        {
            KennzahlDurchschnittsheuer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetDurchschnittsHeuer(string name, int index)
        {
            DurchschnittsHeuer = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetNettoheuer(string name, int index)
        {
            // HEU-NETTO is the last field in both layouts, so its end position is the one compared
            // with Laenge.
            Nettoheuer = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion Setter

        #region Properties

        /// <summary> Arbeitsunfähigkeit an Bord </summary>
        public string AuBord { get; private set; }

        /// <summary> Arbeitsunfähigkeit im Inland </summary>
        public string AuInland { get; private set; }

        /// <summary> Urlaubsanspruch </summary>
        public string UrlaubsAnspruch { get; private set; }

        /// <summary> Beginn der Verlängerung </summary>
        public string VerlaengerungBeginn { get; private set; }

        /// <summary> Ende der Verlängerung </summary>
        public string VerlaengerungEnde { get; private set; }

        /// <summary> Abgegoltene Tage </summary>
        public string AbgegolteneTage { get; private set; }

        /// <summary> Grund der Abgeltung </summary>
        public string AbgeltungGrund { get; private set; }

        /// <summary> Kennzahl Durchschnittsheuer </summary>
        public string KennzahlDurchschnittsheuer { get; private set; }

        /// <summary> Durchschnittsheuer </summary>
        public string DurchschnittsHeuer { get; private set; }

        /// <summary> Nettoheuer </summary>
        public string Nettoheuer { get; private set; }
        #endregion Properties
    }
}
