/*
 * Runs one check in the background once the form is shown and reports the outcome in the label.
 * The check is either sending a test e-mail through Smtp or validating the output directory,
 * chosen by TestSmtp or TestVerzeichnisAusgabe. StarteTest writes a wait message and hands a fresh
 * TestErgebnis to the BackgroundWorker. DoWork fills that object, and RunWorkerCompleted copies it
 * into Ergebnis, writes the result text, deletes the mail attachments and may enlarge the form.
 * Callers set the properties before showing the form; closing is refused while the worker runs.
 */
using System.ComponentModel;
using C1.Win.SuperTooltip;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konfiguration.Enumeration;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.DakotaGui.Views;

public class TestVersandForm : Form
{
	private IContainer? components;
	private ProgressBar pgbMarquee;
	private BackgroundWorker bgWorker;
	private Button cmdOk;
	public C1SuperLabel lblInfo;
	private FlowLayoutPanel flowLayoutPanel1;

	/// <summary>
	/// Set only inside DoWork, on the worker thread; when DoWork catches an exception it holds the
	/// prefixed message.
	/// </summary>
	public string FehlerMeldung { get; private set; } = string.Empty;

	/// <summary>
	/// Stays false unless RunWorkerCompleted receives a TestErgebnis, so a cancelled run or one
	/// with no result reads as failure.
	/// </summary>
	public bool Ergebnis { get; private set; }
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public DakotaSmtp? Smtp { private get; set; }
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public EmailAdresse? TestEmailAdresse { private get; set; }
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool TestSmtp { private get; set; }
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool TestVerzeichnisAusgabe { private get; set; }
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public VerzeichnisAusgabe.VerzeichnisAusgabe? VerzeichnisAusgabe { private get; set; }

	private FormularHelper FormularHelper { get; }

	private Helper.Helper Helper { get; }

	private ILogger<TestVersandForm> Logger { get; }

	private IServiceProvider ServiceProvider { get; }

	public TestVersandForm(IServiceProvider serviceProvider, Helper.Helper helper, Variante.Variante variante)
	{
		ArgumentNullException.ThrowIfNull(serviceProvider);
		ArgumentNullException.ThrowIfNull(helper);
		ArgumentNullException.ThrowIfNull(variante);

		ServiceProvider = serviceProvider;
		Helper = helper;
		Logger = ServiceProvider.GetRequiredService<ILogger<TestVersandForm>>();
		FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();
		// Runs on the form before InitializeComponent creates any controls.
		FormularHelper.SystemZeichenSatzSetzen(this);
		InitializeComponent();
		// Must follow InitializeComponent because it reads flowLayoutPanel1.
		SetLblInfoSize();
		this.SetVarianteIcon(variante);
	}

	/// <summary>
	/// Caps the label width at the panel's client width minus 15, with a maximum height of 0 so
	/// height is unbounded. It then sets the height to twice the wrapped text height measured at
	/// the current width, so 40 px of text gives a height of 80.
	/// </summary>
	private void AdjustLblInfoHeight()
	{
		lblInfo.MaximumSize = new Size(flowLayoutPanel1.ClientSize.Width - 15, 0);
		lblInfo.Height = TextRenderer.MeasureText(lblInfo.Text, lblInfo.Font, new Size(lblInfo.Width, int.MaxValue), TextFormatFlags.WordBreak).Height * 2;
	}

