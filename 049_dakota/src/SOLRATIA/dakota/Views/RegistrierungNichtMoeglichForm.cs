	using System.Windows.Forms;
	using Solratia.dakota.FunktionenCore;
	using Solratia.dakota.Properties;
	using Solratia.dakota.Variante;

	namespace Solratia.dakota.Views
	{
		/// <summary>Dialog für die Anzeige, dass keine Registrierung möglich ist.</summary>
		public partial class RegistrierungNichtMoeglichForm : Form
		{
			#region Konstruktion

			/// <summary>Erzeugt eine Instanz von <see cref="T:RegistrierungNichtMoeglichForm"/></summary>
			public RegistrierungNichtMoeglichForm()
			{
				// Called before InitializeComponent, so it applies to the form before the designer
				// creates the info label and buttons.
				Formular.SystemZeichenSatzSetzen(this);

				InitializeComponent();

				//----- Anwendungsicon
				Icon = Solratia.dakota.FunktionenCore.FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.AG ? Resources.solratia_ag_icon : Resources.solratia_le_icon;
			}

			#endregion
		}
	}
