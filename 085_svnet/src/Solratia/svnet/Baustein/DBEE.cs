/*
 * Parses one fixed-width record line of block type DBEE into string properties. The constructor
 * registers nine contiguous column ranges, from position 1 to 71, with a field helper, and ties
 * each range to a private setter. It then checks that the line is long enough and that the last
 * range ends at the declared length, and runs the setters in order. Each setter pulls its text
 * from the helper by field name, so the helper must be stored in CFeldHelper before any setter
 * runs. Parsing stops early once KennungKorrekt is false.
 */
using System;

namespace Solratia.svnet.Baustein
{
  /// <summary>
  /// Baustein DBEE
  /// </summary>
  public class DBEE : BausteinGemeinsam
  {
    #region Konstruktoren

    /// <summary>
    /// Throws ArgumentException for a null or empty line, for a line shorter than 71 characters, or
    /// when the field table does not end at position 71; a line longer than 71 characters is
    /// accepted.
    /// </summary>
    public DBEE(string zeile, int offset)
    {
      // Set first so that GetSteinTyp in every exception message below names this block type.
      SteinTyp = BauSteinTyp.DBEE;

      // muss vorhanden sein
      if (string.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      }

      // Total width of the block. It must equal StelleBis of the last field added below, and in
      // every range the third argument equals end minus start plus one, e.g. 5 to 12 gives 8.
      Laenge = 71;
      OffSet = offset;
      MaxAnzahl = 99;
      // die Anzahl wird hier immer beim Einlesen einer Meldung auf 1 gesetzt
      Anzahl = 1;

      Zeile = zeile;

      // Ranges are registered in ascending order because the length check below reads only the
      // last one added; a field appended out of order would make that check compare against the
      // wrong end position.
      Feld.CFeld oFeldHelper = new Feld.CFeld(Zeile, OffSet);

      // Felder definieren
      oFeldHelper.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
      oFeldHelper.Add(new Feld.CFeld.Feld(5, 12, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT BEGINN EU", SetMeldemonatBeginn, BauSteinTyp.Ohne));
      oFeldHelper.Add(new Feld.CFeld.Feld(13, 20, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "MELDEMONAT ENDE EU", SetMeldemonatEnde, BauSteinTyp.Ohne));
      oFeldHelper.Add(new Feld.CFeld.Feld(21, 29, 9, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "TAETIGKEITS-SC", SetTaetigkeitsSchluessel, BauSteinTyp.Ohne));
      oFeldHelper.Add(new Feld.CFeld.Feld(30, 39, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "SUMME STEUERBRUTTO LFD  EU", SetSummeSteuerBruttoLaufend, BauSteinTyp.Ohne));
      oFeldHelper.Add(new Feld.CFeld.Feld(40, 49, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "SUMME STEUERBRUTTO SONST  EU", SetSummeSteuerBruttoSonst, BauSteinTyp.Ohne));
      oFeldHelper.Add(new Feld.CFeld.Feld(50, 51, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ART DES STEUERPFLICHTIGEN SONSTIGEN BEZUGES", SetArtDesSteuerpflichtigenSonstigenBezuges, BauSteinTyp.Ohne));
      oFeldHelper.Add(new Feld.CFeld.Feld(52, 61, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "STEUERPFLICHTIGER SONSTIGER BEZUG", SetSteuerpflichtigerSonstigerBezug, BauSteinTyp.Ohne));
      oFeldHelper.Add(new Feld.CFeld.Feld(62, 71, 10, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "SUMME SV-BRUTTO EINMAL", SetSvBruttoEinmal, BauSteinTyp.Ohne));

      // wurde der richtige Editpuffer/Zeile übergeben ???
      if (Zeile.Length < Laenge)
      {
        throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
      }

      // Rejects a table whose final range disagrees with Laenge, e.g. if the last field were
      // changed to end at 70 while Laenge stays 71.
      if (Laenge != oFeldHelper.Felder[oFeldHelper.Felder.Count - 1].StelleBis)
      {
        throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
      }

      // Must be assigned before the loop, since each setter reads its value through CFeldHelper.
      CFeldHelper = oFeldHelper;
      // jetzt alle Felder durchlaufen
      // jetzt alle Felder durchlaufen und somit überprüfen
      foreach (Feld.CFeld.Feld field in oFeldHelper.Felder)
      {
        // Setter aufrufen
        field.Setter(field.Name, 0);
        // Abbruch, wenn die Kennung im Kopfteil nicht korrekt war
        if (!KennungKorrekt)
        {
          // die anderen Übergabeparameter wurden nicht geprüft --> ist auch nicht notwendig, da die Kennung nicht korrekt war,
          // --> das bedeutet: die Meldung ist technisch fehlerhaft und kann nicht von der MEldungsklasse verarbeitet werden
          return;
        }
      }
    }

    /// <summary>
    /// These stay null until their setter runs. When the loop returns early because KennungKorrekt
    /// is false, every property whose field was not yet reached keeps null.
    /// </summary>
    public string MeldemonatBeginn { get; private set; }

    public string MeldemonatEnde { get; private set; }

    public string TaetigkeitsSchluessel { get; private set; }

    public string SummeSteuerBruttoLaufend { get; private set; }

    public string SummeSteuerBruttoSonst { get; private set; }

    public string SvBruttoEinmal { get; private set; }

    public string ArtDesSteuerpflichtigenSonstigenBezuges { get; private set; }

    public string SteuerpflichtigerSonstigerBezug { get; private set; }

    #endregion Eigenschaften

    #region Setter

    /// <summary>
    /// Each setter receives from the loop the field's registered name and index 0, and asks the
    /// helper for that named field's text. The name must match the one given at registration. The
    /// text is stored as the string returned by the helper, even for fields marked Numerisch.
    /// </summary>
    private void SetMeldemonatBeginn(string name, int index)
    {
      // den Wert setzen
      MeldemonatBeginn = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetMeldemonatEnde(string name, int index)
    {
      // den Wert setzen
      MeldemonatEnde = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetTaetigkeitsSchluessel(string name, int index)
    {
      TaetigkeitsSchluessel = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetSummeSteuerBruttoLaufend(string name, int index)
    {
      // den Wert setzen
      SummeSteuerBruttoLaufend = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetSummeSteuerBruttoSonst(string name, int index)
    {
      // den Wert setzen
      SummeSteuerBruttoSonst = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetSvBruttoEinmal(string name, int index)
    {
      // den Wert setzen
      SvBruttoEinmal = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetArtDesSteuerpflichtigenSonstigenBezuges(string name, int index)
    {
      // den Wert setzen
      ArtDesSteuerpflichtigenSonstigenBezuges = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetSteuerpflichtigerSonstigerBezug(string name, int index)
    {
      // den Wert setzen
      SteuerpflichtigerSonstigerBezug = CFeldHelper.GetFieldValueToString(name, index);
    }

    #endregion Eigenschaften
  }
}
