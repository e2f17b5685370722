using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Extensions;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.Konfiguration
{
    #region public class ExtraEinstellungen

    /// <summary>
    /// Holds one entry per valid eXTra server, created in the order GetValidExtraServer returns
    /// them.
    /// </summary>
    public class ExtraEinstellungen
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ExtraEinstellungen"/> Klasse.
        /// </summary>
        public ExtraEinstellungen()
        {
            this.ExtraServer = new List<ExtraServerEintrag>();
            foreach (ExtraServerType item in GetValidExtraServer())
            {
                var eintrag = new ExtraServerEintrag { ExtraServer = item };
                this.ExtraServer.Add(eintrag);
            }
        }


        /// <summary>
        /// Ruft die Debug ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Debug'-Parameters.
        /// </value>
        public bool Debug { get; set; }

        /// <summary>
        /// Ruft die ExtraServer ab.
        /// </summary>
        /// <value>
        /// Der Wert des 'ExtraServer'-Parameters.
        /// </value>
        public List<ExtraServerEintrag> ExtraServer { get; }

        /// <summary>
        /// gibt die Index des Objekts in der List zurück
        /// </summary>
        /// <param name="extraServer"></param>
        /// <returns></returns>
        public int GetIndex(ExtraServerType extraServer)
        {
            // Yields -1 when the server is not in GetValidExtraServer or has no matching entry,
            // for example after the list has been changed.
            foreach (ExtraServerType s in GetValidExtraServer().Where(server => server == extraServer))
            {
                for (var i = 0; i < this.ExtraServer.Count; i++)
                {
                    if (this.ExtraServer[i].ExtraServer == s)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }
    }
    #endregion
}
