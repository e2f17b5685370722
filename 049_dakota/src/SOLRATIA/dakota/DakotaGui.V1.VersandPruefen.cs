/*
 * Validates the dialogs for changing a certificate's send method, copies their inputs into
 * NeueVersandDaten, tests the chosen method and writes the result back. Each of PruefeHttp,
 * PruefeSmtp, PruefeMapi and PruefeVerzeichnisAusgabe trims its form's text boxes and stores the
 * values either in the certificate's own settings or in the fallback e-mail settings. Each then
 * hands the values to VersandArt for the actual check. TesteVersandArt reads those same
 * NeueVersandDaten fields to run a test send, so the matching check must have filled them first.
 * SpeichereEinstellungen copies NeueVersandDaten into ZuAenderndesZertifikat and writes it, and
 * EinstellungenZurueckSetzen restores AlteVersandDaten the same way when writing fails.
 */
using Solratia.dakota.Views;
using Smtp = Solratia.dakota.Smtp;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Solratia.dakota;

public partial class DakotaGui
{
	public partial class Versand
	{
		#region Klasse fuer die Daten 
		/// <summary>
		/// Holds the send settings being edited: the certificate whose transfer method changes and,
		/// for HTTP sending, whether and how a failed transfer falls back to e-mail. The handlers
		/// below fill NeueVersandDaten, while AlteVersandDaten is what EinstellungenZurueckSetzen
		/// copies back.
		/// </summary>
		public class VersandDaten
		{
			public Zertifikat Zertifikat
			{ get; set; }

			/// <summary>
			/// Set from the HTTP form's fallback checkbox; whenever it is stored as false, the two
			/// Ersatzverfahren flags are cleared as well.
			/// </summary>
			public bool SendeImFehlerfallPerMail
			{ get; set; }

			/// <summary>
			/// Only read while SendeImFehlerfallPerMail is true; TesteVersandArt checks this flag
			/// before ErsatzverfahrenMapi, so if both were true the SMTP fallback would be the one
			/// tested.
			/// </summary>
			public bool ErsatzverfahrenSmtp
			{ get; set; }

			public bool ErsatzverfahrenMapi
			{ get; set; }

			/// <summary>
			/// Stays null until PruefeSmtp runs with ersatzVerfahren true, and is kept apart from
			/// the certificate's own SmtpEinstellungen.
			/// </summary>
			public Smtp ErsatzverfahrenSmtpEinstellungen
			{ get; set; }

			public Mapi ErsatzverfahrenMapiEinstellungen
			{ get; set; }
		}
		#endregion Klasse fuer die Daten 


		#region EventHandler der Formulare

