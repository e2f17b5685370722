using System;
using System.Windows.Forms;
using System.Drawing;

namespace Solratia.dakota.Views
{
    public class KurzprotokollForm : Form
    {
        #region --- Fields ---

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        public C1.Win.C1List.C1List listProtokoll;

        #endregion --- Fields ---

        #region --- Constructors ---
        public KurzprotokollForm()
        {
            //Systemschriftart setzen
            Formular.SystemZeichenSatzSetzen(this);

            //initialisiert die Designeroberfläche
            InitializeComponent();

            //je nach EDIT- oder Kunden-Version Icon anzeigen
            this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Agentur ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
        }
        #endregion --- Constructors --- 

        #region --- Methods ---
        private void listProtokoll_FetchCellStyle(object sender, C1.Win.C1List.FetchCellStyleEventArgs e)
        {
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Agentur && !(e.Col == 4 || e.Col == 6 || e.Col == 8 || e.Col == 11 || e.Col == 13))
            {
                return;
            }
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.TestClient && !(e.Col == 4 || e.Col == 6 || e.Col == 8))
            {
                return;
            }

            //bei beiden Colums ertsmal das ergbniss holen
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Agentur)
            {
                switch (e.Col)
                {
                    case 4: //DAKOTA Server
                        string result = listProtokoll.GetDisplayText(e.Row, 5);

                        //evaluate and assing the color and arrows
                        if (string.Compare(result, Protokoll.ActionResult.Okay.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisOk; }
                        else if (string.Compare(result, Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisFehler; }
                        else if (string.Compare(result, Protokoll.ActionResult.Indifferent.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisEgal; }

                        return;

                    case 6: //Umlaute lokal
                        result = listProtokoll.GetDisplayText(e.Row, 7);

                        //evaluate and assing the color and arrows
                        if (string.Compare(result, Protokoll.ActionResult.Okay.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisOk; }
                        else if (string.Compare(result, Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisFehler; }
                        else if (string.Compare(result, Protokoll.ActionResult.Indifferent.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisEgal; }

                        return;

                    case 8: //Umlaute über Server
                        result = listProtokoll.GetDisplayText(e.Row, 9);
                        //evaluate and assing the color and arrows
                        if (string.Compare(result, Protokoll.ActionResult.Okay.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisOk; }
                        else if (string.Compare(result, Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisFehler; }
                        else if (string.Compare(result, Protokoll.ActionResult.TechnicalError.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisTechnischerFehler; }
                        else if (string.Compare(result, Protokoll.ActionResult.Indifferent.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisEgal; }

                        return;

                    case 11: //Proxy lokal
                        result = listProtokoll.GetDisplayText(e.Row, 12);

                        //evaluate and assing the color and arrows
                        if (string.Compare(result, Protokoll.ActionResult.Okay.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisOk; }
                        else if (string.Compare(result, Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisFehler; }
                        else if (string.Compare(result, Protokoll.ActionResult.Indifferent.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisEgal; }

                        return;

                    case 13: //Proxy über Server
                        result = listProtokoll.GetDisplayText(e.Row, 14);

                        //evaluate and assing the color and arrows
                        if (string.Compare(result, Protokoll.ActionResult.Okay.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisOk; }
                        else if (string.Compare(result, Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisFehler; }
                        else if (string.Compare(result, Protokoll.ActionResult.Indifferent.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisEgal; }

                        return;
                }
            }
            else
            {
                switch (e.Col)
                {
                    //automatisch zugestimmt [Spalte 4,5] grünes Hakerl(Okay) oder roter Balken(Error) oder blaues Quadrät(Indifferent)
                    case 4:
                        string result = listProtokoll.GetDisplayText(e.Row, 5);

                        //evaluate and assing the color and arrows
                        if (string.Compare(result, Protokoll.ActionResult.Okay.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisOk; }
                        else if (string.Compare(result, Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisFehler; }
                        else if (string.Compare(result, Protokoll.ActionResult.Indifferent.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisEgal; }

                        break;

                    //per Server gefiltert [Spalte 6, 7] grünes Hakerl(Okay) oder roter Balken(Error) oder blaues Quadrät(Indifferent)
                    case 6:
                        result = listProtokoll.GetDisplayText(e.Row, 7);

                        //evaluate and assing the color and arrows
                        if (string.Compare(result, Protokoll.ActionResult.Okay.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisOk; }
                        else if (string.Compare(result, Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisFehler; }
                        else if (string.Compare(result, Protokoll.ActionResult.Indifferent.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisEgal; }

                        break;
                    // grünes Hakerl(Okay) oder roter Balken(Error) oder blaues Quadrät(Indifferent)
                    case 8:
                        result = listProtokoll.GetDisplayText(e.Row, 9);

                        //evaluate and assing the color and arrows
                        if (string.Compare(result, Protokoll.ActionResult.Okay.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisOk; }
                        else if (string.Compare(result, Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisFehler; }
                        else if (string.Compare(result, Protokoll.ActionResult.Indifferent.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                        { e.CellStyle.ForegroundImage = Properties.Resources.ergebnisEgal; }

                        break;
                }
            }
        }

        private void listProtokoll_FetchRowStyle(object sender, C1.Win.C1List.FetchRowStyleEventArgs e)
        {
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Agentur)
            {
                if (string.Compare(listProtokoll.GetDisplayText(e.Row, 5), Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(listProtokoll.GetDisplayText(e.Row, 7), Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(listProtokoll.GetDisplayText(e.Row, 9), Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(listProtokoll.GetDisplayText(e.Row, 9), Protokoll.ActionResult.TechnicalError.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(listProtokoll.GetDisplayText(e.Row, 12), Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(listProtokoll.GetDisplayText(e.Row, 14), Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    e.CellStyle.ForeColor = System.Drawing.Color.IndianRed;
                }
                else
                {
                    e.CellStyle.ForeColor = Color.Black;
                }
            }
            else
            {
                if (string.Compare(listProtokoll.GetDisplayText(e.Row, 5), Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(listProtokoll.GetDisplayText(e.Row, 7), Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(listProtokoll.GetDisplayText(e.Row, 9), Protokoll.ActionResult.Error.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    e.CellStyle.ForeColor = System.Drawing.Color.IndianRed;
                }
                else
                {
                    e.CellStyle.ForeColor = Color.Black;
                }
            }
        }

        private void KurzprotokollForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1110);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion --- Methods ---

        #region --- Windows Form Designer generated code ---

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KurzprotokollForm));
            listProtokoll = new C1.Win.C1List.C1List();
            ((System.ComponentModel.ISupportInitialize)(listProtokoll)).BeginInit();
            SuspendLayout();
            // 
            // listProtokoll
            // 
            listProtokoll.AddItemSeparator = ';';
            listProtokoll.AllowColMove = false;
            listProtokoll.AllowSort = false;
            listProtokoll.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            listProtokoll.Caption = "";
            listProtokoll.CellTips = C1.Win.C1List.CellTipEnum.Floating;
            listProtokoll.ColumnCaptionHeight = 20;
            listProtokoll.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
            listProtokoll.DeadAreaBackColor = Color.White;
            listProtokoll.Dock = DockStyle.Fill;
            listProtokoll.Images.Add((Image)(resources.GetObject("listProtokoll.Images")));
            listProtokoll.Location = new Point(0, 0);
            listProtokoll.MatchEntryTimeout = 2000L;
            listProtokoll.Name = "listProtokoll";
            listProtokoll.PreviewInfo.Location = new Point(0, 0);
            listProtokoll.PreviewInfo.Size = new Size(0, 0);
            listProtokoll.PreviewInfo.ZoomFactor = 75D;
            listProtokoll.PrintInfo.PageSettings = (System.Drawing.Printing.PageSettings)(resources.GetObject("listProtokoll.PrintInfo.PageSettings"));
            listProtokoll.RowSubDividerColor = Color.DarkGray;
            listProtokoll.SelectionMode = C1.Win.C1List.SelectionModeEnum.MultiExtended;
            listProtokoll.ShowHeaderCheckBox = false;
            listProtokoll.Size = new Size(665, 298);
            listProtokoll.SpringMode = true;
            listProtokoll.TabIndex = 39;
            listProtokoll.Text = "c1List1";
            listProtokoll.FetchRowStyle += new C1.Win.C1List.FetchRowStyleEventHandler(listProtokoll_FetchRowStyle);
            listProtokoll.FetchCellStyle += new C1.Win.C1List.FetchCellStyleEventHandler(listProtokoll_FetchCellStyle);
            listProtokoll.PropBag = (string)(resources.GetString("listProtokoll.PropBag"));
            // 
            // KurzprotokollForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(665, 298);
            Controls.Add(listProtokoll);
            Name = "KurzprotokollForm";
            Text = "Kurzprotokoll";
            HelpRequested += new HelpEventHandler(KurzprotokollForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(listProtokoll)).EndInit();
            ResumeLayout(false);

        }
        #endregion --- Windows Form Designer generated code --
    }
}
