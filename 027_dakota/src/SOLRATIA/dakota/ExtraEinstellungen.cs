using System.Collections.Generic;
using System.Linq;

namespace Solratia.dakota
{
    /// <summary>
    /// Klasse, welche die eXTra-Einstellung beinhaltet
    /// </summary>
    public class ExtraEinstellungen
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ExtraEinstellungen()
        {
            // Extraserver füllen
            ExtraServer = new List<ExtraServerEintrag>();
            // The list is created with one entry for each valid server type, in the order
            // GetValidExtraServer returns them. Entries start with the default values of
            // ExtraServerEintrag.
            foreach (var server in DakotaConstant.Extra.GetValidExtraServer())
            {
                var eintrag = new ExtraServerEintrag { ExtraServer = server };
                ExtraServer.Add(eintrag);
            }
        }

        /// <summary>
        /// Gibt an, ob der eXTra Debug-Mode eingeschaltet ist
        /// </summary>
        public bool Debug { get; set; }

        /// <summary>
        /// Gibt den Index des übergebenen extraServers zurück.
        /// </summary>
        /// <param name="extraServer">Der zu suchende extraServer</param>
        /// <returns>Index des Eintrags, -1 wenn nicht gefunden</returns>
        public int GetIndex(DakotaConstant.Extra.ExtraServerType extraServer)
        {
            // A server type that GetValidExtraServer does not return gives -1, even if it is in
            // ExtraServer.
            foreach (var server in DakotaConstant.Extra.GetValidExtraServer().Where(server => server == extraServer))
            {
                // Returns the list position, which callers use as the index into ExtraServer.
                for (var index = 0;index < ExtraServer.Count;index++)
                {
                    if (ExtraServer[index].ExtraServer == server)
                        return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Die Extraservereinträge
        /// </summary>
        public List<ExtraServerEintrag> ExtraServer { get; }
    }
}
