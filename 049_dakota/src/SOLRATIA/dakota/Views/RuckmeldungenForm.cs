	/*
	 * Lists entries in a grid and places a separate three-state checkbox over the header cell of
	 * column 4. The checkbox is repositioned each time that header cell is drawn, so it stays
	 * aligned with the column. In data rows, column 3 shows a hand cursor, and a help request
	 * opens a fixed help topic.
	 */
	using System.Windows.Forms;
	using C1.Win.C1FlexGrid;
	using SOLRATIA.dakota.Helper;

	namespace SOLRATIA.dakota.DakotaGui.Views
	{
		/// <summary>
		/// Dialog für die Anzeige der Things.
		/// </summary>
		public partial class RuckmeldungenForm : Form
		{
			#region Konstruktion

			/// <summary>
			/// Erzeugt eine Instanz von <see cref="T:RuckmeldungenForm"/>
			/// </summary>
			public RuckmeldungenForm(FormularHelper formularHelper, Variante.Variante variante)
			{
				Formular = formularHelper;
				Formular.SystemZeichenSatzSetzen(this);
				InitializeComponent();

				//----- Anwendungsicon
				this.SetVarianteIcon(variante);
			}

			private FormularHelper Formular { get; }

			#endregion

			#region Ereignisse

			private void listEintraege_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
			{
				//----- nur in Überschrift
				if (e.Row != 0)
				{
					return;
				}

				//----- CheckBox im Überschriftfeld platzieren
				if (e.Col == 4)
				{
					// Cell bounds are relative to the grid, so the grid's position is added to get
					// form coordinates; with the grid at (3,3) and a cell left edge of 600, Left
					// becomes 606.
					this.chkAlle.Left = this.listEintraege.Left + e.Bounds.Left + 3;
					this.chkAlle.Top = this.listEintraege.Top + e.Bounds.Top + 6;
				}
			}


			private void listEintraege_MouseEnterCell(object sender, RowColEventArgs e)
			{
				if (e.Row == 0)
				{
					return;
				}
				listEintraege.Cursor = e.Col == 3 ? Cursors.Hand : Cursors.Default;
			}

			private void RuckmeldungenForm_HelpRequested(object sender, HelpEventArgs hlpevent)
			{
				Formular.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1140);
			}

			#endregion
		}
	}
