/*
 * Outcome codes of an encryption; Ok and ParameterNichtGueltig are aliases that share the values
 * of Success and ParameterInvalid.
 */
namespace SOLRATIA.dakota.Crypt
{
  public enum EncryptionResult
  {
    NotEncrypted,
    Success,
    ParameterInvalid,
    ErrorOccurred,
    RecipientHasNoValidKey,
    RecipientHasNoKey,
    Ok = Success,
    ParameterNichtGueltig = ParameterInvalid
  }
}
