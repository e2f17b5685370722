	using System.Windows.Forms;
	using SOLRATIA.dakota.Helper;

	namespace SOLRATIA.dakota.DakotaGui.Views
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
			public SendearchivForm(FormularHelper formularHelper, Variante.Variante variante)
			{
				Formular = formularHelper;
				// Runs before InitializeComponent, so it acts on the form before lblInfo exists.
				Formular.SystemZeichenSatzSetzen(this);
				InitializeComponent();

				//----- Anwendungsicon
				this.SetVarianteIcon(variante);
			}

			private FormularHelper Formular { get; }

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