	/// <summary>
	/// Runs on a worker thread, so it touches no controls. If the argument is not a TestErgebnis or
	/// neither flag is set, e.Result stays null.
	/// </summary>
	private void bgWorker_DoWork(object? sender, DoWorkEventArgs e)
	{
		try
		{
			if (e.Argument is TestErgebnis testErgebnis)
			{
				if (TestSmtp)
				{
					if (Smtp is null)
					{
						throw new InvalidOperationException("Smtp ist null.");
					}

					// Blocks this worker thread until sending finishes and returns the error text
					// through fehlerMeldung.
					testErgebnis.Ergebnis = Smtp.SendMailSync(out var fehlerMeldung);
					testErgebnis.FehlerMeldung = fehlerMeldung;
					FehlerMeldung = fehlerMeldung;
					e.Result = testErgebnis;
				}
				else if (TestVerzeichnisAusgabe)
				{
					if (VerzeichnisAusgabe is null)
					{
						throw new InvalidOperationException("VerzeichnisAusgabe ist null.");
					}

					testErgebnis.Ergebnis = TestVerzeichnis(VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis, out var fehlerMeldung);
					testErgebnis.FehlerMeldung = fehlerMeldung;
					FehlerMeldung = fehlerMeldung;
					e.Result = testErgebnis;
				}
			}
		}
		catch (Exception ex)
		{
			// The exception is handled here, so e.Error stays null and e.Result stays unset.
			// RunWorkerCompleted then keeps Ergebnis false and gets an empty local error text.
			Ergebnis = false;
			if (TestSmtp)
			{
				FehlerMeldung = "Es ist nicht möglich, die Test-E-Mail zu senden! " + ex.Message;
			}
			else if (TestVerzeichnisAusgabe)
			{
				FehlerMeldung = "Es ist nicht möglich, das Ausgabeverzeichnis zu testen! " + ex.Message;
			}
			else
			{
				FehlerMeldung = "Es ist nicht möglich, den Versand zu testen! " + ex.Message;
			}
		}
	}

	/// <summary>
	/// Runs on the UI thread, so it can update the controls.
	/// </summary>
	private void bgWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
	{
		var fehlerMeldung = string.Empty;
		if (e.Error is not null)
		{
			Ergebnis = false;
			fehlerMeldung = e.Error.ToString();
		}
		else if (!e.Cancelled && e.Result is TestErgebnis testErgebnis)
		{
			Ergebnis = testErgebnis.Ergebnis;
			fehlerMeldung = testErgebnis.FehlerMeldung;
		}

		if (!Ergebnis)
		{
			if (TestSmtp)
			{
				if (Smtp is null)
				{
					throw new InvalidOperationException("Smtp ist null.");
				}

				// C1SuperLabel renders the HTML-like tags <br>, <b> and <font> in this text.
				lblInfo.Text = $"Es ist nicht möglich, die Test-E-Mail an den Postausgangsserver \"{Smtp.Einstellungen.Server}\" zu versenden!" +
								"<br><br>Bitte prüfen Sie, ob " +
								"<br><br><b>- eine Verbindung zum Internet besteht</b><br>" +
								"<b>- die Angaben zu Ihrem Konto korrekt sind</b><br><br>" +
								$"Folgender Fehler ist aufgetreten<br><br><font color=''red''>{fehlerMeldung}</font>";
			}

			if (TestVerzeichnisAusgabe)
			{
				if (VerzeichnisAusgabe is null)
				{
					throw new InvalidOperationException("VerzeichnisAusgabe ist null.");
				}

				lblInfo.Text = $"Das Ausgabeverzeichnis \"{VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis}\" ist nicht zulässigg!<br><br>" +
								$"<font color=''red''>{fehlerMeldung}</font>";
			}

			// Measures the new text at the label width with no height limit and grows the form by
			// the shortfall against 110 % of the text height. For example, 200 px of text in a 150
			// px label gives 220 − 150 = 70 px more form height; the form never shrinks here.
			var textGroesse = TextRenderer.MeasureText(lblInfo.Text, lblInfo.Font, new Size(lblInfo.Size.Width, 0), TextFormatFlags.WordBreak);
			var diff = (int)(textGroesse.Height * 1.1) - lblInfo.Height;
			if (diff > 0)
			{
				Height += diff;
			}
		}
		else
		{
			if (TestSmtp)
			{
				if (Smtp is null)
				{
					throw new InvalidOperationException("Smtp ist null.");
				}

				lblInfo.Text = $"Der Postausgangsserver \"{Smtp.Einstellungen.Server}\" ist erreichbar! Die Test-E-Mail wurde erfolgreich versandt!";
			}

			if (TestVerzeichnisAusgabe)
			{
				if (VerzeichnisAusgabe is null)
				{
					throw new InvalidOperationException("VerzeichnisAusgabe ist null.");
				}

				lblInfo.Text = $"Das Ausgabeverzeichnis \"{VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis}\" ist zulässig!";
			}
		}

		// The attachments are deleted after every run, whether it passed or failed. The log file
		// is kept only while debug logging is enabled.
		if (Smtp is not null)
		{
			foreach (var anhang in Smtp.Kommunikation.Email.Attachments)
			{
				Helper.FileDelete(anhang);
			}

			if (!SolratiaFunctions.SolratiaFunctions.IsDebugEnabled(Logger))
			{
				Helper.FileDelete(Smtp.Kommunikation.LogFile);
			}
		}

		// Runs after the text and any form resize so the label height fits the final width.
		AdjustLblInfoHeight();
		pgbMarquee.Visible = false;
		Cursor.Current = Cursors.Default;
		// Resets both the global cursor and the form cursor that StarteTest set.
		Cursor = Cursors.Default;
		cmdOk.Enabled = true;
	}

