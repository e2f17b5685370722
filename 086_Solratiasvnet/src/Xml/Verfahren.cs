/*
 * Groups the procedure-specific responses; any of them may be null, and only eAU responses come as
 * a list.
 */
using System.Collections.Generic;

namespace Solratia.svnet.Xml
{

    [System.Serializable()]
    public class Verfahren
    {

        public RueckmeldungenNummernvergabe RueckmeldungenNummernvergabe { get; set; }

        public A1Rueckmeldung A1Rueckmeldung { get; set; }

        public Rvbea_RVTOAG Rvbea_RVTOAG { get; set; }

        public List<Rueckmeldung_eAU_KK> eAURueckmeldungen { get; set; }
    }
}
