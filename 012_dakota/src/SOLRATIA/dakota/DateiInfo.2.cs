/*
 * Holds the header data read from a payload or order record file: creator, originator, recipients,
 * file sequence numbers, procedure code and the EuBP flags; NutzdatenDatei.GetDateiInfo fills it.
 */
namespace Solratia.dakota
{
  public class DateiInfo
  {
     public string Ersteller { get; set; }
     public string Verursacher { get; set; }
     public string EmpfaengerNutzer { get; set; }
     public string EmpfaengerPhysikalisch { get; set; }
     public string DateifolgeNummerAg { get; set; }
     public string DateifolgeNummerDav { get; set; }
     public string Verfahren { get; set; }
     /// <summary>
     /// Set to true only when the first NCSZ record contains "DBFENCSZH10".
     /// </summary>
     public bool VerarbeitungsBestaetigung { get; set; }
     public string EubpFolgeMessage { get; set; }
     public string EubpKennzeichenSendungKomplett { get; set; }
     public string EubpKennzeichenStornierung { get; set; }
     public string EubpSchnittstellenVersion { get; set; }
     /// <summary>
     /// GetDateiInfo does not pre-fill this one, so it stays null until a long enough record sets
     /// it.
     /// </summary>
     public string EubpAktenzeichenAbsender { get; set; }
  }
}
