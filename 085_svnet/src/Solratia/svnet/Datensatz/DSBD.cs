/*
 * Parses one fixed-width text line into a DSBD record, with its optional DBKA, DBPA and DBTN
 * blocks and a trailing DBFE part. The constructor registers each field with the CFeld helper as a
 * 1-based start position, end position, length, data type, field kind, name and private setter
 * callback. The version field is read early because several later field layouts depend on
 * VersionsNr. After the length and layout checks pass, every setter runs in registration order,
 * which fills the properties and builds the optional blocks from text after position 541. Whatever
 * text follows those blocks is handed to a new DBFE.
 */
namespace Solratia.svnet.Datensatz
{
  using Solratia.svnet.Baustein;
  using Solratia.svnet.Feld;

  public class DSBD : DatensatzGemeinsam
  {
    /// <summary>
    /// Always assigned at the end of the constructor. The other three block fields stay null unless
    /// their flag field is set in the line.
    /// </summary>
    public DBFE DBFE;
    public DBKA DBKA;
    public DBPA DBPA;
    public DBTN DBTN;

    /// <summary>
    /// Throws ArgumentException for a null or empty line, for a line shorter than MinSatzLaenge, or
    /// when the last registered field does not end at MinSatzLaenge.
    /// </summary>
    public DSBD(string zeile)
      : base()
    {
      SatzTyp = DatenSatzTyp.DSBD;
      MaxVersionNr = "03";

      // Rejected before any field is registered, so no setter ever sees an empty buffer.
      if (string.IsNullOrEmpty(zeile))
      {
        throw new System.ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
      }

      // Every version branch below ends its last field at position 541. This is why the
      // consistency check after the switches holds for all versions.
      MinSatzLaenge = 541;
      Zeile = zeile;

      // Field positions are 1-based and inclusive, and the length equals end minus start plus one.
      // For example, BBNRAB spans 10..24, which gives a length of 15.
      var feldHelper = new CFeld(Zeile);

      feldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
      feldHelper.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VF", SetVerfahrensmerkmal));
      feldHelper.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender));
      feldHelper.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger));
      feldHelper.Add(new CFeld.Feld(40, 41, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr));

      // Must be assigned before the VERNR setter runs, because every setter reads its value
      // through CFeldHelper.
      CFeldHelper = feldHelper;
      // The last entry at this point is the VERNR field just added. Running its setter now fills
      // VersionsNr, which the following switches branch on.
      feldHelper.Felder[feldHelper.Felder.Count - 1].Setter("VERNR", 0);

      feldHelper.Add(new CFeld.Feld(42, 61, 20, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung));
      feldHelper.Add(new CFeld.Feld(62, 62, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEKZ", SetFehlerKennzeichen));
      feldHelper.Add(new CFeld.Feld(63, 63, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEAN", SetFehlerAnzahl));
      feldHelper.Add(new CFeld.Feld(64, 78, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRBS", SetBbnrBetriebsStaette));

      // Version 03 splits positions 79..89 into an 8-character DTEREIGNIS and a 3-character
      // RESERVE1. Other versions use a single 11-character RESERVE1. Both layouts cover the same
      // span, so later positions do not shift.
      switch (VersionsNr)
      {
        case "03":
          feldHelper.Add(new CFeld.Feld(79, 86, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "DTEREIGNIS", SetDatumEreignis));
          feldHelper.Add(new CFeld.Feld(87, 89, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));
          break;
        default:
          feldHelper.Add(new CFeld.Feld(79, 89, 11, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1));
          break;
      }

      feldHelper.Add(new CFeld.Feld(90, 104, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "BBNRAS", SetBbnrAbrechnungsStelle));
      feldHelper.Add(new CFeld.Feld(105, 106, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GD", SetAbgabegrund));
      feldHelper.Add(new CFeld.Feld(107, 111, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "RESERVE2", SetReserve2));
      feldHelper.Add(new CFeld.Feld(112, 141, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAME1", SetName1Absender));
      feldHelper.Add(new CFeld.Feld(142, 171, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME2", SetName2Absender));
      feldHelper.Add(new CFeld.Feld(172, 201, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME3", SetName3Absender));
      feldHelper.Add(new CFeld.Feld(202, 211, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PLZ", SetPlzBetrieb));
      feldHelper.Add(new CFeld.Feld(212, 245, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ORT", SetOrtBetrieb));
      feldHelper.Add(new CFeld.Feld(246, 278, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STR", SetStrasseBetrieb));
      feldHelper.Add(new CFeld.Feld(279, 287, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NR", SetHausNrBetrieb));
      feldHelper.Add(new CFeld.Feld(288, 297, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "PLZPO", SetPlzPostfach));
      feldHelper.Add(new CFeld.Feld(298, 307, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "POSTFACH", SetPostfach));

      // Positions 308 and 309..323 keep their widths in every version but change meaning. Version
      // 03 reads an end flag and a reserve; the other versions read RUHEND and BBNRME.
      switch (VersionsNr)
      {
        case "03":
          feldHelper.Add(new CFeld.Feld(308, 308, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZEND", SetBeendigungsKennzeichen));
          feldHelper.Add(new CFeld.Feld(309, 323, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE3", SetReserve3));
          break;
        default:
          feldHelper.Add(new CFeld.Feld(308, 308, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RUHEND", SetRuhendKennzeichen));
          feldHelper.Add(new CFeld.Feld(309, 323, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRME", SetMeldendeStelle));
          break;
      }

      feldHelper.Add(new CFeld.Feld(324, 324, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "ANR-AP", SetGeschlechtAnsprechPartner));
      feldHelper.Add(new CFeld.Feld(325, 354, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAME-AP", SetNameAnsprechPartner));
      feldHelper.Add(new CFeld.Feld(355, 374, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "TEL-AP", SetTelefonAnsprechPartner));
      feldHelper.Add(new CFeld.Feld(375, 394, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "FAX-AP", SetFaxAnsprechPartner));
      feldHelper.Add(new CFeld.Feld(395, 464, 70, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "EMAIL-AP", SetEmailAnsprechPartner));
      feldHelper.Add(new CFeld.Feld(465, 484, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZ-VU", SetAktenzeichenVerursacher));

      // Version 03 uses a 32-character DATENSATZ-ID (485..516) plus three one-character change
      // flags (517..519). Other versions use a 20-character ID followed by BBNRKK (505..519).
      switch (VersionsNr)
      {
        case "03":
          feldHelper.Add(new CFeld.Feld(485, 516, 32, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId));
          feldHelper.Add(new CFeld.Feld(517, 517, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "KENNZNAME", SetAenderungName));
          feldHelper.Add(new CFeld.Feld(518, 518, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "KENNZANSCHRIFT", SetAenderungAnschrift));
          feldHelper.Add(new CFeld.Feld(519, 519, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "KENNZANSPRECH", SetAenderungAnsprechpartner));
          break;
        default:
          feldHelper.Add(new CFeld.Feld(485, 504, 20, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "DATENSATZ-ID", SetDatensatzId));
          feldHelper.Add(new CFeld.Feld(505, 519, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "BBNRKK", SetBbnrKrankenkasse));
          break;
      }

      // Versions 02 and 03 share PROD-ID and MOD-ID. The nested switch decides which block flag
      // sits at position 535: MMPA for 03 and MMKA for 02. Any other version puts RESERVE4 at
      // 520..534 and MMKA at 535.
      switch (VersionsNr)
      {
        case "03":
        case "02":
          feldHelper.Add(new CFeld.Feld(520, 526, 7, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "PROD-ID", SetProduktId));
          feldHelper.Add(new CFeld.Feld(527, 534, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MOD-ID", SetModifikationsId));

          switch (VersionsNr)
          {
            case "03":
              feldHelper.Add(new CFeld.Feld(535, 535, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMPA", SetHasDBPA, BausteinGemeinsam.BauSteinTyp.DBPA));
              break;
            case "02":
              feldHelper.Add(new CFeld.Feld(535, 535, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKA", SetHasDBKA, BausteinGemeinsam.BauSteinTyp.DBKA));
              break;
          }

          feldHelper.Add(new CFeld.Feld(536, 536, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMTN", SetHasDBTN, BausteinGemeinsam.BauSteinTyp.DBTN));
          feldHelper.Add(new CFeld.Feld(537, 541, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4));
          break;
        default:
          feldHelper.Add(new CFeld.Feld(520, 534, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE4", SetReserve4));
          feldHelper.Add(new CFeld.Feld(535, 535, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMKA", SetHasDBKA, BausteinGemeinsam.BauSteinTyp.DBKA));
          feldHelper.Add(new CFeld.Feld(536, 536, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MMTN", SetHasDBTN, BausteinGemeinsam.BauSteinTyp.DBTN));
          feldHelper.Add(new CFeld.Feld(537, 541, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE5", SetReserve5));
          break;
      }

      // Checked only after the layout is built. For example, a 540-character line throws here, and
      // none of the setters have run yet.
      if (Zeile.Length < MinSatzLaenge)
      {
        // Der Puffer %1 für den "%2" muss mindestens %3 Zeichen enthalten!
        throw new System.ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(SatzTyp), MinSatzLaenge));
      }

      // Guards against a layout whose last field does not end where MinSatzLaenge says the fixed
      // part ends. With the branches above, the last StelleBis is 541 in every version.
      if (MinSatzLaenge != feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis)
      {
        //- Die Mindestsatzlänge des "%1" ist falsch definiert (%2 statt %3)
        //-- Satzart, setzt sich aus dem Übergabewert MinSatzLaenge zusammen, den der Programmierer     
        //-- im Konstruktor des jeweiligen Satzes angegeben hat, die Stelle bis des letzten Feldes (Pflichtfeld)
        //-- muss aber mit der MinSataLänge übereinstimmen!
        throw new System.ArgumentException(string.Format("Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})", GetSatzTyp(SatzTyp), MinSatzLaenge, feldHelper.Felder[feldHelper.Felder.Count - 1].StelleBis));
      }

      // Elemente abarbeiten und Variablen setzen!
      CFeldHelper = feldHelper;
      // Order matters. SetHasDBTN reads HasDBKA and HasDBPA, which are set by the flag field at
      // position 535 registered before MMTN at 536. The VERNR setter runs a second time here.
      foreach (CFeld.Feld feld in feldHelper.Felder)
      {
        feld.Setter(feld.Name, 0);
      }

      // gibt es einen dynamischen Anteil?
      if (zeile.Length > MinSatzLaenge)
      {
        // Adds up the lengths of the blocks that were actually found, counted from the end of the
        // fixed part. If DBKA.Laenge were 100 and DBTN.Laenge 50, the sum would be 150.
        int dbtnStelleAb = 0;

        if (HasDBKA)
        {
          dbtnStelleAb += DBKA.Laenge;
        }

        if (HasDBPA)
        {
          dbtnStelleAb += DBPA.Laenge;
        }

        if (HasDBTN)
        {
          dbtnStelleAb = dbtnStelleAb + DBTN.Laenge;
        }

        // Substring takes a 0-based index. With the numbers above, DbfeContainer starts at index
        // 691, which is everything after the fixed part and both blocks. If the line is shorter
        // than that, DbfeContainer is not assigned here.
        if (Zeile.Length >= MinSatzLaenge + dbtnStelleAb)
        {
          DbfeContainer = Zeile.Substring(MinSatzLaenge + dbtnStelleAb);
        }
      }
      // Runs even when the line has no text beyond MinSatzLaenge. DBFE is then built from whatever
      // DbfeContainer holds at this point.
      SetDBFE(DbfeContainer);
    }

    /// <summary>
    /// Replaces DBFE with a new instance on every call. The constructor calls it once.
    /// </summary>
    private void SetDBFE(string dbfeZeile)
    {
      DBFE = new DBFE(dbfeZeile);
    }

    /// <summary>
    /// FEKZ is a one-digit numeric field read as an int. The index argument is passed through
    /// unchanged, and the constructor supplies 0.
    /// </summary>
    private void SetFehlerKennzeichen(string name, int index)
    {
      FehlerKennzeichen = CFeldHelper.GetFieldValueToInt(name, index);
    }

    /// <summary>
    /// FEAN is also a single digit, so its value comes from one character.
    /// </summary>
    private void SetFehlerAnzahl(string name, int index)
    {
      FehlerAnzahl = CFeldHelper.GetFieldValueToInt(name, index);
    }

    private void SetBbnrBetriebsStaette(string name, int index)
    {
      BbnrBetriebsStaette = CFeldHelper.GetFieldValueToString(name, index);
    }

    public int FehlerKennzeichen { get; private set; }

    public int FehlerAnzahl { get; private set; }

    public string BbnrBetriebsStaette { get; private set; }

    /// <summary>
    /// Its width depends on the version: 3 characters in version 03 and 11 characters otherwise.
    /// </summary>
    public string Reserve1 { get; private set; }

    /// <summary>
    /// Filled only in version 03. In other versions it stays null.
    /// </summary>
    public string DatumEreignis { get; private set; }

    private void SetDatumEreignis(string name, int index)
    {
      DatumEreignis = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetReserve1(string name, int index)
    {
      Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// One of the fixed-part fields registered as Pflichtangabe rather than Mussangabe.
    /// </summary>
    public string BbnrAbrechnungsStelle { get; private set; }

    private void SetBbnrAbrechnungsStelle(string name, int index)
    {
      BbnrAbrechnungsStelle = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string Abgabegrund { get; private set; }

    private void SetAbgabegrund(string name, int index)
    {
      Abgabegrund = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Registered as MussangabeBedingungen.
    /// </summary>
    public string Reserve2 { get; private set; }

    private void SetReserve2(string name, int index)
    {
      Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string Name1Absender { get; private set; }

    private void SetName1Absender(string name, int index)
    {
      Name1Absender = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string Name2Absender { get; private set; }

    private void SetName2Absender(string name, int index)
    {
      Name2Absender = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string Name3Absender { get; private set; }

    private void SetName3Absender(string name, int index)
    {
      Name3Absender = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string PlzBetrieb { get; private set; }

    private void SetPlzBetrieb(string name, int index)
    {
      PlzBetrieb = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string OrtBetrieb { get; private set; }

    private void SetOrtBetrieb(string name, int index)
    {
      OrtBetrieb = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string StrasseBetrieb { get; private set; }

    private void SetStrasseBetrieb(string name, int index)
    {
      StrasseBetrieb = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string HausNrBetrieb { get; private set; }

    private void SetHausNrBetrieb(string name, int index)
    {
      HausNrBetrieb = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string PlzPostfach { get; private set; }

    private void SetPlzPostfach(string name, int index)
    {
      PlzPostfach = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string Postfach { get; private set; }

    private void SetPostfach(string name, int index)
    {
      Postfach = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Filled only in versions other than 03. Version 03 reads BeendigungsKennzeichen from the same
    /// position.
    /// </summary>
    public string RuhendKennzeichen { get; private set; }

    private void SetRuhendKennzeichen(string name, int index)
    {
      RuhendKennzeichen = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Filled only in version 03.
    /// </summary>
    public string BeendigungsKennzeichen { get; private set; }

    private void SetBeendigungsKennzeichen(string name, int index)
    {
      BeendigungsKennzeichen = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Filled only in versions other than 03. Version 03 reads Reserve3 from positions 309..323
    /// instead.
    /// </summary>
    public string MeldendeStelle { get; private set; }

    private void SetMeldendeStelle(string name, int index)
    {
      MeldendeStelle = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string GeschlechtAnsprechPartner { get; private set; }

    private void SetGeschlechtAnsprechPartner(string name, int index)
    {
      GeschlechtAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string NameAnsprechPartner { get; private set; }

    private void SetNameAnsprechPartner(string name, int index)
    {
      NameAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string TelefonAnsprechPartner { get; private set; }

    private void SetTelefonAnsprechPartner(string name, int index)
    {
      TelefonAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string FaxAnsprechPartner { get; private set; }

    private void SetFaxAnsprechPartner(string name, int index)
    {
      FaxAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string EmailAnsprechPartner { get; private set; }

    private void SetEmailAnsprechPartner(string name, int index)
    {
      EmailAnsprechPartner = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Registered as Kannangabe.
    /// </summary>
    public string AktenzeichenVerursacher { get; private set; }

    private void SetAktenzeichenVerursacher(string name, int index)
    {
      AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Its width differs by version: 32 characters in version 03 and 20 characters otherwise.
    /// </summary>
    public string DatensatzId { get; private set; }

    private void SetDatensatzId(string name, int index)
    {
      DatensatzId = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Unlike most properties, this one has a public setter. It is parsed only in version 03 and
    /// stays null in other versions unless a caller assigns it. The same applies to the two change
    /// flags below.
    /// </summary>
    public string AenderungName { get; set; }

    private void SetAenderungName(string name, int index)
    {
      AenderungName = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string AenderungAnschrift { get; set; }

    private void SetAenderungAnschrift(string name, int index)
    {
      AenderungAnschrift = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string AenderungAnsprechpartner { get; set; }

    private void SetAenderungAnsprechpartner(string name, int index)
    {
      AenderungAnsprechpartner = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Filled only in versions other than 03, from positions 505..519.
    /// </summary>
    public string BbnrKrankenkasse { get; private set; }

    private void SetBbnrKrankenkasse(string name, int index)
    {
      BbnrKrankenkasse = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Filled only in versions 02 and 03. The same holds for ModifikationsId.
    /// </summary>
    public string ProduktId { get; private set; }

    private void SetProduktId(string name, int index)
    {
      ProduktId = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string ModifikationsId { get; private set; }

    private void SetModifikationsId(string name, int index)
    {
      ModifikationsId = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Filled only in version 03.
    /// </summary>
    public string Reserve3 { get; private set; }

    private void SetReserve3(string name, int index)
    {
      Reserve3 = CFeldHelper.GetFieldValueToString(name, index);
    }

    public bool HasDBKA { get; private set; }

    /// <summary>
    /// The flag is first parsed as a bool. If it is true, DBKA is built from the whole line
    /// starting at MinSatzLaenge, and the flag is then overwritten with DBKA.KennungKorrekt. A set
    /// flag whose block identification does not match therefore leaves HasDBKA false while DBKA is
    /// non-null.
    /// </summary>
    private void SetHasDBKA(string name, int index)
    {
      HasDBKA = CFeldHelper.GetFieldValueToBool(name, index);
      if (HasDBKA)
      {
        DBKA = new DBKA(Zeile, MinSatzLaenge);
        HasDBKA = DBKA.KennungKorrekt;
      }
    }

    public bool HasDBPA { get; private set; }

    /// <summary>
    /// Works like SetHasDBKA and also starts at MinSatzLaenge. Each version registers only one of
    /// MMKA and MMPA, so at most one of the two blocks is read from position 541.
    /// </summary>
    private void SetHasDBPA(string name, int index)
    {
      HasDBPA = CFeldHelper.GetFieldValueToBool(name, index);
      if (HasDBPA)
      {
        DBPA = new DBPA(Zeile, MinSatzLaenge);
        HasDBPA = DBPA.KennungKorrekt;
      }
    }

    public bool HasDBTN { get; private set; }

    /// <summary>
    /// DBTN starts after any DBKA or DBPA block that was found. If DBKA is present with a Laenge of
    /// 100, for example, DBTN is read from 641. As with the other blocks, HasDBTN ends up as
    /// DBTN.KennungKorrekt.
    /// </summary>
    private void SetHasDBTN(string name, int index)
    {
      HasDBTN = CFeldHelper.GetFieldValueToBool(name, index);
      if (HasDBTN)
      {
        int dbtnStelleAb = MinSatzLaenge;
        if (HasDBKA)
        {
          dbtnStelleAb += DBKA.Laenge;
        }

        if (HasDBPA)
        {
          dbtnStelleAb += DBPA.Laenge;
        }

        DBTN = new DBTN(Zeile, dbtnStelleAb);
        HasDBTN = DBTN.KennungKorrekt;
      }
    }

    /// <summary>
    /// Its position depends on the version: 537..541 in versions 02 and 03, and 520..534 otherwise.
    /// </summary>
    public string Reserve4 { get; private set; }

    private void SetReserve4(string name, int index)
    {
      Reserve4 = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Filled only in versions other than 02 and 03, from positions 537..541.
    /// </summary>
    public string Reserve5 { get; private set; }

    private void SetReserve5(string name, int index)
    {
      Reserve5 = CFeldHelper.GetFieldValueToString(name, index);
    }
  }
}
