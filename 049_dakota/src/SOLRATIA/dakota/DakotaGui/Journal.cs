/*
 * Builds the journal overview page. Anzeigen creates a new JournalUebersichtForm, fills its info
 * label through AktualisiereInfoText, and places the form in the main panel. AktualisiereInfoText
 * collects counts from Loeschauftraege, ErgebnisDateien, Rueckmeldungen and Sendearchiv. It writes
 * them as an HTML-formatted summary whose lines depend on whether the variant is AG. The private
 * helpers need the form created by Anzeigen and throw if it is missing.
 */
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.DakotaGui.Views;

namespace SOLRATIA.dakota.DakotaGui;

/// <summary>
/// Alles rund ums Journal wird hier behandelt.
/// </summary>
public class Journal
{
    /// <summary>
    /// All seven dependencies are required; passing null for any of them throws
    /// ArgumentNullException.
    /// </summary>
    public Journal(ErgebnisDateien ergebnisDateien, Loeschauftraege loeschauftraege, Rueckmeldungen rueckmeldungen,
        Sendearchiv sendearchiv, Helper.Helper helper, IMessageBoxService messageBoxService, FormularHelper formularHelper)
    {
        ArgumentNullException.ThrowIfNull(ergebnisDateien);
        ArgumentNullException.ThrowIfNull(loeschauftraege);
        ArgumentNullException.ThrowIfNull(rueckmeldungen);
        ArgumentNullException.ThrowIfNull(sendearchiv);
        ArgumentNullException.ThrowIfNull(helper);
        ArgumentNullException.ThrowIfNull(messageBoxService);
        ArgumentNullException.ThrowIfNull(formularHelper);

        ErgebnisDateien = ergebnisDateien;
        Loeschauftraege = loeschauftraege;
        Rueckmeldungen = rueckmeldungen;
        Sendearchiv = sendearchiv;
        Helper = helper;
        MessageBoxService = messageBoxService;
        FormularHelper = formularHelper;
    }


    #region "Properties"

    private ErgebnisDateien ErgebnisDateien { get; }

    private FormularHelper FormularHelper { get; }

    private SOLRATIA.dakota.Helper.Helper Helper { get; }

    /// <summary>
    /// Replaced on every Anzeigen call and null before the first one, which is why
    /// AktualisiereInfoText and ErmittleWerteDesArchivVerzeichnisses check it.
    /// </summary>
    private JournalUebersichtForm JournalUebersichtFormular { get; set; }

    private Loeschauftraege Loeschauftraege { get; }

    private IMessageBoxService MessageBoxService { get; }

    private Rueckmeldungen Rueckmeldungen { get; }

    private Sendearchiv Sendearchiv { get; }

    #endregion "Properties"


    #region "Methoden"

