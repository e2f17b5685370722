#region Using-Direktiven

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SOLRATIA.dakota.Base64;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Properties;
using SOLRATIA.dakota.StringHelper;
using SOLRATIA.dakota.Variante;

#endregion Using-Direktiven

namespace SOLRATIA.dakota.Formulare
{
    /// <summary>
    /// Daten verarbeiten, also übertragen bzw. entschlüsseln
    /// </summary>
    public partial class DatenVerarbeitenForm : Form
    {
        #region Member-Variablen

        private int _gesamtAnzahlUebertragen;
        private int _anzahlUebertragen;

        private int _gesamtAnzahlEntschluesseln;
        private int _anzahlEntschluesseln;

        private readonly string _verzeichnisMitZeitStempel;
        private List<GefundeneDatei> _gefundeneDateien;

        #endregion Member-Variablen

        #region Öffentliche Eigenschaften

        // ReSharper disable once PropertyCanBeMadeInitOnly.Global : Setter wird auch noch im Code verwendet
        /// <summary>
        /// Die Liste der gefundenen Datei-Informationen
        /// </summary>
        public List<GefundeneDatei> GefundeneDateien { private get; set; }

        /// <summary>
        /// Anzahl der Statusabfragen
        /// </summary>
        public int AnzahlExtraStatusabfragen { get; set; }

        /// <summary>
        /// Anzahl der Quittungen
        /// </summary>
        public int AnzahlExtraQuittungen { get; set; }

        #endregion Öffentliche Eigenschaften

        #region Konstruktor

        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public DatenVerarbeitenForm()
        {
            Formular.SystemZeichenSatzSetzen(this);

            InitializeComponent();

            // The name is fixed once per dialog instance. Every transfer started from this dialog
            // uses the same yyyyMMdd_HHmmss folder name of 15 characters.
            _verzeichnisMitZeitStempel = string.Format(StringHelper.StringHelper.FormatProvider, "{0:yyyyMMdd_HHmmss}", DateTime.Now);

            // The icon depends on the program variant.
            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Sv ? Resources.solratia_ag_icon : Resources.solratia_le_icon;
        }

        #endregion Konstruktor

        #region Ereignisbehandlungsmethoden

        /// <summary>
        /// Eventhandler DatenVerarbeitenForm_Load()
        /// </summary>
        /// <param name="sender">Objekt, von dem das Event aufgerufen wurde</param>
        /// <param name="e">Event-Argumente</param>
        private void DatenVerarbeitenForm_Load(object sender, EventArgs e)
        {
            // Formulartitel festlegen
            Text = FunktionenCore.ProgrammTitel + " - Daten verarbeiten";

            // Beschriftung des Übertragen-Buttons anhand der Übertragungsart im Zertifikat festlegen
            UebertragenButtonSetzen();

            // Markierungszähler setzen
            ZaehlerSetzen();
        }

        /// <summary>
        /// Eventhandler DatenVerarbeitenForm_Shown()
        /// </summary>
        /// <param name="sender">Objekt, von dem das Event aufgerufen wurde</param>
        /// <param name="e">Event-Argumente</param>
        private void DatenVerarbeitenForm_Shown(object sender, EventArgs e)
        {
            // Cursor auf Default setzen
            Cursor.Current = Cursors.Default;

            // Markierungszähler setzen
            ZaehlerSetzen();

            // festlegen, was im Progress-Indicator angezeigt werden soll
            ribbonProgressBar.Visible = false;
            // Progress is hidden until a run starts. The main form's indicator is told the same.
            ribbonLabel.Visible = false;
            DakotaGui.Hauptformular.AktualisiereProgressIndicator((int)ribbonProgressBar.Value, (int)ribbonProgressBar.Maximum, ribbonProgressBar.Visible);

            lblExtraInformation.BackColor = tabControl.BackColor;

            // festlegen, welche Reiter angezeigt werden soll
            if (cmdEntschluesseln.Enabled)
            {
                // die das Entschlüsseln enthält
                tabControl.SelectedTab = tabEntschluesseln;
            }
            else
            {
                // die das Übertragen enthält
                tabControl.SelectedTab = tabUebertragen;
            }

            // Tabs aktivieren, wenn in der Liste Eintrage vorhanden sind
            tabUebertragen.Enabled = listUebertragen.Enabled;
            // The tab choice above relies on ZaehlerSetzen from the Load handler. The decrypt tab
            // opens first whenever a decrypt row is checked.
            tabEntschluesseln.Enabled = listEntschluesseln.Enabled;

            // festlegen welcher Button als AcceptButton aktiviert wird
            AcceptButton = (tabControl.SelectedTab == tabUebertragen ? cmdUebertragen : cmdEntschluesseln);
        }

        #region Entschlüsseln

        /// <summary>
        /// Eventhandler cmdEntschluesseln_Click()
        /// </summary>
        /// <param name="sender">Objekt, von dem das Event aufgerufen wurde</param>
        /// <param name="e">Event-Argumente</param>
        private void cmdEntschluesseln_Click(object sender, EventArgs e)
        {
            Entschluesseln();
        }

        #endregion Entschlüsseln

        #region Übertragen

        /// <summary>
        /// Eventhandler cmdUebertragen_Click()
        /// </summary>
        /// <param name="sender">Objekt, von dem das Event aufgerufen wurde</param>
        /// <param name="e">Event-Argumente</param>
        private void cmdUebertragen_Click(object sender, EventArgs e)
        {
            UebertrageDateien();
        }

        #endregion Übertragen

        #region Listen

        /// <summary>
        /// Eventhandler listDatenVerarbeiten_Click()
        /// </summary>
        /// <param name="sender">Objekt, von dem das Event aufgerufen wurde</param>
        /// <param name="e">Event-Argumente</param>
        private void listUebertragen_Click(object sender, EventArgs e)
        {
            // Checks are corrected before counting, so rows that cannot be processed never add to
            // the count.
            PruefeMarkierteListenEintraege(listUebertragen);

            // Markierungszähler setzen
            ZaehlerSetzen();
        }

        /// <summary>
        /// Eventhandler listDatenVerarbeiten_Click()
        /// </summary>
        /// <param name="sender">Objekt, von dem das Event aufgerufen wurde</param>
        /// <param name="e">Event-Argumente</param>
        private void listEntschluesseln_Click(object sender, EventArgs e)
        {
            PruefeMarkierteListenEintraege(listEntschluesseln);

            // Markierungszähler setzen
            ZaehlerSetzen();
        }

