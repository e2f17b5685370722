/*
 * Reads a certificate file in the background and lets the user pick which of its certificates to
 * add, then hands the selection to a second background job that adds them to the active
 * certificate's data. ReadZertifikatsDatei starts bgWorker, whose DoWork fills ZertifikatsListe or
 * sets Fehler. Its completion handler checks Fehler, shows CertificateAddForm, and appends the
 * chosen certificates to a "Zusatz" key file. StartZertifikatsVerarbeitung then passes that file
 * to StammdatenUpdate.AddZertifikatsDatei on a separate worker. Fehler is shared between the
 * workers and the UI handlers, and each job forwards its library's progress events through
 * ReportProgress to the progress bar.
 */
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.ComponentModel;
using System.Diagnostics;
using static SOLRATIA.dakota.Extensions.StringExtensions;
using static SOLRATIA.dakota.FunktionenCore.FunktionenCore;

namespace SOLRATIA.dakota.DakotaGui.Views
{
	public partial class AnnahmeStellenEinlesenForm : Form
	{
		#region Fields

		/// <summary>
		/// Measures the elapsed time of a read. DoWork restarts it for each run, so the
		/// remaining-time estimate covers only the current file.
		/// </summary>
		private Stopwatch stopwatch = Stopwatch.StartNew();
		/// <summary>
		/// Counts how many seconds-per-percent samples have been added to sumProcessAverage. Their
		/// quotient is the average used for the remaining-time estimate.
		/// </summary>
		private double countProcessAverage;
		/// <summary>
		/// Time the progress label was last refreshed, so the label is rewritten at most once per
		/// second.
		/// </summary>
		private DateTime showProcessProgress;
		private double sumProcessAverage;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Only the variant icon is taken from variante; the other dependencies are kept for the
		/// life of the form.
		/// </summary>
		public AnnahmeStellenEinlesenForm(
			IServiceProvider serviceProvider,
			Helper.Helper helper,
			StammdatenServices stammdatenServices,
			CryptServices.CryptServices cryptServices,
			DakotaGui gui,
			Variante.Variante variante)
		{
			ArgumentNullException.ThrowIfNull(serviceProvider, nameof(serviceProvider));
			ArgumentNullException.ThrowIfNull(helper, nameof(helper));
			ArgumentNullException.ThrowIfNull(stammdatenServices, nameof(stammdatenServices));
			ArgumentNullException.ThrowIfNull(cryptServices, nameof(cryptServices));
			ArgumentNullException.ThrowIfNull(gui, nameof(gui));
			ArgumentNullException.ThrowIfNull(variante, nameof(variante));

			ServiceProvider = serviceProvider;
			Helper = helper;
			StammdatenServices = stammdatenServices;
			CryptServices = cryptServices;
			Gui = gui;

			// These services are resolved before InitializeComponent, so GetRequiredService throws
			// if one is not registered, and no controls are built in that case.
			Logger = ServiceProvider.GetRequiredService<ILogger<AnnahmeStellenEinlesenForm>>();
			MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
			FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();

			InitializeComponent();

			// Runs after InitializeComponent because it needs the controls to exist.
			FormularHelper.SystemZeichenSatzSetzen(this);
			this.SetVarianteIcon(variante);
			OwnerForm = null;
		}

		#endregion Constructors

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Arbeite
		{
			// Write-only switch between busy and idle. Busy shows the wait cursor and disables the
			// file box, the read button and the main ribbon. Idle re-enables them and clears the
			// file path; in both cases the progress label is hidden.
			set
			{
				Cursor = value
					? Cursors.WaitCursor
					: Cursors.Default;

				txtDatei.Enabled = !value;
				cmdDatei.Enabled = !value;

				lblProgress.Visible = false;
				// The main form or its ribbon may not exist, for example when this form runs on
				// its own, so the ribbon is only touched when present.
				if (Gui?.Hauptformular?.ribMain is not null)
				{
					Gui.Hauptformular.ribMain.Enabled = !value;
				}

				if (!value)
				{
					txtDatei.Text = string.Empty;
				}
			}
		}

