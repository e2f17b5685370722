using Solratia.svnet.Feld;

// ReSharper disable once CheckNamespace
namespace Solratia.svnet.BausteinSub
{
    /// <summary>
    /// Die Klasse beschreibt ein Unter-DEÜV-Baustein für die Meldungen 10,20,30,40 und 50
    /// </summary>
    public class UnterBauStein
    {
        /// <summary>
        /// Gibt die DEÜV-BausteinSub zurück
        /// </summary>
        /// <param name="steinTyp">Unter-DEÜV-Baustein-Typ</param>
        protected static string GetSteinTyp(UnterBauSteinTyp steinTyp)
        {
            // Unknown values do not throw; a descriptive text is returned, so a message that
            // embeds it can still be built.
            switch (steinTyp)
            {
              case UnterBauSteinTyp.DBRG:
                return "DBRG";
              case UnterBauSteinTyp.DBUV:
                return "DBUV";
              case UnterBauSteinTyp.DBFU:
                return "DBFU";
              case UnterBauSteinTyp.DBBF:
                return "DBBF";
              case UnterBauSteinTyp.DBFR:
                return "DBFR";
              case UnterBauSteinTyp.DBVO:
                return "DBVO";
              default:
                // The numeric value is included because an undefined enum value prints only as its
                // number.
                return string.Format("UnterBauSteinTyp \"{0}\" ({1}) ist unbekannt!", steinTyp, System.Convert.ToInt32(steinTyp));
            }
        }

        #region ENUM

        /// <summary>
        /// Unter-DEÜV-Baustein-Typ
        /// </summary>
        protected enum UnterBauSteinTyp
        {
            /// <summary>
            /// DBBF
            /// </summary>
            DBBF = 0,

            /// <summary>
            /// DBFR
            /// </summary>
            DBFR,

            /// <summary>
            /// DBFU
            /// </summary>
            DBFU,

            /// <summary>
            /// DBRG
            /// </summary>
            DBRG,

            /// <summary>
            /// DBUV
            /// </summary>
            DBUV,

            /// <summary>
            /// DBVO
            /// </summary>
            DBVO
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Datentyp
        /// </summary>
        protected UnterBauSteinTyp SteinTyp { get; set; }

        /// <summary>
        /// Pufferbereich für den Satz
        /// </summary>
        protected string Zeile { get; set; }

        /// <summary>
        /// Länge des Satze
        /// </summary>
        public int Laenge { get; protected set; }

        /// <summary>
        /// Die Position im Pufferbereich an der der Satz beginnt
        /// </summary>
        protected int OffSet { get; set; }

        /// <summary>
        /// Maximale Anzahl zulässiger Sätze
        /// </summary>
        protected int MaxAnzahl { get; set; }

        /// <summary>
        /// Anzahl im Pufferbereich enthaltener Sätze
        /// </summary>
        protected int Anzahl { get; set; }

        /// <summary>
        /// Helpder um die Felder zu verwalten
        /// </summary>
        internal CFeld CFeldHelper = new CFeld(string.Empty, 0);

        #endregion
    }
}
