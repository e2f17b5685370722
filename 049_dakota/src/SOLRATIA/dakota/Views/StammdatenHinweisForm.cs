	using System;
	using System.Media;
	using System.Windows.Forms;
	using Solratia.dakota.FunktionenCore;
	using Solratia.dakota.Properties;
	using Solratia.dakota.Variante;

	namespace Solratia.dakota.Views
	{
		/// <summary>
		/// Bildschirmanzeige, ob die Stammdaten aktualisiert sollen.
		/// </summary>
		public partial class StammdatenHinweisForm : Form
		{
			#region Konstruktion

			/// <summary>
			/// Erzeugt eine Instanz von <see cref="StammdatenHinweisForm "/>
			/// </summary>
			public StammdatenHinweisForm()
			{
				Formular.SystemZeichenSatzSetzen(this);

				InitializeComponent();

				//----- Anwendungsicon
				Icon = Solratia.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? Resources.solratia_ag_icon : Resources.solratia_le_icon;
			}

			#endregion


			#region Ereignisse

			/// <summary>Rückmeldung: Ja, Formular aktualisieren</summary>
			private void cmdJa_Click(Object sender, EventArgs e)
			{
				// The caller tells the three answers apart only by the designer's DialogResult
				// values: Yes, No, and OK for settings. These handlers add no other state.
				Close();
			}

			/// <summary>Rückmeldung: Nein</summary>
			private void cmdNein_Click(Object sender, EventArgs e)
			{
				Close();
			}

			/// <summary>Rückmeldung: Einstellungen</summary>
			private void cmdEinstellungen_Click(object sender, EventArgs e)
			{
				Close();
			}

			/// <summary>
			/// Anzeige des Hinweises überschrift, Sound.
			/// </summary>
			private void StammdatenHinweisForm_Shown(object sender, EventArgs e)
			{
				// This replaces the designer's placeholder title with the program title. The sound
				// plays once the window is actually visible.
				this.Text = Solratia.dakota.FunktionenCore.FunktionenCore.ProgrammTitel;
				SystemSounds.Asterisk.Play();
			}

			#endregion

		}
	}
