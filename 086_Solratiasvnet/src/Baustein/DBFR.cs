/*
 * Parses and rebuilds the fixed-width DBFR block of a delivery line, whose field layout depends on
 * the DSLW version string. SetFelder picks the block length and the list of Feld entries for a
 * version; each entry gives positions, data type, kind, a setter method and the property's current
 * value. The reading constructor builds that layout, stores it in CFeldHelper, then calls each
 * setter, which copies its field text from the line into a property. If the layout carries a
 * repeat count, one DBFRFR per repetition is read after the block. ToString(string) rebuilds the
 * layout from the current property values and joins the formatted fields and the DBFRFR texts.
 */
using Solratia.svnet.BausteinSub;
using Solratia.svnet.Feld;
using System;
using System.Collections.Generic;
using System.Text;
using static Solratia.svnet.Feld.CFeld;

namespace Solratia.svnet.Baustein
{
  using Feld = Solratia.svnet.Feld.CFeld.Feld;

  /// <summary>
  /// Klasse Baustein DBFR
  /// </summary>
  public class DBFR : BausteinGemeinsam
  {
    #region Constructor
    /// <summary>
    /// Standard-Konstruktor
    /// </summary>
    public DBFR()
    {
      // A block made this way holds no parsed text; callers fill the properties and FrDaten before
      // calling ToString. FrDaten starts empty, so the sub-block loop in ToString adds nothing
      // until entries are added.
      SteinTyp = BauSteinTyp.DBFR;
      FrDaten = new List<DBFRFR>();
    }
    #endregion

    #region Konstruktor zum Einlesen
    /// <summary>
    /// Constructor zum Einlesen eines Bausteins aus einer Zeichenfolge
    /// </summary>
    /// <param name="zeile">Zeichenfolge, die DBFR aus einer Datenlieferung enthält</param>
    /// <param name="offset">Offset, ab dem die Informationen für den DBFR beginnen</param>
    /// <param name="dslwVersion">Version des DSLW</param>
    /// <exception cref="ArgumentException">Der Puffer darf nicht leer sein bzw. muss mindestens {0} Zeichen enthalten!</exception>
    /// <exception cref="ArgumentException">Die Länge des {0} ist falsch definiert</exception>
    public DBFR(string zeile, int offset, string dslwVersion)
    {
      // SteinTyp is set before the null check because the error message names the block through
      // GetSteinTyp(SteinTyp).
      SteinTyp = BauSteinTyp.DBFR;
      if (String.IsNullOrEmpty(zeile))
      {
        // A null or empty line is rejected before any state is set, so no field lookup ever runs
        // against it.
        throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      }
      // The block occurs once, since MaxAnzahl and Anzahl are 1, so every setter below is called
      // with index 0. LaengeFr starts at 0 and grows by each sub-block's length.
      OffSet = offset;
      MaxAnzahl = 1;
      Anzahl = 1;
      LaengeFr = 0;
      Zeile = zeile;
      FrDaten = new List<DBFRFR>();
      // SetFelder must run before the length checks because it is the step that sets Laenge for
      // the given version.
      var felder = SetFelder(dslwVersion);

      //Prüfung ob Baustein komplett im Puffer vorhanden ist
      if (Zeile.Length < Laenge)
      {
        // Rejects a line shorter than the version's block length, e.g. fewer than 69 characters
        // for versions 08 to 11, 11 for version 07 or 203 for the default layout.
        throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
      }
      //Prüfung Meldungslänge mit DesignRecord
      if (Laenge != felder.Felder[felder.Felder.Count - 1].StelleBis)
      {
        // Guards against a layout whose last field does not end exactly at Laenge; for version 07
        // the last field FREISTELLUNG-TAGE ends at position 11, matching Laenge 11, and the other
        // two layouts end at 69 and 203 as well.
        throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
      }
      // The setters read through base.CFeldHelper, so it has to be assigned before the loop below
      // calls any of them.
      CFeldHelper = felder;
      //Innerhalb des Baustein die einzelnen Felder einlesen und OffSet
      foreach (Feld f in felder.Felder)
      {
        // Setter is the method bound to the field in SetFelder, e.g. SetKennung for KE, and index
        // 0 selects the single occurrence. The loop stops after the first setter that leaves
        // KennungKorrekt false, so the remaining fields keep their defaults when the identifier
        // does not match.
        f.Setter(f.Name, 0);
        if (!KennungKorrekt)
          break;//Abbruch der weiteren Felder ->Baustein nicht enthalten
      }
      //Wenn Kennung korrekt ist, dann die Felder des Bausteins für die einzelnen Freistellungseinheiten einlesen
      if (KennungKorrekt)
      {
        // AnzahlFr is read only by the version 07 layout, through SetAnzahlFr; for every other
        // version it stays 0 and no DBFRFR entries are created. With AnzahlFr = 3 the loop runs
        // for i = 0, 1 and 2, and it also ends early if KennungKorrekt turns false.
        for (int i = 0; i < AnzahlFr && KennungKorrekt; i++)
        {
          // Every entry gets the same start position, OffSet + Laenge, just past this block,
          // together with its running index i.
          DBFRFR fr = new DBFRFR(Zeile, (OffSet + Laenge),i);
          FrDaten.Add(fr);
          // LaengeFr accumulates the lengths of all sub-blocks read, e.g. three entries of 10
          // characters give 30.
          LaengeFr = LaengeFr + fr.Laenge;
        }
      }
    }
    #endregion Konstruktor zum Einlesen

