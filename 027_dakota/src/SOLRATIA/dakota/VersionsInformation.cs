namespace Solratia.dakota
{
   /// <summary>
   /// Diese Klasse fasst die einzelnen Versionsinformationen der Komopnente des
   /// Themenkomplexes Zertifikate zusammen
   /// </summary>
   public class VersionsInformation
   {
      /// <summary>
      /// Die Version des Assistenten
      /// </summary>
      public string Assistent { get; set; }

      /// <summary>
      /// Die Version der Zertifikatsverwaltung (DAKOTA)
      /// </summary>
      public string Dakota { get; set; }

      /// <summary>
      /// Die Version des Konfigurationsprogramms (ZVW)
      /// </summary>
      public string Zertifikatsverwaltung { get; set; }

      /// <summary>
      /// Die Version des Build
      /// </summary>
      public string Build { get; set; }
   }
}
