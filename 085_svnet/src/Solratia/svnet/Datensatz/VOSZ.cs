/*
 * Reads a record of type VOSZ whose first 105 characters hold eight fixed fields. The leading
 * fields match NCSZ, but a 50-character sender name takes the place of the record count, and text
 * beyond position 105 becomes the DBFE block. The steps run in a fixed order: version field,
 * length check, field-table check, filling of all fields through CFeldHelper, then DBFE
 * construction.
 */
using System;

using Solratia.svnet.Baustein;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
  public class VOSZ : DatensatzGemeinsam
  {
    public DBFE DBFE;

    public VOSZ(string zeile)
    {
      SatzTyp = CDatensatz.DatenSatzTyp.VOSZ;
      MaxVersionNr = "06";
      if (String.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException("Der Puffer für den \"" + GetSatzTyp(SatzTyp) + "\" darf nicht leer sein!");
      }
      MinSatzLaenge = 105;
      Zeile = zeile;
      CFeld cFeld = new CFeld(Zeile);
      cFeld.Add(new CFeld.Feld(1, 4, 4, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "KE", SetKennung));
      cFeld.Add(new CFeld.Feld(5, 9, 5, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "VFMM", SetVerfahrensmerkmal));
      cFeld.Add(new CFeld.Feld(10, 24, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNRAB", SetBbnrAbsender));
      cFeld.Add(new CFeld.Feld(25, 39, 15, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "BBNREP", SetBbnrEmpfaenger));
      cFeld.Add(new CFeld.Feld(40, 47, 8, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "ED", SetDatumErstellung));
      cFeld.Add(new CFeld.Feld(48, 53, 6, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "DTNR", SetDateiFolgeNummer));
      // Positions 54-103 hold 50 characters, leaving 104-105 for the version.
      cFeld.Add(new CFeld.Feld(54, 103, 50, CFeld.Feld.DatenTyp.AlphaNumerisch, CFeld.Feld.ArtTyp.Mussangabe, "NAAB",SetNameAbsender));
      cFeld.Add(new CFeld.Feld(104, 105, 2, CFeld.Feld.DatenTyp.Numerisch, CFeld.Feld.ArtTyp.Mussangabe, "VERNR",  SetVersionsNr));
      #region Initialisieren

      CFeldHelper = cFeld;
      // As in the fill loop, the setter reads through CFeldHelper, so CFeldHelper is assigned just
      // before this call.
      cFeld.Felder[cFeld.Felder.Count - 1].Setter("VERNR", 0); 
      if (Zeile.Length < MinSatzLaenge)
      {
        throw new ArgumentException(String.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!", GetSatzTyp(SatzTyp), MinSatzLaenge));
      }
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
      // A 130-character line gives a 25-character DbfeContainer starting at index 105. A line of
      // exactly 105 characters leaves it unchanged.
      if (zeile.Length > MinSatzLaenge)
      {
        DbfeContainer = Zeile.Substring(MinSatzLaenge);
      }

      SetDBFE(DbfeContainer);
    }

    private void SetDBFE(string dbfeZeile)
    {
      DBFE = new DBFE(dbfeZeile);
    }

    private void SetNameAbsender(string name, int index)
    {
      // Stored as the string returned for field NAAB; no further conversion happens here.
      NameAbsender = CFeldHelper.GetFieldValueToString(name, index);
    }

    public string NameAbsender { get; private set; }
  }
}
