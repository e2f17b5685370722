/*
 * Procedure prefixes matched as OU=BN or OU=IK in certificate subjects; Unbekannt skips those
 * checks.
 */
namespace SOLRATIA.dakota.Crypt
{
  public enum ProcedurePrefix
  {
    Unbekannt,
    BN,
    IK
  }
}
