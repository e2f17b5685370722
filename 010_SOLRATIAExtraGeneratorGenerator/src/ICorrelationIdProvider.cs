namespace SOLRATIA.ExtraGenerator.Generator;

/// <summary>
/// A simple interface to retrieve and set the correlation id.
/// </summary>
public interface ICorrelationIdProvider
{
    /// <summary>
    /// return the correlation id.
    /// </summary>
    string Get();

    /// <summary>
    /// Set the correlation id.
    /// </summary>
    void Set(string correlationId);
}
