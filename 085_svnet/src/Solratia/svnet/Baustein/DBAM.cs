using System;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
  /// <summary>
  /// Data block of 55 characters: identifier, four-digit calendar year and 47 reserve characters.
  /// </summary>
  public class DBAM : BausteinGemeinsam
  {
    public DBAM(string zeile, int offset)
    {
      SteinTyp = BauSteinTyp.DBAM;

      // Wenn der Puffer leer ist, wird ein Fehler ausgelöst
      if (String.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      }

      // ab der Stelle wird ausgewertet
      OffSet = offset;

      MaxAnzahl = 1;
      // Only one occurrence is allowed, so the count is fixed at 1.
      Anzahl = 1;
      // der Puffer
      Zeile = zeile;

      // Satzlänge
      Laenge = 55;

      // Field positions are counted from OffSet, so 1 to 55 refer to the block inside a longer
      // record.
      CFeld cFeld = new CFeld(Zeile, OffSet);
      cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
      cFeld.Add(new CFeld.Feld(5, 8, 4, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "AFKJ", SetKalenderjahr));
      cFeld.Add(new CFeld.Feld(9, 55, 47, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve));
      #region Auswerten

      // war der Puffer lang genug
      if (Zeile.Length < Laenge)
      {
        throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSteinTyp(SteinTyp), Laenge));
      }

      // Plausibilitätsprüfung der Feldlänge im CFeld und der Definition 
      // (nur für die Entwicklung interessant, damit bei einer Änderung im CFeld die Definition auch angepasst wird)
      if (Laenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
      {
        throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
      }

      // die Felder aus dem Puffer belegen
      CFeldHelper = cFeld;
      foreach (CFeld.Feld item in cFeld.Felder)
      {
        item.Setter(item.Name, 0);
        // SetKennung throws before returning false, so in practice this exit is not reached with
        // KennungKorrekt false.
        if (!KennungKorrekt)
        {
          return;
        }
      }
      #endregion Auswerten

    }


    private void SetKalenderjahr(string name, int index)
    {
      Kalenderjahr = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetReserve(string name, int index)
    {
      Reserve = CFeldHelper.GetFieldValueToString(name, index);
    }


    public string Kalenderjahr { get; private set; }

    public string Reserve { get; private set; }

  }
}
