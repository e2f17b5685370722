using System;
using System.Globalization;
using System.Linq;
using Solratia.svnet.Feld;

namespace Solratia.svnet.Datensatz
{
    /// <summary>
    /// Gemeinsame Felder an allen Datenzeilen
    /// </summary>

    public class DatensatzGemeinsam
    {
        /// <summary>
        /// Höchste, von der Schnittstellenplattform unterstützte Versionsnummer.
        /// </summary>
        internal string MaxVersionNr { get; set; }

        /// <summary>
        /// Satztyp der Instanz
        /// </summary>
        protected CDatensatz.DatenSatzTyp SatzTyp { get; set; }

        /// <summary>
        /// Dev.-Note: An der implementierenden Klasse setzt man dann als Wert die Vorgaben aus der KDT-Datenbank ein (z. B. Len(Krankenv_num) = 9)
        /// </summary>
        public string Zeile { get; protected set; }
        
        /// <summary>
        /// Die minimale Zeilenlänge, die eine Zeile besitzt damit sie nicht als fehlerhaft aussortiert wird.
        /// </summary>
        protected int MinSatzLaenge { get; set; }
        
        /// <summary>
        /// Der Container für die DBFE Datensätze 
        /// </summary>
        protected string DbfeContainer { get; set; }

        /// <summary>
        /// Ermittelt den Text zum übergebenen Datensatztypen. 
        /// </summary>
        /// <returns>Der Datensatztyp als Text</returns>
        protected string GetSatzTyp(CDatensatz.DatenSatzTyp satzTyp)
        {
            // loop through all possible SetzTypen
            foreach (var eDatenSetzTyp in Enum.GetValues(typeof(CDatensatz.DatenSatzTyp)).Cast<CDatensatz.DatenSatzTyp>().Where((CDatensatz.DatenSatzTyp datenSetzTyp) => datenSetzTyp == satzTyp))
            {
                // The Where filter lets through only the one enum value equal to satzTyp, so this
                // returns its upper-case name on the first pass.
                return eDatenSetzTyp.ToString().ToUpper(CultureInfo.InvariantCulture);
            }
            // An undefined enum value returns an error text instead of throwing. SetKennung then
            // fails its comparison against this text and throws.
            return ($"Datensatztyp \"{satzTyp}\" ({Convert.ToInt32(satzTyp)}) ist unbekannt!");
        }

        /// <summary>
        /// 1. Komponente: Gibt an um welchen Satztyp es sich handelt, d. h. Kennung muss immer dem Text von Satztyp entsprechen.
        /// </summary>
        internal void SetKennung(string name, int index)
        {
            // SatzTyp must be set before this call; otherwise the default enum value (VOSZ) is the
            // one being compared.
            Kennung = CFeldHelper.GetFieldValueToString(name, index);
            // Comparison ignores case, so "dsab" is accepted for DSAB.
            if (string.Compare(Kennung, GetSatzTyp(SatzTyp), StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                throw new Exception("Die Kennung ist ungültig, da sie nicht \"" + GetSatzTyp(SatzTyp) + "\" enthält!");
            }
        }

        /// <summary>
        /// 7. Komponente: Angabe über die Datenart
        /// </summary>
        internal void SetVerfahrensmerkmal(string name, int index)
        {
            Verfahrensmerkmal = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// 8. Komponente:Absender
        /// Hier steht die 8-stellige Betriebsnummer ohne Prüfziffer, wobei in der letzten Stelle die Prüfarten stehen:
        /// Prüfarten VB=1;SP = 1;HSP = 1;KV = 2;DRV = 3;UV = 4;FD=6;1 = 4;2 = 2;5 = 5;6 = 6;
        /// </summary>
        internal void SetBbnrAbsender(string name, int index)
        {
            BbnrAbsender = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// 9. Komponente: Empfänger
        /// </summary>
        internal void SetBbnrEmpfaenger(string name, int index)
        {
            BbnrEmpfaenger = CFeldHelper.GetFieldValueToString(name, index);
        }


        /// <summary>
        /// 15. Komponente: Datum DateienErstellung, z. B. 20100624
        /// </summary>
        internal void SetDatumErstellung(string name, int index)
        {
            ErstellDatum = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// 20. Komponente: Folgenummer, z. B. 1
        /// </summary>
        internal void SetDateiFolgeNummer(string name, int index)
        {
            DateiFolgeNummer = CFeldHelper.GetFieldValueToString(name, index);
        }

        /// <summary>
        /// 21. Komponente: Versionsnummer, z. B. 01_29
        /// </summary>
        internal void SetVersionsNr(string name, int index)
        {
            // MaxVersionNr must be set before this call. Ordinal comparison ranks any string above
            // null, so an unset maximum rejects every version.
            VersionsNr = CFeldHelper.GetFieldValueToString(name, index);
            AssertIsValidVersion(MaxVersionNr);
        }

        private void AssertIsValidVersion(string maxVersionsNr)
        {
            // The ordinal text comparison orders versions correctly only when both have the same
            // width and zero padding; for example "01_30" is above "01_29" and is rejected. A
            // version equal to the maximum is accepted.
            if (string.CompareOrdinal(VersionsNr, maxVersionsNr) > 0)
            {
                throw new ArgumentOutOfRangeException("Die Version " + VersionsNr + " des \"" + GetSatzTyp(SatzTyp) 
                    + "\" wird nicht unterstützt. Die letzte unterstützte Version ist " + maxVersionsNr);
            }
        }

        /// <summary>
        /// 1. Komponente, beschreibt, welcher Datentyp folgt
        /// </summary>
        public string Kennung { get; private set; }

        /// <summary>
        /// 7. Komponente
        /// </summary>
        public string Verfahrensmerkmal { get; private set; }

        /// <summary>
        /// 8. Komponente
        /// </summary>
        public string BbnrAbsender { get; private set; }

        /// <summary>
        /// Ist nicht besetzt
        /// 9. Komponente
        /// </summary>
        public string BbnrEmpfaenger { get; private set; }
        
        /// <summary>
        /// 15. Komponente, Datum der Datenerstellung JJJJMMTT
        /// </summary>
        public string ErstellDatum { get; private set; }

        /// <summary>
        /// 20. Komponente, Folgenummer
        /// </summary>
        public string DateiFolgeNummer { get; private set; }

        /// <summary>
        /// 22. Komponente, Versionsnummer der Datei
        /// </summary>
        public string VersionsNr { get; internal set; }
        

        /// <summary>
        /// Hilfsinstanz zur Feldextraktion
        /// </summary>
        internal CFeld CFeldHelper = new CFeld(string.Empty, 0);
    }
}
