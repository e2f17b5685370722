/*
 * Start page of the application. The constructor applies the system font setup, builds the
 * controls and picks the window icon by variant. When first shown, the form fills labels for the
 * active certificate, the last master-data update, a new-data hint taken from the last server
 * response, and the last successful server connection. The buttons, the logo and the certificate
 * link route their actions to DakotaGui, and each paint draws a gray vertical line right of the
 * logo column.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solratia.dakota.Variante;
using Solratia.StammdatenServer;

namespace Solratia.dakota.Views
{
    public partial class StartseiteForm : Form
    {
        public StartseiteForm()
        {
            Formular.SystemZeichenSatzSetzen(this);
            InitializeComponent();

            this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.SOLRATIADak_Agentur ?
                Properties.Resources.solratia_ag_icon :
                Properties.Resources.solratia_le_icon;
        }

        private void StartseiteForm_Paint(object sender, PaintEventArgs e)
        {
            // x is the logo's right edge plus its left margin again, so the gap mirrors the
            // margin: Left 12 and Width 100 give x = 124. The line runs the full form height.
            this.DrawLShapeLine(e.Graphics, (this.picSolratia.Left + this.picSolratia.Width) + this.picSolratia.Left, 0, 1, this.Height);
        }

        private void DrawLShapeLine(Graphics g, int intMarginLeft, int intMarginTop, int intWidth, int intHeight)
        {
            Pen myPen = new Pen(Color.Gray);
            myPen.Width = 1f;

            int x = intMarginLeft;
            int y = intMarginTop;
            int width = intWidth;  // horizontal direction from the x
            int height = intHeight; // vertical direction from the y

            // Goes down from (x, y) to (x, y + height), then right by width. With width 1 this
            // adds only a one-pixel foot to a vertical line.
            Point[] points = {new Point(x, y),
                              new Point(x, height + y),
                              new Point(x + width, y + height)};
            g.DrawLines(myPen, points);
        }

        private void cmdVerarbeiten_Click(object sender, EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.DatenVerarbeiten);
        }

        private void cmdBeenden_Click(object sender, EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.Beenden);
        }

        private void picSolratia_Click(object sender, EventArgs e)
        {
            DakotaGui.MenueSteuerung(MenueSelection.ProgrammInformation);
        }

        private void StartseiteForm_Shown(object sender, EventArgs e)
        {
            this.lblAktivesZertifikat.Text = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Bezeichnung;

            // A null timestamp means no update has run yet; otherwise only the date part is shown.
            if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm == null)
            {
                this.lblLetztesStammdatenUpdate.Text = "Stammdatenupdate wurde noch nie ausgeführt!";
            }
            else
            {
                this.lblLetztesStammdatenUpdate.Text = string.Format(DakotaConstant.FormatProvider,
                    "Stammdatenupdate zuletzt ausgeführt am: {0:dd.MM.yyyy}",
                    FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenupdateZuletztAusgefuehrtAm);
            }

            // Hidden first, and shown only when a server response exists and reports UpdateOnline,
            // so a missing response keeps it hidden.
            lblHinweisNeueStammdaten.Visible = false;
            if (FunktionenCore.StammdatenServerResponse != null && FunktionenCore.StammdatenServerResponse.UpdatePruefung == UpdateResult.UpdateOnline)
            {
                lblHinweisNeueStammdaten.Visible = true;
                lblHinweisNeueStammdaten.Text = "<b>Auf dem Stammdaten-Server sind neue Stammdaten verfügbar!</b>";
            }

            lblInfoStammdatenServer.Visible = false;
            // A fresh StammdatenServerAnbindung is created only to read the last successful
            // connection time; the label stays hidden when that is null.
            StammdatenServerAnbindung sda = new StammdatenServerAnbindung();
            if (sda.LetzterErfolgreicherVerbindungsVersuch != null)
            {
                lblInfoStammdatenServer.Visible = true;
                lblInfoStammdatenServer.Text = string.Format(DakotaConstant.FormatProvider,
                    "Letzte erfolgreiche Verbindung mit dem Stammdaten-Server am: {0:dd.MM.yyyy}", sda.LetzterErfolgreicherVerbindungsVersuch);
            }

            // Runs only after all labels on this page have been filled.
            DakotaGui.ZeigeHinweiseAn();
        }

        private void lblAktivesZertifikat_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string strZertifikatsBezeichnung;
            // The label changes only when the certificate dialog returns OK, using the name it
            // hands back through the out parameter.
            if (DakotaGui.ZertifikateVerwalten.ZeigeEinzelnesZertifikatAn(this, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat,
                out strZertifikatsBezeichnung) == DialogResult.OK)
            {
                this.lblAktivesZertifikat.Text = strZertifikatsBezeichnung;
            }
        }

        private void StartseiteForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the help file at the fixed topic number used for this form.
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1100);
        }
    }
}
