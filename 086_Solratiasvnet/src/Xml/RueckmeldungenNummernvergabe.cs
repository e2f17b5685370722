/*
 * Same shape as A1Rueckmeldung: lists of Ablehnung and Bewilligung, both null until assigned.
 */
using System.Collections.Generic;

namespace Solratia.svnet.Xml
{

    [System.Serializable()]
    public class RueckmeldungenNummernvergabe
    {

        public List<Ablehnung> Ablehnung { get; set; }

        public List<Bewilligung> Bewilligung { get; set; }
    }

}
