/*
 * Reads and writes one fixed-width DSME record line. The constructor checks the line and reads the
 * two-character version at columns 40–41. That version picks the field layout, and the parsed
 * values are mapped onto the properties. Then an optional block is built for each set MM flag.
 * Each block starts right after the 559-character fixed part and any blocks before it in DbPart
 * order, and a DBFE block follows them all. ToString goes the other way: it writes the fixed
 * fields for a requested version and then appends the blocks that are present, in that same order.
 */
using SOLRATIA.dakota.DSKT.Baustein;
using System;
using System.Text;

namespace SOLRATIA.dakota.DSKT.Datensatz;

public class DSME : DatensatzGemeinsam
{
    public DSME(string zeile)
    {
        // InitDatensatz runs before the empty check because the error message reads SatzTyp, which
        // it sets.
        InitDatensatz();

        if (string.IsNullOrWhiteSpace(zeile))
        {
            throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" darf nicht leer sein!");
        }

        // Zeile must be set before SetFelder and the block constructors, since the field set and
        // every block read from it.
        Zeile = zeile;
        // The version is read from columns 40–41, the VERNR field of the layout; it decides
        // whether column 460 holds MMGE or reserve space.
        VersionsNr = GetVersionsNr(zeile, 40, 41);

        // Besides building the layout, SetFelder sets MinSatzLaenge to 559, which the block
        // offsets below build on.
        CFeldHelper = SetFelder(VersionsNr);
        // In both layouts the last definition ends at 559, so that is the length the line is
        // checked against.
        ValidateValueLength(Zeile, CFeldHelper.Felder[^1].StelleBis);
        ValidateFieldConfiguration(CFeldHelper);

        // Values are read by position from offset 0 using the definitions just built.
        var values = ParseValues(CFeldHelper, 0);
        // The mapper assigns the values to the properties below; their FeldName attributes repeat
        // the names given in SetFelder.
        AutomaticMapper.MapAutomatically(this, values);

        // This must follow the mapping, because it reads the MM flag properties filled in by it.
        BuildBausteineFromFlags();

