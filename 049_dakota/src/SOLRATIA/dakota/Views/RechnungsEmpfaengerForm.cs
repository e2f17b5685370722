using System;
using System.Windows.Forms;
using Solratia.dakota.Properties;
using Solratia.dakota.Variante;

namespace Solratia.dakota.Views
{
  /// <summary>
  /// Rechnungsempfänger für Zertifikat erfassen
  /// </summary>
  public partial class RechnungsEmpfaengerForm : Form
  {
    /// <summary>
    /// Erstelle eine neue Instanz der RechnungsEmpfaengerForm
    /// </summary>
    public RechnungsEmpfaengerForm( )
    {
      //
      // Systemzeichensatz setzen
      //
      Formular.SystemZeichenSatzSetzen( this );
      //
      // Erforderlich für die Windows Form-Designerunterstützung
      //
      InitializeComponent( );
      //
      // Icon
      //
      this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaAG ?
        Resources.solratia_ag_icon :
        Resources.solratia_le_icon;
      //
      // Texteingabe-Felder
      //
      txtInstitution.MaxLength = 80;
      // MaxLength limits typing and pasting only. Text assigned in code can be longer, and IsValid
      // still has to check it.
      txtStrasse.MaxLength     = 50;
      txtHausNummer.MaxLength  = 10;
      txtPostfach.MaxLength    = 10;
      // The country field takes at most 3 characters.
      txtLand.MaxLength        = 3;
      txtPLZ.MaxLength         = 10;
      txtOrt.MaxLength         = 40;
    }
    /// <summary>
    /// Die Infomeldung
    /// </summary>
    private string info;
    /// <summary>
    /// Das zu prüfende Feld
    /// </summary>
    private Ostc.FieldType pruefFeld;

    /// <summary>
    /// Form load
    /// </summary>
    private void RechnungsEmpfaengerForm_Load( object sender, EventArgs e )
    {
      //
      // Institution
      //
      txtInstitution.GotFocus += new EventHandler( delegate { Formular.SelectText( txtInstitution, true ); } );
      // Only the firm and the two name fields filter keys. All other fields accept any character
      // and rely on IsValid.
      txtInstitution.KeyPress += new KeyPressEventHandler( KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus );
      //
      // Straße
      //
      txtStrasse.GotFocus += new EventHandler( delegate { Formular.SelectText( txtStrasse, true ); } );
      //
      // Hausnummer
      //
      txtHausNummer.GotFocus += new EventHandler( delegate { Formular.SelectText( txtHausNummer, true ); } );
      //
      // Postfach
      //
      txtPostfach.GotFocus += new EventHandler( delegate { Formular.SelectText( txtPostfach, true ); } );
      //
      // Land
      //
      txtLand.GotFocus += new EventHandler( delegate { Formular.SelectText( txtLand, true ); } );
      //
      // PLZ
      //
      txtPLZ.GotFocus += new EventHandler( delegate { Formular.SelectText( txtPLZ, true ); } );
      //
      // Ort
      //
      txtOrt.GotFocus += new EventHandler( delegate { Formular.SelectText( txtOrt, true ); } );
      //
      // Institution
      //
      txtInstitution.TextChanged += new EventHandler( delegate { Formular.ErsetzeUmlaute( txtInstitution ); } );
      //
      // Vorname
      //
      txtVorname.GotFocus += new EventHandler( delegate { Formular.SelectText( txtVorname, true ); } );
      // Unlike the firm field, the name fields reject digits.
      txtVorname.KeyPress += new KeyPressEventHandler( KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern );
      //
      // Nachname
      //
      txtNachname.GotFocus += new EventHandler( delegate { Formular.SelectText( txtNachname, true ); } );
      txtNachname.KeyPress += new KeyPressEventHandler( KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern );
      //
      // Vorname
      //
      txtVorname.TextChanged += new EventHandler( delegate { Formular.ErsetzeUmlaute( txtVorname ); } );
      //
      // Nachname
      //
      txtNachname.TextChanged += new EventHandler( delegate { Formular.ErsetzeUmlaute( txtNachname ); } );
    }

