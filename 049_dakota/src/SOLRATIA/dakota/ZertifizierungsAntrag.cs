/*
 * Runs the dialog for requesting a certificate and decides from the status of the active
 * certificate which kind of request to start. A valid active certificate defaults to a follow-up
 * request. An expired one forces a new request that still refers to the old certificate, and no
 * active certificate or any other status forces a request for a new context. After the user
 * confirms, the chosen function is put into ProgrammArgumente and ZertifizierungsAntragStellen
 * runs. The function is then switched to the certification history before the configuration is
 * reread and the certificate list refreshed.
 */
using Solratia.dakota.Konstanten;
using Solratia.dakota.Views;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Solratia.dakota;

public partial class DakotaGui
{
	#region Stellt einen neuen Zertifizierungsantrag
		#region Klasse fuer die Aktionen
		/*==================================================================================================================================*/
		public partial class ZertifizierungsAntrag
		/*==================================================================================================================================*/
		{
			#region Konstruktor
			/*==================================================================================================================================*/
			public ZertifizierungsAntrag(bool windowsFormsAktivieren)
			/*==================================================================================================================================*/
			{
				// Without the flag no Windows Forms defaults are set; when set, both calls must
				// run before the first window is created, since SetCompatibleTextRenderingDefault
				// throws once a window exists.
				if (!windowsFormsAktivieren)
					return;

				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
			}
			#endregion Konstruktor

			#region NeuesZertifikatBeantragen
			/*==================================================================================================================================*/
			public void NeuesZertifikatBeantragen()
			/*==================================================================================================================================*/
			{
				// The info text for lblInfo uses tags such as <b> and <br>; each branch below
				// appends its own explanation.
				string info = "<b>Zertifikat beantragen</b><br><br>";

				NeuesZertifikatForm antragFormular = new NeuesZertifikatForm();

				ProgArg.ProgramFunction neueFunktion;
				// Expired: the follow-up option is hidden and the new option moved into its place,
				// so only a new request is offered, yet the active certificate is still passed on
				// when the request is made.
				if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null && FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus == Crypt.CertificateStatus.Expired)
				{
					// Wenn der Status des aktuellen Zertifikates abgelaufen ist, nehmen wir an, dass ein neues Zertifikat beantragt werden soll
					antragFormular.optFolgeAntrag.Visible = false;
					antragFormular.optNeuesZertifikat.Left = antragFormular.optFolgeAntrag.Left;
					antragFormular.optNeuesZertifikat.Checked = true;
					neueFunktion = ProgArg.ProgramFunction.AntragAbgelaufenesZertifikat;

					// The format shows the end of validity with date and time to the second.
					info += string.Format(DakotaConstant.FormatProvider,
											"Ihr Zertifikat für {0} {1} ist am {2:dd.MM.yyyy HH:mm:ss} abgelaufen. " +
											"Sie müssen daher ein neues Zertifikat beantragen. Geben Sie die Bezeichnung des Zertifikats an und bestätigen Sie " +
											"die Angaben durch Auswahl von <b>\"OK\"</b>.",
											Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante),
											FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
											FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis);
				}
				else if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null && FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus == Crypt.CertificateStatus.Valid)
				{
					// Wenn der Status des aktuellen Zertifikates noch ok ist, nehmen wir an, dass ein Folgezertifikat beantragt werden soll. Der Benutzer kann aber noch ein neues Zertifikat beantragen!
					antragFormular.optFolgeAntrag.Checked = true;
					neueFunktion = ProgArg.ProgramFunction.AntragFolgezertifikat;

					// The fourth argument picks the German article by variant: "eine andere" for
					// the Full variant, otherwise "ein anderes".
					info += string.Format(DakotaConstant.FormatProvider,
											"<b><font color='red'>Achtung!</font></b> Ihr Zertifikat für " +
											"{0} {1} ist noch bis zum {2:dd.MM.yyyy HH:mm:ss} gültig!<br><br>Sie können für das aktuelle Zertifikat ein Folgezertifikat oder ein neues Zertifikat für {3} {4} beantragen. Geben Sie die Bezeichnung des Zertifikats an und bestätigen Sie " +
											"die Angaben durch Auswahl von <b>\"OK\"</b>.",
											Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante),
											FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
											FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis,
											FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Full ? "eine andere" : "ein anderes",
											Variante.GetBezeichnungDerId(FunktionenCore.ProgrammArgumente.DakotaVariante));
				}
				else
				{
					// In allen anderen Fällen gehen wir davon aus, dass ein neues Zertifikat beantragt werden soll
					antragFormular.optFolgeAntrag.Visible = false;
					antragFormular.optNeuesZertifikat.Left = antragFormular.optFolgeAntrag.Left;
					antragFormular.optNeuesZertifikat.Checked = true;
					// Covers no active certificate as well as any status other than Expired or
					// Valid.
					neueFunktion = ProgArg.ProgramFunction.AntragNeuerKontext;

					info += "Sie verfügen über kein Zertifikat und müssen ein neues Zertifikat beantragen. Geben Sie die Bezeichnung des Zertifikats an und bestätigen Sie die Angaben durch Auswahl von <b>\"OK\"</b>.";
				}
				antragFormular.lblInfo.Text = info;

				// Modal on Hauptformular; the name is read from the form right after, before any
				// Dispose call.
				DialogResult antwort = antragFormular.ShowDialog(Hauptformular);

				string zertifikatsBezeichnung = antragFormular.txtBezeichnung.Text.Trim();

				#region Nutzereingaben prüfen
				if (antwort == DialogResult.OK)
				{
					// Only a confirmed follow-up request on a still valid certificate asks again;
					// answering No disposes the form and returns without touching
					// ProgrammArgumente.
					if (antragFormular.optFolgeAntrag.Checked && FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null && FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.CertificateStatus == Crypt.CertificateStatus.Valid)
					{
						string meldung = string.Format(DakotaConstant.FormatProvider,
														"ACHTUNG!{0}{0}Ihr Zertifikat für {1} {2} ist noch bis zum {3:dd.MM.yyyy HH:mm:ss} gültig!{0}{0}Wollen Sie " +
														"wirklich ein neues Zertifikat beantragen?",
														Environment.NewLine,
														Variante.GetNameMitArtikelDerId(FunktionenCore.ProgrammArgumente.DakotaVariante),
														FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.Id,
														FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Antrag.ZertifikatGueltigBis);
						if (MsgBox.Show(Hauptformular, MessageBoxIcon.Question, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Folgezertifikat beantragen", meldung, MessageBoxButtons.YesNo) == DialogResult.No)
						{
							antragFormular.Dispose();
							return;
						}
					}
					else if (antragFormular.optNeuesZertifikat.Checked && neueFunktion == ProgArg.ProgramFunction.AntragFolgezertifikat)
					{
						// Choosing the new option while a valid certificate exists switches from
						// follow-up to new context; in the expired and no-certificate cases the
						// preset function stays.
						neueFunktion = ProgArg.ProgramFunction.AntragNeuerKontext;
					}
				}
				else
				{
					// Any result other than OK cancels, with disposing the form as the only
					// effect.
					antragFormular.Dispose();
					return;
				}
				#endregion Nutzereingaben prüfen

				antragFormular.Dispose();

				// Die gewünschte Funktion setzen
				FunktionenCore.ProgrammArgumente.Programmfunktion = neueFunktion;

				string meldung2;
				// Follow-up and expired requests pass the active certificate, a new context passes
				// null; for example, a valid certificate with the new option chosen arrives here
				// as AntragNeuerKontext and passes null.
				ZertifizierungsAntragStellen(zertifikatsBezeichnung, ((neueFunktion == ProgArg.ProgramFunction.AntragFolgezertifikat || neueFunktion == ProgArg.ProgramFunction.AntragAbgelaufenesZertifikat) ? FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat : null));

				#region Bestehende Kontextdaten einlesen
				// The function is set back to the history view before the configuration is reread;
				// if reading fails, a warning is shown and the program is ended through
				// MenueSteuerung.
				FunktionenCore.ProgrammArgumente.Programmfunktion = ProgArg.ProgramFunction.AnzeigeZertifizierungsHistorie;

				if (!FunktionenCore.LeseKonfiguration(out meldung2))
				{
					string error = string.Format(DakotaConstant.FormatProvider,
													"Die Konfiguration konnte nicht gelesen werden!{0}{1}{0}{0}{2} wird jetzt beendet!",
													Environment.NewLine,
													meldung2,
													Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
					MsgBox.Show(MessageBoxIcon.Warning, error, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Konfiguration lesen", error);
					MenueSteuerung(MenueSelection.Beenden);
				}
				#endregion Bestehende Kontextdaten einlesen

				#region Zertifikate neu anzeigen
				// Nach der Zertifizierung die Zertifikatsliste aktualisieren
				foreach (Control control in Hauptformular.panelMain.Controls)
				{
					// The type is compared exactly, so a subclass of ZertifikatsListeForm would
					// not be refreshed; only the first match in panelMain is filled again.
					if (control.GetType() == typeof(Views.ZertifikatsListeForm))
					{
						ZertifikateVerwalten.FuelleZertifikatsListe((Views.ZertifikatsListeForm)control, true);
						break;
					}
				}
				#endregion Zertifikate neu anzeigen
			}
			#endregion NeuesZertifikatBeantragen
		}
		#endregion Klasse fuer die Aktionen
	#endregion Ende Stellt einen neuen Zertifizierungsantrag
}
