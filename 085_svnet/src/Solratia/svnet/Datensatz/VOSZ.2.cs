using System;
 
namespace SOLRATIA.svnet.Datensatz
{

  // DSNSATZ: VOSZ (Vorsatz)
  // Verwendet in Verfahren:
  // - SU-Erstattung an Arbeitgeber
  // - SU-Erstattung an Bund und Laender
  // - Forderungsangemeldungen UV
  // - Forderungsangemeldungen SV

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
  /// 10 RL   01.01.2010 (ReleaseVersion 13.*)
  /// 2011 GL 26.01.2011
  /// 11 RL   01.01.2011 (ReleaseVersion 14.*)
  /// 2012 GL 26.01.2012
  /// 12 RL   01.01.2012 (ReleaseVersion 15.*)
  /// 2013 GL 30.01.2013
  /// 13 RL   01.01.2013 (ReleaseVersion 16.*)
  /// 2014 GL 07.01.2014
  /// 14 RL   01.01.2014 (ReleaseVersion 17.*)
  /// 2015 GL 12.01.2015
  /// 15 RL   01.01.2015 (ReleaseVersion 18.*)
  /// 2016 GL 07.12.2015 
  /// 16 RL   01.01.2016 (ReleaseVersion 19.*)
  /// </summary>
  public class VOSZ : DatensatzGemeinsam
  {
    // Der DBFE ist dann zwingend vorhanden, wenn der Folge die Eingabe des "DBFE (Darstellungs -„Formularbaustein“Felder Transferdatei) " gewählt wird 
    // und die Darstellungsinformationen nicht aus dem zugehörigen File-Formular bzw. dem PSKT-Formular (der Verarbeitungsstelle) entnommen werden sollen.   
    // Soll ein Schriftverkehr im PDF-Format ohne Archivierungsinformation(en) dargestellt werden, so kann der für die PDF-Darstellung ggf. benötigte File- 
    // Dublettenschlüssel (GLNR, TGNR, VANR, DABA, QRNR) in diesem Baustein übergeben werden.
    // Der DBFE folgt im Füllerfeld des VOSZ (nach Position 105). Alle fakultativen Felder sind für Verfahrenstechnik nicht vorgesehen.   
    public Baustein.DBFE DBFE;

    public VOSZ(string zeile)
    {
      SatzTyp = CDatensatz.DatenSatzTyp.VOSZ;

      if (string.IsNullOrEmpty(zeile)) throw new ArgumentException(string.Format("Der Puffer f\x00fcr den \"{0}\" darf nicht leer sein!", GetSatzTyp(SatzTyp)));

      MinSatzLaenge = 105;

      Zeile = zeile;

      var cfeld = new Feld.CFeld(Zeile, 0)
      {
        new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung),      // Kennung
        new Feld.CFeld.Feld(5, 9, 5, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "VFMM", SetVerfahrensmerkmal),
        new Feld.CFeld.Feld(10, 24, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender),
        new Feld.CFeld.Feld(25, 39, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger),
        new Feld.CFeld.Feld(40, 47, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung),
        new Feld.CFeld.Feld(48, 53, 6, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "DTNR", SetDateiFolgeNummer),
        new Feld.CFeld.Feld(54, 103, 50, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "NAAB", SetNameAbsender),
        new Feld.CFeld.Feld(104, 105, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr)
      };

      CFeldHelper = cfeld;

      // Die Version setzen bevor die Länge gecheckt wird, weil sonst eine falsche Länge alle Felder des Datensatzes als falsch getypt zeigt (z.B Version von spaces = 16 Byte länger)
      cfeld.Felder[cfeld.Felder.Count - 1].Setter("VERNR", 0);

      // The version field is parsed before this length check so that a wrong version is reported
      // separately; lines shorter than 105 characters still throw here.
      if (Zeile.Length < MinSatzLaenge) throw new ArgumentException(string.Format("Der Puffer f\x00fcr den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(SatzTyp), MinSatzLaenge));

      // The VERNR field ends at 105, which must equal MinSatzLaenge; if either is changed alone,
      // every header record fails here.
      if (MinSatzLaenge != cfeld.Felder[cfeld.Felder.Count - 1].StelleBis) throw new ArgumentException(string.Format("Die Mindestsatzl\x00e4nge des \"{0}\" ist falsch definiert ({1} statt {2})", GetSatzTyp(SatzTyp), MinSatzLaenge, cfeld.Felder[cfeld.Felder.Count - 1].StelleBis));

      CFeldHelper = cfeld;

      // ReSharper disable once UnusedVariable
      foreach (var f in cfeld.Felder) f.Setter(f.Name, 0);

      // The DBFE block starts in the filler after position 105; with a line of exactly 105
      // characters DbfeContainer is left at its prior value.
      if (zeile.Length > MinSatzLaenge) DbfeContainer = Zeile.Substring(MinSatzLaenge);

      // DBFE is built even when nothing followed the fixed part, leaving the handling of an empty
      // block to the DBFE constructor.
      SetDBFE(DbfeContainer);
    }

    private void SetDBFE(string dbfeZeile)
    {
      DBFE = new Baustein.DBFE(dbfeZeile);
    }

    private void SetNameAbsender(string name, int index)
    {
      // NAAB covers 50 characters, positions 54 to 103, and is taken as a string with whatever
      // padding CFeld leaves in it.
      NameAbsender = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string NameAbsender { get; private set; }
  }
}
