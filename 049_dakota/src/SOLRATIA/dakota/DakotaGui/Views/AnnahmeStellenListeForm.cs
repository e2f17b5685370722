using System.ComponentModel;
using SOLRATIA.dakota.DakotaGui.Controllers;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.DakotaGui.Models;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;


namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Stellt die Liste der vorhandenen Annahmestellen dar. 
/// </summary>
public partial class AnnahmeStellenListeForm : Form
{
	#region --- Konstanten (prikompiliert) --------------------------------------

	/// <summary>
	/// These indices must match the column order in AddHeaderColumns and the SubItems order in
	/// RefreshListView, because cells are read back by position.
	/// </summary>
	private const int COL_ANSPRECHPARTNER = 6;
	private const int COL_EMAIL = 7;
	private const int COL_GUELTIG_AB = 10;
	private const int COL_GUELTIG_BIS = 11;
	// Erste Spalte in der Liste mit der ID
	private const int COL_ID = 0;
	private const int COL_KEYBITLENGTH = 13;
	private const int COL_NAME = 1;
	private const int COL_ORT = 4;
	private const int COL_PLZ = 3;
	private const int COL_POSTFACH = 5;
	private const int COL_SERIENNUMMER = 12;
	private const int COL_STRASSE = 2;
	private const int COL_TELEFAX = 9;
	private const int COL_TELEFON = 8;

	#endregion

	#region --- Felder (private) ------------------------------------------------

	private readonly BindingSource _listBinding = new();

	#endregion

	#region --- Konstruktor -----------------------------------------------------

