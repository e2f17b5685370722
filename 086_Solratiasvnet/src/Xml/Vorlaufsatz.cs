/*
 * Lead record of a transmission; SVTOAG reads AbsenderBnr and Dateifolgenummer from it, and all
 * values are raw strings.
 */
namespace Solratia.svnet.Xml
{

    [System.Serializable()]
    public class Vorlaufsatz
    {

        #region Public Properties
        public string VerfahrensMerkmal { get; set; }

        public string AbsenderBnr { get; set; }

        public string EmpfaengerBnr { get; set; }

        public string Erstellungsdatum { get; set; }

        public string Dateifolgenummer { get; set; } 
        #endregion
    }
}
