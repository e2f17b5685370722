/*
 * Serializable data holder that groups a GrundangabeName, a VersicherungsNummer string and an
 * AngabenAu value, with no logic of its own.
 */
using System;

namespace Solratia.svnet.Xml
{
    [Serializable]
    public class AngabenArbeitnehmer
    {
        public GrundangabeName GrundangabeName { get; set; }
        public string VersicherungsNummer { get; set; }
        public AngabenAu AngabenAu { get; set; }
    }
}
