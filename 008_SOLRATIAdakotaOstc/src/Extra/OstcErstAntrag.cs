/*
 * First-application content: only the inherited applicant and application-info elements, and the
 * inherited Clone that fulfils ICloneable.
 */
using System.Xml.Serialization;

namespace SOLRATIA.dakota.Ostc.Extra;

[Serializable]
public class OstcErstAntrag : OstcAntragBase, ICloneable { }
