/*
 * Checks and applies each step of a wizard that changes a certificate's sending method and
 * optional fallback mail route. PruefeFormular dispatches on FormularIndex. The selection step
 * records the chosen transfer type and places the matching configuration form in slot 1 of
 * VersandArtFormulare. The configuration steps copy form input into NeueVersandDaten, validate it
 * through VersandArt and then run a live test. The HTTP step creates or clears the fallback form
 * in slot 2. The final step copies NeueVersandDaten onto ZuAenderndesZertifikat, writes Zert.ini
 * and rereads the configuration, and it restores AlteVersandDaten if the write fails. The
 * selection step must run before the configuration steps, because only it creates the
 * configuration form.
 */
using SOLRATIA.dakota.Formulare;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using static SOLRATIA.dakota.FunktionenCore;
using static SOLRATIA.dakota.UebertragungCore;

namespace SOLRATIA.dakota
{
	public partial class DakotaGui
	{

		public partial class Versand
		{
			/// <summary>
			/// Working copy of the sending settings that the wizard edits: the certificate, which
			/// carries the primary transfer type and its settings, plus the fallback mail choice
			/// that the HTTP step offers.
			/// </summary>
			public class VersandDaten
			{
				public Zertifikat Zertifikat { get; set; }
				/// <summary>
				/// Set from the HTTP form's fallback checkbox. Directory output and a cleared
				/// checkbox both reset it to false.
				/// </summary>
				public Boolean SendeImFehlerfallPerMail { get; set; }
				/// <summary>
				/// Both flags are copied from the HTTP form's radio buttons. If both are true,
				/// TesteVersandArt tests SMTP and never reaches MAPI.
				/// </summary>
				public Boolean ErsatzverfahrenSmtp { get; set; }
				public Boolean ErsatzverfahrenMapi { get; set; }
				/// <summary>
				/// Created on first use by PruefeSmtp or PruefeMapi with ersatzVerfahren true, so
				/// it stays null until a fallback step has been checked.
				/// </summary>
				public Smtp ErsatzverfahrenSmtpEinstellungen { get; set; }
				public Mapi ErsatzverfahrenMapiEinstellungen { get; set; }
			}

			#region Prüfung

			/// <summary>
			/// Returns true when the current wizard step may be left. The selection step always
			/// passes. A configuration step passes only if both validation and the live test
			/// succeed. The final step passes only if saving succeeds. Any other FormularIndex
			/// value throws.
			/// </summary>
			public Boolean PruefeFormular()
			{
				switch (FormularIndex)
				{
					case VersandArtEnum.VersandArtAuswaehlen:
						{
							PruefeVersandArt();
							return true;
						}
					case VersandArtEnum.VersandArtKonfigurieren:
						{
							// Each "as" cast yields null unless the current form has that type, so
							// this chain of checks picks the handler for the form that
							// PruefeVersandArt placed in slot 1.
							var antragHttpForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragHttpForm;
							if (antragHttpForm != null)
							{
								var erfolg = PruefeHttp(antragHttpForm);
								// The test runs only after validation succeeded, so a test message
								// is never shown for bad input. Passing false makes
								// TesteVersandArt check the primary route, not the fallback.
								if (erfolg) erfolg = TesteVersandArt(false);
								return erfolg;
							}

							var antragSmtpForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragSmtpForm;
							if (antragSmtpForm != null)
							{
								var erfolg = PruefeSmtp(antragSmtpForm, false);
								if (erfolg) erfolg = TesteVersandArt(false);
								return erfolg;
							}

							var antragMapiForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragMapiForm;
							if (antragMapiForm != null)
							{
								var erfolg = PruefeMapi(antragMapiForm, false);
								if (erfolg) erfolg = TesteVersandArt(false);
								return erfolg;
							}

							var antragVerzeichnisAusgabeForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragVerzeichnisAusgabeForm;
							if (antragVerzeichnisAusgabeForm != null)
							{
								var erfolg = PruefeVerzeichnisAusgabe(antragVerzeichnisAusgabeForm);
								if (erfolg) erfolg = TesteVersandArt(false);
								return erfolg;
							}

							var antragFtpForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragFtpForm;
							if (antragFtpForm != null)
							{
								var erfolg = PruefeFtp(antragFtpForm);
								if (erfolg) erfolg = TesteVersandArt(false);
								return erfolg;
							}

							// Reached when the step's form is null or of a type not listed here.
							// The method then returns false and the wizard stays on this step.
							break;
						}
					case VersandArtEnum.ErsatzVerfahrenKonfigurieren:
						{
							// The fallback step handles only SMTP and MAPI forms, matching the two
							// options PruefeHttp can place in slot 2. Passing true stores the
							// input in the Ersatzverfahren settings and makes the test check the
							// fallback route.
							var antragSmtpForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragSmtpForm;
							if (antragSmtpForm != null)
							{
								var erfolg = PruefeSmtp(antragSmtpForm, true);
								if (erfolg) erfolg = TesteVersandArt(true);
								return erfolg;
							}

							var antragMapiForm = VersandArtFormulare[(int)FormularIndex].Formular as AntragMapiForm;
							if (antragMapiForm != null)
							{
								var erfolg = PruefeMapi(antragMapiForm, true);
								if (erfolg) erfolg = TesteVersandArt(true);
								return erfolg;
							}
							break;
						}
					case VersandArtEnum.Fertig:
						{
							return SpeichereEinstellungen();
						}
					default:
						throw new ArgumentOutOfRangeException();
				}

				return false;
			}

