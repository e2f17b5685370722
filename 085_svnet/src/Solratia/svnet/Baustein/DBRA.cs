/*
 * Parses the DBRA block, a fixed-width section of a record line, into string properties. The
 * constructor picks one of two 140-character field layouts from versionsNr. For each field it
 * registers a CFeld.Feld with 1-based start and end positions, width, data type, requirement kind,
 * name and setter. It then checks the buffer and the layout lengths and calls every setter in
 * turn. Each setter pulls its field's text from CFeldHelper by name. The loop stops early once
 * KennungKorrekt reads false.
 */
using System;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
    /// <summary> Erstattungsanspruch (DBRA) </summary>
	public class DBRA : BausteinGemeinsam
    {
        #region Konstruktor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="zeile">Zu verwendende Zeile</param>
        /// <param name="offset">Offset</param>
        /// <param name="versionsNr">VersionsNr</param>
        /// <exception cref="ArgumentException">Gesetzte Datenstruktur ist fehlerhaft bzw.
        /// Puffer für den Datensatz ist leer</exception>
        public DBRA(string zeile, int offset, string versionsNr)
        {
            // SteinTyp is set before anything else because every error message below names the
            // block through GetSteinTyp(SteinTyp).
            SteinTyp = BauSteinTyp.DBRA;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            OffSet = offset;
            
            // The block occurs exactly once, which matches the occurrence index 0 that the setter
            // loop passes to every setter.
            MaxAnzahl = 1;
            Anzahl = 1;

            Zeile = zeile;
            // The helper receives the whole line together with the offset. Field positions below
            // count from 1 within the block, and the last field added must end at Laenge (see the
            // check further down).
            var feldHelper = new CFeld(Zeile, OffSet);

            // Only the exact string "02" selects the extended layout; null or any other value,
            // including "2", falls to the else branch. Both layouts are 140 characters long. "02"
            // carves positions 41 to 57 out of the reserve for KENNF, AEZEIT-VOM and AEZEIT-BIS.
            if (versionsNr != null && versionsNr == "02")
            {
                Laenge = 140;

                // Kennung
                feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "KE", SetKennung, BauSteinTyp.Ohne));

                // EZEIT-VOM
                feldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "EZEIT-VOM", SetBeginnErstattZeitraum, BauSteinTyp.Ohne));

                // EZEIT-BIS
                feldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "EZEIT-BIS", SetEndeErstattZeitraum, BauSteinTyp.Ohne));

                // BEB-U
                feldHelper.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "BEB-U", SetBeantrErstattBetrag, BauSteinTyp.Ohne));

                // FEB-U
                feldHelper.Add(new CFeld.Feld(30, 38, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "FEB-U", SetFestgestErstattBetrag, BauSteinTyp.Ohne));

                // GAB
                feldHelper.Add(new CFeld.Feld(39, 40, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "GAB", SetGrundAbweichung, BauSteinTyp.Ohne));

                // KENNF
                feldHelper.Add(new CFeld.Feld(41, 41, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNF", SetKennFeststellung,
                    BauSteinTyp.Ohne));

                // AEZEIT-VOM
                feldHelper.Add(new CFeld.Feld(42, 49, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe,
                    "AEZEIT-VOM", SetAbwBeginn, BauSteinTyp.Ohne));

                // AEZEIT-BIS
                feldHelper.Add(new CFeld.Feld(50, 57, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe,
                    "AEZEIT-BIS", SetAbwEnde, BauSteinTyp.Ohne));

                // RESERVE1
                feldHelper.Add(new CFeld.Feld(58, 140, 83, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "RESERVE1", SetReserve1, BauSteinTyp.Ohne));
            }
            else
            {
                // This layout ends its data at GAB (position 40) and fills 41 to 140 with a
                // 100-character reserve. SetKennFeststellung, SetAbwBeginn and SetAbwEnde are not
                // registered, so those three properties stay null.
                Laenge = 140;

                // Kennung
                feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "KE", SetKennung, BauSteinTyp.Ohne));

                // EZEIT-VOM
                feldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "EZEIT-VOM", SetBeginnErstattZeitraum, BauSteinTyp.Ohne));

                // EZEIT-BIS
                feldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "EZEIT-BIS", SetEndeErstattZeitraum, BauSteinTyp.Ohne));

                // BEB-U
                feldHelper.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "BEB-U", SetBeantrErstattBetrag, BauSteinTyp.Ohne));

                // FEB-U
                feldHelper.Add(new CFeld.Feld(30, 38, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "FEB-U", SetFestgestErstattBetrag, BauSteinTyp.Ohne));

				// GAB
				feldHelper.Add(new CFeld.Feld(39, 40, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
					"GAB", SetGrundAbweichung, BauSteinTyp.Ohne));

                // RESERVE1
                feldHelper.Add(new CFeld.Feld(41, 140, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                    "RESERVE1", SetReserve1, BauSteinTyp.Ohne));
            }

            // Laenge is only known after the branch above, so this check comes after the layout is
            // built. It compares the whole Zeile length: a 139-character line throws for either
            // layout.
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(
                    string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!",
                        GetSteinTyp(SteinTyp), Laenge));
            }

            // Guards the layout table itself: the end position of the last registered field must
            // equal Laenge, e.g. RESERVE1 ends at 140 in both branches. Only the last field is
            // compared, so gaps or overlaps between earlier fields pass this check.
            if (Laenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) +
                                            "\" ist falsch definiert");
            }

            // Must be assigned before the loop because every setter reads its value through
            // CFeldHelper.
            CFeldHelper = feldHelper;

            // Calls each registered setter in registration order, passing the field's own name and
            // occurrence 0. The name given to GetFieldValueToString therefore always matches the
            // one the field was registered under.
            foreach (var f in feldHelper.Felder)
            {
                f.Setter(f.Name, 0);
                // Checked after every setter, including the first one for KE. Once KennungKorrekt
                // is false the loop stops, and the properties of all later fields keep their
                // default null.
                if (!KennungKorrekt)
                {
                    break;
                }
            }
        }
        #endregion Konstruktor

        #region Setter

        /// <summary>
        /// Each setter stores the string GetFieldValueToString returns for the given field name and
        /// occurrence index.
        /// </summary>
        private void SetBeginnErstattZeitraum(string name, int index)
        {
            BeginnErstattZeitraum = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetEndeErstattZeitraum(string name, int index)
        {
            EndeErstattZeitraum = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBeantrErstattBetrag(string name, int index)
        {
            BeantrErstattBetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetFestgestErstattBetrag(string name, int index)
        {
            FestgestErstattBetrag = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGrundAbweichung(string name, int index)
        {
            GrundAbweichung = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Registered only in the "02" layout, as are SetAbwBeginn and SetAbwEnde below.
        /// </summary>
        private void SetKennFeststellung(string name, int index)
        {
            KennFeststellung = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbwBeginn(string name, int index)
        {
            AbwBeginn = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAbwEnde(string name, int index)
        {
            AbwEnde = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// RESERVE1 spans 83 positions (58–140) in the "02" layout and 100 positions (41–140)
        /// otherwise.
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion Setter

        #region Properties

        /// <summary> Beginn Erstattungszeitraum </summary>
        public string BeginnErstattZeitraum { get; set; }

        /// <summary> Ende Erstattungszeitraum </summary>
        public string EndeErstattZeitraum { get; set; }

        /// <summary> Beantragter Erstattungsbetrag </summary>
        public string BeantrErstattBetrag { get; set; }

        /// <summary> Festgesetzter Erstattungsbetrag </summary>
        public string FestgestErstattBetrag { get; set; }

        /// <summary> Grund der Abweichung </summary>
        public string GrundAbweichung { get; set; }

        /// <summary> Kennzeichen, ob Beginn und Ende des Erstattungszeitraums festgestellt wurden. 1/j, 4/N</summary>
        public string KennFeststellung { get; set; }

        /// <summary> Beginn des Erstattungszeitraums (nur mit Kennzeichen 4 bzw. N)</summary>
        public string AbwBeginn { get; set; }

        /// <summary> Ende des Erstattungszeitraums (nur mit Kennzeichen 4 bzw. N)</summary>
        public string AbwEnde { get; set; }

        /// <summary> Reserve</summary>
        public string Reserve1 { get; set; }

        #endregion Properties
    }
}
