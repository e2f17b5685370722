/*
 * Parses and rebuilds a DBUV header block followed by a variable number of DBUVUV sub-records,
 * with the header layout chosen by a version string. The parsing constructor reads the header the
 * same way as the other blocks and takes the sub-record count from the ANUV field into AnzahlUv.
 * It then builds that many DBUVUV objects from the position right after the header and sums their
 * lengths into LaengeUv. ToString(string) writes the header fields in layout order, then appends
 * each entry of UvDaten in list order.
 */
namespace Solratia.svnet.Baustein
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// bitteUVTraeger
    /// </summary>
    /// <remarks>
    ///<para>Job-Name: DSLW</para>
    /// <para>This cobol copy module contains the record definition of XE020300</para>
    /// </remarks>
    public class DBUV : BausteinGemeinsam
    {
        /// <summary>
        /// UV Satzbausteine
        /// </summary>
        public List<BausteinSub.DBUVUV> UvDaten;

        /// <summary>
        /// contructor
        /// </summary>
        public DBUV()
        {
            SteinTyp = BauSteinTyp.DBUV;
            // The list is created empty so that ToString(string) can loop over it on an instance
            // that was never parsed.
            UvDaten = new List<BausteinSub.DBUVUV>();
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="zeile">Buffer</param>
        /// <param name="offset">Positionsbeginn im Buffer</param>
        /// <param name="dsmeVersion">Datensatzversion</param>
        /// <exception cref="ArgumentException">Diese Exception wird z.B.
        /// ausgelöst wenn die Länge des Bausteins nicht der definierten entspricht.</exception>
        public DBUV(string zeile, int offset, string dsmeVersion)
        {
            SteinTyp = BauSteinTyp.DBUV;
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
            }

            OffSet = offset;
            MaxAnzahl = 1;
            Anzahl = 1;
            // LaengeUv is reset before the sub-record lengths are summed. It never includes the
            // header's own Laenge.
            LaengeUv = 0;
            Zeile = zeile;
            UvDaten = new List<BausteinSub.DBUVUV>();
            // SetFelder sets Laenge for the version before the checks below run. For example, "08"
            // gives 5.
            Feld.CFeld cFeld = SetFelder(dsmeVersion);
            if (Zeile.Length < Laenge)
            {
                throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
            }

            // For example, in the default layout the last field, ANUV, ends at 41, which equals
            // Laenge 41.
            if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
            }

            CFeldHelper = cFeld;
            foreach (Feld.CFeld.Feld feld in cFeld.Felder)
            {
                feld.Setter.Invoke(feld.Name, 0);
                if (!KennungKorrekt)
                {
                    break;
                }
            }

            // AnzahlUv comes from the ANUV field parsed above. If the loop above stopped before
            // ANUV, AnzahlUv keeps its default 0, and a false KennungKorrekt skips all sub-records
            // anyway.
            for (int i = 0; i < AnzahlUv && KennungKorrekt; i++)
            {
                // Every sub-record receives the same start, OffSet + Laenge (the first character
                // after the header), plus its index i. For example, with OffSet 100, version "08"
                // and AnzahlUv 3, the calls use start 105 with indexes 0, 1 and 2.
                var dbuvuv = new BausteinSub.DBUVUV(Zeile, OffSet + Laenge, i, dsmeVersion);
                UvDaten.Add(dbuvuv);
                // The lengths are summed across the sub-records, so three sub-records of length n
                // give LaengeUv = 3n.
                LaengeUv += dbuvuv.Laenge;
            }
        }

        /// <summary>
        /// Felder gemäß Versionsnummer belegen.
        /// </summary>
        /// <param name="dsmeVersion">Versionsnummer des Datensatzes dsme-Struktur</param>
        /// <returns><see cref="Feld.CFeld" />-Objekt</returns>
        private Feld.CFeld SetFelder(string dsmeVersion)
        {
            Feld.CFeld xFeld = new Feld.CFeld(Zeile, OffSet);
            // Matching is on exact strings. Any other value, including null, uses the default
            // layout of 41 characters.
            switch (dsmeVersion)
            {
                case "08":
                    // The "08" header holds only KE and a one-digit ANUV, so it can announce at
                    // most 9 sub-records.
                    Laenge = 5;
                    xFeld.Add(new Feld.CFeld.Feld(01, 04, 04, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    xFeld.Add(new Feld.CFeld.Feld(05, 05, 01, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ANUV", SetAnzahlUv, AnzahlUv));
                    break;

                case "07":
                case "06":
                case "05":
                case "04":
                case "03":
                case "02":
                    // Versions 02 to 07 add a 15-character RESERVE field after ANUV: 4 + 1 + 15 =
                    // 20.
                    Laenge = 20;
                    xFeld.Add(new Feld.CFeld.Feld(01, 04, 04, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    xFeld.Add(new Feld.CFeld.Feld(05, 05, 01, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ANUV", SetAnzahlUv, AnzahlUv));
                    xFeld.Add(new Feld.CFeld.Feld(06, 20, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE", SetReserve, Reserve));
                    break;

                default:
                    // The default header adds BBNRUV and MNR and places a two-digit ANUV at the
                    // end (40-41), allowing up to 99 sub-records.
                    Laenge = 41;
                    xFeld.Add(new Feld.CFeld.Feld(01, 04, 04, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
                    xFeld.Add(new Feld.CFeld.Feld(05, 19, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRUV", SetBbnrUv, BbnrUv));
                    xFeld.Add(new Feld.CFeld.Feld(20, 39, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MNR", SetMitgliedsNr, MitgliedsNr));
                    xFeld.Add(new Feld.CFeld.Feld(40, 41, 02, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ANUV", SetAnzahlUv, AnzahlUv));
                    break;
            }

            return xFeld;
        }

        /// <summary>
        /// Unfallversicherungsträger = BBNRUV
        /// </summary>
        public string BbnrUv
        {
            get;
            set;
        }

        /// <summary>
        /// Unfallversicherungsträger = BBNRUV
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetBbnrUv(string name, int index)
        {
            BbnrUv = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// firmeninterne Mitgliedsnummer beim UVT = MNR
        /// </summary>
        public string MitgliedsNr
        {
            get;
            set;
        }

        /// <summary>
        /// firmeninterne Mitgliedsnummer beim UVT = MNR
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetMitgliedsNr(string name, int index)
        {
            MitgliedsNr = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Anzahl der Baustein 303 = ANUV
        /// </summary>
        public int AnzahlUv
        {
            get;
            set;
        }

        /// <summary>
        /// Anzahl der Baustein 303 = ANUV
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetAnzahlUv(string name, int index)
        {
            // ANUV is the only header field read as an int. It drives the sub-record loop in the
            // constructor.
            AnzahlUv = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Länge der Bausteine in Byte
        /// </summary>
        public int LaengeUv
        {
            get;
            set;
        }

        /// <summary>
        /// Reserve
        /// </summary>
        public string Reserve
        {
            get;
            set;
        }

        /// <summary>
        /// Reserve = RESERVE
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="index">Index</param>
        private void SetReserve(string name, int index)
        {
            // RESERVE is registered only in versions 02 to 07.
            Reserve = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Inhalt des Bausteins im verarbeitbaren Format.
        /// </summary>
        /// <param name="versionsNr">Datenstruktur Versionsnummer</param>
        /// <returns>Inhalt.</returns>
        public string ToString(string versionsNr)
        {
            // Kennung is set before SetFelder so that the rebuilt table carries the block's
            // identifier. SetFelder also resets Laenge for versionsNr.
            Kennung = GetSteinTyp(SteinTyp);
            var cFeld = SetFelder(versionsNr);
            var sb = new System.Text.StringBuilder(string.Empty);
            foreach (var feld in cFeld.Felder)
            {
                sb.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // UV Satzbausteine
            foreach (var uvDaten in UvDaten)
            {
                // Sub-records are written after the header, in list order and with the same
                // versionsNr. Entries added to UvDaten after construction are included.
                sb.Append(uvDaten.ToString(versionsNr));
            }

            return sb.ToString();
        }
    }
}
