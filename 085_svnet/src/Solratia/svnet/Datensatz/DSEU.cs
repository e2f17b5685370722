/*
 * Parses one fixed-width EU record line into typed header values and the variable-length blocks
 * that follow the fixed part. The constructor takes the two-digit version from the line, picks one
 * of three field layouts, checks the line length against that layout, and then calls every field's
 * setter in layout order. Each block setter adds up the lengths of the blocks already read to find
 * where its own block starts, so the order of the block fields in the layout must match the order
 * of the blocks in the line. Whatever is left after the fixed part and all present blocks is
 * passed to DBFE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solratia.svnet.Baustein;
using Solratia.svnet.Datensatz.DatenHelper;
using Solratia.svnet.Feld;

#region Code

namespace Solratia.svnet.Datensatz {

  /// <summary>
  /// Der EU-Datensatz ist ein Datensatz, der von der Einzugstelle der 
  /// Krankenkasse im Falle von Einzugsunstimmigkeiten an den Arbeitgeber verschickt wird. 
  /// Alle Informationen im EU-Datensatz bzw. in den hinter ihm formatisierten Bausteinen 
  /// 'DBNA', 'DBAN', 'DBAG', 'DBAB', 'DBSE', 'DBSA', 'DBSB', 'DBEZ', 'DBEE' und 'DBFE' 
  /// beziehen sich auf das/die im Datensatz benannten Kalendermonat/e.
  /// </summary>
  public class DSEU : DatensatzGemeinsam {

    /// <summary>
    /// Single blocks stay null unless their flag is set, and lists stay null unless their count is
    /// above zero. Code that reads them must check the matching Has flag or Anzahl count first.
    /// </summary>
    public DBFE DBFE;
    public DBNA DBNA;
    public DBAN DBAN;
    public DBAG DBAG;
    public DBAB DBAB;
    public List<DBSE> DBSE;
    public DBSA DBSA;
    public List<DBSB> DBSB;
    public List<DBSVALG> DBSVALG;
    public List<DBEZ> DBEZ;
    public List<DBEE> DBEE;
    public List<DBFZ> DBFZ;
    public DBKU DBKU;

    #region Properties

    /// <summary>
    /// The header properties are set only by the private setters below, which run inside the
    /// constructor. After construction they hold the parsed values and do not change.
    /// </summary>
    public int FehlerKennzeichen { get; private set; }
    public int FehlerAnzahl { get; private set; }
    public string Versicherungsnummer { get; private set; }
    public string BbnrVerursacher { get; private set; }

    public string AktenzeichenVerursacher { get; private set; }

    public string BbnrAbrechnungsStelle { get; private set; }

    public string DatensatzId { get; private set; }

    public string Reserve1 { get; private set; }

    public string BeginnArbeitsverhaeltnis { get; private set; }

    /// <summary>
    /// True only when the record's flag is set and the DBNA built at the offset passes its
    /// KennungKorrekt check. Later offset sums use this flag, so a failed check means the block's
    /// length is not skipped.
    /// </summary>
    public bool HasDBNA { get; private set; }

    public bool HasDBAN { get; private set; }

    public bool HasDBAG { get; private set; }

    public bool HasDBAB { get; private set; }

    /// <summary>
    /// Count of DBSE blocks as read from the MMSV field. Only the version 02 and 03 layouts set it;
    /// under the older layout it stays 0.
    /// </summary>
    public int AnzahlDBSE { get; private set; }

    /// <summary>
    /// Set only by the older (default) layout, where MMSV counts DBSVALG blocks. In the 02 and 03
    /// layouts it stays 0, so DBSVALG is never built there.
    /// </summary>
    public int AnzahlDBSV { get; private set; }

    public int AnzahlDBEZ { get; private set; }

    public int AnzahlDBEE { get; private set; }

    public int AnzahlDBFZ { get; private set; }

    public bool HasDBKU { get; private set; }

    /// <summary>
    /// Only the 02 and 03 layouts have an MMSA field. Under the older layout this stays false, and
    /// AnzahlDBSB stays 0.
    /// </summary>
    public bool HasDBSA { get; private set; }

    public int AnzahlDBSB { get; private set; }

    public string Reserve2 { get; private set; }
    #endregion

    #region Ctor

    /// <summary>
    /// Der Datensatz EU Konstruktor übernimmt die Initialisation der globalen Variablen
    /// für den Datensatz EU.
    /// </summary>
    /// <param name="zeile">Datensatz einlesen</param>
    /// <exception cref="ArgumentException">
    /// Ist die Zeile leer oder kürzer als 'MinSatzLaenge' bzw. ist die Mindestsatzlänge
    /// falsch definiert, so wird eine Fehlermeldung an die aufrufende Routine zurückgeliefert.
    /// </exception>
    public DSEU(string zeile) {
      // SatzTyp is set before the empty-line check because the error message reads it through
      // GetSatzTyp.
      SatzTyp = CDatensatz.DatenSatzTyp.DSEU;
      MaxVersionNr = "03";

      // Both null and empty input end here, before any layout is built.
      if (string.IsNullOrEmpty(zeile)) {
        throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" darf nicht leer sein!");
      }

      // Versionsnummer ermitteln
      if (!string.IsNullOrEmpty(zeile)
          && zeile.Length > 6
          && Int32.TryParse(zeile.Substring(4, 2), out _)) {

        // Substring(4, 2) takes 1-based positions 5–6, which is where VERNR sits in the 02 and 03
        // layouts. The length must be above 6 and the text must parse as an integer. Otherwise
        // VersionsNr keeps its earlier value, and the switch falls to the default layout unless
        // that value is "02" or "03".
        VersionsNr = zeile.Substring(4, 2);
      }

      // Zeile must be stored before the setters run, because every block setter builds its block
      // from Zeile and not from the parameter.
      Zeile = zeile;

      // Field positions in this layout are 1-based and inclusive, for example 1–4 for a length of
      // 4. The second argument is the index passed to the CFeld constructor.
      var zeilenDaten = new CFeld(
        Zeile,
        0); // Start bei 0

      // Version "03" and version "02" share the same field layout from positions 1 to 110 and from
      // 151 to 176. They differ only in how positions 111–150 are split. Any other value,
      // including an unparsed version, uses the older layout.
      switch (VersionsNr) {
        case "03":
          // 176 equals StelleBis of the last field (MMKU, 176–176). The check after the switch
          // requires these two values to match.
          MinSatzLaenge = 176; // 176 Zeichen
          zeilenDaten.Add
          (new(1,
              4,
              4,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "KE",
              // Kennung
              SetKennung));

          zeilenDaten.Add
          (new(5,
              6,
              2,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "VERNR",
              // Versionsnummer
              SetVersionsNr));
          // CFeldHelper is assigned right after VERNR is added so that VERNR's setter can read the
          // field at once, before the other fields exist. The loop after the switch calls this
          // setter a second time.
          CFeldHelper = zeilenDaten;
          // Daten
          zeilenDaten.Felder[zeilenDaten.Felder.Count - 1].Setter("VERNR", 0);
          // Hier wurde oben die VersionNr ermittelt und setzt hier die Versionsnummer
          zeilenDaten.Add
          (new(7,
              11,
              5,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "VF",
              // Verfahrensmerkmal
              SetVerfahrensmerkmal));

          zeilenDaten.Add
          (new(12,
              26,
              15,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "BBNRAB",
              // (Betriebs-)Betriebsnummer des Absenders
              SetBbnrAbsender));

          zeilenDaten.Add
          (new(27,
              46,
              20,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "ED",
              // Datum der Erstellung
              SetDatumErstellung));

          // FEKZ and FEAN are one-digit numeric fields that are read as ints. Each therefore holds
          // 0–9.
          zeilenDaten.Add
          (new(47,
              47,
              1,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "FEKZ",
              // Fehlerkennzeichen
              SetFehlerKennzeichen));

          zeilenDaten.Add
          (new(48,
              48,
              1,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "FEAN",
              // Fehleranzahl
              SetFehlerAnzahl));

          // VSNR is the only field in this layout marked as Pflichtangabe. The other optional
          // fields are marked as Kannangabe.
          zeilenDaten.Add
          (new(49,
              60,
              12,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Pflichtangabe,
              "VSNR",
              // Versicherungsnummer
              SetVersicherungsnummer));

          zeilenDaten.Add
          (new(61,
              75,
              15,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Kannangabe,
              "BBNRVU",
              // Betriebsnummer des Verursachers
              SetBbnrVerursacher));

          zeilenDaten.Add
          (new(76,
              95,
              20,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Kannangabe,
              "AZ-VU",
              // Aktenzeichen des Verursachers
              SetAktenzeichenVerursacher));

          zeilenDaten.Add
          (new(96,
              110,
              15,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Kannangabe,
              "BBNRAS",
              // Betriebsnummer der Abrechnungsstelle
              SetBbnrAbrechnungsStelle));

          // In version 03 the ID takes 32 characters (111–142), and Reserve1 fills 143–150.
          // Version 02 uses all 40 characters for the ID.
          zeilenDaten.Add
          (new(111,
              142,
              32,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Kannangabe,
              "DSID",
              // Datensatz-ID
              SetDatensatzId));

          zeilenDaten.Add
          (new(143,
              150,
              8,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "RESERVE1",
              // Reserve1
              SetReserve1));

          zeilenDaten.Add
          (new(151,
              158,
              8,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "BEGINN AV",
              // Beginn des Arbeitsverhältnisses
              SetBeginnArbeitsverhaeltnis));

          // From here on, each field is a presence flag or count for one block type. The layout
          // order (NA, AN, AG, AB, SV, reserve, SA, SB, EZ, EE, FZ, KU) is also the order in which
          // the setters run, and each setter relies on the ones before it.
          zeilenDaten.Add
          (new(159,
              159,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMNA",
              // Mehrfachmeldungsanzeiger DBNA
              SetHasDBNA,
              BausteinGemeinsam.BauSteinTyp.DBNA));

          zeilenDaten.Add
          (new(160,
              160,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMAN",
              // Mehrfachmeldungsanzeiger DBAN
              SetHasDBAN,
              BausteinGemeinsam.BauSteinTyp.DBAN));

          zeilenDaten.Add
          (new(161,
              161,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMAG",
              // Mehrfachmeldungsanzeiger DBAG
              SetHasDBAG,
              BausteinGemeinsam.BauSteinTyp.DBAG));

          zeilenDaten.Add
          (new(162,
              162,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMAB",
              // Mehrfachmeldungsanzeiger DBAB
              SetHasDBAB,
              BausteinGemeinsam.BauSteinTyp.DBAB));

          // In the 02 and 03 layouts, MMSV feeds SetAnzahlDBSE, so the count builds DBSE blocks.
          // In the older layout the same name feeds SetAnzahlDBSV instead.
          zeilenDaten.Add
          (new(163,
              164,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMSV",
              // Mehrfachmeldungsanzeiger DBSE
              SetAnzahlDBSE,
              BausteinGemeinsam.BauSteinTyp.DBSE));

          // Reserve2 sits between the DBSE count and the DBSA flag. Its setter only stores the
          // text and adds nothing to any block offset.
          zeilenDaten.Add
          (new(165,
              166,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "RESERVE2",
              // Reserve 2
              SetReserve2));

          // MMSA must run after MMSV, because SetHasDBSA sums the DBSE lengths to find where DBSA
          // starts.
          zeilenDaten.Add
          (new(167,
              167,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMSA",
              // Mehrfachmeldungsanzeiger DBSA
              SetHasDBSA,
              BausteinGemeinsam.BauSteinTyp.DBSA));

          zeilenDaten.Add
          (new(168,
              169,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMSB",
              // Mehrfachmeldungsanzeiger DBSB
              SetAnzahlDBSB,
              BausteinGemeinsam.BauSteinTyp.DBSB));

          zeilenDaten.Add
          (new(170,
              171,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMEZ",
              // Mehrfachmeldungsanzeiger DBEZ
              SetAnzahlDBEZ,
              BausteinGemeinsam.BauSteinTyp.DBEZ));

          zeilenDaten.Add
          (new(172,
              173,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMEE",
              // Mehrfachmeldungsanzeiger DBEE
              SetAnzahlDBEE,
              BausteinGemeinsam.BauSteinTyp.DBEE));

          zeilenDaten.Add
          (new(174,
              175,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMFZ",
              // Mehrfachmeldungsanzeiger DBFZ
              SetAnzahlDBFZ,
              BausteinGemeinsam.BauSteinTyp.DBFZ));

          // The last field ends at 176, matching MinSatzLaenge. If a field is added after it,
          // MinSatzLaenge must move with it, or the check below throws.
          zeilenDaten.Add
          (new(176,
              176,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMKU",
              // Mehrfachmeldungsanzeiger DBKU
              SetHasDBKU,
              BausteinGemeinsam.BauSteinTyp.DBKU));

          break;

          #region Versionsnummer 02

        // The 02 layout matches 03 except that DATENSATZ-ID covers 111–150 as one 40-character
        // field and there is no Reserve1. Reserve1 therefore stays unset for version 02.
        case "02":
          MinSatzLaenge = 176; // 176 Zeichen
          zeilenDaten.Add
          (new(1,
              4,
              4,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "KE",
              // Kennung
              SetKennung));

          zeilenDaten.Add
          (new(5,
              6,
              2,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "VERNR",
              // Versionsnummer
              SetVersionsNr));
          CFeldHelper = zeilenDaten;
          // Daten
          zeilenDaten.Felder[zeilenDaten.Felder.Count - 1].Setter("VERNR", 0);
          // Hier wurde oben die VersionNr ermittelt und setzt hier die Versionsnummer
          zeilenDaten.Add
          (new(7,
              11,
              5,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "VF",
              // Verfahrensmerkmal
              SetVerfahrensmerkmal));

          zeilenDaten.Add
          (new(12,
              26,
              15,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "BBNRAB",
              // (Betriebs-)Betriebsnummer des Absenders
              SetBbnrAbsender));

          zeilenDaten.Add
          (new(27,
              46,
              20,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "ED",
              // Datum der Erstellung
              SetDatumErstellung));

          zeilenDaten.Add
          (new(47,
              47,
              1,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "FEKZ",
              // Fehlerkennzeichen
              SetFehlerKennzeichen));

          zeilenDaten.Add
          (new(48,
              48,
              1,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "FEAN",
              // Fehleranzahl
              SetFehlerAnzahl));

          zeilenDaten.Add
          (new(49,
              60,
              12,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Pflichtangabe,
              "VSNR",
              // Versicherungsnummer
              SetVersicherungsnummer));

          zeilenDaten.Add
          (new(61,
              75,
              15,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Kannangabe,
              "BBNRVU",
              // Betriebsnummer des Verursachers
              SetBbnrVerursacher));

          zeilenDaten.Add
          (new(76,
              95,
              20,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Kannangabe,
              "AZ-VU",
              // Aktenzeichen des Verursachers
              SetAktenzeichenVerursacher));

          zeilenDaten.Add
          (new(96,
              110,
              15,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Kannangabe,
              "BBNRAS",
              // Betriebsnummer der Abrechnungsstelle
              SetBbnrAbrechnungsStelle));

          // This field is 40 characters long and fills the gap up to BEGINN AV at 151. The total
          // fixed length therefore stays 176.
          zeilenDaten.Add
          (new(111,
              150,
              40,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Kannangabe,
              "DATENSATZ-ID",
              // Datensatz-ID
              SetDatensatzId));

          zeilenDaten.Add
          (new(151,
              158,
              8,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "BEGINN AV",
              // Beginn des Arbeitsverhältnisses
              SetBeginnArbeitsverhaeltnis));

          zeilenDaten.Add
          (new(159,
              159,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMNA",
              // Mehrfachmeldungsanzeiger DBNA
              SetHasDBNA,
              BausteinGemeinsam.BauSteinTyp.DBNA));

          zeilenDaten.Add
          (new(160,
              160,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMAN",
              // Mehrfachmeldungsanzeiger DBAN
              SetHasDBAN,
              BausteinGemeinsam.BauSteinTyp.DBAN));

          zeilenDaten.Add
          (new(161,
              161,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMAG",
              // Mehrfachmeldungsanzeiger DBAG
              SetHasDBAG,
              BausteinGemeinsam.BauSteinTyp.DBAG));

          zeilenDaten.Add
          (new(162,
              162,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMAB",
              // Mehrfachmeldungsanzeiger DBAB
              SetHasDBAB,
              BausteinGemeinsam.BauSteinTyp.DBAB));

          zeilenDaten.Add
          (new(163,
              164,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMSV",
              // Mehrfachmeldungsanzeiger DBSE
              SetAnzahlDBSE,
              BausteinGemeinsam.BauSteinTyp.DBSE));

          zeilenDaten.Add
          (new(165,
              166,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "RESERVE2",
              // Reserve 2
              SetReserve2));

          zeilenDaten.Add
          (new(167,
              167,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMSA",
              // Mehrfachmeldungsanzeiger DBSA
              SetHasDBSA,
              BausteinGemeinsam.BauSteinTyp.DBSA));

          zeilenDaten.Add
          (new(168,
              169,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMSB",
              // Mehrfachmeldungsanzeiger DBSB
              SetAnzahlDBSB,
              BausteinGemeinsam.BauSteinTyp.DBSB));

          zeilenDaten.Add
          (new(170,
              171,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMEZ",
              // Mehrfachmeldungsanzeiger DBEZ
              SetAnzahlDBEZ,
              BausteinGemeinsam.BauSteinTyp.DBEZ));

          zeilenDaten.Add
          (new(172,
              173,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMEE",
              // Mehrfachmeldungsanzeiger DBEE
              SetAnzahlDBEE,
              BausteinGemeinsam.BauSteinTyp.DBEE));

          zeilenDaten.Add
          (new(174,
              175,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMFZ",
              // Mehrfachmeldungsanzeiger DBFZ
              SetAnzahlDBFZ,
              BausteinGemeinsam.BauSteinTyp.DBFZ));

          zeilenDaten.Add
          (new(176,
              176,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMKU",
              // Mehrfachmeldungsanzeiger DBKU
              SetHasDBKU,
              BausteinGemeinsam.BauSteinTyp.DBKU));

          break;

        //Version 01
        #endregion

        default:
          // The older layout ends at 171. It has no MMSA, MMSB or RESERVE2 field, so its block
          // counts sit at different positions than in 02 and 03.
          MinSatzLaenge = 171;
          zeilenDaten.Add
          (new(1,
              4,
              4,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "KE",
              // Meldung
              SetKennung));
          // In this layout positions 5–9 are VF, so the version read earlier from positions 5–6 is
          // VF text. That is why the default branch is taken whenever that text does not equal
          // "02" or "03".
          zeilenDaten.Add
          (new(5,
              9,
              5,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "VF",
              // Verfahrensmerkmal
              SetVerfahrensmerkmal));
          zeilenDaten.Add
          (new(10,
              24,
              15,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "BBNRAB",
              // (Betriebs-)Betriebsnummer des Absenders
              SetBbnrAbsender));
          // VERNR sits at 25–26 here, after BBNRAB, instead of at 5–6. Its setter then reads the
          // version from this position.
          zeilenDaten.Add
          (new(25,
              26,
              2,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "VERNR",
              // Versionsnummer
              SetVersionsNr));
          // As in the other branches, CFeldHelper must be set before VERNR's setter is called
          // here.
          CFeldHelper = zeilenDaten;
          // Daten
          zeilenDaten.Felder[zeilenDaten.Felder.Count - 1].Setter("VERNR", 0);
          // Hier wurde oben die VersionNr ermittelt und setzt hier die Versionsnummer
          zeilenDaten.Add
          (new(27,
              46,
              20,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "ED",
              // Datum der Erstellung
              SetDatumErstellung));
          zeilenDaten.Add
          (new(47,
              47,
              1,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "FEKZ",
              // Fehlerkennzeichen
              SetFehlerKennzeichen));
          zeilenDaten.Add
          (new(48,
              48,
              1,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "FEAN",
              // Fehleranzahl
              SetFehlerAnzahl));
          zeilenDaten.Add
          (new(49,
              60,
              12,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Pflichtangabe,
              "VSNR",
              // Versicherungsnummer
              SetVersicherungsnummer));
          zeilenDaten.Add
          (new(61,
              75,
              15,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Kannangabe,
              "BBNRVU",
              // Betriebsnummer des Verursachers
              SetBbnrVerursacher));
          zeilenDaten.Add
          (new(76,
              95,
              20,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Kannangabe,
              "AZ-VU",
              // Aktenzeichen des Verursachers
              SetAktenzeichenVerursacher));
          zeilenDaten.Add
          (new(96,
              110,
              15,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Kannangabe,
              "BBNRAS",
              // Betriebsnummer der Abrechnungsstelle
              SetBbnrAbrechnungsStelle));
          zeilenDaten.Add
          (new(111,
              150,
              40,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Kannangabe,
              "DATENSATZ-ID",
              // Datensatz-ID
              SetDatensatzId));
          zeilenDaten.Add
          (new(151,
              158,
              8,
              CFeld.Feld.DatenTyp.Numerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "BEGINN AV",
              // Beginn des Arbeitsverhältnisses
              SetBeginnArbeitsverhaeltnis));
          zeilenDaten.Add
          (new(159,
              159,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMNA",
              // Mehrfachmeldungsanzeiger DBNA
              SetHasDBNA,
              BausteinGemeinsam.BauSteinTyp.DBNA));
          zeilenDaten.Add
          (new(160,
              160,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMAN",
              // Mehrfachmeldungsanzeiger DBAN
              SetHasDBAN,
              BausteinGemeinsam.BauSteinTyp.DBAN));
          zeilenDaten.Add
          (new(161,
              161,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMAG",
              // Mehrfachmeldungsanzeiger DBAG
              SetHasDBAG,
              BausteinGemeinsam.BauSteinTyp.DBAG));
          zeilenDaten.Add
          (new(162,
              162,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMAB",
              // Mehrfachmeldungsanzeiger DBAB
              SetHasDBAB,
              BausteinGemeinsam.BauSteinTyp.DBAB));
          // Here MMSV counts DBSVALG blocks through SetAnzahlDBSV, and it follows MMAB directly.
          // No DBSA or DBSB flags exist in this layout.
          zeilenDaten.Add
          (new(163,
              164,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMSV",
              // Mehrfachmeldungsanzeiger DBSV
              SetAnzahlDBSV,
              BausteinGemeinsam.BauSteinTyp.DBSVALG));
          zeilenDaten.Add
          (new(165,
              166,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMEZ",
              // Mehrfachmeldungsanzeiger DBEZ
              SetAnzahlDBEZ,
              BausteinGemeinsam.BauSteinTyp.DBEZ));
          zeilenDaten.Add
          (new(167,
              168,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMEE",
              // Mehrfachmeldungsanzeiger DBEE
              SetAnzahlDBEE,
              BausteinGemeinsam.BauSteinTyp.DBEE));
          zeilenDaten.Add
          (new(169,
              170,
              2,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMFZ",
              // Mehrfachmeldungsanzeiger DBFZ
              SetAnzahlDBFZ,
              BausteinGemeinsam.BauSteinTyp.DBFZ));
          // MMKU ends at 171, which equals MinSatzLaenge for this layout.
          zeilenDaten.Add
          (new(171,
              171,
              1,
              CFeld.Feld.DatenTyp.AlphaNumerisch,
              CFeld.Feld.ArtTyp.Mussangabe,
              "MMKU",
              // Mehrfachmeldungsanzeiger DBKU
              SetHasDBKU,
              BausteinGemeinsam.BauSteinTyp.DBKU));

          break;
      }

      // This check runs only after the whole layout is built, but VERNR's setter has already been
      // called inside the switch. A line that is too short gets this exception before any other
      // setter runs.
      if (Zeile.Length < MinSatzLaenge) {
        throw new ArgumentException($@"Der Puffer für den ""{GetSatzTyp(SatzTyp)}"" " +
                                    $@"muss mindestens {MinSatzLaenge} Zeichen enthalten!");
      }

      // Prüfe ob die Zeilenlänge eingehalten wurde, um Zeilenüberläufe zu vermeiden
      if (MinSatzLaenge != zeilenDaten.Felder[zeilenDaten.Felder.Count - 1].StelleBis) {
        // The last field's StelleBis must equal MinSatzLaenge. Every block setter starts its
        // offset at MinSatzLaenge, the 0-based index of the first character after the fixed part,
        // so a mismatch would shift every block.
        throw new ArgumentException($"Die Mindestsatzlänge des \"{GetSatzTyp(SatzTyp)}\" " +
                                    $"ist falsch definiert ({MinSatzLaenge} statt" +
                                    $" {zeilenDaten.Felder[zeilenDaten.Felder.Count - 1].StelleBis})");
      }

      // This assigns the complete field list once more. The setters in the loop below look fields
      // up by name through CFeldHelper.
      CFeldHelper = zeilenDaten;

      #region Datenzugriff

      // Zugriff auf alle festen Felder
      foreach (var feld in zeilenDaten.Felder) {
        // The setters run strictly in list order, each with index 0. The block setters depend on
        // this order: SetHasDBAN reads HasDBNA and DBNA.Laenge, which SetHasDBNA set just before.
        feld.Setter(feld.Name, 0);
      }

      #endregion Datenzugriff

      #region Bestimmung von 'DbfeContainer'

      // Jetzt prüfen, ob Rest noch Zeichen enthaelt falls nicht, dann ist Datensatz
      // kompakt ohne DBFE => alles OK
      if (zeile.Length > MinSatzLaenge) {
        // If the line has nothing beyond the fixed part, this block is skipped. SetDBFE then
        // receives DbfeContainer unchanged.
        var idx = 0;

        // Alle Bausteinlängen werden aufsummiert um festzustellen, ob 'dbfeZeile' vorhanden ist!
        if (HasDBNA) {
          idx += DBNA.Laenge;
        }

        if (HasDBAN) {
          idx += DBAN.Laenge;
        }

        if (HasDBAG) {
          idx += DBAG.Laenge;
        }

        if (HasDBAB) {
          idx += DBAB.Laenge;
        }

        if (AnzahlDBSE > 0) {
          // The sums are guarded by the counts, because the lists are null when their count is 0.
          idx += DBSE.Sum(dbse => dbse.Laenge);
        }

        if (HasDBSA) {
          idx += DBSA.Laenge;
        }

        if (AnzahlDBSB > 0) {
          idx += DBSB.Sum(dbsb => dbsb.Laenge);
        }

        if (AnzahlDBSV > 0) {
          idx += DBSVALG.Sum(dbsv => dbsv.Laenge);
        }

        if (AnzahlDBEZ > 0) {
          idx += DBEZ.Sum(dbez => dbez.Laenge);
        }

        if (AnzahlDBEE > 0) {
          idx += DBEE.Sum(dbee => dbee.Laenge);
        }

        if (AnzahlDBFZ > 0) {
          idx += DBFZ.Sum(dbfz => dbfz.Laenge);
        }

        if (HasDBKU) {
          idx += DBKU.Laenge;
        }

        // Prüfen, ob 'DbfeContainer' enthalten ist in 'zeile'.         
        if (zeile.Length >= MinSatzLaenge + idx) {
          // When the line ends exactly after the last block, this gives an empty string. When the
          // blocks claim more characters than the line holds, DbfeContainer is left as it was.
          DbfeContainer = zeile.Substring(MinSatzLaenge + idx);
        }
      }
      #endregion Bestimmung von DbfeContainer

      // DBFE is always constructed, even if no DBFE text was found.
      SetDBFE(DbfeContainer);
    }

    #endregion

    #region Setter

    /// <summary>
    /// DBFE receives whatever text is in DbfeContainer, including an empty or unchanged value.
    /// </summary>
    private void SetDBFE(string dbfeZeile) {
      DBFE = new DBFE(dbfeZeile);
    }
     /// <summary>
     /// The scalar setters only copy one field value through CFeldHelper, converted to an int,
     /// string or bool. They do not affect any block offset.
     /// </summary>
     private void SetFehlerKennzeichen(string name, int index) { FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index); }

    private void SetFehlerAnzahl(string name, int index) { FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index); }

    private void SetVersicherungsnummer(string name, int index) { Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index); }

    private void SetBbnrVerursacher(string name, int index) { BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index); }

    private void SetAktenzeichenVerursacher(string name, int index) {
      AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetBbnrAbrechnungsStelle(string name, int index) {
      BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetDatensatzId(string name, int index) { DatensatzId = CFeldHelper.GetFieldValueToString(name, index); }

    private void SetReserve1(string name, int index) {   Reserve1 = CFeldHelper.GetFieldValueToString(name, index); }

    private void SetBeginnArbeitsverhaeltnis(string name, int index) {
      BeginnArbeitsverhaeltnis = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// DBNA is the first block, so it always starts at MinSatzLaenge, directly after the fixed
    /// part.
    /// </summary>
    private void SetHasDBNA(string name, int index) {
      HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);

      if (!HasDBNA) {
        return;
      }

      // DBNA is built from the full line plus a start index. Its Laenge is used later by every
      // following setter to move past it.
      DBNA = new DBNA(Zeile,
                      MinSatzLaenge);

      // The flag is replaced by the Kennung check. If the check fails, DBNA stays assigned but
      // HasDBNA is false, and later offsets do not skip its length.
      HasDBNA = DBNA.KennungKorrekt;
    }

    /// <summary>
    /// When the flag is set, the start of DBAN is MinSatzLaenge plus DBNA's length if DBNA was
    /// accepted.
    /// </summary>
    private void SetHasDBAN(string name, int index) {
      HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);

      if (!HasDBAN) {
        return;
      }

      var idx = MinSatzLaenge;

      if (HasDBNA) {
        idx += DBNA.Laenge;
      }

      DBAN = new DBAN(Zeile,
                      idx);

      HasDBAN = DBAN.KennungKorrekt;
    }

    /// <summary>
    /// DBAG starts after the fixed part, then DBNA, then DBAN, counting each only if its Has flag
    /// is still true.
    /// </summary>
    private void SetHasDBAG(string name, int index) {
      HasDBAG = CFeldHelper.GetFieldValueToBool(name, index);

      if (!HasDBAG) {
        return;
      }

      var idx = MinSatzLaenge;

      if (HasDBNA) {
        idx += DBNA.Laenge;
      }

      if (HasDBAN) {
        idx += DBAN.Laenge;
      }

      DBAG = new DBAG(Zeile,
                      idx);
      HasDBAG = DBAG.KennungKorrekt;
    }

    /// <summary>
    /// DBAB starts after NA, AN and AG. The same pattern of summing the earlier accepted blocks
    /// repeats in every setter below.
    /// </summary>
    private void SetHasDBAB(string name, int index) {
      HasDBAB = CFeldHelper.GetFieldValueToBool(name, index);

      if (!HasDBAB) {
        return;
      }

      var idx = MinSatzLaenge;

      if (HasDBNA) {
        idx += DBNA.Laenge;
      }

      if (HasDBAN) {
        idx += DBAN.Laenge;
      }

      if (HasDBAG) {
        idx += DBAG.Laenge;
      }

      DBAB = new DBAB(Zeile,
                      idx);

      HasDBAB = DBAB.KennungKorrekt;
    }

    /// <summary>
    /// The offset is computed even when the count is 0. The list is only created for a positive
    /// count, so DBSE stays null otherwise.
    /// </summary>
    private void SetAnzahlDBSE(string name, int index) {
      AnzahlDBSE = CFeldHelper.GetFieldValueToInt(name, index);

      // Wenn Blöcke für Beitrags- oder Zahldaten vorhanden sind, dann wird hier 
      // die Sätze "DBSE" eingelesen.

      // Einlesen der Sätze 'DBSE'
      var idx = MinSatzLaenge;

      if (HasDBNA) {
        idx += DBNA.Laenge;
      }

      if (HasDBAN) {
        idx += DBAN.Laenge;
      }

      if (HasDBAG) {
        idx += DBAG.Laenge;
      }

      if (HasDBAB) {
        idx += DBAB.Laenge;
      }

      if (AnzahlDBSE > 0) {
        DBSE = new List<DBSE>();

        // The DBSE blocks lie back to back. Each one starts where the previous one ended, for
        // example at idx, then idx + DBSE[0].Laenge, and so on.
        for (var i = 0; i < AnzahlDBSE; i++) {
          // Unlike DBSA, DBSB, DBSVALG, DBEE and DBFZ, DBSE receives VersionsNr when it is
          // constructed.
          DBSE.Add(new(Zeile,
                       idx,VersionsNr));
          idx += DBSE[i].Laenge;

          // The Kennung result is read and discarded. A block that fails the check stays in the
          // list and still counts toward later offsets.
          _ = DBSE[i]
            .KennungKorrekt;
        }
      }
    }

    private void SetReserve2(string name, int index) {   Reserve2 = CFeldHelper.GetFieldValueToString(name, index); }

    /// <summary>
    /// Unlike the other flag setters, this one computes the offset before testing the flag. When
    /// HasDBSA is false, that work is simply discarded.
    /// </summary>
    private void SetHasDBSA(string name, int index) {
      HasDBSA = CFeldHelper.GetFieldValueToBool(name, index);

      var idx = MinSatzLaenge;

      #region DBAB

      if (HasDBNA) {
        idx += DBNA.Laenge;
      }

      if (HasDBAN) {
        idx += DBAN.Laenge;
      }

      if (HasDBAG) {
        idx += DBAG.Laenge;
      }

      if (HasDBAB) {
        idx += DBAB.Laenge;
      }

      #endregion DBAB
            #region Auswertung DBNA / Pos 171 / Anzahl DBSE

      // DBSA follows all DBSE blocks. With AnzahlDBSE 2 and lengths 50 and 60, DBSA starts at
      // MinSatzLaenge + NA/AN/AG/AB lengths + 110.
      if (AnzahlDBSE > 0) {
        idx += DBSE.Sum(dbse => dbse.Laenge);
      }

      #endregion Auswertung DBNA / Pos 171 / Anzahl DBSE

      if (!HasDBSA) return;

      DBSA = new(Zeile,
                 idx);

      // As with the other single blocks, a failed Kennung check clears HasDBSA. SetAnzahlDBSB and
      // later setters then do not skip DBSA's length.
      HasDBSA = DBSA.KennungKorrekt;
    }

    /// <summary>
    /// DBSB blocks follow DBSA. The list is created with capacity AnzahlDBSB and only when the
    /// count is positive.
    /// </summary>
    private void SetAnzahlDBSB(string name, int index) {
      AnzahlDBSB = CFeldHelper.GetFieldValueToInt(name, index);

      var idx = MinSatzLaenge;

      #region DBAB

      if (HasDBNA) {
        idx += DBNA.Laenge;
      }

      if (HasDBAN) {
        idx += DBAN.Laenge;
      }

      if (HasDBAG) {
        idx += DBAG.Laenge;
      }

      if (HasDBAB) {
        idx += DBAB.Laenge;
      }

      #endregion DBAB
            #region Auswertung DBNA / Pos 171 / Anzahl DBSE

      if (AnzahlDBSE > 0) {
        idx += DBSE.Sum(dbse => dbse.Laenge);
      }

      #endregion Auswertung DBNA / Pos 171 / Anzahl DBSE
      #region Auswertung DBSA

      if (HasDBSA) {
        idx += DBSA.Laenge;
      }

      #endregion Auswertung DBSA

      // A zero or negative count leaves DBSB null. That is why every later sum checks AnzahlDBSB >
      // 0.
      if (AnzahlDBSB <= 0) return;

      DBSB = new(AnzahlDBSB);

      for (var i = 0; i < AnzahlDBSB; i++) {
        DBSB.Add(new(Zeile,
                     idx));
        idx += DBSB[i].Laenge;

        // As with DBSE, a failed Kennung check is ignored, and the block keeps its place in the
        // list and in the offsets.
        _ = DBSB[i]
          .KennungKorrekt;
      }
    }

    /// <summary>
    /// This setter is wired only in the older layout. The DBSE, DBSA and DBSB sums here all add 0
    /// there, so DBSVALG starts right after DBAB.
    /// </summary>
    private void SetAnzahlDBSV(string name, int index) {
      AnzahlDBSV = CFeldHelper.GetFieldValueToInt(name, index);

      // Wenn Blöcke für Beitrags- oder Zahldaten vorhanden sind,
      // dann wird hier die Sätze "DBSV" eingelesen.

      // Einlesen der Sätze 'DBSV'
      var idx = MinSatzLaenge;

      #region DBAB

      if (HasDBNA) {
        idx += DBNA.Laenge;
      }

      if (HasDBAN) {
        idx += DBAN.Laenge;
      }

      if (HasDBAG) {
        idx += DBAG.Laenge;
      }

      if (HasDBAB) {
        idx += DBAB.Laenge;
      }

      #endregion DBAB
      #region Auswertung DBNA / Pos 171 / Anzahl DBSE

      if (AnzahlDBSE > 0) {
        idx += DBSE.Sum(dbse => dbse.Laenge);
      }
      #endregion Auswertung DBNA / Pos 171 / Anzahl DBSE

      #region Auswertung DBSA

      if (HasDBSA) {
        idx += DBSA.Laenge;
      }
      #endregion Auswertung DBSA

      #region Auswertung Anzahl DBSB

      if (AnzahlDBSB > 0) {
        idx += DBSB.Sum(dbsb => dbsb.Laenge);
      }
      #endregion Auswertung Anzahl DBSB

      // A zero or negative count leaves DBSVALG null, so the later sums stay guarded by
      // AnzahlDBSV.
      if (AnzahlDBSV <= 0) return;

      DBSVALG = new();

      for (var i = 0; i < AnzahlDBSV; i++) {
        DBSVALG.Add(new(Zeile,
                        idx));
        idx += DBSVALG[i].Laenge;

        _ = DBSVALG[i]
          .KennungKorrekt;
      }
    }

       /// <summary>
       /// DBEZ follows every block from NA through DBSVALG. Like DBSE and DBKU, each DBEZ receives
       /// VersionsNr.
       /// </summary>
       private void SetAnzahlDBEZ(string name, int index) {
      AnzahlDBEZ = CFeldHelper.GetFieldValueToInt(name, index);

      // Wenn Blöcke für Beitrags- oder Zahldaten vorhanden sind,
      // dann wird hier die Sätze "DBEZ" eingelesen.

      // Einlesen der Sätze 'DBEZ'
      var idx = MinSatzLaenge;

      #region DBAB

      if (HasDBNA) {
        idx += DBNA.Laenge;
      }

      if (HasDBAN) {
        idx += DBAN.Laenge;
      }

      if (HasDBAG) {
        idx += DBAG.Laenge;
      }

      if (HasDBAB) {
        idx += DBAB.Laenge;
      }

      #endregion DBAB
      #region Auswertung DBNA / Pos 171 / Anzahl DBSE

      if (AnzahlDBSE > 0) {
        idx += DBSE.Sum(dbse => dbse.Laenge);
      }
      #endregion Auswertung DBNA / Pos 171 / Anzahl DBSE

      #region Auswertung DBSA

      if (HasDBSA) {
        idx += DBSA.Laenge;
      }
      #endregion Auswertung DBSA

      #region Auswertung Anzahl DBSB

      if (AnzahlDBSB > 0) {
        idx += DBSB.Sum(dbsb => dbsb.Laenge);
      }
      #endregion Auswertung Anzahl DBSB

      #region Auswertung Anzahl DBSV

      if (AnzahlDBSV > 0) {
        idx += DBSVALG.Sum(dbsv => dbsv.Laenge);
      }

      #endregion Auswertung Anzahl DBSV

      // A zero or negative count leaves DBEZ null.
      if (AnzahlDBEZ <= 0) return;
      DBEZ = new();

      for (var i = 0; i < AnzahlDBEZ; i++) {
        DBEZ.Add(new(Zeile,
                     idx,VersionsNr));
        idx += DBEZ[i].Laenge;

        _ = DBEZ[i]
          .KennungKorrekt;
      }
    }

    /// <summary>
    /// DBEE blocks start after all DBEZ blocks. The accumulated offset covers every block type that
    /// appears earlier in the layout.
    /// </summary>
    private void SetAnzahlDBEE(string name, int index) {
      AnzahlDBEE = CFeldHelper.GetFieldValueToInt(name, index);

      // Wenn Blöcke für Beitrags- oder Zahldaten vorhanden sind,
      // dann wird hier die Sätze "DBEE" eingelesen.

      // Einlesen der Sätze 'DBEE'
      var idx = MinSatzLaenge;

      #region DBAB

      if (HasDBNA) {
        idx += DBNA.Laenge;
      }

      if (HasDBAN) {
        idx += DBAN.Laenge;
      }

      if (HasDBAG) {
        idx += DBAG.Laenge;
      }

      if (HasDBAB) {
        idx += DBAB.Laenge;
      }

      #endregion DBAB
      #region Auswertung DBNA / Pos 171 / Anzahl DBSE

      if (AnzahlDBSE > 0) {
        idx += DBSE.Sum(dbse => dbse.Laenge);
      }
      #endregion Auswertung DBNA / Pos 171 / Anzahl DBSE

      #region Auswertung DBSA

      if (HasDBSA) {
        idx += DBSA.Laenge;
      }
      #endregion Auswertung DBSA

      #region Auswertung Anzahl DBSB

      if (AnzahlDBSB > 0) {
        idx += DBSB.Sum(dbsb => dbsb.Laenge);
      }
      #endregion Auswertung Anzahl DBSB

      #region Auswertung Anzahl DBSV

      if (AnzahlDBSV > 0) {
        idx += DBSVALG.Sum(dbsv => dbsv.Laenge);
      }

      #endregion Auswertung Anzahl DBSV

      #region Auswertung Anzahl DBEZ

      if (AnzahlDBEZ > 0) {
        idx += DBEZ.Sum(dbez => dbez.Laenge);
      }

      #endregion Auswertung Anzahl DBEZ

      // A zero or negative count leaves DBEE null.
      if (AnzahlDBEE <= 0) return;

      DBEE = new();

      for (var i = 0; i < AnzahlDBEE; i++) {
        DBEE.Add(new(Zeile,
                     idx));
        idx += DBEE[i].Laenge;

        _ = DBEE[i]
          .KennungKorrekt;
      }
    }

    /// <summary>
    /// DBFZ is the last repeated block before DBKU. Its offset adds every earlier accepted block
    /// and every earlier list.
    /// </summary>
    private void SetAnzahlDBFZ(string name, int index) {
      AnzahlDBFZ = CFeldHelper.GetFieldValueToInt(name, index);

      // Wenn Blöcke für Beitrags- oder Zahldaten vorhanden sind,
      // dann wird hier die Sätze "DBFZ" eingelesen.

      // Einlesen der Sätze 'DBFZ'
      var idx = MinSatzLaenge;

      #region DBAB

      if (HasDBNA) {
        idx += DBNA.Laenge;
      }

      if (HasDBAN) {
        idx += DBAN.Laenge;
      }

      if (HasDBAG) {
        idx += DBAG.Laenge;
      }

      if (HasDBAB) {
        idx += DBAB.Laenge;
      }

      #endregion DBAB
      #region Auswertung DBNA / Pos 171 / Anzahl DBSE

      if (AnzahlDBSE > 0) {
        idx += DBSE.Sum(dbse => dbse.Laenge);
      }
      #endregion Auswertung DBNA / Pos 171 / Anzahl DBSE

      #region Auswertung DBSA

      if (HasDBSA) {
        idx += DBSA.Laenge;
      }
      #endregion Auswertung DBSA

      #region Auswertung Anzahl DBSB

      if (AnzahlDBSB > 0) {
        idx += DBSB.Sum(dbsb => dbsb.Laenge);
      }
      #endregion Auswertung Anzahl DBSB

      #region Auswertung Anzahl DBSV

      if (AnzahlDBSV > 0) {
        idx += DBSVALG.Sum(dbsv => dbsv.Laenge);
      }
      #endregion Auswertung Anzahl DBSV

      #region Auswertung Anzahl DBEZ

      if (AnzahlDBEZ > 0) {
        idx += DBEZ.Sum(dbez => dbez.Laenge);
      }
      #endregion Auswertung Anzahl DBEZ

      #region Auswertung Anzahl DBEE

      if (AnzahlDBEE > 0) {
        idx += DBEE.Sum(dbee => dbee.Laenge);
      }
      #endregion Auswertung Anzahl DBEE

      // A zero or negative count leaves DBFZ null.
      if (AnzahlDBFZ <= 0) return;
      DBFZ = new();

      for (var i = 0; i < AnzahlDBFZ; i++) {
        DBFZ.Add(new(Zeile,
                     idx));
        idx += DBFZ[i].Laenge;

        _ = DBFZ[i]
          .KennungKorrekt;
      }
    }

    /// <summary>
    /// DBKU is the last block. Its start is the sum of everything before it, which is also the
    /// point where the DBFE search in the constructor stops adding lengths.
    /// </summary>
    private void SetHasDBKU(string name, int index) {
      HasDBKU = CFeldHelper.GetFieldValueToBool(name, index);

      if (!HasDBKU) {
        return;
      }

      var idx = MinSatzLaenge;

      #region DBAB

      if (HasDBNA) {
        idx += DBNA.Laenge;
      }

      if (HasDBAN) {
        idx += DBAN.Laenge;
      }

      if (HasDBAG) {
        idx += DBAG.Laenge;
      }

      if (HasDBAB) {
        idx += DBAB.Laenge;
      }

      #endregion DBAB
      #region Auswertung DBNA / Pos 171 / Anzahl DBSE

      if (AnzahlDBSE > 0) {
        idx += DBSE.Sum(dbse => dbse.Laenge);
      }
      #endregion Auswertung DBNA / Pos 171 / Anzahl DBSE

      #region Auswertung DBSA

      if (HasDBSA) {
        idx += DBSA.Laenge;
      }
      #endregion Auswertung DBSA

      #region Auswertung Anzahl DBSB

      if (AnzahlDBSB > 0) {
        idx += DBSB.Sum(dbsb => dbsb.Laenge);
      }
      #endregion Auswertung Anzahl DBSB

      #region Auswertung Anzahl DBSV

      if (AnzahlDBSV > 0) {
        idx += DBSVALG.Sum(dbsv => dbsv.Laenge);
      }
      #endregion Auswertung Anzahl DBSV

      #region Auswertung Anzahl DBEZ

      if (AnzahlDBEZ > 0) {
        idx += DBEZ.Sum(dbez => dbez.Laenge);
      }
      #endregion Auswertung Anzahl DBEZ

      #region Auswertung Anzahl DBEE

      if (AnzahlDBEE > 0) {
        idx += DBEE.Sum(dbee => dbee.Laenge);
      }
      #endregion Auswertung Anzahl DBEE

      #region Auswertung Anzahl DBFZ

      if (AnzahlDBFZ > 0) {
        idx += DBFZ.Sum(dbfz => dbfz.Laenge);
      }

      #endregion Auswertung Anzahl DBFZ

      // DBKU receives VersionsNr, like DBSE and DBEZ.
      DBKU = new(Zeile,
                 idx,VersionsNr);

      // If the Kennung check fails, HasDBKU becomes false. The constructor's DBFE offset then does
      // not include DBKU's length.
      HasDBKU = DBKU.KennungKorrekt;
    }
    #endregion Setter
  }
}
#endregion Code
