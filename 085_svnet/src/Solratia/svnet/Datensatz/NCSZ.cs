/*
 * Reads a record of type NCSZ whose first 63 characters hold eight fixed fields; anything after
 * them is passed on as a DBFE block. The constructor reads the version field first, then checks
 * the buffer length and that the last field ends at the minimum length. It then fills all fields
 * in order through CFeldHelper and finally builds DBFE from the remainder.
 */
using System;

using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
  public class NCSZ : DatensatzGemeinsam
  {
    public DBFE DBFE;

    public NCSZ(string zeile)
    {
      SatzTyp = CDatensatz.DatenSatzTyp.NCSZ;
      MaxVersionNr = "06";
      if (String.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
      }
      MinSatzLaenge = 63;
      Zeile = zeile;
      CFeld cFeld = new CFeld(Zeile);
      cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
      cFeld.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VFMM", SetVerfahrensmerkmal));
      cFeld.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender));
      cFeld.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger));
      cFeld.Add(new CFeld.Feld(40, 47, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung));
      cFeld.Add(new CFeld.Feld(48, 53, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "DTNR", SetDateiFolgeNummer));
      cFeld.Add(new CFeld.Feld(54, 61, 8, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "ZLSZ", SetAnzahlSaetze));
      cFeld.Add(new CFeld.Feld(62, 63, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR", SetVersionsNr));
      #region Initialisieren

      CFeldHelper = cFeld;
      // The version number (positions 62-63) is read before the length check and before every
      // other field.
      cFeld.Felder[cFeld.Felder.Count - 1].Setter("VERNR", 0); 
      if (Zeile.Length < MinSatzLaenge)
      {
        throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(SatzTyp), MinSatzLaenge));
      }
      // Guards the field table: VERNR ends at 63, so MinSatzLaenge must be 63.
      if (MinSatzLaenge != cFeld.Felder[cFeld.Felder.Count - 1].StelleBis)
      {
        throw new ArgumentException(String.Format("Die Mindestsatzlänge des \"{0}\" ist falsch definiert ({1} statt {2})", GetSatzTyp(SatzTyp), MinSatzLaenge, cFeld.Felder[cFeld.Felder.Count - 1].StelleBis));
      }
      #endregion Initialisieren

      #region Füllen
      CFeldHelper = cFeld;
      foreach (CFeld.Feld item in cFeld.Felder)
      {
        item.Setter(item.Name, 0);
      }
      #endregion Füllen
      // Substring(63) starts at the 64th character, so a 100-character line gives a 37-character
      // DbfeContainer. A line of exactly 63 characters leaves DbfeContainer as it was before.
      if (zeile.Length > MinSatzLaenge)
      {
        DbfeContainer = Zeile.Substring(MinSatzLaenge);
      }

      // DBFE is constructed in both cases, with whatever DbfeContainer holds.
      SetDBFE(DbfeContainer);
    }

    private void SetDBFE(string dbfeZeile)
    {
      DBFE = new DBFE(dbfeZeile);
    }

    private void SetAnzahlSaetze(string name, int index)
    {
      // ZLSZ is declared alphanumeric but is read as a long.
      AnzahlSaetze = CFeldHelper.GetFieldValueToLong(name, index);
    }

    public long AnzahlSaetze { get; private set; }
  }
}
