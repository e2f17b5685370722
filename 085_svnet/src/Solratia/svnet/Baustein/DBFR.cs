/*
 * Parses one DBFR record from a fixed-width text line into string properties, picking one of three
 * column layouts by the dslwVersion argument. The constructor registers positioned fields in a
 * CFeld helper, each tied to a private setter. It checks the line length and that the last field
 * ends exactly at the layout length, then calls the setters in column order. Each setter reads its
 * value back out of the shared CFeldHelper by field name. Only the version 07 layout reads a count
 * of DBFRFR sub-records, which are then parsed starting right after the fixed part; their summed
 * length is kept in LaengeFr.
 */
using Solratia.svnet.BausteinSub;
using Solratia.svnet.Feld;

using System;
using System.Collections.Generic;

namespace Solratia.svnet.Baustein
{
  /// <summary>
  /// Klasse zum Auslesen eines DBFR-Bausteins
  /// </summary>
  public class DBFR : BausteinGemeinsam
  {
    #region  Felder, Propertys    
    /// <summary>
    /// Property mit der Ende der Beschaeftigung
    /// </summary>
    public string EndeBeschaeftigung { get; set; }
    /// <summary>
    /// Property mit der Freistellung von
    /// </summary>
    public string FreistellungVon { get; set; }
    /// <summary>
    /// Property mit der Freistellung bis
    /// </summary>
    public string FreistellungBis { get; set; }

    /// <summary>
    /// Property mit dem Arbeit Entgeld bei der Freistellung
    /// </summary>
    public string ArbeitEntgeltBeiFreistellung { get; set; }

    /// <summary>
    /// Property mit der Freistellung erhalten von
    /// </summary>
    public string FreiKindVon { get; set; }

    /// <summary>
    /// Property mit der Freistellung erhalten bis
    /// </summary>
    public string FreiKindBis { get; set; }

    /// <summary>
    /// Property mit der Anzahl der Freistellungen im Jahr
    /// </summary>
    public string AnzahlBezFreistellung { get; set; }

    /// <summary>
    /// Property mit der brutto freigestellte Summe
    /// </summary>
    public string FreistellungBrutto { get; set; }

    /// <summary>
    /// Property mit der netto freigestellte Summe
    /// </summary>
    public string FreistellungNetto { get; set; }

    /// <summary>
    /// Property mit den Beitraegen fuer Einmahlzahlung
    /// </summary>
    public string BeitrPflEinmalZahlung { get; set; }
    /// <summary>
    /// The twenty day values below and the two Beginn/Ende/Tage groups are filled only by the
    /// default layout; under versions 07 to 10 they stay null.
    /// </summary>
    public string FreistellTag1 { get; private set; }
    public string FreistellTag2 { get; private set; }
    public string FreistellTag3 { get; private set; }
    public string FreistellTag4 { get; private set; }
    public string FreistellTag5 { get; private set; }
    public string FreistellTag6 { get; private set; }
    public string FreistellTag7 { get; private set; }
    public string FreistellTag8 { get; private set; }
    public string FreistellTag9 { get; private set; }
    public string FreistellTag10 { get; private set; }
    public string FreistellTag11 { get; private set; }
    public string FreistellTag12 { get; private set; }
    public string FreistellTag13 { get; private set; }
    public string FreistellTag14 { get; private set; }
    public string FreistellTag15 { get; private set; }
    public string FreistellTag16 { get; private set; }
    public string FreistellTag17 { get; private set; }
    public string FreistellTag18 { get; private set; }
    public string FreistellTag19 { get; private set; }
    public string FreistellTag20 { get; private set; }
    public string Beginn1 { get; private set; }
    public string Ende1 { get; private set; }
    public string Tage1 { get; private set; }
    public string Beginn2 { get; private set; }
    public string Ende2 { get; private set; }
    public string Tage2 { get; private set; }
    /// <summary>
    /// Anspruch and BegrenztTage are read in every layout: at columns 32 and 33..34 for 08 to 10,
    /// at 7 and 8..9 for 07, and at 201 and 202..203 otherwise.
    /// </summary>
    public string Anspruch { get; private set; }
    public string BegrenztTage { get; private set; }
    /// <summary>
    /// AnzahlTage is read by the 07 and the 08 to 10 layouts only; in the default layout it stays
    /// null.
    /// </summary>
    public string AnzahlTage { get; private set; }
    /// <summary>
    /// Count of DBFRFR sub-records, parsed as an int from FREISTELLUNG-TAGE; only the 07 layout
    /// sets it, so elsewhere it stays 0 and no sub-records are read.
    /// </summary>
    public int AnzahlFr { get; private set; }
    /// <summary>
    /// Holds the parsed sub-records in index order; it is created empty for versions 07 to 10 and
    /// is not assigned in the default layout, where the sub-record loop never runs.
    /// </summary>
    public List<DBFRFR> FrDaten;
    /// <summary>
    /// Sum of the Laenge values of all entries in FrDaten; 0 when no sub-records were read.
    /// </summary>
    public int LaengeFr { get; private set; }
    #endregion
    #region  Konstruktoren