	/// <summary>
	/// Default Konstruktor. Initialisiert ein neues Objekt der Klasse AnnahmestellenListeForm.
	/// </summary>
	/// <param name="controller">Steuerung der AnnahmeStellen.</param>
	/// <param name="variante">Die zu verwendende Variante.</param>
	/// <param name="formularHelper">Hilfsklasse zur Formatierung der Ausgabe.</param>
	public AnnahmeStellenListeForm
		(AnnahmeStellenListeController controller,
		Variante.Variante variante,
		FormularHelper formularHelper,
		IMessageBoxService messageBoxService)
	{
		ArgumentNullException.ThrowIfNull(controller, nameof(controller));
		ArgumentNullException.ThrowIfNull(variante, nameof(variante));
		ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));
		ArgumentNullException.ThrowIfNull(messageBoxService, nameof(messageBoxService));

		Controller = controller;
		FormularHelper = formularHelper;
		MessageBoxService = messageBoxService;

		InitializeComponent();

		FormularHelper.SystemZeichenSatzSetzen(this);

		// Registering the binding source in components lets Dispose release it together with the
		// form.
		components?.Add(_listBinding);
		_listBinding.DataSource = Controller.AnnahmeStellenListe;

		listAnnahmeStellen.DoubleBuffer();
		this.SetVarianteIcon(variante);
	}

	#endregion

	#region --- Eigenschaften (public) ------------------------------------------

	/// <summary>
	/// The property is hidden so the designer does not write it into InitializeComponent.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool IgnoriereEvents { private get; set; }

	private AnnahmeStellenListeController Controller { get; }

	private FormularHelper FormularHelper { get; }

	private IMessageBoxService MessageBoxService { get; }

	#endregion

	#region --- Methoden --------------------------------------------------------

	/// <summary>
	/// Aktualisiert die Anzeige der Items in der Tabelle.
	/// </summary>
	public void RefreshListView()
	{
		listAnnahmeStellen.BeginUpdate();
		listAnnahmeStellen.Items.Clear();

		// Elements that are not AnnahmeStelleListItemDto are skipped without a row.
		foreach (var item in _listBinding.List.Cast<object>())
		{
			if (item is AnnahmeStelleListItemDto asl)
			{
				var expired = asl.IstAbgelaufen;
				// The image index is the only record of an entry's state: 0 normal, 1 expired, 2
				// additional, 3 additional and expired. The context menu, the delete handler and
				// the detail dialog treat an entry as additional by testing for 2 or 3.
				var imageIndex = asl.IsAdditional
					? expired ? 3 : 2
					: expired ? 1 : 0;

				// The ID is the item text, which is column 0. Each following SubItems.Add must
				// keep the COL_ order.
				var listViewItem = new ListViewItem(asl.Id, imageIndex);
				listViewItem.SubItems.Add(asl.Name);
				listViewItem.SubItems.Add(asl.Strasse);
				// The same Tag is set on the matching header in AddHeaderColumns.
				listViewItem.SubItems.Add(asl.Plz).Tag = "Nummer";
				listViewItem.SubItems.Add(asl.Ort);
				listViewItem.SubItems.Add(asl.Postfach);
				listViewItem.SubItems.Add(asl.Ansprechpartner);
				listViewItem.SubItems.Add(asl.Email);
				listViewItem.SubItems.Add(asl.Telefon);
				listViewItem.SubItems.Add(asl.Telefax);
				// The formatted date text is what ZeigeAnnahmeStelleAn passes to SetGueltigkeit. A
				// missing date becomes an empty string.
				listViewItem.SubItems.Add(asl.GueltigVon?.ToString("dd.MM.yyyy") ?? string.Empty).Tag = "Datum";
				listViewItem.SubItems.Add(asl.GueltigBis?.ToString("dd.MM.yyyy") ?? string.Empty).Tag = "Datum";
				listViewItem.SubItems.Add(asl.SerienNummer ?? string.Empty);

				// A key length of zero shows an empty cell. The "0,0" format adds group separators
				// from the provider and always prints at least two digits. With "." as separator,
				// 2048 becomes "2.048".
				var bitLength = asl.KeyBitLength != 0
					? asl.KeyBitLength.ToString("0,0", DakotaConstant.FormatProvider) + " Bit"
					: string.Empty;

				listViewItem.SubItems.Add(bitLength);

				listAnnahmeStellen.Items.Add(listViewItem);
			}
		}

		// ResizeColumnHeaders indexes the last column, so at least one column must exist before
		// this runs.
		ResizeColumnHeaders();
		listAnnahmeStellen.EndUpdate();

		// Anschließend neu sortieren
		listAnnahmeStellen.Sort();
	}

	/// <summary>
	/// Erzeugt alle Spaltenköpfe in der AnnahmestellenListe (beim erstmaligen Anzeigen der Liste erforderlich).
	/// Die ListView wird neu geladen nachdem diese geleert würde.
	/// </summary>
	public void ReloadView()
	{
		try
		{
			// This blocks the column, key and mouse handlers while the list is rebuilt. It is
			// reset in finally so an exception cannot leave them suppressed.
			IgnoriereEvents = true;

			// Mit dem ersten Anzeigen der Liste die Spaltenköpfe erzeugen.
			if (listAnnahmeStellen.Columns.Count == 0)
			{
				// Neue Spalte für die ID einfügen
				AddHeaderColumns();
				InitImageLists();
			}

			// Annahmestellen neu laden
			Controller.Load();
			RefreshListView();
		}
		finally
		{
			IgnoriereEvents = false;

			if (listAnnahmeStellen.Items.Count > 0)
			{
				listAnnahmeStellen.Items[0].Selected = true;
			}

			ResizeColumnHeaders();
		}
	}

	/// <summary>
	/// Fügt neue Spalten in die Liste mit den Annahmestellen ein.
	/// </summary>
	private void AddHeaderColumns()
	{
		// Neue Spalte für die ID einfügen
		listAnnahmeStellen.Columns.Add(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung);
		listAnnahmeStellen.Columns.Add("Name");
		listAnnahmeStellen.Columns.Add("Straße");
		listAnnahmeStellen.Columns.Add("PLZ").Tag = "Nummer";
		listAnnahmeStellen.Columns.Add("Ort");
		listAnnahmeStellen.Columns.Add("Postfach");
		listAnnahmeStellen.Columns.Add("Kontaktperson");
		listAnnahmeStellen.Columns.Add("E-Mail");
		listAnnahmeStellen.Columns.Add("Telefon");
		listAnnahmeStellen.Columns.Add("Telefax");
		listAnnahmeStellen.Columns.Add("gültig von").Tag = "Datum";
		listAnnahmeStellen.Columns.Add("gültig bis").Tag = "Datum";
		listAnnahmeStellen.Columns.Add("Seriennummer");
		listAnnahmeStellen.Columns.Add("Schlüssellänge");

		// Sortierung auf die 2. Spalte (Name) festlegen, Sortierrichtung aufsteigend.
		listAnnahmeStellen.ListViewItemSorter = new ListViewSorter(COL_NAME, SortOrder.Ascending);
	}

	/// <summary>
	/// Handles the help request event for the AnnahmestellenListeForm.
	/// Displays the form's help content when the user requests help.
	/// </summary>
	/// <param name="sender">The source of the help request event.</param>
	/// <param name="hlpevent">The help event arguments containing details about the help request.</param>
	private void AnnahmeStellenListeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
	{
		FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1120);
	}

	/// <summary>
	/// Handles the resize end event of the AnnahmestellenListeForm.
	/// Resizes the column headers to fit their content after resizing.
	/// </summary>
	/// <param name="sender">The source of the event, typically the form.</param>
	/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
	private void AnnahmeStellenListeForm_ResizeEnd(object sender, EventArgs e)
	{
		ResizeColumnHeaders();
	}

	/// <summary>
	/// Handles the Shown event of the AnnahmestellenListeForm.
	/// Initializes column headers, item images, and list view selection.
	/// </summary>
	/// <param name="sender">The source of the event (the form).</param>
	/// <param name="e">The event data.</param>
	private void AnnahmeStellenListeForm_Shown(object sender, EventArgs e)
	{
		var isDavVersion = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion;
		{
			// In the DAV edition the delete entry becomes visible. The designer hides it by
			// default.
			if (contextMenu?.Items is not null && DeleteItem is not null
				&& contextMenu.Items[DeleteItem.Name] is ToolStripItem ctxItem)
				ctxItem.Visible = isDavVersion;
		}

		// Multiple selection is allowed only in the DAV edition, where several entries can be
		// deleted at once.
		listAnnahmeStellen.MultiSelect = isDavVersion;

		ReloadView();

		listAnnahmeStellen.Focus();
		listAnnahmeStellen.Select();
	}

	/// <summary>
	/// Ändert die angegebene Annahmestelle.
	/// </summary>
	/// <param name="listViewItem">Das zu ändernde Element (Annahmestelle).</param>
	/// <param name="emailAddress">Die zu verwendende E-Mail-Adresse.</param>
	/// <param name="postFach">Das zu verwendende Postfach</param>
	private void ChangeAnnahmestelle(ListViewItem listViewItem, string emailAddress, string postFach)
	{
		if (listViewItem is null)
			return;

		// ID ermitteln (Seriennummer)
		var id = listViewItem.SubItems[COL_SERIENNUMMER].Text;

		// Warten und deaktivieren
		Cursor = Cursors.WaitCursor;
		Enabled = false;

		// Service zum Ändern einer Annahmestelle aufrufen
		Controller.Change([id], emailAddress, postFach);

		// 7 and 5 are COL_EMAIL and COL_POSTFACH. The row is updated in place instead of being
		// reloaded.
		listViewItem.SubItems[7].Text = emailAddress;
		listViewItem.SubItems[5].Text = postFach;

		// Formular aktivieren
		Enabled = true;
		Cursor = Cursors.Default;
	}

	private void contextMenu_Opening(object sender, CancelEventArgs e)
	{
		// Löschen nur für zusätzliche (private) Annahmestellen zulassen
		DeleteItem.Enabled = listAnnahmeStellen.SelectedItems.Cast<ListViewItem>().Any(item => item.ImageIndex == 2 || item.ImageIndex == 3);
	}

	/// <summary>
	/// Löscht die entsprechenden Annahmestellen mit deren Zertifikate und Namen.
	/// </summary>
	/// <param name="items">Das Sammlung der ListViewItems</param>
	private void DeleteAnnahmestellen(List<ListViewItem>? items)
	{
		if (items is null || items.Count == 0)
			return;

		// Warten und deaktivieren
		Cursor = Cursors.WaitCursor;
		Enabled = false;

		// ID (Seriennummern) ermitteln
		var ids = items.Where(it => it?.SubItems?.Count > COL_SERIENNUMMER)
								.Select(it => it.SubItems[COL_SERIENNUMMER].Text)
								.ToList();

		// Service zum Löschen in der Annahmestelle aufrufen
		Controller.Delete(ids);

		// Items aus der List entfernen
		foreach (var item in items)
		{
			listAnnahmeStellen.Items.Remove(item);
		}

		// Clearing the selection keeps no stale selection after the rows are removed.
		listAnnahmeStellen.SelectedItems.Clear();

		// Formular aktivieren
		Enabled = true;
		Cursor = Cursors.Default;
	}

	/// <summary>
	/// Handles the click event for the 'Delete' item in the context menu of the AnnahmestellenListeForm.
	/// Prompts the user for confirmation before deleting the selected (additional) entries and their related information.
	/// Also handles the deletion by calling the appropriate servcie.
	/// </summary>
	/// <param name="sender">The source of the event (the clicked menu item).</param>
	/// <param name="e">The event data.</param>
	private void DeleteItem_Click(object sender, EventArgs e)
	{
		if (MessageBoxService.Show(this,
			MessageBoxIcon.Question,
			$"Wollen Sie die markierte(n) Annahmestelle(n) wirklich löschen?",
			MessageBoxButtons.YesNo) is not DialogResult.Yes)
		{
			return;
		}

		List<ListViewItem> deleteItems = [];
		foreach (ListViewItem item in listAnnahmeStellen.SelectedItems)
		{
			// Non-additional rows in the selection are left untouched.
			if (item.ImageIndex == 2 || item.ImageIndex == 3)
				deleteItems.Add(item);
		}

		DeleteAnnahmestellen(deleteItems);
		deleteItems.Clear();
	}

	/// <summary>
	/// Erzeugt die verschiedenen, zu verwendende Icons und fügt diese in die Liste ein.
	/// Zu verwenden beim Initialisieren der AnnahmestellenListeForm.
	/// </summary>
	private void InitImageLists()
	{
		// Imagelist mit Icons erzeugen
		var imageList = new ImageList();

		// The order of these four Add calls fixes indices 0 to 3. RefreshListView and every
		// "additional" check depend on that order.
		imageList.Images.Add("ohne", Resources.zertifikatKleinLeer);
		imageList.Images.Add("abgelaufen", Resources.zertifikatKleinAbgelaufen);

		imageList.Images.Add("ohnePrivat", Resources.zertifikatKleinLeerPrivat);
		imageList.Images.Add("abgelaufenPrivat", Resources.zertifikatKleinAbgelaufenPrivat);

		listAnnahmeStellen.SmallImageList = imageList;
		listAnnahmeStellen.LargeImageList = imageList;
	}

	/// <summary>
	/// Handles the ColumnClick event for the Annahmestellenliste ListView, sorting items by the clicked column.
	/// Toggles between ascending and descending sort order and updates the ListView's item sorter accordingly.
	/// </summary>
	/// <param name="sender">The source of the event (ListView control).</param>
	/// <param name="e">The event data containing the index of the clicked column.</param>
	private void listAnnahmeStellen_ColumnClick(object sender, ColumnClickEventArgs e)
	{
		if (IgnoriereEvents)
			return;

		// Einen Comparer für die Sortierung finden oder erzeugen
		var sort = (ListViewSorter?)listAnnahmeStellen.ListViewItemSorter;
		if (sort is null)
			listAnnahmeStellen.ListViewItemSorter = sort = new ListViewSorter();

		// Neue Sortierung festlegen
		sort.ColumnToSort = e.Column;
		// The order toggles on every click, even when the column changes. Starting from Name
		// ascending, a click on PLZ sorts PLZ descending.
		sort.OrderOfSort = sort.OrderOfSort == SortOrder.Ascending
			? SortOrder.Descending
			: SortOrder.Ascending;

		Cursor = Cursors.WaitCursor;

		// nun sortieren
		listAnnahmeStellen.Sort();

		Cursor = Cursors.Default;
	}

	private void listAnnahmeStellen_KeyDown(object sender, KeyEventArgs e)
	{
		if (IgnoriereEvents)
			return;

		if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
		{
			ZeigeAnnahmeStelleAn(true);
		}
	}

	private void listAnnahmeStellen_MouseClick(object sender, MouseEventArgs e)
	{
		if (IgnoriereEvents)
			return;

		if (e.Button != MouseButtons.Right)
			return;

		// The context menu opens only when the right click lies on the focused row.
		if (listAnnahmeStellen == null || listAnnahmeStellen.FocusedItem == null)
			return;

		// Öffnen, wenn der Mauszeiger auf einem Element steht.
		if (listAnnahmeStellen.FocusedItem.Bounds.Contains(e.Location) == true)
		{
			// Cursor.Position is in screen coordinates, which is what Show expects here.
			contextMenu.Show(Cursor.Position);
		}
	}

	private void listAnnahmeStellen_MouseDoubleClick(object sender, MouseEventArgs e)
	{
		if (IgnoriereEvents)
			return;

		ZeigeAnnahmeStelleAn(true);
	}

	/// <summary>
	/// Resizes the column headers in the annahmestellenListe ListView to fit their content, passt dabei jedoch nicht die letzte Spalte an.
	/// </summary>
	private void ResizeColumnHeaders()
	{
		// Für alle Spalten, außer die letzte
		for (int count = 0; count < listAnnahmeStellen.Columns.Count - 1; ++count)
		{
			// Spaltenbreite an Inhalt anpassen
			listAnnahmeStellen.AutoResizeColumn(count, ColumnHeaderAutoResizeStyle.ColumnContent);
		}
		// Für die letzte Spalte
		listAnnahmeStellen.Columns[listAnnahmeStellen.Columns.Count - 1].Width = -2;
	}

	/// <summary>
	/// Handles the Click event for ShowItem
	/// </summary>
	private void ShowItem_Click(object sender, EventArgs e)
	{
		if (IgnoriereEvents)
			return;

		ZeigeAnnahmeStelleAn(true);
	}


	/// <summary>
	/// Öffnet die aktuell selektierte Annahmestelle.
	/// </summary>
	/// <param name="deleteVisible">Zeigt an, ob die Löschen-Schaltfläche in den Eigenschaften der AnnahmeStelle sichtbar oder ausgeblendet ist.</param>
	private void ZeigeAnnahmeStelleAn(bool deleteVisible)
	{
		if (listAnnahmeStellen.SelectedItems.Count == 0)
			return;

		Cursor = Cursors.WaitCursor;

		// Erste selektierte Zeile der ListView
		ListViewItem z = listAnnahmeStellen.SelectedItems[0];
		// Only the first selected row is kept, so the dialog always refers to exactly one entry.
		// Other rows selected in multi-select mode lose their selection.
		listAnnahmeStellen.SelectedItems.Clear();
		z.Selected = true;
		z.EnsureVisible();

		// Annahmestelle anzeigen
		var isAdditional = z.ImageIndex == 2 || z.ImageIndex == 3;

		// The detail record is rebuilt from the displayed cell text, not from the bound list.
		// Every value here is the formatted display string.
		var asDto = new AnnahmeStelleEinzelnDto()
		{
			Id = z.SubItems[0].Text,
			SerienNummer = z.SubItems[COL_SERIENNUMMER].Text + (z.SubItems[COL_KEYBITLENGTH].Text.Length > 0 ? " / " : string.Empty) + z.SubItems[COL_KEYBITLENGTH].Text,
			Name = z.SubItems[COL_NAME].Text,
			Strasse = z.SubItems[COL_STRASSE].Text,
			Plz = z.SubItems[COL_PLZ].Text,
			Ort = z.SubItems[COL_ORT].Text,
			Postfach = z.SubItems[COL_POSTFACH].Text,
			Telefon = z.SubItems[COL_TELEFON].Text,
			Telefax = z.SubItems[COL_TELEFAX].Text,
			Ansprechpartner = z.SubItems[COL_ANSPRECHPARTNER].Text,
			Email = z.SubItems[COL_EMAIL].Text
		};

		asDto.SetGueltigkeit(z.SubItems[COL_GUELTIG_AB].Text, z.SubItems[COL_GUELTIG_BIS].Text);

		var controller = new AnnahmeStelleEinzelnController(MessageBoxService);

		var editorForm = new AnnahmeStelleEinzelnForm(FunktionenCore.FunktionenCore.ProgrammArgumente.Variante, MessageBoxService)
		{
			IsDeleteVisible = deleteVisible && isAdditional,
			Text = "Detailinformation zu " + (!string.IsNullOrWhiteSpace(z.SubItems[COL_NAME].Text)
				? z.SubItems[COL_NAME].Text
				: z.SubItems[COL_ID].Text)
		};

		editorForm.SetAnnahmeStelle(asDto);

		controller.ConfigureEmailEditability(editorForm, isAdditional);

		Cursor = Cursors.Default;

		var result = editorForm.ShowDialog(this);
		asDto = editorForm.GetAnnahmeStelle();

		// Nur für das DAV-Verzeichnis Änderungen möglich.
		if (!FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion)
		{
			editorForm.Dispose();
			return;
		}

		// OK means the e-mail address and postbox were changed. Yes means the entry is deleted.
		// Any other result leaves the row as it is.
		if (result == DialogResult.OK || result == DialogResult.Yes)
		{
			List<ListViewItem> items = [z];

			// Änderung durchführen
			if (result == DialogResult.OK)
				ChangeAnnahmestelle(z, asDto.Email, asDto.Postfach);
			else
				DeleteAnnahmestellen(items);
		}

		// A form shown with ShowDialog is not disposed when it closes, so it is disposed here on
		// both paths.
		editorForm.Dispose();
	}

	#endregion
}
