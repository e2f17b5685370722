/*
 * Body of a transmission: procedure-specific data and the processing result.
 */
namespace Solratia.svnet.Xml
{

    [System.Serializable()]
    public class SendungsBody
    {

        public Verfahren Verfahren { get; set; }

        public Verarbeitungsergebnis Verarbeitungsergebnis { get; set; }

    }
}
