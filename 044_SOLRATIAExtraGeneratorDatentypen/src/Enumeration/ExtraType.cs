/*
 * Message kinds in which each request kind is directly followed by its response kind, with None
 * and Error at the ends.
 */
namespace SOLRATIA.ExtraGenerator.Datentypen.Enumeration
{
    public enum ExtraType
    {
        None,
        Meldung,
        MeldungResponse,
        Statusanfrage,
        StatusanfrageResponse,
        Quittung,
        QuittungResponse,
        SyncMeldung,
        SyncMeldungResponse,
        Error
    }
}
