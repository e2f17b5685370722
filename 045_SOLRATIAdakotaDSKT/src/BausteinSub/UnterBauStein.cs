using System;

namespace SOLRATIA.dakota.DSKT.BausteinSub
{
    /// <summary>
    /// Basisklasse für UnterBausteine
    /// </summary>
    public class UnterBauStein : Baustein.BausteinGemeinsam
    {
        #pragma warning disable 1591

        /// <summary>
        /// Typen der Unterbausteine
        /// </summary>
        protected enum UnterBauSteinTyp
        {
            /// <summary>
            /// Bestandsfehler
            /// </summary>
            DBBF,
            /// <summary>
            /// These entries have no sub-block class here, but GetSteinTyp still returns a name for
            /// each of them.
            /// </summary>
            DBFR,
            DBFU,
            /// <summary>
            /// Beschäftigungszeitraum mit Entgelt je Versichertengruppenschlüssel und Beitragsgruppenschlüssel
            /// </summary>
            DBRG,
            /// <summary>
            /// Entgelt an die Unfallversicherung
            /// </summary>
            DBUV,
            /// <summary>
            /// Adding a member also means adding a case to GetSteinTyp. Otherwise the fallback text
            /// is returned in place of a name.
            /// </summary>
            DBVO
        }

        /// <summary>
        /// Gibt der Aufzählung ein str zurück
        /// </summary>
        /// <param name="steinTyp">Der Typ des Unterbausteines</param>
        /// <returns>Die Bezeichnung des Unterbausteines</returns>
        protected static string GetSteinTyp(UnterBauSteinTyp steinTyp)
        {
            // The result goes into the exception messages of the sub-blocks. An unknown value
            // gives descriptive text rather than throwing.
            return steinTyp switch
            {
                UnterBauSteinTyp.DBRG => "DBRG",
                UnterBauSteinTyp.DBUV => "DBUV",
                UnterBauSteinTyp.DBFU => "DBFU",
                UnterBauSteinTyp.DBBF => "DBBF",
                UnterBauSteinTyp.DBFR => "DBFR",
                UnterBauSteinTyp.DBVO => "DBVO",
                _ => $"UnterBauSteinTyp \"{steinTyp}\" ({Convert.ToInt32(steinTyp)}) ist unbekannt!",
            };
        }

        /// <summary>
        /// gibt den bausteintype für diesen type zurück
        /// </summary>
        protected UnterBauSteinTyp SteinTyp { get; set; }

        #pragma warning restore 1591
    }
}
