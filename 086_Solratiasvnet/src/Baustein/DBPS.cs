using System;
using System.Text;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
  /// <summary>
  /// Datenbaustein Weitere personenübergreifende Daten - Standardsatz
  /// </summary>
  public class DBPS : BausteinGemeinsam
  {
    // ----------------------------------------------------------------------------------------------------- Konstruktoren
    /// <summary>
    /// leerer Datenbaustein Weitere personenübergreifende Daten
    /// </summary>
    public DBPS() {
      SteinTyp = BauSteinTyp.DBPS;
    }
    /// <summary>
    /// valider Datenbaustein Weitere personenübergreifende Daten
    /// </summary>
    /// <param name="zeile">die zu verarbeitende Datenzeile</param>
    /// <param name="offset">ab hier liegen die Daten der Steins</param>
    public DBPS(string zeile, int offset) {
      SteinTyp = BauSteinTyp.DBPS;
      // A null or empty line is rejected before any length or field work.
      if (String.IsNullOrEmpty(zeile)) throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      // ReSharper disable DoNotCallOverridableMethodsInConstructor
      Laenge = 37;
      OffSet = offset;
      MaxAnzahl = 1;
      Anzahl = 1;
      Zeile = zeile;
      // Felder setzen
      CFeld cFeld = SetFelder();
      // At least 37 characters are required; longer lines are accepted and only the first 37 from
      // the offset are used.
      if (Zeile.Length < Laenge)
        throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
      // The last field must end exactly at 37, catching layout edits that leave Laenge stale.
      if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
        throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
      // Assigned before the setters run, since they read through CFeldHelper.
      CFeldHelper = cFeld;
      // füllen der Felder; bei Fehler verwerfen
      foreach (CFeld.Feld feld in cFeld.Felder) {
        // Index 0 because the block occurs only once.
        feld.Setter.Invoke(feld.Name, 0);
        // Stops filling once the identifier is reported wrong, leaving the later fields unset.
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
    /// <returns>Feldbeschreibung aller im Baustein vorhandenen Felder.</returns>
    private CFeld SetFelder() {
      // List order is record order and is reused by ToString to rebuild the line.
      CFeld cFeld = new CFeld(Zeile, OffSet);
      cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
      cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung, Stornierung));
      cFeld.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZSOZA", SetKennzSozialAusgleich, KennzSozialAusgleich));
      // The 8-character numeric field spans positions 7 to 14.
      cFeld.Add(new CFeld.Feld(7, 14, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBG", SetZeitraumBeginn, ZeitraumBeginn));
      cFeld.Add(new CFeld.Feld(15, 22, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE1", SetReserve1, Reserve1));
      cFeld.Add(new CFeld.Feld(23, 37, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE2", SetReserve2, Reserve2));
      return cFeld;
    }
    // Value für Stornierung setzen
    private void SetStornierung(string name, int index) {
      Stornierung = CFeldHelper.GetFieldValueToString(name, index);
    }
    // Value für KennzSozialAusgleich setzen
    private void SetKennzSozialAusgleich(string name, int index) {
      KennzSozialAusgleich = CFeldHelper.GetFieldValueToString(name, index);
    }
    // Value für ZeitraumBeginn setzen
    private void SetZeitraumBeginn(string name, int index) {
      ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
    }
    // Value für Reserve1 setzen
    private void SetReserve1(string name, int index) {
      Reserve1 = CFeldHelper.GetFieldValueToString(name, index);
    }
    // Value für Reserve2 setzen
    private void SetReserve2(string name, int index) {
      Reserve2 = CFeldHelper.GetFieldValueToString(name, index);
    }
    // ----------------------------------------------------------------------------------------------------------- Methoden
    // - Eigenschaften -------------------------------------------------------------------------------------------------
    /// <summary>
    /// Kennzeichen Stornierung
    /// </summary>
    public string Stornierung { get; set; }
    /// <summary>
    /// Kennzeichen Sozialausgleich
    /// </summary>
    public string KennzSozialAusgleich { get; set; }
    /// <summary>
    /// Zeiteraum BEGINN
    /// </summary>
    public string ZeitraumBeginn { get; set; }
    /// <summary>
    /// Reserve für eine Fülle von Verwendungszwecken
    /// </summary>
    public string Reserve1 { get; set; }
    /// <summary>
    /// Reserve für eine Fülle von Verwendungszwecken
    /// </summary>
    public string Reserve2 { get; set; }
    // ----------------------------------------------------------------------------------------------------- Eigenschaften
    /// <summary>
    /// Rückgabe den Datensatzes mit Ein-Alles-Kennung
    /// </summary>
    /// <returns>der Datenbaustein als Zeichenkette</returns>
    public override string ToString() {
      // The identifier is taken from the block type so the rebuilt line carries this block's own
      // code.
      Kennung = GetSteinTyp(SteinTyp);
      CFeld feld = SetFelder();

      StringBuilder sb = new StringBuilder(String.Empty);
      foreach (CFeld.Feld cFeld in feld.Felder) {
        sb.Append(feld.GetFieldValue(cFeld.Name, cFeld.FieldValue));
      }
      return sb.ToString();
    }
  }
}