			#region VersandArtAuswaehlen

			/// <summary>
			/// Reads the selection form, which comes in two variants with different option sets.
			/// Each checked option overwrites UebertragungsArt, so if several were checked the last
			/// one tested would win. If none is checked, the previous value stays.
			/// </summary>
			private void PruefeVersandArt()
			{
				var aghf = VersandArtFormulare[(int)FormularIndex].Formular as VersandArtAgForm;
				if (aghf != null)
				{
					var versandArt = aghf;
					if (versandArt.optKomServer.Checked)
						NeueVersandDaten.Zertifikat.UebertragungsArt = UebertragungsArtEnum.UebertragungKomServer;
					if (versandArt.optVerzeichnisAusgabe.Checked)
						NeueVersandDaten.Zertifikat.UebertragungsArt = UebertragungsArtEnum.UebertragungVerzeichnis;
				}

				var lehf = VersandArtFormulare[(int)FormularIndex].Formular as VersandArtLeForm;
				if (lehf != null)
				{
					var versandArt = lehf;
					if (versandArt.optSmtp.Checked)
						NeueVersandDaten.Zertifikat.UebertragungsArt = UebertragungsArtEnum.UebertragungSmtp;
					if (versandArt.optMapi.Checked)
						NeueVersandDaten.Zertifikat.UebertragungsArt = UebertragungsArtEnum.UebertragungMapi;
					if (versandArt.optVerzeichnisAusgabe.Checked)
						NeueVersandDaten.Zertifikat.UebertragungsArt = UebertragungsArtEnum.UebertragungVerzeichnis;
					if (versandArt.optFtp.Checked)
						NeueVersandDaten.Zertifikat.UebertragungsArt = UebertragungsArtEnum.UebertragungFtp;
				}

				// Puts a new configuration form for the chosen type into slot 1, replacing any
				// form from an earlier pass. If the type matches none of these cases, slot 1 is
				// left unchanged.
				switch (NeueVersandDaten.Zertifikat.UebertragungsArt)
				{
					case UebertragungsArtEnum.UebertragungKomServer:
						VersandArtFormulare[1].Formular = new AntragHttpForm(FuelleProxyVersand);
						break;
					case UebertragungsArtEnum.UebertragungSmtp:
						VersandArtFormulare[1].Formular = new AntragSmtpForm(FuelleProxyVersand);
						break;
					case UebertragungsArtEnum.UebertragungMapi:
						VersandArtFormulare[1].Formular = new AntragMapiForm(MapiProgrammeSelectionChangeCommitted);
						break;
					case UebertragungsArtEnum.UebertragungVerzeichnis:
						VersandArtFormulare[1].Formular = new AntragVerzeichnisAusgabeForm(VerzeichnisAusgabeTextChanged);
						break;
					case UebertragungsArtEnum.UebertragungFtp:
						VersandArtFormulare[1].Formular = new AntragFtpForm(FuelleProxyVersand);
						break;
				}
			}

