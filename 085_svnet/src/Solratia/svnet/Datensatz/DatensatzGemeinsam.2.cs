/*
 * Base for record types, holding the header fields they share, such as Kennung, BBNRs, creation
 * date and version. Each Set method reads one named field at a given index through CFeldHelper and
 * stores the text in its property. A subclass must assign SatzTyp before calling SetKennung,
 * because SetKennung checks the read value against that type's name.
 */
using System;
using System.Linq;
using System.Globalization;

namespace SOLRATIA.svnet.Datensatz {
    public class DatensatzGemeinsam {
        internal SOLRATIA.svnet.Feld.CFeld CFeldHelper = new Feld.CFeld(String.Empty, 0);

        protected CDatensatz.DatenSatzTyp SatzTyp { get; set; }

        #region Properties

        public String Kennung { get; private set; }

        public String Verfahrensmerkmal { get; private set; }

        public String BbnrAbsender { get; private set; }

        public String BbnrEmpfaenger { get; private set; }

        public String ErstellDatum { get; private set; }

        public String DateiFolgeNummer { get; private set; }

        public String VersionsNr { get; internal set; }

        public string Zeile { get; protected set; }

        #endregion

        #region private
        protected int MinSatzLaenge { get; set; }
        protected String DbfeContainer { get; set; }
        #endregion

        #region internals
        /// <summary>
        /// Returns the upper-case enum name, or an error text for a value that is not defined. That
        /// error text never equals a real Kennung, so SetKennung then throws.
        /// </summary>
        protected String GetSatzTyp(CDatensatz.DatenSatzTyp satzTyp) {
            foreach (CDatensatz.DatenSatzTyp datenSatzTyp in Enum.GetValues(typeof(CDatensatz.DatenSatzTyp)).Cast<CDatensatz.DatenSatzTyp>().Where(datenSatzTyp => datenSatzTyp == satzTyp))
                return datenSatzTyp.ToString().ToUpper(CultureInfo.InvariantCulture);
            return String.Format("Datensatztyp \"{0}\" ({1}) ist unbekannt!", satzTyp, Convert.ToInt32(satzTyp));
        }

        /// <summary>
        /// The comparison ignores case, so "dsme" passes for DSME. A null or different Kennung
        /// throws an Exception whose message names the expected type code.
        /// </summary>
        internal void SetKennung(String name, int index) {
            Kennung = CFeldHelper.GetFieldValueToString(name, index);
            if (string.Compare(Kennung, GetSatzTyp(SatzTyp), StringComparison.InvariantCultureIgnoreCase) != 0)
                throw new Exception(String.Format("Die Kennung ist ungültig, da sie nicht \"{0}\" enthält!", GetSatzTyp(SatzTyp)));
        }

        internal void SetVerfahrensmerkmal(String name, int index) {
            Verfahrensmerkmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        internal void SetBbnrAbsender(String name, int index) {
            BbnrAbsender = CFeldHelper.GetFieldValueToString(name, index);
        }

        internal void SetBbnrEmpfaenger(String name, int index) {
            BbnrEmpfaenger = CFeldHelper.GetFieldValueToString(name, index);
        }

        internal void SetDatumErstellung(String name, int index) {
            ErstellDatum = CFeldHelper.GetFieldValueToString(name, index);
        }

        internal void SetDateiFolgeNummer(String name, int index) {
            DateiFolgeNummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// The setter is internal, so VersionsNr can also be changed later inside the assembly;
        /// CDatensatz.GetTransNr compares it ordinally against "02" or "03".
        /// </summary>
        internal void SetVersionsNr(String name, int index) {
            VersionsNr = CFeldHelper.GetFieldValueToString(name, index);
        }
        #endregion
    }
}
