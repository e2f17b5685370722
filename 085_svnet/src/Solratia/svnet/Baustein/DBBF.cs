namespace Solratia.svnet.Baustein
{
  using Solratia.svnet.BausteinSub;
  using Solratia.svnet.Feld;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Baustein <code>DBBF</code> für Berufskrankheitenfall
  /// </summary>
  public class DBBF : BausteinGemeinsam
  {
    /// <summary>
    /// Baustein für Berufserkrankungsfall (B)
    /// </summary>
    public List<DBBFBF> Daten;

  /// <summary>
  /// Baustein <code>DBBF</code> für Berufskrankheitenfall
  /// </summary>
  /// <param name="zeile">Inhalt/Puffer für den Baustein</param>
  /// <param name="offset">StartPostion im Baustein</param>
  public DBBF(string zeile, int offset)
      : base()
    {
      // SteinTyp is set first so that the error messages can name the block.
      SteinTyp = BauSteinTyp.DBBF;

      #region Prüfung des Inhalts des Puffers

      if (string.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      }

      #endregion Prüfung des Inhalts des Puffers

      OffSet = offset;
      MaxAnzahl = 1;
      Anzahl = 1;
      // LaengeBf starts at 0 and grows only by the lengths of the sub-blocks that are actually
      // read.
      LaengeBf = 0;

      Zeile = zeile;

      Daten = new List<DBBFBF>();

      Solratia.svnet.Feld.CFeld f = new Feld.CFeld(Zeile, OffSet);

      // The header length is 20, equal to the end of RESERVE (6..20).
      Laenge = 20;

      f.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
      // ANBF is a single digit, so at most 9 sub-blocks can follow the header.
      f.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 5, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ANBF", new Feld.CFeld.Feld.SetValue(SetAnzahlBf), BauSteinTyp.Ohne));
      f.Add(new Solratia.svnet.Feld.CFeld.Feld(6, 20, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE", new Feld.CFeld.Feld.SetValue(SetReserve), BauSteinTyp.Ohne));

      // Prüfung ob der Inhalt des Puffers groß genug um alle Felder zu übertragen
      if (Zeile.Length < Laenge)
      {
        throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!"
        , GetSteinTyp(SteinTyp), Laenge));
      }

      // Prüfung, ob die Länge korrespondiert mit der letzen Felddefinition und der Länge
      if (Laenge != f.Felder[f.Felder.Count - 1].StelleBis)
      {
        throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
      }

      #region Auswertung der Steuersätze

      // Must be assigned before the setters run, because they read through CFeldHelper.
      CFeldHelper = f;

      foreach (Solratia.svnet.Feld.CFeld.Feld item in f.Felder)
      {
        // Inhaltsermittlung des Feldes
        item.Setter(item.Name, 0);

        // keine weitere Felderprüfung mehr, wenn bereits bei der Kennung ein Fehler festgestellt wurde
        if (!KennungKorrekt)
        {
          break;
        }
      }

      #endregion Auswertung der Steuersätze

      // verarbeiten der BF-Bausteine
      for (int i = 0; (i < AnzahlBf) && KennungKorrekt; i++)
      {
        // offset ist identisch für alle BFs
        DBBFBF b = new DBBFBF(Zeile, OffSet + Laenge, i);

        Daten.Add(b);

        // For example, 3 sub-blocks of 30 characters each give LaengeBf = 90, so the header plus
        // its sub-blocks span 20 + 90 = 110 characters.
        LaengeBf = LaengeBf + b.Laenge;
      }
    }

  public int AnzahlBf { get; private set; }
	private void SetAnzahlBf(string name, int index)
	{
	  AnzahlBf = CFeldHelper.GetFieldValueToInt(name, index);
	}

  public int LaengeBf { get; }

  public string Reserve { get; private set; }
	private void SetReserve(string name, int index)
	{
	  Reserve = CFeldHelper.GetFieldValueToString(name, index);
	}

  }
}
