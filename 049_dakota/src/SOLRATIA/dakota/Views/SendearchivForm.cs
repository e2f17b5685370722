	using System.Windows.Forms;
	using Solratia.dakota.FunktionenCore;
	using Solratia.dakota.Properties;
	using Solratia.dakota.Variante;

	namespace Solratia.dakota.Views
	{
		/// <summary>
		/// Dialog für die Anzeige von Things.
		/// </summary>
		public partial class SendearchivForm : Form
		{
			#region Konstruktion

			/// <summary>
			/// Erzeugt eine Instanz von <see cref="T:SendearchivForm"/>
			/// </summary>
			public SendearchivForm()
			{
				// Runs before InitializeComponent, so it acts on the form before lblInfo exists.
				Formular.SystemZeichenSatzSetzen(this);
				InitializeComponent();

				//----- Anwendungsicon
				Icon = Solratia.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? Resources.solratia_ag_icon : Resources.solratia_le_icon;
			}

			#endregion

			#region Ereignisse

			/// <summary>
			/// F1 opens the shared help file at this dialog's own topic number.
			/// </summary>
			private void SendearchivForm_HelpRequested(object sender, HelpEventArgs hlpevent)
			{
				Formular.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1155);
			}

			#endregion
		}
	}