		#region PruefeHttp
		/*==================================================================================================================================*/
		private bool PruefeHttp(AntragHttpForm antragHttpForm)
		/*==================================================================================================================================*/
		{
			// Runs before any text is read, so the values stored below are the ones it leaves in
			// the form.
			Formular.TextBoxTrim(antragHttpForm);
			NeueVersandDaten.Zertifikat.KontaktEmailAdresse.Adresse = antragHttpForm.txtEmailAdresse.Text;

			// The fallback choice is stored before the address check, so it is kept even when the
			// method later returns false for a bad address.
			NeueVersandDaten.SendeImFehlerfallPerMail = antragHttpForm.chkErsatzverfahren.Checked;
			if (NeueVersandDaten.SendeImFehlerfallPerMail)
			{
				NeueVersandDaten.ErsatzverfahrenSmtp = antragHttpForm.optSmtp.Checked;
				NeueVersandDaten.ErsatzverfahrenMapi = antragHttpForm.optMapi.Checked;

				// With fallback on, the list entry at position 2 gets a fresh SMTP or MAPI form
				// matching the selected option; if neither option is checked, that entry is left
				// as it was.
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
				// With fallback off, the fallback configuration form is found by its Index,
				// disposed and set to null so no form with old inputs stays in the list; only the
				// first matching entry is handled.
				for (int i = 0; i < VersandArtFormulare.Count; i++)
				{
					if (VersandArtFormulare[i].Index == TransferKind.ErsatzVerfahrenKonfigurieren)
					{
						VersandArtFormulare[i].Formular?.Dispose();
						VersandArtFormulare[i].Formular = null;
						break;
					}
				}

				NeueVersandDaten.ErsatzverfahrenSmtp = false;
				NeueVersandDaten.ErsatzverfahrenMapi = false;
			}

			// ----------------------------------------
			// Plausibilität der E-Mail-Adresse prüfen
			// ----------------------------------------

			string meldung;

			// An empty or whitespace-only address is rejected before IstGueltig is evaluated, and
			// focus returns to the field so the user can correct it.
			if (string.IsNullOrWhiteSpace(NeueVersandDaten.Zertifikat.KontaktEmailAdresse.Adresse))
			{
				meldung = "Geben Sie die E-Mail-Adresse an!";
				MsgBox.Show(antragHttpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
				antragHttpForm.txtEmailAdresse.Select();
				return false;
			}

			// Invalid address or invalid domain block the dialog, an address with umlauts only
			// asks for confirmation, and every other result counts as valid.
			EmailAdresse.PruefErgebnis iStatus = NeueVersandDaten.Zertifikat.KontaktEmailAdresse.IstGueltig;
			switch (iStatus)
			{
				case EmailAdresse.PruefErgebnis.AdresseUngueltig:
				case EmailAdresse.PruefErgebnis.DomainUngueltig:
					meldung = string.Format(DakotaConstant.FormatProvider,
												"Die E-Mail-Adresse ist ungültig! {0}",
												NeueVersandDaten.Zertifikat.KontaktEmailAdresse.PruefHinweis);
					MsgBox.Show(antragHttpForm, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung);
					antragHttpForm.txtEmailAdresse.Select();
					return false;

				case EmailAdresse.PruefErgebnis.AdresseUmlaute:
					meldung = string.Format(DakotaConstant.FormatProvider,
											"Die E-Mail-Adresse enthält Umlaute!{0}{0}" +
											"Dies ist zwar zulässig, doch die meisten E-Mail-Programme und E-Mail-Server lehnen E-Mail-Adressen mit Umlauten ab!{0}{0}" +
											"Wollen Sie die E-Mail-Adresse dennoch übernehmen?",
											Environment.NewLine);
					// Any answer other than No accepts the umlaut address; No puts focus back on
					// the field and returns false.
					if (MsgBox.Show(antragHttpForm, MessageBoxIcon.Question, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Eingabe prüfen", meldung, MessageBoxButtons.YesNo) != DialogResult.No)
					{
						return true;
					}
					antragHttpForm.txtEmailAdresse.Select();
					return false;

				default:
					return true;
			}
		}
		#endregion PruefeHttp

		#region PruefeSmtp
		/*==================================================================================================================================*/
		private bool PruefeSmtp(AntragSmtpForm antragSmtpForm, bool ersatzVerfahren)
		/*==================================================================================================================================*/
		{
			Formular.TextBoxTrim(antragSmtpForm);

			// -------------------------------------------------------------------------------
			// Alle übergebenen Zeichenketten, die SMTP-Einstellungen enthalten TextBox-Trimmen
			// -------------------------------------------------------------------------------
			if (ersatzVerfahren)
			{
				// ersatzVerfahren picks the target: true writes into the fallback SMTP settings,
				// false into the certificate's own. Either object is created here when still null,
				// so the selection before the final check never reads null.
				if (NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen == null)
				{
					NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen = new Smtp();
				}
				NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Server = antragSmtpForm.txtServer.Text;
				NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.HeloDomain = antragSmtpForm.txtVollQualifizierterHostname.Text;
				NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse = antragSmtpForm.txtEmailAdresse.Text;
				// With authentication unchecked, user name and password are stored as empty
				// strings and SPA is forced off, whatever the disabled fields still contain.
				NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtBenutzer.Text : string.Empty;
				NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt = antragSmtpForm.chkAuthentifizierung.Checked ? antragSmtpForm.txtKennwort.Text : string.Empty;
				NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.SPAErforderlich = antragSmtpForm.chkAuthentifizierung.Checked && antragSmtpForm.chkSpa.Checked;

				// A port that does not parse as an integer, for example an empty field or "25a",
				// leaves the previously stored port unchanged.
				if (int.TryParse(antragSmtpForm.txtPort.Text, out int port))
				{
					NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Port = port;
				}
				// Maps the combo text back to an enum value by comparing it, ignoring case, with
				// the label of every value. A matching label stores its value, the first one
				// winning if several match, and no match keeps the previous type.
				var verbindungsTypen = Enum.GetValues(typeof(Smtp.EncryptedConnectionType)).Cast<Smtp.EncryptedConnectionType>().Where(verbindungsTyp => string.Compare(antragSmtpForm.cboSsl.Text, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(verbindungsTyp), StringComparison.OrdinalIgnoreCase) == 0).ToList();
				if (verbindungsTypen.Count > 0)
				{
					NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = verbindungsTypen[0];
				}
			}
			else
			{
				// Same copy for the certificate's main SMTP settings, which TesteVersandArt uses
				// for the Email transfer type.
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

				if (int.TryParse(antragSmtpForm.txtPort.Text, out int port))
				{
					NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Port = port;
				}
				var verbindungsTypen = Enum.GetValues(typeof(Smtp.EncryptedConnectionType)).Cast<Smtp.EncryptedConnectionType>().Where(verbindungsTyp => string.Compare(antragSmtpForm.cboSsl.Text, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(verbindungsTyp), StringComparison.OrdinalIgnoreCase) == 0).ToList();
				if (verbindungsTypen.Count > 0)
				{
					NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp = verbindungsTypen[0];
				}
			}

			// Passing by ref rebinds only this local variable; changes made to the object itself
			// still reach NeueVersandDaten, but a newly assigned instance would not.
			Smtp.SmtpEinstellungen smtpEinstellungen = ersatzVerfahren ? NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen : NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen;

			return VersandArt.PruefeSmtp(antragSmtpForm, true, ersatzVerfahren, ref smtpEinstellungen);
		}
		#endregion PruefeSmtp

		#region PruefeMapi
		/*==================================================================================================================================*/
		private bool PruefeMapi(AntragMapiForm antragMapiForm, bool ersatzVerfahren)
		/*==================================================================================================================================*/
		{
			Formular.TextBoxTrim(antragMapiForm);

			// -------------------------------------------------------------------------------
			// Alle übergebenen Zeichenketten, die Mapi-Einstellungen enthalten TextBox-Trimmen
			// -------------------------------------------------------------------------------
			if (ersatzVerfahren)
			{
				// As for SMTP, the target is either the fallback MAPI settings or the
				// certificate's own, created when null; only the selected e-mail program name is
				// copied.
				if (NeueVersandDaten.ErsatzverfahrenMapiEinstellungen == null)
				{
					NeueVersandDaten.ErsatzverfahrenMapiEinstellungen = new Mapi();
				}
				NeueVersandDaten.ErsatzverfahrenMapiEinstellungen.Einstellungen.EmailClient = antragMapiForm.cboProgramme.Text;
			}
			else
			{
				if (NeueVersandDaten.Zertifikat.MapiEinstellungen == null)
				{
					NeueVersandDaten.Zertifikat.MapiEinstellungen = new Mapi();
				}
				NeueVersandDaten.Zertifikat.MapiEinstellungen.Einstellungen.EmailClient = antragMapiForm.cboProgramme.Text;
			}

			Mapi.MapiEinstellungen mapiEinstellungen = ersatzVerfahren ? NeueVersandDaten.ErsatzverfahrenMapiEinstellungen.Einstellungen : NeueVersandDaten.Zertifikat.MapiEinstellungen.Einstellungen;

			// The handler returns the result of VersandArt.PruefeMapi directly; unlike the SMTP
			// check, no ersatzVerfahren flag is passed on.
			return VersandArt.PruefeMapi(antragMapiForm, true, ref mapiEinstellungen);
		}
		#endregion PruefeMapi

		#region PruefeVerzeichnisAusgabe
		/*==================================================================================================================================*/
		private bool PruefeVerzeichnisAusgabe(AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
		/*==================================================================================================================================*/
		{
			Formular.TextBoxTrim(antragVerzeichnisAusgabeForm);
			// Directory output has no e-mail fallback, so the fallback flag is cleared and the
			// fallback configuration form is disposed, just as unchecking fallback does in
			// PruefeHttp.
			NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis = antragVerzeichnisAusgabeForm.txtVerzeichnis.Text;
			NeueVersandDaten.SendeImFehlerfallPerMail = false;

			for (int i = 0; i < VersandArtFormulare.Count; i++)
			{
				if (VersandArtFormulare[i].Index == TransferKind.ErsatzVerfahrenKonfigurieren)
				{
					VersandArtFormulare[i].Formular?.Dispose();
					VersandArtFormulare[i].Formular = null;
					break;
				}
			}

			NeueVersandDaten.ErsatzverfahrenSmtp = false;
			NeueVersandDaten.ErsatzverfahrenMapi = false;

			// Unlike the SMTP and MAPI handlers, the whole VerzeichnisAusgabe object is passed by
			// ref rather than its Einstellungen, and it is not created here when null.
			VerzeichnisAusgabe verzeichnisAusgabe = NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen;

			return VersandArt.PruefeVerzeichnisAusgabe(antragVerzeichnisAusgabeForm, true, ref verzeichnisAusgabe);
		}
		#endregion PruefeVerzeichnisAusgabe
		#endregion EventHandler der Formulare

		#region Datenaustausch mit dem Dakota-Kernel

		#region VersandArtTesten
		/*==================================================================================================================================*/
		private bool TesteVersandArt(bool testeErsatzVerfahren)
		/*==================================================================================================================================*/
		{
			// The test is chosen by the certificate's UebertragungsArt and its bool is returned;
			// this form only receives a title before being handed to the VersandArt test, and each
			// test's out detail is discarded.
			TestVersandForm antragTestVersandForm = new TestVersandForm();
			switch (NeueVersandDaten.Zertifikat.UebertragungsArt)
			{
				case UebertragungCore.TransmissionType.Email:
					antragTestVersandForm.Text = "Postausgangsserver prüfen";
					return VersandArt.SendeTestEmail(antragTestVersandForm, VersandArtAendernFormular, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Kommunikation, NeueVersandDaten.Zertifikat.TestEmailAdresse, out _);

				case UebertragungCore.TransmissionType.Mapi:
					antragTestVersandForm.Text = "E-Mail-Programm prüfen";
					return VersandArt.SendeTestEmail(antragTestVersandForm, VersandArtAendernFormular, NeueVersandDaten.Zertifikat.MapiEinstellungen.Einstellungen, NeueVersandDaten.Zertifikat.MapiEinstellungen.Kommunikation, NeueVersandDaten.Zertifikat.TestEmailAdresse, out _);

				case UebertragungCore.TransmissionType.Http:
					{
						// For HTTP, false tests the communication server connection; true tests
						// the e-mail fallback instead, checking SMTP before MAPI.
						if (!testeErsatzVerfahren)
						{
							antragTestVersandForm.Text = "Kommunikationsserver prüfen";
							return VersandArt.TesteHttpVerbindung(antragTestVersandForm, VersandArt.HttpServer.KomServer, out _);
						}

						if (NeueVersandDaten.SendeImFehlerfallPerMail)
						{
							if (NeueVersandDaten.ErsatzverfahrenSmtp)
							{
								antragTestVersandForm.Text = "Postausgangsserver prüfen";
								return VersandArt.SendeTestEmail(antragTestVersandForm, VersandArtAendernFormular, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Kommunikation, NeueVersandDaten.Zertifikat.TestEmailAdresse, out _);
							}

							if (NeueVersandDaten.ErsatzverfahrenMapi)
							{
								antragTestVersandForm.Text = "E-Mail-Programm prüfen";
								return VersandArt.SendeTestEmail(antragTestVersandForm, VersandArtAendernFormular, NeueVersandDaten.ErsatzverfahrenMapiEinstellungen.Einstellungen, NeueVersandDaten.ErsatzverfahrenMapiEinstellungen.Kommunikation, NeueVersandDaten.Zertifikat.TestEmailAdresse, out _);
							}
						}

						// Reached when fallback is off or neither fallback flag is set; the method
						// then returns false, as it does for any transfer type not listed.
						break;
					}

				case UebertragungCore.TransmissionType.Filesystem:
					antragTestVersandForm.Text = "Ausgabeverzeichnis prüfen";
					return VersandArt.TesteAusgangsverzeichnis(antragTestVersandForm, VersandArtAendernFormular, NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen, NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Kommunikation, out _);
			}

			return false;
		}
		#endregion VersandArtTesten

		#region SpeichereEinstellungen
		/*==================================================================================================================================*/
		private bool SpeichereEinstellungen()
		/*==================================================================================================================================*/
		{
			// The new values are copied into the certificate first, so the write below works on
			// the updated object.
			KopiereVersandDaten(NeueVersandDaten, ZuAenderndesZertifikat);

			// Settings are written to Zert.ini inside the certificate's own directory.
			string pfadZertifikat = Path.Combine(ZuAenderndesZertifikat.Zertifikat.ZertifikatsVerzeichnis, "Zert.ini");

			// On a failed write, EinstellungenZurueckSetzen copies AlteVersandDaten back and
			// writes again, so the certificate holds the old values once more.
			if (!ZuAenderndesZertifikat.Zertifikat.SetUebertragungsArt(pfadZertifikat, out string? fehlerText))
			{
				string meldung = $"Die Einstellungen können nicht gespeichert werden! {fehlerText}";
				MsgBox.Show(VersandArtAendernFormular, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Einstellungen speichern", meldung);
				EinstellungenZurueckSetzen();
				return false;
			}

			// After a successful write the whole configuration is read again; a read failure shows
			// a warning, ends the program through the Beenden menu action and returns false.
			if (!FunktionenCore.LeseKonfiguration(out fehlerText))
			{
				string error = string.Format(DakotaConstant.FormatProvider,
												"Die Konfiguration konnte nicht gelesen werden!{0}{1}{0}{0}{2} wird jetzt beendet!",
												Environment.NewLine,
												fehlerText,
												Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));

				MsgBox.Show(MessageBoxIcon.Warning, error, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Warning, "Konfiguration lesen", error);
				MenueSteuerung(MenueSelection.Beenden);
				return false;
			}

			return true;
		}
		#endregion SpeichereEinstellungen

		#region EinstellungenZurueckSetzen
		/*==================================================================================================================================*/
		public void EinstellungenZurueckSetzen()
		/*==================================================================================================================================*/
		{
			// Called when saving fails and writes AlteVersandDaten back the same way; a failure
			// here is only shown and logged as a warning, and the caller receives no result.
			KopiereVersandDaten(AlteVersandDaten, ZuAenderndesZertifikat);

			string pfadZertifikat = Path.Combine(ZuAenderndesZertifikat.Zertifikat.ZertifikatsVerzeichnis, "Zert.ini");

			if (!ZuAenderndesZertifikat.Zertifikat.SetUebertragungsArt(pfadZertifikat, out string? fehlerText))
			{
				string meldung = $"Die Einstellungen können nicht zurückgesetzt werden! {fehlerText}";
				MsgBox.Show(VersandArtAendernFormular, MessageBoxIcon.Information, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Einstellungen speichern", meldung);
				FunktionenCore.ProgrammLogger.Warn(meldung);
			}
		}
		#endregion EinstellungenZurueckSetzen
		#endregion Datenaustausch mit dem Dakota-Kernel
	}
}