		private CryptServices.CryptServices CryptServices { get; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Form? OwnerForm { get; set; }

		private FormularHelper FormularHelper { get; }

		private string Fehler { get; set; } = string.Empty;

		private DakotaGui Gui { get; }

		private Helper.Helper Helper { get; }

		private List<ZertifikatsDetails>? ZertifikatsListe { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ZertifikatsDatei { private get; set; } = string.Empty;

		private ILogger<AnnahmeStellenEinlesenForm> Logger { get; }

		private IMessageBoxService MessageBoxService { get; }

		private IServiceProvider ServiceProvider { get; }

		private StammdatenServices StammdatenServices { get; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// A null argument is ignored, so an owner that is already set is kept.
		/// </summary>
		public void SetOwnerForm(Form ownerForm)
		{
			if (ownerForm is not null)
			{
				OwnerForm = ownerForm;
			}
		}

		/// <summary>
		/// Shows the progress bar at 0 of 100 and starts bgWorker. The read, the file choice and
		/// the adding all continue from DoWork and bgWorker_RunWorkerCompleted.
		/// </summary>
		public void ReadZertifikatsDatei(string datei)
		{
			ZertifikatsDatei = datei;

			// Cursor setzen, sodass zumindest gezeigt wird, dass daran gearbeitet wird
			Cursor.Current = Cursors.WaitCursor;
			Cursor = Cursors.WaitCursor;

			// Job starten
			pgbProgressBar.Visible = true;
			pgbProgressBar.Style = ProgressBarStyle.Continuous;
			pgbProgressBar.Maximum = 100;
			pgbProgressBar.Minimum = 0;
			pgbProgressBar.Value = 0;

			// RunWorkerAsync throws if bgWorker is still busy, so a second call before the first
			// read finishes fails.
			bgWorker.RunWorkerAsync();
		}

		public void SetInfoText(bool addCertificates)
		{
			string url = GetUrl();
			string annahmestellendatei = addCertificates
				? GetGesamtFileName(GetSystemVerzeichnis.Variante.VarianteTyp)
				: GetAnnahmeFileName(GetSystemVerzeichnis.Variante.VarianteTyp);

			string text = addCertificates
			? $"<b>Schlüssel hinzufügen</b>" +
				$"<br><br>An dieser Stelle können Sie die Schlüssel <b>zusätzlicher</b> Kommunikationspartner hinzufügen." +
				$"<br>Wählen Sie hierzu eine Schlüsseldatei oder die Datei \"{annahmestellendatei}\" nach dem Klicken von \"<img src='res://dateiOeffnenKlein.png'> <b>Hinzufügen</b>\" aus!" +
				$"<br>Aus der Schlüsseldatei können anschließend die Schlüssel der gewünschten Kommunikationspartner ausgewählt werden." +
				$"<br><br>Die Datei mit <b>allen</b> Annahmestellen finden Sie auf den Internetseiten des <a href=\"{url}\">{DakotaConstant.SolratiaTrustCenters}</a>."
			: $"<b>Annahmestellen einlesen</b>" +
				$"<br><br>An dieser Stelle können Sie die Schlüssel der Annahmestellen einlesen." +
				$"<br>Wählen Sie hierzu die Datei \"{annahmestellendatei}\" nach dem Klicken von \"<img src='res://dateiOeffnenKlein.png'> <b>Einlesen</b>\" aus!" +
				$"<br><br>Die Datei mit den Annahmestellen finden Sie auch in Ihrer E-Mail vom {DakotaConstant.SolratiaTrustCenter} oder auf den Internetseiten des <a href=\"{url}\">SOLRATIA Trust Centers</a>.";

			lblInfo.Text = text;
		}

		/// <summary>
		/// Returns Cancel when there is nothing new to add, when the user cancels the dialog, or
		/// when writing fails. Only OK lets the caller continue to StartZertifikatsVerarbeitung.
		/// </summary>
		private DialogResult AddPrivateKey(string privateKeyFile)
		{
			Cursor = Cursors.WaitCursor;
			using var certificateAddForm = new CertificateAddForm(FormularHelper, ProgrammArgumente.Variante);
			// Filters out certificates already in the store, so an empty list means every
			// certificate in the file is already known.
			FuelleZertifikatsSpeicherListe(certificateAddForm);
			Cursor = Cursors.Default;
			if (certificateAddForm.listAuswahl.Items.Count == 0)
			{
				string msg = "Die Zertifikate dieser Schlüsseldatei sind bereits in Ihrem Zertifikatsspeicher enthalten!";
				MessageBoxService.Show(this, MessageBoxIcon.Information, msg);
				return DialogResult.Cancel;
			}
			var result = certificateAddForm.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				try
				{
					// Opens in append mode, so repeated runs keep adding to the same Zusatz file
					// instead of replacing it.
					using var sw = new StreamWriter(privateKeyFile, true, DakotaConstant.StandardEncoding);
					foreach (var certificate in certificateAddForm.SelectedCertificates)
					{
						// WriteLine plus Environment.NewLine leaves an empty line after each
						// certificate block.
						sw.WriteLine(certificate.CertificateData + Environment.NewLine);
					}
					sw.Close();
				}
				catch (Exception ex)
				{
					string msg = "Die Zertifikate dieser Schlüsseldatei  können nicht hinzugefügt werden! " + Environment.NewLine + ex.Message;
					MessageBoxService.Show(this, MessageBoxIcon.Error, msg);
					return DialogResult.Cancel;
				}
			}
			return result;
		}

		private void AnnahmeStellenEinlesenForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			Arbeite = false;
		}

		private void AnnahmeStellenEinlesenForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			FormularHelper
				.HilfeAnzeigen(
					this,
					FunktionenCore.FunktionenCore.Hilfedatei!,
					(FunktionenCore.FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.ZertifikatAntragErster)
						? 1195
						: 1120);
		}

