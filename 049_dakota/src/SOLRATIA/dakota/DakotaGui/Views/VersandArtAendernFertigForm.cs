/*
 * Shows a fixed message that the dispatch type was changed and that choosing "Fertigstellen" saves
 * the settings. The only logic applies the system font before the label is built and then sets the
 * variant icon.
 */
using System.ComponentModel;
using C1.Win.SuperTooltip;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

public class VersandArtAendernFertigForm : Form
{
	private IContainer? components;
	public C1SuperLabel lblInfo;

	private FormularHelper FormularHelper { get; }

	public VersandArtAendernFertigForm(FormularHelper formularHelper, Variante.Variante variante)
	{
		ArgumentNullException.ThrowIfNull(formularHelper);
		ArgumentNullException.ThrowIfNull(variante);
		FormularHelper = formularHelper;
		FormularHelper.SystemZeichenSatzSetzen(this);
		InitializeComponent();
		this.SetVarianteIcon(variante);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		lblInfo = new C1SuperLabel();
		SuspendLayout();

		lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		lblInfo.BackColor = Color.Transparent;
		lblInfo.Location = new Point(10, 10);
		lblInfo.Name = "lblInfo";
		lblInfo.Size = new Size(624, 222);
		lblInfo.TabIndex = 2;
		lblInfo.Text = "<b>Einstellungen speichern</b><br>\r\n<br>\r\nSie haben die Versandart erfolgreich geändert!<br><br>\r\n\r\nWählen Sie <b>\"Fertigstellen\"</b> aus, um die Einstellungen zu speichern.";
		lblInfo.UseMnemonic = true;

		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(645, 243);
		Controls.Add(lblInfo);
		Name = "VersandArtAendernFertigForm";
		ShowInTaskbar = false;
		Text = "VersandArtFertigForm";
		ResumeLayout(false);
	}
}
