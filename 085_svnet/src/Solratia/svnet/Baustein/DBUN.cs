/*
 * Reads one fixed-width record from a text buffer into string properties, choosing one of three
 * column layouts by the `dslwVersion` argument. The constructor first builds a `CFeld` field table
 * for the chosen layout. It then checks the buffer length against that layout and stores the table
 * in `CFeldHelper`. Finally it calls each field's setter in table order, so every property is
 * filled through `CFeldHelper`. Each setter copies only the value for the field name it is handed.
 * So the same setter serves fields with different names and positions across layouts. Properties
 * that a layout does not define keep their default null.
 */
namespace Solratia.svnet.Baustein
{
  using Solratia.svnet.Feld;
  using System;

  /// <summary>
  /// Baustein <code>DBUN</code> für Berechnungsunfall
  /// </summary>
  public class DBUN : BausteinGemeinsam
  {
    /// <summary>
    /// Baustein <code>DBUN</code> für Berechnungsunfall
    /// </summary>
    /// <param name="zeile">Inhalt/Puffer für den Baustein</param>
    /// <param name="offset">StartPostion im Baustein</param>
    /// <param name="dslwVersion">Version der DSLW - wichtig für die Längenerkennung</param>
    public DBUN(string zeile, int offset, string dslwVersion)
      : base()
    {
      SteinTyp = BauSteinTyp.DBUN;

      #region Prüfung des Inhalts des Puffers

      // This runs before any length is chosen, so a null or empty buffer throws
      // `ArgumentException` here rather than failing later at `Zeile.Length`.
      if (string.IsNullOrEmpty(zeile))
      {
        throw new ArgumentException("Der Puffer für den \"" + GetSteinTyp(SteinTyp) + "\" darf nicht leer sein!");
      }

      #endregion Prüfung des Inhalts des Puffers

      // Länge muss in Abhängigkeit zu dslwVersion gesetzt werden,
      // Baustein wurde je nach dsVersion unterschiedlich umgebaut
      int l123, l08, l007;
      // Each length equals the `StelleBis` of the last field in its layout: 127 for the default
      // layout, 87 for versions 08 to 10 and 79 for version 07. The consistency check after the
      // switch throws if one of these and its field table drift apart.
      l123 = 127;
      l08 = 87;
      l007 = 79;

      OffSet = offset;
      MaxAnzahl = 1;
      Anzahl = 1;

      Zeile = zeile;

      // The field definitions added below are positioned relative to `OffSet` inside `Zeile` and
      // are later read back by name through `CFeldHelper`.
      Solratia.svnet.Feld.CFeld f = new Feld.CFeld(Zeile, OffSet);

      #region Prüfung der Länge des Puffers und Definition der Länge des DBUN

      // A null version gets the same 127-character layout as the switch's default branch.
      if (dslwVersion != null)
      {
        switch (dslwVersion)
        {
          // Each field is given as from, to, width with both ends inclusive, so width = to - from
          // + 1; for example IKUV spans 33 to 47, which is 15 characters.
          case "08":
          case "09":
          case "10":
            Laenge = l08;
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 24, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNFALLAZ", new Feld.CFeld.Feld.SetValue(SetUnfallaktenzeichen), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(25, 32, 8, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "V-TAG", new Feld.CFeld.Feld.SetValue(SetTagVersicherungsfall), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(33, 47, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", new Feld.CFeld.Feld.SetValue(SetIkTraeger), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(48, 55, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZUSCHL-1", new Feld.CFeld.Feld.SetValue(SetZuschlaege1), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(56, 63, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZUSCHL-2", new Feld.CFeld.Feld.SetValue(SetZuschlaege2), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(64, 71, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZUSCHL-3", new Feld.CFeld.Feld.SetValue(SetZuschlaege3), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(72, 79, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "FREISTZUSCHL", new Feld.CFeld.Feld.SetValue(SetAusgefZuschlaege), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(80, 87, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZUV", new Feld.CFeld.Feld.SetValue(SetEinmalZahlungen), BauSteinTyp.Ohne));
            break;

          // This layout is the 08 to 10 layout without FREISTZUSCHL, so ZU1 to ZU3 sit at the same
          // columns and EZUV moves from 80..87 to 72..79.
          case "07":
            Laenge = l007;
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 24, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNKZ", new Feld.CFeld.Feld.SetValue(SetUnfallaktenzeichen), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(25, 32, 8, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "V-TAG", new Feld.CFeld.Feld.SetValue(SetTagVersicherungsfall), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(33, 47, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", new Feld.CFeld.Feld.SetValue(SetIkTraeger), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(48, 55, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU1", new Feld.CFeld.Feld.SetValue(SetZuschlaege1), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(56, 63, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU2", new Feld.CFeld.Feld.SetValue(SetZuschlaege2), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(64, 71, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU3", new Feld.CFeld.Feld.SetValue(SetZuschlaege3), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(72, 79, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "EZUV", new Feld.CFeld.Feld.SetValue(SetEinmalZahlungen), BauSteinTyp.Ohne));
            break;

          // Any version string not listed, including an empty string, falls into this layout, just
          // like a null version.
          default:
            Laenge = l123;
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 24, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNKZ", new Feld.CFeld.Feld.SetValue(SetUnfallaktenzeichen), BauSteinTyp.Ohne));
            // The accident-day field is read through `SetUnfalltag`, which writes
            // `TagVersicherungsfall`. The V-TAG fields of the other layouts fill that same
            // property.
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(25, 32, 8, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UTAG", new Feld.CFeld.Feld.SetValue(SetUnfalltag), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(33, 47, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", new Feld.CFeld.Feld.SetValue(SetIkTraeger), BauSteinTyp.Ohne));
            // LSTFR is the only field from column 48 on that is declared alphanumeric; the columns
            // after it alternate begin, end and surcharge triples.
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(48, 55, 8, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTFR", new Feld.CFeld.Feld.SetValue(SetLstFreiZuschlaege), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(56, 63, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTBG1", new Feld.CFeld.Feld.SetValue(SetBeginn1), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(64, 71, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTEN1", new Feld.CFeld.Feld.SetValue(SetEnde1), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(72, 79, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU1", new Feld.CFeld.Feld.SetValue(SetZuschlaege1), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(80, 87, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTBG2", new Feld.CFeld.Feld.SetValue(SetBeginn2), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(88, 95, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTEN2", new Feld.CFeld.Feld.SetValue(SetEnde2), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(96, 103, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU2", new Feld.CFeld.Feld.SetValue(SetZuschlaege2), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(104, 111, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTBG3", new Feld.CFeld.Feld.SetValue(SetBeginn3), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(112, 119, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTEN3", new Feld.CFeld.Feld.SetValue(SetEnde3), BauSteinTyp.Ohne));
            f.Add(new Solratia.svnet.Feld.CFeld.Feld(120, 127, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU3", new Feld.CFeld.Feld.SetValue(SetZuschlaege3), BauSteinTyp.Ohne));
            break;
        }
      }
      else
      {
        // Bausteinlänge auf Musterlänge {123}
        Laenge = l123;
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(1, 4, 4, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.Mussangabe, "KE", new Feld.CFeld.Feld.SetValue(SetKennung), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(5, 24, 20, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UNKZ", new Feld.CFeld.Feld.SetValue(SetUnfallaktenzeichen), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(25, 32, 8, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "UTAG", new Feld.CFeld.Feld.SetValue(SetUnfalltag), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(33, 47, 15, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "IKUV", new Feld.CFeld.Feld.SetValue(SetIkTraeger), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(48, 55, 8, Feld.CFeld.Feld.DatenTyp.AlphaNumerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTFR", new Feld.CFeld.Feld.SetValue(SetLstFreiZuschlaege), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(56, 63, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTBG1", new Feld.CFeld.Feld.SetValue(SetBeginn1), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(64, 71, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTEN1", new Feld.CFeld.Feld.SetValue(SetEnde1), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(72, 79, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU1", new Feld.CFeld.Feld.SetValue(SetZuschlaege1), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(80, 87, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTBG2", new Feld.CFeld.Feld.SetValue(SetBeginn2), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(88, 95, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTEN2", new Feld.CFeld.Feld.SetValue(SetEnde2), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(96, 103, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU2", new Feld.CFeld.Feld.SetValue(SetZuschlaege2), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(104, 111, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTBG3", new Feld.CFeld.Feld.SetValue(SetBeginn3), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(112, 119, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "LSTEN3", new Feld.CFeld.Feld.SetValue(SetEnde3), BauSteinTyp.Ohne));
        f.Add(new Solratia.svnet.Feld.CFeld.Feld(120, 127, 8, Feld.CFeld.Feld.DatenTyp.Numerisch, Feld.CFeld.Feld.ArtTyp.MussangabeBedingungen, "ZU3", new Feld.CFeld.Feld.SetValue(SetZuschlaege3), BauSteinTyp.Ohne));
      }

      // Prüfung ob der Inhalt des Puffers groß genug um alle Felder zu übertragen
      if (Zeile.Length < Laenge)
      {
        // The check compares the whole buffer length with `Laenge` and does not add `OffSet`. With
        // version "07", a 78-character buffer throws and a 79-character one passes.
        throw new ArgumentException(string.Format("Der Puffer für den \"{0}\" muss mindestens {1} Zeichen enthalten!"
        , GetSteinTyp(SteinTyp), Laenge));
      }

      // Prüfung, ob die Länge korrespondiert mit der letzen Felddefinition und der Länge
      if (Laenge != f.Felder[f.Felder.Count - 1].StelleBis)
      {
        // This holds the invariant that the record length and the end of the last field agree. For
        // the default layout, ZU3 ends at 127, which matches `Laenge`.
        throw new ArgumentException("Die Länge des \"" + GetSteinTyp(SteinTyp) + "\" ist falsch definiert");
      }

      #endregion Prüfung der Länge des Puffers und Definition der Länge des DBUN

      #region Auswertung der Steuersätze

      // This assignment must come before the setter loop, because every `Set...` method reads its
      // value through `CFeldHelper`.
      CFeldHelper = f;

      // Setters run in the order the fields were added, each with index 0, since this record
      // occurs once.
      foreach (Solratia.svnet.Feld.CFeld.Feld item in f.Felder)
      {
        // Inhaltsermittlung des Feldes
        item.Setter(item.Name, 0);

        // keine weitere Felderprüfung mehr, wenn bereits bei der Kennung ein Fehler festgestellt wurde
        if (!KennungKorrekt)
        {
          // KE is the first field in every layout. If `KennungKorrekt` is false right after its
          // setter, none of the other properties are set and they stay null.
          break;
        }
      }

      #endregion Auswertung der Steuersätze
    }

  /// <summary>
  /// Filled in every layout, from field UNFALLAZ for versions 08 to 10 and UNKZ otherwise; the
  /// setter reads whichever name the field table passes in.
  /// </summary>
  public string Unfallaktenzeichen { get; private set; }
	private void SetUnfallaktenzeichen(string name, int index)
	{
	  Unfallaktenzeichen = CFeldHelper.GetFieldValueToString(name, index);
	}

	/// <summary>
	/// There is no separate accident-day property, so in the default layout the UTAG value is what
	/// `TagVersicherungsfall` returns.
	/// </summary>
	private void SetUnfalltag(string name, int index)
	{
	  TagVersicherungsfall = CFeldHelper.GetFieldValueToString(name, index);
	}

  /// <summary>
  /// Filled in every layout from columns 33 to 47.
  /// </summary>
  public string IkTraeger { get; private set; }
	private void SetIkTraeger(string name, int index)
	{
	  IkTraeger = CFeldHelper.GetFieldValueToString(name, index);
	}

  /// <summary>
  /// Set only by the 127-character layout and null for versions 07 to 10.
  /// </summary>
  public string LstFreiZuschlaege { get; private set; }
	private void SetLstFreiZuschlaege(string name, int index)
	{
	  LstFreiZuschlaege = CFeldHelper.GetFieldValueToString(name, index);
	}

  /// <summary>
  /// `Beginn1` to `Beginn3` and `Ende1` to `Ende3` exist only in the 127-character layout. For
  /// versions 07 to 10 they stay null.
  /// </summary>
  public string Beginn1 { get; private set; }
	private void SetBeginn1(string name, int index)
	{
	  Beginn1 = CFeldHelper.GetFieldValueToString(name, index);
	}

  public string Ende1 { get; private set; }
	private void SetEnde1(string name, int index)
	{
	  Ende1 = CFeldHelper.GetFieldValueToString(name, index);
	}

  /// <summary>
  /// The column differs by layout: 48..55 for versions 07 to 10, but 72..79 in the 127-character
  /// layout. The value is kept as a string even where the field is declared numeric.
  /// </summary>
  public string Zuschlaege1 { get; private set; }
	private void SetZuschlaege1(string name, int index)
	{
	  Zuschlaege1 = CFeldHelper.GetFieldValueToString(name, index);
	}

  public string Beginn2 { get; private set; }
	private void SetBeginn2(string name, int index)
	{
	  Beginn2 = CFeldHelper.GetFieldValueToString(name, index);
	}

  public string Ende2 { get; private set; }
	private void SetEnde2(string name, int index)
	{
	  Ende2 = CFeldHelper.GetFieldValueToString(name, index);
	}

  /// <summary>
  /// Taken from 56..63 for versions 07 to 10 and from 96..103 in the 127-character layout.
  /// </summary>
  public string Zuschlaege2 { get; private set; }
	private void SetZuschlaege2(string name, int index)
	{
	  Zuschlaege2 = CFeldHelper.GetFieldValueToString(name, index);
	}

  public string Beginn3 { get; private set; }
	private void SetBeginn3(string name, int index)
	{
	  Beginn3 = CFeldHelper.GetFieldValueToString(name, index);
	}

  public string Ende3 { get; private set; }
	private void SetEnde3(string name, int index)
	{
	  Ende3 = CFeldHelper.GetFieldValueToString(name, index);
	}

  /// <summary>
  /// Taken from 64..71 for versions 07 to 10 and from 120..127 in the 127-character layout.
  /// </summary>
  public string Zuschlaege3 { get; private set; }
	private void SetZuschlaege3(string name, int index)
	{
	  Zuschlaege3 = CFeldHelper.GetFieldValueToString(name, index);
	}

  /// <summary>
  /// Only the 08 to 10 layout defines FREISTZUSCHL (columns 72..79); in every other layout this
  /// stays null.
  /// </summary>
  public string AusgefZuschlaege { get; set; }
	private void SetAusgefZuschlaege(string name, int index)
	{
	  AusgefZuschlaege = CFeldHelper.GetFieldValueToString(name, index);
	}

  /// <summary>
  /// Written by both `SetTagVersicherungsfall` (V-TAG, versions 07 to 10) and `SetUnfalltag` (UTAG,
  /// default layout), so exactly one of them fills it per record.
  /// </summary>
  public string TagVersicherungsfall { get; private set; }
	private void SetTagVersicherungsfall(string name, int index)
	{
	  TagVersicherungsfall = CFeldHelper.GetFieldValueToString(name, index);
	}

  /// <summary>
  /// Read from 80..87 for versions 08 to 10 and from 72..79 for version 07. The 127-character
  /// layout has no such field, so it stays null there.
  /// </summary>
  public string EinmalZahlungen { get; private set; }
	private void SetEinmalZahlungen(string name, int index)
	{
	  EinmalZahlungen = CFeldHelper.GetFieldValueToString(name, index);
	}

  }
}
