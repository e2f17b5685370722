/*
 * Parses a VOSZ record with a fixed 105-character layout into named fields mapped onto the
 * properties, and hands the rest of the line after position 105 to DBFE as the error tail.
 * ToString writes the fields back, followed by the error entries.
 */
using SOLRATIA.dakota.DSKT.Baustein;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.Datensatz;

/// <summary>
/// Datensatztyp VOSZ
/// </summary>
public class VOSZ : DatensatzGemeinsam
{
    /// <summary>
    /// Name des Absenders
    /// </summary>
    [FeldName("NAAB")]
    public string? NameAbsender { get; set; }

    /// <summary>
    /// DBFE - (Bausteinsfehler Meldung)
    /// </summary>
    public DBFE DBFE;

    /// <summary>
    /// Konstruktor VOSZ
    /// </summary>
    public VOSZ(string zeile)
    {
        // Runs first so the empty-line message can name the record type.
        InitDatensatz();

        if (string.IsNullOrWhiteSpace(zeile))
        {
            throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" darf nicht leer sein!");
        }

        Zeile = zeile;
        // Positions 104 to 105 are the VERNR field at the end of the layout.
        VersionsNr = GetVersionsNr(zeile, 104, 105);
        CFeldHelper = SetFelder();
        // The last field ends at 105, so shorter lines throw before any field is read.
        ValidateValueLength(Zeile, CFeldHelper.Felder[^1].StelleBis);
        ValidateFieldConfiguration(CFeldHelper);

        var values = ParseValues(CFeldHelper, 0);
        AutomaticMapper.MapAutomatically(this, values);

        // SetFelder has set MinSatzLaenge to 105, so the error tail begins right after the fixed
        // fields.
        DBFE = new DBFE(GetDBFE(MinSatzLaenge));
    }

    /// <summary>
    /// Erstellt einen String Datensatz "VOSZ"
    /// </summary>
    public string ToString(string versionsNr)
    {
        // Reuses the field set built in the constructor; only the type, Kennung and version are
        // refreshed.
        InitDatensatz();
        Kennung = GetSatzTyp(SatzTyp);
        VersionsNr = versionsNr;

        var sb = new System.Text.StringBuilder();
        sb.Append(AutomaticMapper.SerializeAutomatically(this, CFeldHelper));
        sb.Append(DBFE?.ToString());
        return sb.ToString();
    }

    #region Private Methods

    private void InitDatensatz()
    {
        SatzTyp = CDatensatz.DatenSatzTyp.VOSZ;
        MaxVersionNr = "06";
    }

    private FieldSet SetFelder()
    {
        // Must equal the end of the last field: the widths 4+5+15+15+8+6+50+2 add up to 105.
        MinSatzLaenge = 105;
        var fieldHelper = new FieldSet(Zeile, 0, 0)
        {
            new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"),
            new FieldDefinition(5, 9, 5, FiledDataTyp.AlphaNumerisch, "VFMM"),
            new FieldDefinition(10, 24, 15, FiledDataTyp.AlphaNumerisch, "BBNRAB"),
            new FieldDefinition(25, 39, 15, FiledDataTyp.AlphaNumerisch, "BBNREP"),
            new FieldDefinition(40, 47, 8, FiledDataTyp.Numerisch, "ED"),
            new FieldDefinition(48, 53, 6, FiledDataTyp.Numerisch, "DTNR"),
            new FieldDefinition(54, 103, 50, FiledDataTyp.AlphaNumerisch, "NAAB"),
            new FieldDefinition(104, 105, 2, FiledDataTyp.Numerisch, "VERNR")
        };

        return fieldHelper;
    }

    #endregion
}
