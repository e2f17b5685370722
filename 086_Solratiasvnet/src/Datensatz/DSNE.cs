using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Solratia.svnet.Datensatz
{
  /// <summary>
  /// Datensatz DSNE
  /// </summary>
  public class DSNE : DatensatzGemeinsam
  {
    /// <summary>
    /// Feldgruppe ARV-Absender
    /// </summary>
    public DBFE DBFE;
    /// <inheritdoc cref="DBNA"/>
    public DBNA DBNA;
    /// <inheritdoc cref="DBAN"/>
    public DBAN DBAN;
    /// <inheritdoc cref="DBAG"/>
    public DBAG DBAG;
    /// <inheritdoc cref="DBAB"/>
    public DBAB DBAB;
    /// <inheritdoc cref="DBNE"/>
    public DBNE DBNE;
    /// <inheritdoc cref="DBSA"/>
    public DBSA DBSA;
    /// <inheritdoc cref="DBSVALG"/>
    public List<DBSVALG> DBSVALG;
    /// <inheritdoc cref="DBNB"/>
    public DBNB DBNB;
    /// <inheritdoc cref="DBHN"/>
    public DBHN DBHN;

    #region Satzspezifische Felder

    /// <summary>
    /// Fehlerkennzeichen
    /// </summary>
    public Int32 FehlerKennzeichen { get; set; }

    /// <summary>
    /// Fehleranzahl
    /// </summary>
    public Int32 FehlerAnzahl { get; set; }

    /// <summary>
    /// Versicherungsnummer
    /// </summary>
    public String Versicherungsnummer { get; set; }

    /// <summary>
    /// Verursacherbbnr
    /// </summary>
    public String BbnrVerursacher { get; set; }

    /// <summary>
    /// Aktenzeichen Verursacher
    /// </summary>
    public String AktenzeichenVerursacher { get; set; }

    /// <summary>
    /// Abrechnungsstellenbbnr
    /// </summary>
    public String BbnrAbrechnungsStelle { get; set; }

    /// <summary>
    /// Datensatz-ID
    /// </summary>
    public String DatensatzId { get; set; }

    /// <summary>
    /// Reserve 1
    /// </summary>
    public String Reserve1 { get; set; }

    /// <summary>
    /// Beginn des Arbeitsverhältnisses
    /// </summary>
    public String BeginnArbeitsverhaeltnis { get; set; }

    /// <summary>
    /// Merkmal gibt an, ob Mitgliedsteil DBNA im Folgenden vorhanden ist.
    /// </summary>
    public Boolean HasDBNA { get; set; }

    /// <summary>
    /// Merkmal gibt an, ob Mitgliedsteil DBAN im Folgenden vorhanden ist.
    /// </summary>
    public Boolean HasDBAN { get; set; }

    /// <summary>
    /// Merkmal gibt an, ob Mitgliedsteil DBAG im Folgenden vorhanden ist.
    /// </summary>
    public Boolean HasDBAG { get; set; }

    /// <summary>
    /// Merkmal gibt an, ob Mitgliedsteil DBAB im Folgenden vorhanden ist.
    /// </summary>
    public Boolean HasDBAB { get; set; }

    /// <summary>
    /// Merkmal gibt an, ob Mitgliedsteil DBNE im Folgenden vorhanden ist.
    /// </summary>
    public Boolean HasDBNE { get; set; }

    /// <summary>
    /// Merkmal gibt an, ob Mitgliedsteil DBSA im Folgenden vorhanden ist.
    /// </summary>
    public Boolean HasDBSA { get; set; }

    /// <summary>
    /// Anzahl der vorkommenden DBSVALG-Mitgliedteile.
    /// </summary>
    public Int32 AnzahlDBSV { get; set; }

    /// <summary>
    /// Merkmal gibt an, ob Mitgliedsteil DBNB im Folgenden vorhanden ist.
    /// </summary>
    public Boolean HasDBNB { get; set; }

    /// <summary>
    /// Merkmal gibt an, ob Mitgliedsteil DBHN im Folgenden vorhanden ist.
    /// </summary>
    public Boolean HasDBHN { get; set; }

    /// <summary>
    /// Reserve 2
    /// </summary>
    public String Reserve2 { get; set; }

    #endregion

    /// <summary>
    /// Erstellung eines leeren Datensatzes DSNE.
    /// Bausteine werden mit Datensatzaufbau initialisiert und verweden.
    /// </summary>
    public DSNE()
    {
      // Only the record type and the highest supported version are set here. No layout is built
      // until a line is parsed or ToString is called. The list starts empty so that callers can
      // add DBSVALG blocks without a null check.
      InitDatensatz();
      DBSVALG = new List<DBSVALG>();
    }

    /// <summary>
    /// Erstellung eines Datensatzes DSNE mit Daten
    /// </summary>
    /// <param name="zeile">Puffer mit DSNE-Daten</param>
    /// <exception cref="ArgumentException"></exception>
    /// <exception cref="CSatzLaengeException"></exception>
    /// <remarks>
    /// Bausteine werden mit Datensatzaufbau initialisiert und verweden.
    /// Aufbau wird anhand der Versionsnr erstellt. Bausteinlänge wird anhand des Inhalts ermittelt.
    /// </remarks>
    public DSNE(string zeile)
    {
      // The record type must be set before the empty-input check, because the exception message is
      // built from SatzTyp.
      InitDatensatz();

      if (String.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" darf nicht leer sein!");
      }
      else
      {
        Zeile = zeile;
      }

      // The version number sits at a different place depending on the layout. Lines that start
      // with "DSNEALG" carry it at positions 25-26, which matches the default layout where VERNR
      // follows BBNRAB. All other lines carry it at positions 5-6, directly after the
      // four-character Kennung, as in versions 02 and 03.
      if (Zeile.StartsWith("DSNEALG"))
      {
        VersionsNr = this.GetVersionsNr(zeile, 25, 26);
      }
      else
      {
        VersionsNr = this.GetVersionsNr(zeile, 5, 6);
      }

      // Aufbau setzen
      var cf = SetFelder(VersionsNr);
      // The last field's 1-based end position equals the length of the fixed part. This is 168 for
      // versions 02 and 03, and 167 otherwise. The line must reach this length before any field is
      // read, so the setters below never cut past the end of the buffer.
      AssertMinSatzLaenge(cf.Felder[cf.Felder.Count - 1].StelleBis);
      // The helper must be assigned before the setters run, because every setter reads its value
      // through CFeldHelper.
      this.CFeldHelper = cf;

      // Inhalte der Pflichtangaben setzen
      foreach (var f in cf.Felder)
      {
        f.Setter(f.Name, 0);
      }

      // Pruefen auf Puffer groeßer des Minimalesbaustein
      if (zeile.Length > MinSatzLaenge)
      {
        // Everything after the fixed part and the recognised blocks is taken as the DBFE
        // remainder. The offset adds the length of each block only if its flag survived the
        // identifier check in its setter. For example, with version 03, a 100-character DBNA and
        // nothing else, DBFE starts at index 268.
        var offset = 0;

        if (HasDBNA) offset += DBNA.Laenge;
        if (HasDBAN) offset += DBAN.Laenge;
        if (HasDBAG) offset += DBAG.Laenge;
        if (HasDBAB) offset += DBAB.Laenge;
        if (HasDBNE) offset += DBNE.Laenge;
        if (HasDBSA) offset += DBSA.Laenge;
        if (AnzahlDBSV > 0) offset += DBSVALG.Sum(dbsv => dbsv.Laenge);
        if (HasDBNB) offset += DBNB.Laenge;
        if (HasDBHN) offset += DBHN.Laenge;

        // Pruefen ob groeßer/mehr als vorherigen Baustein
        if (zeile.Length >= MinSatzLaenge + offset)
        {
          DbfeContainer = Zeile.Substring(MinSatzLaenge + offset);
        }
      }

      // DBFE is always created here, even when no remainder was found.
      SetDBFE(DbfeContainer);
    }

    /// <summary>
    /// Aufbau des DSNE-Datensatzes
    /// </summary>
    /// <param name="versionsNr">Versionskennung, nach dem der Aufbau ermittelt wird.</param>
    /// <returns>Aufbau des Datensatz mit allen Pflichtfeldern</returns>
    /// <remarks><see cref="CFeld.Feld"/></remarks>
    private CFeld SetFelder(String versionsNr)
    {
      // Initialisierung der leeren Felder und der Versionsnummer wegen des Auffuellers
      var cFeld = new CFeld(Zeile, 0);

      // Felder anhand der Versionsnummer erstellen
      switch (versionsNr)
      {
        // Version 03 differs from 02 only in splitting positions 111-150. DSID takes 32 characters
        // and RESERVE1 takes 8, where 02 has a single 40-character DATENSATZ-ID. Both versions are
        // 168 characters long and use single-character flags for DBSA.
        case "03":
          // MinSatzLaenge is used as the 0-based start index of the first attached block. That is
          // why it equals the 1-based end position of the last field.
          MinSatzLaenge = 168;
          cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
          cFeld.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr));
          cFeld.Add(new CFeld.Feld(7, 11, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal));
          cFeld.Add(new CFeld.Feld(12, 26, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender));
          cFeld.Add(new CFeld.Feld(27, 46, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum));
          cFeld.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen));
          cFeld.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl));
          cFeld.Add(new CFeld.Feld(49, 60, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer));
          cFeld.Add(new CFeld.Feld(61, 75, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, BbnrVerursacher));
          cFeld.Add(new CFeld.Feld(76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, AktenzeichenVerursacher));
          cFeld.Add(new CFeld.Feld(96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle));
          cFeld.Add(new CFeld.Feld(111, 142, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DSID", SetDatensatzId, DatensatzId));
          cFeld.Add(new CFeld.Feld(143, 150, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1));
          cFeld.Add(new CFeld.Feld(151, 158, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEGINN AV", SetBeginnArbeitsverhaeltnis, BeginnArbeitsverhaeltnis));
          cFeld.Add(new CFeld.Feld(159, 159, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
          cFeld.Add(new CFeld.Feld(160, 160, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
          cFeld.Add(new CFeld.Feld(161, 161, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAG", SetHasDBAG, HasDBAG, BausteinGemeinsam.BauSteinTyp.DBAG));
          cFeld.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAB", SetHasDBAB, HasDBAB, BausteinGemeinsam.BauSteinTyp.DBAB));
          cFeld.Add(new CFeld.Feld(163, 163, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNE", SetHasDBNE, HasDBNE, BausteinGemeinsam.BauSteinTyp.DBNE));
          cFeld.Add(new CFeld.Feld(164, 165, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2));
          cFeld.Add(new CFeld.Feld(166, 166, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSA", SetHasDBSA, HasDBSA, BausteinGemeinsam.BauSteinTyp.DBSA));
          cFeld.Add(new CFeld.Feld(167, 167, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNB", SetHasDBNB, HasDBNB, BausteinGemeinsam.BauSteinTyp.DBNB));
          cFeld.Add(new CFeld.Feld(168, 168, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMHN", SetHasDBHN, HasDBHN, BausteinGemeinsam.BauSteinTyp.DBHN));


          break;
        case "02":
          MinSatzLaenge = 168;
          cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
          cFeld.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr));
          cFeld.Add(new CFeld.Feld(7, 11, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal));
          cFeld.Add(new CFeld.Feld(12, 26, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender));
          cFeld.Add(new CFeld.Feld(27, 46, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum));
          cFeld.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen));
          cFeld.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl));
          cFeld.Add(new CFeld.Feld(49, 60, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer));
          cFeld.Add(new CFeld.Feld(61, 75, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, BbnrVerursacher));
          cFeld.Add(new CFeld.Feld(76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, AktenzeichenVerursacher));
          cFeld.Add(new CFeld.Feld(96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle));
          cFeld.Add(new CFeld.Feld(111, 150, 40, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId, DatensatzId));
          cFeld.Add(new CFeld.Feld(151, 158, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEGINN AV", SetBeginnArbeitsverhaeltnis, BeginnArbeitsverhaeltnis));
          cFeld.Add(new CFeld.Feld(159, 159, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
          cFeld.Add(new CFeld.Feld(160, 160, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
          cFeld.Add(new CFeld.Feld(161, 161, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAG", SetHasDBAG, HasDBAG, BausteinGemeinsam.BauSteinTyp.DBAG));
          cFeld.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAB", SetHasDBAB, HasDBAB, BausteinGemeinsam.BauSteinTyp.DBAB));
          cFeld.Add(new CFeld.Feld(163, 163, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNE", SetHasDBNE, HasDBNE, BausteinGemeinsam.BauSteinTyp.DBNE));
          cFeld.Add(new CFeld.Feld(164, 165, 2, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2));
          cFeld.Add(new CFeld.Feld(166, 166, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSA", SetHasDBSA, HasDBSA, BausteinGemeinsam.BauSteinTyp.DBSA));
          cFeld.Add(new CFeld.Feld(167, 167, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNB", SetHasDBNB, HasDBNB, BausteinGemeinsam.BauSteinTyp.DBNB));
          cFeld.Add(new CFeld.Feld(168, 168, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMHN", SetHasDBHN, HasDBHN, BausteinGemeinsam.BauSteinTyp.DBHN));
          break;
        // In the default layout, VF and BBNRAB come before VERNR, and a two-digit DBSVALG count
        // (MMSV) replaces RESERVE2 and the DBSA flag. The fixed part is therefore one character
        // shorter, at 167 instead of 168. Any unknown version string also falls into this layout.
        default:
          MinSatzLaenge = 167;
          cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
          cFeld.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal, Verfahrensmerkmal));
          cFeld.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender, BbnrAbsender));
          cFeld.Add(new CFeld.Feld(25, 26, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr, VersionsNr));
          cFeld.Add(new CFeld.Feld(27, 46, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung, ErstellDatum));
          cFeld.Add(new CFeld.Feld(47, 47, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen, FehlerKennzeichen));
          cFeld.Add(new CFeld.Feld(48, 48, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl, FehlerAnzahl));
          cFeld.Add(new CFeld.Feld(49, 60, 12, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "VSNR", SetVersicherungsnummer, Versicherungsnummer));
          cFeld.Add(new CFeld.Feld(61, 75, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRVU", SetBbnrVerursacher, BbnrVerursacher));
          cFeld.Add(new CFeld.Feld(76, 95, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher, AktenzeichenVerursacher));
          cFeld.Add(new CFeld.Feld(96, 110, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BBNRAS", SetBbnrAbrechnungsStelle, BbnrAbrechnungsStelle));
          cFeld.Add(new CFeld.Feld(111, 150, 40, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId, DatensatzId));
          cFeld.Add(new CFeld.Feld(151, 158, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEGINN AV", SetBeginnArbeitsverhaeltnis, BeginnArbeitsverhaeltnis));
          cFeld.Add(new CFeld.Feld(159, 159, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNA", SetHasDBNA, HasDBNA, BausteinGemeinsam.BauSteinTyp.DBNA));
          cFeld.Add(new CFeld.Feld(160, 160, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAN", SetHasDBAN, HasDBAN, BausteinGemeinsam.BauSteinTyp.DBAN));
          cFeld.Add(new CFeld.Feld(161, 161, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAG", SetHasDBAG, HasDBAG, BausteinGemeinsam.BauSteinTyp.DBAG));
          cFeld.Add(new CFeld.Feld(162, 162, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMAB", SetHasDBAB, HasDBAB, BausteinGemeinsam.BauSteinTyp.DBAB));
          cFeld.Add(new CFeld.Feld(163, 163, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNE", SetHasDBNE, HasDBNE, BausteinGemeinsam.BauSteinTyp.DBNE));
          // This field is the only one that holds a count rather than a yes/no flag. Its setter
          // creates that many consecutive DBSVALG blocks.
          cFeld.Add(new CFeld.Feld(164, 165, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMSV", SetAnzahlDBSV, AnzahlDBSV, BausteinGemeinsam.BauSteinTyp.DBSVALG));
          cFeld.Add(new CFeld.Feld(166, 166, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMNB", SetHasDBNB, HasDBNB, BausteinGemeinsam.BauSteinTyp.DBNB));
          cFeld.Add(new CFeld.Feld(167, 167, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMHN", SetHasDBHN, HasDBHN, BausteinGemeinsam.BauSteinTyp.DBHN));
          break;
      }

      return cFeld;
    }

    /// <summary>
    /// Initialisierung des Datensatzes mit dem Kennzeichen und der Maximal unterstützen Versionsnr.
    /// </summary>
    private void InitDatensatz()
    {
      // This runs from both constructors and from ToString, so SatzTyp and MaxVersionNr are always
      // set before a layout is built.
      SatzTyp = CDatensatz.DatenSatzTyp.DSNE;
      MaxVersionNr = "03";
    }

    /// <summary>
    /// Initialisierung des ARV-Absenders (wenn möglich)
    /// </summary>
    /// <param name="dbfeZeile">Puffer mit dem Inhalt des ARV-Absenders</param>
    private void SetDBFE(String dbfeZeile)
    {
      // A DBFE object is created even when the remainder is empty.
      DBFE = new DBFE(dbfeZeile);
    }

    /// <summary>
    /// Uebernahme des Wertes des Fehlerkennzeichens (wenn vorhanden)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetFehlerKennzeichen(String name, Int32 index)
    {
      // FEKZ and FEAN are one-digit numeric fields, so each of these values ranges from 0 to 9.
      FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
    }

    /// <summary>
    /// Uebernahme des Wertes des Fehleranzahl (wenn vorhanden)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetFehlerAnzahl(string name, int index)
    {
      FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
    }

    /// <summary>
    /// Uebernahme des Wertes der Versicherungsnummer (wenn vorhanden)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetVersicherungsnummer(String name, Int32 index)
    {
      Versicherungsnummer = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Uebernahme des Wertes der BBNR-Verursacher (wenn vorhanden)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetBbnrVerursacher(String name, Int32 index)
    {
      BbnrVerursacher = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Uebernahme des Wertes des Aktenzeichens Verursacher (wenn vorhanden)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetAktenzeichenVerursacher(String name, Int32 index)
    {
      AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Uebernahme des Wertes der BBNR-Abrechnungsstelle (wenn vorhanden)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetBbnrAbrechnungsStelle(String name, Int32 index)
    {
      BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Uebernahme des Wertes der Datensatz-ID (wenn vorhanden)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetDatensatzId(String name, Int32 index)
    {
      DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Uebernahme des Wertes der Reserve 1 (wenn vorhanden)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetReserve1(String name, Int32 index)
    {
      Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Uebernahme des Wertes des Beginns des Arbeitsverhältnisses (wenn vorhanden)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetBeginnArbeitsverhaeltnis(String name, Int32 index)
    {
      BeginnArbeitsverhaeltnis = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Setzt das Merkmal ob DBNA im Puffer vorhanden ist und erstellt den Baustein (wenn möglich)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetHasDBNA(String name, Int32 index)
    {
      // DBNA is always the first attached block, so it starts directly at MinSatzLaenge.
      HasDBNA = CFeldHelper.GetFieldValueToBool(name, index);
      if (HasDBNA)
      {
        DBNA = new DBNA(this.Zeile, MinSatzLaenge);
        // The flag is overwritten with the block's own identifier check. A flag set to yes with a
        // non-matching block is therefore treated as absent, and adds no length to the offsets of
        // later blocks.
        HasDBNA = DBNA.KennungKorrekt;
      }
    }

    /// <summary>
    /// Setzt das Merkmal ob DBAN im Puffer vorhanden ist und erstellt den Baustein (wenn möglich)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetHasDBAN(string name, int index)
    {
      HasDBAN = CFeldHelper.GetFieldValueToBool(name, index);

      if (HasDBAN)
      {
        // Each later setter adds the lengths of all earlier blocks whose flags are still set. For
        // example, with version 02 and an 80-character DBNA present, DBAN starts at 168 + 80 =
        // 248.
        var offset = MinSatzLaenge;
        if (HasDBNA) offset += DBNA.Laenge;

        DBAN = new DBAN(Zeile, offset);
        HasDBAN = DBAN.KennungKorrekt;
      }
    }

    /// <summary>
    /// Setzt das Merkmal ob DBAG im Puffer vorhanden ist und erstellt den Baustein (wenn möglich)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetHasDBAG(String name, Int32 index)
    {
      HasDBAG = CFeldHelper.GetFieldValueToBool(name, index);

      if (HasDBAG)
      {
        var offset = MinSatzLaenge;
        if (HasDBNA) offset += DBNA.Laenge;
        if (HasDBAN) offset += DBAN.Laenge;

        DBAG = new DBAG(Zeile, offset);
        HasDBAG = DBAG.KennungKorrekt;
      }
    }

    /// <summary>
    /// Setzt das Merkmal ob DBAB im Puffer vorhanden ist und erstellt den Baustein (wenn möglich)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetHasDBAB(String name, Int32 index)
    {
      HasDBAB = CFeldHelper.GetFieldValueToBool(name, index);

      if (HasDBAB)
      {
        var offset = MinSatzLaenge;
        if (HasDBNA) offset += DBNA.Laenge;
        if (HasDBAN) offset += DBAN.Laenge;
        if (HasDBAG) offset += DBAG.Laenge;

        DBAB = new DBAB(Zeile, offset);
        HasDBAB = DBAB.KennungKorrekt;
      }
    }

    /// <summary>
    /// Setzt das Merkmal ob DBNE im Puffer vorhanden ist und erstellt den Baustein (wenn möglich)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetHasDBNE(String name, Int32 index)
    {
      HasDBNE = CFeldHelper.GetFieldValueToBool(name, index);

      if (HasDBNE)
      {
        var offset = MinSatzLaenge;
        if (HasDBNA) offset += DBNA.Laenge;
        if (HasDBAN) offset += DBAN.Laenge;
        if (HasDBAG) offset += DBAG.Laenge;
        if (HasDBAB) offset += DBAB.Laenge;

        // DBNE receives the version number, because its own layout depends on it. The same applies
        // to DBHN.
        DBNE = new DBNE(Zeile, offset, VersionsNr);
        HasDBNE = DBNE.KennungKorrekt;
      }
    }

    /// <summary>
    /// Uebernahme des Wertes der Reserve 2 (wenn vorhanden)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetReserve2(String name, Int32 index)
    {
      Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Setzt das Merkmal ob DBSA im Puffer vorhanden ist und erstellt den Baustein (wenn möglich)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetHasDBSA(String name, Int32 index)
    {
      HasDBSA = CFeldHelper.GetFieldValueToBool(name, index);

      // Unlike the other setters, this offset is computed even when the flag is not set. It is
      // used only when the flag is set.
      var offset = MinSatzLaenge;
      if (HasDBNA) offset += DBNA.Laenge;
      if (HasDBAN) offset += DBAN.Laenge;
      if (HasDBAG) offset += DBAG.Laenge;
      if (HasDBAB) offset += DBAB.Laenge;
      if (HasDBNE) offset += DBNE.Laenge;

      if (HasDBSA)
      {
        DBSA = new DBSA(Zeile, offset);
        HasDBSA = DBSA.KennungKorrekt;
      }
    }

    /// <summary>
    /// Setzt das Merkmal ob DBSVALG im Puffer vorhanden ist und erstellt den Baustein (wenn möglich)
    /// Je nach Anzahl der DBSVALG-Bausteine werden alle DBSVALG erstellt.
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetAnzahlDBSV(String name, Int32 index)
    {
      // The count is read as a number. Zero or a negative value creates no blocks, and the list
      // keeps its previous state.
      AnzahlDBSV = CFeldHelper.GetFieldValueToInt(name, index);

      var offset = MinSatzLaenge;
      if (HasDBNA) offset += DBNA.Laenge;
      if (HasDBAN) offset += DBAN.Laenge;
      if (HasDBAG) offset += DBAG.Laenge;
      if (HasDBAB) offset += DBAB.Laenge;
      if (HasDBNE) offset += DBNE.Laenge;
      if (HasDBSA) offset += DBSA.Laenge;

      if (AnzahlDBSV > 0)
      {
        // A fresh list replaces any earlier content, so parsing never adds to blocks left from
        // before.
        DBSVALG = new List<DBSVALG>();
        for (Int32 index1 = 0; index1 < AnzahlDBSV; index1++)
        {
          // DBSVALG blocks follow one another directly. Each one starts where the previous one
          // ended, so their lengths must be read in list order.
          DBSVALG.Add(new DBSVALG(Zeile, offset));
          // The offset is advanced by the length of each parsed block. For example, two blocks of
          // 50 characters each, starting at 200, occupy positions 200 to 249 and 250 to 299.
          offset += DBSVALG[index1].Laenge;
        }
      }
    }

    /// <summary>
    /// Setzt das Merkmal ob DBNB im Puffer vorhanden ist und erstellt den Baustein (wenn möglich)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetHasDBNB(String name, Int32 index)
    {
      HasDBNB = CFeldHelper.GetFieldValueToBool(name, index);

      if (HasDBNB)
      {
        var offset = MinSatzLaenge;
        if (HasDBNA) offset += DBNA.Laenge;
        if (HasDBAN) offset += DBAN.Laenge;
        if (HasDBAG) offset += DBAG.Laenge;
        if (HasDBAB) offset += DBAB.Laenge;
        if (HasDBNE) offset += DBNE.Laenge;
        if (HasDBSA) offset += DBSA.Laenge;
        // All DBSVALG blocks together occupy the space between DBSA and DBNB, so their summed
        // length is added here.
        if (AnzahlDBSV > 0) offset += DBSVALG.Sum(dbsv => dbsv.Laenge);

        DBNB = new DBNB(Zeile, offset);
        HasDBNB = DBNB.KennungKorrekt;
      }
    }

    /// <summary>
    /// Setzt das Merkmal ob DBHN im Puffer vorhanden ist und erstellt den Baustein (wenn möglich)
    /// </summary>
    /// <param name="name">Feldname</param>
    /// <param name="index">Feldstelle</param>
    private void SetHasDBHN(String name, Int32 index)
    {
      HasDBHN = CFeldHelper.GetFieldValueToBool(name, index);

      if (HasDBHN)
      {
        var offset = MinSatzLaenge;
        if (HasDBNA) offset += DBNA.Laenge;
        if (HasDBAN) offset += DBAN.Laenge;
        if (HasDBAG) offset += DBAG.Laenge;
        if (HasDBAB) offset += DBAB.Laenge;
        if (HasDBNE) offset += DBNE.Laenge;
        if (HasDBSA) offset += DBSA.Laenge;
        if (AnzahlDBSV > 0) offset += DBSVALG.Sum(dbsv => dbsv.Laenge);
        if (HasDBNB) offset += DBNB.Laenge;

        DBHN = new DBHN(Zeile, offset, VersionsNr);
        HasDBHN = DBHN.KennungKorrekt;
      }
    }

    /// <summary>
    /// This rebuilds the full line in the requested layout. The fixed part comes first, then the
    /// present blocks in the same order the parser expects them, then DBFE. It changes the object's
    /// state: Kennung, VersionsNr and all flags are overwritten.
    /// </summary>
    public String ToString(String versionsNr)
    {
      InitDatensatz();
      Kennung = GetSatzTyp(SatzTyp);
      VersionsNr = versionsNr;
      // The flags are derived from which blocks exist, not from their stored values. This keeps
      // the flag fields written in the fixed part consistent with the blocks appended after it.
      HasDBNA = this.DBNA != null;
      HasDBAN = this.DBAN != null;
      HasDBAG = this.DBAG != null;
      HasDBAB = this.DBAB != null;
      HasDBNE = this.DBNE != null;
      HasDBSA = this.DBSA != null;
      // An empty or null list gives a count of 0. The MMSV field is written only by the default
      // layout.
      AnzahlDBSV = this.DBSVALG?.Count > 0 ? (Int32)this.DBSVALG?.Count : 0;
      HasDBNB = this.DBNB != null;
      HasDBHN = this.DBHN != null;

      // The layout must be built after the flags are updated, because each field takes its value
      // from the property at the time it is added.
      CFeld cFeld = SetFelder(versionsNr);
      var stringBuilder = new StringBuilder(String.Empty);

      foreach (var feld in cFeld.Felder)
      {
        // Each value is formatted to its field's width by the helper, so the fixed part has the
        // layout's full length.
        stringBuilder.Append(cFeld.GetFieldValue(feld.Name, feld.FieldValue));
      }

      // The blocks are appended in the same order the parser reads them: DBNA, DBAN, DBAG, DBAB,
      // DBNE, DBSA, DBSVALG, DBNB and DBHN. Changing this order would break parsing of the result.
      if (this.DBNA != null)
      {
        stringBuilder.Append(this.DBNA.ToString());
      }

      if (this.DBAN != null)
      {
        stringBuilder.Append(this.DBAN.ToString());
      }

      if (this.DBAG != null)
      {
        stringBuilder.Append(this.DBAG.ToString());
      }

      if (this.DBAB != null)
      {
        stringBuilder.Append(this.DBAB.ToString());
      }

      if (this.DBNE != null)
      {
        // DBNE and DBHN are written in the requested version's layout. The other blocks do not
        // take a version.
        stringBuilder.Append(this.DBNE.ToString(versionsNr));
      }

      if (this.DBSA != null)
      {
        stringBuilder.Append(this.DBSA.ToString());
      }

      if (this.DBSVALG != null)
      {
        foreach (var dbsvalg in this.DBSVALG)
        {
          stringBuilder.Append(dbsvalg.ToString());
        }
      }

      if (this.DBNB != null)
      {
        stringBuilder.Append(this.DBNB.ToString());
      }

      if (this.DBHN != null)
      {
        stringBuilder.Append(this.DBHN.ToString(versionsNr));
      }

      // A missing DBFE appends nothing, because StringBuilder.Append ignores a null string.
      stringBuilder.Append(this.DBFE?.ToString());

      return stringBuilder.ToString();
    }
  }
}
