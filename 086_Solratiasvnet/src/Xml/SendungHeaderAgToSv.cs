/*
 * Header of a transmission, holding only the Vorlaufsatz that SVTOAG reads.
 */
namespace Solratia.svnet.Xml
{

    [System.Serializable()]
    public class SendungHeaderAgToSv
    {

        public Vorlaufsatz Vorlaufsatz { get; set; }
    }
}
