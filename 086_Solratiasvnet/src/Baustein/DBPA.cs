using System;
using System.Text;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein {
  /// <summary>
  /// Datenbaustein Postanschrift
  /// </summary>
  public class DBPA : BausteinGemeinsam {
    /// <summary>
    /// leerer Datenbaustein Postanschrift
    /// </summary>
    public DBPA() {
      SteinTyp = BauSteinTyp.DBPA;
    }
    /// <summary>
    /// valider Datenbaustein Postanschrift
    /// </summary>
    /// <param name="zeile">die zu verarbeitende Datenzeile</param>
    /// <param name="offset">ab hier liegen die Daten der Steins</param>
    public DBPA(string zeile, int offset) {
      SteinTyp = BauSteinTyp.DBPA;
      // A null or empty line is rejected before any length or field work, so later steps can read
      // Zeile without a null check.
      if (String.IsNullOrEmpty(zeile)) throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      // ReSharper disable DoNotCallOverridableMethodsInConstructor
      Laenge = 208;
      // Laenge must be set before SetFelder and the checks below, since both the minimum-length
      // test and the layout test compare against it.
      OffSet = offset;
      MaxAnzahl = 1;
      Anzahl = 1;
      Zeile = zeile;
      // Felder setzen
      CFeld cFeld = SetFelder();
      // The buffer only needs at least 208 characters; longer lines pass, and the extra characters
      // are not read by this block.
      if (Zeile.Length < Laenge)
        throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {Laenge} Zeichen enthalten!");
      // The last field must end exactly at 208; a layout edit that shifts or drops a field without
      // updating Laenge fails here instead of silently misreading positions.
      if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
        throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
      // CFeldHelper has to be assigned before the setters run, because every Set method reads its
      // value through it.
      CFeldHelper = cFeld;
      // füllen der Felder; bei Fehler verwerfen
      foreach (CFeld.Feld feld in cFeld.Felder) {
        // Index 0 is passed because this block occurs once (MaxAnzahl and Anzahl are 1), so no
        // field is repeated.
        feld.Setter.Invoke(feld.Name, 0);
        // The first field is the identifier; if it is reported wrong, the remaining fields are
        // left unset rather than filled from a foreign record.
        if (!KennungKorrekt)
          break;
      }
      // ReSharper restore DoNotCallOverridableMethodsInConstructor
    }
    /// <summary>
    /// Felderdefinition des Datensatzes
    /// </summary>
    /// <returns>Feldbeschreibung aller im Baustein vorhandenen Felder.</returns>
    private CFeld SetFelder() {
      // Fields are added in record order; ToString concatenates them in this same order, so
      // positions and list order must stay in step.
      CFeld cFeld = new CFeld(Zeile, OffSet);
      // Each entry gives start, end and width; end minus start plus one equals the width, e.g. 5
      // to 34 is 30 characters.
      cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, Kennung));
      cFeld.Add(new CFeld.Feld(5, 34, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "NAMEPA1", SetName1, Name1));
      cFeld.Add(new CFeld.Feld(35, 64, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAMEPA2", SetName2, Name2));
      cFeld.Add(new CFeld.Feld(65, 94, 30, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "NAMEPA3", SetName3, Name3));
      cFeld.Add(new CFeld.Feld(95, 104, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PLZPA", SetPlz, Plz));
      cFeld.Add(new CFeld.Feld(105, 138, 34, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "ORTPA", SetOrt, Ort));
      cFeld.Add(new CFeld.Feld(139, 171, 33, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "STRPA", SetStrasse, Strasse));
      cFeld.Add(new CFeld.Feld(172, 180, 9, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "HNRPA", SetHausNummer, HausNummer));
      cFeld.Add(new CFeld.Feld(181, 190, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "PLZPO", SetPlzPostfach, PlzPostfach));
      cFeld.Add(new CFeld.Feld(191, 200, 10, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Pflichtangabe, "POSTFACH", SetPostfach, Postfach));
      cFeld.Add(new CFeld.Feld(201, 203, 3, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.MussangabeBedingungen, "LDKZPA", SetLaenderKennzeichen, LaenderKennzeichen));
      cFeld.Add(new CFeld.Feld(204, 204, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZLPA", SetPostAnschriftLoeschen, PostAnschriftLoeschen));
      // The reserve runs to 208, which is the value the constructor compares against Laenge.
      cFeld.Add(new CFeld.Feld(205, 208, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve, Reserve));
      return cFeld;
    }
    // ReSharper disable MemberCanBePrivate.Local
    /// <summary>
    /// Value Wert für Name1 setzen
    /// </summary>
    /// <param name="name">Name des Control's</param>
    /// <param name="index">Index falls Control ein Repeater ist</param>
    private void SetName1(string name, int index) {
      Name1 = CFeldHelper.GetFieldValueToString(name, index);
    }
    /// <summary>
    /// Value Wert für Name2 setzen
    /// </summary>
    /// <param name="name">Name des Control's</param>
    /// <param name="index">Index falls Control ein Repeater ist</param>
    private void SetName2(string name, int index) {
      Name2 = CFeldHelper.GetFieldValueToString(name, index);
    }
    /// <summary>
    /// Value Wert für Name3 setzen
    /// </summary>
    /// <param name="name">Name des Control's</param>
    /// <param name="index">Index falls Control ein Repeater ist</param>
    private void SetName3(string name, int index) {
      Name3 = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Value Wert für PLZ setzen
    /// </summary>
    /// <param name="name">Name des Control's</param>
    /// <param name="index">Index falls Control ein Repeater ist</param>
    private void SetPlz(string name, int index) {
      Plz = CFeldHelper.GetFieldValueToString(name, index);
    }
    
    /// <summary>
    /// Value Wert für Ort setzen
    /// </summary>
    /// <param name="name">Name des Control's</param>
    /// <param name="index">Index falls Control ein Repeater ist</param>
    private void SetOrt(string name, int index) {
      Ort = CFeldHelper.GetFieldValueToString(name, index);
    }
    
    /// <summary>
    /// Value Wert für Straße setzen
    /// </summary>
    /// <param name="name">Name des Control's</param>
    /// <param name="index">Index falls Control ein Repeater ist</param>
    private void SetStrasse(string name, int index) {
      Strasse = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Value Wert für Hausnummer setzen
    /// </summary>
    /// <param name="name">Name des Control's</param>
    /// <param name="index">Index falls Control ein Repeater ist</param>
    private void SetHausNummer(string name, int index) {
      HausNummer = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Value Wert für PLZ Postfach setzen
    /// </summary>
    /// <param name="name">Name des Control's</param>
    /// <param name="index">Index falls Control ein Repeater ist</param>
    private void SetPlzPostfach(string name, int index) {
      PlzPostfach = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Value Wert für Postfach setzen
    /// </summary>
    /// <param name="name">Name des Control's</param>
    /// <param name="index">Index falls Control ein Repeater ist</param>
    private void SetPostfach(string name, int index) {
      Postfach = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Value Wert für Ländersondende Staatskennzeichen setzen
    /// </summary>
    /// <param name="name">Name des Control's</param>
    /// <param name="index">Index falls Control ein Repeater ist</param>
    private void SetLaenderKennzeichen(string name, int index) {
      LaenderKennzeichen = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Value Wert für KENNZLPA setzen
    /// </summary>
    /// <param name="name">Name des Control's</param>
    /// <param name="index">Index falls Control ein Repeater ist</param>
    private void SetPostAnschriftLoeschen(string name, int index) {
      PostAnschriftLoeschen = CFeldHelper.GetFieldValueToString(name, index);
    }

    /// <summary>
    /// Value Wert für Reserve setzen
    /// </summary>
    /// <param name="name">Name des Control's</param>
    /// <param name="index">Index falls Control ein Repeater ist</param>
    private void SetReserve(string name, int index) {
      Reserve = CFeldHelper.GetFieldValueToString(name, index);
    }
    // ReSharper restore MemberCanBePrivate.Local
    // - Eigenschaften -------------------------------------------------------------------------------------------------
    /// <summary>
    /// Name1 für Antraggeber
    /// </summary>
    public string Name1 { get; set; }
    /// <summary>
    /// Name2 für Antraggeber
    /// </summary>
    public string Name2 { get; set; }
    /// <summary>
    /// Name3 für Antraggeber
    /// </summary>
    public string Name3 { get; set; }
    /// <summary>
    /// Postleitzahl für Antraggeber
    /// </summary>
    public string Plz { get; set; }
    /// <summary>
    /// Ort für Antraggeber
    /// </summary>
    public string Ort { get; set; }
    /// <summary>
    /// Strasse für Antraggeber
    /// </summary>
    public string Strasse { get; set; }
    /// <summary>
    /// Hausnummer für Antraggeber
    /// </summary>
    public string HausNummer { get; set; }
    /// <summary>
    /// Postleitzahl Postfach für Antraggeber
    /// </summary>
    public string PlzPostfach { get; set; }
    /// <summary>
    /// Postfach für Antraggeber
    /// </summary>
    public string Postfach { get; set; }
    /// <summary>
    /// Länderkennzeichen für Antraggeber
    /// </summary>
    public string LaenderKennzeichen { get; set; }
    /// <summary>
    /// Postanschrift(Postfach, zus. Anschrift, Straße) löschen für Antraggeber
    /// </summary>
    public string PostAnschriftLoeschen { get; set; }
    /// <summary>
    /// Reserve für Antraggeber
    /// </summary>
    public string Reserve { get; set; }
    // ----------------------------------------------------------------------------------------------------- Eigenschaften
    /// <summary>
    /// Rückgabe den Datensatzes mit Ein-Alles-Kennung
    /// </summary>
    /// <returns>der Datenbaustein als Zeichenkette</returns>
    public override string ToString() {
      // Kennung is reset from the block type before rebuilding, so the output always starts with
      // this block's own identifier even if it was parsed or set otherwise.
      Kennung = GetSteinTyp(SteinTyp);
      // The layout is rebuilt from the current property values, so edits made after construction
      // appear in the output.
      CFeld feld = SetFelder();

      StringBuilder sb = new StringBuilder(String.Empty);
      foreach (CFeld.Feld cFeld in feld.Felder) {
        // Each field is formatted to its defined width, so the joined result has the full block
        // length.
        sb.Append(feld.GetFieldValue(cFeld.Name, cFeld.FieldValue));
      }
      return sb.ToString();
    }
  }
}
