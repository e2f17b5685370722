/*
 * Carries a creation timestamp and a file name for a data container.
 */
using System;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public class DataContainer
    {
        public DateTime Created { get; set; }

        public string DateiName { get; set; }
    }
}