    #region Hilfs-Methoden

    /// <summary>
    /// Hilfsmethode, um die Felder des Bausteins abhängig von der DSLW-Version sowie die Methode zum Setzen des Wertes festzulegen
    /// </summary>
    /// <returns>CFeld-Objekt</returns>
    private CFeld SetFelder(string dslwVersion)
    {
      // A new CFeld bound to Zeile and OffSet is created on every call; both the reading
      // constructor and ToString call this method, so the layout is built anew each time rather
      // than kept.
      var feld = new CFeld(Zeile, OffSet);
      // In each Feld the first two numbers are the 1-based inclusive start and end positions and
      // the third is their width, e.g. 5 to 12 is 8 characters. The last argument is the property
      // value at the moment SetFelder runs: during reading the properties of this class are still
      // unset, in ToString they hold the values to write. A null version or any string other than
      // 07 to 11 falls to the default layout.
      switch (dslwVersion)
      {
        case "11":
        case "10":
        case "09":
        case "08":
          // Versions 08 to 11 share one 69-character layout of 14 fields with no repeat count, so
          // no sub-blocks are read after it.
          Laenge = 69;
          feld.Add(new Feld(1, 4, 4, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
          feld.Add(new Feld(5, 12, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "ENDE-BV-ZUM", SetEndeBeschaeftigung, EndeBeschaeftigung));
          feld.Add(new Feld(13, 20, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "FREIST-VOM", SetFreistellungVon, FreistellungVon));
          feld.Add(new Feld(21, 28, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "FREIST-BIS", SetFreistellungBis, FreistellungBis));
          feld.Add(new Feld(29, 29, 1, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.Mussangabe, "VAE-ERSTTAG", SetArbeitEntgeltBeiFreistellung, ArbeitEntgeltBeiFreistellung));
          feld.Add(new Feld(30, 31, 2, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TAGE", SetAnzahlTage, AnzahlTage));
          feld.Add(new Feld(32, 32, 1, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "KEINEFREIST", SetAnspruch, Anspruch));
          feld.Add(new Feld(33, 34, 2, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "BEGRZFREIST", SetBegrenztTage, BegrenztTage));
          feld.Add(new Feld(35, 42, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "BEZFREIST-VOM", SetFreiKindVon, FreiKindVon));
          feld.Add(new Feld(43, 50, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "BEZFREIST-BIS", SetFreiKindBis, FreiKindBis));
          feld.Add(new Feld(51, 52, 2, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "BEZFREIST-JAHR", SetAnzahlBezFreistellung, AnzahlBezFreistellung));
          feld.Add(new Feld(53, 60, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "FREISTBRUTTO", SetFreistellungBrutto, FreistellungBrutto));
          feld.Add(new Feld(61, 68, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "FREISTNETTO", SetFreistellungNetto, FreistellungNetto));
          feld.Add(new Feld(69, 69, 1, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.Mussangabe, "FREISTEZ", SetBeitrPflEinmalZahlung, BeitrPflEinmalZahlung));
          break;
        case "07":
          // Version 07 uses an 11-character layout of five fields; its last field gives the number
          // of DBFRFR sub-blocks read after the block.
          Laenge = 11;
          feld.Add(new Feld(1, 4, 4, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
          feld.Add(new Feld(5, 6, 2, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TAGE", SetAnzahlTage, AnzahlTage));
          feld.Add(new Feld(7, 7, 1, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "KEIFR", SetAnspruch, Anspruch));
          feld.Add(new Feld(8, 9, 2, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "BEGFR", SetBegrenztTage, BegrenztTage));
          feld.Add(new Feld(10, 11, 2, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "FREISTELLUNG-TAGE", SetAnzahlFr, AnzahlFr));
          break;
        default:
          // The default layout is 203 characters: after KE come twenty eight-character day fields
          // at positions 5 to 164, two groups of begin, end and day count at 165 to 200, then
          // KEIFR at 201 and BEGFR at 202 to 203.
          Laenge = 203;
          feld.Add(new Feld(1, 4, 4, Feld.DatenTyp.AlphaNumerisch, Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
          feld.Add(new Feld(5, 12, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG1", SetFreistellTag1, FreistellTag1));
          feld.Add(new Feld(13, 20, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG2", SetFreistellTag2, FreistellTag2));
          feld.Add(new Feld(21, 28, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG3", SetFreistellTag3, FreistellTag3));
          feld.Add(new Feld(29, 36, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG4", SetFreistellTag4, FreistellTag4));
          feld.Add(new Feld(37, 44, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG5", SetFreistellTag5, FreistellTag5));
          feld.Add(new Feld(45, 52, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG6", SetFreistellTag6, FreistellTag6));
          feld.Add(new Feld(53, 60, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG7", SetFreistellTag7, FreistellTag7));
          feld.Add(new Feld(61, 68, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG8", SetFreistellTag8, FreistellTag8));
          feld.Add(new Feld(69, 76, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG9", SetFreistellTag9, FreistellTag9));
          feld.Add(new Feld(77, 84, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG10", SetFreistellTag10, FreistellTag10));
          feld.Add(new Feld(85, 92, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG11", SetFreistellTag11, FreistellTag11));
          feld.Add(new Feld(93, 100, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG12", SetFreistellTag12, FreistellTag12));
          feld.Add(new Feld(101, 108, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG13", SetFreistellTag13, FreistellTag13));
          feld.Add(new Feld(109, 116, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG14", SetFreistellTag14, FreistellTag14));
          feld.Add(new Feld(117, 124, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG15", SetFreistellTag15, FreistellTag15));
          feld.Add(new Feld(125, 132, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG16", SetFreistellTag16, FreistellTag16));
          feld.Add(new Feld(133, 140, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG17", SetFreistellTag17, FreistellTag17));
          feld.Add(new Feld(141, 148, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG18", SetFreistellTag18, FreistellTag18));
          feld.Add(new Feld(149, 156, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG19", SetFreistellTag19, FreistellTag19));
          feld.Add(new Feld(157, 164, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "TG20", SetFreistellTag20, FreistellTag20));
          feld.Add(new Feld(165, 172, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "FRBG1", SetBeginn1, Beginn1));
          feld.Add(new Feld(173, 180, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "FREN1", SetEnde1, Ende1));
          feld.Add(new Feld(181, 182, 2, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "FRTG1", SetTage1, Tage1));
          feld.Add(new Feld(183, 190, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "FRBG2", SetBeginn2, Beginn2));
          feld.Add(new Feld(191, 198, 8, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "FREN2", SetEnde2, Ende2));
          feld.Add(new Feld(199, 200, 2, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "FRTG2", SetTage2, Tage2));
          feld.Add(new Feld(201, 201, 1, Feld.DatenTyp.Numerisch, Feld.ArtTyp.Mussangabe, "KEIFR", SetAnspruch, Anspruch));
          feld.Add(new Feld(202, 203, 2, Feld.DatenTyp.Numerisch, Feld.ArtTyp.MussangabeBedingungen, "BEGFR", SetBegrenztTage, BegrenztTage));
          break;
      }
      return feld;
    }

    /// <summary>
    /// Each setter copies the text of the named field at the given occurrence from the line held by
    /// CFeldHelper into its property; the name passed in is the one registered for that field in
    /// SetFelder.
    /// </summary>
    private void SetEndeBeschaeftigung(string name, int index)
    {
      EndeBeschaeftigung = base.CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetFreistellungVon(string name, int index)
    {
      FreistellungVon = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellungBis(string name, int index)
    {
      FreistellungBis = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetArbeitEntgeltBeiFreistellung(string name, int index)
    {
      ArbeitEntgeltBeiFreistellung = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreiKindVon(string name, int index)
    {
      FreiKindVon = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreiKindBis(string name, int index)
    {
      FreiKindBis = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetAnzahlBezFreistellung(string name, int index)
    {
      AnzahlBezFreistellung = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellungBrutto(string name, int index)
    {
      FreistellungBrutto = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellungNetto(string name, int index)
    {
      FreistellungNetto = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetBeitrPflEinmalZahlung(string name, int index)
    {
      BeitrPflEinmalZahlung = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    /// <summary>
    /// SetFreistellTag1 to SetFreistellTag20 fill the twenty day fields TG1 to TG20, which appear
    /// only in the default layout.
    /// </summary>
    private void SetFreistellTag1(string name, int index)
    {
      FreistellTag1 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag2(string name, int index)
    {
      FreistellTag2 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag3(string name, int index)
    {
      FreistellTag3 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag4(string name, int index)
    {
      FreistellTag4 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag5(string name, int index)
    {
      FreistellTag5 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag6(string name, int index)
    {
      FreistellTag6 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag7(string name, int index)
    {
      FreistellTag7 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag8(string name, int index)
    {
      FreistellTag8 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag9(string name, int index)
    {
      FreistellTag9 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag10(string name, int index)
    {
      FreistellTag10 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag11(string name, int index)
    {
      FreistellTag11 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag12(string name, int index)
    {
      FreistellTag12 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag13(string name, int index)
    {
      FreistellTag13 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag14(string name, int index)
    {
      FreistellTag14 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag15(string name, int index)
    {
      FreistellTag15 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag16(string name, int index)
    {
      FreistellTag16 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag17(string name, int index)
    {
      FreistellTag17 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag18(string name, int index)
    {
      FreistellTag18 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag19(string name, int index)
    {
      FreistellTag19 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetFreistellTag20(string name, int index)
    {
      FreistellTag20 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    /// <summary>
    /// Beginn, Ende and Tage for groups 1 and 2 belong only to the default layout and are
    /// conditional fields there.
    /// </summary>
    private void SetBeginn1(string name, int index)
    {
      Beginn1 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetEnde1(string name, int index)
    {
      Ende1 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetTage1(string name, int index)
    {
      Tage1 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetBeginn2(string name, int index)
    {
      Beginn2 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetEnde2(string name, int index)
    {
      Ende2 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetTage2(string name, int index)
    {
      Tage2 = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    /// <summary>
    /// SetAnspruch and SetBegrenztTage are bound in all three layouts, under the names KEINEFREIST
    /// and BEGRZFREIST for versions 08 to 11 and KEIFR and BEGFR otherwise.
    /// </summary>
    private void SetAnspruch(string name, int index)
    {
      Anspruch = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetBegrenztTage(string name, int index)
    {
      BegrenztTage = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    /// <summary>
    /// AnzahlTage is bound in the version 07 and 08 to 11 layouts but not in the default one.
    /// </summary>
    private void SetAnzahlTage(string name, int index)
    {
      AnzahlTage = base.CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetAnzahlFr(string name, int index)
    {
      // Unlike the other setters this one reads an int, because the count drives the sub-block
      // loop in the reading constructor.
      AnzahlFr = base.CFeldHelper.GetFieldValueToInt(name, index);
    }
    #endregion

    #region Eigenschaften

    /// <summary>
    /// Field values are held as the strings returned by GetFieldValueToString, so dates and amounts
    /// stay text here.
    /// </summary>
    public string EndeBeschaeftigung { get; set; }
    public string FreistellungVon { get; set; }
    public string FreistellungBis { get; set; }
    public string ArbeitEntgeltBeiFreistellung { get; set; }
    public string FreiKindVon { get; set; }
    public string FreiKindBis { get; set; }
    public string AnzahlBezFreistellung { get; set; }
    public string FreistellungBrutto { get; set; }
    public string FreistellungNetto { get; set; }
    public string BeitrPflEinmalZahlung { get; set; }
    public string FreistellTag1 { get; set; }
    public string FreistellTag2 { get; set; }
    public string FreistellTag3 { get; set; }
    public string FreistellTag4 { get; set; }
    public string FreistellTag5 { get; set; }
    public string FreistellTag6 { get; set; }
    public string FreistellTag7 { get; set; }
    public string FreistellTag8 { get; set; }
    public string FreistellTag9 { get; set; }
    public string FreistellTag10 { get; set; }
    public string FreistellTag11 { get; set; }
    public string FreistellTag12 { get; set; }
    public string FreistellTag13 { get; set; }
    public string FreistellTag14 { get; set; }
    public string FreistellTag15 { get; set; }
    public string FreistellTag16 { get; set; }
    public string FreistellTag17 { get; set; }
    public string FreistellTag18 { get; set; }
    public string FreistellTag19 { get; set; }
    public string FreistellTag20 { get; set; }
    public string Beginn1 { get; set; }
    public string Ende1 { get; set; }
    public string Tage1 { get; set; }
    public string Beginn2 { get; set; }
    public string Ende2 { get; set; }
    public string Tage2 { get; set; }
    public string Anspruch { get; set; }
    public string BegrenztTage { get; set; }
    public string AnzahlTage { get; set; }
    /// <summary>
    /// Only the version 07 layout fills this count; it stays 0 otherwise.
    /// </summary>
    public int AnzahlFr { get; set; }
    /// <summary>
    /// FrDaten is a public field rather than a property; it holds the sub-blocks in the order read,
    /// and ToString writes them after the block text.
    /// </summary>
    public List<DBFRFR> FrDaten;
    /// <summary>
    /// Set only by the reading constructor; a block made with the default constructor keeps 0.
    /// </summary>
    public int LaengeFr { get; set; }

    #endregion Eigenschaften

    #region Methoden

    /// <summary>
    /// Gibt die Zeichenfolge des Bausteins (gemäß "SetFelder") zurück
    /// </summary>
    /// <param name="versionsNr">verwendetete Version</param>
    /// <returns>Zeichenfolge des Bausteins</returns>
    public string ToString(string versionsNr)
    {
      // Kennung is set from SteinTyp before SetFelder runs, so the value captured for the KE field
      // is the block's identifier rather than whatever was read or left unset.
      Kennung = GetSteinTyp(base.SteinTyp);
      // The layout here follows versionsNr, independent of the version used for reading, so a
      // block read with one version can be written in another version's layout, and only the
      // fields of that layout are written.
      var feld = SetFelder(versionsNr);
      StringBuilder builder = new StringBuilder(string.Empty);
      foreach (Feld f in feld.Felder)
      {
        // GetFieldValue formats each field from its definition and the value captured in
        // SetFelder; the pieces are appended in layout order, so the output follows the positions
        // of the chosen version.
        builder.Append(feld.GetFieldValue(f.Name, f.FieldValue));
      }
      foreach (DBFRFR fr in FrDaten)
      {
        // Sub-blocks follow the block text and are written with their own parameterless ToString,
        // which receives no version number.
        builder.Append(fr.ToString());
      }
      return builder.ToString();
    }
    #endregion
  }
}
