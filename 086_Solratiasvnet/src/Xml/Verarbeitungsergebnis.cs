/*
 * Processing result of a transmission: a response id plus, where present, a forwarding
 * confirmation and error messages.
 */
namespace Solratia.svnet.Xml
{
    [System.Serializable()]
    public class Verarbeitungsergebnis
    {

        public string ResponseID { get; set; }

        public WeiterleitungsBestaetigung WeiterleitungsBestaetigung { get; set; }

        public Fehlermeldungen Fehlermeldungen { get; set; }
    }

    [System.Serializable()]
    public class WeiterleitungsBestaetigung
    {

        public string DateifolgenummerOriginal { get; set; }
    }
}
