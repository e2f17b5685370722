/*
 * An immutable bundle that carries the sender id, recipient id, password, decryption logger,
 * procedure prefix and certificate directory together to encryption code. The constructor stores
 * each argument exactly as given and checks none of them for null or empty.
 */
using SOLRATIA.dakota.Datentypen;

namespace SOLRATIA.dakota.Crypt;

public class VerschluesselungsParameter
{
  public VerschluesselungsParameter(string absenderId,
    string empfaengerId,
    VerschlWort kennwort,
    ICryptProtokollierung protokollierung,
    ProcedurePrefix verfahrensPraefix,
    string zertifikatsVerzeichnis)
  {
    AbsenderId = absenderId;
    EmpfaengerId = empfaengerId;
    Kennwort = kennwort;
    Protokollierung = protokollierung;
    VerfahrensPraefix = verfahrensPraefix;
    ZertifikatsVerzeichnis = zertifikatsVerzeichnis;
  }

  public string AbsenderId { get; }

  public string EmpfaengerId { get; }

  public VerschlWort Kennwort { get; }

  public ICryptProtokollierung Protokollierung { get; }

  public ProcedurePrefix VerfahrensPraefix { get; }

  public string ZertifikatsVerzeichnis { get; }
}
