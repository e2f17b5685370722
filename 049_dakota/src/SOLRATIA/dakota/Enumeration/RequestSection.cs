/*
 * Members take implicit values counting from zero in declaration order, so Intro is 0 and Fertig
 * is 15. Inserting a member shifts every later value.
 */
namespace Solratia.dakota.Enumeration
{
    /// <summary>
    /// Aufzählung für den Zertifikatsantrag mit den einzelnen Elementen
    /// </summary>
    public enum RequestSection
    {
        Intro,
        VersandArtAuswaehlen,
        VersandArtKonfigurieren,
        ErsatzVerfahrenKonfigurieren,
        RegistrierungPortal,
        RegistrierungVorgang,
        Firma,
        AnsprechPartner,
        Kennwort,
        ZusammenFassung,
        Schluessel,
        OstcVersenden,
        VersandErfolgreich,
        Sicherung,
        OstcBestaetigen,
        Fertig
    }
}
