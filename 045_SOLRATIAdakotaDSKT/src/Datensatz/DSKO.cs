/*
 * Parses and rebuilds one fixed-width DSKO record line. The constructor reads the version number
 * at positions 40–41, picks the matching field layout, checks the line length and field setup,
 * then maps the parsed values onto the FeldName-tagged properties. Whatever follows the
 * 415-character core is handed to a DBFE object. ToString reverses this by serialising the
 * properties with the same layout and appending the DBFE text.
 */
using System;
using System.Text;
using SOLRATIA.dakota.DSKT.Baustein;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.Datensatz;

public class DSKO : DatensatzGemeinsam
{
    /// <summary>
    /// Built from the text after the core record; ToString appends its text when it is set.
    /// </summary>
    public DBFE DBFE;
    
    public DSKO(string zeile)
    {
        // Sets SatzTyp first so that the exception message below can already name the record type.
        InitDatensatz();
        if (string.IsNullOrWhiteSpace(zeile))
            throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" darf nicht leer sein!");
        
        Zeile = zeile;
        // Must run before SetFelder, because the version chooses the last three field definitions.
        VersionsNr = GetVersionsNr(Zeile, 40, 41);
        CFeldHelper = SetFelder(VersionsNr);
        // The last definition ends at 415 for either version, so the line must reach at least that
        // position.
        ValidateValueLength(Zeile, CFeldHelper.Felder[^1].StelleBis);
        ValidateFieldConfiguration(CFeldHelper);
        var values = ParseValues(CFeldHelper);
        AutomaticMapper.MapAutomatically(this, values);