	private void cmdOk_Click(object? sender, EventArgs e)
	{
		Close();
	}

	private void flowLayoutPanel1_SizeChanged(object? sender, EventArgs e)
	{
		SetLblInfoSize();
		AdjustLblInfoHeight();
	}

	private void SetLblInfoSize()
	{
		// The minimum size fills the panel minus a 15 px margin; a maximum height of 0 leaves the
		// height unbounded.
		lblInfo.MinimumSize = new Size(flowLayoutPanel1.ClientSize.Width - 15, flowLayoutPanel1.ClientSize.Height - 15);
		lblInfo.MaximumSize = new Size(flowLayoutPanel1.ClientSize.Width - 15, 0);
	}

	/// <summary>
	/// Throws on the UI thread when a required object is missing, before the worker starts. If
	/// neither flag is set, the worker still runs but does nothing.
	/// </summary>
	private void StarteTest()
	{
		Cursor.Current = Cursors.WaitCursor;
		Cursor = Cursors.WaitCursor;
		pgbMarquee.Visible = true;
		if (TestSmtp)
		{
			if (Smtp is null)
			{
				throw new InvalidOperationException("Smtp ist null.");
			}

			if (TestEmailAdresse is null)
			{
				throw new InvalidOperationException("TestEmailAdresse ist null.");
			}

			lblInfo.Text = $"Haben Sie etwas Geduld!<br><br>{FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} prüft, ob " +
							$"der Postausgangsserver\"{Smtp.Einstellungen.Server}\" erreichbar ist." +
							$"<br><br>Hierzu sendet {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} eine " +
							$"Test-E-Mail an\"{TestEmailAdresse.Adresse}\".";
		}
		else if (TestVerzeichnisAusgabe)
		{
			if (VerzeichnisAusgabe is null)
			{
				throw new InvalidOperationException("VerzeichnisAusgabe ist null.");
			}

			lblInfo.Text = $"Haben Sie etwas Geduld!<br><br>" +
							$"{FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} prüft, ob das Ausgabeverzeichnis " +
							$"\"{VerzeichnisAusgabe.Einstellungen.AusgabeVerzeichnis}\" zulässig ist.";
		}

		var testErgebnis = new TestErgebnis();
		// The worker fills testErgebnis and passes it back as e.Result.
		bgWorker.RunWorkerAsync(testErgebnis);
	}

	private void TestVersandForm_FormClosing(object? sender, FormClosingEventArgs e)
	{
		// Refuses every close, including the window's close box, until the worker has finished.
		e.Cancel = bgWorker.IsBusy;
	}

