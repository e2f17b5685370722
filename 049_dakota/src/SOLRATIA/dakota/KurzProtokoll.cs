using C1.Win.C1List;
using Solratia.dakota.Konstanten;
using Solratia.dakota.Views;
using System.Collections.Generic;
using System.Windows.Forms;
using static Solratia.dakota.Protokoll;

namespace Solratia.dakota
{
  /// <summary>
  /// Main-/Ribbonmenüaktionen der DakotaGui
  /// </summary>
  public partial class DakotaGui
  {
    /// <summary>
    /// Klasse für das Kurzprotokoll
    /// </summary>
    public partial class KurzProtokoll
    {
      #region Properties

      /// <summary>
      /// This is the form that shows the short transfer log.
      /// </summary>
      private KurzprotokollForm KurzprotokollFormular { get; set; }
      /// <summary>
      /// Die Protokollklasse
      /// </summary>
      private Protokoll protokoll;
      /// <summary>
      /// Die Records des Protokolls
      /// </summary>
      private List<ProtokollEintrag> protokollEintraege;
      private bool DatenFiltern { get; set; }
      /// <summary>
      /// While this is set, filter events are ignored, so filter controls can be changed without
      /// reacting to each change.
      /// </summary>
      private bool IgnoriereFilterEreignisse { get; set; }
      /// <summary>
      /// SortierReihenFolge and SortierSpalte together hold the current sort of the log entries.
      /// </summary>
      private ProtokollEintrag.SortOrder SortierReihenFolge { get; set; }
      private int SortierSpalte { get; set; }
      #endregion

      #region Const

      /// <summary>
      /// Überschriftszeile für die LieferdatenAuftrag
      /// </summary>
      private const string UeberschriftProtokollAg =
          "Id;Datei;Kasse;Dateifolgenummer;Prüfen;PruefenInfo;Ver-/Entschlüsseln;VerEntschluesselnInfo;Übertragen/Empfangen;UebertragenEmpfangenInfo;Versandart;Verarbeitungsbestätigung;VerarbeitungsbestaetigungInfo;Löschauftrag;LoeschauftragInfo;EmpfaengerNutzer";
      /// <summary>
      /// Überschriftszeile für die LeistungsdatenAnforderung
      /// </summary>
      private const string UeberschriftProtokollLe =
          "Id;Datei;Absender;Empfänger;Prüfen;PruefenInfo;Ver-/Entschlüsseln;VerEntschluesselnInfo;Übertragen/Empfangen;UebertragenEmpfangenInfo;Versandart;EmpfaengerNutzer";
      #endregion
    }
  }
}