    /// <summary>
    /// Institution: KeyPress
    /// </summary>
    private void KeyPressNurBuchstabenZiffernSlashLeerzeichenMinus( object sender, KeyPressEventArgs e )
    {
      // This runs before the character filter. If it marks the key as handled, the filter and the
      // hint are skipped for that key.
      Formular.ErsetzeUmlaute( sender, e );
      if( e.Handled )
      {
        return;
      }
      // The handlers are attached only to text boxes, so the cast holds.
      Control c = (Control)sender;
      Formular.NurBuchstabenZiffernSlashLeerzeichenMinus( sender, e );
      // The hint appears next to the field that raised the key press and closes after 1500 ms.
      if( e.Handled )
      toolTip.Show( "Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine +
          String.Format( DakotaConstant.FormatProvider, "Es sind nur die Zeichen {0} zugelassen!", "\"A\"-\"Z\", \"a\"-\"z\", \"0\"-\"9\", \"/\", Leerzeichen und \"-\"" ),
          c,
          1500 );
    }

    /// <summary>
    /// Vorname, Nachname: KeyPress
    /// </summary>
    private void KeyPressNurBuchstabenSlashLeerzeichenMinusKeinZiffern( object sender, KeyPressEventArgs e )
    {
      // This runs before the character filter. If it marks the key as handled, the filter and the
      // hint are skipped for that key.
      Formular.ErsetzeUmlaute( sender, e );
      if( e.Handled )
      {
        return;
      }
      Control c = (Control)sender;
      Formular.NurBuchstabenSlashLeerzeichenMinusKeinZiffern( sender, e );
      // Same hint as for the firm field, but the listed characters leave out digits.
      if( e.Handled )
      toolTip.Show( "Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine +
          String.Format( DakotaConstant.FormatProvider, "Es sind nur die Zeichen {0} zugelassen!", "\"A\"-\"Z\", \"a\"-\"z\", \"/\", Leerzeichen und \"-\"" ),
          c,
          1500 );
    }

    /// <summary>
    /// Shown
    /// </summary>
    private void RechnungsEmpfaengerForm_Shown( object sender, EventArgs e )
    {
      //
      // Titel setzen
      //
      Text = FunktionenCore.ProgrammTitel + " - Rechnungsempfänger für Zertifikat erfassen";
      //
      // Erstes Feld aktivieren
      //
      Formular.SelectFirstEnabledControl( this );
      //
      // Wenn vorab ein Prüffehler gesetzt wurde
      //
      if( ShowErrorOnShown )
      {
        // This runs after the first field is selected, so focus ends on the field named by
        // HasError instead of the first field.
        ShowError( info, pruefFeld );
      }
    }

