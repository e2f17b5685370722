using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.Baustein;

/// <summary>
/// Bausteintyp DBAN - "Meldung – Ort und Datum"
/// </summary>
public class DBAN : BausteinGemeinsam
{
    /// <summary>
    /// Zusatz von Adresse
    /// </summary>
    [FeldName("ADRZU")]
    public string AdrZusatz { get; set; }

    /// <summary>
    /// Nummer des Hauses von Adresse
    /// </summary>
    [FeldName("NR")]
    public string HausNr { get; set; }

    /// <summary>
    /// Länder Kennzeichen von Adresse
    /// </summary>
    [FeldName("LDKZ")]
    public string LaenderKennzeichen { get; set; }

    /// <summary>
    /// Ort von Adresse
    /// </summary>
    [FeldName("ORT")]
    public string Ort { get; set; }

    /// <summary>
    /// Postleitzahl von Adresse
    /// </summary>
    [FeldName("PLZ")]
    public string Plz { get; set; }

    /// <summary>
    /// Strasse von Adresse
    /// </summary>
    [FeldName("STR")]
    public string Strasse { get; set; }

    /// <summary>
    /// Konstruktor von DBAN
    /// </summary>
    public DBAN(string zeile, int offset)
    {
        // SteinTyp is set before the empty check so that the error message names the block.
        SteinTyp = BauSteinTyp.DBAN;
        if (string.IsNullOrWhiteSpace(zeile))
        {
            throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
        }

        // 133 is the end position of ADRZU, the last field. ValidateFieldConfiguration enforces
        // this.
        Laenge = 133;
        OffSet = offset;
        MaxAnzahl = 1;
        Anzahl = 1;
        Zeile = zeile;
        CFeldHelper = SetFelder();
        // Only the total line length is compared against 133, not the offset plus 133.
        ValidateValueLength(Zeile, Laenge);
        ValidateFieldConfiguration(CFeldHelper, Laenge);

        var values = ParseValues(CFeldHelper, 0);
        AutomaticMapper.MapAutomatically(this, values);
    }

    /// <summary>
    /// ToString auf "DBAN" Objekt
    /// </summary>
    public override string ToString()
    {
        return AutomaticMapper.SerializeAutomatically(this, CFeldHelper);
    }

    #region private methoden

    private FieldSet SetFelder()
    {
        // Field positions are relative to OffSet, which is where the block starts inside the full
        // record line.
        var fieldHelper = new FieldSet(Zeile, OffSet, 0)
                    {
                        new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"),
                        new FieldDefinition(5, 7, 3, FiledDataTyp.AlphaNumerisch, "LDKZ"),
                        new FieldDefinition(8, 17, 10, FiledDataTyp.AlphaNumerisch, "PLZ"),
                        new FieldDefinition(18, 51, 34, FiledDataTyp.AlphaNumerisch, "ORT"),
                        new FieldDefinition(52, 84, 33, FiledDataTyp.AlphaNumerisch, "STR"),
                        new FieldDefinition(85, 93, 9, FiledDataTyp.AlphaNumerisch, "NR"),
                        new FieldDefinition(94, 133, 40, FiledDataTyp.AlphaNumerisch, "ADRZU")
                    };
        return fieldHelper;
    }

    #endregion
}
