using System;

namespace SOLRATIA.svnet.Baustein
{
  // DSNSATZ: DBEEDSLW (Daten Entgeltersatzleistungen)

  /// <summary>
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
  /// 10 RL   01.01.2010 Release 13.*)
  /// 2011 GL 26.01.2011
  /// 11 RL   01.01.2011 Release 14.*)
  /// 2012 GL 26.01.2012
  /// 12 RL   01.01.2012 Release 15.*)
  /// 2013 GL 30.01.2013
  /// 13 RL   01.01.2013 Release 16.*)
  /// 2014 GL 07.01.2014
  /// 14 RL   01.01.2014 Release 17.*)
  /// 2015 GL 12.01.2015
  /// 15 RL   01.01.2015 Release 18.*)
  /// 2016 GL 07.12.2015 
  /// 16 RL   01.01.2016 Release 19.*)
  /// </summary>
  public class DBEEDSLW : BausteinGemeinsam
  {
    /// <summary>
    /// offset is where this block starts inside the line; field positions 1 to 30 are relative to
    /// it, so the block covers offset+1 to offset+30.
    /// </summary>
    public DBEEDSLW(string zeile, int offset)
    {
      SteinTyp = BauSteinTyp.DBEEDSLW;

      // Only null or empty is rejected here; a short line is caught by the length check below.
      if (string.IsNullOrEmpty(zeile)) throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp(SteinTyp)));

      Laenge = 30;

      OffSet = offset;

      MaxAnzahl = 1;
      // This block occurs exactly once per record, so both the maximum and the actual count are
      // fixed at 1.
      Anzahl = 1;

      Zeile = zeile;

      // EEL-ENDE is required only under conditions, while the other fields are always required;
      // how that is enforced is up to CFeld.
      var cfeld = new Feld.CFeld(Zeile, OffSet)
      {
        new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung),
        new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "EEL-ABAG", SetBeginnEelArbeitgeber),
        new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "EEL-ABSV", SetBeginnEelSvTraeger),
        new Feld.CFeld.Feld(21, 28, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "EEL-ENDE", SetEndeEel),
        new Feld.CFeld.Feld(29, 30, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "EEL-ENDEGRUND", SetGrundEndeEel)
      };

      // The check compares the whole line with 30, not offset plus 30, so a line long enough
      // overall can still be too short for a block that starts late.
      if (Zeile.Length < Laenge) throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));

      // The last field must end at Laenge; widening a field without updating Laenge makes every
      // construction throw.
      if (Laenge != cfeld.Felder[cfeld.Felder.Count - 1].StelleBis) throw new ArgumentException(string.Format("Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp(SteinTyp)));

      CFeldHelper = cfeld;

      // ReSharper disable once UnusedVariable
      // ReSharper disable once RedundantAssignment
      foreach (var f in cfeld.Felder)
      {
        // Da der CFeld-Tokenizer auf die Kennung prüft, muss die Kennung des Sub-Strings zuerst geprüft werden
        f.Setter(f.Name, 0);
        // Stops after the identifier field if it did not match; SetKennung already throws in that
        // case, so this only takes effect if that throw is ever removed.
        if (!KennungKorrekt) return;
      }
    }

    /// <summary>
    /// Dates are kept as the raw eight-character strings from the record, with no date parsing.
    /// </summary>
    private void SetBeginnEelArbeitgeber(string name, int index) { BeginnEelArbeitgeber = CFeldHelper.GetFieldValueToString(name, index); }
    public string BeginnEelArbeitgeber { get; private set; }
    private void SetBeginnEelSvTraeger(string name, int index) { BeginnEelSvTraeger = CFeldHelper.GetFieldValueToString(name, index); }
    public string BeginnEelSvTraeger { get; private set; }
    private void SetEndeEel(string name, int index) { EndeEel = CFeldHelper.GetFieldValueToString(name, index); }
    public string EndeEel { get; private set; }
    private void SetGrundEndeEel(string name, int index) { GrundEndeEel = CFeldHelper.GetFieldValueToString(name, index); }
    public string GrundEndeEel { get; private set; }
  }
}
