/*
 * Holds one deletion-order file for the grid: the full path is fixed at construction, and the file
 * name, date text and timestamp are filled in afterwards.
 */
namespace SOLRATIA.dakota
{

    using System;

    public partial class DakotaGui
    {

        private class LoeschauftragEintrag
        {

            public LoeschauftragEintrag(string datei)
            {
                DateiPfad = datei;
            }

            public string Datei { get; set; }

            public string Datum { get; set; }

            public DateTime DatumUhrzeit { get; set; }

            public string DateiPfad { get; }
        }
    }
}
