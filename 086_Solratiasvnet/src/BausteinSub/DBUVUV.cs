/*
 * Parses and rebuilds one fixed-width iteration of the accident-insurance sub-block, whose layout
 * depends on a version string. SetFelder picks one of three layouts and sets Laenge as a side
 * effect: version "08" gives 86 characters, versions "02" to "07" give 71, and any other value
 * gives 33. The parsing constructor calls SetFelder before the buffer-length check, because only
 * then is Laenge known. It then assigns CFeldHelper and runs each field's setter, which all read
 * through it. ToString(string) rebuilds the table for a given version from the current property
 * values and concatenates the formatted fields.
 */
using System;
using System.Text;

using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;


namespace Solratia.svnet.BausteinSub
{
    /// <summary>
    ///     Unfallversicherungsdaten <br />
    /// </summary>
    public class DBUVUV : UnterBauStein
    {
        /// <summary>
        ///     Standardkonstruktor. <br />
        /// </summary>
        public DBUVUV()
        {
            // Only the block type is set; Laenge stays unassigned here because it depends on a
            // version that this constructor does not receive.
            SteinTyp = UnterBauSteinTyp.DBUV;

        }

        /// <summary>
        ///     Vorbelegter Konstruktor. <br />
        /// </summary>
        /// <param name="zeile">Puffer mit einer Iteration des "Data, Buchungsangaben" UnterBaustein.</param>
        /// <param name="offset">Byte-Offset</param>
        /// <param name="index">Aktuelle Iteration dieses UnterBausteins</param>
        /// <param name="dsmeVersion">Die zu verwendende DSME-Version</param>
        public DBUVUV(string zeile, int offset, int index, string dsmeVersion)
        {
            SteinTyp = UnterBauSteinTyp.DBUV;

            // A null or empty buffer is rejected first; SteinTyp is already set so the message can
            // name the block.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            OffSet = offset;

            // Zero-based iteration: index 0 gives MaxAnzahl 1, index 3 gives MaxAnzahl 4.
            MaxAnzahl = index + 1;
            // Starts at 0 and becomes 1 only when the chosen layout has a UVGD field and it reads
            // as a non-empty string.
            Anzahl = 0;

            Zeile = zeile;

            // Must run before the length check, because Laenge is assigned inside SetFelder; for
            // example "05" sets 71, and a 70-character buffer then fails.
            CFeld c = SetFelder(dsmeVersion);

            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // Holds for each of the three layouts: their last fields end at 86, 71 and 33.
            if (Laenge != c.Felder[c.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            // Must be assigned before the loop, since every setter reads through CFeldHelper.
            CFeldHelper = c;

            // Setter aufrufen
            foreach (CFeld.Feld field in c.Felder)
            {
                // In the "08" and "02" to "07" layouts UVGD comes first, so Anzahl is updated
                // before the other fields are read.
                field.Setter(field.Name, index);
            }
        }

        /// <summary>
        /// Füllt den CFeld mit den Daten
        /// </summary>
        /// <param name="dsmeVersion">Versionsnummer der Nachweissatzmantelerweiterung</param>
        private CFeld SetFelder(string dsmeVersion)
        {
            // Built before Laenge is known; the switch below adds the entries and sets the width
            // that matches them.
            CFeld c = new CFeld(Zeile, OffSet, MaxAnzahl);

            // Cases match exact strings, so "8" or "08 " does not match "08" and takes the default
            // layout.
            switch (dsmeVersion)
            {
                case "08":
                    Laenge = 86;
                    c.Add(new CFeld.Feld(1, 3, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "UVGD", SetUvGrund, UvGrund, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(4, 18, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRUV", SetBbnrUv, BbnrUv, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(19, 38, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MNR", SetMitgliedsNr, MitgliedsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // Only version "08" has UNRSn, at 39 to 53; it moves BBNRGT, GTST and UVEG 15
                    // places to the right compared with "02" to "07", which is why this layout is
                    // 86 characters instead of 71.
                    c.Add(new CFeld.Feld(39, 53, 15, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNRSn", SetUnternehmensNr, UnternehmensNr, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(54, 68, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRGT", SetBbnrGts, BbnrGts, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(69, 76, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GTST", SetGtStelle, GtStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(77, 82, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "UVEG", SetUvEntgelt, UvEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // The 4-character RESERVE field closes the "08" record at position 86,
                    // matching Laenge.
                    c.Add(new CFeld.Feld(83, 86, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, Reserve, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
                case "07":
                case "06":
                case "05":
                case "04":
                case "03":
                case "02":
                    Laenge = 71;

                    c.Add(new CFeld.Feld(1, 3, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "UVGD", SetUvGrund, UvGrund, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(4, 18, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRUV", SetBbnrUv, BbnrUv, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(19, 38, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "MNR", SetMitgliedsNr, MitgliedsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(39, 53, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRGT", SetBbnrGts, BbnrGts, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(54, 61, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GTST", SetGtStelle, GtStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(62, 67, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "UVEG", SetUvEntgelt, UvEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));

                    // The outer cases already limit dsmeVersion to "02" through "07", so one of
                    // the two inner cases always adds the entry ending at 71 that the
                    // constructor's length check expects.
                    switch (dsmeVersion)
                    {
                        // Die mit 02 haben an dieser Stelle ein Feld
                        case "02":
                            // In "02" positions 68 to 71 hold numeric ARBSTD; later versions keep
                            // the same span as alphanumeric RESERVE.
                            c.Add(new CFeld.Feld(68, 71, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARBSTD", SetArbeitsStunden, ArbeitsStunden, BausteinGemeinsam.BauSteinTyp.Ohne));
                            break;
                        // Die mit > 02 haben an dieser Stelle kein Feld
                        case "03":
                        case "04":
                        case "05":
                        case "06":
                        case "07":
                            c.Add(new CFeld.Feld(68, 71, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, Reserve, BausteinGemeinsam.BauSteinTyp.Ohne));
                            break;
                    }
                    break;
                // Unknown or missing versions fall back to the shortest layout with no UVGD, so
                // Anzahl stays at 0 for them.
                default:
                    // This layout begins at BBNRGT and ends with ARBSTD at 30 to 33, so its UVEG
                    // sits at 24 to 29 rather than 62 to 67 or 77 to 82.
                    Laenge = 33;
                    c.Add(new CFeld.Feld(1, 15, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BBNRGT", SetBbnrGts, BbnrGts, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(16, 23, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "GTST", SetGtStelle, GtStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(24, 29, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "UVEG", SetUvEntgelt, UvEntgelt, BausteinGemeinsam.BauSteinTyp.Ohne));
                    c.Add(new CFeld.Feld(30, 33, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ARBSTD", SetArbeitsStunden, ArbeitsStunden, BausteinGemeinsam.BauSteinTyp.Ohne));
                    break;
            }
            return c;
        }

        #region ### Setter ###
        private void SetUvGrund(string name, int index)
        {
            UvGrund = CFeldHelper.GetFieldValueToString(name, index);
            // Only UVGD counts toward Anzahl; an empty value leaves it at 0.
            if (!string.IsNullOrEmpty(UvGrund))
            {
                Anzahl += 1;
            }
        }

        private void SetBbnrUv(string name, int index)
        {
            BbnrUv = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetMitgliedsNr(string name, int index)
        {
            MitgliedsNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUnternehmensNr(string name, int index)
        {
            UnternehmensNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrGts(string name, int index)
        {
            BbnrGts = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetGtStelle(string name, int index)
        {
            GtStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetUvEntgelt(string name, int index)
        {
            UvEntgelt = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetArbeitsStunden(string name, int index)
        {
            ArbeitsStunden = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetReserve(string name, int index)
        {
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion

        #region ### Getter  Setter ###
        /// <summary>
        /// UvGrund
        /// </summary>
        public string UvGrund { get; set; }
        /// <summary>
        /// Betriebsnummer Unfallversicherung
        /// </summary>
        public string BbnrUv { get; set; }
        /// <summary>
        /// Mitgliedsnummer
        /// </summary>
        public string MitgliedsNr { get; set; }
        /// <summary>
        /// Unternehmensnummer zur Rente an ehemalige Slg
        /// </summary>
        public string UnternehmensNr { get; set; }
        /// <summary>
        /// BBNR-GTS
        /// </summary>
        public string BbnrGts { get; set; }
        /// <summary>
        /// GtStelle
        /// </summary>
        public string GtStelle { get; set; }
        /// <summary>
        /// UvEntgelt
        /// </summary>
        public string UvEntgelt { get; set; }
        /// <summary>
        /// Arbeitsstunden
        /// </summary>
        public string ArbeitsStunden { get; set; }
        /// <summary>
        /// Reserve
        /// </summary>
        public string Reserve { get; set; }
        #endregion

        #region ### overrides ToString()
        /// <summary>
        ///     ToString-Überschreibung für evtl. Protokollierungsausgaben etc.. <br />
        /// </summary>
        /// <returns>Alle Felder zusammengesetzt als String</returns>
        public string ToString(string versionsNr)
        {
            // Felder initialisieren
            CFeld c = SetFelder(versionsNr);
            // String-Builder initialisieren
            StringBuilder s = new StringBuilder(string.Empty);

            // SetFelder has just reassigned Laenge for versionsNr, so passing a version other than
            // the one used for parsing changes Laenge on this instance and lays the fields out in
            // that version's positions.
            foreach (CFeld.Feld field in c.Felder)
            {
                // Each value comes from the freshly built table, so the output reflects the
                // current properties; fields absent from the chosen layout, such as UnternehmensNr
                // outside "08", are not written.
                s.Append(c.GetFieldValue(field.Name, field.FieldValue));
            }
            return s.ToString();
        }
        #endregion
    }
}
