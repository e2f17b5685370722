using System;

namespace SOLRATIA.svnet.Baustein
{
  // DSNSATZ: DBID (Aktenzeichen)
  /// <summary> Dieser Datenbaustein enthält die Aktenzeichen des SV-Trägers und des Verursachers </summary>
  /// <remarks>
  /// Versionen:
  /// 91 GL   30.01.1991
  /// 92 GL   01.07.1992
  /// 93 GL   01.07.1993
  /// 94 GL   01.01.1994
  /// 95 GL   02.07.1995
  /// 96 GL   01.01.1996 (ReleaseVersion 1.* )
  /// 97 GL   09.01.1997
  /// 98 GL   15.01.1998
  /// 99 GL   14.01.1999
  /// 99 RL   07.04.1999 (ReleaseVersion 2.* )
  /// 2000 GL 13.01.2000
  /// 00 RL   07.07.2000 (ReleaseVersion 3.* )
  /// 2001 GL 19.01.2001
  /// 01 RL   01.07.2001 (ReleaseVersion 4.* )
  /// 2002 GL 18.01.2002
  /// 02 RL   01.07.2002 (ReleaseVersion 5.*)
  /// 2003 GL 16.01.2003
  /// 03 RL   01.07.2003 (ReleaseVersion 6.*)
  /// 2004 GL 16.01.2004
  /// 04 RL   01.07.2004 (ReleaseVersion 7.*)
  /// 2005 GL 14.01.2005
  /// 05 RL   01.07.2005 (ReleaseVersion 8.*)
  /// 2006 GL 13.01.2006
  /// 06 RL   01.07.2006 (ReleaseVersion 9.*)
  /// 2007 GL 12.01.2007
  /// 07 RL   01.07.2007 (ReleaseVersion 10.*)
  /// 2008 GL 11.01.2008
  /// 08 RL   01.07.2008 (ReleaseVersion 11.*)
  /// 2009 GL 13.01.2009
  /// 09 RL   01.07.2009 (ReleaseVersion 12.*)
  /// 2010 GL 04.01.2010
  /// 10 RL   01.01.2010 RL13.*)
  /// 2011 GL 26.01.2011
  /// 11 RL   01.01.2011 RL14.*)
  /// 2012 GL 26.01.2012
  /// 12 RL   01.01.2012 RL15.*)
  /// 2013 GL 30.01.2013
  /// 13 RL   01.01.2013 Release 16.*)
  /// 2014 GL 07.01.2014
  /// 14 RL   01.01.2014 Release 17.*)
  /// 2015 GL 12.01.2015
  /// 15 RL   01.01.2015 Release 18.*)
  /// 2016 GL 07.12.2015 
  /// 16 RL   01.01.2016 Release 19.*)
  /// </remarks>
  public class DBID : BausteinGemeinsam
  {
    // Von DBID wird immer nur ein Datenbaustein dieses Typs in einem Datensatz benötigt.
    public DBID(string zeile, int offset)
    {
      // SteinTyp must be set before the identifier is checked, because SetKennung compares the
      // field against GetSteinTyp(SteinTyp), which gives "DBID".
      SteinTyp = BauSteinTyp.DBID;

      if (string.IsNullOrEmpty(zeile)) throw new ArgumentException(string.Format("Der Puffer f\x00fcr den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

      // 44 = 4 identifier characters plus two 20-character case reference numbers.
      Laenge = 44;

      OffSet = offset;

      MaxAnzahl = 1;
      Anzahl = 1;

      Zeile = zeile;

      var cfeld = new Feld.CFeld(Zeile, OffSet)
      {
        new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung),
        new Feld.CFeld.Feld(5, 24, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "AKSZ", SetAktenzeichenSv),
        new Feld.CFeld.Feld(25, 44, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "AKVU", SetAktenzeichenVerursacher)
      };

      // Measured against the whole line rather than offset plus 44, so a block near the end of a
      // short line is not caught here.
      if (Zeile.Length < Laenge) throw new ArgumentException(string.Format("Der Puffer f\x00fcr den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

      // Laenge must match the end position of the last field, which is 44.
      if (Laenge != cfeld.Felder[cfeld.Felder.Count - 1].StelleBis) throw new ArgumentException(string.Format("Die L\x00e4nge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

      CFeldHelper = cfeld;

      // ReSharper disable once UnusedVariable
      // ReSharper disable once RedundantAssignment
      foreach (var f in cfeld.Felder)
      {
        // Da der CFeld-Tokenizer auf die Kennung prüft, muss die Kennung des Sub-Strings zuerst geprüft werden
        f.Setter(f.Name, 0);
        // Stops before the two case reference numbers are read if the identifier was not "DBID";
        // SetKennung normally throws first.
        if (!KennungKorrekt) return;
      }
    }

    /// <summary>
    /// AKSZ and AKVU are marked as Pflichtangabe rather than Mussangabe, so whether they may be
    /// blank depends on CFeld.
    /// </summary>
    private void SetAktenzeichenSv(string name, int index) { AktenzeichenSv = CFeldHelper.GetFieldValueToString(name, index); }
    public string AktenzeichenSv { get; private set; }
    private void SetAktenzeichenVerursacher(string name, int index) { AktenzeichenVerursacher = CFeldHelper.GetFieldValueToString(name, index); }
    public string AktenzeichenVerursacher { get; private set; }
  }
}
