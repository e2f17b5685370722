
/*
 * Marks a fixed-width field definition as alphanumeric or numeric content.
 */
namespace SOLRATIA.dakota.DSKT.Feld
{
    #pragma warning disable 1591

    /// <summary>
    /// Datatypeigenschaft
    /// </summary>
    public enum FiledDataTyp
    {
        AlphaNumerisch,
        Numerisch,
    }
    #pragma warning restore 1591
}