		/// <summary>
		/// Clamps the value to the bar's range before storing it. After at least one second and a
		/// nonzero value it records a seconds-per-percent sample: for example 10 s at 20 % gives
		/// 0.5. The remaining time is (100 − value) × average sample, so 80 × 0.5 = 40 s.
		/// </summary>
		private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (e.ProgressPercentage < pgbProgressBar.Minimum)
			{
				pgbProgressBar.Value = pgbProgressBar.Minimum;
				return;
			}

			if (e.ProgressPercentage > pgbProgressBar.Maximum)
			{
				pgbProgressBar.Value = pgbProgressBar.Maximum;
				return;
			}

			pgbProgressBar.Value = e.ProgressPercentage;

			// Skipping value 0 avoids dividing by zero, and skipping the first second avoids wild
			// early samples.
			if (stopwatch.Elapsed.TotalSeconds < 1 || pgbProgressBar.Value == 0)
			{
				return;
			}

			countProcessAverage++;
			sumProcessAverage += stopwatch.Elapsed.TotalSeconds / pgbProgressBar.Value;

			if (DateTime.Now.Subtract(showProcessProgress).TotalSeconds >= 1)
			{
				showProcessProgress = DateTime.Now;
				// The cast to int drops fractions of a second. The mm:ss format shows only minutes
				// and seconds of the span.
				TimeSpan expectedTimeRemaining = new TimeSpan(0, 0, 0, (int)((100 - pgbProgressBar.Value) * sumProcessAverage / countProcessAverage));
				lblProgress.Invoke(new Action(() =>
				{
					lblProgress.Visible = true;
				}));
				var text = $"Dauer: {stopwatch.Elapsed:mm\\:ss} - verbleibend: {expectedTimeRemaining:mm\\:ss}";
				lblProgress.Invoke(new Action(() =>
					{
						lblProgress.Text = text;
					}));
			}
		}

