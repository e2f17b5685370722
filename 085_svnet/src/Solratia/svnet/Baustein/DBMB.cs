/*
 * Parses one fixed-width DBMB block of 64 characters out of a buffer, starting at a given offset,
 * into string properties. The constructor checks the buffer and describes the five fields by
 * 1-based start, end and length in a CFeld. It then calls each field's setter in list order. Every
 * setter reads its own field back through CFeldHelper by name, so CFeldHelper must point at the
 * new CFeld before that loop runs.
 */
using System;

using Solratia.svnet.Feld;

namespace Solratia.svnet.Baustein
{
  public class DBMB : BausteinGemeinsam
  {
    public DBMB(string zeile, int offset)
    {
      SteinTyp = BauSteinTyp.DBMB;

      // Wenn der Puffer leer ist, wird ein Fehler ausgelöst
      if (String.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      }

      // ab der Stelle wird ausgewertet
      OffSet = offset;

      // Only one occurrence of this block per record is allowed, and this one is counted as
      // present.
      MaxAnzahl = 1;
      Anzahl = 1;
      // der Puffer
      Zeile = zeile;

      // Satzlänge
      Laenge = 64;

      CFeld cFeld = new CFeld(Zeile, OffSet);
      // The identifier comes first, so SetKennung compares it with "DBMB" (the first four
      // upper-case letters of the type name) before any other field is read; a mismatch throws.
      cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
      cFeld.Add(new CFeld.Feld(5, 5, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KENNZST", SetStornierung));
      cFeld.Add(new CFeld.Feld(6, 6, 1, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "MGST", SetMitgliedschaft));
      cFeld.Add(new CFeld.Feld(7, 14, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZRBM", SetZeitraumBeginn));
      cFeld.Add(new CFeld.Feld(15, 64, 50, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "RESERVE", SetReserve));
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
        // Index 0 because the block holds a single occurrence (MaxAnzahl 1).
        item.Setter(item.Name, 0);
        if (!KennungKorrekt)
        {
          return;
        }
      }
      #endregion Auswerten

    }

    private void SetStornierung(string name, int index)
    {
      Stornierung = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetMitgliedschaft(string name, int index)
    {
      Mitgliedschaft = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetZeitraumBeginn(string name, int index)
    {
      ZeitraumBeginn = CFeldHelper.GetFieldValueToString(name, index);
    }

    private void SetReserve(string name, int index)
    {
      Reserve = CFeldHelper.GetFieldValueToString(name, index);
    }


    public string Stornierung { get; private set; }

    public string Mitgliedschaft { get; private set; }

    public string ZeitraumBeginn { get; private set; }

    public string Reserve { get; private set; }

  }
}
