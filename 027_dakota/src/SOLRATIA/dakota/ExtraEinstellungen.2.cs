using System.Collections.Generic;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Klasse ExtraEinstellungen
    /// </summary>
    public class ExtraEinstellungen
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ExtraEinstellungen()
        {
            // One entry is created for each server type in the enum, so the list always holds a
            // complete set in enum order, with default Timeout and other values of 0 and false.
            this.ExtraServer = new List<ExtraServerEintrag>();
            foreach (Konstanten.eXTra.eXTraServerTyp serverTyp in System.Enum.GetValues(typeof(Konstanten.eXTra.eXTraServerTyp)))
            {
                ExtraServerEintrag extraServerEintrag = new ExtraServerEintrag {eXTraServer = serverTyp};
                this.ExtraServer.Add(extraServerEintrag);
            }
        }

        /// <summary>
        /// Gets or sets Debug bei Wert gleich true wird ein erweitertes Log generiert.
        /// </summary>
        public bool Debug { get; set; }

        /// <summary>
        /// Liste der konfigurierbaren Server (Produktion (1 und 2) sowie Test-Server.
        /// </summary>
        public List<ExtraServerEintrag> ExtraServer { get; }
    }
}
