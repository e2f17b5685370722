using System.Globalization;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT.Baustein;

/// <summary>
/// Basisklasse für alle BAUsteine
/// </summary>
public class BausteinGemeinsam
{
    /// <summary>
    /// BausteinTypen
    /// </summary>
    public enum BauSteinTyp
    {
        /// <summary>
        /// Ohne Baustein
        /// </summary>
        Ohne,

        /// <summary>
        /// "DBAN"
        /// </summary>
        DBAN,

        /// <summary>
        /// "DBEU"
        /// </summary>
        DBEU,

        /// <summary>
        /// "DBFE"
        /// </summary>
        DBFE,

        /// <summary>
        /// "DBGB"
        /// </summary>
        DBGB,

        /// <summary>
        /// "DBGE"
        /// </summary>
        DBGE,

        /// <summary>
        /// "DBKS"
        /// </summary>
        DBKS,

        /// <summary>
        /// "DBKV"
        /// </summary>
        DBKV,

        /// <summary>
        /// "DBME"
        /// </summary>
        DBME,

        /// <summary>
        /// "DBNA"
        /// </summary>
        DBNA,

        /// <summary>
        /// "DBRG"
        /// </summary>
        DBRG,

        /// <summary>
        /// "DBSO"
        /// </summary>
        DBSO,

        /// <summary>
        /// "DBST"
        /// </summary>
        DBST,

        /// <summary>
        /// "DBSV"
        /// </summary>
        DBSV,

        /// <summary>
        /// "DBUV"
        /// </summary>
        DBUV,

        /// <summary>
        /// "DBVR"
        /// </summary>
        DBVR,

        /// <summary>
        /// "UVGT / UVTST"
        /// </summary>
        UVGTST
    }

    /// <summary>
    /// FeldSet cFelder
    /// </summary>
    internal FieldSet CFeldHelper = new FieldSet(string.Empty, 0, 0);

    /// <summary>
    /// Konstruktor BausteinGemeinsam
    /// </summary>
    protected BausteinGemeinsam()
    {
        KennungKorrekt = true;
    }

    /// <summary>
    /// Wert der einzelnen Felder ermitteln und in List speichern
    /// </summary>
    /// <param name="cFeld"></param>
    /// <param name="index"></param>
    /// <returns>List als Dictionary</returns>
    public Dictionary<string, string> ParseValues(FieldSet cFeld, int index = 0)
    {
        // A duplicate field name would keep only the last value.
        var result = new Dictionary<string, string>();

        foreach (var field in cFeld.Felder)
        {
            result[field.Name] = cFeld.GetFieldValueToString(field.Name, index);
        }

        return result;
    }

    /// <summary>
    /// Anzahl
    /// </summary>
    public int Anzahl { get; protected set; }

    /// <summary>
    /// Kennung
    /// </summary>
    [FeldName("KE")]
    public string Kennung { get; set; }

    /// <summary>
    /// Kennung korrekt(WAHR/FALSCH)
    /// </summary>
    public bool KennungKorrekt { get; set; }

    /// <summary>
    /// Länge
    /// </summary>
    public int Laenge { get; protected set; }

    /// <summary>
    /// Maximale Anzahl
    /// </summary>
    internal int MaxAnzahl { get; set; }

    /// <summary>
    /// OffSet
    /// </summary>
    internal int OffSet { get; set; }

    /// <summary>
    /// Steintyp (aus Enum BauSteinTyp)
    /// </summary>
    protected BauSteinTyp SteinTyp { get; set; }

    /// <summary>
    /// Zeile
    /// </summary>
    protected string Zeile { get; set; }

    /// <summary>
    /// Rueckgabe des BausteinTyps als String (4 Zeichen)
    /// </summary>
    /// <param name="steinTyp">Bausteintyp</param>
    /// <returns>Bausteintyp als Text, Rückgabe immer in Großbuchstaben.</returns>
    internal static string GetSteinTyp(BauSteinTyp steinTyp)
    {
        foreach (BauSteinTyp aSteintyp in Enum.GetValues(typeof(BauSteinTyp))
                                              .Cast<BauSteinTyp>()
                                              .Where(bauSteinTyp => bauSteinTyp == steinTyp))
        {
            // Returns the first four characters in upper case, for example DBAN becomes "DBAN" and
            // UVGTST becomes "UVGT". Every member name except Ohne has at least four characters.
            return aSteintyp.ToString()
                            .Substring(0, 4)
                            .ToUpper(CultureInfo.InvariantCulture);
        }

        // This text is only reached for values that are not defined in the enum. It is then used
        // inside error messages in place of the four-character type.
        return $"Bausteintyp \"{steinTyp}\" ({Convert.ToInt32(steinTyp)}) ist unbekannt!";
    }

    /// <summary>
    /// Prüft ob Felder korrekt definiert sind
    /// </summary>
    /// <param name="felder">FeldSet</param>
    /// <param name="laenge">Länge des Objektes, übergeben an diese Methode aus den Objekten</param>
    internal void ValidateFieldConfiguration(FieldSet felder, int laenge)
    {
        // Checks the definition, not the data: the last field must end exactly at the declared
        // block length.
        if (felder.Felder[^1].StelleBis != laenge)
        {
            throw new ArgumentException($"Die Länge des \"{GetSteinTyp(SteinTyp)}\" ist falsch definiert.");
        }
    }

    /// <summary>
    /// Prüft die Länge des Wertes und wirft eine exceprion wenn der Wert zu klein ist.
    /// </summary>
    /// <param name="zeile">Der Wert des zu prüfenden Feldes</param>
    /// <param name="laenge">Die definierte Länge des zu prüfenden Feldes</param>
    internal void ValidateValueLength(string zeile, int laenge)
    {
        // Only a minimum is checked, so longer buffers are accepted.
        if (zeile.Length < laenge)
        {
            throw new ArgumentException(
                $"Der Puffer für den \"{GetSteinTyp(SteinTyp)}\" muss mindestens {laenge} Zeichen enthalten!");
        }
    }
}