	private void TestVersandForm_Shown(object? sender, EventArgs e)
	{
		StarteTest();
	}

	/// <summary>
	/// Returns false with err set at the first failing step. The steps are a blank path, a missing
	/// directory that cannot be created, a failed VerzeichnisPruefen, and a match with one of the
	/// configured program directories.
	/// </summary>
	private bool TestVerzeichnis(string ausgabeVerzeichnis, out string err)
	{
		if (string.IsNullOrWhiteSpace(ausgabeVerzeichnis))
		{
			err = "Das Ausgabeverzeichnis wurde nicht angegeben!";
			return false;
		}

		if (!Directory.Exists(ausgabeVerzeichnis))
		{
			if (!Helper.CreateDirectory(ausgabeVerzeichnis, out err))
			{
				return false;
			}
		}

		var verzeichnis = new Verzeichnis(FunktionenCore.FunktionenCore.GetSystemVerzeichnis, Helper);
		if (!verzeichnis.VerzeichnisPruefen(ausgabeVerzeichnis, DirectoryType.AusgabeVerzeichnis, out err))
		{
			return false;
		}

		// Collects the eight configured program directories; the loop below skips blank paths.
		var liste = new List<VerzeichnisEintrag>();
		var eintrag = new VerzeichnisEintrag { VerzeichnisTyp = DirectoryType.Daten, Pfadnamen = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten };
		liste.Add(eintrag);

		eintrag = new VerzeichnisEintrag { VerzeichnisTyp = DirectoryType.Protokoll, Pfadnamen = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll };
		liste.Add(eintrag);

		eintrag = new VerzeichnisEintrag { VerzeichnisTyp = DirectoryType.Versand, Pfadnamen = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Versand };
		liste.Add(eintrag);

		eintrag = new VerzeichnisEintrag { VerzeichnisTyp = DirectoryType.Backup, Pfadnamen = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Backup };
		liste.Add(eintrag);

		eintrag = new VerzeichnisEintrag { VerzeichnisTyp = DirectoryType.EingangVerschluesselt, Pfadnamen = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.EingangVerschluesselt };
		liste.Add(eintrag);

		eintrag = new VerzeichnisEintrag { VerzeichnisTyp = DirectoryType.AusgangEntschluesselt, Pfadnamen = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt };
		liste.Add(eintrag);

		eintrag = new VerzeichnisEintrag { VerzeichnisTyp = DirectoryType.Extra, Pfadnamen = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra };
		liste.Add(eintrag);

		eintrag = new VerzeichnisEintrag { VerzeichnisTyp = DirectoryType.ExtraInfo, Pfadnamen = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.ExtraInfo };
		liste.Add(eintrag);

		foreach (var item in liste.Where(eintrag => !string.IsNullOrWhiteSpace(eintrag.Pfadnamen)))
		{
			// A Backup directory that does not exist is compared only by case-insensitive text, so
			// a missing backup path "D:\Sich" still rejects the output path "d:\sich". Any other
			// difference is skipped.
			if (item.VerzeichnisTyp == DirectoryType.Backup && !Directory.Exists(item.Pfadnamen))
			{
				if (!string.Equals(item.Pfadnamen, ausgabeVerzeichnis, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}

				err = $"Das Ausgabeverzeichnis darf nicht identisch mit dem \"{verzeichnis.GetVerzeichnisName(item.VerzeichnisTyp)}\" sein! Bitte geben Sie ein anderes  Verzeichnis an!";
				return false;
			}

			// err is passed by ref and may be set even when the result is false; the check below
			// catches that.
			if (Helper.AreDirectoriesIdentical(item.Pfadnamen, ausgabeVerzeichnis, ref err))
			{
				err = $"Das Ausgabeverzeichnis darf nicht identisch mit dem \"{verzeichnis.GetVerzeichnisName(item.VerzeichnisTyp)}\" sein! Bitte geben Sie ein anderes  Verzeichnis an!";
				return false;
			}

			// A message left by the comparison ends the test as a failure even though no match was
			// found.
			if (!err.IsEmpty())
			{
				return false;
			}
		}

		// um eine kurze Anzeige des Formulars zu erzeugen
		Thread.Sleep(500);
		return true;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the layout and wires every event handler. OK starts disabled, and the label's
	/// placeholder text is replaced in StarteTest.
	/// </summary>
	private void InitializeComponent()
	{
		pgbMarquee = new ProgressBar();
		bgWorker = new BackgroundWorker();
		cmdOk = new Button();
		lblInfo = new C1SuperLabel();
		flowLayoutPanel1 = new FlowLayoutPanel();
		flowLayoutPanel1.SuspendLayout();
		SuspendLayout();

		pgbMarquee.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		pgbMarquee.Location = new Point(14, 170);
		pgbMarquee.Margin = new Padding(4, 3, 4, 3);
		pgbMarquee.MarqueeAnimationSpeed = 50;
		pgbMarquee.Name = "pgbMarquee";
		pgbMarquee.Size = new Size(537, 22);
		pgbMarquee.Step = 1;
		pgbMarquee.Style = ProgressBarStyle.Marquee;
		pgbMarquee.TabIndex = 1;
		pgbMarquee.Visible = false;

		bgWorker.WorkerReportsProgress = true;
		bgWorker.DoWork += bgWorker_DoWork;
		bgWorker.RunWorkerCompleted += bgWorker_RunWorkerCompleted;

		cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		cmdOk.Enabled = false;
		cmdOk.Location = new Point(451, 198);
		cmdOk.Margin = new Padding(4, 3, 4, 3);
		cmdOk.Name = "cmdOk";
		cmdOk.Size = new Size(99, 30);
		cmdOk.TabIndex = 2;
		cmdOk.Text = "OK";
		cmdOk.UseVisualStyleBackColor = true;
		cmdOk.Click += cmdOk_Click;

		lblInfo.BackColor = Color.White;
		lblInfo.Location = new Point(4, 3);
		lblInfo.Margin = new Padding(4, 3, 4, 3);
		lblInfo.Name = "lblInfo";
		lblInfo.Size = new Size(82, 21);
		lblInfo.TabIndex = 0;
		lblInfo.Text = "c1SuperLabel1<br>\r\n";
		lblInfo.UseMnemonic = true;

		flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		flowLayoutPanel1.AutoScroll = true;
		flowLayoutPanel1.Controls.Add(lblInfo);
		flowLayoutPanel1.Location = new Point(14, 12);
		flowLayoutPanel1.Name = "flowLayoutPanel1";
		flowLayoutPanel1.Size = new Size(536, 152);
		flowLayoutPanel1.TabIndex = 3;
		flowLayoutPanel1.SizeChanged += flowLayoutPanel1_SizeChanged;

		AcceptButton = cmdOk;
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		BackColor = Color.White;
		ClientSize = new Size(564, 242);
		Controls.Add(flowLayoutPanel1);
		Controls.Add(cmdOk);
		Controls.Add(pgbMarquee);
		Margin = new Padding(4, 3, 4, 3);
		MaximizeBox = false;
		MinimizeBox = false;
		MinimumSize = new Size(580, 280);
		Name = "TestVersandForm";
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = "TestSmtpForm";
		FormClosing += TestVersandForm_FormClosing;
		Shown += TestVersandForm_Shown;
		flowLayoutPanel1.ResumeLayout(false);
		ResumeLayout(false);
	}

	/// <summary>
	/// Carries the result and error text from DoWork to RunWorkerCompleted through the worker's
	/// argument and result.
	/// </summary>
	private class TestErgebnis
	{
		public bool Ergebnis { get; set; } = false;

		public string FehlerMeldung { get; set; } = string.Empty;
	}
}
