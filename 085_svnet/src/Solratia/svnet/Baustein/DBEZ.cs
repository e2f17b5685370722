/*
 * Parses one fixed-width record line of block type DBEZ into five string properties, with a layout
 * chosen by the versionsNrAlg argument. For "02" or "03" the block is 25 characters and its last
 * field spans positions 23 to 25. For any other value, null included, it is 23 characters and that
 * field is the single character at 23. The first five ranges are the same in every layout. After
 * the table is built, the constructor validates line length and table length, stores the helper in
 * CFeldHelper, and calls each field's setter in order, stopping once KennungKorrekt is false.
 */
using System;

namespace Solratia.svnet.Baustein
{
  public class DBEZ : BausteinGemeinsam
  {
    /// <summary>
    /// Konstruktor
    /// </summary>
    public DBEZ(string zeile, int offset, string versionsNrAlg)
    {
      // Assigned before the empty check so that the exception message can name the block type.
      SteinTyp = BauSteinTyp.DBEZ;

      // Rejected before any layout is chosen, so a missing line fails here regardless of
      // versionsNrAlg.
      if (string.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      }
      OffSet = offset;
      MaxAnzahl = 99;
      // die Anzahl wird hier immer beim Einlesen einer Meldung auf 1 gesetzt
      Anzahl = 1;

      Zeile = zeile;

      Feld.CFeld oFeldHelper = new Feld.CFeld(Zeile, OffSet);

      // A null version takes the outer else branch, which registers the same 23-character layout
      // as a non-matching version string.
      if (versionsNrAlg !=null)
      {
        // Exact string comparison: values such as "2" or " 02" do not match and fall through to
        // the 23-character layout.
        if (versionsNrAlg == "02" || versionsNrAlg == "03")
        {
          // 25 is the 22 characters shared by all layouts plus the three-character last field at
          // positions 23 to 25.
          Laenge = 25;
          oFeldHelper.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe,"KE", SetKennung, BauSteinTyp.Ohne));
          oFeldHelper.Add(new Feld.CFeld.Feld(5, 8, 4, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT WOECHENTLICH", SetArbeitszeitWoechentlich, BauSteinTyp.Ohne));
          oFeldHelper.Add(new Feld.CFeld.Feld(9, 10, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "GRUND ARBEITSZEITAENDERUNG", SetGrundArbeitszeitAenderung, BauSteinTyp.Ohne));
          oFeldHelper.Add(new Feld.CFeld.Feld(11, 18, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEITAENDERUNG BEGINN", SetArbeitszeitAenderungBeginn, BauSteinTyp.Ohne));
          oFeldHelper.Add(new Feld.CFeld.Feld(19, 22, 4, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT DURCHSCHNITTLICH WOECHENTLICH", SetArbeitszeitDurchschnittlWoechentl, BauSteinTyp.Ohne));
          oFeldHelper.Add(new Feld.CFeld.Feld(23, 25, 3, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSTAGE DURCHSCHNITTLICH WOCHE", SetArbeitstageDurchschnittlWoche, BauSteinTyp.Ohne));
        }
        else
        {
          // Example: versionsNrAlg "01" lands here, so a 23-character line is enough and the last
          // field reads only position 23.
          Laenge = 23;

          oFeldHelper.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
          oFeldHelper.Add(new Feld.CFeld.Feld(5, 8, 4, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT WOECHENTLICH", SetArbeitszeitWoechentlich, BauSteinTyp.Ohne));
          oFeldHelper.Add(new Feld.CFeld.Feld(9, 10, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "GRUND ARBEITSZEITAENDERUNG", SetGrundArbeitszeitAenderung, BauSteinTyp.Ohne));
          oFeldHelper.Add(new Feld.CFeld.Feld(11, 18, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEITAENDERUNG BEGINN", SetArbeitszeitAenderungBeginn, BauSteinTyp.Ohne));
          oFeldHelper.Add(new Feld.CFeld.Feld(19, 22, 4, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT DURCHSCHNITTLICH WOECHENTLICH", SetArbeitszeitDurchschnittlWoechentl, BauSteinTyp.Ohne));
          oFeldHelper.Add(new Feld.CFeld.Feld(23, 23, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSTAGE DURCHSCHNITTLICH WOCHE", SetArbeitstageDurchschnittlWoche, BauSteinTyp.Ohne));

        }
      }
      else
      {
        Laenge = 23;
        oFeldHelper.Add(new Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung, BauSteinTyp.Ohne));
        oFeldHelper.Add(new Feld.CFeld.Feld(5, 8, 4, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT WOECHENTLICH", SetArbeitszeitWoechentlich, BauSteinTyp.Ohne));
        oFeldHelper.Add(new Feld.CFeld.Feld(9, 10, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "GRUND ARBEITSZEITAENDERUNG", SetGrundArbeitszeitAenderung, BauSteinTyp.Ohne));
        oFeldHelper.Add(new Feld.CFeld.Feld(11, 18, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEITAENDERUNG BEGINN", SetArbeitszeitAenderungBeginn, BauSteinTyp.Ohne));
        oFeldHelper.Add(new Feld.CFeld.Feld(19, 22, 4, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSZEIT DURCHSCHNITTLICH WOECHENTLICH", SetArbeitszeitDurchschnittlWoechentl, BauSteinTyp.Ohne));
        oFeldHelper.Add(new Feld.CFeld.Feld(23, 23, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Kannangabe, "ARBEITSTAGE DURCHSCHNITTLICH WOCHE", SetArbeitstageDurchschnittlWoche, BauSteinTyp.Ohne));
      }

      // wurde der richtige Editpuffer/Zeile übergeben ???
      if (Zeile.Length < Laenge)
      {
        // Compares against the length of the chosen layout. With versionsNrAlg "02" a 23-character
        // line fails here, while a 25-character line passes for any version.
        throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
      }

      // Checks that the chosen layout's last field ends at the Laenge set in the same branch. If a
      // branch changed one without the other, this throws.
      if (Laenge != oFeldHelper.Felder[oFeldHelper.Felder.Count - 1].StelleBis)
      {
        throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
      }

      // Must be set before the loop because each setter reads its value through CFeldHelper.
      CFeldHelper = oFeldHelper;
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
    /// These remain null until the loop reaches their field; after an early return on an incorrect
    /// Kennung, all five keep null.
    /// </summary>
    public string ArbeitszeitWoechentlich { get; private set; }
    public string GrundArbeitszeitAenderung { get; private set; }
    public string ArbeitszeitAenderungBeginn { get; private set; }
    public string ArbeitszeitDurchschnittlWoechentl { get; private set; }
    public string ArbeitstageDurchschnittlWoche { get; private set; }
    /// <summary>
    /// Setters are called with the registered field name and index 0. They store the string
    /// returned by the helper, even for fields marked Numerisch.
    /// </summary>
    private void SetArbeitszeitWoechentlich(string name, int index)
    {
      // den Wert setzen
      ArbeitszeitWoechentlich = CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetGrundArbeitszeitAenderung(string name, int index)
    {
      // den Wert setzen
      GrundArbeitszeitAenderung = CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetArbeitszeitAenderungBeginn(string name, int index)
    {
      // den Wert setzen
      ArbeitszeitAenderungBeginn = CFeldHelper.GetFieldValueToString(name, index);
    }
    private void SetArbeitszeitDurchschnittlWoechentl(string name, int index)
    {
      // den Wert setzen
      ArbeitszeitDurchschnittlWoechentl = CFeldHelper.GetFieldValueToString(name, index);
    }
    /// <summary>
    /// For "02" or "03" this field covers three characters, otherwise one, so the stored value can
    /// differ in width depending on the version.
    /// </summary>
    private void SetArbeitstageDurchschnittlWoche(string name, int index)
    {
      // den Wert setzen
      ArbeitstageDurchschnittlWoche = CFeldHelper.GetFieldValueToString(name, index);
    }
  }
}
