/*
 * Parses and writes the VOSZ record: a 105-character header with sender and receiver numbers,
 * date, file number and sender name, followed by a DBFE block from the rest of the line. Parsing
 * sets the record type, takes the version from positions 104–105, builds and installs the header
 * fields and runs every setter, then passes the remaining text to DBFE. ToString(versionsNr)
 * rebuilds the header from the properties with the given version and appends the DBFE output.
 */
using System;
using System.Text;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Die Datenbausteinklasse VOSZ ist fuer den Satztyp 'Vorspannkopfsatz' zustaendig.
    /// 
    /// Satztyp VOSZ enthaelt die Datenbausteine:
    /// DBFE - Festschreibung aller Beteiligten im Datenaustauschverfahren
    /// </summary>
    public class VOSZ : DatensatzGemeinsam
    {
        /// <summary>
        /// Null after the parameterless constructor until it is assigned; ToString then appends
        /// nothing for it.
        /// </summary>
        public Baustein.DBFE DBFE;

        public VOSZ()
        {
            InitDatensatz();
        }

        /// <summary>
        /// InitDatensatz runs before the empty check so that the error message can name the record
        /// type.
        /// </summary>
        public VOSZ(string zeile)
        {
            InitDatensatz();
            if (string.IsNullOrEmpty(zeile)) throw new ArgumentException(@"Der Puffer für den """ + GetSatzTyp(SatzTyp) + @""" darf nicht leer sein!");
            Zeile = zeile;
            // Same positions as the VERNR field, which closes the header.
            VersionsNr = GetVersionsNr(zeile, 104, 105);

            Feld.CFeld f = SetFelder(VersionsNr);

            // The last header field, VERNR, ends at 105.
            AssertMinSatzLaenge(f.Felder[f.Felder.Count - 1].StelleBis);

            CFeldHelper = f;

            foreach (Feld.CFeld.Feld feld in f.Felder)
            {
                // Every header setter runs; this loop has no early exit.
                feld.Setter(feld.Name, 0);
            }

            // Substring(105) starts at the 106th character, right after the header; e.g. a
            // 150-character line passes the last 45 characters to DBFE. A line of exactly 105
            // characters leaves DbfeContainer unassigned here.
            if (zeile.Length > MinSatzLaenge)
            {
                DbfeContainer = Zeile.Substring(MinSatzLaenge);
            }

            SetDBFE(DbfeContainer);
        }

        /// <summary>
        /// Sets MinSatzLaenge as a side effect, and the constructor's length test and substring
        /// depend on that value.
        /// </summary>
        private Feld.CFeld SetFelder(string versionsNr)
        {
            // Mindest Satzlänge des Datensatztyps
            MinSatzLaenge = 105;

            Feld.CFeld f = new Feld.CFeld(Zeile);
            // Kennung
            f.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            // Verfahrensmerkmal
            f.Add(new Feld.CFeld.Feld(5, 9, 5, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "VFMM", SetVerfahrensmerkmal, Verfahrensmerkmal, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            // BBNR Absender
            f.Add(new Feld.CFeld.Feld(10, 24, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            // BBNR Empfaenger
            f.Add(new Feld.CFeld.Feld(25, 39, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger, BbnrEmpfaenger, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            //// DATUM der ERSTELLUNG
            f.Add(new Feld.CFeld.Feld(40, 47, 8, Feld.CFeld.Feld.DatenTyp.Numerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            // Dateinummer (bezogen auf den Empfaenger BBNR) 
            f.Add(new Feld.CFeld.Feld(48, 53, 6, Feld.CFeld.Feld.DatenTyp.Numerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "DTNR", SetDateiFolgeNummer, DateiFolgeNummer, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            // Inhalt des Namensfeldes des Datenbereitsstellers
            f.Add(new Feld.CFeld.Feld(54, 103, 50, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "NAAB", SetNameAbsender, NameAbsender, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            // VersionsNummer
            f.Add(new Feld.CFeld.Feld(104, 105, 2, Feld.CFeld.Feld.DatenTyp.Numerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            return f;
        }

        private void InitDatensatz()
        {
            SatzTyp = CDatensatz.DatenSatzTyp.VOSZ;
            MaxVersionNr = "06";
        }

        private void SetDBFE(string dbfeZeile)
        {
            DBFE = new Baustein.DBFE(dbfeZeile);
        }

        /// <summary>
        /// NAAB covers positions 54 to 103, 50 characters.
        /// </summary>
        private void SetNameAbsender(string name, int index)
        {
            NameAbsender = CFeldHelper.GetFieldValueToString(name, index);
        }
        /// <summary>
        /// Name des Datenbereitstellers.
        /// </summary>
        public string NameAbsender { get; set; }

        /// <summary>
        /// The record type, Kennung and VersionsNr are set before the list is rebuilt, because the
        /// fields copy each property's value when they are created; VERNR therefore carries the
        /// version passed in.
        /// </summary>
        public string ToString(string versionsNr)
        {
            InitDatensatz();
            Kennung = GetSatzTyp(SatzTyp);
            VersionsNr = versionsNr;

            Feld.CFeld f = SetFelder(versionsNr);

            StringBuilder s = new StringBuilder(string.Empty);

            foreach (Feld.CFeld.Feld feld in f.Felder)
            {
                s.Append(f.GetFieldValue(feld.Name, feld.FieldValue));
            }

            // Appends nothing when DBFE is null.
            s.Append(DBFE?.ToString());

            return s.ToString();
        }
    }
}
