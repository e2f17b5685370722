using System;

namespace Solratia.svnet.BausteinSub
{
    /// <summary>
    /// Common base for the fixed-width sub-blocks of a record: it keeps the source line, the
    /// block's start offset and length, and the field table used to read and write it.
    /// </summary>
    public class UnterBauStein
    {
        #region privates

        /// <summary>Der SteinTyp festlegen.</summary>
        protected UnterBauSteinTyp SteinTyp { get; set; }

        /// <summary>Die Zeile</summary>
        protected string Zeile { get; set; }

        /// <summary>Die Länge.</summary>
        public int Laenge { get; protected set; }
        /// <summary>Der Offset.</summary>
        protected int OffSet { get; set; }
        /// <summary>Die Maximale Anzahl.</summary>
        protected int MaxAnzahl { get; set; }
        /// <summary>Die Anzahl die gezählt wird (nur bei einigen Bausteinen ist diese Bedeutung).</summary>
        protected int Anzahl { get; set; }

        /// <summary>Liefert den CFeldHelper.</summary>
        internal Feld.CFeld CFeldHelper = new Feld.CFeld(string.Empty, 0);

        /// <summary>Interner Typ.</summary>
        protected enum UnterBauSteinTyp
        {
            DBBF = 0,
            DBFR = 1,
            DBFU = 2,
            DBRG = 3,
            DBUV = 4,
            DBVO = 5,
        }

        /// <summary>Funktion, die uns bei der Textwandlung hilft</summary>
        /// <param name="steinTyp">String der in ein Text gewandelt werden sollte</param>
        /// <returns>String als text repräsentation</returns>
        protected static string GetSteinTyp(UnterBauSteinTyp steinTyp)
        {
            // Maps each known block type to its four-letter key; an undefined enum value yields a
            // readable message instead of throwing.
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
                    // Includes both the name and the numeric value, because a cast integer outside
                    // the enum would show only as a number.
                    return $"UnterBauSteinTyp \"{steinTyp}\" ({Convert.ToInt32(steinTyp)}) ist unbekannt!";
            }
        }
        #endregion
    }
}
