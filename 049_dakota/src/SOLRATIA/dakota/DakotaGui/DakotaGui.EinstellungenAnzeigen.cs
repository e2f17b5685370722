/*
 * Sets up the screens for showing settings. Two methods lay out the columns of the transfer list
 * and the decryption list in DatenVerarbeitenForm: one for the AG variant and one for the LE
 * variant. Both hide the Id column and give the other columns fixed widths. The status columns
 * start at zero width and then share whatever width is left. EinstellungenAnzeigen builds an
 * EinstellungsFormulare set and adds a tree node for each area. It embeds every sub-form in the
 * main settings form, wires the event handlers and shows the dialog modally. Outside the normal
 * program, it also sets the process exit code when the dialog is cancelled. The public methods are
 * entry points that forward to EinstellungenAnzeigen or DoStammdatenUpdate.
 */
using C1.Win.List;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Net.Http;
using System.Runtime.Versioning;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.Ribbon;

namespace SOLRATIA.dakota.DakotaGui;

public partial class DakotaGui : IDisposable
{
    #region Anzeigen der Einstellungen

    /// <summary>
    /// Spalten in den Listen der Übertragung formatieren(AG)
    /// </summary>
    /// <param name="datenVerarbeitenForm"></param>
    private void SetzeHeaderVerarbeitenAg(DatenVerarbeitenForm datenVerarbeitenForm)
    {
        // The titles decide how many display columns exist, so they must be added before any
        // column below is looked up by index.
        datenVerarbeitenForm.listUebertragen.AddItemTitles(UeberschriftUebertragenAg);
        // Changed only after the titles are added, so the title string is split with the separator
        // in effect before this line; rows added later must join their fields with this control
        // character.
        datenVerarbeitenForm.listUebertragen.AddItemSeparator = '\u0001';
        // Spring mode lets the list resize its columns to fit when the list width changes.
        datenVerarbeitenForm.listUebertragen.SpringMode = true;

        // Users cannot reorder columns, so the fixed indexes used below (0 to 7) always point to
        // the intended columns.
        datenVerarbeitenForm.listUebertragen.Splits[0].AllowColMove = false;

        // Cell text and headers are cut off with an ellipsis instead of wrapping, so every header
        // stays on one line.
        foreach (C1DisplayColumn col in datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns)
        {
            col.Style.Trimming = StringTrimming.EllipsisCharacter;
            col.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
            col.HeadingStyle.WrapText = false;
        }

        datenVerarbeitenForm.listUebertragen.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;
        // Row height follows the form's font plus 3 pixels; for example, a font height of 13 gives
        // rows 16 pixels high.
        datenVerarbeitenForm.listUebertragen.ItemHeight = datenVerarbeitenForm.Font.Height + 3;

        //Spalte Id
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[0].Visible = false;
        // Setting the hidden Id column to zero width keeps it out of the free-space sum below.
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[0].Width = 0;

        //Spalte Datei
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[1].Width = 80;

        //Spalte Kasse
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].Width = 80;

        //Spalte Dateifolgenummer
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Style.Trimming = StringTrimming.EllipsisCharacter;
        // Both header and cells of the sequence-number column are aligned to the near (left) side.
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Near;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Style.HorizontalAlignment = AlignHorzEnum.Near;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Width = 110;

