/*
 * Result-file list form whose public grid and three-state check box are filled and read by its
 * owner. It adds only view behaviour: F1 help, a hand cursor over column 2 of data rows, and
 * keeping chkAlle over the header cell of column 3 each time that cell is painted.
 */
namespace SOLRATIA.dakota.DakotaGui.Views
{
    using C1.Win.FlexGrid;
    using SOLRATIA.dakota.DakotaGui.Core;
    using SOLRATIA.dakota.Drucken;
    using SOLRATIA.dakota.FunktionenCore;
    using SOLRATIA.dakota.Helper;
    using SOLRATIA.dakota.Variante;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Die Form ErgebnisDateienForm
    /// </summary>
    public partial class ErgebnisDateienForm : Form
    {
        #region Erstellung und Zerstörung

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ErgebnisDateienForm"/>-Klasse.
        /// </summary>
        /// <param name="formularHelper"><see cref="FormularHelper"/></param>
        /// <param name="variante">Die Instanz <see cref="Variante"/>.</param>
        public ErgebnisDateienForm(FormularHelper formularHelper, Variante variante)
        {
            ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
            ArgumentNullException.ThrowIfNull(variante, nameof(variante));

            FormularHelper = formularHelper;
            InitializeComponent();
            FormularHelper.SystemZeichenSatzSetzen(this);
            this.SetVarianteIcon(variante);
        }

        #endregion

        #region Eigenschaften

        private FormularHelper FormularHelper { get; }

        #endregion

        #region Methoden

        /// <inheritdoc cref="Control.Dispose(bool)"/>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        [Browsable(false)]
        private void ErgebnisDateienForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            FormularHelper.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1150);
        }

        [Browsable(false)]
        private void listEintraege_MouseEnterCell(object sender, RowColEventArgs e)
        {
            // Row 0 is the header row. Entering it leaves the cursor as it was, so a hand shown
            // over column 2 changes back only when another data cell is entered.
            if (e.Row != 0)
            {
                listEintraege.Cursor = e.Col == 2 ? Cursors.Hand : Cursors.Default;
            }
        }

        [Browsable(false)]
        private void listEintraege_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row == 0 && e.Col == 3)
            {
                // Cell bounds are relative to the grid, so the code adds the grid's own position
                // plus an inset of 3 and 6 pixels. With the grid at (3, 3) and the header cell at
                // left 565, top 0, the box lands at (571, 9). Because this runs while the grid
                // paints, the box moves when the header cell is redrawn somewhere else.
                chkAlle.Left = listEintraege.Left + e.Bounds.Left + 3;
                chkAlle.Top = listEintraege.Top + e.Bounds.Top + 6;
            }
        }

        #endregion
    }
}
