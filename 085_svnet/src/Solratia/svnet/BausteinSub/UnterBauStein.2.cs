/*
 * Base class for the sub-segment parsers, holding the shared state that each constructor fills.
 * That state is the type tag, the source line, the expected length, the offset, the repetition
 * counters and the CFeld helper the setters read from. GetSteinTyp turns the type tag into its
 * four-letter name for error messages.
 */
using System;

using SOLRATIA.svnet.Feld;

namespace SOLRATIA.svnet.BausteinSub
{
    public class UnterBauStein
    {
        protected enum UnterBauSteinTyp
        {
            DBBF = 0,
            DBFR = 1,
            DBRG = 2,
            DBUV = 3,
            DBVO = 4
        }

        #region Private Felder
        
        protected UnterBauSteinTyp SteinTyp
        {
            get; set;
        }

        protected string Zeile
        {
            get; set;
        }

        public int Laenge { get; protected set; }

        protected int OffSet { get; set; }

        protected int MaxAnzahl { get; set; }

        protected int Anzahl { get; set; }

        protected static string GetSteinTyp(UnterBauSteinTyp steinTyp)
        {
            switch (steinTyp)
            {
                case UnterBauSteinTyp.DBBF:
                    return "DBBF";

                case UnterBauSteinTyp.DBFR:
                    return "DBFR";

                case UnterBauSteinTyp.DBRG:
                    return "DBRG";

                case UnterBauSteinTyp.DBUV:
                    return "DBUV";

                case UnterBauSteinTyp.DBVO:
                    return "DBVO";

                default:
                    // A value cast from an integer outside the enum lands here. It yields a
                    // message with the value and its number instead of throwing, e.g. 7 produces
                    // that text with 7.
                    return String.Format("UnterBauSteinTyp \"{0}\" ({1}) ist unbekannt!", steinTyp, Convert.ToInt32(steinTyp));
            }
        }
        
        #endregion

        /// <summary>
        /// This starts as a helper over an empty line at offset 0; the subclasses replace it before
        /// calling any setter.
        /// </summary>
        internal CFeld CFeldHelper = new CFeld(string.Empty, 0);
    }
}