    /// <summary>
    /// Click auf OK
    /// </summary>
    private void cmdOk_Click( object sender, EventArgs e )
    {
      Formular.TextBoxTrim( this );

      //
      // Prüft die eingebeben Daten
      //
      if( !PruefeDaten() )
      {
        // The dialog stays open with its result unchanged, and focus is already on the faulty
        // field.
        return;
      }

      //
      // Schließe das Fenster
      // 
      this.Close();

      //
      // Fensterergebnis setzen
      //
      this.DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Prüft die vom Benutzer eingegebenen Daten.
    /// Wird beim Klick auf "OK" gerufen.
    /// </summary>
    /// <returns>True wenn die Daten eine syntaktische und logische Prüfung 
    /// gemäß den Vorgaben der SOLRATIA erfolgreich passieren.</returns> 
    private bool PruefeDaten()
    {
      //
      // Eigabe trimmen
      //
      Formular.TextBoxTrim( this );

      //
      // Erstelle ein neues RechnungsadresseDaten mit den eingegebenen Daten
      //
      Ostc.Rechnungsadresse daten = new Ostc.Rechnungsadresse()
      {
        Vorname = txtVorname.Text,
        Nachname = txtNachname.Text,
        Firma = txtInstitution.Text,
        Strasse = txtStrasse.Text,
        Hausnummer = txtHausNummer.Text,
        Postfach = txtPostfach.Text,
        Laenderkennzeichen = txtLand.Text,
        Postleitzahl = txtPLZ.Text,
        Ort = txtOrt.Text,
      };

      //
      // Prüfe die eingebebenen Daten mittels Service
      //
      Ostc.FieldType pruefFeld;
      // These locals hide the fields of the same name, so a check on OK never changes the values
      // stored by HasError.
      string info;
      // The record is validated against itself. On failure, pruefFeld names the field to focus and
      // info holds the text shown to the user.
      if( !daten.IsValid( daten, out pruefFeld, out info ) )
      {
        // 
        // Falscher Status aktiv -> zeige Synatax- oder Plausi-Fehler
        //
        ShowError( info, pruefFeld );
        //
        // Prüfung ist nicht korrekt
        //
        return false;
      }
      //
      // Anderfalls ist die Prüfung korret
      //
      return true;
    }

    /// <summary>
    /// Zeigt den Prüffehler an und setzt den Fokus auf das betroffene Feld.
    /// </summary>
    private void ShowError( string info, Ostc.FieldType pruefFeld )
    {
      // The message is modal, so focus moves only after the user closes it.
      MsgBox.Show( this,
        MessageBoxIcon.Asterisk,
        info,
        FunktionenCore.ProgrammTitel,
        C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
        "Eingabe prüfen",
        info
        );
      // A field type with no case here leaves focus where it was after the message.
      switch( pruefFeld )
      {
        case Ostc.FieldType.Vorname:
          txtVorname.Select();
          break;
        case Ostc.FieldType.Nachname:
          txtNachname.Select();
          break;
        case Ostc.FieldType.Firma:
          txtInstitution.Select();
          break;
        case Ostc.FieldType.Strasse:
          txtStrasse.Select();
          break;
        case Ostc.FieldType.Hausnummer:
          txtHausNummer.Select();
          break;
        case Ostc.FieldType.Postfach:
          txtPostfach.Select();
          break;
        case Ostc.FieldType.Laenderkennzeichen:
          txtLand.Select();
          break;
        case Ostc.FieldType.Postleitzahl:
          txtPLZ.Select();
          break;
        case Ostc.FieldType.Ort:
          txtOrt.Select();
          break;
      }
    }

    /// <summary>
    /// F1 gedrückt
    /// </summary>
    private void RechnungsEmpfaengerForm_HelpRequested( object sender, HelpEventArgs hlpevent )
    {
      //
      // Zeige Hilfe
      //
      Formular.HilfeAnzeigen( this, FunktionenCore.Hilfedatei, 1200 );
    }

    #region Click Eingabefelder
    /// <summary>
    /// Löschen von Felder
    /// </summary>
    private void cmdLoeschen_Click( object sender, EventArgs e )
    {
      //
      // Gefahrfrage
      //
      string txt = "Wollen Sie die Eingabefelder wirklich löschen?";
      // The second button is the default, so pressing Enter answers No. Only a No answer leaves
      // the fields as they are.
      if( MsgBox.Show(
            this,
            MessageBoxIcon.Question,
            txt,
            FunktionenCore.ProgrammTitel,
            C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information,
            "Eingabefelder löschen",
            txt,
            MessageBoxButtons.YesNo,
            MessageBoxDefaultButton.Button2 )
         == DialogResult.No )
      {
        return;
      }

      // Löscht die Informationen
      txtVorname.Text = String.Empty;
      // Setting Text raises TextChanged, so the name and firm handlers also run on the emptied
      // text.
      txtNachname.Text = String.Empty;
      txtInstitution.Text = String.Empty;
      txtStrasse.Text = String.Empty;
      txtHausNummer.Text = String.Empty;
      txtPostfach.Text = String.Empty;
      txtLand.Text = String.Empty;
      txtPLZ.Text = String.Empty;
      txtOrt.Text = String.Empty;
    }
    #endregion

    #region Prufung im Service
    /// <summary>
    /// Gibt an, ob die Form beim Shown einen Pruefnungsfehler zurückgegeben hat
    /// </summary>
    public Boolean ShowErrorOnShown { get; private set; }

    /// <summary>
    /// Setzt im Falle einer Fehlnachricht
    /// </summary>
    internal void HasError( string info, Ostc.FieldType pruefFeld )
    {
      // Shown reads these values, so this must be called before the dialog is shown to take
      // effect.
      this.ShowErrorOnShown = true;
      this.info            = info;
      this.pruefFeld       = pruefFeld;
    }
    #endregion
  }
}
