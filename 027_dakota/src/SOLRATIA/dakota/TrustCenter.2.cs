/*
 * Holds an Id and an EmailAdresse, which the constructor creates and only the class itself can
 * replace.
 */
namespace SOLRATIA.dakota
{
    public class TrustCenter
    {
        public TrustCenter()
        {
            EmailAdresse = new EmailAdresse();
        }

        public string Id { get; set; }

        public EmailAdresse EmailAdresse { get; private set; }
    }
}
