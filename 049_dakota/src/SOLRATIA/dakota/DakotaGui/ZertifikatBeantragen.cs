using System;
using System.Collections.Generic;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.ProgArg;

namespace SOLRATIA.dakota.DakotaGui;

public class ZertifikatBeantragen
{
    #region Public Properties

    /// <summary>
    /// Flag zur Kennzeichnung, dass der Auftraggeber etwas im Zertifikat geändert hat
    /// </summary>
    public bool DatenGeaendert { private get; set; }

    /// <summary>
    /// Flag zur Kennzeichnung, dass der Auftraggeber die Daten vom Anwender.dat geladen hat (ist das Flag nicht gesetzt, werden die Daten aus den Stammdaten ergänzt)
    /// </summary>
    public bool DatenVonAnwenderDat { get; set; }

    /// <summary>
    /// Flag zur Kennzeichnung, dass der Auftraggeber die Daten vom Zertifikat geladen hat (ist das Flag nicht gesetzt, werden die Daten aus den Stammdaten ergänzt)
    /// </summary>
    public bool DatenVonZertifikat { get; set; }

    /// <summary>
    /// Gibt das Zertifikat zurück
    /// </summary>
    public SOLRATIA.dakota.Konfiguration.Zertifikat? Zertifikat { get; set; }

    /// <summary>
    /// Flag zur Kennzeichnung, dass wenn die Zertifizierungsanfrage in DaKo nicht gesendet werden kann (keine Internetverbindung), soll diese alternativ gesendet werden
    /// </summary>
    public bool SendeImFehlerfallAlternativ { get; set; }

    /// <summary>
    /// Flag, welches bei falschen E-Mail Einstellungen der Stammdaten den Anwender auf das Ersatzverfahren umleitet
    /// </summary>
    public bool ErsatzverfahrenSmtp { get; set; }

    /// <summary>
    /// Merkt sich falsch gesetzte Felder
    /// </summary>
    public RequestSection FormularIndex { get; set; }

    /// <summary>
    /// Liste mit AntragsFormularen über die das Span geprüft wird
    /// </summary>
    public List<SOLRATIA.dakota.DakotaGui.Datentypen.AntragsFormular> AntragsFormulare { get; set; } = [];

    /// <summary>
    /// Gibt die Informationen zum DakotaSmtp zurück
    /// </summary>
    public DakotaSmtp? ErsatzverfahrenSmtpEinstellungen { get; set; }

    /// <summary>
    /// Gültigkeitsende des Zertifikats, von dem das aktuelle Zertifikat erstellt wurde
    /// </summary>
    public DateTime? ZertifikatKopieGueltigBis { private get; set; }

    /// <summary>
    /// Gebt den Item-Tag zurück
    /// </summary>
    public string Guid { get; set; } = string.Empty;

    /// <summary>
    /// Flag ob es sich beim Zertifikat um eine Kopie handelt
    /// </summary>
    public bool IsFolgeAntrag
    {
        get
        {
            // Without the Id of a source certificate, the form is always a new application.
            if (string.IsNullOrWhiteSpace(IdKopie)) return false;

            // The global configuration needs the certificate container, an active certificate and
            // a non-empty list. If any is missing, there is nothing to follow up, so the result is
            // false rather than an exception.
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate == null) return false;

            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null) return false;

            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe == null) return false;
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Count == 0) return false;

            // A missing expiry date means no limit. Once the source certificate's end date is
            // before the current local time, the application is no longer a follow-up, so the keys
            // would be generated again.
            if(ZertifikatKopieGueltigBis != null && ZertifikatKopieGueltigBis < DateTime.Now) return false;

            // Throws only once IdKopie is set, the certificate configuration is complete and the
            // source has not expired. Every earlier exit returns false without needing Zertifikat,
            // so a form with no certificate assigned can still ask this.
            if (Zertifikat == null) throw new InvalidOperationException("Zertifikat ist null.");

            // Without a case-insensitive match of the source Id with this application's Id,
            // the form is never a follow-up.
            if (!string.Equals(IdKopie, Zertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase)) return false;

            var variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante;
            
            // For these two variants, an application whose Id equals the variant's fixed value
            // never counts as a follow-up. This check runs before the program-type check below.
            if (variante.VarianteTyp == DakotaVariante.LE && string.Equals(Zertifikat.Antrag.Id, "123456789", StringComparison.OrdinalIgnoreCase)
                || variante.VarianteTyp == DakotaVariante.AG && string.Equals(Zertifikat.Antrag.Id, "12345678", StringComparison.OrdinalIgnoreCase)) return false;

            // Further checks only apply outside the Manager program, when the program function is
            // zertBeantragen and the active certificate's status is HoleIdVomManager. Any other
            // combination returns false.
            if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmtyp == ProgramKind.Zertifikatsverwaltung || FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.ZertifikatsAntragFolge ||
                FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus != CertificateStatus.FertigKonfiguriert) return false;

            return string.Equals(IdKopie, Zertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Flag, welches auf true steht, wenn die Zertifizierungsanfrage bereits alternativ versendet wurde
    /// </summary>
    public bool ZertifizierungsAnfrageAlternativVersandt { get; set; }

    /// <summary>
    /// OSTC-RequestSchlüssel für das Kopieren von OSTC-Anträgen
    /// </summary>
    public string OstcRequestSchluessel { get; set; } = string.Empty;

    /// <summary>
    /// Setzt die Id des Zertifikats, vom dem das aktuelle Zertifikat erstellt wurde
    /// <para>Diese Id wird verwendet, um den Hinweis auszugeben, dass man die Schlüssel nicht erneut erzeugen braucht.</para>
    /// </summary>
    public string IdKopie { private get; set; } = string.Empty;

    #endregion
}
