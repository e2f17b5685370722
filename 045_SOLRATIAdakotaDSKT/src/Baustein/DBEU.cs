using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.Baustein;

/// <summary>
/// Bausteintyp DBEU - "Entsendung in und Ausentsendung aus einem anderen EU-Mitgliedstaat/ EWR-Staat/ Schweiz": SOLRATIA nicht verwendet
/// </summary>
public class DBEU : BausteinGemeinsam
{
    /// <summary>
    /// EU-Staat bei dem eine Versicherungsnummer beantragt ist
    /// </summary>
    [FeldName("EUVSNR")]
    public string EUVsNr { get; set; }

    /// <summary>
    /// Geburtsland des Versicherten gemäß EU-AP SEDX-22 "Birth country"
    /// Anmerkung: Auf DSKT wird der Name des Geburtslands (kurz- oder langform) geliefert, dieser muss bei der Nacherfassung in einen entsprechenden, dreistelligen Key umgewandelt werden (siehe Codetabelle).
    /// </summary>
    [FeldName("GBLD")]
    public string GeburtsLand { get; set; }

    /// <summary>
    /// Konstruktor DBEU
    /// </summary>
    public DBEU(string zeile, int offset)
    {
        SteinTyp = BauSteinTyp.DBEU;
        if (string.IsNullOrWhiteSpace(zeile))
        {
            throw new ArgumentException($"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" darf nicht leer sein!");
        }

        // 27 is the end position of EUVSNR, the last field.
        Laenge = 27;
        OffSet = offset;
        // A value of 99 allows repetition. This constructor reads only the first occurrence, at
        // index 0.
        MaxAnzahl = 99;
        Anzahl = 1;
        Zeile = zeile;
        CFeldHelper = SetFelder();
        ValidateValueLength(Zeile, Laenge);
        ValidateFieldConfiguration(CFeldHelper, Laenge);

        var values = ParseValues(CFeldHelper, 0);
        AutomaticMapper.MapAutomatically(this, values);
    }

    /// <summary>
    /// ToString auf "DBEU" Objekt
    /// </summary>
    public override string ToString()
    {
        return AutomaticMapper.SerializeAutomatically(this, CFeldHelper);
    }

    #region private methoden

    private FieldSet SetFelder()
    {
        // Field positions are relative to OffSet, the start of this block inside the record.
        var fieldHelper = new FieldSet(Zeile, OffSet, 0)
                    {
                        new FieldDefinition(1, 4, 4, FiledDataTyp.AlphaNumerisch, "KE"),
                        new FieldDefinition(5, 7, 3, FiledDataTyp.Numerisch, "GBLD"),
                        new FieldDefinition(8, 27, 20, FiledDataTyp.AlphaNumerisch, "EUVSNR")
                    };
        return fieldHelper;
    }

    #endregion
}