        // If the line is no longer than 559 characters, DBFE starts at 559. Otherwise it starts
        // after every block that is present. Example: DBME with Laenge 100 and DBUV with Laenge 50
        // and LaengeUv 20 give 559 + 100 + 70 = 729.
        var dbFeStartPos = zeile.Length > MinSatzLaenge ? GetLenBefore(DbPart.DBFE) : MinSatzLaenge;
        // Unlike the other blocks, DBFE has no flag and is always built.
        DBFE = new DBFE(GetDBFE(dbFeStartPos));
    }

    /// <summary>
    /// The declaration order is the order of the blocks after the fixed part. GetLenBefore walks
    /// this order, so reordering it moves every computed offset. DBFE is last, so its offset sums
    /// all the others.
    /// </summary>
    private enum DbPart
    {
        DBME,
        DBNA,
        DBGB,
        DBAN,
        DBUV,
        DBKS,
        DBSV,
        DBVR,
        DBRG,
        DBSO,
        DBKV,
        DBST,
        DBGE,
        DBFE
    }

    #region Datensatzfelder

    /// <summary>
    /// Numeric field at columns 166–167 of the layout in SetFelder.
    /// </summary>
    [FeldName("GD")]
    public string? Abgabegrund { get; set; }

    [FeldName("ABSNRV")]
    public string? AbsenderRv { get; set; }

    [FeldName("AZ-KK")]
    public string? AktenzeichenKrankenkasse { get; set; }

    [FeldName("BBNRAS")]
    public string? BbnrAbrechnungsStelle { get; set; }

    [FeldName("BBNRKK")]
    public string? BbnrKrankenkasse { get; set; }

    [FeldName("DSID-UR")]
    public string? DatensatzIdUrsprung { get; set; }

    [FeldName("HABBNR")]
    public string? HauptBetriebsNummer { get; set; }

    [FeldName("INTERN")]
    public string? KennzIntern { get; set; }

    [FeldName("INTERN3")]
    public string? KennzIntern3 { get; set; }

    [FeldName("KENNZKV")]
    public string? KennzKv { get; set; }

    [FeldName("KENNZSTA")]
    public string? KennzStatus { get; set; }

    [FeldName("KENNZUP")]
    public string? KennzUniPostGeprueft { get; set; }

    /// <summary>
    /// Each MM property is a one-character flag at a fixed column. Converted to bool, it decides
    /// whether the matching block is built.
    /// </summary>
    [FeldName("MMAN")]
    public string? MMAN { get; set; }

    [FeldName("MMGB")]
    public string? MMGB { get; set; }

    /// <summary>
    /// Only layouts for version 11 and later define MMGE, at column 460; below that, the column
    /// belongs to RESERVE5.
    /// </summary>
    [FeldName("MMGE")]
    public string? MMGE { get; set; }

    [FeldName("MMKS")]
    public string? MMKS { get; set; }

    [FeldName("MMKV")]
    public string? MMKV { get; set; }

    [FeldName("MMME")]
    public string? MMME { get; set; }

    [FeldName("MMNA")]
    public string? MMNA { get; set; }

    [FeldName("MMRG")]
    public string? MMRG { get; set; }

    [FeldName("MMSO")]
    public string? MMSO { get; set; }

    [FeldName("MMST")]
    public string? MMST { get; set; }

    [FeldName("MMSV")]
    public string? MMSV { get; set; }

    [FeldName("MMUV")]
    public string? MMUV { get; set; }

    [FeldName("MMVR")]
    public string? MMVR { get; set; }

    [FeldName("MOD-ID")]
    public string? ModifikationsId { get; set; }

    [FeldName("PERSGR")]
    public string? PersonenGruppe { get; set; }

    [FeldName("PROD-ID")]
    public string? ProduktId { get; set; }

    [FeldName("RESERVE1")]
    public string? Reserve1 { get; set; }

    [FeldName("RESERVE10")]
    public string? Reserve10 { get; set; }

    [FeldName("RESERVE2")]
    public string? Reserve2 { get; set; }

    [FeldName("RESERVE3")]
    public string? Reserve3 { get; set; }

    [FeldName("RESERVE4")]
    public string? Reserve4 { get; set; }

    [FeldName("RESERVE5")]
    public string? Reserve5 { get; set; }

    [FeldName("RESERVE6")]
    public string? Reserve6 { get; set; }

    [FeldName("RESERVE7")]
    public string? Reserve7 { get; set; }

    [FeldName("RESERVE8")]
    public string? Reserve8 { get; set; }

    [FeldName("SASC")]
    public string? StaatsAngehoerigkeit { get; set; }

    [FeldName("MMUEB")]
    public string? UebermittlungsWeg { get; set; }

    [FeldName("VSNR")]
    public string? Versicherungsnummer { get; set; }

    [FeldName("VERNRKP")]
    public string? VersionsNrKernPruefProgr { get; set; }
    #endregion

    #region Datensatzbausteine

    /// <summary>
    /// A block is null when its flag was not set when the line was read; DBFE is always assigned by
    /// the constructor.
    /// </summary>
    public DBAN? DBAN { get; set; }

    public DBFE? DBFE { get; set; }

    public DBGB? DBGB { get; set; }

    public DBGE? DBGE { get; set; }

    public DBKS? DBKS { get; set; }

    public DBKV? DBKV { get; set; }

    public DBME? DBME { get; set; }

    public DBNA? DBNA { get; set; }

    public DBRG? DBRG { get; set; }

    public DBSO? DBSO { get; set; }

    public DBST? DBST { get; set; }

    public DBSV? DBSV { get; set; }

    public DBUV? DBUV { get; set; }

    public DBVR? DBVR { get; set; }

    #endregion

    /// <summary>
    /// Writes with the layout of the given version, which need not be the one read. With "10",
    /// columns 460–559 are written as a 100-character RESERVE5 and MMGE is left out.
    /// </summary>
    public string ToString(string versionsNr)
    {
        InitDatensatz();

        // Kennung is set again from the record type, so the written record identifies itself as
        // DSME whatever value it held before.
        Kennung = GetSatzTyp(SatzTyp);
        VersionsNr = versionsNr;
        // Rebuilding the field set for the requested version also resets MinSatzLaenge.
        CFeldHelper = SetFelder(versionsNr);

        var result = new StringBuilder();
        // The fixed part comes first, and the blocks follow in the same order that GetLenBefore
        // uses when reading, so the output can be parsed back with the same offsets.
        result.Append(AutomaticMapper.SerializeAutomatically(this, CFeldHelper));

        if (DBME != null)
        {
            result.Append(DBME.ToString());
        }

        if (DBNA != null)
        {
            result.Append(DBNA.ToString());
        }

        if (DBGB != null)
        {
            result.Append(DBGB.ToString());
        }

        if (DBAN != null)
        {
            result.Append(DBAN.ToString());
        }

        if (DBUV != null)
        {
            result.Append(DBUV.ToString());
        }

        if (DBKS != null)
        {
            result.Append(DBKS.ToString());
        }

        if (DBSV != null)
        {
            result.Append(DBSV.ToString());
        }

        if (DBVR != null)
        {
            result.Append(DBVR.ToString());
        }

        if (DBRG != null)
        {
            result.Append(DBRG.ToString());
        }

        if (DBSO != null)
        {
            result.Append(DBSO.ToString());
        }

        if (DBKV != null)
        {
            result.Append(DBKV.ToString());
        }

        if (DBST != null)
        {
            result.Append(DBST.ToString());
        }

        if (DBGE != null)
        {
            result.Append(DBGE.ToString());
        }

        // DBFE always goes last; if it is null, StringBuilder.Append adds nothing.
        result.Append(DBFE?.ToString());
        return result.ToString();
    }

    /// <summary>
    /// The calls follow DbPart order. Each SetDB call gets its offset from GetLenBefore, which sums
    /// only the blocks already assigned, so building a block before the ones ahead of it would
    /// leave those counted as zero and give it a smaller offset.
    /// </summary>
    private void BuildBausteineFromFlags()
    {
        SetDBME(GetFieldValueToBool(MMME));
        SetDBNA(GetFieldValueToBool(MMNA));
        SetDBGB(GetFieldValueToBool(MMGB));
        SetDBAN(GetFieldValueToBool(MMAN));
        SetDBUV(GetFieldValueToBool(MMUV));
        SetDBKS(GetFieldValueToBool(MMKS));
        SetDBSV(GetFieldValueToBool(MMSV));
        SetDBVR(GetFieldValueToBool(MMVR));
        SetDBRG(GetFieldValueToBool(MMRG));
        SetDBSO(GetFieldValueToBool(MMSO));
        SetDBKV(GetFieldValueToBool(MMKV));
        SetDBST(GetFieldValueToBool(MMST));
        SetDBGE(GetFieldValueToBool(MMGE));
    }

    /// <summary>
    /// Returns where targetPart starts: MinSatzLaenge plus the lengths of the blocks declared
    /// before it that are present. Example: with only DBME (100) and DBGB (30) present, the offset
    /// for DBAN is 559 + 100 + 30 = 689. DBNA adds 0 because it is absent.
    /// </summary>
    private int GetLenBefore(DbPart targetPart)
    {
        var total = MinSatzLaenge;
        // Enum.GetValues returns the values in ascending numeric order, which here is the
        // declaration order.
        foreach (DbPart part in Enum.GetValues(typeof(DbPart)))
        {
            if (part == targetPart)
            {
                break;
            }

            total += GetPartLength(part);
        }
        return total;
    }

    /// <summary>
    /// An absent block adds 0. For DBUV and DBRG, a second length (LaengeUv, LaengeRg) is added to
    /// the base Laenge to give their full span.
    /// </summary>
    private int GetPartLength(DbPart part)
    {
        return part switch
        {
            DbPart.DBME => DBME?.Laenge ?? 0,
            DbPart.DBNA => DBNA?.Laenge ?? 0,
            DbPart.DBGB => DBGB?.Laenge ?? 0,
            DbPart.DBAN => DBAN?.Laenge ?? 0,
            DbPart.DBUV => (DBUV?.Laenge ?? 0) + (DBUV?.LaengeUv ?? 0),
            DbPart.DBKS => DBKS?.Laenge ?? 0,
            DbPart.DBSV => DBSV?.Laenge ?? 0,
            DbPart.DBVR => DBVR?.Laenge ?? 0,
            DbPart.DBRG => (DBRG?.Laenge ?? 0) + (DBRG?.LaengeRg ?? 0),
            DbPart.DBSO => DBSO?.Laenge ?? 0,
            DbPart.DBKV => DBKV?.Laenge ?? 0,
            DbPart.DBST => DBST?.Laenge ?? 0,
            DbPart.DBGE => DBGE?.Laenge ?? 0,
            _ => 0
        };
    }

    private void InitDatensatz()
    {
        SatzTyp = CDatensatz.DatenSatzTyp.DSME;
        // "11" matches the highest layout branch that SetFelder tells apart.
        MaxVersionNr = "11";
    }

    /// <summary>
    /// Each SetDB method follows this pattern: build the block from the whole line at its computed
    /// offset, or set it to null when the flag is false.
    /// </summary>
    private void SetDBAN(bool hasDb)
    {
        DBAN = hasDb ? new DBAN(Zeile, GetLenBefore(DbPart.DBAN)) : null;
    }

    private void SetDBGB(bool hasDb)
    {
        DBGB = hasDb ? new DBGB(Zeile, GetLenBefore(DbPart.DBGB)) : null;
    }

    private void SetDBGE(bool hasDb)
    {
        DBGE = hasDb ? new DBGE(Zeile, GetLenBefore(DbPart.DBGE)) : null;
    }

    private void SetDBKS(bool hasDb)
    {
        DBKS = hasDb ? new DBKS(Zeile, GetLenBefore(DbPart.DBKS)) : null;
    }

    private void SetDBKV(bool hasDb)
    {
        DBKV = hasDb ? new DBKV(Zeile, GetLenBefore(DbPart.DBKV)) : null;
    }

    private void SetDBME(bool hasDb)
    {
        DBME = hasDb ? new DBME(Zeile, GetLenBefore(DbPart.DBME)) : null;
    }

    private void SetDBNA(bool hasDb)
    {
        DBNA = hasDb ? new DBNA(Zeile, GetLenBefore(DbPart.DBNA)) : null;
    }

    private void SetDBRG(bool hasDb)
    {
        DBRG = hasDb ? new DBRG(Zeile, GetLenBefore(DbPart.DBRG)) : null;
    }

    private void SetDBSO(bool hasDb)
    {
        DBSO = hasDb ? new DBSO(Zeile, GetLenBefore(DbPart.DBSO)) : null;
    }

    private void SetDBST(bool hasDb)
    {
        DBST = hasDb ? new DBST(Zeile, GetLenBefore(DbPart.DBST)) : null;
    }

    private void SetDBSV(bool hasDb)
    {
        DBSV = hasDb ? new DBSV(Zeile, GetLenBefore(DbPart.DBSV)) : null;
    }

    private void SetDBUV(bool hasDb)
    {
        DBUV = hasDb ? new DBUV(Zeile, GetLenBefore(DbPart.DBUV)) : null;
    }

    private void SetDBVR(bool hasDb)
    {
        DBVR = hasDb ? new DBVR(Zeile, GetLenBefore(DbPart.DBVR)) : null;
    }

    /// <summary>
    /// Builds the fixed-part layout. Each definition gives a 1-based start column, an inclusive end
    /// column, a width, a data type and a field name. The width always equals end − start + 1, for
    /// example 10–24 gives 15.
    /// </summary>
    private Feld.FieldSet SetFelder(string versionsNr)
    {
        // 559 is the end column of the last field in both branches, and also the starting offset
        // for all blocks.
        MinSatzLaenge = 559;

        var helper = new Feld.FieldSet(Zeile, 0, 0);

        // The definitions cover columns 1–559 without gaps, so changing one width means shifting
        // every definition after it.
        helper.Add(new Feld.FieldDefinition(1, 4, 4, Feld.FiledDataTyp.AlphaNumerisch, "KE"));
        helper.Add(new Feld.FieldDefinition(5, 9, 5, Feld.FiledDataTyp.AlphaNumerisch, "VFMM"));
        helper.Add(new Feld.FieldDefinition(10, 24, 15, Feld.FiledDataTyp.AlphaNumerisch, "BBNRAB"));
        helper.Add(new Feld.FieldDefinition(25, 39, 15, Feld.FiledDataTyp.AlphaNumerisch, "BBNREP"));
        helper.Add(new Feld.FieldDefinition(40, 41, 2, Feld.FiledDataTyp.Numerisch, "VERNR"));
        helper.Add(new Feld.FieldDefinition(42, 61, 20, Feld.FiledDataTyp.Numerisch, "ED"));
        helper.Add(new Feld.FieldDefinition(62, 62, 1, Feld.FiledDataTyp.Numerisch, "FEKZ"));
        helper.Add(new Feld.FieldDefinition(63, 63, 1, Feld.FiledDataTyp.Numerisch, "FEAN"));
        helper.Add(new Feld.FieldDefinition(64, 75, 12, Feld.FiledDataTyp.AlphaNumerisch, "VSNR"));
        helper.Add(new Feld.FieldDefinition(76, 77, 2, Feld.FiledDataTyp.AlphaNumerisch, "RESERVE10"));
        helper.Add(new Feld.FieldDefinition(78, 92, 15, Feld.FiledDataTyp.AlphaNumerisch, "BBNRVU"));
        helper.Add(new Feld.FieldDefinition(93, 112, 20, Feld.FiledDataTyp.AlphaNumerisch, "AZ-VU"));
        helper.Add(new Feld.FieldDefinition(113, 127, 15, Feld.FiledDataTyp.AlphaNumerisch, "BBNRKK"));
        helper.Add(new Feld.FieldDefinition(128, 147, 20, Feld.FiledDataTyp.AlphaNumerisch, "AZ-KK"));
        helper.Add(new Feld.FieldDefinition(148, 162, 15, Feld.FiledDataTyp.AlphaNumerisch, "BBNRAS"));
        helper.Add(new Feld.FieldDefinition(163, 165, 3, Feld.FiledDataTyp.Numerisch, "PERSGR"));
        helper.Add(new Feld.FieldDefinition(166, 167, 2, Feld.FiledDataTyp.Numerisch, "GD"));
        helper.Add(new Feld.FieldDefinition(168, 170, 3, Feld.FiledDataTyp.AlphaNumerisch, "SASC"));
        helper.Add(new Feld.FieldDefinition(171, 171, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMME"));
        helper.Add(new Feld.FieldDefinition(172, 172, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMNA"));
        helper.Add(new Feld.FieldDefinition(173, 173, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMGB"));
        helper.Add(new Feld.FieldDefinition(174, 174, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMAN"));
        helper.Add(new Feld.FieldDefinition(175, 175, 1, Feld.FiledDataTyp.AlphaNumerisch, "RESERVE6"));
        helper.Add(new Feld.FieldDefinition(176, 176, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMUV"));
        helper.Add(new Feld.FieldDefinition(177, 177, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMKS"));
        helper.Add(new Feld.FieldDefinition(178, 178, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMSV"));
        helper.Add(new Feld.FieldDefinition(179, 179, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMVR"));
        helper.Add(new Feld.FieldDefinition(180, 180, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMRG"));
        helper.Add(new Feld.FieldDefinition(181, 181, 1, Feld.FiledDataTyp.AlphaNumerisch, "INTERN"));
        helper.Add(new Feld.FieldDefinition(182, 182, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMUEB"));
        helper.Add(new Feld.FieldDefinition(183, 183, 1, Feld.FiledDataTyp.AlphaNumerisch, "KENNZUP"));
        helper.Add(new Feld.FieldDefinition(184, 184, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMSO"));
        helper.Add(new Feld.FieldDefinition(185, 185, 1, Feld.FiledDataTyp.AlphaNumerisch, "KENNZSTA"));
        helper.Add(new Feld.FieldDefinition(186, 186, 1, Feld.FiledDataTyp.AlphaNumerisch, "RESERVE7"));
        helper.Add(new Feld.FieldDefinition(187, 188, 2, Feld.FiledDataTyp.AlphaNumerisch, "VERNRKP"));
        helper.Add(new Feld.FieldDefinition(189, 189, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMKV"));
        helper.Add(new Feld.FieldDefinition(190, 190, 1, Feld.FiledDataTyp.AlphaNumerisch, "RESERVE1"));
        helper.Add(new Feld.FieldDefinition(191, 210, 20, Feld.FiledDataTyp.Numerisch, "INTERN3"));
        helper.Add(new Feld.FieldDefinition(211, 211, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMST"));
        helper.Add(new Feld.FieldDefinition(212, 212, 1, Feld.FiledDataTyp.AlphaNumerisch, "RESERVE2"));
        helper.Add(new Feld.FieldDefinition(213, 219, 7, Feld.FiledDataTyp.AlphaNumerisch, "PROD-ID"));
        helper.Add(new Feld.FieldDefinition(220, 227, 8, Feld.FiledDataTyp.AlphaNumerisch, "MOD-ID"));
        helper.Add(new Feld.FieldDefinition(228, 259, 32, Feld.FiledDataTyp.AlphaNumerisch, "DS-ID"));
        helper.Add(new Feld.FieldDefinition(260, 274, 15, Feld.FiledDataTyp.AlphaNumerisch, "ABSNRV"));
        helper.Add(new Feld.FieldDefinition(275, 306, 32, Feld.FiledDataTyp.AlphaNumerisch, "DSID-UR"));
        helper.Add(new Feld.FieldDefinition(307, 338, 32, Feld.FiledDataTyp.AlphaNumerisch, "RESERVE8"));
        helper.Add(new Feld.FieldDefinition(339, 353, 15, Feld.FiledDataTyp.AlphaNumerisch, "HABBNR"));
        helper.Add(new Feld.FieldDefinition(354, 360, 7, Feld.FiledDataTyp.AlphaNumerisch, "RESERVE3"));
        helper.Add(new Feld.FieldDefinition(361, 361, 1, Feld.FiledDataTyp.Numerisch, "KENNZKV"));
        helper.Add(new Feld.FieldDefinition(362, 459, 98, Feld.FiledDataTyp.AlphaNumerisch, "RESERVE4"));

        // This compares strings, not numbers, so it relies on two-digit version strings: "10"
        // sorts before "11", while "11" and "12" take the else branch.
        if (versionsNr.CompareTo("11") < 0)
        {
            helper.Add(new Feld.FieldDefinition(460, 559, 100, Feld.FiledDataTyp.AlphaNumerisch, "RESERVE5"));
        }
        else
        {
            // From version 11, column 460 carries the MMGE flag and RESERVE5 shrinks to 99
            // characters, so the fixed part still ends at 559.
            helper.Add(new Feld.FieldDefinition(460, 460, 1, Feld.FiledDataTyp.AlphaNumerisch, "MMGE"));
            helper.Add(new Feld.FieldDefinition(461, 559, 99, Feld.FiledDataTyp.AlphaNumerisch, "RESERVE5"));
        }

        return helper;
    }
}
