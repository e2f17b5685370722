	using System.Windows.Forms;
	using SOLRATIA.dakota.Helper;

	namespace SOLRATIA.dakota.DakotaGui.Views
	{
		/// <summary>Dialog für die Anzeige, dass keine Registrierung möglich ist.</summary>
		public partial class RegistrierungNichtMoeglichForm : Form
		{
			#region Konstruktion

			/// <summary>Erzeugt eine Instanz von <see cref="T:RegistrierungNichtMoeglichForm"/></summary>
			public RegistrierungNichtMoeglichForm(FormularHelper formularHelper, Variante.Variante variante)
			{
				Formular = formularHelper;
				// Called before InitializeComponent, so it applies to the form before the designer
				// creates the info label and buttons.
				Formular.SystemZeichenSatzSetzen(this);

				InitializeComponent();

				//----- Anwendungsicon
				this.SetVarianteIcon(variante);
			}

			private FormularHelper Formular { get; }

			#endregion
		}
	}
