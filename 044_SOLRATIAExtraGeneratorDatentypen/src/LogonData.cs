/*
 * Holds a user name and a password as plain strings.
 */
namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class LogOnData
    {
        public string Password { get; set; }

        public string User { get; set; }
    }
}
