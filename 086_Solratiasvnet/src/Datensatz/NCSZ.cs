/*
 * Parses and writes the NCSZ record, a 63-character header followed by a DBFE block that is cut
 * from the rest of the line. The parsing constructor sets the record type and reads the version
 * from positions 62–63. It then builds the header fields, installs them as CFeldHelper, runs every
 * setter and hands the remaining text to a new DBFE. ToString(versionsNr) writes the header with
 * the given version and appends the DBFE text.
 */
using System;
using System.Text;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Die Datenbausteinklasse NCSZ ist fuer den Satztyp 'Folgekontrollsatz' zustaendig.
    /// 
    /// Satztyp NCSZ enthaelt die Datenbausteine:
    /// DBFE - Festschreibung aller Beteiligten im Datenaustauschverfahren
    /// </summary>
    public class NCSZ : DatensatzGemeinsam
    {
        /// <summary>
        /// Stays null after the parameterless constructor until it is assigned.
        /// </summary>
        public Baustein.DBFE DBFE;

        public NCSZ()
        {
            InitDatensatz();
        }

        /// <summary>
        /// InitDatensatz runs first so that SatzTyp is already set when the error text is built.
        /// </summary>
        public NCSZ(string zeile)
        {
            InitDatensatz();
            if (string.IsNullOrEmpty(zeile)) throw new ArgumentException(@"Der Puffer für den """ + GetSatzTyp(SatzTyp) + @""" darf nicht leer sein!");
            Zeile = zeile;
            // Positions 62 to 63 are the same positions the VERNR field uses.
            VersionsNr = GetVersionsNr(zeile, 62, 63);

            Feld.CFeld f = SetFelder(VersionsNr);

            // The last header field, VERNR, ends at 63.
            AssertMinSatzLaenge(f.Felder[f.Felder.Count - 1].StelleBis);

            CFeldHelper = f;

            foreach (Feld.CFeld.Feld feld in f.Felder)
            {
                feld.Setter(feld.Name, 0);
            }

            // Substring(63) starts at the 64th character, the first one after the header; e.g. a
            // 100-character line gives DBFE the last 37 characters. For a line of exactly 63
            // characters, DbfeContainer is not assigned here.
            if (zeile.Length > MinSatzLaenge)
            {
                DbfeContainer = Zeile.Substring(MinSatzLaenge);
            }

            SetDBFE(DbfeContainer);
        }

        /// <summary>
        /// Also sets MinSatzLaenge, which the constructor reads afterwards, so this call must come
        /// before those uses.
        /// </summary>
        private Feld.CFeld SetFelder(string versionsNr)
        {
            // Mindest Satzlänge des Datensatztyps
            MinSatzLaenge = 63;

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
            // Anzahl der Saetze
            f.Add(new Feld.CFeld.Feld(54, 61, 8, Feld.CFeld.Feld.DatenTyp.Numerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "ZLSZ", SetAnzahlSaetze, AnzahlSaetze, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            // VersionsNummer
            f.Add(new Feld.CFeld.Feld(62, 63, 2, Feld.CFeld.Feld.DatenTyp.Numerisch,
                Feld.CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr, Baustein.BausteinGemeinsam.BauSteinTyp.Ohne));
            return f;
        }

        private void InitDatensatz()
        {
            SatzTyp = CDatensatz.DatenSatzTyp.NCSZ;
            MaxVersionNr = "06";
        }

        private void SetDBFE(string dbfeZeile)
        {
            DBFE = new Baustein.DBFE(dbfeZeile);
        }

        private void SetAnzahlSaetze(string name, int index)
        {
            // ZLSZ has 8 digits, so its value is at most 99,999,999, which fits easily in a long.
            AnzahlSaetze = CFeldHelper.GetFieldValueToLong(name, index);
        }
        /// <summary>
        /// Anzahl der Datensätze.
        /// </summary>
        public long AnzahlSaetze { get; set; }

        /// <summary>
        /// Resets the record type and the identifier, then sets VersionsNr before the list is
        /// built, because each field copies its property's value at build time. This way VERNR
        /// writes the requested version.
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

            // When DBFE is null the null-conditional gives null, and appending null adds nothing.
            s.Append(DBFE?.ToString());

            return s.ToString();
        }
    }
}
