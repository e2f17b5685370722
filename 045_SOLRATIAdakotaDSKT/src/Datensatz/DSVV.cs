/*
 * Parses a DSVV record. A fixed 200-character header is cut into named fields and mapped onto the
 * properties. The MMNA, MMGB and MMAN flags then decide which of the DBNA, DBGB and DBAN modules
 * are built, each at an offset equal to the header length plus the lengths of the modules built
 * before it. Whatever follows those modules is handed to DBFE as the error tail. ToString writes
 * the header and the present modules back in the same order, so the DbPart order, the construction
 * order and the output order must stay aligned.
 */
using SOLRATIA.dakota.DSKT.Baustein;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.Datensatz;

/// <summary>
/// Datensatztyp DSVV
/// </summary>
public class DSVV : DatensatzGemeinsam
{
    /// <summary>
    /// Kennzeichen der Rückmeldung
    /// </summary>
    [FeldName("KENNZRM")]
    public string? KennzeichenRueckmeldung { get; set; }

    /// <summary>
    /// Flag über vorhandensein des "DBAN" Baustein
    /// </summary>
    [FeldName("MMAN")]
    public string? MMAN { get; set; }

    /// <summary>
    /// Flag über vorhandensein des "DBGB" Baustein
    /// </summary>
    [FeldName("MMGB")]
    public string? MMGB { get; set; }

    /// <summary>
    /// Flag über vorhandensein des "DBNA" Baustein
    /// </summary>
    [FeldName("MMNA")]
    public string? MMNA { get; set; }

    /// <summary>
    /// Reserve Feld 1
    /// </summary>
    [FeldName("RESERVE1")]
    public string? Reserve1 { get; set; }

    /// <summary>
    /// Reserve Feld 2
    /// </summary>
    [FeldName("RESERVE2")]
    public string? Reserve2 { get; set; }

    /// <summary>
    /// Reserve Feld 3
    /// </summary>
    [FeldName("RESERVE3")]
    public string? Reserve3 { get; set; }

    /// <summary>
    /// Reserve Feld 4
    /// </summary>
    [FeldName("RESERVE4")]
    public string? Reserve4 { get; set; }

    /// <summary>
    /// DBDBAN - (Meldung Ort und Datum)
    /// </summary>
    public DBAN? DBAN;

    /// <summary>
    /// DBFE - (Bausteinsfehler Meldung)
    /// </summary>
    public DBFE DBFE;

    /// <summary>
    /// DBGB -(Geburtsdaten Versicherte)
    /// </summary>
    public DBGB? DBGB;

    /// <summary>
    /// DBNA - (Namensdaten Versicherte)
    /// </summary>
    public DBNA? DBNA;

    /// <summary>
    /// Mitteilen über die Versicherungsnummer
    /// </summary>
    [FeldName("MMUEB")]
    public string? UebermittlungsWeg { get; set; }

    /// <summary>
    /// Versicherungsnummer
    /// </summary>
    [FeldName("VSNR")]
    public string? Versicherungsnummer { get; set; }

    /// <summary>
    /// Konstruktor DSVV
    /// </summary>
    public DSVV(string zeile)
    {
        // Sets SatzTyp before the blank check so the error message can name the record type.
        InitDatensatz();

        if (string.IsNullOrWhiteSpace(zeile))
        {
            throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" darf nicht leer sein!");
        }

        Zeile = zeile;
        // Positions 40 to 41 are the VERNR field of the layout; they are read before the field set
        // is built because SetFelder depends on the version.
        VersionsNr = GetVersionsNr(Zeile, 40, 41);
        CFeldHelper = SetFelder(VersionsNr);
        // The last field ends at 200, so the line must hold at least the whole header.
        ValidateValueLength(Zeile, CFeldHelper.Felder[^1].StelleBis);
        ValidateFieldConfiguration(CFeldHelper);

        var values = ParseValues(CFeldHelper, 0);
        AutomaticMapper.MapAutomatically(this, values);
        // Needs the flag properties that the mapping just above has filled.
        BuildBausteineFromFlags();

