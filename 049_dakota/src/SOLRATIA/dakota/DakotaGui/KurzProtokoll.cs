/*
 * Shows the delivery short log in the main window and handles its list actions. Anzeigen first
 * creates a Protokoll reader for the active certificate's directory and loads its entries into
 * ProtokollEintraege. It then sets up the list columns for the AG or LE variant, sorts and fills
 * the list, and wires filter controls, list, ribbon and context-menu events through SetHandler.
 * Filtering, column clicks, deletion and resending change the shared entry list, sort state or
 * filter flags, and each path ends in FuelleKurzprotokollListe, which rebuilds every row from
 * ProtokollEintraege. Almost every handler needs Gui and KurzprotokollFormular set by Anzeigen and
 * throws InvalidOperationException if either is missing.
 */
namespace SOLRATIA.dakota.DakotaGui
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Security;
	using System.Text;
	using System.Windows.Forms;
	using SOLRATIA.dakota.Datentypen;
	using SOLRATIA.dakota.Datentypen.Enumeration;
	using SOLRATIA.dakota.Drucken;
	using SOLRATIA.dakota.DakotaGui.Controls;
	using SOLRATIA.dakota.DakotaGui.Views;
	using SOLRATIA.dakota.Extensions;
	using SOLRATIA.dakota.FunktionenCore;
	using SOLRATIA.dakota.Helper;
	using SOLRATIA.dakota.Konfiguration;
	using SOLRATIA.dakota.Konstanten;
	using SOLRATIA.dakota.ProgArg;
	using SOLRATIA.dakota.Protokoll;
	using SOLRATIA.dakota.Stammdaten;
	using SOLRATIA.dakota.Variante;
	using C1.Win.List;
	using C1.Win.Ribbon;
	using C1.Win.SuperTooltip;
	using C1.Win.Input;
	using Microsoft.Extensions.Logging;
	using SortOrder = SOLRATIA.dakota.Protokoll.SortOrder;

	/// <summary>
	/// Das Kurzprotokoll
	/// </summary>
	public class KurzProtokoll
	{
		/// <summary>
		/// Maps a control and event name to the typed delegate SetHandler last attached there. When
		/// Anzeigen runs again, SetHandler finds the earlier delegate here and removes it before
		/// adding the new one. Without this map, each reopening would stack one more handler, and
		/// one click would run the same action several times.
		/// </summary>
		private readonly Dictionary<(object Target, string Event), Delegate> _eventHandlers = new();
		/// <summary>
		/// Semicolon-separated column titles for the AG variant, 16 in all. Their order must match
		/// ColumnsAg and the field order of ErzeugeProtokollZeile. AddItemTitles creates the list
		/// columns from this string, and PruefeSpaltenanzahl compares each row's field count
		/// against it.
		/// </summary>
		private const string UeberschriftProtokollAg = "Id;Datei;Kasse;Dateifolgenummer;Prüfen;PruefenInfo;Ver-/Entschlüsseln;VerEntschluesselnInfo;Übertragen/Empfangen;UebertragenEmpfangenInfo;Versandart;Verarbeitungsbestätigung;VerarbeitungsbestaetigungInfo;Löschauftrag;LoeschauftragInfo;EmpfaengerNutzer";
		/// <summary>
		/// Column titles for the LE variant, 12 in all. Their order must match ColumnsLe and the
		/// fields ErzeugeProtokollZeile appends outside the AG branches.
		/// </summary>
		private const string UeberschriftProtokollLe = "Id;Datei;Absender;Empfänger;Prüfen;PruefenInfo;Ver-/Entschlüsseln;VerEntschluesselnInfo;Übertragen/Empfangen;UebertragenEmpfangenInfo;Versandart;EmpfaengerNutzer";

		/// <summary>
		/// Initialisiert eine neue Instanz der KurzProtokoll-Klasse.
		/// </summary>
		public KurzProtokoll(
			ILogger<KurzProtokoll> logger,
			IMessageBoxService messageBoxService,
			Helper helper,
			FormularHelper formularHelper,
			VerarbeitenService verarbeitenService,
			DruckService druckService,
			Verarbeiten verarbeiten)
		{
			// All seven dependencies are required. They are stored in get-only properties and used
			// for the whole lifetime of the instance.
			ArgumentNullException.ThrowIfNull(logger);
			ArgumentNullException.ThrowIfNull(messageBoxService);
			ArgumentNullException.ThrowIfNull(helper);
			ArgumentNullException.ThrowIfNull(formularHelper);
			ArgumentNullException.ThrowIfNull(verarbeitenService);
			ArgumentNullException.ThrowIfNull(druckService);
			ArgumentNullException.ThrowIfNull(verarbeiten);

			Logger = logger;
			MessageBoxService = messageBoxService;
			Helper = helper;
			FormularHelper = formularHelper;
			VerarbeitenService = verarbeitenService;
			DruckService = druckService;
			Verarbeiten = verarbeiten;
		}

		/// <summary>
		/// Spalten für das Kurzprotokoll der Annahmestelle
		/// </summary>
		public enum ColumnsAg
		{
			/// <summary>
			/// Each value is the position of a column in the list row and in the title string. The
			/// Info columns hold the ActionResult name of the neighbouring step column and are
			/// configured hidden in SetzeHeaderKurzprotokollAg.
			/// </summary>
			Id = 0,
			Datei = 1,
			Kassenart = 2,
			Dateifolgenummer = 3,
			Pruefen = 4,
			PruefenInfo = 5,
			VerEntschluesseln = 6,
			VerEntschluesselnInfo = 7,
			UebertragenEmpfangen = 8,
			UebertragenEmpfangenInfo = 9,
			Uebertragungsart = 10,
			Verarbeitungsbestaetigung = 11,
			VerarbeitungsbestaetigungInfo = 12,
			Loeschauftrag = 13,
			LoeschauftragInfo = 14,
			EmpfaengerNutzer = 15
		}

		/// <summary>
		/// Spalten für das Kurzprotokoll des Leistungserbringers
		/// </summary>
		public enum ColumnsLe
		{
			/// <summary>
			/// Same layout as ColumnsAg up to index 1 and from index 4 on. Positions 2 and 3 hold
			/// sender and receiver names instead of Kassenart and file sequence number, and the
			/// AG-only confirmation and deletion columns are absent. Id is 0 in both enums, so code
			/// that reads the Id column with ColumnsAg also works for LE rows.
			/// </summary>
			Id = 0,
			Datei = 1,
			Absender = 2,
			Empfaenger = 3,
			Pruefen = 4,
			PruefenInfo = 5,
			VerEntschluesseln = 6,
			VerEntschluesselnInfo = 7,
			UebertragenEmpfangen = 8,
			UebertragenEmpfangenInfo = 9,
			Uebertragungsart = 10,
			EmpfaengerNutzer = 11
		}

		/// <summary>
		/// Legt fest, ob Daten im Kurzprotokoll gefiltert werden sollen
		/// </summary>
		private bool DatenFiltern
		{
			// Switched by KurzProtoFilternClick. While false, EintragGefiltert clears the flag and
			// shows every entry, and FilterChanged ignores changes in the filter controls.
			get;
			set;
		}

		/// <summary>
		/// Der DruckService
		/// </summary>
		private DruckService DruckService
		{
			get;
		}

		/// <summary>
		/// Der FormularHelper
		/// </summary>
		private FormularHelper FormularHelper
		{
			get;
		}

		/// <summary>
		/// Die DakotaGui
		/// </summary>
		private DakotaGui Gui
		{
			// Set by Anzeigen. It stays null before the first call, which is why most handlers
			// check Gui?.Hauptformular and throw.
			get;
			set;
		}

		/// <summary>
		/// Der Helper
		/// </summary>
		private Helper Helper
		{
			get;
		}

		/// <summary>
		/// Legt fest, ob Filterereignisse ignoriert werden sollen
		/// </summary>
		private bool IgnoriereFilterEreignisse
		{
			// Raised while code resets the filter controls itself, so the change events those
			// assignments raise do not trigger FilterChanged and a list rebuild for every single
			// control.
			get;
			set;
		}

		/// <summary>
		/// Das Kurzprotokoll-Formular
		/// </summary>
		private KurzprotokollForm KurzprotokollFormular
		{
			get;
			set;
		}

		/// <summary>
		/// Der Logger
		/// </summary>
		private ILogger Logger
		{
			get;
		}

		/// <summary>
		/// Der MessageBoxService
		/// </summary>
		private IMessageBoxService MessageBoxService
		{
			get;
		}

		/// <summary>
		/// Das Protokoll
		/// </summary>
		private Protokoll Protokoll
		{
			// Created anew by each Anzeigen call for the active certificate's directory. It is
			// used to reread entries, look entries up by GUID for file deletion, and delete log
			// entries.
			get;
			set;
		}

		/// <summary>
		/// Die Einträge des Protokolls
		/// </summary>
		private List<ProtokollItem> ProtokollEintraege
		{
			// Entries as last read from the Protokoll. SortiereProtokoll sorts this list in place.
			// FuelleKurzprotokollListe and IstSonderDateiTyp set each entry's IsGefiltert flag,
			// and printing later reads those flags.
			get;
			set;
		}

		/// <summary>
		/// Speichert die Reihenfolge, in der die Einträge des Protokolls sortiert werden sollen
		/// </summary>
		private SortOrder SortierReihenFolge
		{
			// Direction passed to SortiereProtokoll. SetzeKurzprotokoll starts it as descending,
			// and SpaltenKopfClick flips or resets it.
			get;
			set;
		}

		/// <summary>
		/// Speichert die Sortierung des Protokolls nach Spalte
		/// </summary>
		private int SortierSpalte
		{
			// Column index from ColumnsAg or ColumnsLe. It starts at the Prüfen column and is
			// replaced by the index of a clicked column header.
			get;
			set;
		}

		/// <summary>
		/// Verarbeiten
		/// </summary>
		private Verarbeiten Verarbeiten
		{
			get;
		}

		/// <summary>
		/// Der VerarbeitenService
		/// </summary>
		private VerarbeitenService VerarbeitenService
		{
			get;
		}

		/// <summary>
		/// Zeigt die Ansicht des Kurzprotokolls im Hauptformular an
		/// </summary>
		/// <param name="gui">Die DakotaGui</param>
		public void Anzeigen(DakotaGui gui)
		{
			// Both checks run before anything in the UI changes. Without an active certificate
			// there is no directory from which to read the log.
			ArgumentNullException.ThrowIfNull(gui);
			Gui = gui;

			if (Gui.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
			{
				throw new InvalidOperationException("FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat ist null.");
			}

			Zertifikat zert = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat;
			// The wait cursor set here is reset only at the end of SetzeKurzprotokoll.
			Cursor.Current = Cursors.WaitCursor;
			Gui.Hauptformular.Cursor = Cursors.WaitCursor;

			// Each call builds a new form. Later handlers bind to the form stored here, and
			// SetHandler replaces the handlers bound to the previous one.
			KurzprotokollFormular = new KurzprotokollForm(FormularHelper, FunktionenCore.ProgrammArgumente.Variante);
			// The quit button and its group are shown only when the program was started with the
			// short-log function as its task.
			Gui.Hauptformular.ribbonKurzProtoBeenden.Visible = FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.KurzprotokollAnzeigen;
			Gui.Hauptformular.ribbonKurzProtoBeenden.Group.Visible = FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunction.KurzprotokollAnzeigen;
			Gui.Hauptformular.ribTabKurzProtokoll.Visible = true;
			Gui.Hauptformular.SelectTab(Gui.Hauptformular.ribTabKurzProtokoll);

			string zertifikatsVerzeichnis = zert.ZertifikatsVerzeichnis;

			// The limit options are handed to the reader as they are, and GetLogEntries applies
			// them inside Protokoll.
			Protokoll = new Protokoll(Helper, zertifikatsVerzeichnis)
				{
					LimitEntries = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen,
					MaxEntries = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl,
					Threshold = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl
				};

			ProtokollEintraege?.Clear();

			// A non-empty strErr signals a read problem. The message is shown and the list
			// disabled, but the code goes on with whatever list was returned;
			// FuelleKurzprotokollListe handles null or empty.
			ProtokollEintraege = Protokoll.GetLogEntries(out string strErr);

			if (!strErr.IsEmpty())
			{
				MessageBoxService.Show(KurzprotokollFormular, "Das Kurzprotokoll kann nicht gelesen werden!" + Environment.NewLine + strErr);
				KurzprotokollFormular.listProtokoll.Enabled = false;
			}

			// Resets all filter controls to "no filter". IgnoriereFilterEreignisse is raised
			// around these assignments because handlers from an earlier Anzeigen call may still be
			// attached. The Annahmestellen combo is reset later, when
			// FuelleAnnahmeStellenInKurzprotokoll refills it.
			DatenFiltern = false;
			IgnoriereFilterEreignisse = true;
			Gui.Hauptformular.KurzProtoFiltern.Pressed = false;
			Gui.Hauptformular.vonDatum.Text = string.Empty;
			Gui.Hauptformular.vonDatum.ValueIsNull = true;
			Gui.Hauptformular.bisDatum.Text = string.Empty;
			Gui.Hauptformular.bisDatum.ValueIsNull = true;
			Gui.Hauptformular.chkNurFehlerhafteAnzeigen.Checked = false;
			IgnoriereFilterEreignisse = false;
			// Builds the columns, sorts, fills the list and wires the events before the form is
			// placed into the main panel.
			SetzeKurzprotokoll();
			Gui.SetzeFormularInHauptPanel(KurzprotokollFormular);
		}

		/// <summary>
		/// Aktualisiert die Liste des Kurzprotokolls
		/// </summary>
		private void AktualisiereKurzprotokollListe()
		{
			// Rereads the log from disk after a deletion or resend attempt. The current sort
			// column and direction are kept, so the refreshed list keeps the order the user chose.
			if (Gui?.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			Gui.Hauptformular.Cursor = Cursors.WaitCursor;
			ProtokollEintraege?.Clear();

			// Without a reader the list stays empty in memory; this method does not refill it.
			if (Protokoll == null)
			{
				return;
			}

			ProtokollEintraege = Protokoll.GetLogEntries(out string err);

			// On a read error the message is shown after the cursor is reset, and sorting and
			// filling still run on the returned list.
			if (!err.IsEmpty())
			{
				Gui.Hauptformular.Cursor = Cursors.Default;
				MessageBoxService.Show(KurzprotokollFormular, "Das Kurzprotokoll kann nicht gelesen werden!" + Environment.NewLine + err);
			}

			// Sorting must come before filling, because FuelleKurzprotokollListe adds rows in list
			// order.
			SortiereProtokoll(FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp, SortierSpalte, SortierReihenFolge);
			FuelleKurzprotokollListe();
		}

		/// <summary>
		/// Ereignis des Kontextmenüs
		/// </summary>
		/// <param name="sender">Sender des Ereignisses</param>
		/// <param name="e">Ereignisparameter</param>
		private void ContextMenuKurzProtokollOpening(object sender, CancelEventArgs e)
		{
			// Runs just before the context menu opens. Deletion needs at least one selected row,
			// details need exactly one, and printing needs at least one loaded entry, even if
			// every row is filtered out.
			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			if (Gui?.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			Gui.Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
			Gui.Hauptformular.listeDruckenToolStripMenuItem.Enabled = ProtokollEintraege != null && ProtokollEintraege.Count > 0;
			Gui.Hauptformular.detailsAnzeigenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;
		}

		/// <summary>
		/// Zeigt die Details des ausgewählten Eintrags an
		/// </summary>
		/// <param name="sender">Sender des Ereignisses</param>
		/// <param name="e">Ereignisparameter</param>
		private void DetailsAnzeigen(object sender, EventArgs e)
		{
			// Shared by double click, the Enter key, the ribbon button and the menu entry. Only
			// the first selected row is used.
			string guid = this.ErmittleAusgewaehlteGuid();

			if (guid == null)
			{
				return;
			}

			if (ProtokollEintraege == null)
			{
				return;
			}

			// The hidden Id column holds the entry's GUID, matched here without regard to case. If
			// no entry matches, for example after a reload removed it, nothing is shown.
			ProtokollItem eintrag = ProtokollEintraege.FirstOrDefault(pe => string.Equals(guid, pe.Guid, StringComparison.OrdinalIgnoreCase));

			if (eintrag == null)
			{
				return;
			}

			using KurzprotokollDetailForm form = new KurzprotokollDetailForm(FormularHelper, FunktionenCore.ProgrammArgumente.Variante);

			// The delete and resend handlers are bound to this new dialog through lambdas that
			// capture the entry. The dialog is created for each call, so SetHandler is not needed
			// here.
			this.RegistriereLoeschenHandler(form, eintrag);
			this.RegistriereNeuversandHandler(form, eintrag);
			this.SetzeUebertragungsDaten(form, eintrag);
			this.SetzeDateiTypText(form, eintrag.DateiTyp);
			this.SetzeKassenArtUndKommunikation(form, eintrag);
			this.SetzeZeitstempel(form, eintrag);
			form.txtDatei.Text = eintrag.GetDateinamenWert();
			form.Guid = eintrag.Guid;
			// Modal. The using declaration disposes the dialog once ShowDialog returns.
			form.ShowDialog(KurzprotokollFormular);
		}

		/// <summary>
		/// Ereignis des Filterfelds
		/// </summary>
		/// <param name="protokollEintrag">Der Protokolleintrag</param>
		/// <returns>Gibt true wenn der Protokolleintrag gefiltert wird, sonst false</returns>
		private bool EintragGefiltert(ProtokollItem protokollEintrag)
		{
			// Returns true when the entry must be hidden and stores that result in IsGefiltert.
			// The flag is cleared first, so a result from an earlier filter pass does not linger
			// once filtering is off.
			if (Gui?.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			// Alle Eintrage werden angezeigt.
			protokollEintrag.IsGefiltert = false;
			if (!DatenFiltern)
			{
				return false;
			}

			// DateTime.MinValue stands for "no bound set" and disables the matching date check
			// below.
			DateTime vonDatum = DateTime.MinValue;
			DateTime bisDatum = DateTime.MinValue;
			// "*" means all reception points and matches the Tag of combo item 0, which
			// FuelleAnnahmeStellenInKurzprotokoll adds.
			string annahmestelle = "*";

			if (!Gui.Hauptformular.vonDatum.ValueIsNull)
			{
				vonDatum = Gui.Hauptformular.vonDatum.Value;
			}

			if (!Gui.Hauptformular.bisDatum.ValueIsNull)
			{
				bisDatum = Gui.Hauptformular.bisDatum.Value;
			}

			// Any other index reads the Tag, which holds the Annahmestelle Id set when the combo
			// was filled.
			if (Gui.Hauptformular.cboAnnahmeStellen.SelectedIndex != 0)
			{
				annahmestelle = Gui.Hauptformular.cboAnnahmeStellen.Items[Gui.Hauptformular.cboAnnahmeStellen.SelectedIndex].Tag.ToString();
			}

			// Swaps reversed bounds only when both are set. With from 10.03. and to 01.03., the
			// range becomes 01.03. to 10.03.
			if (vonDatum > bisDatum && vonDatum != DateTime.MinValue && bisDatum != DateTime.MinValue)
			{
				(vonDatum, bisDatum) = (bisDatum, vonDatum); // tausche
			}

			// Datum des ersten Aktionseintrags ermitteln
			DateTime? zeitpunkt = protokollEintrag.Zeitpunkt;
			// Uses the entry's own time, or else the time of the first action. Without either, the
			// two date checks stay false and the entry is never hidden by date.
			if (!zeitpunkt.HasValue && protokollEintrag.AktionsListe?.Count > 0)
			{
				zeitpunkt = protokollEintrag.AktionsListe[0].Zeitpunkt;
			}

			bool von = false;
			// Only the date parts are compared, so both bounds are inclusive. An entry at 23:59 on
			// the to-date is still shown.
			if (zeitpunkt.HasValue && vonDatum != DateTime.MinValue)
			{
				von = zeitpunkt.Value.Date < vonDatum.Date;
			}

			bool bis = false;
			if (zeitpunkt.HasValue && bisDatum != DateTime.MinValue)
			{
				bis = zeitpunkt.Value.Date > bisDatum.Date;
			}

			bool andereAnnahmestelle = false;
			// The selected Id is compared without regard to case against the entry's
			// EmpfaengerNutzer. Entries for any other user are hidden.
			if (!string.Equals(annahmestelle, "*", StringComparison.OrdinalIgnoreCase))
			{
				andereAnnahmestelle = !string.Equals(annahmestelle, protokollEintrag.EmpfaengerNutzer, StringComparison.OrdinalIgnoreCase);
			}

			// nur fehlerhafte Datensaetze anzeigen
			bool nichtFehlerhaft = false;
			// With "only faulty" checked, entries that IstFehlerHafterEintrag does not rate as
			// faulty are hidden.
			if (Gui.Hauptformular.chkNurFehlerhafteAnzeigen.Checked)
			{
				nichtFehlerhaft = !IstFehlerHafterEintrag(protokollEintrag);
			}

			// Any single criterion is enough to hide the entry.
			protokollEintrag.IsGefiltert = von || bis || nichtFehlerhaft || andereAnnahmestelle;
			return protokollEintrag.IsGefiltert;
		}

		/// <summary>
		/// Aktiviert bzw. deaktiviert die Controls
		/// </summary>
		private void EnableControls()
		{
			// Runs after every fill. ListCount counts only the rows shown, so print and status
			// follow the visible rows. The filter controls depend on loaded entries instead, so
			// they stay usable even when the filter hides every row.
			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			if (Gui?.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			Gui.Hauptformular.lblStatus.Text = $"{KurzprotokollFormular.listProtokoll.ListCount:#,0} {Helper.GetSingularPlural(KurzprotokollFormular.listProtokoll.ListCount, "Eintrag", "Einträge")}";
			Gui.Hauptformular.lblStatus.Text += $" von {KurzprotokollFormular.listProtokoll.ListCount:#,0} {Helper.GetSingularPlural(KurzprotokollFormular.listProtokoll.ListCount, "Eintrag", "Einträge")}";
			KurzprotokollFormular.listProtokoll.Enabled = KurzprotokollFormular.listProtokoll.ListCount > 0;
			// Scans all loaded entries, including hidden ones, so the button can be enabled while
			// no faulty row is visible.
			Gui.Hauptformular.ribKurzProtoFehlerhafteLoeschen.Enabled = this.FehlerHafteEintraegeVorhanden();
			Gui.Hauptformular.ribKurzProtoMarkierteLoeschen.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
			Gui.Hauptformular.ribKurzProtoDrucken.Enabled = KurzprotokollFormular.listProtokoll.ListCount > 0;
			Gui.Hauptformular.ribKurzProtoDetails.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;
			Gui.Hauptformular.vonDatum.Enabled = ProtokollEintraege != null && ProtokollEintraege.Count > 0;
			Gui.Hauptformular.bisDatum.Enabled = ProtokollEintraege != null && ProtokollEintraege.Count > 0;
			Gui.Hauptformular.cboAnnahmeStellen.Enabled = ProtokollEintraege != null && ProtokollEintraege.Count > 0 && Gui.Hauptformular.cboAnnahmeStellen.Items.Count > 0;
			Gui.Hauptformular.lblAnnahmeStellen.Enabled = Gui.Hauptformular.cboAnnahmeStellen.Enabled;
			Gui.Hauptformular.chkNurFehlerhafteAnzeigen.Enabled = ProtokollEintraege != null && ProtokollEintraege.Count > 0;
			Gui.Hauptformular.KurzProtoFiltern.Enabled = ProtokollEintraege != null && ProtokollEintraege.Count > 0;
			Gui.Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
			Gui.Hauptformular.listeDruckenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.ListCount > 0;
			Gui.Hauptformular.detailsAnzeigenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;
		}

		/// <summary>
		/// Ermittelt die GUID des ausgewählten Protokoll-Eintrags
		/// </summary>
		/// <returns>Gibt die GUID oder null zurück</returns>
		private string ErmittleAusgewaehlteGuid()
		{
			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			// Returns on the first enumerated selected index, which makes this a single-selection
			// helper. It returns null when nothing is selected.
			foreach (int selectedIndex in KurzprotokollFormular.listProtokoll.SelectedIndices)
			{
				return KurzprotokollFormular.listProtokoll.GetDisplayText(selectedIndex, (int)ColumnsAg.Id);
			}

			return null;
		}

		/// <summary>
		/// Ermittelt den Namen zu der ID des Absenders oder des Empfängers
		/// </summary>
		/// <param name="id">Die ID</param>
		/// <returns>Gibt den Namen der Absenders/Empfängers zurück</returns>
		private string ErmittleNameDesAbsendersOderEmpfaengers(string id)
		{
			// Searches certificate requests first, then reception points, and the first Id that
			// matches without regard to case wins. A match returns the institution name, or the Id
			// if that name is empty. An Id found nowhere comes back unchanged. The method is also
			// passed as a delegate to the print service.
			if (FunktionenCore.KonfigurationGesamt.Zertifikate != null && FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe != null)
			{
				foreach (Zertifikat zertifikat in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
				{
					if (string.Equals(id, zertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase))
					{
						return zertifikat.Antrag.Institution.IfEmpty(id);
					}
				}
			}

			if (FunktionenCore.KonfigurationGesamt.Annahmestellen != null && FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle != null)
			{
				foreach (Annahmestelle annahmestelle in FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle)
				{
					if (string.Equals(id, annahmestelle.Id, StringComparison.OrdinalIgnoreCase))
					{
						return annahmestelle.Institution.IfEmpty(id);
					}
				}
			}

			return id;
		}

		/// <summary>
		/// Ermittelt den Pfad der Nutzdatendatei aus der Aktionsliste eines Protokolleintrags
		/// </summary>
		/// <param name="aktionsListe">Die Aktionsliste des Protokolleintrags</param>
		/// <param name="guidDesProtokollEintrags">Die GUID des ausgewählten Protokolleintrags</param>
		/// <returns>Der Pfad der Nutzdatendatei</returns>
		private string ErmittleNutzdatenDatei(List<ActionItem> aktionsListe, string guidDesProtokollEintrags)
		{
			string nutzdatenDatei = string.Empty;
			// The result is non-empty only when both the payload file and its ".AUF" companion
			// exist. Every other path returns string.Empty.
			string auftragssatzDatei = string.Empty;

			if (aktionsListe == null)
			{
				return string.Empty;
			}

			// The archive file of the first DateiVerschluesselt action is taken as the payload. A
			// later action of the same type is not looked at.
			foreach (ActionItem aktionsEintrag in aktionsListe)
			{
				if (aktionsEintrag.Aktion == DakotaConstant.ActionType.DateiVerschluesselt)
				{
					nutzdatenDatei = aktionsEintrag.ArchivDatei;
					auftragssatzDatei = nutzdatenDatei + ".AUF";
					break;
				}
			}

			if (nutzdatenDatei.IsEmpty())
			{
				return string.Empty;
			}

			// When the recorded archive file is gone, the method searches recursively in the
			// certificate directory's "Archiv" folder for any file whose name contains the entry
			// GUID.
			if (!File.Exists(nutzdatenDatei))
			{
				Zertifikat aktiverZert = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat;
				if (string.IsNullOrWhiteSpace(aktiverZert?.ZertifikatsVerzeichnis))
				{
					return string.Empty;
				}

				string archivDir = Path.Combine(aktiverZert.ZertifikatsVerzeichnis, "Archiv");

				// Fallback: Im Archiv nach Datei mit GUID suchen (rekursiv)
				try
				{
					string[] dateien = Directory.GetFiles(
						archivDir,
						"*" + guidDesProtokollEintrags + "*.*",
						SearchOption.AllDirectories);

					if (dateien.Length == 0)
					{
						return string.Empty;
					}

					// Falls mehrere Treffer vorhanden sind, ggf. .AUF rausfiltern
					foreach (string datei in dateien)
					{
						// Skips ".auf" companions. When several payload candidates exist, the last
						// one returned by GetFiles wins, and its companion path is derived by
						// adding ".AUF".
						if (!datei.EndsWith(".auf", StringComparison.OrdinalIgnoreCase))
						{
							nutzdatenDatei = Path.Combine(archivDir, datei);
							auftragssatzDatei = nutzdatenDatei + ".AUF";
						}
					}
				}
				catch (Exception ex)
				{
					// Any failure of the search, for example a missing Archiv folder, is logged as
					// a warning and yields no file, so resending stays disabled.
					Logger.LogWarning(ex, "Das Verzeichnis \"{Verzeichnis}\" kann nicht durchsucht werden.", archivDir);
					return string.Empty;
				}
			}

			if (!File.Exists(auftragssatzDatei))
			{
				return string.Empty;
			}

			return nutzdatenDatei;
		}

		/// <summary>
		/// Ermittelt die ResponseID und den Namen der Übertragungsart
		/// </summary>
		/// <param name="eintrag">Der Protokolleintrag</param>
		/// <param name="artBezeichnung">Die Bezeichnung der Übertragungsart</param>
		/// <param name="uebertragungsArt">Die Übertragungsart</param>
		/// <returns>Die ResponseID</returns>
		private string ErmittleResponseId(ProtokollItem eintrag, ref string artBezeichnung, ref TransmissionType uebertragungsArt)
		{
			// The ref parameters are reset first, so the caller gets "Unbekannt" and empty texts
			// when no transfer action or status query is found.
			artBezeichnung = string.Empty;
			uebertragungsArt = TransmissionType.Unbekannt;
			string responseIds = string.Empty;

			if (eintrag.AktionsListe != null)
			{
				// Neueste DateiTransfer-Aktion finden
				for (int i = eintrag.AktionsListe.Count - 1; i >= 0; i--)
				{
					// Walks from the end, so the latest transfer action with a known transmission
					// type wins. The text has the form "<ResponseId> (<BusinessProcessId, else
					// ResponseId>), <server name>".
					ActionItem aktion = eintrag.AktionsListe[i];
					if (aktion.UebertragungsArt != TransmissionType.Unbekannt && IstDateiTransferAktion(aktion.Aktion))
					{
						artBezeichnung = Transmission.GetShortDescription(aktion.UebertragungsArt);
						uebertragungsArt = aktion.UebertragungsArt;
						responseIds = aktion.ResponseId.IfEmpty(string.Empty);
						responseIds = responseIds + " (" + aktion.BusinessProcessId.IfEmpty(aktion.ResponseId.IfEmpty(string.Empty)) + ")";
						responseIds = responseIds + ", " + DakotaConstant.Extra.GetExtraServerBezeichnung(aktion.ExtraServer);

						break;
					}
				}
			}

			// Status queries take precedence over the transfer action: if at least one query has a
			// URL, their text replaces the one built above.
			if (eintrag.StatusabfrageListe != null)
			{
				StringBuilder sb = new StringBuilder();

				// Alle Statusabfragen ResponseIds anhängen
				foreach (StatusabfrageItem statusabfrage in eintrag.StatusabfrageListe)
				{
					// Queries without a URL are skipped. Each query that is kept forms one line,
					// and lines are separated by line breaks, so two queries yield a two-line
					// text.
					if (!statusabfrage.Url.IsEmpty()) // Nur Abfragen mit URL
					{
						if (sb.Length > 0)
						{
							sb.AppendLine();
						}

						sb.Append(statusabfrage.ResponseId);
						sb.Append($" ({statusabfrage.ResponseId.IfEmpty(string.Empty)})");
						sb.Append($", {DakotaConstant.Extra.GetExtraServerBezeichnung(statusabfrage.ExtraServer)}");
						if (!statusabfrage.TransportHeaderProcedure.IsEmpty())
						{
							sb.Append($", {statusabfrage.TransportHeaderProcedure}");
						}
					}
				}

				// Wenn Statusabfragen gefunden, diese verwenden (überschreibt ResponseId aus AktionsListe)
				if (sb.Length > 0)
				{
					// Overwrites the transfer-action text only when the builder holds at least one
					// query line.
					responseIds = sb.ToString();
				}
			}

			return responseIds;
		}

		/// <summary>
		/// Ermittelt die Liste der Guids der zugehörigen Protokolleinträge
		/// </summary>
		/// <param name="guidListe">Die ursprüngliche Liste mit Guids</param>
		private void ErmittleZugehoerigeProtokolleintraege(ref List<string> guidListe)
		{
			// Without loaded entries the list stays as it is, and only the given GUIDs are
			// deleted.
			if (ProtokollEintraege == null)
			{
				return;
			}

			// Collects companion GUIDs separately and adds them after the loop. Appending to
			// guidListe while SelectMany still enumerates it would throw.
			List<string> aufListe = new List<string>();

			// Ermittle die zugehörigen Protokolleinträge und füge hinzu
			foreach (ProtokollItem protokolleintrag in guidListe.SelectMany(guid => ProtokollEintraege.Where(protokollEintrag => string.Equals(guid, protokollEintrag.Guid, StringComparison.OrdinalIgnoreCase))))
			{
				// Entries without a file path have no companion and are skipped.
				if (protokolleintrag.Dateipfad.IsEmpty())
				{
					continue;
				}

				string dateiPfad;

				// Toggles the ".AUF" suffix to get the companion path: "X.AUF" becomes "X" and "X"
				// becomes "X.AUF". The length check keeps a bare ".AUF" from becoming an empty
				// path.
				if (protokolleintrag.Dateipfad.EndsWith(".AUF", StringComparison.OrdinalIgnoreCase) && protokolleintrag.Dateipfad.Length > 4)
				{
					dateiPfad = protokolleintrag.Dateipfad.Substring(0, protokolleintrag.Dateipfad.Length - 4);
				}
				else
				{
					dateiPfad = protokolleintrag.Dateipfad + ".AUF";
				}

				// Adds the GUID of every loaded entry whose path matches the companion, compared
				// without regard to case. Deleting a payload entry therefore also deletes its
				// order-record entry, and deleting an order-record entry also deletes its payload
				// entry.
				aufListe.AddRange(
					ProtokollEintraege
						.Where(zugehoerigerProtokollEintrag => string.Equals(zugehoerigerProtokollEintrag.Dateipfad, dateiPfad, StringComparison.OrdinalIgnoreCase))
						.Select(zugehoerigerProtokollEintrag => zugehoerigerProtokollEintrag.Guid));
			}

			if (aufListe.Count > 0)
			{
				guidListe.AddRange(aufListe);
			}
		}

		/// <summary>
		/// Erstellt eine Zeile für die Anzeige in der Protokolltabelle
		/// </summary>
		/// <param name="e">Der Protokolleintrag</param>
		/// <param name="variante">Die Variante</param>
		/// <returns>Die fertige Zeile</returns>
		private string ErzeugeProtokollZeile(ProtokollItem e, DakotaVariante variante)
		{
			char trenner = '\u0001';
			StringBuilder sb = new StringBuilder(e.Guid).Append(trenner).Append(e.GetDateinamenWert());

			// AG rows carry Kassenart and file sequence number at positions 2 and 3. Every other
			// variant gets sender and receiver names resolved through
			// ErmittleNameDesAbsendersOderEmpfaengers.
			if (variante == DakotaVariante.AG)
			{
				sb.Append(trenner).Append(e.GetKassenartWert()).Append(trenner).Append(e.GetDateifolgeNummerWert());
			}
			else
			{
				sb.Append(trenner).Append(this.ErmittleNameDesAbsendersOderEmpfaengers(e.GetAbsenderWert())).Append(trenner).Append(this.ErmittleNameDesAbsendersOderEmpfaengers(e.GetEmpfaengerWert()));
			}

			// Each step column is followed by its Info column, which holds the ActionResult name.
			// This order must match the ColumnsAg and ColumnsLe positions.
			sb.Append(trenner).Append(e.GetPruefZeitpunktOderFehlermeldung()).Append(trenner).Append(this.FuelleProtokollPruefenInfo(e))
				.Append(trenner).Append(e.GetVerEntschluesselnZeitpunktOderFehlermeldung()).Append(trenner).Append(this.FuelleProtokollVerEntschluesselnInfo(e))
				.Append(trenner).Append(e.GetUebertragenZeitpunktOderFehlermeldung()).Append(trenner).Append(this.FuelleProtokollUebertragenInfo(e))
				.Append(trenner).Append(e.GetUebertragungsArtWert());

			// Only AG rows get the processing-confirmation and deletion-order pairs, which gives
			// 16 fields for AG and 12 for LE.
			if (variante == DakotaVariante.AG)
			{
				sb.Append(trenner).Append(e.GetVerarbeitungsBestaetigungOderFehlermeldung()).Append(trenner).Append(this.FuelleProtokollVerarbeitungsbestaetigungInfo(e))
					.Append(trenner).Append(e.GetLoeschAuftragZeitpunktOderFehlermeldung()).Append(trenner).Append(this.FuelleProtokollLoeschauftragInfo(e));
			}

			sb.Append(trenner).Append(this.FuelleProtokollEmpfaengerNutzer(e));
			return sb.ToString();
		}

		/// <summary>
		/// Löscht die fehlerhaften Einträge des Kurzprotokolls
		/// </summary>
		/// <param name="sender">Der Sender des Ereignisses</param>
		/// <param name="e">Ereignisparameter</param>
		private void FehlerhafteEintraegeLoeschen(object sender, EventArgs e)
		{
			if (ProtokollEintraege == null)
			{
				return;
			}

			// Selects faulty entries from all loaded entries, including those hidden by the filter
			// and the order-record types that are never listed.
			IEnumerable<string> guids = ProtokollEintraege
				.Where(this.IstFehlerHafterEintrag)
				.Select(eintrag => eintrag.Guid);

			// Passes a confirmation text, so LoescheEintraege asks before deleting anything.
			this.LoescheEintraege(guids, "Wollen Sie wirklich alle fehlerhaften Einträge löschen?");
		}

		/// <summary>
		/// Ermittelt ob die Kurzprotokolldatei fehlerhafte Einträge enthält
		/// </summary>
		/// <returns>Gibt true zurück wenn fehlerhafte Einträge vorhanden sind</returns>
		private bool FehlerHafteEintraegeVorhanden()
		{
			if (ProtokollEintraege == null)
			{
				return false;
			}

			if (ProtokollEintraege.Count == 0)
			{
				return false;
			}

			return ProtokollEintraege.Any(this.IstFehlerHafterEintrag);
		}

		/// <summary>
		/// Ereignis des Filterfelds
		/// </summary>
		/// <param name="sender">Der Sender des Ereignisses</param>
		/// <param name="e">Ereignisparameter</param>
		private void FilterChanged(object sender, EventArgs e)
		{
			// Rebuilds the list only while filtering is on and the change did not come from code
			// resetting the controls.
			if (IgnoriereFilterEreignisse)
			{
				return;
			}

			if (!DatenFiltern)
			{
				return;
			}

			FuelleKurzprotokollListe();
		}

		/// <summary>
		/// Formatiert ein Datum inkl. optionaler Zusatzinfo. (Zeitstempel) für die Anzeige
		/// </summary>
		/// <param name="datum">Das Datum</param>
		/// <param name="info">Zusatzinformationen</param>
		/// <returns>Formatierter String</returns>
		private string FormatZeitstempel(DateTime? datum, string info)
		{
			// Formats the date as day.month.year hours:minutes:seconds. A line break and the info
			// text follow only when info is non-empty. A null date with info gives the info alone,
			// and neither gives an empty string.
			return
				(datum.HasValue ? $"{datum:dd.MM.yyyy HH:mm:ss}" : string.Empty) +
				(!info.IsEmpty() ? Environment.NewLine : string.Empty) +
				info;
		}

		/// <summary>
		/// Zeigt eine Abfrage über einen Löschvorgang an (Ja/Nein)
		/// </summary>
		/// <param name="parent">Eltern-Form</param>
		/// <param name="text">Der Text im Dialog</param>
		/// <returns>True wenn Ja geklickt wurde, sonst False</returns>
		private bool FrageJaNein(System.Windows.Forms.Form parent, string text)
		{
			// Button2, "No", is the default, so pressing Enter does not confirm a deletion or
			// resend.
			DialogResult objResult = MessageBoxService.Show(
				parent,
				MessageBoxIcon.Question,
				text,
				MessageBoxButtons.YesNo,
				MessageBoxDefaultButton.Button2);

			return objResult == DialogResult.Yes;
		}

		/// <summary>
		/// Fügt die Annahmestellen zum Kurzprotokoll hinzu
		/// </summary>
		private void FuelleAnnahmeStellenInKurzprotokoll()
		{
			if (Gui?.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			using ComboBox cboListe = new ComboBox();
			// The temporary ComboBox (disposed by its using declaration) only sorts the items; its
			// Sorted flag is set after all items are added. The ribbon combo is cleared and
			// rebuilt from it.
			Gui.Hauptformular.cboAnnahmeStellen.Items.Clear();

			foreach (Annahmestelle annahmestelle in FunktionenCore.KonfigurationGesamt.Annahmestellen.Alle)
			{
				// Shows "Institution (Id)", or the bare Id when the institution is empty. The Id
				// is kept as Key and becomes the ribbon item's Tag.
				ComboBoxItem item = new ComboBoxItem
				{
					Key = annahmestelle.Id,
					Value = annahmestelle.Institution.IsEmpty() ? annahmestelle.Id : annahmestelle.Institution + " (" + annahmestelle.Id + ")"
				};
				cboListe.Items.Add(item);
			}

			cboListe.Sorted = true;
			// "Alle Annahmestellen" always sits at index 0 with Tag "*". EintragGefiltert and
			// KurzProtoFilternClick rely on index 0 meaning "no restriction".
			Gui.Hauptformular.cboAnnahmeStellen.Items.Add(new RibbonButton("Alle Annahmestellen"));
			Gui.Hauptformular.cboAnnahmeStellen.Items[Gui.Hauptformular.cboAnnahmeStellen.Items.Count - 1].Tag = "*"; // Alle

			foreach (ComboBoxItem item in cboListe.Items)
			{
				Gui.Hauptformular.cboAnnahmeStellen.Items.Add(new RibbonButton(item.Value));
				Gui.Hauptformular.cboAnnahmeStellen.Items[Gui.Hauptformular.cboAnnahmeStellen.Items.Count - 1].Tag = item.Key;
			}

			if (Gui.Hauptformular.cboAnnahmeStellen.Items.Count > 0)
			{
				Gui.Hauptformular.cboAnnahmeStellen.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Befüllt die Kurzprotokoll-Liste
		/// </summary>
		private void FuelleKurzprotokollListe()
		{
			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			if (Gui?.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			Gui.Hauptformular.Cursor = Cursors.WaitCursor;

			try
			{
				// Clears all rows and rebuilds them from ProtokollEintraege in its current order.
				// Sorting and filtering therefore only take effect through this method.
				KurzprotokollFormular.listProtokoll.ClearItems();

				// With no entries the list is disabled, but EnableControls still runs so the
				// buttons and status text match the empty state.
				if (ProtokollEintraege == null || ProtokollEintraege.Count == 0)
				{
					KurzprotokollFormular.listProtokoll.Enabled = false;
					EnableControls();
					return;
				}

				KurzprotokollFormular.listProtokoll.Enabled = true;
				KurzprotokollFormular.listProtokoll.AddItemSeparator = '\u0001';

				Variante meineVariante = FunktionenCore.GetSystemVerzeichnis.Variante;

				foreach (ProtokollItem protokollItem in ProtokollEintraege)
				{
					// Sonderdateitypen ausblenden
					if (this.IstSonderDateiTyp(protokollItem))
					{
						// Order-record files are never listed. They are checked before the filter,
						// so the IsGefiltert value IstSonderDateiTyp sets is the one printing
						// sees.
						continue;
					}

					// Eintrag gefiltert?
					if (this.EintragGefiltert(protokollItem))
					{
						continue;
					}

					string protokollZeile = this.ErzeugeProtokollZeile(protokollItem, meineVariante.VarianteTyp);
					// Throws InvalidDataException when a row's field count differs from the
					// titles. The exception propagates after the finally block has reset the
					// cursor.
					this.PruefeSpaltenanzahl(protokollZeile, meineVariante.VarianteTyp);
					KurzprotokollFormular.listProtokoll.AddItem(protokollZeile);
				}

				EnableControls();
			}
			finally
			{
				Gui.Hauptformular.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Ermittelt den Empfängernutzer
		/// </summary>
		/// <param name="protokollEintrag">Der Protokolleintrag</param>
		/// <returns>Der Empfängernutzer</returns>
		private string FuelleProtokollEmpfaengerNutzer(ProtokollItem protokollEintrag)
		{
			// An empty receiving user is shown as "*".
			return protokollEintrag.EmpfaengerNutzer.IfEmpty("*");
		}

		/// <summary>
		/// Ermittelt den Status des Löschauftrags
		/// </summary>
		/// <param name="protokollEintrag">Der Protokolleintrag</param>
		/// <returns>Der Status des Löschauftrags</returns>
		private string FuelleProtokollLoeschauftragInfo(ProtokollItem protokollEintrag)
		{
			// Only the ActionResult goes into the hidden Info column. The visible step column gets
			// the time or error text from the ProtokollItem getters.
			protokollEintrag.GetLoeschAuftragZeitpunkt(out ActionResult status, out _);
			return status.ToString();
		}

		/// <summary>
		/// Ermittelt den Status der Prüfung
		/// </summary>
		/// <param name="protokollEintrag">Der Protokolleintrag</param>
		/// <returns>Der Status der Prüfung</returns>
		private string FuelleProtokollPruefenInfo(ProtokollItem protokollEintrag)
		{
			protokollEintrag.GetPruefZeitpunkt(out ActionResult status, out _);
			return status.ToString();
		}

		/// <summary>
		/// Ermittelt den Status der Übertragung
		/// </summary>
		/// <param name="protokollEintrag">Der Protokolleintrag</param>
		/// <returns>Der Status der Übertragung</returns>
		private string FuelleProtokollUebertragenInfo(ProtokollItem protokollEintrag)
		{
			protokollEintrag.GetUebertragenZeitpunkt(out ActionResult status, out _);
			return status.ToString();
		}

		/// <summary>
		/// Ermittelt den Status der Verarbeitungsbestätigung
		/// </summary>
		/// <param name="protokollEintrag">Der Protokolleintrag</param>
		/// <returns>Der Status der Verarbeitungsbestätigung</returns>
		private string FuelleProtokollVerarbeitungsbestaetigungInfo(ProtokollItem protokollEintrag)
		{
			protokollEintrag.GetVerarbeitungsBestaetigungZeitpunkt(out ActionResult status, out _);
			return status.ToString();
		}

		/// <summary>
		/// Ermittelt den Status der Ver-/Entschlüsselung
		/// </summary>
		/// <param name="protokollEintrag">Der Protokolleintrag</param>
		/// <returns>Der Status der Ver-/Entschlüsselung</returns>
		private string FuelleProtokollVerEntschluesselnInfo(ProtokollItem protokollEintrag)
		{
			protokollEintrag.GetVerEntschluesselnZeitpunkt(out ActionResult status, out _);
			return status.ToString();
		}

		/// <summary>
		/// Ermittelt ob es sich um eine KomServer-Übertragung handelt
		/// </summary>
		/// <param name="uebertragungsArt">Die Übertragungsart</param>
		/// <returns>True wenn die Übertragung KomServer ist</returns>
		private bool IsKomServerTransmission(TransmissionType uebertragungsArt)
		{
			// Only these three transmission types have a response ID worth showing, so
			// SetzeUebertragungsDaten hides that field for every other type.
			return uebertragungsArt is TransmissionType.Http or
									   TransmissionType.Mtom or
									   TransmissionType.Synchron;
		}

		/// <summary>
		/// Ermittelt, ob eine Aktion ein Datei-Transfer ist
		/// </summary>
		/// <param name="aktion">Der ActionType</param>
		/// <returns>True, wenn es sich um DateiUebertragen, DateiErneutUebertragen oder DateiEmpfangen handelt.</returns>
		private bool IstDateiTransferAktion(DakotaConstant.ActionType aktion)
		{
			// Used by ErmittleResponseId to pick out file-transfer actions.
			return aktion == DakotaConstant.ActionType.DateiUebertragen ||
				   aktion == DakotaConstant.ActionType.DateiErneutUebertragen ||
				   aktion == DakotaConstant.ActionType.DateiEmpfangen;
		}

		/// <summary>
		/// Prüft ob es sich um einen fehlerhaften Eintrag handelt
		/// </summary>
		/// <param name="protokollEintrag">Der Protokoll-Eintrag</param>
		/// <returns>True wenn es sich um einen fehlerhaften Eintrag handelt</returns>
		private bool IstFehlerHafterEintrag(ProtokollItem protokollEintrag)
		{
			// Looks at the steps in the order Prüfen, Ver-/Entschlüsseln, Übertragen,
			// Verarbeitungsbestätigung, Löschauftrag. The first status other than Ignorieren
			// decides. For example, if Prüfen is Erfolgreich, the later steps are not read at all
			// and the entry counts as not faulty.
			protokollEintrag.GetPruefZeitpunkt(out ActionResult status, out _);

			if (status == ActionResult.Ignorieren)
			{
				protokollEintrag.GetVerEntschluesselnZeitpunkt(out status, out _);
			}

			if (status == ActionResult.Ignorieren)
			{
				protokollEintrag.GetUebertragenZeitpunkt(out status, out _);
			}

			if (status == ActionResult.Ignorieren)
			{
				protokollEintrag.GetVerarbeitungsBestaetigungZeitpunkt(out status, out _);
			}

			if (status == ActionResult.Ignorieren)
			{
				protokollEintrag.GetLoeschAuftragZeitpunkt(out status, out _);
			}

			// Keine Aktion erfolgt, deshalb kein fehlerhafter Eintrag
			if (status == ActionResult.Ignorieren)
			{
				// Every step is Ignorieren, so no step ran and there is nothing that could have
				// failed.
				return false;
			}

			// Alles OK
			if (status == ActionResult.Erfolgreich)
			{
				// The deciding step succeeded. Any other deciding status falls through to true
				// below.
				return false;
			}

			// Fehlerhafte Operation
			return true;
		}

		/// <summary>
		/// Ermittelt, ob es sich um einen Sonderdateityp (Auftragssatzdatei) handelt
		/// </summary>
		/// <param name="eintrag">Der Protokolleintrag</param>
		/// <returns>True wenn der Dateityp ein Sonderdateityp ist</returns>
		private bool IstSonderDateiTyp(ProtokollItem eintrag)
		{
			// Order-record file types are always kept out of the list, since the method returns
			// true for both. IsGefiltert only decides whether printing includes them.
			if (eintrag.DateiTyp is DakotaConstant.FileType.AuftragsSatzDateiDerVerschluesseltenDatei or DakotaConstant.FileType.AuftragsSatzDateiDerNutzdatenDatei)
			{
				eintrag.IsGefiltert = false;
				eintrag.GetPruefZeitpunkt(out ActionResult pruefStatus, out _);
				// A successfully checked order record keeps IsGefiltert false and is therefore
				// printed, even though it is never shown.
				if (pruefStatus == ActionResult.Erfolgreich)
				{
					// Geprüfte Auftragssatzdatei wird nicht als gefiltert markiert
					return true;
				}

				// Ungeprüfte Auftragssatzdatei als gefiltert markieren
				eintrag.IsGefiltert = true;
				// An order record that was not checked is marked, so printing leaves it out too.
				return true;
			}

			return false;
		}

		/// <summary>
		/// Druckt das Kurzprotokoll
		/// </summary>
		/// <param name="sender">Der Sender des Ereignisses</param>
		/// <param name="e">Ereignisparameter</param>
		private void KurzProtoDrucken(object sender, EventArgs e)
		{
			if (ProtokollEintraege == null)
			{
				return;
			}

			// Prints loaded entries whose IsGefiltert is false, as flagged by the last list fill.
			// The order is the current sort order, and sender and receiver names are resolved by
			// the passed method.
			DruckService.Kurzprotokoll(
				KurzprotokollFormular,
				FunktionenCore.GetSystemVerzeichnis.Variante,
				ProtokollEintraege.Where(x => !x.IsGefiltert).ToList(),
				MessageBoxService.Caption,
				this.ErmittleNameDesAbsendersOderEmpfaengers, out string err);

			// Print errors are shown only in dialog mode; otherwise they are dropped here.
			if (!err.IsEmpty() && FunktionenCore.ProgrammArgumente.IsDialogModus)
			{
				MessageBoxService.Show(KurzprotokollFormular, MessageBoxIcon.Error, err);
			}
		}

		/// <summary>
		/// Ereignis des Filterbuttons
		/// </summary>
		/// <param name="sender">Der Sender des Ereignisses</param>
		/// <param name="e">Ereignisparameter</param>
		private void KurzProtoFilternClick(object sender, EventArgs e)
		{
			if (Gui?.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			// Toggles filtering. Turning it off resets every filter control while change events
			// are suppressed. Either way the list is rebuilt once at the end.
			DatenFiltern = !DatenFiltern;
			if (!DatenFiltern)
			{
				IgnoriereFilterEreignisse = true;
				Gui.Hauptformular.vonDatum.Text = string.Empty;
				Gui.Hauptformular.vonDatum.ValueIsNull = true;
				Gui.Hauptformular.bisDatum.Text = string.Empty;
				Gui.Hauptformular.bisDatum.ValueIsNull = true;
				Gui.Hauptformular.cboAnnahmeStellen.SelectedIndex = 0;
				Gui.Hauptformular.chkNurFehlerhafteAnzeigen.Checked = false;
				IgnoriereFilterEreignisse = false;
			}

			FuelleKurzprotokollListe();
		}

		/// <summary>
		/// Ereignis des Klicks in die Liste des Kurzprotokolls
		/// </summary>
		/// <param name="sender">Der Sender des Ereignisses</param>
		/// <param name="e">Ereignisparameter</param>
		private void ListProtokollClick(object sender, EventArgs e)
		{
			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			if (Gui?.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			// Updates the action buttons after a click may have changed the selection: deletion
			// needs at least one row, details exactly one.
			Gui.Hauptformular.ribKurzProtoFehlerhafteLoeschen.Enabled = this.FehlerHafteEintraegeVorhanden();
			Gui.Hauptformular.ribKurzProtoMarkierteLoeschen.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
			Gui.Hauptformular.ribKurzProtoDrucken.Enabled = ProtokollEintraege != null && ProtokollEintraege.Count > 0;
			Gui.Hauptformular.ribKurzProtoDetails.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;
			Gui.Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
			Gui.Hauptformular.listeDruckenToolStripMenuItem.Enabled = ProtokollEintraege != null && ProtokollEintraege.Count > 0;
			Gui.Hauptformular.detailsAnzeigenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;
		}

		/// <summary>
		/// Ereignis der Keystrokes in der Liste
		/// </summary>
		/// <param name="sender">Der Sender des Ereignisses</param>
		/// <param name="e">Die Keystrokes</param>
		private void ListProtokollKeyDown(object sender, KeyEventArgs e)
		{
			// In WinForms Keys.Enter and Keys.Return have the same value, so either test catches
			// the Enter key and opens the details.
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
			{
				this.DetailsAnzeigen(sender, e);
			}
		}

		/// <summary>
		/// Ereignis des Klicks in die Kurzprotokoll-Liste mit der Maus
		/// </summary>
		/// <param name="sender">Der Sender des Ereignisses</param>
		/// <param name="e">Ereignisparameter</param>
		private void ListProtokollMouseClick(object sender, MouseEventArgs e)
		{
			// Only a right click opens the context menu. Any other button returns before the null
			// checks.
			if (e.Button != MouseButtons.Right)
			{
				return;
			}

			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			if (Gui?.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			// The menu appears at the current screen position of the mouse pointer, not at a
			// position derived from e.Location.
			if (KurzprotokollFormular.listProtokoll.Bounds.Contains(e.Location))
			{
				Gui.Hauptformular.contextMenuKurzProtokoll.Show(Cursor.Position);
			}
		}

		/// <summary>
		/// Löscht die Dateien zu den angegebenen Protokolleinträgen
		/// </summary>
		/// <param name="guidListe">Die GUIDs der Protokolleinträge</param>
		private void LoescheDateienDerProtokolleintraege(IEnumerable<string> guidListe)
		{
			// Each entry is looked up again through the Protokoll reader, not in
			// ProtokollEintraege. This runs before TryDeleteLogEntry, since the paths cannot be
			// looked up once the entries are gone.
			foreach (string guid in guidListe)
			{
				// GUIDs that cannot be resolved, or entries without a file path, are skipped
				// without an error.
				if (Protokoll == null
					|| Protokoll.TryGetLogEntry(out ProtokollItem protokollEintrag, guid, out _) != ProcessingResult.Erfolgreich
					|| protokollEintrag == null
					|| protokollEintrag.Dateipfad.IsEmpty())
				{
					continue;
				}

				Helper.FileDelete(protokollEintrag.Dateipfad);

				// Deletes the entry's file, then its companion, by toggling the ".AUF" suffix as
				// ErmittleZugehoerigeProtokolleintraege does.
				if (protokollEintrag.Dateipfad.EndsWith(".AUF", StringComparison.OrdinalIgnoreCase) && protokollEintrag.Dateipfad.Length > 4)
				{
					Helper.FileDelete(protokollEintrag.Dateipfad.Substring(0, protokollEintrag.Dateipfad.Length - 4));
				}
				else
				{
					Helper.FileDelete(protokollEintrag.Dateipfad + ".AUF");
				}

				if (protokollEintrag.AktionsListe == null)
				{
					continue;
				}

				// Archivdatei löschen
				List<ActionItem> listeMitErzeugterVerschluesselterDatei = protokollEintrag.AktionsListe.Where(aktionsEintrag =>
					aktionsEintrag.Aktion == DakotaConstant.ActionType.DateiVerschluesselt).ToList();

				// Without an encryption action there is no archive copy to remove.
				if (listeMitErzeugterVerschluesselterDatei.Count <= 0)
				{
					continue;
				}

				// Only the archive file of the first DateiVerschluesselt action is deleted,
				// together with its ".AUF" companion or its payload counterpart.
				Helper.FileDelete(listeMitErzeugterVerschluesselterDatei[0].ArchivDatei);
				if (listeMitErzeugterVerschluesselterDatei[0].ArchivDatei.EndsWith(".AUF", StringComparison.OrdinalIgnoreCase) && listeMitErzeugterVerschluesselterDatei[0].ArchivDatei.Length > 4)
				{
					Helper.FileDelete(listeMitErzeugterVerschluesselterDatei[0].ArchivDatei.Substring(0, listeMitErzeugterVerschluesselterDatei[0].ArchivDatei.Length - 4));
				}
				else
				{
					Helper.FileDelete(listeMitErzeugterVerschluesselterDatei[0].ArchivDatei + ".AUF");
				}
			}
		}

		/// <summary>
		/// Löscht die Einträge mit den angegebenen Guids
		/// </summary>
		/// <param name="guids">Die Guids</param>
		/// <param name="bestaetigungsText">Der Text der Abfrage ob die Einträge gelöscht werden sollen</param>
		private void LoescheEintraege(IEnumerable<string> guids, string bestaetigungsText = null)
		{
			if (Gui?.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			// A null or empty selection returns before any question is asked.
			if (guids == null || !guids.Any())
			{
				return;
			}

			// Asks only when a text is given. MarkierteEintraegeLoeschen and the detail dialog
			// have already asked and pass none.
			if (!string.IsNullOrEmpty(bestaetigungsText))
			{
				DialogResult objResult = MessageBoxService.Show(
					KurzprotokollFormular,
					MessageBoxIcon.Question,
					bestaetigungsText,
					MessageBoxButtons.YesNo,
					MessageBoxDefaultButton.Button2);

				if (objResult == DialogResult.No)
				{
					return;
				}
			}

			Gui.Hauptformular.Cursor = Cursors.WaitCursor;
			List<string> guidListe = guids.ToList();
			// Counted before companion entries are added, so the success message reports the
			// user's own count. Two selected payload entries with two companions are reported as 2
			// entries, although 4 log entries are removed.
			int anzahl = guidListe.Count;

			try
			{
				// Ermittle die zugehörigen Protokolleinträge und füge hinzu
				this.ErmittleZugehoerigeProtokolleintraege(ref guidListe);
				// Companion GUIDs are added first, so the files and log entries of both halves of
				// a pair go together.
				this.LoescheDateienDerProtokolleintraege(guidListe);

				if (Protokoll != null)
				{
					// The result is checked against FehlGeschlagen only. Any other outcome counts
					// as success for the message below.
					ProcessingResult des = Protokoll.TryDeleteLogEntry(guidListe, out string errDelLog);

					if (des == ProcessingResult.FehlGeschlagen)
					{
						MessageBoxService.Show(KurzprotokollFormular, MessageBoxIcon.Warning, errDelLog);
					}

					// Rereads the log whatever the outcome, so the list shows what the reader
					// actually still holds.
					this.AktualisiereKurzprotokollListe();

					if (des != ProcessingResult.FehlGeschlagen)
					{
						string bezeichnung = Helper.GetSingularPlural(anzahl, "Eintrag wurde", "Einträge wurden");
						string strInfo = $"{anzahl} {bezeichnung} gelöscht!";
						MessageBoxService.Show(KurzprotokollFormular, MessageBoxIcon.Information, strInfo);
					}
				}
			}
			finally
			{
				Gui.Hauptformular.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Löscht die markierten Einträge des Kurzprotokolls
		/// </summary>
		private void LoescheMarkierteEintraege()
		{
			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			// Walks every row index and keeps those that are selected, reading each hidden Id
			// column. The query is lazy and runs inside LoescheEintraege while the list is still
			// unchanged.
			IEnumerable<string> guids = Enumerable.Range(0, KurzprotokollFormular.listProtokoll.ListCount)
				.Where(i => KurzprotokollFormular.listProtokoll.SelectedIndices.Contains(i))
				.Select(i => KurzprotokollFormular.listProtokoll.GetDisplayText(i, (int)ColumnsAg.Id));

			this.LoescheEintraege(guids);
		}

		/// <summary>
		/// Löscht die markierten Einträge des Kurzprotokolls
		/// </summary>
		/// <param name="sender">Der Sender des Ereignisses</param>
		/// <param name="e">Ereignisparameter</param>
		private void MarkierteEintraegeLoeschen(object sender, EventArgs e)
		{
			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			// Builds the question from the number of selected rows, using the article and noun
			// text Helper.GetSingularPlural picks for that count. The count is inserted only in
			// the second noun variant.
			string bezeichnung = Helper.GetSingularPlural(KurzprotokollFormular.listProtokoll.SelectedIndices.Count, $"den", $"die");
			string markierteEintraege = Helper.GetSingularPlural(KurzprotokollFormular.listProtokoll.SelectedIndices.Count, $"markierten Eintrag", $"{KurzprotokollFormular.listProtokoll.SelectedIndices.Count} markierten Einträge");
			string bestaetigungsText = $"Wollen Sie {bezeichnung} {markierteEintraege} wirklich löschen?";
			if (MessageBoxService.Show(
				KurzprotokollFormular,
				MessageBoxIcon.Question,
				bestaetigungsText,
				MessageBoxButtons.YesNo,
				MessageBoxDefaultButton.Button2) == DialogResult.No)
			{
				return;
			}

			this.LoescheMarkierteEintraege();
		}

		/// <summary>
		/// Prüft die Anzahl der Spalten der Überschrift und der Eintragszeile auf Unterschiede
		/// </summary>
		/// <param name="zeile">Die anzuzeigende Zeile</param>
		/// <param name="variante">Die Variante</param>
		private void PruefeSpaltenanzahl(string zeile, DakotaVariante variante)
		{
			string strUeberschrift = variante == DakotaVariante.AG ? UeberschriftProtokollAg : UeberschriftProtokollLe;
			int anzahlUeberschrift = strUeberschrift.Split(';').Length;
			int anzahlZeile = zeile.Split('\u0001').Length;

			if (anzahlUeberschrift != anzahlZeile)
			{
				throw new InvalidDataException("Die Anzahl der Spalten in der Überschrift und der Zeile stimmen nicht überein");
			}
		}

		/// <summary>
		/// Registriert den Click-Handler für den Löschknopf
		/// </summary>
		/// <param name="form">Die Detail-Form</param>
		/// <param name="eintrag">Der zugehörige Protokolleintrag</param>
		private void RegistriereLoeschenHandler(KurzprotokollDetailForm form, ProtokollItem eintrag)
		{
			form.cmdLoeschen.Click += (_, _) =>
			{
				// The delete button removes only the entry shown in the dialog, with its
				// companions, not the list selection. No second question follows, because
				// LoescheEintraege gets no confirmation text.
				if (!this.FrageJaNein(form, "Wollen Sie den Eintrag wirklich löschen?"))
				{
					return;
				}

				// Deletes only the entry of the detail form, not the whole list selection.
				this.LoescheEintraege(new[] { eintrag.Guid });
				// Closes the dialog after the list has been reloaded, because the entry it shows
				// no longer exists.
				form.Close();
			};
		}

		/// <summary>
		/// Registriert den Click-Handler für den Neuversand-Knopf
		/// </summary>
		/// <param name="form">Die Detail-Form</param>
		/// <param name="eintrag">Der zugehörige Protokolleintrag</param>
		private void RegistriereNeuversandHandler(KurzprotokollDetailForm form, ProtokollItem eintrag)
		{
			// The payload path is worked out once, when the dialog opens, and captured by the
			// click handler. Resending is possible only when both the file and its ".AUF"
			// companion exist.
			string nutzdatenDatei = this.ErmittleNutzdatenDatei(eintrag.AktionsListe, eintrag.Guid);
			form.cmdNeuversand.Enabled = File.Exists(nutzdatenDatei) && File.Exists(nutzdatenDatei + ".AUF");

			if (!form.cmdNeuversand.Enabled)
			{
				return;
			}

			// The handler is attached only when the button is enabled.
			form.cmdNeuversand.Click += (_, _) =>
			{
				if (!this.FrageJaNein(form, "Wollen Sie die Datei wirklich erneut versenden?"))
				{
					return;
				}

				// On success the list is reloaded and the dialog closed. On failure the error is
				// shown, the list is still reloaded, and the dialog stays open.
				if (this.VersendeEintragErneut(form, nutzdatenDatei, eintrag, out string err))
				{
					this.ZeigeInfo(form, "Die Datei wurde erfolgreich versandt!", MessageBoxIcon.Information);
					this.AktualisiereKurzprotokollListe();
					form.Close();
				}
				else
				{
					this.ZeigeInfo(form, "Die Datei konnte nicht versandt werden! " + err, MessageBoxIcon.Warning);
					this.AktualisiereKurzprotokollListe();
				}
			};
		}

		/// <summary>
		/// Setzt die Parameter der Split-Spalte
		/// </summary>
		/// <param name="split">Die Split-Leiste</param>
		/// <param name="index">Index der Spalte</param>
		/// <param name="width">Breite der Spalte (-1 gibt nichts vor)</param>
		/// <param name="visible">Sichtbarkeit</param>
		/// <param name="fetchStyle">FetchStyles-Ereignis</param>
		/// <param name="hAlign">Horizontale Ausrichtung (Text)</param>
		/// <param name="headingAlign">Horizontale Ausrichtung der Überschriften</param>
		/// <param name="minWidth">Minimale Breite der Spalte</param>
		private void SetColumn(Split split, int index, int width = -1, bool visible = true, bool fetchStyle = false, AlignHorzEnum? hAlign = null, AlignHorzEnum? headingAlign = null, int? minWidth = null)
		{
			// Passing -1 as width leaves the current width. Null alignment or minimum-width
			// arguments also leave those settings as they are, while visibility and FetchStyle are
			// always set.
			C1DisplayColumn column = split.DisplayColumns[index];
			if (width >= 0)
			{
				column.Width = width;
			}

			column.Visible = visible;
			column.FetchStyle = fetchStyle;

			if (hAlign.HasValue)
			{
				column.Style.HorizontalAlignment = hAlign.Value;
			}

			if (headingAlign.HasValue)
			{
				column.HeadingStyle.HorizontalAlignment = headingAlign.Value;
			}

			if (minWidth.HasValue)
			{
				column.MinWidth = minWidth.Value;
			}
		}

		/// <summary>
		/// Registriert einen Ereignishandler sicher.
		/// Bei erneutem Aufruf wird der alte Handler entfernt und nur der neue registriert.
		/// </summary>
		/// <param name="target">Das Objekt, dessen Ereignis abonniert werden soll.</param>
		/// <param name="eventName">Der Name des Ereignisses (z.B. "Click", "TextChanged").</param>
		/// <param name="handler">Der neue Event-Handler.</param>
		private void SetHandler(object target, string eventName, Delegate handler)
		{
			// Ereignis via Reflection holen
			EventInfo evt = target.GetType().GetEvent(eventName);
			// An event name the target type lacks is skipped without an error, so a control that
			// lacks that event just gets no handler.
			if (evt == null)
			{
				// Ereignis nicht gefunden
				return;
			}

			// Holt den Delegattyp (z.B. EventHandler)
			Type eventHandlerType = evt.EventHandlerType;
			if (eventHandlerType == null)
			{
				return;
			}

			// Vorherigen Handler (falls vorhanden) entfernen
			Delegate existingHandler;
			// Removes the delegate stored for this control and event, then attaches a new one.
			// Delegate.CreateDelegate rebuilds the handler as the event's own delegate type from
			// the handler's Target and Method. That lets a method written for EventHandler, such
			// as DetailsAnzeigen, attach to MouseDoubleClick, whose delegate type has a more
			// derived argument.
			if (_eventHandlers.TryGetValue((target, eventName), out existingHandler))
			{
				evt.RemoveEventHandler(target, existingHandler);
			}

			// Delegat des Ereignistyps erzeugen
			Delegate typedHandler = Delegate.CreateDelegate(eventHandlerType, handler.Target, handler.Method);

			// Neuen Handler hinzufügen
			evt.AddEventHandler(target, typedHandler);

			// Handler im Dictionary speichern (oder aktualisieren)
			_eventHandlers[(target, eventName)] = typedHandler;
		}

		/// <summary>
		/// Setzt den Datei-Typ-Text im Detail-Formular
		/// </summary>
		/// <param name="form">Die Detail-Form</param>
		/// <param name="typ">Der Dateityp</param>
		private void SetzeDateiTypText(KurzprotokollDetailForm form, DakotaConstant.FileType typ)
		{
			TextBox txt = form.txtDateiTyp;

			// Maps each known file type to its German label. Any type not listed is shown as
			// "Unbekannt".
			txt.Text = typ switch
			{
				DakotaConstant.FileType.NutzdatenDatei => "Nutzdatendatei",
				DakotaConstant.FileType.AuftragsSatzDateiDerNutzdatenDatei => "Auftragssatzdatei der NutzdatenDatei",
				DakotaConstant.FileType.VerschluesselteDatei => "Verschlüsselte Datei",
				DakotaConstant.FileType.AuftragsSatzDateiDerVerschluesseltenDatei => "Auftragssatzdatei der verschlüsselten Datei",
				DakotaConstant.FileType.ExtraStatusabfrage => "Statusabfrage",
				DakotaConstant.FileType.ExtraQuittung => "Quittung",
				DakotaConstant.FileType.AuftragsSatzDateiOhneNutzdatenDatei => "Auftragssatzdatei ohne Nutzdatendatei",
				DakotaConstant.FileType.NutzdatenDateiOhneAuftragssatzDatei => "Nutzdatendatei ohne Auftragssatzdatei",
				DakotaConstant.FileType.ZertifizierungsAntrag => "Zertifizierungsantrag",
				DakotaConstant.FileType.TechnischerFehler => "Technischer Fehler",
				_ => "Unbekannt"
			};
		}

		/// <summary>
		/// Setzt die Ereignisse des Kurzprotokolls
		/// </summary>
		private void SetzeEreignisse()
		{
			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			if (Gui?.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			// FilterTextBoxen
			SetHandler(Gui.Hauptformular.vonDatum, nameof(Gui.Hauptformular.vonDatum.ChangeCommitted), new EventHandler(FilterChanged));
			// The date pickers react to ChangeCommitted, the combo to SelectedIndexChanged and the
			// check box to CheckedChanged; all four lead into FilterChanged.
			SetHandler(Gui.Hauptformular.bisDatum, nameof(Gui.Hauptformular.bisDatum.ChangeCommitted), new EventHandler(FilterChanged));
			SetHandler(Gui.Hauptformular.cboAnnahmeStellen, nameof(Gui.Hauptformular.cboAnnahmeStellen.SelectedIndexChanged), new EventHandler(FilterChanged));
			SetHandler(Gui.Hauptformular.chkNurFehlerhafteAnzeigen, nameof(Gui.Hauptformular.chkNurFehlerhafteAnzeigen.CheckedChanged), new EventHandler(FilterChanged));
			SetHandler(Gui.Hauptformular.KurzProtoFiltern, nameof(Gui.Hauptformular.KurzProtoFiltern.Click), new EventHandler(KurzProtoFilternClick));

			// Formular-Ereignisse
			SetHandler(KurzprotokollFormular.listProtokoll, nameof(KurzprotokollFormular.listProtokoll.ColHeadClick), new C1.Win.List.ColEventHandler(SpaltenKopfClick));
			// Every registration goes through SetHandler, so calling Anzeigen again replaces these
			// handlers instead of adding more.
			SetHandler(KurzprotokollFormular.listProtokoll, nameof(KurzprotokollFormular.listProtokoll.Click), new EventHandler(ListProtokollClick));
			SetHandler(KurzprotokollFormular.listProtokoll, nameof(KurzprotokollFormular.listProtokoll.MouseDoubleClick), new EventHandler(DetailsAnzeigen));
			SetHandler(KurzprotokollFormular.listProtokoll, nameof(KurzprotokollFormular.listProtokoll.MouseClick), new MouseEventHandler(ListProtokollMouseClick));
			SetHandler(KurzprotokollFormular.listProtokoll, nameof(KurzprotokollFormular.listProtokoll.KeyDown), new KeyEventHandler(ListProtokollKeyDown));

			SetHandler(Gui.Hauptformular.contextMenuKurzProtokoll, nameof(Gui.Hauptformular.contextMenuKurzProtokoll.Opening), new CancelEventHandler(ContextMenuKurzProtokollOpening));

			// Hauptformular-Ereignisse
			SetHandler(Gui.Hauptformular.ribKurzProtoDrucken, nameof(Gui.Hauptformular.ribKurzProtoDrucken.Click), new EventHandler(KurzProtoDrucken));
			// Ribbon buttons and context-menu entries share the same handlers, so both paths
			// behave the same.
			SetHandler(Gui.Hauptformular.ribKurzProtoDetails, nameof(Gui.Hauptformular.ribKurzProtoDetails.Click), new EventHandler(DetailsAnzeigen));
			SetHandler(Gui.Hauptformular.ribKurzProtoMarkierteLoeschen, nameof(Gui.Hauptformular.ribKurzProtoMarkierteLoeschen.Click), new EventHandler(MarkierteEintraegeLoeschen));
			SetHandler(Gui.Hauptformular.ribKurzProtoFehlerhafteLoeschen, nameof(Gui.Hauptformular.ribKurzProtoFehlerhafteLoeschen.Click), new EventHandler(FehlerhafteEintraegeLoeschen));
			SetHandler(Gui.Hauptformular.markierteEintraegeLoeschenToolStripMenuItem, nameof(Gui.Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Click), new EventHandler(MarkierteEintraegeLoeschen));
			SetHandler(Gui.Hauptformular.listeDruckenToolStripMenuItem, nameof(Gui.Hauptformular.listeDruckenToolStripMenuItem.Click), new EventHandler(KurzProtoDrucken));
			SetHandler(Gui.Hauptformular.detailsAnzeigenToolStripMenuItem, nameof(Gui.Hauptformular.detailsAnzeigenToolStripMenuItem.Click), new EventHandler(DetailsAnzeigen));

			// The context-menu entries get the ribbon buttons' large images.
			Gui.Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Image = Gui.Hauptformular.ribKurzProtoMarkierteLoeschen.LargeImage;
			Gui.Hauptformular.detailsAnzeigenToolStripMenuItem.Image = Gui.Hauptformular.ribKurzProtoDetails.LargeImage;
			Gui.Hauptformular.listeDruckenToolStripMenuItem.Image = Gui.Hauptformular.ribKurzProtoDrucken.LargeImage;
		}

		/// <summary>
		/// Setzt den Header für die Variante Annahmestelle
		/// </summary>
		private void SetzeHeaderKurzprotokollAg()
		{
			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			C1List listProtokoll = KurzprotokollFormular.listProtokoll;
			Split split = listProtokoll.Splits[0];

			// AddItemTitles creates the columns from the title string. It must run before
			// DisplayColumns are indexed by the ColumnsAg values below.
			listProtokoll.AddItemTitles(UeberschriftProtokollAg);
			listProtokoll.SpringMode = true;
			listProtokoll.FetchRowStyles = true;
			split.AllowColMove = false;
			split.Style.VerticalAlignment = AlignVertEnum.Center;
			// Each row is three pixels taller than the font.
			listProtokoll.ItemHeight = listProtokoll.Font.Height + 3;

			foreach (C1DisplayColumn col in split.DisplayColumns)
			{
				col.Style.Trimming = StringTrimming.EllipsisCharacter;
				col.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
				col.HeadingStyle.WrapText = false;
			}

			//                                  Index, Breite, Sichtbar, FetchStyle, HAlign, HeadingAlign, MinBreite
			SetColumn(split, (int)ColumnsAg.Id, 0, false, false, null, null, null);                                   // Id
			// The three step columns start at width 0 and get their real width below. The Id and
			// Info columns stay hidden.
			SetColumn(split, (int)ColumnsAg.Datei, 80, true, false, null, null, null);                                // Datei
			SetColumn(split, (int)ColumnsAg.Kassenart, 60, true, false, null, null, null);                            // Kassenart
			SetColumn(split, (int)ColumnsAg.Dateifolgenummer, 60, true, false, AlignHorzEnum.Center, AlignHorzEnum.Center, null); // Dateifolgenummer
			SetColumn(split, (int)ColumnsAg.Pruefen, 0, true, true, null, null, null);                               // Prüfen
			SetColumn(split, (int)ColumnsAg.PruefenInfo, 0, false, false, null, null, null);                         // PruefenInfo
			SetColumn(split, (int)ColumnsAg.VerEntschluesseln, 0, true, true, null, null, null);                       // Ver-/Entschlüsseln
			SetColumn(split, (int)ColumnsAg.VerEntschluesselnInfo, 0, false, false, null, null, null);               // VerEntschluesselnInfo
			SetColumn(split, (int)ColumnsAg.UebertragenEmpfangen, 0, true, true, null, null, null);                   // Übertragen/Empfangen
			SetColumn(split, (int)ColumnsAg.UebertragenEmpfangenInfo, 0, false, false, null, null, null);             // UebertragenEmpfangenInfo
			SetColumn(split, (int)ColumnsAg.Uebertragungsart, 80, true, false, AlignHorzEnum.Center, AlignHorzEnum.Center, null); // Versandart
			SetColumn(split, (int)ColumnsAg.Verarbeitungsbestaetigung, 80, true, true, null, null, null);             // Verarbeitungsbestätigung
			SetColumn(split, (int)ColumnsAg.VerarbeitungsbestaetigungInfo, 0, false, false, null, null, null);       // VerarbeitungsbestaetigungInfo
			SetColumn(split, (int)ColumnsAg.Loeschauftrag, 80, true, true, null, null, null);                         // Löschauftrag
			SetColumn(split, (int)ColumnsAg.LoeschauftragInfo, 0, false, false, null, null, null);                   // LoeschauftragInfo
			SetColumn(split, (int)ColumnsAg.EmpfaengerNutzer, 0, false, false, null, null, null);                    // Empfänger

			// Shares out the width left after 25 pixels and all fixed columns. With a 1000-pixel
			// list, the fixed visible widths of 80+60+60+80+80+80 = 440 leave 535. Each of the
			// three step columns then gets 535 / 3 = 178 pixels, at least 120.
			int verbleibend = listProtokoll.Width - 25;
			foreach (C1DisplayColumn col in split.DisplayColumns)
			{
				verbleibend -= col.Width;
			}

			int einDrittel = verbleibend / 3;

			foreach (ColumnsAg index in new[] { ColumnsAg.Pruefen, ColumnsAg.VerEntschluesseln, ColumnsAg.UebertragenEmpfangen })
			{
				split.DisplayColumns[(int)index].Width = einDrittel;
				split.DisplayColumns[(int)index].MinWidth = 120;
			}
		}

		/// <summary>
		/// Setzt den Header für die Variante Leistungserbringer
		/// </summary>
		private void SetzeHeaderKurzprotokollLe()
		{
			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			C1List listProtokoll = KurzprotokollFormular.listProtokoll;
			Split split = listProtokoll.Splits[0];

			// Same setup as for AG, with the LE titles and ColumnsLe positions.
			listProtokoll.AddItemTitles(UeberschriftProtokollLe);
			listProtokoll.SpringMode = true;
			listProtokoll.FetchRowStyles = true;
			split.AllowColMove = false;

			foreach (C1DisplayColumn col in split.DisplayColumns)
			{
				col.Style.Trimming = StringTrimming.EllipsisCharacter;
				col.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
				col.HeadingStyle.WrapText = false;
			}

			split.Style.VerticalAlignment = AlignVertEnum.Center;
			listProtokoll.ItemHeight = listProtokoll.Font.Height + 3;

			//                              Index, Breite, Sichtbar, FetchStyle, HAlign, HeadingAlign, MinBreite
			SetColumn(split, (int)ColumnsLe.Id, 0, false, false, null, null, null);                                           // Id
			SetColumn(split, (int)ColumnsLe.Datei, 80, true, false, null, null, null);                                        // Datei
			SetColumn(split, (int)ColumnsLe.Absender, 120, true, false, null, null, null);                                    // Absender
			SetColumn(split, (int)ColumnsLe.Empfaenger, 120, true, false, null, null, null);                                  // Empfänger
			SetColumn(split, (int)ColumnsLe.Pruefen, 0, true, true, null, null, null);                                       // Prüfen
			SetColumn(split, (int)ColumnsLe.PruefenInfo, 0, false, false, null, null, null);                                 // PruefenInfo
			SetColumn(split, (int)ColumnsLe.VerEntschluesseln, 0, true, true, null, null, null);                               // Ver-/Entschlüsseln
			SetColumn(split, (int)ColumnsLe.VerEntschluesselnInfo, 0, false, false, null, null, null);                       // VerEntschluesselnInfo
			SetColumn(split, (int)ColumnsLe.UebertragenEmpfangen, 0, true, true, null, null, null);                           // Übertragen/Empfangen
			SetColumn(split, (int)ColumnsLe.UebertragenEmpfangenInfo, 0, false, false, null, null, null);                     // UebertragenEmpfangenInfo
			SetColumn(split, (int)ColumnsLe.Uebertragungsart, 80, true, false, AlignHorzEnum.Center, AlignHorzEnum.Center, null);  // Versandart
			SetColumn(split, (int)ColumnsLe.EmpfaengerNutzer, 0, false, false, null, null, null);                            // Empfänger

			// With a 1000-pixel list, Datei 80 + Absender 120 + Empfänger 120 + Versandart 80 =
			// 400 leave 575. Each step column then gets 191 pixels, at least 100.
			int verbleibend = listProtokoll.Width - 25;
			foreach (C1DisplayColumn col in split.DisplayColumns)
			{
				verbleibend -= col.Width;
			}

			int einDrittel = verbleibend / 3;

			foreach (ColumnsLe index in new[] { ColumnsLe.Pruefen, ColumnsLe.VerEntschluesseln, ColumnsLe.UebertragenEmpfangen })
			{
				split.DisplayColumns[(int)index].Width = einDrittel;
				split.DisplayColumns[(int)index].MinWidth = 100;
			}
		}

		/// <summary>
		/// Setzt die Kassenart und Kommunikation
		/// </summary>
		/// <param name="form">Die Detail-Form</param>
		/// <param name="eintrag">Der Protokolleintrag</param>
		private void SetzeKassenArtUndKommunikation(KurzprotokollDetailForm form, ProtokollItem eintrag)
		{
			// Only AG shows the Kassenart field. AG shows the raw sender and receiver values,
			// every other variant the names resolved through
			// ErmittleNameDesAbsendersOderEmpfaengers.
			bool isAg = FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG;
			form.txtKassenArt.Visible = form.lblKassenArt.Visible = isAg;
			if (isAg)
			{
				form.txtKassenArt.Text = eintrag.GetKassenartWert();
				form.txtAbsender.Text = eintrag.GetAbsenderWert();
				form.txtEmpfaenger.Text = eintrag.GetEmpfaengerWert();
			}
			else
			{
				form.txtAbsender.Text = this.ErmittleNameDesAbsendersOderEmpfaengers(eintrag.GetAbsenderWert());
				form.txtEmpfaenger.Text = this.ErmittleNameDesAbsendersOderEmpfaengers(eintrag.GetEmpfaengerWert());
			}
		}

		/// <summary>
		/// Zeigt das Kurzprotokoll im Hauptformular an
		/// </summary>
		private void SetzeKurzprotokoll()
		{
			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			if (Gui?.Hauptformular == null)
			{
				throw new InvalidOperationException("Gui.Hauptformular ist null.");
			}

			// The order matters: the combo is filled first, the columns must exist before the list
			// is filled, and the handlers are wired last.
			this.FuelleAnnahmeStellenInKurzprotokoll();

			if (FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
			{
				this.SetzeHeaderKurzprotokollAg();
			}
			else
			{
				this.SetzeHeaderKurzprotokollLe();
			}

			KurzprotokollFormular.Select();
			// The initial order is the Prüfen column, descending.
			SortierReihenFolge = SortOrder.Absteigend;

			if (FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG)
			{
				SortierSpalte = (int)ColumnsAg.Pruefen;
			}
			else
			{
				SortierSpalte = (int)ColumnsLe.Pruefen;
			}

			// Sorts before filling, because rows are added in list order.
			this.SortiereProtokoll(FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp, SortierSpalte, SortierReihenFolge);
			this.FuelleKurzprotokollListe();
			this.SetzeEreignisse();
			Gui.Hauptformular.Cursor = Cursors.Default;
			Cursor.Current = Cursors.Default;
			KurzprotokollFormular.listProtokoll.Select();
		}

		/// <summary>
		/// Setzt die Übertragungsdaten (ResponseID und Versandart)
		/// </summary>
		/// <param name="form">Die Detail-Form</param>
		/// <param name="eintrag">Der Protokolleintrag</param>
		private void SetzeUebertragungsDaten(KurzprotokollDetailForm form, ProtokollItem eintrag)
		{
			string artBezeichnung = string.Empty;
			TransmissionType uebertragungsArt = TransmissionType.Unbekannt;
			string responseIds = this.ErmittleResponseId(eintrag, ref artBezeichnung, ref uebertragungsArt);

			// The response ID is shown only for the KomServer types Http, Mtom and Synchron.
			form.lblResponseId.Visible = this.IsKomServerTransmission(uebertragungsArt);
			form.txtResponseId.Visible = this.IsKomServerTransmission(uebertragungsArt);
			form.txtResponseId.Text = responseIds;
			form.txtVersandEmpfangsart.Text = artBezeichnung;
		}

		/// <summary>
		/// Formatiert und zeigt die Zeitstempel des Protokolleintrags an
		/// </summary>
		/// <param name="form">Die Detail-Form</param>
		/// <param name="eintrag">Der Protokolleintrag</param>
		private void SetzeZeitstempel(KurzprotokollDetailForm form, ProtokollItem eintrag)
		{
			// The detail dialog shows only the check, encryption and transfer steps, each as time
			// plus info text.
			form.txtPruefen.Text = FormatZeitstempel(eintrag.GetPruefZeitpunkt(out _, out string pruefInfo), pruefInfo);
			form.txtVerEntschluesseln.Text = FormatZeitstempel(eintrag.GetVerEntschluesselnZeitpunkt(out _, out string verInfo), verInfo);
			form.txtUebertragenEmpfangen.Text = FormatZeitstempel(eintrag.GetUebertragenZeitpunkt(out _, out string uebInfo), uebInfo);
		}

		/// <summary>
		/// Sortiert das Protokoll nach den angegebenen Spalten
		/// </summary>
		/// <param name="dakotaVariante">Die DakotaVariante</param>
		/// <param name="sortierSpalte">Die Spalte für die Sortierung</param>
		/// <param name="sortierReihenFolge">Die Reihenfolge der Sortierung</param>
		private void SortiereProtokoll(DakotaVariante dakotaVariante, int sortierSpalte, SortOrder sortierReihenFolge)
		{
			if (ProtokollEintraege == null || ProtokollEintraege.Count == 0)
			{
				return;
			}

			// The direction is set on a static member of ProtokollItem, which the comparison
			// methods read. It applies to every sort, not just this list.
			ProtokollItem.SortierReihenFolge = sortierReihenFolge;

			if (dakotaVariante == DakotaVariante.AG)
			{
				// Columns without a case, such as Id, the Info columns and, for AG,
				// Verarbeitungsbestätigung and Löschauftrag, leave the order unchanged.
				switch (sortierSpalte)
				{
					case (int)ColumnsAg.Datei:
						ProtokollEintraege.Sort(ProtokollItem.DateinameVergleichen);
						break;
					case (int)ColumnsAg.Kassenart:
						ProtokollEintraege.Sort(ProtokollItem.KassenartVergleichen);
						break;
					case (int)ColumnsAg.Dateifolgenummer:
						ProtokollEintraege.Sort(ProtokollItem.DateifolgenummerVergleichen);
						break;
					case (int)ColumnsAg.Pruefen:
						ProtokollEintraege.Sort(ProtokollItem.PruefZeitpunktVergleichen);
						break;
					case (int)ColumnsAg.VerEntschluesseln:
						ProtokollEintraege.Sort(ProtokollItem.VerEntschluesselnZeitpunktVergleichen);
						break;
					case (int)ColumnsAg.UebertragenEmpfangen:
						ProtokollEintraege.Sort(ProtokollItem.UebertragenZeitpunktVergleichen);
						break;
					case (int)ColumnsAg.Uebertragungsart:
						ProtokollEintraege.Sort(ProtokollItem.UebertragungsartVergleichen);
						break;
				}
			}
			else if (dakotaVariante == DakotaVariante.LE)
			{
				switch (sortierSpalte)
				{
					case (int)ColumnsLe.Datei:
						ProtokollEintraege.Sort(ProtokollItem.DateinameVergleichen);
						break;
					case (int)ColumnsLe.Absender:
						ProtokollEintraege.Sort(ProtokollItem.AbsenderVergleichen);
						break;
					case (int)ColumnsLe.Empfaenger:
						ProtokollEintraege.Sort(ProtokollItem.EmpfaengerVergleichen);
						break;
					case (int)ColumnsLe.Pruefen:
						ProtokollEintraege.Sort(ProtokollItem.PruefZeitpunktVergleichen);
						break;
					case (int)ColumnsLe.VerEntschluesseln:
						ProtokollEintraege.Sort(ProtokollItem.VerEntschluesselnZeitpunktVergleichen);
						break;
					case (int)ColumnsLe.UebertragenEmpfangen:
						ProtokollEintraege.Sort(ProtokollItem.UebertragenZeitpunktVergleichen);
						break;
					case (int)ColumnsLe.Uebertragungsart:
						ProtokollEintraege.Sort(ProtokollItem.UebertragungsartVergleichen);
						break;
				}
			}
		}

		/// <summary>
		/// Ereignis des Spalten-Klicks der Protokollliste
		/// </summary>
		/// <param name="sender">Der Sender des Ereignisses</param>
		/// <param name="e">Ereignisparameter</param>
		private void SpaltenKopfClick(object sender, ColEventArgs e)
		{
			if (KurzprotokollFormular == null)
			{
				throw new InvalidOperationException("KurzprotokollFormular ist null.");
			}

			// Clicking a different column starts ascending; clicking the same column again flips
			// the direction. The first click on Prüfen after opening therefore turns its initial
			// descending order into ascending.
			if (SortierSpalte != e.ColIndex)
			{
				SortierSpalte = e.ColIndex;
				SortierReihenFolge = SortOrder.Aufsteigend;
			}
			else
			{
				SortierReihenFolge = SortierReihenFolge == SortOrder.Absteigend ? SortOrder.Aufsteigend : SortOrder.Absteigend;
			}

			KurzprotokollFormular.Cursor = Cursors.WaitCursor;
			this.SortiereProtokoll(FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp, SortierSpalte, SortierReihenFolge);
			this.FuelleKurzprotokollListe();
			KurzprotokollFormular.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Versendet einen Archiv-Eintrag erneut
		/// </summary>
		/// <param name="owner">Der Eltern-Dialog</param>
		/// <param name="nutzdatenDatei">Der Pfad der NutzDatenDatei</param>
		/// <param name="protokollEintrag">Der Protokolleintrag</param>
		/// <param name="err">Fehleranzeige</param>
		/// <returns>Gibt true wenn die Dateien erneut versandt wurden</returns>
		private bool VersendeEintragErneut(IWin32Window owner, string nutzdatenDatei, ProtokollItem protokollEintrag, out string err)
		{
			// The companion path is derived before the checks. An empty payload path, a missing
			// payload file or a missing companion each end with an error text.
			string auftragssatzDatei = nutzdatenDatei + ".AUF";
			if (nutzdatenDatei.IsEmpty())
			{
				err = "Die Nutzdatendatei ist im Protokoll nicht enthalten!";
				return false;
			}

			if (!File.Exists(nutzdatenDatei))
			{
				err = "Die Nutzdatendatei \"" + nutzdatenDatei + "\" existiert nicht!";
				return false;
			}

			if (!File.Exists(auftragssatzDatei))
			{
				err = "Die Auftragssatzdatei \"" + nutzdatenDatei + "\" existiert nicht!";
				return false;
			}

			string dateiName = string.Empty;
			string kopieDateiName = string.Empty;

			try
			{
				// Uns interessiert der eigentliche Dateiname
				dateiName = Path.GetFileName(nutzdatenDatei);
				// Removes the GUID from the archive file name, then drops its last character,
				// meant to be the separator next to the GUID. "DATEI1.<guid>" becomes "DATEI1".
				if (!dateiName.IsEmpty())
				{
					// Die GUID des Protokolleintrags im Archiv-Dateinamen samt Trennzeichen entfernen
					dateiName = dateiName.Replace(protokollEintrag.Guid, string.Empty);
					// If nothing is left after the GUID is removed, the range [..^1] throws. The
					// catch below turns that into an error text.
					dateiName = dateiName[..^1];

					// Name der Auftragssatzdatei
					kopieDateiName = dateiName + ".AUF";
				}
			}
			catch (Exception ex)
			{
				err = "Der Dateiname der Nutzdatendatei \"" + nutzdatenDatei + "\" kann nicht bestimmt werden! " + ex.Message;
				return false;
			}

			// A name that is empty after stripping cannot be sent.
			if (dateiName.IsEmpty())
			{
				err = "Der Dateiname der Nutzdatendatei \"" + nutzdatenDatei + "\" ist leer!";
				return false;
			}

			// Temporäres Verzeichnis aufbauen
			string strTempDir = Helper.GetTempDirectory();
			// The copies are made in a fresh temporary directory. Every failure path that follows
			// the copy steps deletes it again.
			if (!Helper.CreateDirectory(strTempDir, out err))
			{
				return false;
			}

			// Both the payload and the order record are copied with overwrite, and their write
			// protection is cleared, so later steps can change the files.
			try
			{
				// Nutzdatendatei in das temporäre Verzeichnis kopieren
				File.Copy(nutzdatenDatei, Path.Combine(strTempDir, dateiName), true);
			}
			catch (Exception ex)
			{
				err = $"Die Nutzdatendatei \"{nutzdatenDatei}\" kann nicht nach \"{strTempDir}\" kopiert werden! {ex.Message}";
				Helper.DeleteDirectory(strTempDir, bRecursive: true);
				return false;
			}

			if (!Helper.LoescheSchreibschutz(Path.Combine(strTempDir, dateiName), out err))
			{
				Helper.DeleteDirectory(strTempDir, bRecursive: true);
				return false;
			}

			try
			{
				// Auftragssatzdatei kopieren
				File.Copy(auftragssatzDatei, Path.Combine(strTempDir, kopieDateiName), true);
			}
			catch (Exception ex)
			{
				err = $"Die Auftragssatzdatei \"{nutzdatenDatei}" + ".AUF\" kann nicht nach \"" + strTempDir + "\" kopiert werden! " + ex.Message;
				Helper.DeleteDirectory(strTempDir, bRecursive: true);
				return false;
			}

			if (!Helper.LoescheSchreibschutz(Path.Combine(strTempDir, kopieDateiName), out err))
			{
				Helper.DeleteDirectory(strTempDir, bRecursive: true);
				return false;
			}

			// The transfer shows its progress window owned by the detail dialog.
			Verarbeiten.DateiVersand.ZeigeFortschrittsFormularAn = true;
			Verarbeiten.DateiVersand.FortschrittsFormularOwner = owner;
			string strUebertragungsDatum = $"{DateTime.Now:yyyyMMdd_HHmmss}";

			// Variablen für den Versand setzen
			GefundeneDatei gefundeneDatei = new GefundeneDatei
			{
				Guid = protokollEintrag.Guid,
				Verschluesselungsverfahren = protokollEintrag.VerschluesselungsVerfahren == 0 ? EncryptionType.PKCS7 : protokollEintrag.VerschluesselungsVerfahren,
				NeuversandAusArchiv = true,
				Dateipfad = Path.Combine(strTempDir, dateiName),
				Ausgabepfad = Verarbeiten.ErmittleAusgabepfad(),
				Dateiname = dateiName,
				DateiTyp = DakotaConstant.FileType.NutzdatenDatei
			};
			// The encryption method falls back to PKCS7 when the entry stores 0. The encrypted
			// size is read from the temporary copy of the payload.
			gefundeneDatei.DateiGroesseVerschluesselt = Helper.GetFileLength(gefundeneDatei.Dateipfad, out _);
			gefundeneDatei.AbsenderEigner = protokollEintrag.AbsenderEigner;
			gefundeneDatei.AbsenderPhysikalisch = protokollEintrag.AbsenderPhysikalisch;
			gefundeneDatei.EmpfaengerNutzer = protokollEintrag.EmpfaengerNutzer;
			gefundeneDatei.EmpfaengerPhysikalisch = protokollEintrag.EmpfaengerPhysikalisch;
			// The e-mail address is looked up by receiving user for AG and by physical receiver
			// for every other variant.
			gefundeneDatei.EmpfaengerEmailAdresse = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetEmailAdresse(
				FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG ? gefundeneDatei.EmpfaengerNutzer : gefundeneDatei.EmpfaengerPhysikalisch,
				Verarbeiten.GetVerschluesselungsVerfahren());
			// The procedure code is set first, because the synchronous receiver, transfer type,
			// alternative type and target encoding all depend on it.
			gefundeneDatei.VerfahrenKennung = VerarbeitenService.ErmittleVerfahrensKennung(gefundeneDatei.Dateiname, FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp);
			gefundeneDatei.EmpfaengerSynchron = VerarbeitenService.GetSynchronEmpfaenger(gefundeneDatei.Dateipfad, gefundeneDatei.VerfahrenKennung);
			gefundeneDatei.UebertragungsArt = VerarbeitenService.GetTransferType(gefundeneDatei.VerfahrenKennung, gefundeneDatei.EmpfaengerNutzer, gefundeneDatei.EmpfaengerSynchron);
			gefundeneDatei.UebertragungsArtAlternativ = VerarbeitenService.ErmittleAlternativeUebertragungsArt(gefundeneDatei, gefundeneDatei.VerfahrenKennung, gefundeneDatei.EmpfaengerNutzer);
			gefundeneDatei.SourceFileEncoding = VerarbeitenService.GetSourceFileEncoding();
			gefundeneDatei.DestFileEncoding = VerarbeitenService.GetDestFileEncoding(gefundeneDatei.VerfahrenKennung, gefundeneDatei.EmpfaengerNutzer);
			gefundeneDatei.Komprimierung = VerarbeitenService.ErmittleKomprimierung();

			// Ausgabepfad für den Xml-Format2Konverter vorbereiten
			if (gefundeneDatei.UebertragungsArt == TransmissionType.VerzeichnisAusgabe)
			{
				// For directory output, the copies go into a fresh temporary directory instead of
				// the path from ErmittleAusgabepfad.
				gefundeneDatei.Ausgabepfad = Helper.GetTempDirectory();
			}

			gefundeneDatei.DateifolgeNummer = protokollEintrag.DateifolgeNummerAg;

			//Eine neue KassenArt besorgen
			gefundeneDatei.KassenArt = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetKassenArt(gefundeneDatei.EmpfaengerNutzer, Verarbeiten.GetVerschluesselungsVerfahren(), FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp);
			// Builds the target as output path\Kassenart\file name. kassenArtPfad keeps the
			// folder, so the order record lands next to the payload as name.AUF.
			gefundeneDatei.Ausgabepfad = Path.Combine(gefundeneDatei.Ausgabepfad, gefundeneDatei.KassenArt);
			string kassenArtPfad = gefundeneDatei.Ausgabepfad;
			gefundeneDatei.Ausgabepfad = Path.Combine(gefundeneDatei.Ausgabepfad, gefundeneDatei.Dateiname);

			// Datei nach Ausgabepfad kopieren
			try
			{
				// Copies from the archive original, not the temporary copy, with overwrite. Its
				// write protection is then cleared.
				File.Copy(nutzdatenDatei, gefundeneDatei.Ausgabepfad, true);
			}
			catch (Exception ex)
			{
				err = $"Die Nutzdatendatei \"{nutzdatenDatei}\" kann nicht nach \"{gefundeneDatei.Ausgabepfad}\" kopiert werden! " + ex.Message;
				Helper.DeleteDirectory(strTempDir, bRecursive: true);
				return false;
			}

			if (!Helper.LoescheSchreibschutz(gefundeneDatei.Ausgabepfad, out err))
			{
				Helper.DeleteDirectory(strTempDir, bRecursive: true);
				return false;
			}

			// Auftragssatzdatei kopieren
			try
			{
				File.Copy(auftragssatzDatei, Path.Combine(kassenArtPfad, kopieDateiName), true);
			}
			catch (Exception ex)
			{
				err = $"Die Auftragssatzdatei \"{nutzdatenDatei}" + ".AUF\" kann nicht nach \"" + kassenArtPfad + "\" kopiert werden! " + ex.Message;
				Helper.DeleteDirectory(strTempDir, bRecursive: true);
				return false;
			}

			if (!Helper.LoescheSchreibschutz(Path.Combine(kassenArtPfad, kopieDateiName), out err))
			{
				Helper.DeleteDirectory(strTempDir, bRecursive: true);
				return false;
			}

			// Size and creation time are read from the temporary copy. A read error ends the
			// method with that error text.
			gefundeneDatei.DateiGroesse = Helper.GetFileLength(gefundeneDatei.Dateipfad, out err);
			if (!err.IsEmpty())
			{
				return false;
			}

			gefundeneDatei.DateiErstellungsZeitpunkt = Helper.GetFileCreationTime(gefundeneDatei.Dateipfad, out err);
			if (!err.IsEmpty())
			{
				return false;
			}

			// Sends the file. On failure the object's own transfer error text is preferred over
			// err, and the temporary directory is removed.
			bool send = Verarbeiten.UebertrageDatei(gefundeneDatei, gefundeneDatei.UebertragungsArt, strUebertragungsDatum, false, owner, out _, out err);

			if (!send)
			{
				err = "Die Nutzdatendatei \"" + nutzdatenDatei + "\" kann nicht übertragen werden! " + (!string.IsNullOrWhiteSpace(gefundeneDatei?.UebertragungsFehler) ? gefundeneDatei.UebertragungsFehler : err);
				Helper.DeleteDirectory(strTempDir, bRecursive: true);
				return false;
			}

			// On success the temporary directory is removed as well.
			Helper.DeleteDirectory(strTempDir, bRecursive: true);
			return true;
		}

		/// <summary>
		/// Zeigt eine Info-Meldung an
		/// </summary>
		/// <param name="parent">Eltern-Form</param>
		/// <param name="text">Der anzuzeigende Meldungstext</param>
		/// <param name="icon">Das anzuzeigende Icon</param>
		private void ZeigeInfo(Form parent, string text, MessageBoxIcon icon)
		{
			// Shows the text with the given icon, owned by the passed form.
			MessageBoxService.Show(
				parent,
				icon,
				text);
		}
	}
}
