using System.ComponentModel;

namespace Solratia.Common.Fehlercodes
{
  /// <summary>
  /// Member names must match the type column of the catalogue file exactly, since the loader parses
  /// them with Enum.TryParse.
  /// </summary>
  [Description("Fehlerart")]
  public enum eErrorType
  {
    /// <summary>
    /// Default when the type column does not parse.
    /// </summary>
    None,
		/// <summary>
		/// Error = Verarbeitung gestoppt
		/// </summary>
    [Description("Fehler")]
    Error,

		/// <summary>
		/// Info = Informativer Trace/Log
		/// </summary>
    [Description("Info")]
    Info,

		/// <summary>
		/// Warnung = Verarbeitung läuft zwar weiter, aber mit Hinweis
		/// </summary>
    [Description("Warnung")]
    Warning,

		/// <summary>
		/// Kritisch, falls der Prozess nicht sofort gestoppt werden kann
		/// </summary>
		[Description("Kritisch")]
    Critical
  }
}
