/*
 * Plain enumeration whose members get implicit values from zero, in declaration order.
 */
namespace Solratia.StammdatenServer
{
    public enum AnfrageErgebnisEnum
    {
        /// <summary>
        /// Value 0, so a default or unassigned field reads as Unbekannt.
        /// </summary>
        Unbekannt,

        Ok,
        FehlerAufgetreten,
        ParameterUngueltig,
        UebertragungFehlgeschlagen,
        Offline,
        ServerAntwortetNichtAufDieseAnfrage,
        WartungsArbeiten,
        VerbindungNichtNotwendig
    }
}
