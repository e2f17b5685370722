/*
 * Sets up the column layout of the transfer and decryption lists on the data-processing form, in
 * one variant for AG and one for LE. It also builds and shows the modal settings dialog, and
 * decides whether to show a notice about an available program update. Both header methods first
 * fix several column widths, then share the remaining list width among columns that start at zero
 * width. The settings dialog is built from the sub-forms held by one EinstellungsFormulare
 * instance, which also receives the dialog's tree, button and closing events. The update notice
 * records availability in ProgrammUpdateVerfuegbar, passes several gates, stamps the display time
 * in the configuration and then shows the notice modally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1List;
using C1.Win.C1Win7Pack;
using Solratia.StammdatenServer;

namespace Solratia.dakota
{
    /// <summary>
    /// File containing the main program dakota GUI logic
    /// <remarks>
    /// Namespaces: Solratia.dakota
    /// Class: DakotaGui
    /// File: GuiOberflaeche.cs
    /// Created: 19/09/2016
    /// </remarks>
    /// </summary>
    #region public class DakotaGui
    public partial class DakotaGui
    {
        #region private static void SetzeHeaderVerarbeitenAg(DatenVerarbeitenForm datenVerarbeitenForm)
        /// <summary>
        /// Formular mit Header-Einträgen (AG-Version) versehen
        /// </summary>
        /// <param name="datenVerarbeitenForm">Übertragungsformular</param>
        private static void SetzeHeaderVerarbeitenAg(Views.DatenVerarbeitenForm datenVerarbeitenForm)
        {
            // Übertragen / Verschlüsseln
            datenVerarbeitenForm.listUebertragen.AddItemTitles(UeberschriftUebertragenAg);

            // Set after the titles are added, so the titles were split with the separator in
            // effect before this line; rows added later are split into columns at the control
            // character with code 1.
            datenVerarbeitenForm.listUebertragen.AddItemSeparator = Convert.ToChar(1);
            // SpringMode lets the columns stretch with the list's width.
            datenVerarbeitenForm.listUebertragen.SpringMode = true;

            // Column moving is turned off because all code below addresses the columns by fixed
            // index 0 to 7; a moved column would get another column's width and style.
            datenVerarbeitenForm.listUebertragen.Splits[0].AllowColMove = false;
            // Every column gets ellipsis trimming for cells and headings and no heading wrap, so
            // long text ends in "..." on a single line.
            foreach (C1DisplayColumn column in datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns)
            {
                column.Style.Trimming = StringTrimming.EllipsisCharacter;
                column.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
                column.HeadingStyle.WrapText = false;
            }
            datenVerarbeitenForm.listUebertragen.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;

            // Rows are three pixels taller than the form font, e.g. a font height of 13 gives an
            // item height of 16.
            datenVerarbeitenForm.listUebertragen.ItemHeight = datenVerarbeitenForm.Font.Height + 3;
            // The ID column is both hidden and set to width 0, so it adds nothing to the
            // remaining-width sum below.
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[0].Visible = false; // ID ausblenden
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[0].Width = 0;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[1].Width = 80;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].Width = 80;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Style.Trimming = StringTrimming.EllipsisCharacter;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Style.HorizontalAlignment = AlignHorzEnum.Center;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Width = 110;
            // Columns 4 to 6 start at width 0 so the loop below leaves them out of the sum;
            // FetchStyle makes the list fire its per-cell style event for them.
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].Width = 0;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].FetchStyle = true; // nur Optik und nicht als Datenspalte sehen
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].Width = 0;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].FetchStyle = true;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].Width = 0;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].FetchStyle = true;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].Width = 80;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].Style.HorizontalAlignment = AlignHorzEnum.Center;
            // Restbreite berechnen
            var restbreite = datenVerarbeitenForm.listUebertragen.Width - 25; // Breite des Listinhaltes im Formular abzüglich 25
            // Subtracts the width of every column; because columns 0 and 4 to 6 are 0 at this
            // point, the result is the space left for columns 4 to 6. Example: list width 725
            // gives 700 - (80 + 80 + 110 + 80) = 350.
            for (var i = 0; i < datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns.Count; i++)
            {
                // von der Restbreite die bisherigen Breiten abziehen
                restbreite = restbreite - datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[i].Width;
            }

            // Each of the three columns gets a third by integer division, so a remainder is lost:
            // 350 / 3 = 116 each, with 2 pixels unused. A remaining width under 300 gives each
            // column less than 100 here.
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].Width = restbreite / 3;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].Width = restbreite / 3;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].Width = restbreite / 3;
            // MinWidth gives columns 4 to 6 a lower bound of 100 pixels; it is set after the
            // widths above.
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].MinWidth = 100;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].MinWidth = 100;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].MinWidth = 100;

            // Entschlüsseln
            datenVerarbeitenForm.listEntschluesseln.AddItemTitles("Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei");

            // The decryption list uses the same control-character separator for its rows as the
            // transfer list.
            datenVerarbeitenForm.listEntschluesseln.AddItemSeparator = Convert.ToChar(1);
            datenVerarbeitenForm.listEntschluesseln.SpringMode = true;

            datenVerarbeitenForm.listEntschluesseln.Splits[0].AllowColMove = false;
            foreach (C1DisplayColumn column in datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns)
            {
                column.Style.Trimming = StringTrimming.EllipsisCharacter;
                column.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
                column.HeadingStyle.WrapText = false;
            }
            datenVerarbeitenForm.listEntschluesseln.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;

            // Same row height rule as the transfer list: font height plus 3.
            datenVerarbeitenForm.listEntschluesseln.ItemHeight = datenVerarbeitenForm.Font.Height + 3;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[0].Visible = false; // ID ausblenden
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[0].Width = 0;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[1].Width = 80;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[2].Width = 80;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[3].Width = 100;
            // Columns 4 and 5 start at width 0 so the loop below leaves them out of the sum;
            // FetchStyle makes the list fire its per-cell style event for them.
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].Width = 0;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].FetchStyle = true; // nur Optik und nicht als Datenspalte sehen
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].Width = 0;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].FetchStyle = true; // nur Optik und nicht als Datenspalte sehen
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[6].Width = 80;
            // Restbreite berechnen
            restbreite = datenVerarbeitenForm.listEntschluesseln.Width - 25; // Breite des Listinhaltes im Formular abzüglich 25
            // The fixed widths here add up to 80 + 80 + 100 + 80 = 340, so a list width of 525
            // leaves 500 - 340 = 160.
            for (var i = 0; i < datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns.Count; i++)
            {
                // von der Restbreite die bisherigen Breiten abziehen
                restbreite = restbreite - datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[i].Width;
            }
            // Halving uses integer division, so 160 gives 80 each; an odd remainder loses one
            // pixel.
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].Width = restbreite / 2;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].Width = restbreite / 2;
            // Both columns also get a MinWidth of 100, set after their computed widths.
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].MinWidth = 100;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].MinWidth = 100;
        }
        #endregion
        #region private static void SetzeHeaderVerarbeitenLe(DatenVerarbeitenForm datenVerarbeitenForm)
        /// <summary>
        /// Formular mit Header-Einträgen (LE-Version) versehen
        /// </summary>
        /// <param name="datenVerarbeitenForm">Übertragungsformular</param>
        private static void SetzeHeaderVerarbeitenLe(Views.DatenVerarbeitenForm datenVerarbeitenForm)
        {
            // Übertragen / Verschlüsseln
            datenVerarbeitenForm.listUebertragen.AddItemTitles(UeberschriftUebertragenLe);

            // Unlike the AG version, the transfer list here sets neither SpringMode nor
            // AllowColMove, so both keep whatever value they already have.
            datenVerarbeitenForm.listUebertragen.AddItemSeparator = Convert.ToChar(1);
            // Each column gets ellipsis trimming for cells and headings and no heading wrap.
            foreach (C1DisplayColumn column in datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns)
            {
                column.Style.Trimming = StringTrimming.EllipsisCharacter;
                column.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
                column.HeadingStyle.WrapText = false;
            }
            datenVerarbeitenForm.listUebertragen.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;

            // Rows are three pixels taller than the form font.
            datenVerarbeitenForm.listUebertragen.ItemHeight = datenVerarbeitenForm.Font.Height + 3;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[0].Visible = false; // ID ausblenden
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[0].Width = 0;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[1].Width = 80;
            // In the LE layout, columns 2 and 3 are both centred, trimmed with an ellipsis and 120
            // pixels wide.
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].Style.Trimming = StringTrimming.EllipsisCharacter;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].Style.HorizontalAlignment = AlignHorzEnum.Center;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].Width = 120;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Style.Trimming = StringTrimming.EllipsisCharacter;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Style.HorizontalAlignment = AlignHorzEnum.Center;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Width = 120;
            // Columns 4 to 6 start at width 0 so the remaining-width loop leaves them out;
            // FetchStyle turns on the per-cell style event for them.
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].Width = 0;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].FetchStyle = true; // nur Optik und nicht als Datenspalte sehen
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].Width = 0;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].FetchStyle = true;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].Width = 0;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].FetchStyle = true;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].Width = 80;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].Style.HorizontalAlignment = AlignHorzEnum.Center;
            // Restbreite berechnen
            var restbreite = datenVerarbeitenForm.listUebertragen.Width - 25; // Breite des Listinhaltes im Formular abzüglich 25
            // Example: list width 725 gives 700 - (80 + 120 + 120 + 80) = 300, so each of the
            // three columns below gets 100.
            for (var i = 0; i < datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns.Count; i++)
            {
                // von der Restbreite die bisherigen Breiten abziehen
                restbreite = restbreite - datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[i].Width;
            }

            // Integer division drops the remainder; the MinWidth of 100 is set afterwards.
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].Width = restbreite / 3;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].Width = restbreite / 3;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].Width = restbreite / 3;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].MinWidth = 100;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].MinWidth = 100;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].MinWidth = 100;

            // Entschlüsseln
            datenVerarbeitenForm.listEntschluesseln.AddItemTitles("Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei");

            // The decryption list gets the same separator, spring mode and fixed column order as
            // in the AG version.
            datenVerarbeitenForm.listEntschluesseln.AddItemSeparator = Convert.ToChar(1);
            datenVerarbeitenForm.listEntschluesseln.SpringMode = true;

            datenVerarbeitenForm.listEntschluesseln.Splits[0].AllowColMove = false;
            foreach (C1DisplayColumn column in datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns)
            {
                column.Style.Trimming = StringTrimming.EllipsisCharacter;
                column.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
                column.HeadingStyle.WrapText = false;
            }
            datenVerarbeitenForm.listEntschluesseln.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;

            datenVerarbeitenForm.listEntschluesseln.ItemHeight = datenVerarbeitenForm.Font.Height + 3;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[0].Visible = false; // ID ausblenden
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[0].Width = 0;
            // The only difference from the AG decryption layout is column 1, which is 120 pixels
            // wide instead of 80.
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[1].Width = 120;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[2].Width = 80;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[3].Width = 100;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].Width = 0;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].FetchStyle = true; // nur Optik und nicht als Datenspalte sehen
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].Width = 0;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].FetchStyle = true; // nur Optik und nicht als Datenspalte sehen
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[6].Width = 80;
            // Restbreite berechnen
            restbreite = datenVerarbeitenForm.listEntschluesseln.Width - 25; // Breite des Listinhaltes im Formular abzüglich 25
            // The fixed widths here add up to 120 + 80 + 100 + 80 = 380, which is subtracted from
            // the list width minus 25.
            for (var i = 0; i < datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns.Count; i++)
            {
                // von der Restbreite die bisherigen Breiten abziehen
                restbreite = restbreite - datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[i].Width;
            }
            // Columns 4 and 5 share the rest equally by integer division.
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].Width = restbreite / 2;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].Width = restbreite / 2;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].MinWidth = 100;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].MinWidth = 100;
        }
        #endregion

        /// <summary>
        /// Einstellungsdialog für Konfigurationstool anzeigen
        /// </summary>
        public void EinstellungenAnzeigenKonfigurationsTool()
        {
            // The program function must be set before the dialog is built, because
            // EinstellungenAnzeigen reads it to show the config-ini button, hide the proxy button
            // and show the dialog without an owner. This entry point also opens the dialog in
            // expert mode.
            FunktionenCore.ProgrammArgumente.Programmfunktion = ProgArg.ProgramFunction.Konfigurationstool;
            // Einstellungsdialog für Konfigurationstools anzeigen
            EinstellungenAnzeigen(EinstellungsBereich.Allgemein, true);
        }

        /// <summary>
        /// Einstellungsdialog für externe Aufrufe anzeigen
        /// </summary>
        public void EinstellungenAnzeigenExtern()
        {
            // Einstellungsdialog anzeigen
            EinstellungenAnzeigen(EinstellungsBereich.Allgemein, false);
        }

        #region private static void EinstellungenAnzeigen(EinstellungsBereich bereich, bool expertenModus)
        /// <summary>
        /// Einstellungsdialog anzeigen
        /// </summary>
        /// <param name="bereich">Bereich der Einstellungen</param>
        /// <param name="expertenModus">des Einstellungsformulars</param>
        private static void EinstellungenAnzeigen(EinstellungsBereich bereich, bool expertenModus)
        {
            // Einstellungsformular vorbereiten
            var einstellungen = new EinstellungsFormulare
            {
                Index = bereich, 
                ExpertenModus = expertenModus
            };
            // The main form is given einstellungen.FuelleProxyEinstellung, so it can call back
            // into the same settings object that owns all sub-forms.
            einstellungen.EinstellungenHauptFormular = new Views.EinstellungenForm(einstellungen.FuelleProxyEinstellung);

            // Tree-View für die Themen vorbereiten
            einstellungen.EinstellungenHauptFormular.treeView.Nodes.Clear();
            // The config-ini button appears only for the configuration tool and the proxy button
            // only for every other function, so exactly one of the two is visible.
            einstellungen.EinstellungenHauptFormular.cmdKonfigIniAuswaehlen.Visible = FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.Konfigurationstool;
            einstellungen.EinstellungenHauptFormular.cmdProxy.Visible = FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.Konfigurationstool;

            // Adds one tree node per settings area, keyed as "key" plus the enum name (e.g.
            // "keyAllgemein") and labelled with the German text. The sub-form is embedded in the
            // panel even when its node is skipped.
            foreach (var formular in einstellungen.Formulare)
            {
                // Überschrift auswählen
                switch (formular.Bereich)
                {
                    case EinstellungsBereich.Allgemein:
                        einstellungen.EinstellungenHauptFormular.treeView.Nodes.Add(string.Format(DakotaConstant.FormatProvider, "key{0}", formular.Bereich), "Allgemein");
                        break;

                    case EinstellungsBereich.Verschluesseln:
                        einstellungen.EinstellungenHauptFormular.treeView.Nodes.Add(string.Format(DakotaConstant.FormatProvider, "key{0}", formular.Bereich), "Verschlüsseln");
                        break;

                    case EinstellungsBereich.Entschluesseln:
                        einstellungen.EinstellungenHauptFormular.treeView.Nodes.Add(string.Format(DakotaConstant.FormatProvider, "key{0}", formular.Bereich), "Entschlüsseln");
                        break;

                    case EinstellungsBereich.StammdatenUpdate:
                        einstellungen.EinstellungenHauptFormular.treeView.Nodes.Add(string.Format(DakotaConstant.FormatProvider, "key{0}", formular.Bereich), "Stammdatenupdate");
                        break;

                    case EinstellungsBereich.Kommunikationsserver:
                        // The DstOstcc variant gets no Kommunikationsserver node, so that page
                        // cannot be reached through the tree.
                        if (FunktionenCore.ProgrammArgumente.DakotaVariante != Variante.DakotaVariante.DstOstcc)
                        {
                            einstellungen.EinstellungenHauptFormular.treeView.Nodes.Add(string.Format(DakotaConstant.FormatProvider, "key{0}", formular.Bereich), "Kommunikationsserver");
                        }
                        break;

                    case EinstellungsBereich.Sicherung:
                        einstellungen.EinstellungenHauptFormular.treeView.Nodes.Add(string.Format(DakotaConstant.FormatProvider, "key{0}", formular.Bereich), "Sicherung");
                        break;

                    case EinstellungsBereich.WeitereEinstellungen:
                        // nur für Expertenmodus
                        if (expertenModus)
                        {
                            // The "Weitere Einstellungen" node appears only in expert mode: the
                            // configuration tool passes true, the external entry point false.
                            einstellungen.EinstellungenHauptFormular.treeView.Nodes.Add(string.Format(DakotaConstant.FormatProvider, "key{0}", formular.Bereich), "Weitere Einstellungen");
                        }
                        break;
                }

                // Formular hinzufügen
                formular.Formular.TopLevel = false;
                // TopLevel was set to false just above, which a form needs before it can be added
                // to another control's Controls. It is then shown borderless, filling the panel
                // and hidden, so only the page chosen later is visible.
                formular.Formular.FormBorderStyle = FormBorderStyle.None;
                formular.Formular.Dock = DockStyle.Fill;
                formular.Formular.Visible = false;
                // Matching the panel's background makes the embedded page look like part of the
                // main dialog.
                formular.Formular.BackColor = einstellungen.EinstellungenHauptFormular.panelMain.BackColor;
                einstellungen.EinstellungenHauptFormular.panelMain.Controls.Add(formular.Formular);
            }

            // Einstellungen in Formular schreiben: Alle
            einstellungen.FuelleEinstellungen();

            // Event-Handler im Aufrufer-Klasse assignen
            einstellungen.EinstellungenHauptFormular.treeView.AfterSelect += einstellungen.NodeAfterSelect;
            // All events go to the same EinstellungsFormulare instance, so it keeps the dialog's
            // state.
            einstellungen.EinstellungenHauptFormular.FormClosing += einstellungen.FormClosing;
            einstellungen.EinstellungenHauptFormular.cmdKonfigIniAuswaehlen.Click += einstellungen.KonfigIniAuswaehlen;
            // OK and Übernehmen share SpeichernClick.
            einstellungen.EinstellungenHauptFormular.cmdUebernehmen.Click += einstellungen.SpeichernClick;
            // Übernehmen is enabled from DatenGeaendert after FuelleEinstellungen has run, so
            // filling in the values decides its first state.
            einstellungen.EinstellungenHauptFormular.cmdUebernehmen.Enabled = einstellungen.DatenGeaendert;
            einstellungen.EinstellungenHauptFormular.cmdOk.Click += einstellungen.SpeichernClick;

            Form ownerForm;
            // True for every program function except Verschluesseln, and so also for the
            // configuration tool; only Verschluesseln shows the dialog owned by the main form.
            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.Verschluesseln || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.Konfigurationstool)
            {
                // externer Aufruf
                ownerForm = null;
                // With no owner the dialog gets its own taskbar entry and opens centred on the
                // screen.
                einstellungen.EinstellungenHauptFormular.ShowInTaskbar = true;
                einstellungen.EinstellungenHauptFormular.StartPosition = FormStartPosition.CenterScreen;
            }
            else
            {
                // Called from the encryption GUI, the dialog is owned by Hauptformular.
                ownerForm = Hauptformular;
            }

            // Formular anzeigen
            var dialogResult = einstellungen.EinstellungenHauptFormular.ShowDialog(ownerForm);

            // Bei Aufruf aus dem Hauptformular sofort zurückkehren
            if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.Verschluesseln)
            {
                // Called from the main form, the method returns whatever the dialog result was.
                return;
            }

            // For other functions only a Cancel result changes anything: it sets the process exit
            // code to 0, and the method returns either way.
            if (dialogResult == DialogResult.Cancel)
            {
                // data cancelled:
                // abort program
                Environment.ExitCode = 0;
            }
        }
        #endregion

        /// <summary>
        /// Reset to false at the start of each update check and set to true as soon as a response
        /// offers an update with a message or a link, even when no notice is then shown.
        /// </summary>
        private static bool ProgrammUpdateVerfuegbar { get; set; }
        /// <summary>
        /// Shows the update notice modally over owner when the server response offers an update and
        /// every gate below passes.
        /// </summary>
        public static void ZeigeHinweisAufProgrammUpdateAn(IWin32Window owner, StammdatenServerResponse stammdatenServerResponse)
        {
            ProgrammUpdateVerfuegbar = false;

            // The null-conditional chain turns a null response or a null ProgrammUpdatePruefung
            // into null, which fails the comparison, so the method returns with the flag false.
            if (stammdatenServerResponse?.ProgrammUpdatePruefung?.Ergebnis != ProgramUpdateValidationResult.UpdateVerfuegbar)
            {
                return;
            }

            // An update with neither a user message nor a link is only logged as a warning and
            // leaves the flag false.
            if (string.IsNullOrWhiteSpace(stammdatenServerResponse.ProgrammUpdatePruefung.BenutzerMeldung) &&
                string.IsNullOrWhiteSpace(stammdatenServerResponse.ProgrammUpdatePruefung.LinkMeldung))
            {
                FunktionenCore.ProgrammLogger.Warn("Weder die Benutzermeldung noch die URL wurden angegeben");
                return;
            }

            ProgrammUpdateVerfuegbar = true;

            // From here on the flag stays true; the remaining checks only decide whether the
            // notice is shown.
            if (!FunktionenCore.ProgrammArgumente.DialogModus)
            {
                // Ohne Dialogmodus nicht anzuzeigen
                return;
            }

            // Only the GUI program type shows the notice, not the command line.
            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Gui)
            {
                // Bei Kommandozeile nicht anzuzeigen
                return;
            }

            // Only the encryption function shows the notice; the configuration tool and other
            // functions do not.
            if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.Verschluesseln)
            {
                // Keine Verwendung bei anderen Programmteilen
                return;
            }

            // Limits how often the notice appears, based on the time stored in the configuration.
            if (!MussHinweisAufProgrammUpdateAngezeigtWerden())
            {
                return;
            }

            // Formular übergeben: Text
            var testVersionHinweis = new Views.ProgrammUpdateForm
            {
                lblInfo =
                {
                    Text = string.Format(DakotaConstant.FormatProvider,"<b>Für {0} ist ein {1}Programmupdate verfügbar!</b>",
                    Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante),
                    stammdatenServerResponse.ProgrammUpdatePruefung.UpdateTyp == UpdateKind.Wichtig 
                        ? "wichtiges " 
                        : string.Empty)
                }
            };
            // The headline reads "ein wichtiges Programmupdate" for UpdateKind.Wichtig and "ein
            // Programmupdate" otherwise. The user message and the download link are each added
            // after two <br> tags, and only when they are not blank.
            if (!string.IsNullOrWhiteSpace(stammdatenServerResponse.ProgrammUpdatePruefung.BenutzerMeldung))
            {
                testVersionHinweis.lblInfo.Text += "<br><br>" + stammdatenServerResponse.ProgrammUpdatePruefung.BenutzerMeldung;
            }
            if (!string.IsNullOrWhiteSpace(stammdatenServerResponse.ProgrammUpdatePruefung.LinkMeldung))
            {
                // The link text is placed unchanged inside the href of an <a> tag labelled "hier".
                testVersionHinweis.lblInfo.Text += "<br><br>Die neue Programmversion kann <a href=\"" + stammdatenServerResponse.ProgrammUpdatePruefung.LinkMeldung + "\">hier</a> heruntergeladen werden.";
            }

            // Hinweis auf ein verfügbares Update wird angezeigt:
            // Diese Information auch in der Konfiguration speichern               
            FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufProgrammupdateZuletztAm = DateTime.Now;
            // The time is stored in memory before saving with an empty string argument. If saving
            // fails, a warning box is shown and logged, but the in-memory time stays set and the
            // notice is still shown.
            if (!FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(string.Empty, out var fehlermeldung))
            {
                MsgBox.Show(owner,
                    fehlermeldung,
                    FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Warning,
                    "Konfiguration speichern",
                    fehlermeldung);
                // The same error message is also written to the program log.
                FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
            }

            // Formular anzeigen: Modal
            testVersionHinweis.ShowDialog(owner);
        }

        /// <summary>
        /// Returns true only for the GUI in dialog mode when the notice was never shown or was last
        /// shown at least 7 days ago.
        /// </summary>
        private static bool MussHinweisAufProgrammUpdateAngezeigtWerden()
        {
            #region Programmtyp und Dialogmodus

            if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgArg.ProgramKind.Gui)
            {
                return false;
            }

            if (!FunktionenCore.ProgrammArgumente.DialogModus)
            {
                return false;
            }

            #endregion

            #region zuletzt angezeigt

            // Starts at 7 days so that a configuration without a stored time passes both time
            // checks below.
            var zuletztAngezeigt = TimeSpan.FromDays(7);
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufProgrammupdateZuletztAm.HasValue)
            {
                // Time elapsed since the notice was last shown.
                zuletztAngezeigt = DateTime.Now - FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufProgrammupdateZuletztAm.Value;
            }

            // The cast truncates, so any gap under 24 hours counts as 0; e.g. 23.9 hours blocks
            // the notice even across midnight.
            if ((int)zuletztAngezeigt.TotalDays == 0)
            {
                // Am selben Tag, nicht mehr anzeigen
                return false;
            }

            // A gap of 1 to under 7 days also blocks it, e.g. 6.5 days gives false and exactly 7.0
            // days passes.
            if (zuletztAngezeigt.TotalDays < 7)
            {
                // Weniger als 7 Tage, nicht mehr anzeigen
                return false;
            }

            #endregion

            // Reached when at least 7 days have passed or no time was stored.
            return true;
        }
    }
    #endregion
}