        // For a line no longer than the header, the tail position is MinSatzLaenge whatever
        // modules were built. Otherwise it starts after all built modules, for example 200 + 133 =
        // 333 when only DBAN is present.
        var lenBeforeDBFE = Zeile.Length > MinSatzLaenge ? GetLenBefore(DbPart.DBFE) : MinSatzLaenge;
        DBFE = new DBFE(GetDBFE(lenBeforeDBFE));
    }

    /// <summary>
    /// ToString auf "DSVV" Objekt
    /// </summary>
    public string ToString(string versionsNr)
    {
        // Re-applies the type and maximum version, and rebuilds the field set for the requested
        // version, which also reassigns MinSatzLaenge for versions 01 and 02.
        InitDatensatz();
        Kennung = GetSatzTyp(SatzTyp);
        VersionsNr = versionsNr;
        CFeldHelper = SetFelder(versionsNr);

        var sb = new System.Text.StringBuilder();
        sb.Append(AutomaticMapper.SerializeAutomatically(this, CFeldHelper));

        // Modules are appended in DbPart order, matching the offsets the constructor read them
        // from. The MM flags are written as the properties hold them; setting or clearing a module
        // does not update them, and the constructor only reads a module whose flag is set.
        if (DBNA != null)
        {
            sb.Append(DBNA.ToString());
        }

        if (DBGB != null)
        {
            sb.Append(DBGB.ToString());
        }

        if (DBAN != null)
        {
            sb.Append(DBAN.ToString());
        }

        // A null DBFE adds nothing.
        sb.Append(DBFE?.ToString());
        return sb.ToString();
    }

    #region private methoden

    /// <summary>
    /// Order matters: GetLenBefore reads the Laenge of modules already assigned, so DBNA must exist
    /// before the DBGB offset is computed, and both before the DBAN offset.
    /// </summary>
    private void BuildBausteineFromFlags()
    {
        SetDBNA(GetFieldValueToBool(MMNA));
        SetDBGB(GetFieldValueToBool(MMGB));
        SetDBAN(GetFieldValueToBool(MMAN));
    }

    /// <summary>
    /// Walks DbPart in declaration order starting from MinSatzLaenge and adds each earlier part's
    /// length until it reaches targetPart; absent modules count as 0. Example: with DBGB and DBAN
    /// set, the DBAN offset is 200 + 0 + DBGB.Laenge.
    /// </summary>
    private int GetLenBefore(DbPart targetPart)
    {
        var result = MinSatzLaenge;

        foreach (DbPart part in Enum.GetValues(typeof(DbPart)))
        {
            if (part == targetPart)
            {
                break;
            }

            result += GetPartLength(part);
        }

        return result;
    }

    /// <summary>
    /// DBFE contributes 0 because the error tail is the last part and nothing is summed after it.
    /// </summary>
    private int GetPartLength(DbPart part)
    {
        return part switch
        {
            DbPart.DBNA => DBNA?.Laenge ?? 0,
            DbPart.DBGB => DBGB?.Laenge ?? 0,
            DbPart.DBAN => DBAN?.Laenge ?? 0,
            _ => 0
        };
    }

    private void InitDatensatz()
    {
        SatzTyp = CDatensatz.DatenSatzTyp.DSVV;
        MaxVersionNr = "02";
    }

    private void SetDBAN(bool hasDb)
    {
        DBAN = hasDb ? new DBAN(Zeile, GetLenBefore(DbPart.DBAN)) : null;
    }

    private void SetDBGB(bool hasDb)
    {
        DBGB = hasDb ? new DBGB(Zeile, GetLenBefore(DbPart.DBGB)) : null;
    }

    private void SetDBNA(bool hasDb)
    {
        DBNA = hasDb ? new DBNA(Zeile, GetLenBefore(DbPart.DBNA)) : null;
    }

    private FieldSet SetFelder(string versionsNr)
    {
        // Only versions 01 and 02 set MinSatzLaenge to 200; for any other version it keeps its
        // previous value.
        if (versionsNr is "02" or "01")
        {
            MinSatzLaenge = 200;
        }

        var fieldHelper = new FieldSet(Zeile, 0, 0)
                    {
                        new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"),
                        new FieldDefinition(5, 9, 5, FiledDataTyp.AlphaNumerisch, "VFMM"),
                        new FieldDefinition(10, 24, 15, FiledDataTyp.AlphaNumerisch, "BBNRAB"),
                        new FieldDefinition(25, 39, 15, FiledDataTyp.AlphaNumerisch, "BBNREP"),
                        new FieldDefinition(40, 41, 2, FiledDataTyp.Numerisch, "VERNR"),
                        new FieldDefinition(42, 61, 20, FiledDataTyp.Numerisch, "ED"),
                        new FieldDefinition(62, 62, 1, FiledDataTyp.Numerisch, "FEKZ"),
                        new FieldDefinition(63, 63, 1, FiledDataTyp.Numerisch, "FEAN"),
                        new FieldDefinition(64, 75, 12, FiledDataTyp.AlphaNumerisch, "VSNR"),
                        new FieldDefinition(76, 76, 1, FiledDataTyp.Numerisch, "KENNZRM"),
                        new FieldDefinition(77, 77, 1, FiledDataTyp.AlphaNumerisch, "RESERVE1"),
                        new FieldDefinition(78, 92, 15, FiledDataTyp.AlphaNumerisch, "BBNRVU"),
                        new FieldDefinition(93, 112, 20, FiledDataTyp.AlphaNumerisch, "AZ-VU"),
                        new FieldDefinition(113, 144, 32, FiledDataTyp.AlphaNumerisch, "DS-ID"),
                        new FieldDefinition(145, 146, 2, FiledDataTyp.AlphaNumerisch, "RESERVE2"),
                        new FieldDefinition(147, 147, 1, FiledDataTyp.AlphaNumerisch, "MMUEB"),
                        new FieldDefinition(148, 171, 24, FiledDataTyp.AlphaNumerisch, "RESERVE3"),
                        new FieldDefinition(172, 172, 1, FiledDataTyp.AlphaNumerisch, "MMNA"),
                        new FieldDefinition(173, 173, 1, FiledDataTyp.AlphaNumerisch, "MMGB"),
                        new FieldDefinition(174, 174, 1, FiledDataTyp.AlphaNumerisch, "MMAN"),
                        new FieldDefinition(175, 200, 26, FiledDataTyp.AlphaNumerisch, "RESERVE4")
                    };

        return fieldHelper;
    }

    /// <summary>
    /// Declaration order is the order of the modules in the record, and it is what GetLenBefore
    /// sums over.
    /// </summary>
    private enum DbPart
    {
        DBNA,
        DBGB,
        DBAN,
        DBFE
    }
    #endregion
}