        //Spalte Prüfen
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].Width = 0;
        // FetchStyle makes the list ask for this column's cell style at draw time through its
        // style-fetch event, so each cell can be styled on its own.
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].FetchStyle = true;

        //Spalte Verschlüsseln
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].Width = 0;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].FetchStyle = true;

        //Spalte Übertragen
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].Width = 0;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].FetchStyle = true;

        //Spalte Versandart
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].Width = 80;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Near;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].Style.HorizontalAlignment = AlignHorzEnum.Near;

        //restliche Breite auf die drei anderen Spalten verteilen
        int freierPlatz = datenVerarbeitenForm.listUebertragen.Width - 25;
        // All columns are summed, including the zero-width status columns, which therefore add
        // nothing.
        for (int i = 0; i < datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns.Count; i++)
        {
            freierPlatz -= datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[i].Width;
        }
        // Each of the three status columns gets a third of the free space; 425 / 3 = 141 by
        // integer division, so up to 2 pixels stay unused.
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].Width = freierPlatz / 3;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].Width = freierPlatz / 3;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].Width = freierPlatz / 3;
        // A minimum width of 100 pixels is set for each status column.
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].MinWidth = 100;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].MinWidth = 100;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].MinWidth = 100;


        //Zweite Tabellenseite für Entschlüsselungen
        datenVerarbeitenForm.listEntschluesseln.AddItemTitles("Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei");
        // As above, the separator is changed after the titles, so later rows must be split on this
        // control character.
        datenVerarbeitenForm.listEntschluesseln.AddItemSeparator = '\u0001';
        datenVerarbeitenForm.listEntschluesseln.SpringMode = true;

        datenVerarbeitenForm.listEntschluesseln.Splits[0].AllowColMove = false;

        foreach (C1DisplayColumn col in datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns)
        {
            col.Style.Trimming = StringTrimming.EllipsisCharacter;
            col.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
            col.HeadingStyle.WrapText = false;
        }

        datenVerarbeitenForm.listEntschluesseln.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;
        // Same row height rule as the transfer list: font height plus 3 pixels.
        datenVerarbeitenForm.listEntschluesseln.ItemHeight = datenVerarbeitenForm.Font.Height + 3;

        //Spalte Id
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[0].Visible = false;
        // The hidden Id column is set to zero width so it adds nothing to the free-space sum.
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[0].Width = 0;

        //Spalte Absender
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[1].Width = 80;

        //Spalte Kasse
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[2].Width = 80;

        //Spalte Name
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[3].Width = 100;

        //Spalte Prüfen
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].Width = 0;
        // The two status columns start at 0 and request per-cell styles, like the transfer list's
        // status columns.
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].FetchStyle = true;

        //Spalte Entschlüsseln
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].Width = 0;
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].FetchStyle = true;

        //Spalte Datei
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[6].Width = 80;

        // The same variable is reused for the second list; for an 800-pixel list: 775 −
        // (0+80+80+100+0+0+80) = 435.
        freierPlatz = datenVerarbeitenForm.listEntschluesseln.Width - 25;
        for (int i = 0; i < datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns.Count; i++)
        {
            freierPlatz -= datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[i].Width;
        }

        //restliche Breite auf die zwei anderen Spalten verteilen
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].Width = freierPlatz / 2;
        // Each of the two status columns gets half of the free space; 435 / 2 = 217 by integer
        // division, leaving 1 pixel.
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].Width = freierPlatz / 2;
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].MinWidth = 100;
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].MinWidth = 100;

    }

    /// <summary>
    /// Spalten in den Listen der Übertragung formatieren(LE)
    /// </summary>
    /// <param name="datenVerarbeitenForm"></param>
    private void SetzeHeaderVerarbeitenLe(DatenVerarbeitenForm datenVerarbeitenForm)
    {
        // The LE variant uses its own title string; its columns 2 and 3 hold sender and recipient
        // instead of cash register and sequence number.
        datenVerarbeitenForm.listUebertragen.AddItemTitles(UeberschriftUebertragenLe);
        // The separator is set after the titles, as in the AG layout; this method does not change
        // SpringMode or AllowColMove on this list.
        datenVerarbeitenForm.listUebertragen.AddItemSeparator = '\u0001';

        foreach (C1DisplayColumn col in datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns)
        {
            col.Style.Trimming = StringTrimming.EllipsisCharacter;
            col.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
            col.HeadingStyle.WrapText = false;
        }

        datenVerarbeitenForm.listUebertragen.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;
        // Row height is the font height plus 3 pixels, as in the AG layout.
        datenVerarbeitenForm.listUebertragen.ItemHeight = datenVerarbeitenForm.Font.Height + 3;

        //Spalte Id
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[0].Visible = false;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[0].Width = 0;

        //Spalte Datei
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[1].Width = 80;

        //Spalte Absender
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].Style.Trimming = StringTrimming.EllipsisCharacter;
        // The sender column is left-aligned in header and cells and gets 120 pixels.
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Near;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].Style.HorizontalAlignment = AlignHorzEnum.Near;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].Width = 120;

        //Spalte Empfänger
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Style.Trimming = StringTrimming.EllipsisCharacter;
        // The recipient column is formatted the same way as the sender column.
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Near;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Style.HorizontalAlignment = AlignHorzEnum.Near;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Width = 120;

        //Spalte Prüfen
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].Width = 0;
        // The status columns start at zero width so the free-space loop ignores them, and they
        // request per-cell styles at draw time.
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].FetchStyle = true;

        //Spalte Verschlüsseln
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].Width = 0;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].FetchStyle = true;

        //Spalte Übertragen
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].Width = 0;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].FetchStyle = true;

        //Spalte Versandart
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].Width = 80;
        // The shipping-method column is aligned to the near (left) side, as in the AG layout.
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Near;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].Style.HorizontalAlignment = AlignHorzEnum.Near;

        //restliche Breite auf die drei anderen Spalten verteilen
        int freierPlatz = datenVerarbeitenForm.listUebertragen.Width - 25;
        for (int i = 0; i < datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns.Count; i++)
        {
            freierPlatz -= datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[i].Width;
        }
        // As in the AG layout, the three status columns share the remaining width and get a
        // 100-pixel minimum.
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].Width = freierPlatz / 3;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].Width = freierPlatz / 3;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].Width = freierPlatz / 3;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].MinWidth = 100;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].MinWidth = 100;
        datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].MinWidth = 100;


        //Zweite Tabellenseite für Entschlüsselungen
        datenVerarbeitenForm.listEntschluesseln.AddItemTitles("Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei");
        // The decryption list matches the AG version except that the sender column is 120 pixels
        // wide instead of 80.
        datenVerarbeitenForm.listEntschluesseln.AddItemSeparator = '\u0001';
        datenVerarbeitenForm.listEntschluesseln.SpringMode = true;

        datenVerarbeitenForm.listEntschluesseln.Splits[0].AllowColMove = false;

        foreach (C1DisplayColumn col in datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns)
        {
            col.Style.Trimming = StringTrimming.EllipsisCharacter;
            col.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
            col.HeadingStyle.WrapText = false;
        }

        datenVerarbeitenForm.listEntschluesseln.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;
        // Row height is the font height plus 3 pixels.
        datenVerarbeitenForm.listEntschluesseln.ItemHeight = datenVerarbeitenForm.Font.Height + 3;

        //Spalte Id
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[0].Visible = false;
        // The hidden Id column is set to zero width before the widths are summed.
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[0].Width = 0;

        //Spalte Absender
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[1].Width = 120;

        //Spalte Kasse
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[2].Width = 80;

        //Spalte Name
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[3].Width = 100;

        //Spalte Prüfen
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].Width = 0;
        // The status columns start at zero width and get their style per cell.
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].FetchStyle = true;

        //Spalte Entschlüsseln
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].Width = 0;
        // The decrypt column is handled the same way as the check column above it.
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].FetchStyle = true;

        //Spalte Datei
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[6].Width = 80;


        // For an 800-pixel list: 775 − (0+120+80+100+0+0+80) = 395, so each status column gets 197
        // pixels.
        freierPlatz = datenVerarbeitenForm.listEntschluesseln.Width - 25;
        for (int i = 0; i < datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns.Count; i++)
        {
            freierPlatz -= datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[i].Width;
        }

        //restliche Breite auf die zwei anderen Spalten verteilen
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].Width = freierPlatz / 2;
        // A 100-pixel minimum is set for both status columns.
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].Width = freierPlatz / 2;
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].MinWidth = 100;
        datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].MinWidth = 100;
    }

    /// <summary>
    /// Einstellungen anzeigen
    /// </summary>
    public void EinstellungenAnzeigenExtern()
    {
        // Opens on the general page without expert mode, so the "Weitere Einstellungen" node is
        // not added.
        EinstellungenAnzeigen(EinstellungsBereich.Allgemein);
    }

    /// <summary>
    /// Einstellungen anzeigen (im Expertenmodus)
    /// </summary>
    public void EinstellungenAnzeigenKonfigurationsTool()
    {
        // The program function is set globally before the dialog is built. This shows the
        // config-file button, makes the dialog a top-level window, and turns on the exit-code
        // handling at the end of EinstellungenAnzeigen.
        FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion = ProgramFunction.KonfigurationsTool;
        EinstellungenAnzeigen(EinstellungsBereich.Allgemein, true);
    }

    /// <summary>
    /// Einstellungen anzeigen.
    /// </summary>
    /// <param name="bereich">Angabe, welche Seite angezeigt werden soll.</param>
    /// <param name="expertenModus">Angabe, ob die Programmfunktion für den Aufruf verwendet werden soll. (z.B. für Konfigurationsprogramm)</param>
    private void EinstellungenAnzeigen(EinstellungsBereich bereich, bool expertenModus = false)
    {
        // Index picks the page the dialog starts on; ExpertenModus decides below whether the extra
        // settings node is added.
        var einstellungsFormulare = new EinstellungsFormulare(ServiceProvider.GetRequiredService<ILogger<EinstellungsFormulare>>(), Helper, MessageBoxService, FormularHelper, this)
        {
            Index = bereich,
            ExpertenModus = expertenModus
        };
        //Einstellungsform mit Panelsform als Rahmen
        einstellungsFormulare.EinstellungenHauptFormular = new EinstellungenForm(FormularHelper, MessageBoxService, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
        // The tree is cleared so it holds only the nodes added below, keyed as "key" plus the area
        // name, for example "keyAllgemein".
        einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Clear();
        // The button for choosing a config file is visible only when running as the configuration
        // tool.
        einstellungsFormulare.EinstellungenHauptFormular.cmdKonfigIniAuswaehlen.Visible = FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.KonfigurationsTool;

        //und Panels für den Inhalt einrichten
        foreach (var einstellungsFormular in einstellungsFormulare.Formulare)
        {
            // Only the tree node depends on the area. Every sub-form, even one without a node
            // (such as Kommunikationsserver under LE), is still embedded below.
            switch (einstellungsFormular.Bereich)
            {
                case EinstellungsBereich.Allgemein:
                    einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add($"key{einstellungsFormular.Bereich}", "Allgemein");
                    break;
                case EinstellungsBereich.Verschluesseln:
                    einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add($"key{einstellungsFormular.Bereich}", "Verschlüsseln");
                    break;
                case EinstellungsBereich.Entschluesseln:
                    einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add($"key{einstellungsFormular.Bereich}", "Entschlüsseln");
                    break;
                case EinstellungsBereich.StammdatenUpdate:
                    einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add($"key{einstellungsFormular.Bereich}", "Stammdatenupdate");
                    break;
                case EinstellungsBereich.Kommunikationsserver:
                    // The communication server page gets no node when the variant type is LE.
                    if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != DakotaVariante.LE)
                    {
                        einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add($"key{einstellungsFormular.Bereich}",
                                                                                            "Kommunikationsserver");
                    }
                    break;
                case EinstellungsBereich.Sicherung:
                    einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add($"key{einstellungsFormular.Bereich}", "Sicherung");
                    break;
                case EinstellungsBereich.WeitereEinstellungen:
                    {
                        // Extra settings are listed only in expert mode.
                        if (expertenModus)
                        {
                            einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add($"key{einstellungsFormular.Bereich}",
                                                                                                "Weitere Einstellungen");
                        }
                        break;
                    }
                default:
                    // Areas not listed in this switch get no tree node.
                    break;
            }

            // A form must stop being top-level before it can be added to another control's
            // Controls collection; border removal and Fill docking let it fill the panel.
            einstellungsFormular.Formular.TopLevel = false;
            einstellungsFormular.Formular.FormBorderStyle = FormBorderStyle.None;
            einstellungsFormular.Formular.Dock = DockStyle.Fill;
            // Each sub-form is added hidden; making it visible is left to code outside this
            // method.
            einstellungsFormular.Formular.Visible = false;
            // The sub-form takes the panel's background colour so it blends into the frame.
            einstellungsFormular.Formular.BackColor = einstellungsFormulare.EinstellungenHauptFormular.panelMain.BackColor;
            einstellungsFormulare.EinstellungenHauptFormular.panelMain.Controls.Add(einstellungsFormular.Formular);
        }

        // Values are filled in after all sub-forms are embedded and before the event handlers
        // below are subscribed.
        einstellungsFormulare.FuelleEinstellungen();
        einstellungsFormulare.EinstellungenHauptFormular.treeView.AfterSelect += einstellungsFormulare.NodeAfterSelect;
        einstellungsFormulare.EinstellungenHauptFormular.FormClosing += einstellungsFormulare.FormClosing;

        einstellungsFormulare.EinstellungenHauptFormular.cmdKonfigIniAuswaehlen.Click += einstellungsFormulare.KonfigIniAuswaehlen;
        einstellungsFormulare.EinstellungenHauptFormular.cmdUebernehmen.Click += einstellungsFormulare.SpeichernClick;
        // The apply button's initial state reflects DatenGeaendert as it stands right after
        // filling.
        einstellungsFormulare.EinstellungenHauptFormular.cmdUebernehmen.Enabled = einstellungsFormulare.DatenGeaendert;
        // OK and apply both use SpeichernClick.
        einstellungsFormulare.EinstellungenHauptFormular.cmdOk.Click += einstellungsFormulare.SpeichernClick;

        System.Windows.Forms.DialogResult ergebnis;

        Form? _Parent;

        // For any function other than Programm, including the configuration tool, the dialog has
        // no owner, shows in the taskbar and opens centred on the screen. Inside the normal
        // program it is owned by Hauptformular.
        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunction.Programm || FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.KonfigurationsTool)
        {
            _Parent = null;
            einstellungsFormulare.EinstellungenHauptFormular.ShowInTaskbar = true;
            einstellungsFormulare.EinstellungenHauptFormular.StartPosition = FormStartPosition.CenterScreen;
        }
        else
        {
            _Parent = Hauptformular;
        }

        // ShowDialog blocks until the settings form is closed and returns how it was closed.
        ergebnis = einstellungsFormulare.EinstellungenHauptFormular.ShowDialog(_Parent);

        // In the normal program the result is ignored and the exit code is left alone.
        if (FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.Programm)
        {
            return;
        }

        // In other modes only Cancel sets the exit code to Ok; any other result leaves
        // Environment.ExitCode unchanged.
        if (ergebnis == System.Windows.Forms.DialogResult.Cancel)
        {
            Environment.ExitCode = (int)ExitCode.Ok;
        }
    }
    #endregion

    /// <summary>
    /// Public entry point that runs the master-data update directly through DoStammdatenUpdate.
    /// </summary>
    public void StammdatenUpdateExtern()
    {
        DoStammdatenUpdate();
    }
}