    /// <summary>
    /// Startet die Journal-Ansicht.
    /// </summary>
    /// <param name="gui">Die DakotaGui-Instanz dieser Anwendung.</param>
    public void Anzeigen(DakotaGui gui)
    {
        ArgumentNullException.ThrowIfNull(gui);

        if (gui.Hauptformular == null)
        {
            throw new InvalidOperationException("Gui.Hauptformular ist null.");
        }

        // The main form shows a wait cursor while the form is created and the directories are
        // counted, and is reset to the default cursor once the page is placed.
        gui.Hauptformular.Cursor = Cursors.WaitCursor;
        JournalUebersichtFormular = new JournalUebersichtForm(MessageBoxService, FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
        // Must follow the form's creation, because it writes into the form's lblInfo and throws
        // while the form is null.
        AktualisiereInfoText();
        gui.SetzeFormularInHauptPanel(JournalUebersichtFormular);
        gui.Hauptformular.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Requires both the journal form and an active certificate; the certificate's directory
    /// becomes the link target in the summary's heading. The label text is first assigned, which
    /// replaces any earlier content, and then extended line by line.
    /// </summary>
    private void AktualisiereInfoText()
    {
        if (JournalUebersichtFormular is null)
        {
            throw new InvalidOperationException("JournalUebersichtFormular ist null.");
        }

        if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat is null)
        {
            throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");
        }

        Zertifikat zertifikat = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat;

        JournalUebersichtFormular.Cursor = Cursors.WaitCursor;

        // VQ24 Die Anzahl der Löschaufträge im DAKOTA_OUT
        long anzahlLoeschauftraege = Loeschauftraege.GetCount();

        // VQ24 Die Anzahl der Ergebnisdatein im DAKOTA_OUT
        long anzahlErgenisDateien = ErgebnisDateien.GetCount();

        // VSDAV und VSTRV
        // VQ24 Die Anzahl der empfangenen Dakota-Dateien für die PRUEFDATA-Variante; Die Anzahl der empfangenen Antworten der Kassen, Sozialversicherungsträger und bspv für die VSDAV-Variante
        long anzahlArchivDateien;

        // VQ24 Die Anzahl der Versicherungsnummern im Archiv für die PRUEFDATA-Variante; Es wird ignoriert -> Für die VSDAV-Variante, die Anzahl der personenbezogenen, verschlüsselten Dateien im Verzeichnis
        long anzahlVsNrDatein;

        // VQ24 Die Summe der Dateigröße in Bytes für die verschlüsselten Entsprechenden.
        long groesseArchivDateien;

        // All three archive figures come from a single Sendearchiv call, which also receives the
        // journal form.
        ErmittleWerteDesArchivVerzeichnisses(out anzahlArchivDateien, out anzahlVsNrDatein, out groesseArchivDateien);

        // VQ24 Die Anzahl der empfangenen Antworten der Kassen, Sozialversicherungsträger und bspv für die VSDAV-Variante
        long anzahl = Rueckmeldungen.GetCount();

        // The AG variant lists five entries: insurance-number files, replies, unsent deletion
        // orders, result files and the archive. Every other variant lists only two: the
        // Rueckmeldungen count, labelled as decrypted files, and the archive.
        if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
        {
            JournalUebersichtFormular.lblInfo.Text =
                $"<b>In Ihren Datenverzeichnissen und Ihrem <a href=\"{zertifikat.ZertifikatsVerzeichnis}\">Zertifikatsverzeichnis</a> befinden sich</b><br><br>";
            // The "#,0" format prints whole numbers with the current culture's group separator.
            // For example, 1234567 appears as 1,234,567 under an English culture and as 1.234.567
            // under a German one.
            JournalUebersichtFormular.lblInfo.Text +=
                $"- {anzahlVsNrDatein:#,0} {Helper.GetSingularPlural(anzahlVsNrDatein, "Datei", "Dateien")} mit Versicherungsnummern,<br><br>";
            JournalUebersichtFormular.lblInfo.Text +=
                $"- {anzahl:#,0} {Helper.GetSingularPlural(anzahl, "Datei", "Dateien")} mit Rückmeldungen der Kassen, Berufsständischen Versorgungseinrichtungen und Sozialversicherungsträger,<br><br>";
            JournalUebersichtFormular.lblInfo.Text +=
                $"- {anzahlLoeschauftraege:#,0} {Helper.GetSingularPlural(anzahlLoeschauftraege, "Löschauftrag", "Löschaufträge")}, die noch nicht versandt wurden,<br><br>";
            JournalUebersichtFormular.lblInfo.Text +=
                $"- {anzahlErgenisDateien:#,0} {Helper.GetSingularPlural(anzahlErgenisDateien, "Ergebnisdatei", "Ergebnisdateien")} und <br><br>";
            // The archive line shows the file count, the total size in bytes as formatted by
            // Helper.FormatiereBytes, and a verb chosen from the same count as the noun.
            JournalUebersichtFormular.lblInfo.Text +=
                $"- {anzahlArchivDateien:#,0} verschlüsselte {Helper.GetSingularPlural(anzahlArchivDateien, "Datei", "Dateien")} im Sendearchiv, die {Helper.FormatiereBytes(groesseArchivDateien)} Speicherplatz {Helper.GetSingularPlural(anzahlArchivDateien, "belegt", "belegen")}.<br><br>";
        }
        else
        {
            JournalUebersichtFormular.lblInfo.Text =
                $"<b>In Ihren Datenverzeichnissen und Ihrem <a href=\"{zertifikat.ZertifikatsVerzeichnis}\">Zertifikatsverzeichnis</a> befinden sich</b><br><br>";
            JournalUebersichtFormular.lblInfo.Text +=
                $"- {anzahl:#,0} entschlüsselte {Helper.GetSingularPlural(anzahl, "Datei", "Dateien")},<br><br>";
            JournalUebersichtFormular.lblInfo.Text +=
                $"- {anzahlArchivDateien:#,0} verschlüsselte {Helper.GetSingularPlural(anzahlArchivDateien, "Datei", "Dateien")} im Sendearchiv, die {Helper.FormatiereBytes(groesseArchivDateien)} Speicherplatz {Helper.GetSingularPlural(anzahlArchivDateien, "belegt", "belegen")}.<br><br>";
        }

        JournalUebersichtFormular.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Guards against a missing form and passes the form to Sendearchiv, which fills all three out
    /// values.
    /// </summary>
    private void ErmittleWerteDesArchivVerzeichnisses(out long anzahlArchivDateien, out long anzahlVsNrDatein, out long groesseArchivDateien)
    {
        if (JournalUebersichtFormular is null)
        {
            throw new InvalidOperationException("Das Journal-Übersichtsformular ist null.");
        }
        
        Sendearchiv.ErmittleWerteDesArchivVerzeichnisses(JournalUebersichtFormular, out anzahlArchivDateien, out anzahlVsNrDatein,
            out groesseArchivDateien);
    }

    #endregion "Methoden"

}