			#endregion VersandArtAuswaehlen 

			#region VersandArtKonfigurieren

			/// <summary>
			/// Stores the contact address and the fallback choice, and sets up slot 2 before the
			/// address is validated. Slot 2 and the flags therefore change even when this method
			/// returns false. It returns true only for a non-empty address that passes validation,
			/// or for one with umlauts that the user accepts.
			/// </summary>
			private Boolean PruefeHttp(AntragHttpForm antragHttpForm)
			{
				Formular.TextBoxTrim(antragHttpForm);

				NeueVersandDaten.Zertifikat.KontaktEmailAdresse.Adresse = antragHttpForm.txtEmailAdresse.Text;
				NeueVersandDaten.SendeImFehlerfallPerMail = antragHttpForm.chkErsatzverfahren.Checked;
				if (NeueVersandDaten.SendeImFehlerfallPerMail)
				{
					NeueVersandDaten.ErsatzverfahrenSmtp = antragHttpForm.optSmtp.Checked;
					NeueVersandDaten.ErsatzverfahrenMapi = antragHttpForm.optMapi.Checked;

					// If fallback is enabled but neither option is checked, slot 2 keeps whatever
					// form it held before.
					if (antragHttpForm.optSmtp.Checked)
					{
						VersandArtFormulare[2].Formular = new AntragSmtpForm(FuelleProxyVersand);
					}

					if (antragHttpForm.optMapi.Checked)
					{
						VersandArtFormulare[2].Formular = new AntragMapiForm(MapiProgrammeSelectionChangeCommitted);
					}
				}
				else
				{
					// Disposing the fallback form before dropping the reference releases its
					// window resources, and the null slot marks that there is no fallback step.
					VersandArtFormulare[2].Formular?.Dispose();
					VersandArtFormulare[2].Formular = null;

					NeueVersandDaten.ErsatzverfahrenSmtp = false;
					NeueVersandDaten.ErsatzverfahrenMapi = false;
				}

				string netzwerkMeldung;
				// An empty address gets its own message before IstGueltig is consulted, so an
				// empty text box never reaches the switch below.
				if (String.IsNullOrEmpty(NeueVersandDaten.Zertifikat.KontaktEmailAdresse.Adresse))
				{
					netzwerkMeldung = "Geben Sie die E-Mail-Adresse an!";
					MsgBox.Show(antragHttpForm, MessageBoxIcon.Asterisk, netzwerkMeldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", netzwerkMeldung);
					antragHttpForm.txtEmailAdresse.Select();
					return false;
				}

				switch (NeueVersandDaten.Zertifikat.KontaktEmailAdresse.IstGueltig)
				{
					case EmailAdresse.PruefErgebnisEnum.Leer:
					case EmailAdresse.PruefErgebnisEnum.UngueltigesFormat:
						{
							netzwerkMeldung = $"Die E-Mail-Adresse ist ungültig! {NeueVersandDaten.Zertifikat.KontaktEmailAdresse.PruefHinweis}";
							MsgBox.Show(antragHttpForm, MessageBoxIcon.Asterisk, netzwerkMeldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", netzwerkMeldung);
							antragHttpForm.txtEmailAdresse.Select();
							return false;
						}
					case EmailAdresse.PruefErgebnisEnum.Umlaute:
						{
							netzwerkMeldung = $"Die E-Mail-Adresse enthält Umlaute!{Environment.NewLine}{Environment.NewLine}Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{Environment.NewLine}{Environment.NewLine}Wollen Sie die E-Mail-Adresse dennoch übernehmen?";
							var dr = MsgBox.Show(antragHttpForm, MessageBoxIcon.Question, netzwerkMeldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Eingabe prüfen", netzwerkMeldung, MessageBoxButtons.YesNo);
							// Any answer other than No counts as acceptance. Only an explicit No
							// returns false and puts the focus back on the address box.
							if (dr != DialogResult.No) return true;
							antragHttpForm.txtEmailAdresse.Select();
							return false;
						}
					default:
						return true;
				}
			}

			/// <summary>
			/// Copies the SMTP form into either the fallback settings (ersatzVerfahren true) or the
			/// certificate's own settings, creating the Smtp object first if it is null. It then
			/// hands those settings to VersandArt.PruefeSmtp for the actual validation. The two
			/// branches differ only in their target.
			/// </summary>
			private Boolean PruefeSmtp(AntragSmtpForm antragSmtpForm, Boolean ersatzVerfahren)
			{
				Formular.TextBoxTrim(antragSmtpForm);

				Smtp.SmtpEinstellungen smtpDaten;

				if (ersatzVerfahren)
				{
					if (NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen == null)
					{
						NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen = new Smtp();
					}

					NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Server = antragSmtpForm.txtServer.Text;
					NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.HeloDomain = antragSmtpForm.txtVollQualifizierterHostname.Text;

					NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = antragSmtpForm.txtEmailAdresse.Text;

					// With authentication unchecked, the user name and password are stored as
					// empty strings and SPA is forced off, even if text or a checked SPA box
					// remains on the form.
					NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtBenutzer.Text : string.Empty;
					NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtKennwort.Text : string.Empty;
					NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.SPAErforderlich = antragSmtpForm.chkAuthentifizierung.Checked && antragSmtpForm.chkSpa.Checked;

					int smtpPort;
					// The port changes only if the text parses as an int. For example, "587" sets
					// 587, while "" or "abc" keeps the previously stored port.
					if (int.TryParse(antragSmtpForm.txtPort.Text, out smtpPort)) NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Port = smtpPort;

					// Finds the encryption type whose display label matches the combo box text,
					// ignoring case. The break keeps the first match. If no label matches, the
					// stored type stays unchanged.
					var verschluesselterVerbindungsTypen = Enum.GetValues(typeof(Smtp.VerschluesselterVerbindungsTypEnum)).Cast<Smtp.VerschluesselterVerbindungsTypEnum>().ToList();
					foreach (var verbindungsTyp in from verbindungsTyp in verschluesselterVerbindungsTypen where string.Compare(antragSmtpForm.cboSsl.Text, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(verbindungsTyp), StringComparison.OrdinalIgnoreCase) == 0 select verbindungsTyp)
					{
						NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = verbindungsTyp;
						break;
					}

					smtpDaten = NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen;
				}
				else
				{
					if (NeueVersandDaten.Zertifikat.SmtpEinstellungen == null)
					{
						NeueVersandDaten.Zertifikat.SmtpEinstellungen = new Smtp();
					}

					NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Server = antragSmtpForm.txtServer.Text;
					NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain = antragSmtpForm.txtVollQualifizierterHostname.Text;

					NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = antragSmtpForm.txtEmailAdresse.Text;

					NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtBenutzer.Text : string.Empty;
					NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtKennwort.Text : string.Empty;
					NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich = antragSmtpForm.chkAuthentifizierung.Checked && antragSmtpForm.chkSpa.Checked;

					int smtpPort;
					if (int.TryParse(antragSmtpForm.txtPort.Text, out smtpPort)) NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Port = smtpPort;

					var verschluesselterVerbindungsTypen = Enum.GetValues(typeof(Smtp.VerschluesselterVerbindungsTypEnum)).Cast<Smtp.VerschluesselterVerbindungsTypEnum>().ToList();
					foreach (var verbindungsTyp in from verbindungsTyp in verschluesselterVerbindungsTypen where string.Compare(antragSmtpForm.cboSsl.Text, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(verbindungsTyp), StringComparison.OrdinalIgnoreCase) == 0 select verbindungsTyp)
					{
						NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = verbindungsTyp;
						break;
					}

					smtpDaten = NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen;
				}

				return VersandArt.PruefeSmtp(antragSmtpForm, true, ersatzVerfahren, ref smtpDaten);
			}

			/// <summary>
			/// Same pattern as PruefeSmtp, but the form supplies only the mail client name from the
			/// combo box. Validation is left to VersandArt.PruefeMapi.
			/// </summary>
			private Boolean PruefeMapi(AntragMapiForm antragMapiForm, Boolean ersatzVerfahren)
			{
				Formular.TextBoxTrim(antragMapiForm);

				Mapi.MapiEinstellungen mapiDaten;

				if (ersatzVerfahren)
				{
					if (NeueVersandDaten.ErsatzverfahrenMapiEinstellungen == null)
					{
						NeueVersandDaten.ErsatzverfahrenMapiEinstellungen = new Mapi();
					}

					NeueVersandDaten.ErsatzverfahrenMapiEinstellungen.Einstellungen.EmailClient = antragMapiForm.cboProgramme.Text;

					mapiDaten = NeueVersandDaten.ErsatzverfahrenMapiEinstellungen.Einstellungen;
				}
				else
				{
					if (NeueVersandDaten.Zertifikat.MapiEinstellungen == null)
					{
						NeueVersandDaten.Zertifikat.MapiEinstellungen = new Mapi();
					}

					NeueVersandDaten.Zertifikat.MapiEinstellungen.Einstellungen.EmailClient = antragMapiForm.cboProgramme.Text;

					mapiDaten = NeueVersandDaten.Zertifikat.MapiEinstellungen.Einstellungen;
				}

				return VersandArt.PruefeMapi(antragMapiForm, true, ref mapiDaten);
			}

			/// <summary>
			/// Directory output has no fallback route, so this method turns the fallback off,
			/// disposes and clears slot 2, and resets both fallback flags.
			/// VerzeichnisAusgabeEinstellungen is not created here and must already be non-null.
			/// </summary>
			private Boolean PruefeVerzeichnisAusgabe(AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
			{
				Formular.TextBoxTrim(antragVerzeichnisAusgabeForm);

				NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = antragVerzeichnisAusgabeForm.txtVerzeichnis.Text;

				NeueVersandDaten.SendeImFehlerfallPerMail = false;
				VersandArtFormulare[2].Formular?.Dispose();
				VersandArtFormulare[2].Formular = null;
				NeueVersandDaten.ErsatzverfahrenSmtp = false;
				NeueVersandDaten.ErsatzverfahrenMapi = false;

				var verzeichnisAusgabeDaten = NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen;
				return VersandArt.PruefeVerzeichnisAusgabe(antragVerzeichnisAusgabeForm, true, ref verzeichnisAusgabeDaten);
			}

			/// <summary>
			/// Copies the FTP form into the certificate's FTP settings, creating them if they are
			/// null. Authentication, port and encryption follow the same rules as in PruefeSmtp:
			/// empty credentials when authentication is off, and the old port when parsing fails.
			/// </summary>
			private Boolean PruefeFtp(AntragFtpForm antragFtpForm)
			{
				Formular.TextBoxTrim(antragFtpForm);

				if (NeueVersandDaten.Zertifikat.FtpEinstellungen == null)
				{
					NeueVersandDaten.Zertifikat.FtpEinstellungen = new Ftp();
				}

				NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Server = antragFtpForm.txtServer.Text;
				NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Verzeichnis = antragFtpForm.txtUnterverzeichnis.Text;

				NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = antragFtpForm.chkAuthentifizierung.Checked ? antragFtpForm.txtBenutzer.Text : string.Empty;
				NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = antragFtpForm.chkAuthentifizierung.Checked ? antragFtpForm.txtKennwort.Text : string.Empty;

				// An unchecked passive-mode box selects active mode. There is no third state.
				NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.FtpMode = antragFtpForm.chkPassiveMode.Checked ? Ftp.FtpEinstellungen.FtpModeEnum.Passive : Ftp.FtpEinstellungen.FtpModeEnum.Active;
				NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.UebertragungMitTemporaeremNamen = antragFtpForm.chkUebertragungMitTemporaeremNamen.Checked;
				int ftpPort;
				if (int.TryParse(antragFtpForm.txtPort.Text, out ftpPort)) NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Port = ftpPort;

				var ftpDaten = NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen;
				return VersandArt.PruefeFtp(antragFtpForm, true, ref ftpDaten);
			}

			/// <summary>
			/// Runs a live test for the route chosen in UebertragungsArt and returns its result.
			/// The message returned through the out parameter is discarded. The
			/// testeErsatzVerfahren flag matters only for the communication server: false tests the
			/// HTTP connection, true tests the fallback mail route. The other types ignore the flag
			/// and test their own settings.
			/// </summary>
			private Boolean TesteVersandArt(Boolean testeErsatzVerfahren)
			{
				var versandArtTest = new TestVersandForm();
				string netzwerkMeldung;

				switch (NeueVersandDaten.Zertifikat.UebertragungsArt)
				{
					case UebertragungsArtEnum.UebertragungSmtp:
						versandArtTest.Text = @"Postausgangsserver prüfen";
						return VersandArt.SendeTestEmail(versandArtTest, VersandArtAendernFormular, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Kommunikation, NeueVersandDaten.Zertifikat.TestEmailAdresse, out netzwerkMeldung);
					case UebertragungsArtEnum.UebertragungMapi:
						versandArtTest.Text = @"E-Mail-Programm prüfen";
						return VersandArt.SendeTestEmail(versandArtTest, VersandArtAendernFormular, NeueVersandDaten.Zertifikat.MapiEinstellungen.Einstellungen, NeueVersandDaten.Zertifikat.MapiEinstellungen.Kommunikation, NeueVersandDaten.Zertifikat.TestEmailAdresse, out netzwerkMeldung);
					case UebertragungsArtEnum.UebertragungKomServer:
						if (!testeErsatzVerfahren)
						{
							versandArtTest.Text = @"Kommunikationsserver prüfen";
							return VersandArt.TesteHttpVerbindung(versandArtTest, VersandArt.HttpServerEnum.KomServer, out netzwerkMeldung);
						}

						// With fallback enabled, SMTP is checked first. For example, if both
						// ErsatzverfahrenSmtp and ErsatzverfahrenMapi are true, only the SMTP test
						// runs.
						if (NeueVersandDaten.SendeImFehlerfallPerMail)
						{
							if (NeueVersandDaten.ErsatzverfahrenSmtp)
							{
								versandArtTest.Text = @"Postausgangsserver prüfen";
								return VersandArt.SendeTestEmail(versandArtTest, VersandArtAendernFormular, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Kommunikation, NeueVersandDaten.Zertifikat.TestEmailAdresse, out netzwerkMeldung);
							}

							if (NeueVersandDaten.ErsatzverfahrenMapi)
							{
								versandArtTest.Text = @"E-Mail-Programm prüfen";
								return VersandArt.SendeTestEmail(versandArtTest, VersandArtAendernFormular, NeueVersandDaten.ErsatzverfahrenMapiEinstellungen.Einstellungen, NeueVersandDaten.ErsatzverfahrenMapiEinstellungen.Kommunikation, NeueVersandDaten.Zertifikat.TestEmailAdresse, out netzwerkMeldung);
							}
						}
						// Falls through to false when the fallback is disabled or neither fallback
						// option is set, so the fallback step cannot pass without a route.
						break;
					case UebertragungsArtEnum.UebertragungVerzeichnis:
						versandArtTest.Text = @"Ausgabeverzeichnis prüfen";
						return VersandArt.TesteAusgangsverzeichnis(versandArtTest, VersandArtAendernFormular, NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen, NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Kommunikation, out netzwerkMeldung);
					case UebertragungsArtEnum.UebertragungFtp:
						versandArtTest.Text = @"FTP-Server prüfen";
						return VersandArt.TesteFtpServerVerbindung(versandArtTest, VersandArtAendernFormular, NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen, NeueVersandDaten.Zertifikat.FtpEinstellungen.Kommunikation, out netzwerkMeldung);
				}

				return false;
			}

			//Übernimmt die neuen Versandeinstellungen in das Zertifikatsdaten-Objekt
			//Setzt diese in die Zert.ini im eigenen Verzeichnis des Zertifikats
			private Boolean SpeichereEinstellungen()
			{
				// The new settings go onto the certificate object first, because
				// SetUebertragungsArt writes from that object. If writing fails,
				// EinstellungenZurueckSetzen copies AlteVersandDaten back and writes again.
				KopiereVersandDaten(NeueVersandDaten, ZuAenderndesZertifikat);

				// Speichere Daten
				string netzwerkMeldung;

				// Zert.ini is stored in the certificate's own directory.
				var zertConfigPfad = Path.Combine(ZuAenderndesZertifikat.Zertifikat.ZertifikatsVerzeichnis, "Zert.ini");

				if (!ZuAenderndesZertifikat.Zertifikat.SetUebertragungsArt(zertConfigPfad, out netzwerkMeldung))
				{
					var meldung = $"Die Einstellungen können nicht gespeichert werden! {netzwerkMeldung}";
					MsgBox.Show(VersandArtAendernFormular, MessageBoxIcon.Asterisk, meldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Einstellungen speichern", meldung);
					EinstellungenZurueckSetzen();
					return false;
				}

				// die Änderungen wieder einlesen
				if (!LeseKonfiguration(out netzwerkMeldung))
				{
					var neueMeldung = $"Die Konfiguration konnte nicht gelesen werden!{Environment.NewLine}{netzwerkMeldung}{Environment.NewLine}{Environment.NewLine}{Variante.GetName(ProgrammArgumente.DakotaVariante)} wird jetzt beendet!";
					MsgBox.Show(MessageBoxIcon.Warning, neueMeldung, ProgrammTitel, TaskDialogCommonIcon.Warning, "Konfiguration lesen", neueMeldung);
					MenueSteuerung(MenueAuswahlEnum.Beenden);
					return false;
				}
				return true;
			}

			/// <summary>
			/// Copies AlteVersandDaten back onto the certificate and writes Zert.ini again. If this
			/// write fails as well, the message is shown and logged. Because the method returns
			/// nothing, its callers cannot detect that the file may still hold the new settings.
			/// </summary>
			public void EinstellungenZurueckSetzen()
			{
				// Kopiere die alten Versandeinstellungen wieder in das Zertifikat Objekt
				KopiereVersandDaten(AlteVersandDaten, ZuAenderndesZertifikat);

				// Speichere alte Daten
				var zertConfigPfad = Path.Combine(ZuAenderndesZertifikat.Zertifikat.ZertifikatsVerzeichnis, "Zert.ini");
				string netzwerkMeldung;
				if (ZuAenderndesZertifikat.Zertifikat.SetUebertragungsArt(zertConfigPfad, out netzwerkMeldung)) return;
				var meldung = $"Die Einstellungen können nicht zurückgesetzt werden! {netzwerkMeldung}";
				MsgBox.Show(VersandArtAendernFormular, MessageBoxIcon.Asterisk, meldung, ProgrammTitel, TaskDialogCommonIcon.Information, "Einstellungen speichern", meldung);
				ProgrammLogger.Warn(meldung);
			}
			#endregion VersandArtKonfigurieren

			#endregion Prüfung
		}

		public partial class ZertifizierungsAntrag
		{
			/// <summary>
			/// With true, turns on visual styles and sets the default to GDI-based text rendering.
			/// Application.SetCompatibleTextRenderingDefault throws InvalidOperationException if a
			/// window has already been created, so this constructor must run first. With false, the
			/// application-wide settings are left as they are.
			/// </summary>
			public ZertifizierungsAntrag(Boolean windowsFormsAktivieren)
			{
				if (!windowsFormsAktivieren) return;
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
			}
		}
	}
}
