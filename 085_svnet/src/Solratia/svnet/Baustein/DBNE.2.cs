/*
 * Splits one fixed-width text line, starting at a given offset, into named string properties,
 * choosing the column layout from the version string passed in. Versions "03" and "02" register 15
 * fields over 100 columns and differ only at column 98, while any other value, null included,
 * registers 12 fields over 88 columns. After the layout is registered, the constructor checks the
 * line length and that the last field ends at Laenge, then stores the field table in CFeldHelper.
 * Only then does it call every field's setter in order, and each setter reads its value back
 * through CFeldHelper by field name.
 */
using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein {
  /// <summary>
  /// Members used here but not declared here, such as SteinTyp, Laenge, OffSet, Zeile, CFeldHelper,
  /// KennungKorrekt and SetKennung, are inherited from BausteinGemeinsam.
  /// </summary>
  public class DBNE : BausteinGemeinsam {

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="zeile">Puffer zum auswerten</param>
    /// <param name="offset">Offset in der Zeile</param>
    public DBNE( string zeile, int offset, string versionsNrDSNE ) {
      // SteinTyp is set before the empty check so that the exception text can already name the
      // block type through GetSteinTyp.
      SteinTyp = BauSteinTyp.DBNE;
      // A null or empty line is rejected before any field table is built, so no property is filled
      // in that case.
      if (string.IsNullOrEmpty( zeile )) {
        throw new ArgumentException( string.Format( "Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp( SteinTyp ) ) );
      } //if

      OffSet = offset;
      MaxAnzahl = 1;
      Anzahl = 1;
      Zeile = zeile;
      // The first three Feld arguments are first column, last column and width, and they agree as
      // last minus first plus one; for example, AVEND spans 5 to 12 with width 8.
      CFeld cFeld = new CFeld( Zeile, OffSet );
      // A switch on a string sends null to the default branch, so a missing version number gets
      // the 88-column layout.
      switch( versionsNrDSNE ) {
        case "03":
          // The "03" layout ends with BVUNFORTU at column 100, which is what the later last-field
          // check compares against this value.
          Laenge = 100;
          //Der Reihenfolge nach hinzufügen
          cFeld.Add( new CFeld.Feld( 1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne ) );
          // From "02" on, AVEND is a Pflichtangabe; the default layout marks the same columns as
          // Kannangabe, so the kind of a field depends on the version, not only on its name.
          cFeld.Add( new CFeld.Feld( 5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AVEND", SetArbeitsVertragEnde, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATBEG", SetMeldemonatBeginn, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATEND", SetMeldemonatEnde, BauSteinTyp.Ohne ) );
          // Columns 29 to 37 hold RESERVE1 in "02" and "03" but TTSC in the default layout, so
          // Reserve1 and TaetigkeitsSchluessel are never both filled.
          cFeld.Add( new CFeld.Feld( 29, 37, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE1", SetReserve1, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 38, 47, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGLF", SetSvBruttoLaufend, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 48, 57, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "SVBREGE", SetSvBruttoEinmal, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 58, 65, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGEBEG", SetBeginnSvBruttoEinmal, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 66, 73, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGEEND", SetEndeSvBruttoEinmal, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 74, 83, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTOLFD", SetNettoLaufend, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 84, 93, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOEINMAL", SetNettoEinmal, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 94, 97, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AZWOECH", SetArbeitszeitWoechentlich, BauSteinTyp.Ohne ) );
          // Column 98 is TTAUFENT only in "03"; "02" maps the same column to RESERVE2.
          cFeld.Add( new CFeld.Feld( 98, 98, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "TTAUFENT", SetTaetigkeitMitAufwandsentsch, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 99, 99, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVUNVFORT", SetFortdauerBeschaeftigungsverhaeltnis, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 100, 100, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVUNFORTU", SetFortdauerBeschaeftigungsverhaeltnisUnter165, BauSteinTyp.Ohne ) );
          break;
        case "02":
          // "02" uses the same 100 columns and field order as "03"; only the entry for column 98
          // differs.
          Laenge = 100;
          //Der Reihenfolge nach hinzufügen
          cFeld.Add( new CFeld.Feld( 1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AVEND", SetArbeitsVertragEnde, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATBEG", SetMeldemonatBeginn, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATEND", SetMeldemonatEnde, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 29, 37, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE1", SetReserve1, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 38, 47, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGLF", SetSvBruttoLaufend, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 48, 57, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "SVBREGE", SetSvBruttoEinmal, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 58, 65, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGEBEG", SetBeginnSvBruttoEinmal, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 66, 73, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "SVBREGEEND", SetEndeSvBruttoEinmal, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 74, 83, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "NETTOLFD", SetNettoLaufend, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 84, 93, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NETTOEINMAL", SetNettoEinmal, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 94, 97, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AZWOECH", SetArbeitszeitWoechentlich, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 98, 98, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE2", SetReserve2, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 99, 99, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVUNVFORT", SetFortdauerBeschaeftigungsverhaeltnis, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 100, 100, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BVUNFORTU", SetFortdauerBeschaeftigungsverhaeltnisUnter165, BauSteinTyp.Ohne ) );
          break;
        default:
          // The 88-column layout has no NETTOEINMAL and no BVUNFORTU, and it moves AZWOECH to
          // columns 84 to 87 and BVUNVFORT to column 88.
          Laenge = 88;
          //Der Reihenfolge nach hinzufügen
          cFeld.Add( new CFeld.Feld( 1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AVEND", SetArbeitsVertragEnde, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATBEG", SetMeldemonatBeginn, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 21, 28, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "MONATEND", SetMeldemonatEnde, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 29, 37, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "TTSC", SetTaetigkeitsSchluessel, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 38, 47, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SVBREGLF", SetSvBruttoLaufend, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 48, 57, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SVBREGE", SetSvBruttoEinmal, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 58, 65, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SVBREGEBEG", SetBeginnSvBruttoEinmal, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 66, 73, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "SVBREGEEND", SetEndeSvBruttoEinmal, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 74, 83, 10, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "NETTOLFD", SetNettoLaufend, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 84, 87, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "AZWOECH", SetArbeitszeitWoechentlich, BauSteinTyp.Ohne ) );
          cFeld.Add( new CFeld.Feld( 88, 88, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Kannangabe, "BVUNVFORT", SetFortdauerBeschaeftigungsverhaeltnis, BauSteinTyp.Ohne ) );
          break;
      }
      //Test auf minimale Laenge
      if( Zeile.Length < Laenge ) { throw new ArgumentException( string.Format( "Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp( SteinTyp ), Laenge ) ); } //if
      //Auf richtige Länge in den Felder prüfen
      if( Laenge != cFeld.Felder[ cFeld.Felder.Count - 1 ].StelleBis ) {
        // Only the end column of the last registered field is compared, so in the default branch
        // BVUNVFORT ending at 88 matches Laenge 88 and passes.
        throw new ArgumentException( string.Format( "Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp( SteinTyp ) ) );
      } //if
      // Every setter reads through CFeldHelper, so it must hold this cFeld before the loop below;
      // assigned later, the setters would read from whatever table it held before.
      CFeldHelper = cFeld;

      // Setters run in registration order, so KE, added first in every branch, is handled before
      // any other field.
      foreach( CFeld.Feld feld in cFeld.Felder ) {
        // The field passes its own Name back to its setter, and index is always 0 here.
        feld.Setter( feld.Name, 0 );
        // If KennungKorrekt is false after the KE setter, the loop stops at once and every other
        // property stays null.
        if( !KennungKorrekt ) { break; } //Werte schon nicht korrekt
      } //foreach
    }//DBNE

    #region Propertys

    /// <summary>
    /// All values are kept as the strings GetFieldValueToString returns; no numeric or date
    /// conversion happens in this class.
    /// </summary>
    public string ArbeitsVertragEnde { get; private set; }
    public string MeldemonatBeginn { get; private set; }
    public string MeldemonatEnde { get; private set; }
    /// <summary>
    /// Filled only in the default layout; in "02" and "03" it stays null.
    /// </summary>
    public string TaetigkeitsSchluessel { get; private set; }
    public string SvBruttoLaufend { get; private set; }
    public string SvBruttoEinmal { get; private set; }
    public string BeginnSvBruttoEinmal { get; private set; }
    public string EndeSvBruttoEinmal { get; private set; }
    public string NettoLaufend { get; private set; }
    /// <summary>
    /// Filled only in "02" and "03", from columns 84 to 93.
    /// </summary>
    public string NettoEinmal { get; private set; }
    public string ArbeitszeitWoechentlich { get; private set; }
    /// <summary>
    /// Filled only when the version is "03".
    /// </summary>
    public string TaetigkeitMitAufwandsentsch { get; private set; }
    public string FortdauerBeschaeftigungsverhaeltnis { get; private set; }
    /// <summary>
    /// Filled only in "02" and "03", from column 100.
    /// </summary>
    public string FortdauerBeschaeftigungsverhaeltnisUnter165 { get; private set; }
    /// <summary>
    /// Filled only in "02" and "03"; the default layout reads these columns as
    /// TaetigkeitsSchluessel.
    /// </summary>
    public string Reserve1 { get; private set; }
    /// <summary>
    /// Filled only when the version is "02".
    /// </summary>
    public string Reserve2 { get; private set; }
    #endregion

    #region Setter

    /// <summary>
    /// Besetzen des Feldes 'AVEND' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetArbeitsVertragEnde( string name, int index ) {
      // The name argument is the registered field name, so the value found depends on "AVEND"
      // matching the entry added in the constructor.
      ArbeitsVertragEnde = CFeldHelper.GetFieldValueToString( name, index );
    }//SetArbeitsVertragEnde

    /// <summary>
    /// Besetzen des Feldes 'MONATBEG' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetMeldemonatBeginn( string name, int index ) {
      // Registered in all three layouts at columns 13 to 20.
      MeldemonatBeginn = CFeldHelper.GetFieldValueToString( name, index );
    }//SetMeldemonatBeginn

    /// <summary>
    /// Besetzen des Feldes 'MONATEND' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetMeldemonatEnde( string name, int index ) {
      // Registered in all three layouts at columns 21 to 28.
      MeldemonatEnde = CFeldHelper.GetFieldValueToString( name, index );
    }//SetMeldemonatEnde

    /// <summary>
    /// Besetzen des Feldes 'TTSC' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetTaetigkeitsSchluessel( string name, int index ) {
      // Reached only through the default layout's TTSC entry.
      TaetigkeitsSchluessel = CFeldHelper.GetFieldValueToString( name, index );
    }//SetTaetigkeitsSchluessel

    /// <summary>
    /// Besetzen des Feldes 'SVBREGLF' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetSvBruttoLaufend( string name, int index ) {
      // Registered in all three layouts at columns 38 to 47.
      SvBruttoLaufend = CFeldHelper.GetFieldValueToString( name, index );
    }//SetSvBruttoLaufend

    /// <summary>
    /// Besetzen des Feldes 'SVBREGE' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetSvBruttoEinmal( string name, int index ) {
      // Registered in all three layouts at columns 48 to 57.
      SvBruttoEinmal = CFeldHelper.GetFieldValueToString( name, index );
    }//SetSvBruttoEinmal

    /// <summary>
    /// Besetzen des Feldes 'SVBREGEBEG' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetBeginnSvBruttoEinmal( string name, int index ) {
      // Registered in all three layouts at columns 58 to 65.
      BeginnSvBruttoEinmal = CFeldHelper.GetFieldValueToString( name, index );
    }//SetBeginnSvBruttoEinmal

    /// <summary>
    /// Besetzen des Feldes 'SVBREGEEND' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetEndeSvBruttoEinmal( string name, int index ) {
      // Registered in all three layouts at columns 66 to 73.
      EndeSvBruttoEinmal = CFeldHelper.GetFieldValueToString( name, index );
    }//SetEndeSvBruttoEinmal

    /// <summary>
    /// Besetzen des Feldes 'NETTOLFD' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetNettoLaufend( string name, int index ) {
      // Registered in all three layouts at columns 74 to 83.
      NettoLaufend = CFeldHelper.GetFieldValueToString( name, index );
    }//SetNettoLaufend

    /// <summary>
    /// Besetzen des Feldes 'NETTOEINMAL' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetNettoEinmal( string name, int index ) {
      // Reached only through the "02" and "03" layouts.
      NettoEinmal = CFeldHelper.GetFieldValueToString( name, index );
    }//SetNettoEinmal

    /// <summary>
    /// Besetzen des Feldes 'AZWOECH' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetArbeitszeitWoechentlich( string name, int index ) {
      // Reads columns 94 to 97 in "02" and "03", but columns 84 to 87 in the default layout,
      // because the column comes from the registered entry.
      ArbeitszeitWoechentlich = CFeldHelper.GetFieldValueToString( name, index );
    }//SetArbeitszeitWoechentlich

    /// <summary>
    /// Besetzen des Feldes 'TTAUFENT' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetTaetigkeitMitAufwandsentsch( string name, int index ) {
      // Reached only through the "03" entry at column 98.
      TaetigkeitMitAufwandsentsch = CFeldHelper.GetFieldValueToString( name, index );
    }//SetTaetigkeitMitAufwandsentsch

    /// <summary>
    /// Besetzen des Feldes 'BVUNVFORT' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetFortdauerBeschaeftigungsverhaeltnis( string name, int index ) {
      // Reads column 99 in "02" and "03", but column 88 in the default layout.
      FortdauerBeschaeftigungsverhaeltnis = CFeldHelper.GetFieldValueToString( name, index );
    }//SetFortdauerBeschaeftigungsverhaeltnis

    /// <summary>
    /// Registered only for BVUNFORTU at column 100 in "02" and "03"; like the other setters, it
    /// looks its value up by the name handed in by the constructor loop.
    /// </summary>
    private void SetFortdauerBeschaeftigungsverhaeltnisUnter165( string name, int index ) {
      FortdauerBeschaeftigungsverhaeltnisUnter165 = CFeldHelper.GetFieldValueToString( name, index );
    }

    /// <summary>
    /// Besetzen des Feldes 'RESERVE1' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetReserve1( string name, int index ) {
      // Reached only through the "02" and "03" entries at columns 29 to 37.
      Reserve1 = CFeldHelper.GetFieldValueToString( name, index );
    }

    /// <summary>
    /// Registered only for RESERVE2 at column 98 in the "02" layout, so Reserve2 stays null for
    /// every other version.
    /// </summary>
    private void SetReserve2( string name, int index ) {
      Reserve2 = CFeldHelper.GetFieldValueToString( name, index );
    }

    #endregion
  }//DBNE
}//SOLRATIA.svnet.Baustein
