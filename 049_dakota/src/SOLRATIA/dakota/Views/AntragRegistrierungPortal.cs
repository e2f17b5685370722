	/*
	 * Shows a header and a rich-text label whose embedded links are passed to Process.Start when
	 * clicked; any failure there is reported in a warning dialog instead of being thrown. Once the
	 * form is displayed, keyboard focus moves to the link label, and a help request opens the
	 * program's help file at a fixed topic. The window icon is chosen from the program variant at
	 * construction.
	 */
	using System;
	using System.Diagnostics;
	using System.Windows.Forms;
	using C1.Win.C1SuperTooltip;
	using C1.Win.C1Win7Pack;
	using Solratia.dakota.FunktionenCore;
	using Solratia.dakota.Konstanten;
	using Solratia.dakota.Properties;
	using Solratia.dakota.Variante;

	namespace Solratia.dakota.Views
	{
		/// <summary>
		/// Dialog für die Anzeige der Things.
		/// </summary>
		public partial class AntragRegistrierungPortal : Form
		{
			#region Eigenschaften

			public bool DialogModus
			{
				private get; set;
			}

			#endregion

			#region Konstruktion

			/// <summary>Erzeugt eine Instanz von <see cref="AntragRegistrierungPortal"/></summary>
			public AntragRegistrierungPortal ()
			{
				Formular.SystemZeichenSatzSetzen(this);
				InitializeComponent();

				//----- Anwendungsicon
				this.Icon = FunktionenCore.FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? Resources.solratia_ag_icon : Resources.solratia_le_icon;
			}

			#endregion

			#region Ereignisse

			private void AntragRegistrierungPortal_Shown(object sender, EventArgs e)
			{
				// Shown runs after the form is first displayed, so focusing here reaches the link
				// label even though the header has the lower tab index.
				this.portalLink.Select();
				this.portalLink.Focus();
			}

			private void portalLink_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
			{
				try
				{
					// The link's target from the label markup is started as given; whatever
					// exception this throws is caught below.
					Process.Start(e.HRef);
				}
				catch (Exception ex)
				{
					// The exception text is used both as the main message and as the detail text
					// of the dialog.
					var message = string.Format(DakotaConstant.FormatProvider, @"Die Aktion kann nicht gestartet werden! {0}", ex.Message);
					MsgBox.Show(this, message, FunktionenCore.FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, @"Aktion ausführen", message);
				}
			}

			private void AntragRegistrierungPortal_HelpRequested(object sender, HelpEventArgs hlpevent)
			{
				Formular.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1006);
			}

			#endregion
		}
	}