        /// <summary>
        /// Methode tabControl_SelectedTabChanged()
        /// </summary>
        /// <param name="sender">Objekt, von dem das Event aufgerufen wurde</param>
        /// <param name="e">Event-Eigenschaften</param>
        private void tabControl_SelectedTabChanged(object sender, EventArgs e)
        {
            // Focus and AcceptButton follow the tab, so Enter triggers the action of the visible
            // list.
            if (tabControl.SelectedTab == tabUebertragen)
            {
                listUebertragen.Focus();
                AcceptButton = cmdUebertragen;
            }
            else
            {
                listEntschluesseln.Focus();
                AcceptButton = cmdEntschluesseln;
            }

            ZaehlerSetzen();
        }

        #endregion Listen

        #region Ribbon

        /// <summary>
        /// Eventhandler ribbonProgressBar_ValueChanged()
        /// </summary>
        /// <param name="sender">Objekt, von dem das Event aufgerufen wurde</param>
        /// <param name="e">Event-Argumente</param>
        private void ribbonProgressBar_ValueChanged(object sender, EventArgs e)
        {
            // Each Value++ during a run is mirrored in the main form's progress indicator.
            DakotaGui.Hauptformular.AktualisiereProgressIndicator((int)ribbonProgressBar.Value, (int)ribbonProgressBar.Maximum, ribbonProgressBar.Visible);
        }

        #endregion Ribbon

        #region Die beim Aufruf der Methode FetchCellStyle gekoppelte Ereignisbehandlungsmethode