    /// <summary>
    /// zeile is the whole input line, offset the start position handed to the field helper and the
    /// sub-records, and dslwVersion picks the layout; throws ArgumentException for an empty line, a
    /// line shorter than the layout, or a layout whose last field does not end at Laenge.
    /// </summary>
    public DBFR(string zeile, int offset, string dslwVersion)
    {
      SteinTyp = BauSteinTyp.DBFR;
      // Checked before any parsing; the message uses GetSteinTyp, so it names the record type
      // assigned on the line above.
      if (string.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      }
      // The fixed part occurs once per record, so MaxAnzahl and Anzahl are set to 1; LaengeFr
      // starts at 0 because the sub-record loop only adds to it.
      OffSet = offset;
      MaxAnzahl = 1;
      Anzahl = 1;
      LaengeFr = 0;
      Zeile = zeile;
      // Fields are registered into this helper in column order, and that order also decides the
      // order in which the setters run later.
      var cFeldHelper = new CFeld(Zeile, OffSet);

      // Any version string other than 07 to 10, including null, falls through to the default
      // 203-character layout.
      switch (dslwVersion)
      {
        case "08":
        case "09":
        case "10":
          // Each Feld gives first column, last column, width, data type, mandatory kind, name and
          // setter; for example ENDE-BV-ZUM spans 5..12, so its width is 12 - 5 + 1 = 8. The
          // fourteen fields run without gaps from 1 to 69, so the last one ends at Laenge.
          Laenge = 69;
          FrDaten = new List<DBFRFR>();
          cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
          cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ENDE-BV-ZUM", SetEndeBeschaeftigung));
          cFeldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FREIST-VOM", SetFreistellungVon));
          cFeldHelper.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FREIST-BIS", SetFreistellungBis));
          cFeldHelper.Add(new CFeld.Feld(29, 29, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VAE-ERSTTAG", SetArbeitEntgeltBeiFreistellung));
          // TAGE and the two fields after it also appear in the 07 layout, at columns 5..6, 7 and
          // 8..9.
          cFeldHelper.Add(new CFeld.Feld(30, 31, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TAGE", SetAnzahlTage));
          cFeldHelper.Add(new CFeld.Feld(32, 32, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KEINEFREIST", SetAnspruch));
          cFeldHelper.Add(new CFeld.Feld(33, 34, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGRZFREIST", SetBegrenztTage));
          cFeldHelper.Add(new CFeld.Feld(35, 42, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEZFREIST-VOM", SetFreiKindVon));
          cFeldHelper.Add(new CFeld.Feld(43, 50, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEZFREIST-BIS", SetFreiKindBis));
          cFeldHelper.Add(new CFeld.Feld(51, 52, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEZFREIST-JAHR", SetAnzahlBezFreistellung));
          cFeldHelper.Add(new CFeld.Feld(53, 60, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FREISTBRUTTO", SetFreistellungBrutto));
          cFeldHelper.Add(new CFeld.Feld(61, 68, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FREISTNETTO", SetFreistellungNetto));
          cFeldHelper.Add(new CFeld.Feld(69, 69, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "FREISTEZ", SetBeitrPflEinmalZahlung));
          break;
        case "07":
          // Only this layout has FREISTELLUNG-TAGE, whose setter parses an int into AnzahlFr and
          // so decides how many DBFRFR sub-records are read after the fixed part.
          Laenge = 11;
          FrDaten = new List<DBFRFR>();
          cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
          cFeldHelper.Add(new CFeld.Feld(5, 6, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TAGE", SetAnzahlTage));
          cFeldHelper.Add(new CFeld.Feld(7, 7, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KEIFR", SetAnspruch));
          cFeldHelper.Add(new CFeld.Feld(8, 9, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGFR", SetBegrenztTage));
          cFeldHelper.Add(new CFeld.Feld(10, 11, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FREISTELLUNG-TAGE", SetAnzahlFr));
          break;
        default:
          // Default layout: KE, then twenty 8-digit day values where TGn starts at 5 + 8 * (n -
          // 1), so TG20 covers 157..164; then two begin/end/days groups at 165..182 and 183..200,
          // then KEIFR at 201 and BEGFR at 202..203.
          Laenge = 203;
          cFeldHelper.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
          cFeldHelper.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG1", SetFreistellTag1));
          cFeldHelper.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG2", SetFreistellTag2));
          cFeldHelper.Add(new CFeld.Feld(21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG3", SetFreistellTag3));
          cFeldHelper.Add(new CFeld.Feld(29, 36, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG4", SetFreistellTag4));
          cFeldHelper.Add(new CFeld.Feld(37, 44, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG5", SetFreistellTag5));
          cFeldHelper.Add(new CFeld.Feld(45, 52, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG6", SetFreistellTag6));
          cFeldHelper.Add(new CFeld.Feld(53, 60, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG7", SetFreistellTag7));
          cFeldHelper.Add(new CFeld.Feld(61, 68, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG8", SetFreistellTag8));
          cFeldHelper.Add(new CFeld.Feld(69, 76, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG9", SetFreistellTag9));
          cFeldHelper.Add(new CFeld.Feld(77, 84, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG10", SetFreistellTag10));
          cFeldHelper.Add(new CFeld.Feld(85, 92, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG11", SetFreistellTag11));
          cFeldHelper.Add(new CFeld.Feld(93, 100, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG12", SetFreistellTag12));
          cFeldHelper.Add(new CFeld.Feld(101, 108, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG13", SetFreistellTag13));
          cFeldHelper.Add(new CFeld.Feld(109, 116, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG14", SetFreistellTag14));
          cFeldHelper.Add(new CFeld.Feld(117, 124, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG15", SetFreistellTag15));
          cFeldHelper.Add(new CFeld.Feld(125, 132, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG16", SetFreistellTag16));
          cFeldHelper.Add(new CFeld.Feld(133, 140, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG17", SetFreistellTag17));
          cFeldHelper.Add(new CFeld.Feld(141, 148, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG18", SetFreistellTag18));
          cFeldHelper.Add(new CFeld.Feld(149, 156, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG19", SetFreistellTag19));
          cFeldHelper.Add(new CFeld.Feld(157, 164, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "TG20", SetFreistellTag20));
          cFeldHelper.Add(new CFeld.Feld(165, 172, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FRBG1", SetBeginn1));
          cFeldHelper.Add(new CFeld.Feld(173, 180, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FREN1", SetEnde1));
          cFeldHelper.Add(new CFeld.Feld(181, 182, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FRTG1", SetTage1));
          cFeldHelper.Add(new CFeld.Feld(183, 190, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FRBG2", SetBeginn2));
          cFeldHelper.Add(new CFeld.Feld(191, 198, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FREN2", SetEnde2));
          cFeldHelper.Add(new CFeld.Feld(199, 200, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "FRTG2", SetTage2));
          cFeldHelper.Add(new CFeld.Feld(201, 201, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KEIFR", SetAnspruch));
          cFeldHelper.Add(new CFeld.Feld(202, 203, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "BEGFR", SetBegrenztTage));
          break;
      }

      // Rejects a line shorter than the chosen layout before any field is read; for example, a
      // 60-character line under version 09 (Laenge 69) throws here.
      if (Zeile.Length < Laenge)
      {
        throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
      }
      // Checks the field table itself: the last registered field must end at Laenge (69, 11 or
      // 203), so changing a field without updating Laenge, or the reverse, throws here.
      if (Laenge != cFeldHelper.Felder[cFeldHelper.Felder.Count - 1].StelleBis)
      {
        throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
      }

      // Must be assigned before the loop, because every setter reads through CFeldHelper;
      // assigning it afterwards would leave the setters without the helper.
      CFeldHelper = cFeldHelper;
      foreach (var feld in cFeldHelper.Felder)
      {
        // Each setter is called with its own field name and index 0, since the fixed part occurs
        // once; the setter then looks the value up again by that name.
        feld.Setter(feld.Name, 0);
        // KennungKorrekt is checked after every setter; once it reads false, the remaining fields
        // are not read and their properties keep their defaults.
        if (!KennungKorrekt)
        {
          break;
        }
      }
      // Runs only while the identifier is accepted and AnzahlFr is above 0, which can happen only
      // in the 07 layout because nothing else sets AnzahlFr.
      for (int i = 0; i < AnzahlFr && KennungKorrekt; i++)
      {
        // Each sub-record gets the whole line, the position right after this record's fixed part
        // and its running index; with OffSet 0 and AnzahlFr 3 in layout 07, three entries start at
        // 11 with indexes 0, 1 and 2.
        var aFR = new DBFRFR(Zeile, OffSet + Laenge, i);
        FrDaten.Add(aFR);
        // Adds each sub-record's own Laenge, so after the loop LaengeFr holds their total.
        LaengeFr = LaengeFr + aFR.Laenge;

      }
    }

    #endregion

    #region  Set-Methoden für den Getter

    /// <summary>
    /// Every setter has the (name, index) signature that the Feld entries expect and copies the
    /// field's text from CFeldHelper into its property; this one and the nine that follow are bound
    /// only in the 08 to 10 layout.
    /// </summary>
    private void SetEndeBeschaeftigung(string name, int index)
    {
      EndeBeschaeftigung = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellungVon(string name, int index)
    {
      FreistellungVon = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellungBis(string name, int index)
    {
      FreistellungBis = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetArbeitEntgeltBeiFreistellung(string name, int index)
    {
      ArbeitEntgeltBeiFreistellung = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreiKindVon(string name, int index)
    {
      FreiKindVon = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreiKindBis(string name, int index)
    {
      FreiKindBis = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetAnzahlBezFreistellung(string name, int index)
    {
      AnzahlBezFreistellung = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellungBrutto(string name, int index)
    {
      FreistellungBrutto = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellungNetto(string name, int index)
    {
      FreistellungNetto = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetBeitrPflEinmalZahlung(string name, int index)
    {
      BeitrPflEinmalZahlung = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// SetFreistellTag1 through SetFreistellTag20 are bound only in the default layout, to TG1
    /// through TG20 in that order.
    /// </summary>
    private void SetFreistellTag1(string name, int index)
    {
      FreistellTag1 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag2(string name, int index)
    {
      FreistellTag2 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag3(string name, int index)
    {
      FreistellTag3 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag4(string name, int index)
    {
      FreistellTag4 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag5(string name, int index)
    {
      FreistellTag5 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag6(string name, int index)
    {
      FreistellTag6 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag7(string name, int index)
    {
      FreistellTag7 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag8(string name, int index)
    {
      FreistellTag8 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag9(string name, int index)
    {
      FreistellTag9 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag10(string name, int index)
    {
      FreistellTag10 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag11(string name, int index)
    {
      FreistellTag11 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag12(string name, int index)
    {
      FreistellTag12 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag13(string name, int index)
    {
      FreistellTag13 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag14(string name, int index)
    {
      FreistellTag14 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag15(string name, int index)
    {
      FreistellTag15 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag16(string name, int index)
    {
      FreistellTag16 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag17(string name, int index)
    {
      FreistellTag17 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag18(string name, int index)
    {
      FreistellTag18 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag19(string name, int index)
    {
      FreistellTag19 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellTag20(string name, int index)
    {
      FreistellTag20 = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// The six setters for the two begin/end/days groups are bound only in the default layout, to
    /// FRBG1 through FRTG2.
    /// </summary>
    private void SetBeginn1(string name, int index)
    {
      Beginn1 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetEnde1(string name, int index)
    {
      Ende1 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetTage1(string name, int index)
    {
      Tage1 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetBeginn2(string name, int index)
    {
      Beginn2 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetEnde2(string name, int index)
    {
      Ende2 = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetTage2(string name, int index)
    {
      Tage2 = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Bound in all three layouts, to KEINEFREIST for 08 to 10 and to KEIFR otherwise.
    /// </summary>
    private void SetAnspruch(string name, int index)
    {
      Anspruch = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Bound in all three layouts, to BEGRZFREIST for 08 to 10 and to BEGFR otherwise.
    /// </summary>
    private void SetBegrenztTage(string name, int index)
    {
      BegrenztTage = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Bound to TAGE in the 08 to 10 and the 07 layouts; the default layout has no such field.
    /// </summary>
    private void SetAnzahlTage(string name, int index)
    {
      AnzahlTage = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// The only setter that reads through GetFieldValueToInt instead of as text, because its value
    /// is the loop count for the sub-records in the constructor.
    /// </summary>
    private void SetAnzahlFr(string name, int index)
    {
      AnzahlFr = CFeldHelper.GetFieldValueToInt(name, index);
    }
    #endregion
  }
}
