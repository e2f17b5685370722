/*
 * Pairs a name with a value, both plain settable strings.
 */
namespace SOLRATIA.ExtraGenerator.Http
{
    public class HttpRequestParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
