using System;
using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.Baustein {
  /// <summary>
  /// Parses one 28-character DBNB block: the identifier plus six 4-digit weekly hour fields.
  /// </summary>
  public class DBNB : BausteinGemeinsam {
    public DBNB( string zeile, int offset ) {
      SteinTyp = BauSteinTyp.DBNB;
      // Only null or empty input is rejected here. A short buffer is caught by the length test
      // after the fields are defined.
      if (string.IsNullOrEmpty( zeile )) {
        throw new ArgumentException( string.Format( "Der Puffer für den \"{0}\" darf nicht leer sein!", GetSteinTyp( SteinTyp ) ) );
      } //if

      // 28 = 4 for KE plus 6 × 4 for STU1KW..STU6KW. It must match the StelleBis of the last field
      // added.
      Laenge = 28;
      OffSet = offset;
      MaxAnzahl = 1;
      Anzahl = 1;
      Zeile = zeile;

      // Fields are 1-based and inclusive, for example 5..8 is 4 characters wide. All hour fields
      // are optional (Kannangabe).
      CFeld cFeld = new CFeld( Zeile, OffSet );
      cFeld.Add( new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne ) );
      cFeld.Add( new CFeld.Feld( 5, 8, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU1KW", SetArbeitsStunden1, BauSteinTyp.Ohne ) );
      cFeld.Add( new CFeld.Feld( 9, 12, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU2KW", SetArbeitsStunden2, BauSteinTyp.Ohne ) );
      cFeld.Add( new CFeld.Feld( 13, 16, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU3KW", SetArbeitsStunden3, BauSteinTyp.Ohne ) );
      cFeld.Add( new CFeld.Feld( 17, 20, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU4KW", SetArbeitsStunden4, BauSteinTyp.Ohne ) );
      cFeld.Add( new CFeld.Feld( 21, 24, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU5KW", SetArbeitsStunden5, BauSteinTyp.Ohne ) );
      cFeld.Add( new CFeld.Feld( 25, 28, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Kannangabe, "STU6KW", SetArbeitsStunden6, BauSteinTyp.Ohne ) );

      //Test auf minimale Laenge
      if( Zeile.Length < Laenge ) { throw new ArgumentException( string.Format( "Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp( SteinTyp ), Laenge ) ); } //if
      //Auf richtige Länge in den Felder prüfen
      if( Laenge != cFeld.Felder[ cFeld.Felder.Count - 1 ].StelleBis ) {
        throw new ArgumentException( string.Format( "Die Länge des \"{0}\" ist falsch definiert", GetSteinTyp( SteinTyp ) ) );
      } //if
      // The setters read through CFeldHelper, so it must be assigned before the loop below invokes
      // them.
      CFeldHelper = cFeld;

      // Index 0 is passed because each field occurs once (MaxAnzahl = 1).
      foreach( CFeld.Feld feld in cFeld.Felder ) {
        feld.Setter( feld.Name, 0 );
        // Once KennungKorrekt is false the remaining hour properties are left null.
        if( !KennungKorrekt ) { break; } //Werte schon nicht korrekt
      } //foreach
    }//DBNB

    #region Setter

    /// <summary>
    /// Besetzen des Feldes 'STU1KW' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetArbeitsStunden1( string name, int index ) {
      ArbeitsStunden1 = CFeldHelper.GetFieldValueToString( name, index );
    }//SetArbeitsStunden1

    /// <summary>
    /// Besetzen des Feldes 'STU2KW' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetArbeitsStunden2( string name, int index ) {
      ArbeitsStunden2 = CFeldHelper.GetFieldValueToString( name, index );
    }//SetArbeitsStunden2

    /// <summary>
    /// Besetzen des Feldes 'STU3KW' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetArbeitsStunden3( string name, int index ) {
      ArbeitsStunden3 = CFeldHelper.GetFieldValueToString( name, index );
    }//SetArbeitsStunden3

    /// <summary>
    /// Besetzen des Feldes 'STU4KW' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetArbeitsStunden4( string name, int index ) {
      ArbeitsStunden4 = CFeldHelper.GetFieldValueToString( name, index );
    }//SetArbeitsStunden4

    /// <summary>
    /// Besetzen des Feldes 'STU5KW' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetArbeitsStunden5( string name, int index ) {
      ArbeitsStunden5 = CFeldHelper.GetFieldValueToString( name, index );
    }//SetArbeitsStunden5

    /// <summary>
    /// Besetzen des Feldes 'STU6KW' wenn in CFeld.Felder.Setter() aufgerufen wird
    /// </summary>
    /// <param name="index">aktuell nicht unterstützt</param>
    private void SetArbeitsStunden6( string name, int index ) {
      ArbeitsStunden6 = CFeldHelper.GetFieldValueToString( name, index );
    }//SetArbeitsStunden6

    #endregion

    #region Propertys

    /// <summary>
    /// Raw field text for weeks 1 to 6, as returned by GetFieldValueToString. A property stays null
    /// if parsing stopped before its field.
    /// </summary>
    public string ArbeitsStunden1 { get; private set; }
    public string ArbeitsStunden2 { get; private set; }
    public string ArbeitsStunden3 { get; private set; }
    public string ArbeitsStunden4 { get; private set; }
    public string ArbeitsStunden5 { get; private set; }
    public string ArbeitsStunden6 { get; private set; }
    #endregion propertys


  }//DBNB
}//SOLRATIA.svnet.Baustein