        // Relies on SetFelder having set MinSatzLaenge to 415 earlier in this constructor.
        DBFE = new DBFE(GetDBFE(MinSatzLaenge));
    }
    
    [FeldName("ANR-AP")] public string AnredeAnsprechPartner { get; set; }
    /// <summary>
    /// VU-interne Zuordnung, Vergabe der BBNRER obliegt dem jeweiligen VU.
    /// </summary>
    [FeldName("BBNRER")] public string BbnrErsteller { get; set; }
    [FeldName("EMAIL-AP")] public string EmailAnsprechPartner { get; set; }
    [FeldName("FAX-AP")] public string FaxAnsprechPartner { get; set; }
    [FeldName("NR")] public string HausNrBetrieb { get; set; }
    [FeldName("FERUECK")] public string? KennzFehlrueck { get; set; }
    [FeldName("MOD-ID")] public string? ModifikationsId { get; set; }
    [FeldName("NAME1")] public string Name1Absender { get; set; }
    [FeldName("NAME2")] public string? Name2Absender { get; set; }
    [FeldName("NAME3")] public string? Name3Absender { get; set; }
    [FeldName("NAME-AP")] public string NameAnsprechPartner { get; set; }
    [FeldName("ORT")] public string OrtBetrieb { get; set; }
    [FeldName("PLZ")] public string PlzBetrieb { get; set; }
    [FeldName("PROD-ID")] public string? ProduktId { get; set; }
    [FeldName("RESERVE3")] public string? Reserve3 { get; set; }
    [FeldName("STR")] public string StrasseBetrieb { get; set; }
    [FeldName("TEL-AP")] public string TelefonAnsprechPartner { get; set; }
    [FeldName("VERBEST")] public string? VerarbBestaetigung { get; set; }

    
    /// <summary>
    /// Reuses the CFeldHelper layout built when the line was parsed; the versionsNr argument only
    /// replaces the stored version value before serialising.
    /// </summary>
    public string ToString(string versionsNr)
    {
        InitDatensatz();
        Kennung = GetSatzTyp(SatzTyp);
        VersionsNr = versionsNr;
        var builder = new StringBuilder();
        builder.Append(AutomaticMapper.SerializeAutomatically(this, CFeldHelper));
        // When DBFE is null, nothing is appended and only the core record is returned.
        builder.Append(DBFE?.ToString());
        return builder.ToString();
    }

    private void InitDatensatz()
    {
        // Called from both the constructor and ToString, so the record type and the highest
        // version, "04", are always set before use.
        SatzTyp = CDatensatz.DatenSatzTyp.DSKO;
        MaxVersionNr = "04";
    }

    /// <summary>
    /// Positions are 1-based and inclusive, and each length equals end minus start plus one, e.g.
    /// EMAIL-AP 341..410 gives 70.
    /// </summary>
    private FieldSet SetFelder(string versionsNr)
    {
        MinSatzLaenge = 415;
        var feldH = new FieldSet(Zeile);
        feldH.Add(new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"));
        feldH.Add(new FieldDefinition(5, 9, 5, FiledDataTyp.AlphaNumerisch, "VFMM"));
        feldH.Add(new FieldDefinition(10, 24, 15, FiledDataTyp.AlphaNumerisch, "BBNRAB"));
        feldH.Add(new FieldDefinition(25, 39, 15, FiledDataTyp.AlphaNumerisch, "BBNREP"));
        feldH.Add(new FieldDefinition(40, 41, 2, FiledDataTyp.Numerisch, "VERNR"));
        feldH.Add(new FieldDefinition(42, 61, 20, FiledDataTyp.Numerisch, "ED"));
        feldH.Add(new FieldDefinition(62, 62, 1, FiledDataTyp.Numerisch, "FEKZ"));
        feldH.Add(new FieldDefinition(63, 63, 1, FiledDataTyp.Numerisch, "FEAN"));
        feldH.Add(new FieldDefinition(64, 78, 15, FiledDataTyp.AlphaNumerisch, "BBNRER"));
        feldH.Add(new FieldDefinition(79, 85, 7, FiledDataTyp.AlphaNumerisch, "PROD-ID"));
        feldH.Add(new FieldDefinition(86, 93, 8, FiledDataTyp.AlphaNumerisch, "MOD-ID"));
        feldH.Add(new FieldDefinition(94, 123, 30, FiledDataTyp.AlphaNumerisch, "NAME1"));
        feldH.Add(new FieldDefinition(124, 153, 30, FiledDataTyp.AlphaNumerisch, "NAME2"));
        feldH.Add(new FieldDefinition(154, 183, 30, FiledDataTyp.AlphaNumerisch, "NAME3"));
        feldH.Add(new FieldDefinition(184, 193, 10, FiledDataTyp.AlphaNumerisch, "PLZ"));
        feldH.Add(new FieldDefinition(194, 227, 34, FiledDataTyp.AlphaNumerisch, "ORT"));
        feldH.Add(new FieldDefinition(228, 260, 33, FiledDataTyp.AlphaNumerisch, "STR"));
        feldH.Add(new FieldDefinition(261, 269, 9, FiledDataTyp.AlphaNumerisch, "NR"));
        feldH.Add(new FieldDefinition(270, 270, 1, FiledDataTyp.AlphaNumerisch, "ANR-AP"));
        feldH.Add(new FieldDefinition(271, 300, 30, FiledDataTyp.AlphaNumerisch, "NAME-AP"));
        feldH.Add(new FieldDefinition(301, 320, 20, FiledDataTyp.AlphaNumerisch, "TEL-AP"));
        feldH.Add(new FieldDefinition(321, 340, 20, FiledDataTyp.AlphaNumerisch, "FAX-AP"));
        feldH.Add(new FieldDefinition(341, 410, 70, FiledDataTyp.AlphaNumerisch, "EMAIL-AP"));
        // Version "04" turns positions 411 and 412 into reserve fields, so VerarbBestaetigung and
        // KennzFehlrueck are filled only for other versions.
        if (versionsNr == "04")
        {
            feldH.Add(new FieldDefinition(411, 411, 1, FiledDataTyp.AlphaNumerisch, "RESERVE1"));
            feldH.Add(new FieldDefinition(412, 412, 1, FiledDataTyp.AlphaNumerisch, "RESERVE2"));
            feldH.Add(new FieldDefinition(413, 415, 3, FiledDataTyp.AlphaNumerisch, "RESERVE3"));
        }
        else
        {
            feldH.Add(new FieldDefinition(411, 411, 1, FiledDataTyp.AlphaNumerisch, "VERBEST"));
            feldH.Add(new FieldDefinition(412, 412, 1, FiledDataTyp.AlphaNumerisch, "FERUECK"));
            feldH.Add(new FieldDefinition(413, 415, 3, FiledDataTyp.AlphaNumerisch, "RESERVE3"));
        }

        return feldH;
    }
}