		/// <summary>
		/// A cancelled run only resets the UI. Otherwise a read error stops here after being shown.
		/// On success the chosen certificates are written to the Zusatz file and the adding job is
		/// started.
		/// </summary>
		private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled)
			{
				ResetUiAfterWork();
				return;
			}

			HideProgressUi();

			if (HandleErrorIfAny())
			{
				return;
			}

			string privateKeyFile = BuildPrivateKeyFilePath();

			if (AddPrivateKey(privateKeyFile) == DialogResult.Cancel)
			{
				ResetUiAfterWork();
				return;
			}

			StartZertifikatsVerarbeitung(privateKeyFile);
		}

		/// <summary>
		/// Example: the AG variant gives "&lt;system directory&gt;/Zusatz.agv"; every other variant
		/// gives "Zusatz.key".
		/// </summary>
		private string BuildPrivateKeyFilePath()
		{
			string extension = GetSystemVerzeichnis.Variante.VarianteTyp == Variante.DakotaVariante.AG
				? ".agv"
				: ".key";

			return Path.Combine(
				GetSystemVerzeichnis.Path,
				"Zusatz" + extension);
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			// .NET 10 best practice
			if (bgWorker.IsBusy)
			{
				if (cmdCancel.InvokeRequired)
				{
					cmdCancel.Invoke(new Action(() =>
					{
						cmdCancel.Enabled = false;
					}));
				}
				else
				{
					cmdCancel.Enabled = false;
				}

				// After CancelAsync, CancellationPending is true because the worker supports
				// cancellation. That value is copied to CryptHelper so its file reading can stop
				// early; bgWorker itself cannot interrupt LeseZertifikatsDatei.
				bgWorker.CancelAsync();
				CryptServices.CryptHelper.CancelReadZertifikatsDatei = bgWorker.CancellationPending;
			}
		}

		/// <summary>
		/// Runs on the worker thread. Each access to a control goes through SafeInvoke, which
		/// marshals to the control's thread when needed. Results reach the UI only through Fehler,
		/// ZertifikatsListe and e.Cancel, which RunWorkerCompleted reads.
		/// </summary>
		private void DoWork(object? sender, DoWorkEventArgs e)
		{
			// Coding Best Practice .NET10: Sicherer Invoke in allen Control-Zugriffen im DoWork (Thread-Sicherheit, da DoWork im Background-Thread)
			void SafeInvoke(Control? ctrl, Action action)
			{
				if (ctrl?.InvokeRequired == true)
					ctrl.Invoke(action);
				else
					action();
			}

			// Reset before reading so an error or list from an earlier run cannot leak into this
			// one.
			Fehler = string.Empty;
			ZertifikatsListe?.Clear();

			SafeInvoke(cmdCancel, () =>
			{
				cmdCancel.Visible = true;
				cmdCancel.Enabled = true;
			});

			if (Gui != null && Gui.Hauptformular != null && Gui.Hauptformular.ribMain != null)
			{
				SafeInvoke(Gui.Hauptformular.ribMain, () =>
				{
					Gui.Hauptformular.ribMain.Enabled = false;
				});
			}

			try
			{
				stopwatch = Stopwatch.StartNew();
				sumProcessAverage = 0;
				countProcessAverage = 0;
				showProcessProgress = DateTime.Now;

				// Forwards CryptHelper's percentages to bgWorker, which raises
				// bgWorker_ProgressChanged on the UI side.
				CryptServices.CryptHelper.ProgressChanged += (s, pe) => bgWorker.ReportProgress(pe.ProgressPercentage);

				// The signature algorithm is taken from the active certificate's application, so
				// reading cannot proceed without one; the exception lands in the catch below and
				// becomes Fehler.
				if (KonfigurationGesamt.Zertifikate.AktivesZertifikat is null)
				{
					throw new InvalidOperationException($"{nameof(FunktionenCore)}.{nameof(FunktionenCore.FunktionenCore)}.{nameof(KonfigurationGesamt)}.{nameof(KonfigurationGesamt.Zertifikate)}.{nameof(KonfigurationGesamt.Zertifikate.AktivesZertifikat)} ist null.");
				}

				var aktivesZertifikat = KonfigurationGesamt.Zertifikate.AktivesZertifikat;

				ZertifikatsListe = CryptServices.CryptHelper.LeseZertifikatsDatei(
					ZertifikatsDatei,
					CryptServices.CryptHelper.GetVerfahrenPrefix(GetSystemVerzeichnis.Variante.VarianteTyp),
					(SOLRATIA.dakota.Crypt.SignatureAlgorithm)aktivesZertifikat.Antrag.Signaturalgorithmus!.GetValueOrDefault(),
					out string pError);

				// An empty pError means success; any text turns into the message shown later by
				// HandleErrorIfAny.
				if (!pError!.IsEmpty())
				{
					Fehler = "Die Datei kann nicht eingelesen werden! " + pError;
				}
			}
			catch (Exception ex)
			{
				Fehler = "Die Datei kann nicht eingelesen werden! " + ex.Message;
				ZertifikatsListe?.Clear();
				SafeInvoke(this, () =>
				{
					Arbeite = false;
				});
			}
			// These cleanup steps run on every path out of the try, including errors, so the
			// cancel button and progress label are hidden and the ribbon is re-enabled.
			SafeInvoke(cmdCancel, () =>
			{
				cmdCancel.Visible = false;
			});
			SafeInvoke(lblProgress, () =>
			{
				lblProgress.Visible = false;
			});

			if (Gui != null && Gui.Hauptformular != null && Gui.Hauptformular.ribMain != null)
			{
				SafeInvoke(Gui.Hauptformular.ribMain, () =>
				{
					Gui.Hauptformular.ribMain.Enabled = true;
				});
			}

			// Setting e.Cancel makes RunWorkerCompleted see Cancelled and skip error handling and
			// the certificate dialog.
			if (bgWorker.CancellationPending)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Sets the column headers on both list views, then lists only certificates that have an Id
		/// and whose serial number is not already in the active certificate's store (compared
		/// case-insensitively), sorted by institution. Image index 1 marks an expired certificate
		/// and 0 a valid one. Errors are logged and shown, and they leave the list partly or fully
		/// empty.
		/// </summary>
		private void FuelleZertifikatsSpeicherListe(CertificateAddForm certificateAddForm)
			{
				try
				{
					SetzeHeaderZertifikatsSpeicherListe(certificateAddForm);
					ImageList zertifikatsImageList = new();
					zertifikatsImageList.Images.Add("ohne", SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.zertifikatKleinLeer);
					zertifikatsImageList.Images.Add("abgelaufen", SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.zertifikatKleinAbgelaufen);
					var listView = certificateAddForm.listAuswahl;
					listView.SmallImageList = zertifikatsImageList;
					listView.LargeImageList = zertifikatsImageList;

					// These early returns leave the list empty, which AddPrivateKey reports as
					// "already contained".
					if (KonfigurationGesamt.Zertifikate.AktivesZertifikat is null)
					{
						Logger.LogError("Es ist kein aktives Zertifikat vorhanden.");
						return;
					}

					var zertifikatsSpeicher = CryptServices.CryptService.GetCertificateStore(
						KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, out var fehler);

					if (!string.IsNullOrWhiteSpace(fehler))
					{
						Logger.LogError("{Fehler}", fehler);
						return;
					}

					var vorhandeneSeriennummern = new HashSet<string>(
						zertifikatsSpeicher.Select(z => z.SerienNummer),
						StringComparer.InvariantCultureIgnoreCase);
				var gefilterteZertifikate = (ZertifikatsListe ?? [])
						.Where(c => !string.IsNullOrWhiteSpace(c.Id) && !vorhandeneSeriennummern.Contains(c.SerienNummer))
						.OrderBy(c => c.Institution)
						.ToList();

				var now = DateTime.Now;

				var totalList = gefilterteZertifikate ?? [];
				var total = totalList.Count;
				InitProgressBar(100);

				listView.BeginUpdate();
				try
				{
					var listViewItems = new List<ListViewItem>(total);
					var pgbValue = -1;
					for (var i = 0; i < total; i++)
					{
						var zertifikat = totalList[i];
						// Integer percent of items done. With 3 certificates this gives 33, 66,
						// 100; the bar is only redrawn when the value changes. With 0 certificates
						// the loop body never runs, so there is no division.
						var proz = (i + 1) * 100 / total;
						if (proz != pgbValue)
						{
							pgbValue = proz;
							pgbProgressBar.Value = pgbValue;
							pgbProgressBar.Update();
						}

						// A missing end date counts as expired, just like a past one.
						var isExpired = zertifikat.GueltigBis is not DateTime gueltigBis || gueltigBis < now;
						var lvItem = new ListViewItem(zertifikat.Id, isExpired ? 1 : 0)
						{
							SubItems =
						{
							zertifikat.Institution ?? string.Empty,
							zertifikat.Ansprechpartner ?? string.Empty,
							CreateDateSubItem(zertifikat.GueltigVon),
							CreateDateSubItem(zertifikat.GueltigBis),
							zertifikat.SerienNummer ?? string.Empty,
							zertifikat.KeyBitLength > 0 ? $"{zertifikat.KeyBitLength:N0} Bit" : string.Empty
						}
						};
						listViewItems.Add(lvItem);
						// Also registers each listed certificate with the dialog, alongside the
						// list view row.
						certificateAddForm.AddCertificate(zertifikat);
					}

					// Added in one batch between BeginUpdate and EndUpdate so the list redraws
					// once.
					listView.Items.AddRange(listViewItems.ToArray());
				}
				finally
				{
					listView.EndUpdate();
				}

				if (listView.Items.Count > 0)
				{
					// Sorts by column 1, the name column, ascending.
					listView.ListViewItemSorter = new ListViewSorter(1, SortOrder.Ascending);
					certificateAddForm.ResizeColumnHeaders();
				}

				pgbProgressBar.Visible = false;
				}
				catch (Exception ex)
				{
					Logger.LogError(ex, "Fehler beim Füllen der Zertifikatsliste.");
					MessageBoxService.Show(this, MessageBoxIcon.Error, $"Die Zertifikatsliste kann nicht geladen werden! {ex}");
				}
			}

		private void InitProgressBar(int maximum)
		{
			pgbProgressBar.Style = ProgressBarStyle.Continuous;
			pgbProgressBar.Minimum = 0;
			pgbProgressBar.Maximum = maximum;
			pgbProgressBar.Value = 0;
			pgbProgressBar.Visible = true;
		}

		/// <summary>
		/// Formats the date as dd.MM.yyyy, or empty for null. The "Datum" tag matches the Tag set
		/// on the date columns in SetzeHeaderZertifikatsSpeicherListe.
		/// </summary>
		private static ListViewItem.ListViewSubItem CreateDateSubItem(DateTime? date)
		{
			return new ListViewItem.ListViewSubItem
			{
				Text = date.HasValue ? date.Value.ToString("dd.MM.yyyy") : string.Empty,
				Tag = "Datum"
			};
		}

		/// <summary>
		/// The AG variant uses the .agv extension; every other variant uses .key.
		/// </summary>
		private string GetAnnahmeFileName(Variante.DakotaVariante dakotaVariante)
		{
			return dakotaVariante switch
			{
				Variante.DakotaVariante.AG => "annahme-pkcs.agv",
				_ => "annahme-pkcs.key",
			};
		}

		private string GetGesamtFileName(Variante.DakotaVariante dakotaVariante)
		{
			return dakotaVariante switch
			{
				Variante.DakotaVariante.AG => "gesamt.agv",
				_ => "gesamt.key",
			};
		}

		private string GetUrl()
		{
			return DakotaConstant.UrlSchluesselVerzeichnis;
		}

		/// <summary>
		/// Returns true when Fehler holds text, after resetting the busy state, showing and logging
		/// the message, and setting the background-error exit code. The exit code is not set when
		/// the program was started for a first certificate application.
		/// </summary>
		private bool HandleErrorIfAny()
		{
			if (string.IsNullOrWhiteSpace(Fehler))
			{
				return false;
			}

			Arbeite = false;
			MessageBoxService.Show(this, Fehler);
			txtDatei.Text = string.Empty;

			Logger.LogWarning("{Warning}", Fehler);

			if (ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.ZertifikatAntragErster)
			{
				Environment.ExitCode = (int)ProgArg.ExitCode.HintergrundFehler;
			}

			return true;
		}

		private void HideProgressUi()
		{
			pgbProgressBar.Style = ProgressBarStyle.Continuous;
			pgbProgressBar.Visible = false;
			lblProgress.Visible = false;
		}

		/// <summary>
		/// Expands environment variables in the link target and starts it through the shell. Any
		/// failure is shown to the user instead of being thrown.
		/// </summary>
		private void lblInfo_LinkClicked(object sender, C1.Win.SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
		{
			try
			{
				using Process proc = new()
				{
					StartInfo = new ProcessStartInfo(Environment.ExpandEnvironmentVariables(e.HRef))
					{
						UseShellExecute = true
					}
				};
				proc.Start();
			}
			catch (Exception ex)
			{
				var msg = "Die Aktion kann nicht gestartet werden! " + ex.Message;
				MessageBoxService.Show(this, msg);
			}
		}

		/// <summary>
		/// Same clamping as bgWorker_ProgressChanged, without the time estimate.
		/// </summary>
		private void OnProgressChangedVerarbeiteZertifikatsDatei(object sender, ProgressChangedEventArgs e)
		{
			if (e.ProgressPercentage < pgbProgressBar.Minimum)
			{
				pgbProgressBar.Value = pgbProgressBar.Minimum;
				return;
			}

			if (e.ProgressPercentage > pgbProgressBar.Maximum)
			{
				pgbProgressBar.Value = pgbProgressBar.Maximum;
				return;
			}

			pgbProgressBar.Value = e.ProgressPercentage;
		}

		/// <summary>
		/// Treats the run as failed when the worker threw or AddZertifikatsDatei did not return
		/// true. In the second case the message is the pError the worker stored in Fehler.
		/// </summary>
		private void OnZertifikatsDateiVerarbeitungFertig(object sender, RunWorkerCompletedEventArgs e)
		{
			pgbProgressBar.Visible = false;
			Arbeite = false;

			if (e.Cancelled)
			{
				txtDatei.Text = string.Empty;
				return;
			}

			if (e.Error is not null || e.Result is not true)
			{
				if (e.Error is not null)
				{
					Fehler = e.Error.Message;
				}

				MessageBoxService.Show(this, Fehler);

				Logger.LogWarning("{Warning}", Fehler);

				if (ProgrammArgumente.Programmfunktion != ProgArg.ProgramFunction.ZertifikatAntragErster)
				{
					Environment.ExitCode = (int)ProgArg.ExitCode.HintergrundFehler;
				}

				return;
			}
			MessageBoxService.Show(this, "Die ausgewählten Zertifikate der Schlüsseldatei wurde erfolgreich hinzugefügt!");
			txtDatei.Text = string.Empty;
		}

		private void ResetUiAfterWork()
		{
			pgbProgressBar.Visible = false;
			txtDatei.Text = string.Empty;
			Arbeite = false;
		}

		/// <summary>
		/// Both list views in CertificateAddForm get the same six columns. The first header comes
		/// from the variant's IdBezeichnung, and the date columns carry the "Datum" tag.
		/// </summary>
		private void SetzeHeaderZertifikatsSpeicherListe(CertificateAddForm certificateAddForm)
		{
			void KonfiguriereListViewColumns(ListView listView)
			{
				var columns = new[]
				{
					(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung,   HorizontalAlignment.Left, (string?)null),
					("Name",          HorizontalAlignment.Left, null),
					("Kontaktperson", HorizontalAlignment.Left, null),
					("gültig von",    HorizontalAlignment.Center,"Datum"),
					("gültig bis",    HorizontalAlignment.Center,"Datum"),
					("Seriennummer",  HorizontalAlignment.Left, null)
				};

				foreach (var (name, align, tag) in columns)
				{
					var col = listView.Columns.Add(name);
					col.TextAlign = align;
					if (tag != null) col.Tag = tag;
				}
			}

			KonfiguriereListViewColumns(certificateAddForm.listAuswahl);
			KonfiguriereListViewColumns(certificateAddForm.listZertifikate);
		}

		/// <summary>
		/// Runs AddZertifikatsDatei on a new worker, with the Zusatz file as the only input file
		/// and a temporary directory for unpacking. The outcome is handled by
		/// OnZertifikatsDateiVerarbeitungFertig.
		/// </summary>
		private void StartZertifikatsVerarbeitung(string privateKeyFile)
		{
			// ensure KonfigurationGesamt.Zertifikate.AktivesZertifikat ist nicht null, to avoid runtime error
			if (KonfigurationGesamt.Zertifikate.AktivesZertifikat is null)
			{
				Logger.LogError("Es ist kein aktives Zertifikat vorhanden.");
				MessageBoxService.Show(this, "Es ist kein aktives Zertifikat vorhanden!");
				return;
			}

			string entpackVerzeichnis = Helper.GetTempDirectory();
			var zertifikatsDatei = new List<string>
			{
				privateKeyFile
			};

			Cursor = Cursors.WaitCursor;

			pgbProgressBar.Minimum = 0;
			pgbProgressBar.Maximum = 100;
			pgbProgressBar.Value = 0;
			pgbProgressBar.Visible = true;

			var worker = new BackgroundWorker
			{
				WorkerReportsProgress = true,
				WorkerSupportsCancellation = false
			};

			try
			{
				worker.DoWork += (s, e) =>
				{
					e.Result = StammdatenServices.StammdatenUpdate.AddZertifikatsDatei(
					zertifikatsDatei,
					KonfigurationGesamt.Zertifikate.AktivesZertifikat,
					string.Empty,
					entpackVerzeichnis,
					out string pError);

					// Set on the worker thread and read by OnZertifikatsDateiVerarbeitungFertig
					// when the result is not true.
					Fehler = pError;
				};

				worker.RunWorkerCompleted += OnZertifikatsDateiVerarbeitungFertig;
				worker.ProgressChanged += OnProgressChangedVerarbeiteZertifikatsDatei;

				// Forwards StammdatenUpdate's progress through the worker to the progress bar.
				void Weiterleiten(object? s, ProgressChangedEventArgs e) => worker.ReportProgress(e.ProgressPercentage);
				StammdatenServices.StammdatenUpdate.ProgressChangedVerarbeiteStammdatenDatei += Weiterleiten;
				// Unsubscribes when the run completes, so later runs do not report to a finished
				// worker.
				worker.RunWorkerCompleted += (s, e) => StammdatenServices.StammdatenUpdate.ProgressChangedVerarbeiteStammdatenDatei -= Weiterleiten;

				worker.RunWorkerAsync();
			}
			finally
			{
				// Nur bei Synchronem DoWork nötig.
				worker?.Dispose();
			}
		}

		#endregion Methods
	}
}
