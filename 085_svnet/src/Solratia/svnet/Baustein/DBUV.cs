namespace Solratia.svnet.Baustein
{
  using Solratia.svnet.BausteinSub;
  using Solratia.svnet.Feld;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Baustein <code>DBUV</code> für Der Unfallversichertenkopf
  /// </summary>
  public class DBUV : BausteinGemeinsam
  {
    /// <summary>
    /// Daten aus den Unfallversichertenblöcken
    /// </summary>
    public List<DBUVUV> UvDaten;

    /// <summary>
    /// Baustein <code>DBUV</code> für Der Unfallversichertenkopf
    /// </summary>
    /// <param name="zeile">Inhalt/Puffer für den Baustein</param>
    /// <param name="offset">StartPostion im Baustein</param>
    /// <param name="dsmeVersion">Version der DSME - wichtig für Längenerkennung</param>
    public DBUV(string zeile, int offset, string dsmeVersion) : base()
    {
      // SteinTyp is set first so that the error messages can name the block.
      SteinTyp = BauSteinTyp.DBUV;

      #region Prüfung des Inhalts des Puffers

      if (string.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      }

      #endregion Prüfung des Inhalts des Puffers

      // Länge muss in Abhängigkeit zu dsmeVersion gesetzt werden,
      // Baustein wurde je nach dsVersion unterschiedlich umgebaut
      int l123, l0608;
      // These are the end positions of the last field: 41 for the newer layout (ANUV at 40..41)
      // and 20 for versions 02 to 06 (RESERVE at 6..20).
      l123 = 41;
      l0608 = 20;

      OffSet = offset;
      MaxAnzahl = 1;
      Anzahl = 1;
      LaengeUv = 0;

      Zeile = zeile;

      UvDaten = new List<DBUVUV>();

      Solratia.svnet.Feld.CFeld f = new Feld.CFeld(Zeile, OffSet);

      // Länge auf alte und neue Länge {123}
      if (dsmeVersion != null)
      {
        switch (dsmeVersion)
        {
          // Versions 02 to 06 use the short 20-character layout. It has no BBNRUV or MNR, so those
          // properties stay null.
          case "02":
          case "03":
          case "04":
          case "05":
          case "06":
            Laenge = l0608;
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
            // In the short layout ANUV is one digit (0 to 9). In the long layout it is two digits
            // (0 to 99).
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 5, 1, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ANUV", new Feld.CFeld.Feld.SetValue(SetAnzahlUv), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(6, 20, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Pflichtangabe, "RESERVE", new Feld.CFeld.Feld.SetValue(SetReserve), BauSteinTyp.Ohne));
            break;
          // Any other version, including an unknown or empty one, uses the 41-character layout,
          // just like a null version does.
          default:
            Laenge = l123;
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 19, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRUV", new Feld.CFeld.Feld.SetValue(SetBbnrUv), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(20, 39, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MNR", new Feld.CFeld.Feld.SetValue(SetMitgliedsNr), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(40, 41, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ANUV", new Feld.CFeld.Feld.SetValue(SetAnzahlUv), BauSteinTyp.Ohne));
            break;
        }
      } else
      {
        // fall back auf neue länge, wenn dsmeVersion nicht gesetzt wurde
        Laenge = l123;
        // This list must stay identical to the default branch above. Both describe the
        // 41-character layout.
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 19, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "BBNRUV", new Feld.CFeld.Feld.SetValue(SetBbnrUv), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(20, 39, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "MNR", new Feld.CFeld.Feld.SetValue(SetMitgliedsNr), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(40, 41, 2, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "ANUV", new Feld.CFeld.Feld.SetValue(SetAnzahlUv), BauSteinTyp.Ohne));
      }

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

      // The setters read through CFeldHelper, so it must be assigned before the loop calls them.
      CFeldHelper = f;

      // KE is read first. A wrong Kennung stops the loop here, and AnzahlUv stays 0, so no
      // sub-blocks are read.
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

      // Unfallversichertenblöcken (DBUV-UV)
      for (int i = 0; i < AnzahlUv && KennungKorrekt; i++)
      {
        // offset ist identisch für alle VA
        DBUVUV b = new DBUVUV(Zeile, OffSet + Laenge, i, dsmeVersion);

        UvDaten.Add(b);

        // LaengeUv is the sum of all sub-block lengths. Added to Laenge, it gives the span of the
        // whole DBUV block.
        LaengeUv = LaengeUv + b.Laenge;
      }
    }

  public string BbnrUv { get; private set; }
	private void SetBbnrUv(string name, int index)
	{
	  BbnrUv = CFeldHelper.GetFieldValueToString(name, index);
	}

  public string MitgliedsNr { get; private set; }
	private void SetMitgliedsNr(string name, int index)
	{
	  MitgliedsNr = CFeldHelper.GetFieldValueToString(name, index);
	}

  public int AnzahlUv { get; private set; }
	private void SetAnzahlUv(string name, int index)
	{
	  AnzahlUv = CFeldHelper.GetFieldValueToInt(name, index);
	}

  public int LaengeUv { get; private set; }

  public string Reserve { get; private set; }
	private void SetReserve(string name, int index)
	{
	  Reserve = CFeldHelper.GetFieldValueToString(name, index);
	}

  }
}
