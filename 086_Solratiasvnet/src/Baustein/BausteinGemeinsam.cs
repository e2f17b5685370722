/*
 * Shared base for fixed-width data blocks. A derived block sets SteinTyp, builds a CFeld field
 * list over its line and stores it in CFeldHelper. It then calls each field's setter, and each
 * setter reads its value through CFeldHelper. SetKennung is the setter for the identifier field
 * and checks the read text against the four-letter code that GetSteinTyp derives from SteinTyp, so
 * SteinTyp must be set before any field is read. For writing, derived classes put that same code
 * into Kennung before they build the field list.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Solratia.svnet.Baustein
{
    /// <summary>
    /// Basisklasse fuer alle uebergeordneten Methoden
    /// </summary>
    public class BausteinGemeinsam
    {
        /// <summary>
        /// Beinhaltet den aktuellen Bausteintyp. 
        /// </summary>
        protected BauSteinTyp SteinTyp { get; set; }

        /// <summary>
        /// Raw line that holds the block; derived classes give it to CFeld together with OffSet.
        /// </summary>
        protected string Zeile { get; set; }

        /// <summary>
        /// Expected block length in characters, checked against the end position of the last field
        /// and against the line length.
        /// </summary>
        public int Laenge { get; protected set; }

        // Offset zu Beginn des Bausteins.
        internal int OffSet { get; set; }

        // Maximales Vorkommen des Bausteins.
        internal int MaxAnzahl { get; set; }

        // Anzahl des Vorkommens im Datensatz.
        public int Anzahl { get; protected set; }

        public bool KennungKorrekt { get; set; }

        /// <summary>
        /// Enthaelt alle verwendeten Bausteine.
        /// </summary>
        public enum BauSteinTyp
        {
            /// <summary>
            /// Ohne is fixed at 0 and each later member takes the next integer, so inserting a
            /// member in the middle renumbers all members after it.
            /// </summary>
            Ohne = 0,
            DBAA,
            DBAB,
            DBAE,
            DBAG,
            DBAL,
            DBAM,
            DBAN,
            DBAP,
            DBAU,
            DBAV,
            DBAW,
            DBAZ,
            DBBE,
            DBBF,
            DBBG,
            DBBM,
            DBBT,
            DBBV,
            DBDL,
            DBEE,
            DBEEDSLW,
            DBEN,
            DBEU,
            DBEZ,
            DBFE,
            DBFR,
            DBFU,
            DBFZ,
            DBGA,
            DBGB,
            DBGD,
            DBGZ,
            DBHA,
            DBHB,
            DBHE,
            DBHN,
            DBID,
            DBKA,
            DBKB,
            DBKE,
            DBKO,
            DBKS,
            DBKU,
            DBKV,
            DBKZ,
            DBLT,
            DBMB,
            DBME,
            DBMI,
            DBMM,
            DBMS,
            DBMU,
            DBNA,
            DBNB,
            DBNE,
            DBPA,
            DBPS,
            DBRA,
            DBRG,
            DBSA,
            DBSB,
            DBSE,
            DBSF,
            DBSL,
            DBSO,
            DBST,
            DBSV,
            DBSVALG,
            DBTK,
            DBTN,
            DBUE,
            DBUN,
            DBUV,
            DBVO,
            DBVR,
            DBWU,
            DBZA,
            DBZE,
            DBZK,
            DBZU,
            UVGTST
        }

        /// <summary>
        /// Helferklasse zum Füllen der Felder.
        /// </summary>
        internal Feld.CFeld CFeldHelper = new Feld.CFeld(string.Empty);

        protected BausteinGemeinsam()
        {
            KennungKorrekt = true;
        }

        /// <summary>
        /// Scans the enum values for the one equal to steinTyp and returns the first four
        /// characters of its name in upper case, e.g. DBEEDSLW gives DBEE and DBSVALG gives DBSV. A
        /// value cast from an integer the enum does not define matches nothing, so an error text is
        /// returned instead, and that text never equals a four-letter identifier.
        /// </summary>
        internal string GetSteinTyp(BauSteinTyp steinTyp)
        {
            // Vergleichen ob der Bausteintyp bekannt ist, wenn nicht 'Ohne' zurückgeben.
            foreach (var querytyp in 
                from BauSteinTyp bauSteinTyp in Enum.GetValues(typeof (BauSteinTyp)) 
                where bauSteinTyp == steinTyp select bauSteinTyp)
            {
                return querytyp.ToString().Substring(0, 4).ToUpper(CultureInfo.InvariantCulture);
            }
            return $@"Bausteintyp ""{steinTyp}"" ({Convert.ToInt32(steinTyp)}) ist unbekannt!";
        }

        /// <summary>
        /// Reads through CFeldHelper, so CFeldHelper must already hold the parsed field list. The
        /// comparison ignores case, so dbaa passes for DBAA. On a mismatch it throws, and the
        /// message shows ??? when the field is null or empty.
        /// </summary>
        internal void SetKennung(string name, int index)
        {
            Kennung = CFeldHelper.GetFieldValueToString(name, index);
            KennungKorrekt = string.Compare(Kennung, GetSteinTyp(SteinTyp), StringComparison.InvariantCultureIgnoreCase) == 0;
            if (!KennungKorrekt)
            {
                throw new ArgumentException(@"Die Kennung des Datenbausteins muss """ + GetSteinTyp(SteinTyp) + @""" und nicht """ + (string.IsNullOrEmpty(Kennung) ? "???" : Kennung) + @""" lauten!");
            }
        }
        /// <summary>
        /// Inhalt Kennungsfeld. 
        /// In diesem Feld wird die Bausteinkennung übergeben.
        /// </summary>
        public string Kennung { get; set; }
    }
}
