/*
 * Holds five plain string properties describing a business process: comment, identifier, name,
 * subject and version.
 */
namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class BusinessProcess
    {
        public string Comment { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }

        public string Subject { get; set; }

        public string Version { get; set; }
    }
}
