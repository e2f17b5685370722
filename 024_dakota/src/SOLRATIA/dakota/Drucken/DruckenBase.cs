/*
 * Holds the drawing resources and layout state that the print classes share: static Arial fonts in
 * several sizes and styles and a one-unit black pen, which all instances share, plus per-instance
 * fields for the running vertical position, page counters and a print date. A subclass such as
 * KonfigurationDrucken draws with these fonts and moves zeile down as it writes each row.
 */
using System;
using System.Drawing;

namespace SOLRATIA.dakota.Drucken
{
    /// <summary>
    /// Hilfsklasse für das Drucken von verschiedenen Informationen aus dakota
    /// </summary>
    public class DruckenBase
    {
        internal static readonly Pen blackPen = new Pen(
            Color.Black, 1);

        internal static readonly Font printFont9 = new Font(
            "Arial", 9);

        internal static readonly Font printFont9B = new Font(
            "Arial", 9, FontStyle.Bold);

        internal static readonly Font printFont10 = new Font("Arial", 10);

        internal static readonly Font printFont10B = new Font(
            "Arial", 10, FontStyle.Bold);

        internal static readonly Font printFont10Bku = new Font("Arial", 10,
            FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);

        internal static readonly Font printFont10Bu = new Font("Arial", 10,
            FontStyle.Bold | FontStyle.Underline);

        internal static readonly Font printFont12 = new Font("Arial", 12);

        internal static readonly Font printFont12B = new Font(
            "Arial", 12, FontStyle.Bold);

        internal static readonly Font printFont12Bu = new Font("Arial", 12, FontStyle.
            Bold | FontStyle.Underline);

        internal static readonly Font printFont14B = new Font(
            "Arial", 14, FontStyle.Bold);

        /// <summary>
        /// zeile is the current y coordinate in page units; drawing methods read it for each row
        /// and add to it afterwards.
        /// </summary>
        internal int zeile, index;
        internal int aktuelleSeite = 1, anzahlSeiten = 1;
        /// <summary>
        /// Captured once when the instance is built; KonfigurationDrucken does not use it and reads
        /// DateTime.Now at draw time instead.
        /// </summary>
        internal readonly DateTime druckDatum = DateTime.Now;

        /// <summary>
        /// die version von dakota
        /// </summary>
        public string DakotaVersion
        {
            // Callers outside the assembly can set the version but not read it; the footer reads
            // it.
            internal get;
            set;
        }
    }
}
