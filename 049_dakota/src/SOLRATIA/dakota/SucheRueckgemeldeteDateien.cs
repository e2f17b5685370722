using Solratia.dakota.Konstanten;
using System.Windows.Forms;
using static Solratia.dakota.Dateisystem;

namespace Solratia.dakota
{
  /// <summary>
  /// Main-/Ribbonmenüaktionen der DakotaGui
  /// </summary>
  public partial class DakotaGui
  {
    /// <summary>
    /// Klasse für die rückgemeldeten Versicherungsnummern
    /// </summary>
    private class SucheRueckgemeldeteDateien
    {
      /// <summary>
      /// Der Ordnerpfad
      /// </summary>
      public string Verzeichnis { get; set; }
      /// <summary>
      /// Das Suchmuster
      /// </summary>
      public string Muster { get; set; }
      /// <summary>
      /// Soll nur in Unterverzeichnissen gesucht werden
      /// </summary>
      public bool NurInUnterVerzeichnissenSuchen { get; set; }
    }
  }
}
