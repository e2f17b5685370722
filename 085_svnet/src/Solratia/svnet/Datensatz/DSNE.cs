/*
 * Parses one NE record line, made of fixed-width positions, into typed properties and the optional
 * building blocks that follow the fixed part. The constructor picks a field layout from the two
 * characters after the four-character identifier. It registers each field with a setter callback
 * in a CFeld list, checks the line length, and then runs every setter in registration order. Each
 * SetHasDB* setter reads its flag and finds its start offset by adding the lengths of the blocks
 * already accepted before it, so the setters depend on that order and on CFeldHelper already being
 * set. Whatever follows the fixed part and all accepted blocks is passed to a DBFE container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

// ReSharper disable ConvertToAutoPropertyWithPrivateSetter
namespace Solratia.svnet.Datensatz
{
    /// <inheritdoc />
    /// <summary>
    ///     Klasse für den Datensatz NE
    /// </summary>
    public class DSNE : DatensatzGemeinsam
    {
        /// <summary>
        /// DB-FE-Container-Bausteine
        /// </summary>
        public DBFE DBFE;

        /// <summary>
        /// Details zu den Feldern des Bausteins Allgemeine Arbeitsentgeltbescheinigung
        /// </summary>
        public DBNA DBNA;

        /// <summary>
        /// Der Fehlerkennzeichenschlüssel der für den NE dokumentiert werden soll
        /// </summary>
        public int FehlerKennzeichen { get; private set; }

        /// <summary>
        /// Die Anzahl der Fehler der im folgenden dokumentiert wird
        /// </summary>
        public int FehlerAnzahl { get; private set; }

        /// <summary>
        /// Versicherungnummer
        /// </summary>
        public string Versicherungsnummer { get; private set; }

        /// <summary>
        /// Verursacher
        /// </summary>
        public string BbnrVerursacher { get; private set; }

        /// <summary>
        /// Aktenzeichen
        /// </summary>
        public string AktenzeichenVerursacher { get; private set; }

        /// <summary>
        /// BBNr Abrechnungsstelle
        /// </summary>
        public string BbnrAbrechnungsStelle { get; private set; }

        /// <summary>
        /// Datensatz-Id
        /// </summary>
        public string DatensatzId { get; private set; }

        /// <summary>
        /// Reserve 1
        /// </summary>
        public string Reserve1 { get; private set; }

        /// <summary>
        /// Beginn des Arbeitsverhältnis
        /// </summary>
        public string BeginnArbeitsverhaeltnis { get; private set; }

        /// <summary>
        /// Besteht ein Baustein Allgemeine Arbeitsentgeltbescheinigung?
        /// </summary>
        public bool HasDBNA { get; private set; }

        /// <summary>
        /// Besteht ein Baustein Arbeitsentgelt?
        /// </summary>
        public bool HasDBAN { get; private set; }

        /// <summary>
        /// Besteht ein Baustein Arbeitsausfalltage?
        /// </summary>
        public bool HasDBAG { get; private set; }

        /// <summary>
        /// Besteht ein Baustein Allgemeine Bemerkungen?
        /// </summary>
        public bool HasDBAB { get; private set; }

        /// <summary>
        /// Besteht ein Baustein Meldungen?
        /// </summary>
        public bool HasDBNE { get; private set; }

        /// <summary>
        /// Besteht ein Baustein Sonderabschluss?
        /// </summary>
        public bool HasDBSA { get; private set; }

        /// <summary>
        /// Wie viele Bausteine Altersvorratsbeitrag?
        /// </summary>
        public int AnzahlDBSV { get; private set; }

        /// <summary>
        /// Besteht ein Baustein Arbeitgeberdaten?
        /// </summary>
        public bool HasDBNB { get; private set; }

        /// <summary>
        /// Besteht ein Baustein Hinweise?
        /// </summary>
        public bool HasDBHN { get; private set; }

        /// <summary>
        /// Arbeitgeberdaten (für infas vom Versicherungsträger verwendet)
        /// </summary>
        public DBNB DBNB;

        /// <summary>
        /// Details zu den Feldern des Bausteins Arbeitsentgelt
        /// </summary>
        public DBAN DBAN;

        /// <summary>
        /// Details zu den Feldern des Bausteins Arbeitsausfalltage
        /// </summary>
        public DBAG DBAG;

        /// <summary>
        /// Details der Felder des Bausteins Allgemeine Bemerkungen
        /// </summary>
        public DBAB DBAB;

        /// <summary>
        /// Details der Felder des Bausteins Meldungen
        /// </summary>
        public DBNE DBNE;

        /// <summary>
        /// Details der Felder des Bausteins Sonderabschluss
        /// </summary>
        public DBSA DBSA;

        /// <summary>
        /// Wie viele Altersvorratsbeiträge
        /// </summary>
        public List<DBSVALG> DBSVALG;

        /// <summary>
        /// Details der Felder des Bausteins Hinweise
        /// </summary>
        public DBHN DBHN;

        /// <summary>
        /// Reserve 2
        /// </summary>
        public string Reserve2 { get; private set; }

        /// <inheritdoc />
        /// <summary>
        /// Setzt die Eingangszeile
        /// </summary>
        /// <param name="zeile">Der Nachrichten Puffer ( Eine Zeile bei Tab )</param>
        public DSNE(string zeile)
        {
            // The record type is set first because GetSatzTyp(this.SatzTyp) builds the text of the
            // exceptions thrown below.
            this.SatzTyp = CDatensatz.DatenSatzTyp.DSNE;
            // Matches the newest layout that the switch below handles explicitly.
            this.MaxVersionNr = "03";
            // A null or empty line is rejected here, before any Substring call can touch it.
            if (string.IsNullOrEmpty(zeile))
            {
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSatzTyp(this.SatzTyp)}\" darf nicht leer sein!");
            }
            int versionnr;
            // Zero-based indexes 4 and 5 are positions 5..6, where the 02 and 03 layouts keep
            // VERNR. The line must have at least seven characters, and those two characters must
            // parse as an integer. Otherwise VersionsNr is not set here and keeps its prior value,
            // which decides the switch below.
            if (!string.IsNullOrEmpty(zeile) && zeile.Length > 6 && int.TryParse(zeile.Substring(4, 2), out versionnr))
            {
                this.VersionsNr = zeile.Substring(4, 2);
            }

            // Die Zeile wird einmalig geprüft
            this.Zeile = zeile;
            // Positions in each CFeld.Feld count from 1 and include both ends, followed by the
            // width. For example, 1..4 with width 4 is the identifier, and 5..6 with width 2 is
            // VERNR. Then come data type, obligation kind, field name, setter callback and
            // building-block type.
            var cFeld = new CFeld(this.Zeile, 0);
            // Versions 02 and 03 put VERNR directly after the identifier. Any other value selects
            // the layout where VF and BBNRAB come first and VERNR sits at 25..26.
            switch (VersionsNr)
            {
                case "03":
                    // 168 is the end position of the last field, MMHN, in this layout; the check
                    // after the switch requires these two values to match.
                    MinSatzLaenge = 168;
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "VERNR", SetVersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // CFeldHelper must point to this list before any setter runs, because every
                    // setter reads its value back through CFeldHelper by field name.
                    CFeldHelper = cFeld;
                    // Runs the setter of the field just added, VERNR, right away while it is the
                    // last entry. The loop after the switch runs it a second time together with
                    // all other fields.
                    CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].Setter("VERNR", 0);

                    cFeld.Add(new CFeld.Feld(7, 11, 5, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(12, 26, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(27, 46, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "ED", SetDatumErstellung, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // FEKZ and FEAN are one character wide each, so each of them holds a single
                    // digit.
                    cFeld.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "FEKZ", SetFehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "FEAN", SetFehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // VSNR is the only field in this record marked Pflichtangabe; all other fields
                    // are Mussangabe or Kannangabe.
                    cFeld.Add(new CFeld.Feld(49, 60, 12, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(61, 75, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // In version 03 the range 111..150 is split into a 32-character DSID and an
                    // 8-character RESERVE1. Version 02 and the default layout keep one
                    // 40-character DATENSATZ-ID, so Reserve1 is only set for 03.
                    cFeld.Add(new CFeld.Feld(111, 142, 32, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Kannangabe, "DSID", SetDatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(143, 150, 8, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // BEGINN AV is declared numeric but is stored as a string by its setter.
                    cFeld.Add(new CFeld.Feld(151, 158, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "BEGINN AV", SetBeginnArbeitsverhaeltnis, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // From here each flag field names a building-block type. Their order matters,
                    // because each setter finds its own start by adding the lengths of blocks
                    // accepted by setters that ran earlier.
                    cFeld.Add(new CFeld.Feld(159, 159, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
                    cFeld.Add(new CFeld.Feld(160, 160, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
                    cFeld.Add(new CFeld.Feld(161, 161, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMAG", SetHasDBAG, BausteinGemeinsam.BauSteinTyp.DBAG));
                    cFeld.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMAB", SetHasDBAB, BausteinGemeinsam.BauSteinTyp.DBAB));
                    cFeld.Add(new CFeld.Feld(163, 163, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMNE", SetHasDBNE, BausteinGemeinsam.BauSteinTyp.DBNE));
                    // Positions 164..165 are a reserve in 02 and 03. The default layout uses the
                    // same two characters as MMSV, the DBSVALG count, so AnzahlDBSV stays 0 in
                    // versions 02 and 03.
                    cFeld.Add(new CFeld.Feld(164, 165, 2, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // MMSA exists only in the 02 and 03 layouts. In the default layout HasDBSA is
                    // never assigned and stays false.
                    cFeld.Add(new CFeld.Feld(166, 166, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMSA", SetHasDBSA, BausteinGemeinsam.BauSteinTyp.DBSA));
                    cFeld.Add(new CFeld.Feld(167, 167, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMNB", SetHasDBNB, BausteinGemeinsam.BauSteinTyp.DBNB));
                    cFeld.Add(new CFeld.Feld(168, 168, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMHN", SetHasDBHN, BausteinGemeinsam.BauSteinTyp.DBHN));
                    break;
                // Same layout as 03, except for one combined 40-character DATENSATZ-ID and no
                // RESERVE1 field.
                case "02":
                    MinSatzLaenge = 168;
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "VERNR", SetVersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // As in version 03, CFeldHelper is set before the first setter call, which
                    // follows on the next line.
                    CFeldHelper = cFeld;
                    CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].Setter("VERNR", 0);

                    cFeld.Add(new CFeld.Feld(7, 11, 5, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(12, 26, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(27, 46, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "ED", SetDatumErstellung, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "FEKZ", SetFehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "FEAN", SetFehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(49, 60, 12, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(61, 75, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(111, 150, 40, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(151, 158, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "BEGINN AV", SetBeginnArbeitsverhaeltnis, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(159, 159, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
                    cFeld.Add(new CFeld.Feld(160, 160, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
                    cFeld.Add(new CFeld.Feld(161, 161, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMAG", SetHasDBAG, BausteinGemeinsam.BauSteinTyp.DBAG));
                    cFeld.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMAB", SetHasDBAB, BausteinGemeinsam.BauSteinTyp.DBAB));
                    cFeld.Add(new CFeld.Feld(163, 163, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMNE", SetHasDBNE, BausteinGemeinsam.BauSteinTyp.DBNE));
                    cFeld.Add(new CFeld.Feld(164, 165, 2, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(166, 166, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMSA", SetHasDBSA, BausteinGemeinsam.BauSteinTyp.DBSA));
                    cFeld.Add(new CFeld.Feld(167, 167, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMNB", SetHasDBNB, BausteinGemeinsam.BauSteinTyp.DBNB));
                    cFeld.Add(new CFeld.Feld(168, 168, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMHN", SetHasDBHN, BausteinGemeinsam.BauSteinTyp.DBHN));
                    break;
                // Any other or unreadable version number uses this layout. It has a 167-character
                // fixed part, a different field order at the start, and MMSV in place of RESERVE2
                // and MMSA.
                default:
                    // 167 is MMHN's end position here, one less than in 02/03 because the
                    // one-character MMSA field is absent.
                    MinSatzLaenge = 167;
                    cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "KE", SetKennung, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BausteinGemeinsam.BauSteinTyp.Ohne));
                    // In this layout VERNR sits at 25..26, after VF and BBNRAB.
                    cFeld.Add(new CFeld.Feld(25, 26, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "VERNR", SetVersionsNr, BausteinGemeinsam.BauSteinTyp.Ohne));
                    CFeldHelper = cFeld;
                    // As in the other branches, the VERNR setter runs as soon as VERNR is the last
                    // registered field.
                    CFeldHelper.Felder[CFeldHelper.Felder.Count - 1].Setter("VERNR", 0);
                    cFeld.Add(new CFeld.Feld(27, 46, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "ED", SetDatumErstellung, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "FEKZ", SetFehlerKennzeichen, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe,
                        "FEAN", SetFehlerAnzahl, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(49, 60, 12, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(61, 75, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(111, 150, 40, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(151, 158, 8, CFeld.Feld.DatenTyp.Numerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "BEGINN AV", SetBeginnArbeitsverhaeltnis, BausteinGemeinsam.BauSteinTyp.Ohne));
                    cFeld.Add(new CFeld.Feld(159, 159, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
                    cFeld.Add(new CFeld.Feld(160, 160, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
                    cFeld.Add(new CFeld.Feld(161, 161, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMAG", SetHasDBAG, BausteinGemeinsam.BauSteinTyp.DBAG));
                    cFeld.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMAB", SetHasDBAB, BausteinGemeinsam.BauSteinTyp.DBAB));
                    cFeld.Add(new CFeld.Feld(163, 163, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMNE", SetHasDBNE, BausteinGemeinsam.BauSteinTyp.DBNE));
                    // MMSV is two characters wide and read as an integer count. SetAnzahlDBSV
                    // builds that many DBSVALG blocks one after another.
                    cFeld.Add(new CFeld.Feld(164, 165, 2, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMSV", SetAnzahlDBSV, BausteinGemeinsam.BauSteinTyp.DBSVALG));
                    cFeld.Add(new CFeld.Feld(166, 166, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMNB", SetHasDBNB, BausteinGemeinsam.BauSteinTyp.DBNB));
                    // MMHN is the last field, and its end position 167 must equal MinSatzLaenge
                    // for the check below to pass.
                    cFeld.Add(new CFeld.Feld(167, 167, 1, CFeld.Feld.DatenTyp.AlphaNumerisch,
                        CFeld.Feld.ArtTyp.Mussangabe, "MMHN", SetHasDBHN, BausteinGemeinsam.BauSteinTyp.DBHN));
                    break;
            }

            // The length check happens before any setter runs, so no field is read past the end of
            // a short line. For example, a 167-character line fails for 02/03, whose minimum is
            // 168, but passes the default layout.
            if (Zeile.Length < MinSatzLaenge)
            {
                throw new ArgumentException(
                    $"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" muss mindestens {MinSatzLaenge} Zeichen enthalten!");
            }
            // Checks the layout definition itself: the last registered field must end exactly at
            // MinSatzLaenge, which is 168 for MMHN in 02/03 and 167 in the default layout.
            if (MinSatzLaenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
            {
                throw new ArgumentException(
                    $"Die Mindestsatzlänge des \"{GetSatzTyp(SatzTyp)}\" ist falsch definiert ({MinSatzLaenge} statt {cFeld.Felder[cFeld.Felder.Count - 1].StelleBis})");
            }
            // Jetzt sicher das Feldobjekt zum wiederholten Lesen sichern.
            CFeldHelper = cFeld;
            // Bevor die einzelnen Felder geparst und zugewiesen werden. Nach der prüfung alles auf 0 setzen.
            foreach (CFeld.Feld feld in cFeld.Felder)
            {
                // Runs every setter in registration order, VERNR included again. The
                // building-block setters depend on this order. For example, SetHasDBAG only sees
                // the final HasDBNA and HasDBAN values because their setters have already run and
                // corrected them.
                feld.Setter(feld.Name, 0);
            }

            // Only a line longer than the fixed part can carry anything after it. At exactly
            // MinSatzLaenge characters, DbfeContainer keeps the value it already had.
            if (zeile.Length > MinSatzLaenge)
            {
                // Adds up the lengths of all accepted blocks in the same order the setters used.
                // The flags here already reflect the KennungKorrekt checks, so rejected blocks add
                // nothing.
                var len = 0;
                if (HasDBNA) { len += DBNA.Laenge; }
                if (HasDBAN) { len += DBAN.Laenge; }
                if (HasDBAG) { len += DBAG.Laenge; }
                if (HasDBAB) { len += DBAB.Laenge; }
                if (HasDBNE) { len += DBNE.Laenge; }
                if (HasDBSA) { len += DBSA.Laenge; }
                // The AnzahlDBSV > 0 test guards the Sum, because DBSVALG is only created when the
                // count is positive.
                if (AnzahlDBSV > 0) { len += DBSVALG.Sum((dbsv) => dbsv.Laenge); }
                if (HasDBNB) { len += DBNB.Laenge; }
                if (HasDBHN) { len += DBHN.Laenge; }
                // For example, a fixed part of 168 plus blocks totalling 300 gives 468. A
                // 500-character line leaves its last 32 characters as DbfeContainer, a
                // 468-character line leaves an empty string, and a shorter line leaves
                // DbfeContainer unchanged.
                if (Zeile.Length >= (MinSatzLaenge + len))
                {
                    DbfeContainer = Zeile.Substring(MinSatzLaenge + len);
                }
            }
            // DBFE is constructed in every case, with whatever DbfeContainer holds at this point.
            this.SetDBFE(DbfeContainer);
        }

        /// <summary>
        /// Die Definition für den DBFE-Container innerhalb des NE
        /// </summary>
        /// <param name="dbfeZeile">Die Zeile der DBFE-Container</param>
        private void SetDBFE(string dbfeZeile)
        {
            // Replaces any earlier DBFE instance; the constructor calls this once, as its last
            // step.
            this.DBFE = new DBFE(dbfeZeile);
        }

        /// <summary>
        /// Like every field setter, receives the field name and index from the CFeld callback and
        /// reads the value through CFeldHelper, here converted to an int.
        /// </summary>
        private void SetFehlerKennzeichen(string name, int index)
        {
            this.FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// Reads the one-character FEAN field as an int.
        /// </summary>
        private void SetFehlerAnzahl(string name, int index)
        {
            this.FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
        }

        /// <summary>
        /// VSNR is stored as read, as a string of its 12 positions.
        /// </summary>
        private void SetVersicherungsnummer(string name, int index)
        {
            this.Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The optional BBNRVU field is stored as a string; this record does not check it further.
        /// </summary>
        private void SetBbnrVerursacher(string name, int index)
        {
            this.BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetAktenzeichenVerursacher(string name, int index)
        {
            this.AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetBbnrAbrechnungsStelle(string name, int index)
        {
            this.BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Receives DSID in version 03 and DATENSATZ-ID otherwise; both are registered with this
        /// setter.
        /// </summary>
        private void SetDatensatzId(string name, int index)
        {
            this.DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// Registered only in the version 03 layout, so Reserve1 stays unset for other versions.
        /// </summary>
        private void SetReserve1(string name, int index)
        {
            this.Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The numeric field is kept as a string, with no date conversion here.
        /// </summary>
        private void SetBeginnArbeitsverhaeltnis(string name, int index)
        {
            this.BeginnArbeitsverhaeltnis = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// DBNA is the first block after the fixed part, so it starts at index MinSatzLaenge, the
        /// first character after MMHN.
        /// </summary>
        private void SetHasDBNA(string name, int index)
        {
            this.HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBNA)
            {
                this.DBNA = new DBNA(this.Zeile, MinSatzLaenge);
                // The flag is replaced by the block's own identifier check. If the text at this
                // offset is not a DBNA, HasDBNA becomes false and later setters do not add its
                // length.
                this.HasDBNA = this.DBNA.KennungKorrekt;
            }
        }

        private void SetHasDBAN(string name, int index)
        {
            this.HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAN)
            {
                // Start offset is the end of the fixed part plus DBNA's length when DBNA was
                // accepted. For example, with MinSatzLaenge 168 and a DBNA of length 50, DBAN
                // starts at index 218; without DBNA it starts at 168.
                var pos = MinSatzLaenge;
                if (this.HasDBNA)
                {
                    pos += this.DBNA.Laenge;
                }
                this.DBAN = new DBAN(this.Zeile, pos);
                // If the identifier does not match, HasDBAN is cleared, so DBAG and later blocks
                // skip its length.
                this.HasDBAN = this.DBAN.KennungKorrekt;
            }
        }

        private void SetHasDBAG(string name, int index)
        {
            // DBAG follows DBNA and DBAN, adding only the lengths of those blocks whose flags
            // survived their identifier checks.
            this.HasDBAG = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAG)
            {
                var pos = MinSatzLaenge;
                if (this.HasDBNA)
                {
                    pos += this.DBNA.Laenge;
                }
                if (this.HasDBAN)
                {
                    pos += this.DBAN.Laenge;
                }
                this.DBAG = new DBAG(this.Zeile, pos);
                this.HasDBAG = this.DBAG.KennungKorrekt;
            }
        }

        private void SetHasDBAB(string name, int index)
        {
            // DBAB follows DBNA, DBAN and DBAG in that order.
            this.HasDBAB = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBAB)
            {
                var pos = MinSatzLaenge;
                if (this.HasDBNA)
                {
                    pos += this.DBNA.Laenge;
                }
                if (this.HasDBAN)
                {
                    pos += this.DBAN.Laenge;
                }
                if (this.HasDBAG)
                {
                    pos += this.DBAG.Laenge;
                }
                this.DBAB = new DBAB(this.Zeile, pos);
                this.HasDBAB = this.DBAB.KennungKorrekt;
            }
        }

        private void SetHasDBNE(string name, int index)
        {
            // DBNE follows DBNA, DBAN, DBAG and DBAB. Unlike the blocks before it, its constructor
            // also receives the record version.
            this.HasDBNE = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBNE)
            {
                var pos = MinSatzLaenge;
                if (this.HasDBNA)
                {
                    pos += this.DBNA.Laenge;
                }
                if (this.HasDBAN)
                {
                    pos += this.DBAN.Laenge;
                }
                if (this.HasDBAG)
                {
                    pos += this.DBAG.Laenge;
                }
                if (this.HasDBAB)
                {
                    pos += this.DBAB.Laenge;
                }
                // VersionsNr is passed on, so the DBNE block can read its fields according to the
                // record version.
                this.DBNE = new DBNE(this.Zeile, pos, this.VersionsNr);
                this.HasDBNE = this.DBNE.KennungKorrekt;
            }
        }

        /// <summary>
        /// Registered only in the 02 and 03 layouts; the default layout uses those positions for
        /// MMSV.
        /// </summary>
        private void SetReserve2(string name, int index)
        {
            this.Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
        }

        private void SetHasDBSA(string name, int index)
        {
            // Unlike the other flag setters, this one computes the offset even when MMSA is not
            // set, but only builds the block when it is. It is registered only in 02 and 03.
            this.HasDBSA = CFeldHelper.GetFieldValueToBool(name, index);
            var pos = MinSatzLaenge;
            if (this.HasDBNA)
            {
                pos += this.DBNA.Laenge;
            }
            if (this.HasDBAN)
            {
                pos += this.DBAN.Laenge;
            }
            if (this.HasDBAG)
            {
                pos += this.DBAG.Laenge;
            }
            if (this.HasDBAB)
            {
                pos += this.DBAB.Laenge;
            }
            if (this.HasDBNE)
            {
                pos += this.DBNE.Laenge;
            }
            if (this.HasDBSA)
            {
                this.DBSA = new DBSA(this.Zeile, pos);
                this.HasDBSA = this.DBSA.KennungKorrekt;
            }
        }

        /// <summary>
        /// Anzahl der vorhandenen DBSV Bausteine
        /// </summary>
        /// <param name="name">Der Name des Feldinhaltes</param>
        /// <param name="index">Der Index des Feldes</param>
        private void SetAnzahlDBSV(string name, int index)
        {
            // MMSV gives the block count. In the default layout, the only one that registers this
            // setter, HasDBSA is never set, so the DBSA term adds nothing.
            this.AnzahlDBSV = CFeldHelper.GetFieldValueToInt(name, index);
            var pos = MinSatzLaenge;
            if (this.HasDBNA)
            {
                pos += this.DBNA.Laenge;
            }
            if (this.HasDBAN)
            {
                pos += this.DBAN.Laenge;
            }
            if (this.HasDBAG)
            {
                pos += this.DBAG.Laenge;
            }
            if (this.HasDBAB)
            {
                pos += this.DBAB.Laenge;
            }
            if (this.HasDBNE)
            {
                pos += this.DBNE.Laenge;
            }
            if (this.HasDBSA)
            {
                pos += this.DBSA.Laenge;
            }
            // With a count of 0, no list is created and DBSVALG keeps its prior value. Code that
            // uses the list therefore tests AnzahlDBSV first.
            if (this.AnzahlDBSV > 0)
            {
                this.DBSVALG = new List<DBSVALG>();
                // AnzahlDBSV stays at the value read from MMSV; the identifier check below does
                // not change the count or the list.
                for (var i = 0; i < this.AnzahlDBSV; i++)
                {
                    // Blocks are laid end to end, each starting where the previous one ended. For
                    // example, starting at index 300 with two blocks of length 40, the second
                    // block starts at 340.
                    this.DBSVALG.Add(new DBSVALG(this.Zeile, pos));
                    pos += this.DBSVALG[i].Laenge;
                    _ = this.DBSVALG[i].KennungKorrekt;
                }
            }
        }

        private void SetHasDBNB(string name, int index)
        {
            // DBNB follows all earlier blocks, including every DBSVALG block.
            this.HasDBNB = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBNB)
            {
                var pos = MinSatzLaenge;
                if (this.HasDBNA)
                {
                    pos += this.DBNA.Laenge;
                }
                if (this.HasDBAN)
                {
                    pos += this.DBAN.Laenge;
                }
                if (this.HasDBAG)
                {
                    pos += this.DBAG.Laenge;
                }
                if (this.HasDBAB)
                {
                    pos += this.DBAB.Laenge;
                }
                if (this.HasDBNE)
                {
                    pos += this.DBNE.Laenge;
                }
                if (this.HasDBSA)
                {
                    pos += this.DBSA.Laenge;
                }
                if (this.AnzahlDBSV > 0)
                {
                    // Sums over the list built by SetAnzahlDBSV, which runs before this setter
                    // because MMSV is registered before MMNB.
                    pos += this.DBSVALG.Sum((dbsv) => dbsv.Laenge);
                }
                this.DBNB = new DBNB(this.Zeile, pos);
                this.HasDBNB = this.DBNB.KennungKorrekt;
            }
        }

        private void SetHasDBHN(string name, int index)
        {
            // DBHN is the last block. Its offset includes every accepted block before it, and its
            // constructor receives VersionsNr as well.
            this.HasDBHN = CFeldHelper.GetFieldValueToBool(name, index);
            if (HasDBHN)
            {
                var pos = MinSatzLaenge;
                if (this.HasDBNA)
                {
                    pos += this.DBNA.Laenge;
                }
                if (this.HasDBAN)
                {
                    pos += this.DBAN.Laenge;
                }
                if (this.HasDBAG)
                {
                    pos += this.DBAG.Laenge;
                }
                if (this.HasDBAB)
                {
                    pos += this.DBAB.Laenge;
                }
                if (this.HasDBNE)
                {
                    pos += this.DBNE.Laenge;
                }
                if (this.HasDBSA)
                {
                    pos += this.DBSA.Laenge;
                }
                if (this.AnzahlDBSV > 0)
                {
                    pos += this.DBSVALG.Sum((dbsv) => dbsv.Laenge);
                }
                if (this.HasDBNB)
                {
                    pos += this.DBNB.Laenge;
                }
                this.DBHN = new DBHN(this.Zeile, pos, this.VersionsNr);
                // As with the other blocks, the flag becomes false when the text at the computed
                // offset does not carry the DBHN identifier.
                this.HasDBHN = this.DBHN.KennungKorrekt;
            }
        }
    }
}
