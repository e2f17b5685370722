using System;
using System.Text;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
  /// <summary>
  /// Datenbaustein Erstattungsbetrag
  /// </summary>
  public class DBRA : BausteinGemeinsam
  {
    // ----------------------------------------------------------------------------------------------------- Konstruktoren
    /// <summary>
    /// leerer Datenbaustein Erstattungsbetrag
    /// </summary>
    public DBRA() {
      SteinTyp = BauSteinTyp.DBRA;
    }
    /// <summary>
    /// valider Datenbaustein Erstattungsbetrag
    /// </summary>
    /// <param name="zeile">die zu verarbeitende Datenzeile</param>
    /// <param name="offset">ab hier liegen die Daten der Steins</param>
    /// <param name="versionsNr">Versionsnummer des LST-Datensatzes</param>
    public DBRA(string zeile, int offset, string versionsNr) {
      SteinTyp = BauSteinTyp.DBRA;
      if (String.IsNullOrEmpty(zeile)) throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      // ReSharper disable DoNotCallOverridableMethodsInConstructor
      OffSet = offset;
      MaxAnzahl = 1;
      Anzahl = 1;
      // Laenge is not set here; SetFelder assigns it for the chosen version, so it has to run
      // before the length checks.
      Zeile = zeile;
      // Felder setzen
      CFeld cFeld = SetFelder(versionsNr);
      // Both layouts require at least 140 characters from the start of the line.
      if (Zeile.Length < Laenge)
        throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
      // In both layouts the last field ends at 140, matching Laenge.
      if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
        throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
      // Assigned before the setters run, since they read through CFeldHelper.
      CFeldHelper = cFeld;
      // füllen der Felder; bei Fehler verwerfen
      foreach (CFeld.Feld feld in cFeld.Felder) {
        // Index 0 because the block occurs only once.
        feld.Setter.Invoke(feld.Name, 0);
        // Stops once the identifier is reported wrong, leaving later fields unset.
        if (!KennungKorrekt)
          break;
      }
      // ReSharper restore DoNotCallOverridableMethodsInConstructor
    }
    // ------------------------------------------------------------------------------------------------------ Konstruktoren
    // ----------------------------------------------------------------------------------------------------------- Methoden
    /// <summary>
    /// Felderdefinition des Datensatzes
    /// </summary>
    /// <param name="versionsNr">Versionsnummer des LST-Datensatzes</param>
    /// <returns>Feldbeschreibung aller im Baustein vorhandenen Felder.</returns>
    private CFeld SetFelder(string versionsNr) {
      CFeld cFeld = new CFeld(Zeile, OffSet);
      // Only the exact string "02" selects the longer field list; null or any other version falls
      // back to the shorter one.
      if (versionsNr != null && versionsNr == "02") {
        Laenge = 140;
        cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
        cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", SetBeginnErstattZeitraum, BeginnErstattZeitraum));
        cFeld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", SetEndeErstattZeitraum, EndeErstattZeitraum));
        cFeld.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEB-U", SetBeantrErstattBetrag, BeantrErstattBetrag));
        cFeld.Add(new CFeld.Feld(30, 38, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEB-U", SetFestgestErstattBetrag, FestgestErstattBetrag));
        cFeld.Add(new CFeld.Feld(39, 40, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GAB", SetGrundAbweichung, GrundAbweichung));
        // From here on, version "02" carries three extra fields (1 + 8 + 8 = 17 characters) in
        // positions 41 to 57.
        cFeld.Add(new CFeld.Feld(41, 41, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNF", SetKennFeststellung, KennFeststellung));
        cFeld.Add(new CFeld.Feld(42, 49, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AEZEIT-VOM", SetAbwBeginn, AbwBeginn));
        cFeld.Add(new CFeld.Feld(50, 57, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "AEZEIT-BIS", SetAbwEnde, AbwEnde));
        // The reserve shrinks to 83 characters (58 to 140) so the total length stays 140.
        cFeld.Add(new CFeld.Feld(58, 140, 83, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1));
      }
      else {
        Laenge = 140;
        cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
        cFeld.Add(new CFeld.Feld(5, 12, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-VOM", SetBeginnErstattZeitraum, BeginnErstattZeitraum));
        cFeld.Add(new CFeld.Feld(13, 20, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "EZEIT-BIS", SetEndeErstattZeitraum, EndeErstattZeitraum));
        cFeld.Add(new CFeld.Feld(21, 29, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "BEB-U", SetBeantrErstattBetrag, BeantrErstattBetrag));
        cFeld.Add(new CFeld.Feld(30, 38, 9, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "FEB-U", SetFestgestErstattBetrag, FestgestErstattBetrag));
        cFeld.Add(new CFeld.Feld(39, 40, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "GAB", SetGrundAbweichung, GrundAbweichung));
        // Without the version "02" fields, the reserve covers positions 41 to 140, 100 characters.
        cFeld.Add(new CFeld.Feld(41, 140, 100, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1));
      }
      return cFeld;
    }
    // Value für Beginn Erstattungszeitraum setzen
    private void SetBeginnErstattZeitraum(string name, int index) {
      BeginnErstattZeitraum = CFeldHelper.GetFieldValueToString(name, index);
    }
    // Value für Ende Erstattungszeitraum setzen
    private void SetEndeErstattZeitraum(string name, int index) {
      EndeErstattZeitraum = CFeldHelper.GetFieldValueToString(name, index);
    }
    // Value für Beantragter Erstattungsbetrag setzen
    private void SetBeantrErstattBetrag(string name, int index) {
      BeantrErstattBetrag = CFeldHelper.GetFieldValueToString(name, index);
    }
    // Value für Festgestellter Erstattungsbetrag setzen
    private void SetFestgestErstattBetrag(string name, int index) {
      FestgestErstattBetrag = CFeldHelper.GetFieldValueToString(name, index);
    }
    // Value für Grund der Abweichung setzen
    private void SetGrundAbweichung(string name, int index) {
      GrundAbweichung = CFeldHelper.GetFieldValueToString(name, index);
    }
    // Value für KennzFeststellung setzen
    private void SetKennFeststellung(string name, int index) {
      KennFeststellung = CFeldHelper.GetFieldValueToString(name, index);
    }
    // Value für Anspruchsbegrenzung Beginn setzen
    private void SetAbwBeginn(string name, int index) {
      AbwBeginn = CFeldHelper.GetFieldValueToString(name, index);
    }
    // Value für Anspruchsbegrenzung Ende setzen
    private void SetAbwEnde(string name, int index) {
      AbwEnde = CFeldHelper.GetFieldValueToString(name, index);
    }
    // Value für Reserve1 setzen
    private void SetReserve1(string name, int index) {
      Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
    }

    // ----------------------------------------------------------------------------------------------------------- Methoden
    // - Eigenschaften -------------------------------------------------------------------------------------------------
    /// <summary>
    /// Erstattungszeitraum Beginn
    /// </summary>
    public string BeginnErstattZeitraum { get; set; }
    /// <summary>
    /// Erstattungszeitraum Ende
    /// </summary>
    public string EndeErstattZeitraum { get; set; }
    /// <summary>
    /// Beantragter Erstattungsbetrag
    /// </summary>
    public string BeantrErstattBetrag { get; set; }
    /// <summary>
    /// Festgestellter Erstattungsbetrag
    /// </summary>
    public string FestgestErstattBetrag { get; set; }
    /// <summary>
    /// Grund der Abweichung
    /// </summary>
    public string GrundAbweichung { get; set; }
    /// <summary>
    /// Kennzeichen Feststellung
    /// </summary>
    public string KennFeststellung { get; set; }
    /// <summary>
    /// Anspruchsbegrenzung BEGINN
    /// </summary>
    public string AbwBeginn { get; set; }
    /// <summary>
    /// Anspruchsbegrenzung ENDE
    /// </summary>
    public string AbwEnde { get; set; }
    /// <summary>
    /// Reserve für eine Fülle von Verwendungszwecken
    /// </summary>
    public string Reserve1 { get; set; }
    // ----------------------------------------------------------------------------------------------------- Eigenschaften
    /// <summary>
    /// Rückgabe den Datensatzes mit Ein-Alles-Kennung
    /// </summary>
    /// <param name="versionsNr">Versionsnummer des LST-Datensatzes</param>
    /// <returns>der Datenbaustein als Zeichenkette</returns>
    public string ToString(string versionsNr) {
      // The identifier is taken from the block type so the rebuilt line carries this block's own
      // code.
      Kennung = GetSteinTyp(SteinTyp);
      // The same versionsNr as when parsing must be passed, or the fields are laid out under the
      // other version's positions.
      CFeld feld = SetFelder(versionsNr);

      StringBuilder sb = new StringBuilder(String.Empty);
      foreach (CFeld.Feld cFeld in feld.Felder) {
        sb.Append(feld.GetFieldValue(cFeld.Name, cFeld.FieldValue));
      }
      return sb.ToString();
    }
  }
}
