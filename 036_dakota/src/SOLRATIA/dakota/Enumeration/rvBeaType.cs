/*
 * Declares an int-backed set of five named kinds.
 */
namespace Solratia.dakota.Enumeration
{
  public enum rvBeaType : int
  {
    /// <summary>
    /// Zero, so unset fields of this type default to None.
    /// </summary>
    None = 0,
    A1 = 1,
    Bescheinigung = 2,
    GML57 = 3,
    Registrierung = 4
  }
}