        /// <summary>
        /// Eventhandler listUebertragen_FetchCellStyle()
        /// </summary>
        /// <param name="sender">Objekt, von dem das Event aufgerufen wurde</param>
        /// <param name="e">Event-Argumente</param>
        private void listUebertragen_FetchCellStyle(object sender, C1.Win.C1List.FetchCellStyleEventArgs e)
        {
            // Both variants use column 4 for the check result, 5 for the encryption or decryption
            // result and 6 for the transfer result. Columns 5 and 6 must match the columns
            // UebertrageDateien writes its text into, so that icon and text share a cell.
            var spaltePruefErgebnis = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Sv ? 4 : 4;
            var spalteVerOderEntschluesselungsErgebnis =
                FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Sv ? 5 : 5;
            var spalteUebertragungsErgebnis =
                FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Sv ? 6 : 6;
            // ReSharper disable RedundantAssignment
            spaltePruefErgebnis = 4;
            spalteVerOderEntschluesselungsErgebnis = 5;
            spalteUebertragungsErgebnis = 6;
            // ReSharper restore RedundantAssignment

            // Wenn angeforderte Spalte nicht im Prüfergebnis, Ergebnis Verschlüsselung, Ergebnis Übertragung steht, nichts tun
            if (e.Col != spaltePruefErgebnis && e.Col != spalteVerOderEntschluesselungsErgebnis &&
                e.Col != spalteUebertragungsErgebnis)
            {
                return;
            }

            // auflisten, sofern es beide Parameter nicht "null" sind und eine passende Datei mit dem gewünschten Eintrag gefunden wurde
            // zur gefundenen Datei wechseln
            foreach (var gefundeneDatei in GefundeneDateien.Where(gefundeneDatei => string.Compare(listUebertragen.GetDisplayText(e.Row, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0))
            {
                // Every branch returns, so only the first entry whose Guid matches column 0
                // decides the icon. The match ignores case.
                if (e.Col == spaltePruefErgebnis)
                {
                    // wenn die angeforderte Spalte das Prüfergebnis ist, dann das Bild dazu suchen (die Anzeigereihenfolge ist dabei relevant!!!)
                    // Zuerst auf bisher kein Prüfergebnis, dann auf Prüfergebnis Ok; bei Fehlern ganz zum Schluss
                    if (string.IsNullOrEmpty(gefundeneDatei.PruefFehler))
                    {
                        // The order of these tests matters. With no check time there is no icon. A
                        // check time with no error text shows ok. A check time with an error text
                        // shows the error icon. An error text without a check time shows nothing.
                        if (gefundeneDatei.PruefZeitpunkt != null)
                        {
                            e.CellStyle.ForegroundImage = Resources.ergebnisOk;
                            return;
                        }
                    }

                    if (gefundeneDatei.PruefZeitpunkt != null)
                    {
                        e.CellStyle.ForegroundImage = Resources.ergebnisFehler;
                    }

                    return;
                }

                if (e.Col == spalteVerOderEntschluesselungsErgebnis)
                {
                    // wenn die angeforderte Spalte das EntschlüsselungsErgebnis ist, dann das Bild dazu suchen (die Anzeigereihenfolge ist dabei relevant!!!)
                    // Zuerst auf bisher kein Entschlüsselungsergebnis, dann auf Entschlüsselungsergebnis Ok; bei Fehlern ganz zum Schluss
                    if (string.IsNullOrEmpty(gefundeneDatei.VerOderEntschluesselungsFehler))
                    {
                        if (gefundeneDatei.VerschluesselungsZeitpunkt != null)
                        {
                            e.CellStyle.ForegroundImage = Resources.ergebnisOk;
                            return;
                        }
                    }

                    if (gefundeneDatei.VerschluesselungsZeitpunkt != null)
                    {
                        e.CellStyle.ForegroundImage = Resources.ergebnisFehler;
                    }

                    return;
                }

                if (e.Col != spalteUebertragungsErgebnis)
                {
                    continue;
                }

                // wenn die angeforderte Spalte das Übertragungsergebnis ist, dann das Bild dazu suchen (die Anzeigereihenfolge ist dabei relevant!!!)
                // Zuerst auf bisher kein Übertragungsergebnis, dann auf Übertragungsergebnis Ok; bei Fehlern ganz zum Schluss
                if (string.IsNullOrEmpty(gefundeneDatei.UebertragungsFehler))
                {
                    if (gefundeneDatei.UebertragungsZeitpunkt != null)
                    {
                        // A transfer that has a time and no error text still shows the error icon
                        // when Uebertragen is false.
                        e.CellStyle.ForegroundImage = gefundeneDatei.Uebertragen ? Resources.ergebnisOk : Resources.ergebnisFehler;
                        return;
                    }
                }

                if (gefundeneDatei.UebertragungsZeitpunkt != null)
                {
                    e.CellStyle.ForegroundImage = Resources.ergebnisFehler;
                }

                return;
            }
        }

        /// <summary>
        /// Eventhandler listEntschluesseln_FetchCellStyle()
        /// </summary>
        /// <param name="sender">Objekt, von dem das Event aufgerufen wurde</param>
        /// <param name="e">Event-Argumente</param>
        private void listEntschluesseln_FetchCellStyle(object sender, C1.Win.C1List.FetchCellStyleEventArgs e)
        {
            var spaltePruefErgebnis = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Sv ? 4 : 4;
            var spalteVerOderEntschluesselungsErgebnis =
                FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Sv ? 5 : 5;
            // ReSharper disable RedundantAssignment
            spaltePruefErgebnis = 4;
            spalteVerOderEntschluesselungsErgebnis = 5;
            // ReSharper restore RedundantAssignment

            // Wenn angeforderte Spalte nicht im Prüfergebnis oder Ergebnis Verschlüsselung/Entschlüsselung steht, nichts tun
            if (e.Col != spaltePruefErgebnis && e.Col != spalteVerOderEntschluesselungsErgebnis)
            {
                return;
            }

            // auflisten, sofern es beide Parameter nicht "null" sind und eine passende Datei mit dem gewünschten Eintrag gefunden wurde
            // zur gefundenen Datei wechseln
            foreach (var gefundeneDatei in GefundeneDateien.Where(gefundeneDatei => string.Compare(listEntschluesseln.GetDisplayText(e.Row, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0))
            {
                // Unlike the transfer list, every matched row gets a check icon here, whether or
                // not a check time is set.
                if (e.Col == spaltePruefErgebnis)
                {
                    // wenn die angeforderte Spalte das Prüfergebnis ist, dann das Bild dazu suchen (die Anzeigereihenfolge ist dabei relevant!!!)
                    // Zuerst auf bisher kein Prüfergebnis, dann auf Prüfergebnis Ok; bei Fehlern ganz zum Schluss
                    e.CellStyle.ForegroundImage = string.IsNullOrEmpty(gefundeneDatei.PruefFehler) ? Resources.ergebnisOk : Resources.ergebnisFehler;
                    return;
                }

                if (e.Col != spalteVerOderEntschluesselungsErgebnis)
                {
                    continue;
                }

                // wenn die angeforderte Spalte das EntschlüsselungsErgebnis ist, dann das Bild dazu suchen (die Anzeigereihenfolge ist dabei relevant!!!)
                // Zuerst auf bisher kein Entschlüsselungsergebnis, dann auf Entschlüsselungsergebnis Ok; bei Fehlern ganz zum Schluss
                if (string.IsNullOrEmpty(gefundeneDatei.VerOderEntschluesselungsFehler))
                {
                    // The decryption column stays without an icon until EntschluesselungsZeitpunkt
                    // is set.
                    if (gefundeneDatei.EntschluesselungsZeitpunkt != null)
                    {
                        e.CellStyle.ForegroundImage = Resources.ergebnisOk;
                        return;
                    }
                }

                if (gefundeneDatei.EntschluesselungsZeitpunkt != null)
                {
                    e.CellStyle.ForegroundImage = Resources.ergebnisFehler;
                }

                return;
            }
        }

        #endregion Die beim Aufruf der Methode FetchCellStyle gekoppelte Ereignisbehandlungsmethode

        #endregion Ereignisbehandlungsmethoden

        #region Methoden

        /// <summary>
        /// Methode PruefeMarkierteListenEintraege()
        /// </summary>
        /// <param name="liste">Liste, deren Eintragen sollen überprüft werden sollen</param>
        private void PruefeMarkierteListenEintraege(C1.Win.C1List.C1List liste)
        {
            // Rules per row: a row with an encryption, decryption or transfer error is unchecked.
            // A row with a check error is also unchecked, so it cannot be checked again. Only an
            // error-free row copies its checkbox state into IgnoriereDatei. Rows with no matching
            // Guid are left alone.
            for (var i = 0; i < liste.ListCount; i++)
            {
                // A for-loop variable is a single variable shared by all iterations, so the lambda
                // gets its own copy.
                var rowIndex = i;
                // auflisten, sofern es beide Parameter nicht "null" sind und eine passende Datei mit dem gewünschten Eintrag gefunden wurde
                // zur gefundenen Datei wechseln
                foreach (var gefundeneDatei in GefundeneDateien.Where(gefundeneDatei => string.Compare(liste.GetDisplayText(rowIndex, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0))
                {
                    if (!string.IsNullOrEmpty(gefundeneDatei.VerOderEntschluesselungsFehler) ||
                        !string.IsNullOrEmpty(gefundeneDatei.UebertragungsFehler))
                    {
                        // ist schon verschlüsselt oder verschlüsselt, dann keine weiteren Schritte
                        liste.SetSelected(i, false);
                    }
                    else if (string.IsNullOrEmpty(gefundeneDatei.PruefFehler))
                    {
                        // Datei soll ignoriert werden, wenn nicht mehr markiert ist
                        gefundeneDatei.IgnoriereDatei = !liste.GetSelected(i);
                    }
                    else
                    {
                        // gehört weder zu den verarbeiteten, noch fehrlerfreien Dateien, verhindert, dass man diese markieren kann
                        liste.SetSelected(i, false);
                    }
                }
            }
        }

        /// <summary>
        /// Methode ZaehlerSetzen()
        /// </summary>
        private void ZaehlerSetzen()
        {
            if (tabControl.SelectedTab == tabUebertragen)
            {
                // lblGesamt is AutoSize, so its width follows this text, and the alignment below
                // uses that width. With the designer sizes, 321 + 127 - 46 puts it at X 402, the
                // right edge of lblMarkiert.
                lblGesamt.Text = string.Format(StringHelper.StringHelper.FormatProvider, "Gesamt: {0:#,0} {1}", listUebertragen.ListCount, listUebertragen.ListCount == 1 ? "Datei" : "Dateien");

                lblMarkiert.Text = string.Format(StringHelper.StringHelper.FormatProvider, "Markiert zum Übertragen: {0:#,0} {1}", listUebertragen.SelectedIndices.Count, listUebertragen.SelectedIndices.Count == 1 ? "Datei" : "Dateien");
            }
            else
            {
                // hier gibt es auch Pseudo-Quittungs- und Statusabfrage-Dateien
                lblGesamt.Text = string.Format(StringHelper.StringHelper.FormatProvider, "Gesamt: {0:#,0} {1}", listEntschluesseln.ListCount, listEntschluesseln.ListCount == 1 ? "Datei" : "Dateien");

                lblMarkiert.Text = string.Format(StringHelper.StringHelper.FormatProvider, "Markiert zum Entschlüsseln: {0:#,0} {1}", listEntschluesseln.SelectedIndices.Count, listEntschluesseln.SelectedIndices.Count == 1 ? "Datei" : "Dateien");
            }

            // Rechtsbündige Ausrichtung der Gesamtanzahl
            lblGesamt.Location = new System.Drawing.Point(lblMarkiert.Location.X + lblMarkiert.Width - lblGesamt.Width,
                lblGesamt.Location.Y);

            // Übertragen und Entschlüsseln nur aktive, wenn min. 1 Datei markiert ist
            cmdUebertragen.Enabled = listUebertragen.SelectedIndices.Count > 0;
            // The decrypt button is enabled only while at least one decrypt row is checked.
            // DatenVerarbeitenForm_Shown relies on this to pick the starting tab.
            cmdEntschluesseln.Enabled = listEntschluesseln.SelectedIndices.Count > 0;

            // Anzahl auf den TabPages mitanzeigen
            tabUebertragen.Text = string.Format(StringHelper.StringHelper.FormatProvider, "&Verarbeiten ({0:#,0})", listUebertragen.SelectedIndices.Count);
            // These tab titles replace the designer texts. The count uses digit grouping from
            // FormatProvider, and & marks the access key.
            tabEntschluesseln.Text = string.Format(StringHelper.StringHelper.FormatProvider, "&Entschlüsseln ({0:#,0})", listEntschluesseln.SelectedIndices.Count);
        }

        /// <summary>
        /// Methode UebertragenButtonSetzen()
        /// </summary>
        private void UebertragenButtonSetzen()
        {
            // Transfer types not listed here keep the designer text and image.
            switch (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.UebertragungsArt)
            {
                case UebertragungCore.UebertragungsArtEnum.Kom_OFTP:
                case UebertragungCore.UebertragungsArtEnum.Kom_OFTP2:
                case UebertragungCore.UebertragungsArtEnum.Kom_OSCI:
                case UebertragungCore.UebertragungsArtEnum.Kom_OSCI2:
                    cmdUebertragen.Text = "&Übertragen";
                    cmdUebertragen.Image = Resources.dateiUebertragenKlein;
                    break;

                case UebertragungCore.UebertragungsArtEnum.Verzeichnis:
                    cmdUebertragen.Text = "&Verzeichnisausgabe";
                    cmdUebertragen.Image = Resources.dateiUebertragenKlein;
                    break;
            }

            // The decrypt button takes the transfer button's width and position, so both buttons
            // sit in the same place on their tabs. With the designer values it becomes 148 wide at
            // 609, 279.
            cmdEntschluesseln.Width = cmdUebertragen.Width;
            cmdEntschluesseln.Location = cmdUebertragen.Location;
        }

        /// <summary>
        /// Methode UebertrageDateien()
        /// </summary>
        private void UebertrageDateien()
        {
            /*
             * Rueckgabe der main-Funktion (ExitCode)
             *  0 -> alles OK
             *  2 -> Falsche Parameter uebermittelt
             *  3 -> Logdatei konnte nicht initialisiert werden
             *  4 -> Shutdown des Programmes wegen eines aufgetretenen Fehlers
             *  5 -> Shutdown des Programmes wegen eines aufgetretenen Fehlers, die Datei wurde jedoch trotzdem gesendet
             * 99 -> nicht genau definierter unerwarteter Programmabbruch im Try-Catch-Block
             * Der ExitCode wird von main in Program.cs revociert.
             */

            Cursor.Current = Cursors.WaitCursor;

            // Exit codes in this form follow a first-error-wins rule: a code is written only while
            // Environment.ExitCode is still 0, so the process reports the earliest failure. The
            // same fehlerMeldung is passed by ref to every call below.
            string fehlerMeldung = null;

            // die Dateien markieren, die zum Übertragen vorgesehen sind

            for (var i = 0; i < listUebertragen.ListCount; i++)
            {
                // die Dateien markieren, die es tatsächlich gibt
                foreach (var gefundeneDatei in GefundeneDateien)
                {
                    // Prüfung der Datei ist negativ ausgefallen
                    if (!string.IsNullOrEmpty(gefundeneDatei.PruefFehler) && Environment.ExitCode == 0)
                    {
                        // ist das die erste Datei, dann den Exitcode entsprechend belegen
                        Environment.ExitCode = 4;
                    }

                    // die Datei ist als markiert gewesen und noch nicht verarbeitet worden, dann markieren
                    if (gefundeneDatei.IgnoriereDatei || string.Compare(listUebertragen.GetDisplayText(i, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        // Entries already marked as ignored stay ignored. Only a matching entry
                        // not yet ignored takes over its row's checkbox state, so a row unchecked
                        // now is excluded from every step below. The check-error test above runs
                        // once per file for every list row, so with an empty list it never sets
                        // code 4.
                        continue;
                    }

                    // die Datei wird ignoriert, wenn sie nicht mehr markiert ist
                    gefundeneDatei.IgnoriereDatei = !listUebertragen.GetSelected(i);
                }
            }

            // Felder initialisieren
            _anzahlUebertragen = 0;
            _gesamtAnzahlUebertragen = ErmittleGesamtAnzahlZuUebertragen();

            // Maximum der Progressbar setzen
            ribbonProgressBar.Maximum = ErmittleAnzahlDerUebertragungsSchritte();
            // The step count set just above reserves 2 steps for each checked encrypted-data row:
            // encrypt, then transfer. It adds 1 if any receipts are pending and 1 if any status
            // queries are pending. For example, 3 rows with pending receipts and no status queries
            // give 3 * 2 + 1 = 7.
            ribbonProgressBar.Minimum = 0;
            ribbonProgressBar.Value = 0;
            ribbonProgressBar.Visible = true;
            ribbonLabel.Visible = true;
            DakotaGui.Hauptformular.AktualisiereProgressIndicator((int)ribbonProgressBar.Value, (int)ribbonProgressBar.Maximum, ribbonProgressBar.Visible);

            UebertrageExtraQuittungen(this);

            // This checks the receipt count from before the send, which is the value
            // ErmittleAnzahlDerUebertragungsSchritte reserved a step for. The step taken therefore
            // matches the step in Maximum. AktualisiereAnzahlExtraQuittungen recounts afterwards
            // from the updated entries.
            if (AnzahlExtraQuittungen > 0)
            {
                ribbonProgressBar.Value++;
            }

            AktualisiereAnzahlExtraQuittungen();

            UebertrageExtraStatusAbfragen(this);

            if (AnzahlExtraStatusabfragen > 0)
            {
                ribbonProgressBar.Value++;
            }

            AktualisiereAnzahlExtraStatusabfragen();

            // Objekt für die Klasse eXTra
            var extra = new eXTra(FunktionenCore.ProgrammLogger) { ZeigeFortschrittsFormularAn = true, FortschrittFormularOwner = this };

            // für die Übertagung von Quittungen  und Statusabfragen sind die Daten zu ermitteln
            var leseExtraReponse = new LeseExtraReponse(FunktionenCore.ProgrammLogger);
            var dateiVersand = new DateiVersand();

            var verarbeiten = new Verarbeiten(extra, leseExtraReponse, dateiVersand);

            // Dateien entschlüsseln
            foreach (var gefundeneDatei in GefundeneDateien)
            {
                if (gefundeneDatei.IgnoriereDatei || gefundeneDatei.DateiTyp != Konstanten.DateiTypEnum.VerschluesselteDaten)
                {
                    continue;
                }

                // A foreach iteration variable cannot be passed by ref, hence the copy. The lines
                // below read gefundeneDatei, not the copy.
                var tempGefundeneDatei = gefundeneDatei;
                var rueckgabeWert = verarbeiten.VerOderEntschluessleDatei(ref tempGefundeneDatei, ref fehlerMeldung);
                // VerOderEntschluessleDatei returns an exit code itself. A return of 0 leaves
                // ExitCode unchanged. Any other value is kept only if no earlier error has set
                // one.
                if (Environment.ExitCode == 0)
                {
                    Environment.ExitCode = rueckgabeWert;
                }

                // die richtige Datei suchen und die Klammer am zugehörigen Eintrag legen
                for (var i = 0; i < listUebertragen.ListCount; i++)
                {
                    if (string.Compare(listUebertragen.GetDisplayText(i, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        continue;
                    }

                    listUebertragen.TopIndex = i;

                    // Column 5 in both variants, the same cell where
                    // listUebertragen_FetchCellStyle draws the encryption icon.
                    var spalteVerOderEntschluesselungsZeitpunkt = 4 + 1;
                    if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Sv)
                    {
                        spalteVerOderEntschluesselungsZeitpunkt = 4 + 1;
                    }
                    else
                    {
                        // ReSharper disable once RedundantAssignment
                        spalteVerOderEntschluesselungsZeitpunkt = 4 + 1;
                    }

                    // Shows the encryption time as dd.MM.yyyy HH:mm:ss, or the error text when
                    // there is one. A null time formats as an empty string.
                    listUebertragen.SetAddItemData(i, spalteVerOderEntschluesselungsZeitpunkt, string.IsNullOrEmpty(gefundeneDatei.VerOderEntschluesselungsFehler) ? string.Format(StringHelper.StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", gefundeneDatei.VerschluesselungsZeitpunkt) : gefundeneDatei.VerOderEntschluesselungsFehler);

                    break;
                }

                // Fortschritt erhöhen
                ribbonProgressBar.Value++;
                // The repaint lets FetchCellStyle set the icon for the updated row. The step above
                // is taken whether encryption succeeded or not.
                listUebertragen.Refresh();
            }

            // UebertrageDatei can set abbrechen by ref. It is tested only after the current file's
            // row has been updated and repainted, so the file in progress is still shown before
            // the loop stops.
            var abbrechen = false;

            // die verschlüsselten Dateien übertragen
            foreach (var gefundeneDatei in GefundeneDateien)
            {
                // Extra-Dateien ausschließen, zweites Mal hier anzeigen, da dadurch alle Dateien/Informationen in dieser Unterroutine angezeigt werden
                if (gefundeneDatei.DateiTyp != Konstanten.DateiTypEnum.VerschluesselteDaten || gefundeneDatei.IgnoriereDatei || !string.IsNullOrEmpty(gefundeneDatei.VerOderEntschluesselungsFehler))
                {
                    // Files whose encryption left an error text are skipped here and take no
                    // progress step in this loop.
                    continue;
                }

                var tempGefundeneDatei = gefundeneDatei;

                const bool verinnerlichen = false;
                // All files use the folder name fixed in the constructor.
                var uebertragungErfolgreich = verarbeiten.UebertrageDatei(ref tempGefundeneDatei, tempGefundeneDatei.UebertragungsArt, _verzeichnisMitZeitStempel, verinnerlichen, this, ref abbrechen, ref fehlerMeldung);

                // A successful transfer is counted and also sets IgnoriereDatei. Later clicks
                // therefore skip that file. A failed file gets IgnoriereDatei false again and
                // stays eligible.
                if (uebertragungErfolgreich)
                {
                    // Übertragung der Datei ist in Ordnung, Anzahl der übertragenen Dateien um eins erhöhen
                    _anzahlUebertragen++;
                }

                // kann die Datei nicht verarbeitet werden, dann wieder entmarkieren
                gefundeneDatei.IgnoriereDatei = uebertragungErfolgreich;

                // Fehlerbehandlung und Rueckgabewert festlegen
                if (!uebertragungErfolgreich && Environment.ExitCode == 0)
                {
                    Environment.ExitCode = 4;
                }

                // die richtige Datei suchen und den Eintrag löschen (nicht nötig, wenn sie nicht verarbeitet werden konnte) als auch das Icon im Fetch-Ereignis setzen
                for (var i = 0; i < listUebertragen.ListCount; i++)
                {
                    if (string.Compare(listUebertragen.GetDisplayText(i, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        continue;
                    }

                    listUebertragen.TopIndex = i;

                    // Both variants use column 6 for the transfer time or message and column 7 for
                    // the short name of the transfer type.
                    int spalteUebertragungsZeitpunkt;
                    int spalteUebertragungsart;
                    if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Sv)
                    {
                        spalteUebertragungsZeitpunkt = 6;
                        spalteUebertragungsart = 7;
                    }
                    else
                    {
                        // ReSharper disable once RedundantAssignment
                        spalteUebertragungsZeitpunkt = 6;
                        // ReSharper disable once RedundantAssignment
                        spalteUebertragungsart = 7;
                    }

                    // The row is unchecked after every attempt. Afterwards
                    // PruefeMarkierteListenEintraege keeps rows with an encryption or transfer
                    // error from being checked again.
                    listUebertragen.SetSelected(i, false);
                    // If Uebertragen is true, the cell shows the time or the error text. Otherwise
                    // it shows the error text, then the eXTra report, and the time only if both
                    // are empty.
                    if (gefundeneDatei.Uebertragen)
                    {
                        listUebertragen.SetAddItemData(i, spalteUebertragungsZeitpunkt, string.IsNullOrEmpty(gefundeneDatei.UebertragungsFehler) ? string.Format(StringHelper.StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", gefundeneDatei.UebertragungsZeitpunkt) : gefundeneDatei.UebertragungsFehler);
                    }
                    else
                    {
                        var anzeigeText = gefundeneDatei.UebertragungsFehler;
                        if (string.IsNullOrEmpty(anzeigeText) && gefundeneDatei.ExtraInformation != null)
                        {
                            // For example, ReportText "X" with ReportCode 3 is shown as "X (Code
                            // 3)".
                            anzeigeText = string.Format(StringHelper.StringHelper.FormatProvider, "{0} (Code {1})", gefundeneDatei.ExtraInformation.ReportText, gefundeneDatei.ExtraInformation.ReportCode);
                        }

                        listUebertragen.SetAddItemData(i, spalteUebertragungsZeitpunkt, string.IsNullOrEmpty(anzeigeText) ? string.Format(StringHelper.StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", gefundeneDatei.UebertragungsZeitpunkt) : anzeigeText);
                    }
                    var uebertragung = new UebertragungCore();
                    listUebertragen.SetAddItemData(i, spalteUebertragungsart, uebertragung.UebertragungsartKurzBezeichnung(gefundeneDatei.UebertragungsArt));

                    break;
                }

                // Icons an den markierten Zeilen aktualisieren
                listUebertragen.Refresh();

                // The loop stops here before the progress step, so the aborted file takes no step.
                if (abbrechen)
                {
                    // die weiteren Dateien übergehen
                    break;
                }

                // Fortschritt erhöhen
                ribbonProgressBar.Value++;
            }

            ZaehlerSetzen();

            // Meldung ausgeben
            var meldung = string.Format(StringHelper.StringHelper.FormatProvider, "{0:#,0} von {1:#,0} {2} übertragen!", _anzahlUebertragen, _gesamtAnzahlUebertragen,
                _gesamtAnzahlUebertragen == 1 ? "Datei" : "Dateien");
            // Singular or plural follows the total, not the number sent. For example, 1 of 1 gives
            // "1 von 1 Datei übertragen!".
            MsgBox.Show(this, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Daten übertragen", meldung);

            ribbonProgressBar.Visible = false;
            ribbonLabel.Visible = false;
            // The visibility change is pushed to the main form here, because nothing else in this
            // form forwards it.
            DakotaGui.Hauptformular.AktualisiereProgressIndicator((int)ribbonProgressBar.Value, (int)ribbonProgressBar.Maximum, ribbonProgressBar.Visible);

            // der Übertragen-Button wird deaktiviert, wenn alle angegebenen Dateien übertragen wurden
            cmdUebertragen.Enabled = !(_anzahlUebertragen == _gesamtAnzahlUebertragen);

            Cursor.Current = Cursors.Default;

            // Das Formular schließen, wenn alle Dateien verarbeitet wurden
            SchliesseFormularWennAlleDateienVerarbeitetWurden();
        }

        /// <summary>
        /// Methode UebertrageExtraQuittungen()
        /// </summary>
        /// <param name="owner"></param>
        public void UebertrageExtraQuittungen(IWin32Window owner)
        {
            // The cursor is restored only if this method changed it. When called from
            // UebertrageDateien, which has already set the wait cursor, the wait cursor stays.
            var startCursor = Cursor.Current;
            if (startCursor != Cursors.WaitCursor)
            {
                Cursor.Current = Cursors.WaitCursor;
            }

            // Objekt für die Klasse eXTra
            var extra = new eXTra(FunktionenCore.ProgrammLogger) { ZeigeFortschrittsFormularAn = true, FortschrittFormularOwner = owner };

            // für die Übertagung von Quittungen  und Statusabfragen sind die Daten zu ermitteln
            var leseExtraReponse = new LeseExtraReponse(FunktionenCore.ProgrammLogger);
            var dateiVersand = new DateiVersand();

            var verarbeiten = new Verarbeiten(extra, leseExtraReponse, dateiVersand);

            // A property cannot be passed by ref, so the list goes through the field.
            _gefundeneDateien = GefundeneDateien;
            string fehlerMeldung = null;
            if (!verarbeiten.UebertrageExtraQuittungen(ref _gefundeneDateien, ref fehlerMeldung))
            {
                // A failure shows the message and sets code 4 only if no earlier error has set a
                // code.
                MsgBox.Show(owner, fehlerMeldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Quittungen übertragen", fehlerMeldung);
                if (Environment.ExitCode == 0)
                {
                    Environment.ExitCode = 4;
                }
            }

            if (startCursor != Cursors.WaitCursor)
            {
                Cursor.Current = startCursor;
            }
        }

        /// <summary>
        /// Methode AktualisiereAnzahlExtraQuittungen()
        /// </summary>
        private void AktualisiereAnzahlExtraQuittungen()
        {
            // This counts only receipts that are neither ignored nor already transferred.
            AnzahlExtraQuittungen = 0;
            foreach (var gefundeneDatei in GefundeneDateien)
            {
                if (gefundeneDatei.IgnoriereDatei || gefundeneDatei.Uebertragen ||
                    gefundeneDatei.DateiTyp != Konstanten.DateiTypEnum.ExtraQuittung)
                {
                    continue;
                }

                AnzahlExtraQuittungen++;
            }

            // Both counts are written together, so each recount refreshes the whole line.
            lblExtraInformation.Text = string.Format(StringHelper.StringHelper.FormatProvider, "Anzahl Quittungen: {0:#,0}, Anzahl Statusabfragen: {1:#,0}", AnzahlExtraQuittungen, AnzahlExtraStatusabfragen);
        }

        /// <summary>
        /// Methode AktualisiereAnzahlExtraStatusabfragen()
        /// </summary>
        private void AktualisiereAnzahlExtraStatusabfragen()
        {
            AnzahlExtraStatusabfragen = 0;
            foreach (var gefundeneDatei in GefundeneDateien)
            {
                if (gefundeneDatei.IgnoriereDatei || gefundeneDatei.Uebertragen ||
                    gefundeneDatei.DateiTyp != Konstanten.DateiTypEnum.EingangsStatusabfrage)
                {
                    continue;
                }

                AnzahlExtraStatusabfragen++;
            }

            lblExtraInformation.Text = string.Format(StringHelper.StringHelper.FormatProvider, "Anzahl Quittungen: {0:#,0}, Anzahl Statusabfragen: {1:#,0}", AnzahlExtraQuittungen, AnzahlExtraStatusabfragen);
        }

        /// <summary>
        /// Methode UebertrageExtraStatusAbfragen()
        /// </summary>
        /// <param name="owner"></param>
        public void UebertrageExtraStatusAbfragen(IWin32Window owner)
        {
            var startCursor = Cursor.Current;
            if (startCursor != Cursors.WaitCursor)
            {
                Cursor.Current = Cursors.WaitCursor;
            }

            string fehlerMeldung = null;
            var abbrechen = false;

            foreach (var gefundeneDatei in GefundeneDateien)
            {
                // Only status queries not yet ignored are processed. The Uebertragen flag is not
                // tested here.
                if (gefundeneDatei.IgnoriereDatei || gefundeneDatei.DateiTyp != Konstanten.DateiTypEnum.EingangsStatusabfrage)
                {
                    continue;
                }

                // A foreach iteration variable cannot be passed by ref.
                var tempGefundeneDatei = gefundeneDatei;

                // Objekt für die Klasse eXTra
                var extra = new eXTra(FunktionenCore.ProgrammLogger)
                {
                    ZeigeFortschrittsFormularAn = true,
                    FortschrittFormularOwner = owner
                };

                // für die Übertagung von Quittungen  und Statusabfragen sind die Daten zu ermitteln
                var leseExtraReponse = new LeseExtraReponse(FunktionenCore.ProgrammLogger);
                var dateiVersand = new DateiVersand();

                // Each status query gets its own eXTra and Verarbeiten instance.
                var verarbeiten = new Verarbeiten(extra, leseExtraReponse, dateiVersand);

                // A nonzero result means the query is not transferred. The message is shown and
                // code 4 is set if no code exists yet.
                if (verarbeiten.VerOderEntschluessleDatei(ref tempGefundeneDatei, ref fehlerMeldung) != 0)
                {
                    MsgBox.Show(owner, fehlerMeldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Statusabfrage übertragen", fehlerMeldung);
                    if (Environment.ExitCode == 0)
                    {
                        Environment.ExitCode = 4;
                    }

                    continue;
                }

                const bool verinnerlichen = false;
                var uebertragungErfolgreich = verarbeiten.UebertrageDatei(ref tempGefundeneDatei, tempGefundeneDatei.UebertragungsArt, _verzeichnisMitZeitStempel, verinnerlichen, owner, ref abbrechen, ref fehlerMeldung);

                // A successful transfer marks the query as ignored for later runs. A failed one
                // stays eligible.
                gefundeneDatei.IgnoriereDatei = uebertragungErfolgreich;

                if (uebertragungErfolgreich)
                {
                    // weiter mit der nächsten Datei
                    continue;
                }

                MsgBox.Show(owner, fehlerMeldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Statusabfrage übertragen", fehlerMeldung);
                if (Environment.ExitCode == 0)
                {
                    // erste Datei mit Warnung -> Ewxitcode 5, alle Weiteren nur noch Übertragungsprobleme beim Versenden ==> Exitcode 4
                    Environment.ExitCode = tempGefundeneDatei.Warnung ? 5 : 4;
                }
            }

            if (startCursor != Cursors.WaitCursor)
            {
                Cursor.Current = startCursor;
            }
        }

        /// <summary>
        /// Ermitteln der Gesamtanzahl der zu übertragenden Dateien
        /// </summary>
        /// <returns>Anzahl der zu übertragenden Dateien</returns>
        private int ErmittleGesamtAnzahlZuUebertragen()
        {
            // Counts rows, not entries. A checked row counts once if at least one non-ignored
            // encrypted-data entry matches its Guid. For example, 5 rows with 3 checked, one of
            // them a receipt, give 2.
            var anzahlDateienZuUebertragen = 0;
            for (var i = 0; i < listUebertragen.ListCount; i++)
            {
                var rowIndex = i;
                if (GefundeneDateien
                    .Where(gefundeneDatei =>
                        string.Compare(listUebertragen.GetDisplayText(rowIndex, 0), gefundeneDatei.Guid,
                            StringComparison.OrdinalIgnoreCase) == 0).Where(gd => !gd.IgnoriereDatei)
                    .Where(gefundeneDatei => gefundeneDatei.DateiTyp == Konstanten.DateiTypEnum.VerschluesselteDaten)
                    .Any(gefundeneDatei => listUebertragen.GetSelected(i)))
                {
                    anzahlDateienZuUebertragen++;
                }
            }

            return anzahlDateienZuUebertragen;
        }

        /// <summary>
        /// Ermitteln der Anzahl der Übertragungsschritte
        /// </summary>
        /// <returns>Anzahl der Anzahl der Übertragungsschritte</returns>
        /// <remarks>für eine verschlüsselte Datei müsen 2 Schritte ausgeführt werden</remarks>
        private int ErmittleAnzahlDerUebertragungsSchritte()
        {
            // For example, 2 checked encrypted-data rows plus pending receipts and status queries
            // give 2 * 2 + 1 + 1 = 6. The extra counts are the values at the time of the call,
            // before anything is sent.
            var anzahlSchritte = 0;
            for (var i = 0; i < listUebertragen.ListCount; i++)
            {
                var rowIndex = i;
                if (GefundeneDateien
                    .Where(gefundeneDatei =>
                        string.Compare(listUebertragen.GetDisplayText(rowIndex, 0), gefundeneDatei.Guid,
                            StringComparison.OrdinalIgnoreCase) == 0).Where(gefundeneDatei => !gefundeneDatei.IgnoriereDatei)
                    .Where(gefundeneDatei => gefundeneDatei.DateiTyp == Konstanten.DateiTypEnum.VerschluesselteDaten)
                    .Any(gefundeneDatei => listUebertragen.GetSelected(i)))
                {
                    anzahlSchritte += 2;
                }
            }

            anzahlSchritte += AnzahlExtraQuittungen > 0 ? 1 : 0;
            anzahlSchritte += AnzahlExtraStatusabfragen > 0 ? 1 : 0;

            return anzahlSchritte;
        }

        /// <summary>
        /// Methode Entschluesseln()
        /// </summary>
        private void Entschluesseln()
        {
            // The same marking rules as in UebertrageDateien apply. Unchecked rows become ignored,
            // and any check error sets code 4 if no code exists yet.
            Cursor.Current = Cursors.WaitCursor;

            // die zu ignorierenden Dateien markieren
            for (var i = 0; i < listEntschluesseln.ListCount; i++)
            {
                foreach (var gefundeneDatei in GefundeneDateien)
                {
                    // Prüfung der Datei ist negativ ausgefallen
                    if (!string.IsNullOrEmpty(gefundeneDatei.PruefFehler) && Environment.ExitCode == 0)
                    {
                        // ist das die erste Datei, dann den Exitcode entsprechend belegen
                        Environment.ExitCode = 4;
                    }

                    // die Datei ist nicht als markiert gewesen, dann nicht weiter beachten
                    if (gefundeneDatei.IgnoriereDatei ||
                        string.Compare(listEntschluesseln.GetDisplayText(i, 0), gefundeneDatei.Guid,
                            StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        continue;
                    }

                    // die Datei wird ignoriert, wenn sie nicht mehr markiert ist
                    gefundeneDatei.IgnoriereDatei = !listEntschluesseln.GetSelected(i);
                }
            }

            // Felder initialisieren
            _anzahlEntschluesseln = 0;
            // The total counts checked rows that match any non-ignored entry, whatever its type.
            // It is also the progress maximum, one step per file.
            _gesamtAnzahlEntschluesseln = ErmittleGesamtAnzahlEntschluesseln();

            // Maximum der Progressbar setzen
            ribbonProgressBar.Maximum = _gesamtAnzahlEntschluesseln;
            ribbonProgressBar.Minimum = 0;
            ribbonProgressBar.Value = 0;
            ribbonProgressBar.Visible = true;
            ribbonLabel.Visible = true;
            DakotaGui.Hauptformular.AktualisiereProgressIndicator((int)ribbonProgressBar.Value, (int)ribbonProgressBar.Maximum, ribbonProgressBar.Visible);

            string fehlerMeldung = null;

            foreach (var gefundeneDatei in GefundeneDateien)
            {
                // Extra-Dateien ausschließen
                if (gefundeneDatei.IgnoriereDatei || gefundeneDatei.DateiTyp != Konstanten.DateiTypEnum.VerschluesselteExtra)
                {
                    // Only encrypted eXTra files are decrypted here.
                    continue;
                }

                // Objekt für die Klasse eXTra
                var extra = new eXTra(FunktionenCore.ProgrammLogger)
                {
                    ZeigeFortschrittsFormularAn = true,
                    FortschrittFormularOwner = this
                };

                var leseExtraReponse = new LeseExtraReponse(FunktionenCore.ProgrammLogger);
                var dateiVersand = new DateiVersand();

                var verarbeiten = new Verarbeiten(extra, leseExtraReponse, dateiVersand);

                var tempGefundeneDatei = gefundeneDatei;

                var rueckgabeWert = verarbeiten.VerOderEntschluessleDatei(ref tempGefundeneDatei, ref fehlerMeldung);
                // A return of 0 means success. The decrypted file is then marked as ignored, and a
                // failed one stays eligible.
                if (rueckgabeWert == 0)
                {
                    // Übertragung der Datei ist in Ordnung, Anzahl der entschlüsselten Dateien um eins erhöhen
                    _anzahlEntschluesseln++;
                }

                // kann die Datei nicht verarbeitet werden, dann wieder entmarkieren
                gefundeneDatei.IgnoriereDatei = rueckgabeWert == 0;

                // Fehlerbehandlung und Rueckgabewert festlegen
                if (Environment.ExitCode == 0)
                {
                    // The first nonzero result becomes the exit code.
                    Environment.ExitCode = rueckgabeWert;
                }

                // die richtige Datei suchen und den Textmarker anpassen
                int spalteEntschluesselungsZeitpunkt;
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.Sv)
                {
                    spalteEntschluesselungsZeitpunkt = 4 + 1;
                }
                else
                {
                    // ReSharper disable once RedundantAssignment
                    spalteEntschluesselungsZeitpunkt = 4 + 1;
                }

                // This loop does not stop at the first match, so every row with this Guid is
                // updated and unchecked.
                for (var i = 0; i < listEntschluesseln.ListCount; i++)
                {
                    if (string.Compare(listEntschluesseln.GetDisplayText(i, 0), gefundeneDatei.Guid,
                            StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        continue;
                    }

                    listEntschluesseln.TopIndex = i;

                    listEntschluesseln.SetSelected(i, false);
                    listEntschluesseln.SetAddItemData(i, spalteEntschluesselungsZeitpunkt, string.IsNullOrEmpty(gefundeneDatei.VerOderEntschluesselungsFehler)
                        ? string.Format(StringHelper.StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", gefundeneDatei.VerschluesselungsZeitpunkt)
                        : gefundeneDatei.VerOderEntschluesselungsFehler);
                }

                // Fortschritt erhöhen
                ribbonProgressBar.Value++;
                // One step per processed file, whether it succeeded or failed.
                listEntschluesseln.Refresh();
            }

            ZaehlerSetzen();

            // Meldung ausgeben
            var meldung = string.Format(StringHelper.StringHelper.FormatProvider, "{0:#,0} von {1:#,0} {2} entschlüsselt!", _anzahlEntschluesseln, _gesamtAnzahlEntschluesseln,
                _gesamtAnzahlEntschluesseln == 1 ? "Datei" : "Dateien");
            MsgBox.Show(this, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Daten entschlüsseln", meldung);

            ribbonProgressBar.Visible = false;
            ribbonLabel.Visible = false;
            DakotaGui.Hauptformular.AktualisiereProgressIndicator((int)ribbonProgressBar.Value, (int)ribbonProgressBar.Maximum, ribbonProgressBar.Visible);

            // der Übertragen-Button wird deaktiviert, wenn alle angegebenen Dateien übertragen wurden
            cmdEntschluesseln.Enabled = !(_anzahlEntschluesseln == _gesamtAnzahlEntschluesseln);

            Cursor.Current = Cursors.Default;

            // Das Formular schließen, wenn alle Dateien verarbeitet wurden
            SchliesseFormularWennAlleDateienVerarbeitetWurden();
        }

        /// <summary>
        /// Methode ErmittleGesamtAnzahlEntschluesseln()
        /// </summary>
        /// <returns></returns>
        private int ErmittleGesamtAnzahlEntschluesseln()
        {
            var anzahlDateienZuEntschluesseln = 0;
            for (var i = 0; i < listEntschluesseln.ListCount; i++)
            {
                if (!listEntschluesseln.GetSelected(i))
                {
                    continue;
                }

                if (GefundeneDateien.Where(gefundeneDatei => !gefundeneDatei.IgnoriereDatei).Any(gefundeneDatei =>
                        string.Compare(listEntschluesseln.GetDisplayText(i, 0), gefundeneDatei.Guid,
                            StringComparison.OrdinalIgnoreCase) == 0))
                {
                    anzahlDateienZuEntschluesseln++;
                }
            }

            return anzahlDateienZuEntschluesseln;
        }

        /// <summary>
        /// Methode SchliesseFormularWennAlleDateienVerarbeitetWurden()
        /// </summary>
        private void SchliesseFormularWennAlleDateienVerarbeitetWurden()
        {
            // die Verarbeiten-Liste durchlaufen
            // An den Stellen setzung der Button-Zustände haben wir gesehen, dass die
            // Verarbeiten-Liste gar nicht durchlaufen werden brauch, da eh alle Dateien
            // zur Kommunikation vorgesehen und markiert waren.
            PruefeMarkierteListenEintraege(listUebertragen);

            // die Entschlüsseln-Liste durchlaufen
            PruefeMarkierteListenEintraege(listEntschluesseln);

            // Wenn keine Dateien mehr markiert sind, das Formular schließen
            if (listEntschluesseln.SelectedIndices.Count == 0 && listUebertragen.SelectedIndices.Count == 0)
            {
                // Rows with errors were unchecked just above, so failed files do not keep the
                // dialog open. It closes once neither list has a checked row.
                Close();
            }
        }

        #endregion Methoden

        /// <summary>
        /// F1 opens the help file at this dialog's context.
        /// </summary>
        private void DatenVerarbeitenForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, (int)HilfeKontext.DatenVerarbeitenFormular);
        }
    }
}
