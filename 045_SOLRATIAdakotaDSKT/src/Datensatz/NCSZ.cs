using SOLRATIA.dakota.DSKT.Baustein;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.Datensatz;

/// <summary>
/// Datensatztyp NCSZ
/// </summary>
public class NCSZ : DatensatzGemeinsam
{
    /// <summary>
    /// Gibt die Anzahl der Datensätze (Z1 und Z2) in Block 2 des Datenträger-Nachherrschrichtensatzes an.
    /// </summary>
    [FeldName("ZLSZ")]
    public string AnzahlSaetzeRaw { get; set; } = string.Empty;

    /// <summary>
    /// DBFE - (Bausteinsfehler Meldung)
    /// </summary>
    public DBFE DBFE;

    /// <summary>
    /// Gibt an wie viele Datensätze (Z1 und Z2) die DEÜV-Datei mit den DSKT umfasst
    /// </summary>
    public long AnzahlSaetze
    {
        // long.Parse throws on a blank or non-numeric ZLSZ. A null value is treated as 0.
        get => long.Parse(AnzahlSaetzeRaw ?? "0");
    }

    /// <summary>
    /// Konstuktor NCSZ
    /// </summary>
    /// <param name="zeile">Zeile des Datensatzes</param>
    public NCSZ(string zeile)
    {
        InitDatensatz();

        if (string.IsNullOrWhiteSpace(zeile))
        {
            throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" darf nicht leer sein!");
        }

        Zeile = zeile;
        // In this record type the version sits at positions 62 to 63, at the end of the fixed
        // part.
        VersionsNr = GetVersionsNr(zeile, 62, 63);
        CFeldHelper = SetFelder();
        ValidateValueLength(Zeile, CFeldHelper.Felder[^1].StelleBis);
        ValidateFieldConfiguration(CFeldHelper);

        var values = ParseValues(CFeldHelper, 0);
        AutomaticMapper.MapAutomatically(this, values);

        // Error blocks follow directly after the 63-character fixed part.
        DBFE = new DBFE(GetDBFE(MinSatzLaenge));
    }

    /// <summary>
    /// ToString auf "NCSZ" Objekt
    /// </summary>
    /// <param name="versionsNr">Versionsnummer</param>
    /// <returns>Datensatz als String</returns>
    public string ToString(string versionsNr)
    {
        InitDatensatz();
        Kennung = GetSatzTyp(SatzTyp);
        VersionsNr = versionsNr;

        var sb = new System.Text.StringBuilder();
        // Reuses CFeldHelper from the parsing step, because NCSZ has only one layout.
        sb.Append(AutomaticMapper.SerializeAutomatically(this, CFeldHelper));
        sb.Append(DBFE?.ToString());
        return sb.ToString();
    }

    #region Private Methods

    private void InitDatensatz()
    {
        SatzTyp = CDatensatz.DatenSatzTyp.NCSZ;
        MaxVersionNr = "06";
    }

    private FieldSet SetFelder()
    {
        MinSatzLaenge = 63;
        var fieldHelper = new FieldSet(Zeile, 0, 0)
                    {
                        new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"),
                        new FieldDefinition(5, 9, 5, FiledDataTyp.AlphaNumerisch, "VFMM"),
                        new FieldDefinition(10, 24, 15, FiledDataTyp.AlphaNumerisch, "BBNRAB"),
                        new FieldDefinition(25, 39, 15, FiledDataTyp.AlphaNumerisch, "BBNREP"),
                        new FieldDefinition(40, 47, 8, FiledDataTyp.Numerisch, "ED"),
                        new FieldDefinition(48, 53, 6, FiledDataTyp.Numerisch, "DTNR"),
                        new FieldDefinition(54, 61, 8, FiledDataTyp.Numerisch, "ZLSZ"),
                        new FieldDefinition(62, 63, 2, FiledDataTyp.Numerisch, "VERNR")
                    };
        return fieldHelper;
    }

    #endregion
}
