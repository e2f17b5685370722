/*
 * Procedure and receiver for one status query argument.
 */
namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class QueryArgument
    {
        public string Procedure { get; set; }

        public string Receiver { get; set; }
    }
}
