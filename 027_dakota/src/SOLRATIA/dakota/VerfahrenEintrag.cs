namespace Solratia.dakota
{
   /// <summary>
   /// Die Klasse VerfahrenEintrag repräsentiert ein einzelnes unterstütztes Zertifikats-Verfahren.
   /// </summary>
   public class VerfahrenEintrag
   {
      /// <summary>
      /// Das Kürzel des Verfahrens
      /// </summary>
      public string Kuerzel { get; set; }

      /// <summary>
      /// Eine (User-freundliche) Beschreibung des Verfahrens.
      /// </summary>
      public string Beschreibung { get; set; }
   }
}
