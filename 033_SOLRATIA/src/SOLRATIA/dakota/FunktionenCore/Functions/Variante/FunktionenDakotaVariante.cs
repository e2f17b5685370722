using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.FunktionenCore.Functions.Variante;

/// <summary>
/// Prüft die Kennungen (Absender, Empfänger) einer gefundenen Datei je nach dakota-Variante:
/// Betriebsnummer (8 Stellen) bei AG, Institutionskennzeichen (9 Stellen) bei LE.
/// </summary>
public static class FunktionenDakotaVariante
{
    /// <summary>
    /// Die Prüfung der Absender entfällt, wenn in den Optionen "Absender prüfen" ausgeschaltet ist.
    /// </summary>
    public static bool IsKassenartPruefungDeaktiviert(EinstellungenOptionen optionen)
    {
        return !optionen.AbsenderPruefen;
    }

    public static bool IsValidFileAbsenderEigner(GefundeneDatei datei, out string errorMessage, DakotaVariante variante, EinstellungenOptionen optionen)
    {
        return IsValidId(datei.AbsenderEigner, out errorMessage, variante, optionen);
    }

    public static bool IsValidFileAbsenderPhysikalisch(GefundeneDatei datei, out string errorMessage, DakotaVariante variante, EinstellungenOptionen optionen)
    {
        return IsValidId(datei.AbsenderPhysikalisch, out errorMessage, variante, optionen);
    }

    public static bool IsValidFileEmpfaengerNutzer(GefundeneDatei datei, out string errorMessage, DakotaVariante variante, EinstellungenOptionen optionen)
    {
        return IsValidId(datei.EmpfaengerNutzer, out errorMessage, variante, optionen);
    }

    /// <summary>
    /// Mit "ID auf Gültigkeit prüfen" wird die vollständige Nummer (mit Prüfziffer) geprüft, sonst
    /// nur Länge und Ziffern, wie bei der Eingabe der ID im Zertifizierungsantrag.
    /// </summary>
    private static bool IsValidId(string id, out string errorMessage, DakotaVariante variante, EinstellungenOptionen optionen)
    {
        string wert = id?.Trim() ?? string.Empty;
        bool istAg = variante == DakotaVariante.AG;

        if (optionen.PruefeIdAufGueltigkeit)
        {
            return istAg
                ? ArbeitgeberNummer.IsValid(wert, out errorMessage)
                : InstitutionsKennzeichen.IsValid(wert, out errorMessage);
        }

        string idName = (istAg ? dakota.Variante.Variante.DakotaAG : dakota.Variante.Variante.DakotaLE).ArtikelGrossUndIdBezeichnung;
        return IdNummer.IsValid(wert, istAg ? 8 : 9, idName, out errorMessage);
    }
}
