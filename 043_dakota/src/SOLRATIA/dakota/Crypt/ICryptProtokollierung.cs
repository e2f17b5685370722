/*
 * Contract for logging decryptions to the file named by ProcFilePath.
 */
namespace SOLRATIA.dakota.Crypt
{
  public interface ICryptProtokollierung
  {
    string ProcFilePath { get; }

    void ProtokolliereEntschluesseln(DateTime zeitPunkt, string zielPfad);
  }
}
