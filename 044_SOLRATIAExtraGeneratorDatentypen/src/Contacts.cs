/*
 * Carries a sender contact and a version as plain strings.
 */
namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class Contacts
    {
        public string SenderContact { get; set; }

        public string Version { get; set; }
    }
}
