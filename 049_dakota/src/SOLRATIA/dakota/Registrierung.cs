/*
 * Registers the program's license with a master-data server before a normal start.
 * RegistriereDakota first checks whether registration is required at all and whether the stored
 * data is already valid (IstRegistriert). If neither holds, it builds a RegisterRequest from
 * stored data, certificates, program-file hashes and hardware details (FuelleRegistrierdaten). It
 * may show the registration form, encrypts the request to Registrierung.xml in the system
 * directory and sends that file. When sending fails, or the license is only registered but not yet
 * unlocked, a GUI run can offer an answer-file dialog, and AntwortDateiGueltig checks such a file
 * against the stored request by its registration id. All methods share the global FunktionenCore
 * configuration and the same Registrierung.xml path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Enumeration;
using Solratia.dakota.Views;
using Solratia.StammdatenServer;

namespace Solratia.dakota
{
    /// <summary>
    /// Diese Klasse stellt die Funktionalität für die Registrierung der Lizenz zur Verfügung.
    /// </summary>
    public class Registrierung
    {
        /// <summary>
        /// Reads the stored registration data for RegistriereDakota, IstRegistriert and
        /// FuelleRegistrierdaten; AktualisiereRegistrierDaten builds its own local instance instead
        /// of using this one.
        /// </summary>
        private readonly RegistrierungCore registrierungCore;

        /// <summary>
        /// Der Konstruktor initialisiert die Registrierungsdaten.
        /// </summary>
        public Registrierung()
        {
            // Logger, system directory and license number are captured once here;
            // FuelleRegistrierdaten sets the license number again before each read, so a later
            // change in the configuration is still picked up.
            registrierungCore = new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
            {
                Logger = FunktionenCore.ProgrammLogger,
                SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.Path,
                Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
            };
        }

        /// <summary>
        /// Mit dieser Methode startet die Registrierung am Update- und Stammdatenserver.
        /// </summary>
        /// <param name="owner">Wird benötigt, wenn der aufrufende Dialog modal dargestellt wird.</param>
        /// <param name="kundenServer">Verbindung zum Ndakota.UpdateServer.</param>
        /// <param name="datenUebertragen">Registrierung im Updateserver wurde durchgeführt (true), War dies noch nicht notwendig (false)</param>
        /// <returns>Ist das Ergebnis true, so kann Dakota regulär gestartet werden. Im Fehlerfall wird false zurückgegeben</returns>
        public bool RegistriereDakota(IWin32Window owner, IKundenServer kundenServer, out bool datenUebertragen)
        {
            // Starts as false so that every early return reports no transfer unless a branch below
            // sets it explicitly.
            datenUebertragen = false;

            // Ist im Updateserver hinterlegt, wann diese Dakota-Variante die letzte Registrierung durchführen musste?
            if (!FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
            {
                // Dakota wird nicht registriert, daher einfach Start freigeben
                return true;
            }

            // Ist dieser Dakoterechner regulär am Stammdaten-Server registriert?
            if (IstRegistriert())
            {
                // Stored data is valid and has status RegistriertValide or AlreadyPurchased, so
                // nothing is sent and datenUebertragen stays false.
                return true;
            }

            // Fails when the stored registration data cannot be read or the program-file scan
            // reports an error; err then carries the reason shown and logged below.
            if (!FuelleRegistrierdaten(out RegisterRequest registerRequest, out var err))
            {
                // A message box is only shown in dialog or OLE mode; in every other mode the
                // failure is only logged.
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(owner, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Die Registrierung ist nicht möglich", err);
                }

                FunktionenCore.ProgrammLogger.Warn(err);

                return false;
            }

            // Registrierdialog vorbereiten
            var registrierungForm = new RegistrierungForm();
            // Passes the form's backup-import button, its tooltip and its image list to DakotaGui
            // before the form is filled.
            DakotaGui.SicherungenVorhanden(registrierungForm.cmdSicherungImportieren, registrierungForm.toolTip, registrierungForm.imageList);

            // Registrierungsformular mit den Daten füllen
            FuelleRegistrierungsFormular(ref registrierungForm, registerRequest, out var formularGefuellt);

            // Ist das Ausfüllen des Registrierformulars obligatorisch?
            if (!formularGefuellt)
            {
                // DRG/LVR Datenaktualisierung über Konsole
                if (FunktionenCore.ProgrammArgumente.ExecuteModus)
                {
                    // In console execute mode no form can be shown, so the run fails with
                    // datenUebertragen still false.
                    return false;
                }

                // DRG/LVR Datenaktualisierung über GUI?
                if (FunktionenCore.IgnoriereRegistrierungBeiProgrammfunktion())
                {
                    // Also fails without showing the form when
                    // IgnoriereRegistrierungBeiProgrammfunktion returns true.
                    return false;
                }

                // Registrierformular öffnen
                var registrierungsDialogResult = registrierungForm.ShowDialog(owner);
                // Only OK continues with the registration; any other result ends it with false.
                if (registrierungsDialogResult != DialogResult.OK)
                {
                    // Ignore is the only result that reports a transfer: datenUebertragen becomes
                    // true and the process exit code is set to 6, yet the method still returns
                    // false, so the caller has to look at both values.
                    if (registrierungsDialogResult == DialogResult.Ignore)
                    {
                        datenUebertragen = true;
                        Environment.ExitCode = 6;
                    }

                    return false;
                }
            }
            else
            {
                // The form was prefilled from license or certificate data, so the dialog is
                // skipped and those values are read back unchanged.
                FunktionenCore.ProgrammLogger.Info($"{Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)} wird mit den Zertifikatsdaten registriert");
            }

            // Neue Eingaben aus dem Registrierformular auslesen
            LeseRegistrierungsFormular(ref registrierungForm, ref registerRequest);

            // Lizenzdaten sind immer identisch mit denen, die zuletzt zertifiziert wurden
            registerRequest.Lizenzdaten = RegistrierungCore.FuelleLizenzdaten(registerRequest);

            // daten am Stammdatenserver registrieren
            var registrierungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");
            // The encrypted Registrierung.xml is both the file sent to the server and the file the
            // answer-file dialog offers for sending by e-mail.
            var vestenschluesselt = new VerEntSchluesseln();
            if (!vestenschluesselt.Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, ref err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);

                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                    MsgBox.Show(owner, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Die Registrierung ist nicht möglich", err);
                }

                // A failed write leaves no file behind; RegistrierunglNichtMoeglich treats a
                // missing file as the case that needs the answer-file dialog.
                Helper.LoescheDatei(registrierungsDatei);

                return false;
            }

            var stammdatenServerAnbindung = new StammdatenServerAnbindung();
            // Returns whether the request succeeded and also yields the server response, whether
            // the connection itself failed, and an error text.
            if (stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(kundenServer, registrierungsDatei, out var stammdatenServerResponse, out var verbindungFehlgeschlagen, out err))
            {
                // Only a non-null response replaces the global StammdatenServerResponse, so an
                // empty reply keeps the previous one.
                if (stammdatenServerResponse != null)
                {
                    FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
                }

                // Reports a transfer whenever the connection did not fail, even if the response
                // turns out to be null.
                datenUebertragen = !verbindungFehlgeschlagen;
                if (stammdatenServerResponse != null)
                {
                    // Any license status except RegistriertVersandt allows the start. With
                    // RegistriertVersandt the method returns false right here, so the answer-file
                    // path below for that status is only reached when the send call itself
                    // returned false.
                    return stammdatenServerResponse.LizenzPruefung != LicenceValidationResult.RegistriertVersandt;
                }
            }

            // A failed call can still deliver a response, which is published the same way.
            if (stammdatenServerResponse != null)
            {
                FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
            }

            // fehlgeschlagenen Versuch erhöhen
            if (verbindungFehlgeschlagen)
            {
                // A connection failure is logged together with the error text from the send call.
                FunktionenCore.ProgrammLogger.Warn($"Die Verbindung zum Stammdaten-Server kann nicht hergestellt werden. {err}");
                // RegistrierunglNichtMoeglich reads this counter from the file and offers the
                // answer-file dialog only when it exceeds 2. Starting from 0, the third failed run
                // writes 3 and is the first to pass that check.
                registerRequest.FehlgeschlageneRegistrierVersuche++;

                // Die Verschlüsselte RegisterRequest-Datei wird im Fehlerfall aktualisiert,
                //    da die Anhzahl der fehlgeschlagenen Registrierungsversuche erhöht wurde.
                if (!vestenschluesselt.Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, ref err))
                {
                    // If the updated request cannot be written, the run is handled like the first
                    // failed write: log, message in GUI modes, delete the file, return false.
                    FunktionenCore.ProgrammLogger.Warn(err);

                    if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                    {
                        MsgBox.Show(owner, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Die Registrierung ist nicht möglich", err);
                    }

                    Helper.LoescheDatei(registrierungsDatei);

                    return false;
                }
            }
            else
            {
                // The server was reached but the request failed; only the error text is logged
                // here.
                FunktionenCore.ProgrammLogger.Warn(err);
            }

            // Soll die Verbindung zum Stammdatenserver aktualisiert werden?
            //    Die Lizenz wurde registriert, darf aber noch nicht genutzt werden.
            if (stammdatenServerResponse != null && stammdatenServerResponse.LizenzPruefung == LicenceValidationResult.RegistriertVersandt)
            {
                // Die Wiederholung findet erst am Folgetag statt!
                stammdatenServerAnbindung.LetzterErfolgreicherVerbindungsVersuch = null;
            }

            // GUI?
            if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
            {
                // Es konnte keine Verbindung zum Stammdatenserver hergestellt werden.
                if (verbindungFehlgeschlagen || (stammdatenServerResponse != null && stammdatenServerResponse.LizenzPruefung == LicenceValidationResult.RegistriertVersandt))
                {
                    // Reads the file just written. True means no registration date is stored and
                    // more than two attempts have failed, which leads to the answer-file dialog;
                    // false allows the start at once.
                    if (RegistrierunglNichtMoeglich())
                    {
                        // The answer-file form receives the registration file path; its title
                        // depends on whether the connection failed or the license still waits for
                        // unlocking.
                        var antwortDateiForm = new AntwortDateiForm
                        {
                            RegistrierungsDatei = registrierungsDatei,
                            Text = verbindungFehlgeschlagen ? "Die Registrierung ist nicht möglich" : "Lizenz noch nicht freigeschaltet",
                            lblDatei = { Text = "Registrierungsdatei" }
                        };

                        // The two info lines frame the file label: the first ends with the article
                        // and the second continues after the label, so both texts have to be
                        // changed together.
                        if (verbindungFehlgeschlagen)
                        {
                            antwortDateiForm.lblInfo1.Text = "Die Verbindung zum Stammdaten-Server konnte nicht hergestellt werden! Alternativ können Sie die";
                            antwortDateiForm.lblInfo2.Text = $@"per E-Mail an Ihr Softwarehaus senden, um die Registrierung per E-Mail auszuführen.{Environment.NewLine}Setzen Sie sich ggf. mit Ihrem Softwarehaus in Verbindung.";
                        }
                        else
                        {
                            antwortDateiForm.lblInfo1.Text = "Ihr Softwarehaus muss Ihre Lizenz noch freischalten. Senden Sie hierzu die";
                            antwortDateiForm.lblInfo2.Text = $@"per E-Mail an Ihr Softwarehaus, um {Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)} freischalten zu lassen.{Environment.NewLine}Setzen Sie sich ggf. mit Ihrem Softwarehaus in Verbindung.";
                        }

                        // Shown modally; when no answer file is read, the run falls through to
                        // return false.
                        antwortDateiForm.ShowDialog(owner);

                        // Wurde die Antwortdatei erfolgreich eingelesen?
                        if (antwortDateiForm.AntwortDateiEingelesen)
                        {
                            // Registrierung ist im Backend durchgeführt worden
                            return true;
                        }
                        
                    }
                    else
                    {
                        // No answer file is needed yet (a registration date is stored, or two or
                        // fewer attempts have failed), so the start is allowed even though this
                        // registration attempt did not succeed.
                        return true;
                    }
                }
                else
                {
                    // Covers GUI runs where the connection worked and the status is not
                    // RegistriertVersandt, i.e. a server-side failure; the stored error text is
                    // shown.
                    MsgBox.Show(owner, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Die Registrierung ist nicht möglich", err);
                }
            }

            // Non-GUI runs and GUI runs without a successfully read answer file end here.
            return false;
        }

        /// <summary>
        /// Muss der Registrierdialog angezeigt werden?
        /// </summary>
        /// <returns></returns>
        private static bool RegistrierunglNichtMoeglich()
        {
            // Same path that RegistriereDakota, AktualisiereRegistrierDaten and
            // ErzeugeDummyRegistrierung write to.
            var registrierungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");
            if (!File.Exists(registrierungsDatei))
            {
                FunktionenCore.ProgrammLogger.Warn($@"Die Registrierungsdatei ""{registrierungsDatei}"" existiert nicht.");

                // Without a registration file, the answer-file dialog is always required.
                return true;
            }

            var vestenschluesselt = new VerEntSchluesseln();
            // Only the decrypted object is used; the success flag and error text of this call are
            // discarded.
            vestenschluesselt.Entschluesseln(registrierungsDatei, typeof(RegisterRequest), out var zuvorRegistriert, out var _);
            var zuvorValide = (RegisterRequest)zuvorRegistriert;

            // The failure counter only matters while no registration date is stored; a stored
            // RegistriertAm always yields false.
            if (!zuvorValide.RegistriertAm.HasValue)
            {
                FunktionenCore.ProgrammLogger.Warn("Die Lizenz ist nicht registriert.");
                // Strictly greater than 2: a counter of 2 still returns false, and 3 returns true.
                if (zuvorValide.FehlgeschlageneRegistrierVersuche > 2)
                {
                    FunktionenCore.ProgrammLogger.Warn($"Anzahl fehlgeschlagener Registrierversuche: {zuvorValide.FehlgeschlageneRegistrierVersuche}.");
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Diese Methode befüllt das Registrierungsformular mit den gefundenen Daten.
        /// </summary>
        /// <param name="registrierungForm">Zu modifizierendes Registrierungformular.</param>
        /// <param name="registerRequest">Vorhandene Verbindungsdaten.</param>
        /// <param name="formularGefuellt">Wird zurückgegeben, ob mindestens ein Formularfeld gefüllt wurde.</param>
        private static void FuelleRegistrierungsFormular(ref RegistrierungForm registrierungForm, RegisterRequest registerRequest, out bool formularGefuellt)
        {
            // Stays false when neither license data nor a usable certificate exists, which makes
            // RegistriereDakota show the dialog for manual entry.
            formularGefuellt = false;

            // License data from an earlier registration takes priority over the certificate list.
            if (registerRequest.Lizenzdaten != null)
            {
                formularGefuellt = true;

                // Most fields are read through a cast to ZertifikatsDaten; house number, country
                // and the contact names are read directly from the stored object.
                registrierungForm.txtId.Text = ((ZertifikatsDaten)registerRequest.Lizenzdaten).Id;
                registrierungForm.txtInstitution.Text = ((ZertifikatsDaten)registerRequest.Lizenzdaten).Institution;
                registrierungForm.txtStrasse.Text = ((ZertifikatsDaten)registerRequest.Lizenzdaten).Strasse;
                registrierungForm.txtHausNummer.Text = registerRequest.Lizenzdaten.HausNummer;
                registrierungForm.txtLand.Text = registerRequest.Lizenzdaten.Land;
                registrierungForm.txtPLZ.Text = ((ZertifikatsDaten)registerRequest.Lizenzdaten).Postleitzahl;
                registrierungForm.txtOrt.Text = ((ZertifikatsDaten)registerRequest.Lizenzdaten).Ort;
                registrierungForm.txtTelefon.Text = ((ZertifikatsDaten)registerRequest.Lizenzdaten).Telefon.Nummer;
                registrierungForm.txtVorname.Text = registerRequest.Lizenzdaten.VornameAnsprechPartner;
                registrierungForm.txtNachname.Text = registerRequest.Lizenzdaten.NachnameAnsprechPartner;
                registrierungForm.txtEmailAdresse.Text = ((ZertifikatsDaten)registerRequest.Lizenzdaten).EmailAdresse.Adresse;
            }
            else
            {
                // Without license data and without certificates the form stays empty and
                // formularGefuellt stays false.
                if (registerRequest.Zertifikate == null || registerRequest.Zertifikate.Count == 0)
                {
                    return;
                }

                // Standardzertifikat ermitteln
                var standardZertifikat = 0;
                // Takes the first certificate flagged as standard. If none is flagged, index 0 is
                // used: flags [false, true, true] give 1, and flags [false, false] give 0.
                for (var i = 0; i < registerRequest.Zertifikate.Count; i++)
                {
                    if (!registerRequest.Zertifikate[i].IstStandardZertifikat)
                    {
                        continue;
                    }

                    standardZertifikat = i;
                    break;
                }

                // A null entry at the chosen index leaves the form empty and formularGefuellt
                // false.
                if (registerRequest.Zertifikate[standardZertifikat] == null)
                {
                    return;
                }

                // The form counts as filled from the certificate's application data, so
                // RegistriereDakota will not show the dialog.
                formularGefuellt = true;

                registrierungForm.txtId.Text = ((ZertifikatsDaten)registerRequest.Zertifikate[standardZertifikat].ZertifizierungsAntrag).Id;
                registrierungForm.txtInstitution.Text = ((ZertifikatsDaten)registerRequest.Zertifikate[standardZertifikat].ZertifizierungsAntrag).Institution;
                registrierungForm.txtStrasse.Text = ((ZertifikatsDaten)registerRequest.Zertifikate[standardZertifikat].ZertifizierungsAntrag).Strasse;
                registrierungForm.txtHausNummer.Text = registerRequest.Zertifikate[standardZertifikat].ZertifizierungsAntrag.HausNummer;
                registrierungForm.txtLand.Text = registerRequest.Zertifikate[standardZertifikat].ZertifizierungsAntrag.Land;
                registrierungForm.txtPLZ.Text = ((ZertifikatsDaten)registerRequest.Zertifikate[standardZertifikat].ZertifizierungsAntrag).Postleitzahl;
                registrierungForm.txtOrt.Text = ((ZertifikatsDaten)registerRequest.Zertifikate[standardZertifikat].ZertifizierungsAntrag).Ort;
                registrierungForm.txtTelefon.Text = ((ZertifikatsDaten)registerRequest.Zertifikate[standardZertifikat].ZertifizierungsAntrag).Telefon.Nummer;
                registrierungForm.txtVorname.Text = registerRequest.Zertifikate[standardZertifikat].ZertifizierungsAntrag.VornameAnsprechPartner;
                registrierungForm.txtNachname.Text = registerRequest.Zertifikate[standardZertifikat].ZertifizierungsAntrag.NachnameAnsprechPartner;
                registrierungForm.txtEmailAdresse.Text = ((ZertifikatsDaten)registerRequest.Zertifikate[standardZertifikat].ZertifizierungsAntrag).EmailAdresse.Adresse;
            }
        }

        /// <summary>
        /// Mit dieser Methode werden die Eingabedaten des Formulars ausgelesen und im RegisterRequest gespeichert.
        /// </summary>
        /// <param name="registrierungForm">Registrierungsformular mit den Eingabedaten.</param>
        /// <param name="registerRequest">Übergabeparameter mit den bisher verwendeten Registrierdaten.</param>
        private static void LeseRegistrierungsFormular(ref RegistrierungForm registrierungForm, ref RegisterRequest registerRequest)
        {
            // Always replaces Lizenzdaten with the trimmed form values, prefilled or typed.
            // AnsprechPartner joins first and last name with one space, so "A" and "B" give "A B"
            // and two empty fields give " ". The nested initializers for Telefon and EmailAdresse
            // assign into the objects the new ZertifizierungsAntrag already holds rather than
            // creating new ones.
            registerRequest.Lizenzdaten = new ZertifizierungsAntrag
            {
                Id = registrierungForm.txtId.Text.Trim(),
                Institution = registrierungForm.txtInstitution.Text.Trim(),
                Strasse = registrierungForm.txtStrasse.Text.Trim(),
                HausNummer = registrierungForm.txtHausNummer.Text.Trim(),
                Land = registrierungForm.txtLand.Text.Trim(),
                Postleitzahl = registrierungForm.txtPLZ.Text.Trim(),
                Ort = registrierungForm.txtOrt.Text.Trim(),
                Telefon = {Nummer = registrierungForm.txtTelefon.Text.Trim()},
                VornameAnsprechPartner = registrierungForm.txtVorname.Text.Trim(),
                NachnameAnsprechPartner = registrierungForm.txtNachname.Text.Trim(),
                AnsprechPartner = registrierungForm.txtVorname.Text.Trim() + " " + registrierungForm.txtNachname.Text.Trim(),
                EmailAdresse = {Adresse = registrierungForm.txtEmailAdresse.Text.Trim()}
            };
        }

        /// <summary>
        /// Diese Methode ermittelt alle für die Registrierung notwendigen Daten.
        /// </summary>
        /// <param name="registerRequest">Für die Registrierung erforderlichen Daten.</param>
        /// <param name="err">Wird ein Fehler zurückgegeben, so kann die Registrierung nicht durchgeführt werden.</param>
        /// <returns>Registrierungsdaten erfolgreich/nicht erfolgreich ermittelt.</returns>
        private bool FuelleRegistrierdaten(out RegisterRequest registerRequest, out string err)
        {
            // Die Lizenznummer kann geändert werden.
            registrierungCore.Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer;

            // Reads the stored request together with its validity, whether the contact person
            // changed, and the stored registration date; a false result means no usable data and
            // err explains why.
            var existiert = registrierungCore.LeseRegistrierDaten(out registerRequest, out var valideLizenz, out var registrierungAnsprechpartnerGeaendert, out var registrierDatum, out err);
            if (!existiert)
            {
                // Without stored data registerRequest is not completed, and the caller reports
                // err.
                return false;
            }

            // The registration date is published globally before the validity check, so it is also
            // set for valid data.
            FunktionenCore.RegistrierDatum = registrierDatum;

            // Es ist keine neue Registrierung erforderlich.
            if (valideLizenz)
            {
                // Valid data is returned as read, without a new id, predecessor number,
                // certificates, program-file list or hardware data.
                return true;
            }

            // Es liegen noch keine Registrierdaten vor oder die Daten sind veraltet.
            if (registrierungAnsprechpartnerGeaendert)
            {
                // Marks the request so the server can see that the contact data changed since the
                // last registration.
                registerRequest.RegistrierDatenGeaendert = true;
            }

            // Every new attempt gets a fresh GUID; AntwortDateiGueltig accepts only an answer
            // carrying the id in the current file, so an answer to an earlier request no longer
            // matches once this file is rewritten.
            registerRequest.RegistrierungsId = Helper.GetGuid();
            // Must run before the next line overwrites Lizenznummer. Equal numbers ignoring case
            // give null ("ab-1" against "AB-1"); a different stored number is kept as predecessor
            // ("AB-1" against "AB-2" keeps "AB-1").
            registerRequest.LizenznummerVorgaenger = string.Compare(registerRequest.Lizenznummer, FunktionenCore.KonfigurationGesamt.Lizenznummer, StringComparison.InvariantCultureIgnoreCase) == 0 ? null : registerRequest.Lizenznummer;
            registerRequest.Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer;
            registerRequest.FreiFeld = FunktionenCore.KonfigurationGesamt.Lizenz.FreiFeld;
            registerRequest.StammdatenVersion = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion;
            registerRequest.Zertifikate = registrierungCore.FuelleZertifikate();

            // MeineAssemblies
            registerRequest.Assemblies = ErmittleAssemblies(out err);
            // Any non-blank error aborts, even though ErmittleAssemblies may already have returned
            // a partial list.
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            // Hardwarekennung
            var regHelper = new RegHelper();
            // The list holds exactly one entry, describing this machine as read by RegHelper.
            registerRequest.HardwareInformationen = new List<HardwareInformation>();
            var hardwareInformation = new HardwareInformation
            {
                MotherBoardId = regHelper.MotherBoardId(),
                ProductKeyId = regHelper.ProductKeyId(),
                BenutzerSid = regHelper.BenutzerSid(),
                BenutzerName = regHelper.BenutzerName(),
                InstallDate = regHelper.InstallDate(),
                MacIds = regHelper.MacIds(),
                BetriebsSystem = new BetriebsSystem
                {
                    Bezeichnung = regHelper.BetriebsSystemBezeichnung(),
                    Architektur = regHelper.BetriebsSystemArchitektur(),
                    Version = regHelper.BetriebsSystemVersion(),
                    ServicePack = regHelper.BetriebsSystemServicePack()
                },
                SystemPlatteId = regHelper.SystemPlatteId(),
                ComputerSystemProductUuid = regHelper.ComputerSystemProductUuid()
            };

            registerRequest.HardwareInformationen.Add(hardwareInformation);

            return true;
        }

        /// <summary>
        /// Diese Methode aktualisiert die benötigten Daten zur Registrierung am Stammdatenserver.
        /// </summary>
        /// <param name="registrierDatum">Enthält das Registrierungsdatum aus der Registrierungsdatei.</param>
        /// <param name="err">Rückgabewert ist ein Fehlertext im Fehlerfall.</param>
        /// <returns>Sind die Zertifikatsdaten vollständig?</returns>
        public bool AktualisiereRegistrierDaten(out DateTime? registrierDatum, out string err)
        {
            // A local instance built from the current configuration; it shadows the class field,
            // so that field's state is neither used nor changed here.
            var registrierungCore = new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
            {
                Logger = FunktionenCore.ProgrammLogger,
                SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.Path,
                Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
            };

            // Validity and contact-change flags are discarded; only the request, the registration
            // date and the error are used.
            var existiert = registrierungCore.LeseRegistrierDaten(out var registerRequest, out _, out _, out registrierDatum, out err);
            if (!existiert)
            {
                return false;
            }

            // Wurden die Feld Zertifikate bereits gefüllt
            if (registerRequest.Lizenzdaten != null)
            {
                // Existing license data means nothing needs updating, and the file is not
                // rewritten.
                return true;
            }

            // Lizenzdaten (=Standardzertifikat) zusammenstellen
            foreach (var zertifikatsDatenRegistrierung in registerRequest.Zertifikate)
            {
                // Inside the loop the list always has at least one entry, so only a certificate
                // flagged as standard is taken; if none is flagged, Lizenzdaten stays null and the
                // error below applies.
                if (!zertifikatsDatenRegistrierung.IstStandardZertifikat && registerRequest.Zertifikate.Count > 0)
                {
                    continue;
                }

                // Phone and e-mail start as empty objects and the salutation as an empty string;
                // the contact person is first and last name joined by one space.
                registerRequest.Lizenzdaten = new ZertifizierungsAntrag
                {
                    Id = ((ZertifikatsDaten)zertifikatsDatenRegistrierung.ZertifizierungsAntrag).Id,
                    Institution = ((ZertifikatsDaten)zertifikatsDatenRegistrierung.ZertifizierungsAntrag).Institution,
                    Strasse = ((ZertifikatsDaten)zertifikatsDatenRegistrierung.ZertifizierungsAntrag).Strasse,
                    HausNummer = zertifikatsDatenRegistrierung.ZertifizierungsAntrag.HausNummer,
                    Land = zertifikatsDatenRegistrierung.ZertifizierungsAntrag.Land,
                    Postleitzahl = ((ZertifikatsDaten)zertifikatsDatenRegistrierung.ZertifizierungsAntrag).Postleitzahl,
                    Ort = ((ZertifikatsDaten)zertifikatsDatenRegistrierung.ZertifizierungsAntrag).Ort,
                    Telefon = new TeleKommNr(),
                    AnredeAnsprechPartner = string.Empty,
                    VornameAnsprechPartner = zertifikatsDatenRegistrierung.ZertifizierungsAntrag.VornameAnsprechPartner,
                    NachnameAnsprechPartner = zertifikatsDatenRegistrierung.ZertifizierungsAntrag.NachnameAnsprechPartner,
                    AnsprechPartner = $"{zertifikatsDatenRegistrierung.ZertifizierungsAntrag.VornameAnsprechPartner} {zertifikatsDatenRegistrierung.ZertifizierungsAntrag.NachnameAnsprechPartner}",
                    EmailAdresse = new EmailAdresse()
                };

                // The phone number is copied only when the certificate has a phone object;
                // otherwise it stays empty.
                if (((ZertifikatsDaten)zertifikatsDatenRegistrierung.ZertifizierungsAntrag).Telefon != null)
                {
                    ((ZertifikatsDaten)registerRequest.Lizenzdaten).Telefon.Nummer = ((ZertifikatsDaten)zertifikatsDatenRegistrierung.ZertifizierungsAntrag).Telefon.Nummer;
                }

                // Without an e-mail object the loop ends with an empty address, since the standard
                // certificate has already been used.
                if (((ZertifikatsDaten)zertifikatsDatenRegistrierung.ZertifizierungsAntrag).EmailAdresse == null)
                {
                    break;
                }
                ((ZertifikatsDaten)registerRequest.Lizenzdaten).EmailAdresse.Adresse = ((ZertifikatsDaten)zertifikatsDatenRegistrierung.ZertifizierungsAntrag).EmailAdresse.Adresse;
                // Only the first certificate flagged as standard is used.
                break;
            }

            if (registerRequest.Lizenzdaten == null)
            {
                // Reached for an empty certificate list or when no certificate is flagged as
                // standard.
                err = "Die Registrierdatei enthält keine Zertifikate!";
                return false;
            }

            // From here on the steps mirror FuelleRegistrierdaten: new GUID, predecessor license
            // number, current license number, free field, master-data version, certificates,
            // program files and hardware data.
            registerRequest.RegistrierungsId = Helper.GetGuid();
            registerRequest.LizenznummerVorgaenger = string.Compare(registerRequest.Lizenznummer, FunktionenCore.KonfigurationGesamt.Lizenznummer, StringComparison.InvariantCultureIgnoreCase) == 0 ? null : registerRequest.Lizenznummer;
            registerRequest.Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer;
            registerRequest.FreiFeld = FunktionenCore.KonfigurationGesamt.Lizenz.FreiFeld;
            registerRequest.StammdatenVersion = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion;
            registerRequest.Zertifikate = registrierungCore.FuelleZertifikate();

            // MeineAssemblies
            registerRequest.Assemblies = ErmittleAssemblies(out err);
            if (!string.IsNullOrWhiteSpace(err))
            {
                return false;
            }

            // Hardwarekennung
            var regHelper = new RegHelper();
            registerRequest.HardwareInformationen = new List<HardwareInformation>();
            var hardwareInformation = new HardwareInformation
            {
                MotherBoardId = regHelper.MotherBoardId(),
                ProductKeyId = regHelper.ProductKeyId(),
                BenutzerSid = regHelper.BenutzerSid(),
                BenutzerName = regHelper.BenutzerName(),
                InstallDate = regHelper.InstallDate(),
                MacIds = regHelper.MacIds(),
                BetriebsSystem = new BetriebsSystem
                {
                    Bezeichnung = regHelper.BetriebsSystemBezeichnung(),
                    Architektur = regHelper.BetriebsSystemArchitektur(),
                    Version = regHelper.BetriebsSystemVersion(),
                    ServicePack = regHelper.BetriebsSystemServicePack()
                },
                SystemPlatteId = regHelper.SystemPlatteId(),
                ComputerSystemProductUuid = regHelper.ComputerSystemProductUuid()
            };

            registerRequest.HardwareInformationen.Add(hardwareInformation);

            var registrierungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");
            var vestenschluesselt = new VerEntSchluesseln();
            // The completed request is only written to Registrierung.xml; unlike
            // RegistriereDakota, nothing is sent to the server here.
            if (!vestenschluesselt.Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, ref err))
            {
                // A failed write deletes the file, so no partly written registration remains.
                Helper.LoescheDatei(registrierungsDatei);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Diese Methode überprüft die Antwortdatei des Stammdaten-Servers.
        /// </summary>
        /// <param name="antwortDatei">verschlüsselte Antwortdatei</param>
        /// <param name="registrierungsDatei">verschlüsselte Registrierungsdatei</param>
        /// <param name="err">Bei Fehlern, enthält den Grund.</param>
        /// <returns>Ist die Antwortdatei gültig (true)?</returns>
        public bool AntwortDateiGueltig(string antwortDatei, string registrierungsDatei, out string err)
        {
            var vestenschluesselt = new VerEntSchluesseln();
            // The answer file has to decrypt into a StammdatenServerResponse; on failure err comes
            // from the decryption call.
            if (!vestenschluesselt.Entschluesseln(antwortDatei, typeof(StammdatenServerResponse), out var antwortRaw, out err))
            {
                return false;
            }

            var stammdatenServerResponse = (StammdatenServerResponse)antwortRaw;
            var stammdatenServerAnbindung = new StammdatenServerAnbindung();

            // Antwortdatei überprüfen
            if (!stammdatenServerAnbindung.VerarbeiteLizenzPruefungsErgebnis(stammdatenServerResponse, ref err))
            {
                // A license result that the connection class rejects is logged at info level and
                // makes the answer file invalid.
                FunktionenCore.ProgrammLogger.Info(err);
                return false;
            }

            // Die Zertifikatsdaten aus der verschlüsselten Datei einlesen
            if (!vestenschluesselt.Entschluesseln(registrierungsDatei, typeof(RegisterRequest), out var vorhandeneRegistrierung, out err))
            {
                // Without a readable registration file there is no registration id to compare
                // against.
                FunktionenCore.ProgrammLogger.Warn(err);
                return false;
            }

            var registerRequest = (RegisterRequest)vorhandeneRegistrierung;

            // Passen Registrierungs-Datei und Antwort-Datei zusammen?
            if (string.Compare(stammdatenServerResponse.RegistrierungsId, registerRequest.RegistrierungsId, StringComparison.Ordinal) != 0)
            {
                // The ids are compared ordinally and case-sensitively; an answer to an earlier
                // request with an older GUID ends here.
                err = "Die Antwortdatei gehört nicht zu Ihrer Registrierung.";

                return false;
            }

            // The answer is published globally and written into the registration file only after
            // the id match.
            FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
            stammdatenServerAnbindung.AktualisiereRegistrierung(registrierungsDatei, stammdatenServerResponse);

            // Both timestamps get the same value, so the last attempt also counts as the last
            // successful connection.
            stammdatenServerAnbindung.LetzterVerbindungsVersuch = DateTime.Now;
            stammdatenServerAnbindung.LetzterErfolgreicherVerbindungsVersuch = stammdatenServerAnbindung.LetzterVerbindungsVersuch;

            return true;
        }

        /// <summary>
        /// Diese Methode prüft, ob dieser Dakoterechner regulär am Stammdaten-Server registriert ist.
        /// </summary>
        /// <returns>true, wenn Dakota regulär am Stammdaten-Server registriert (validiert) ist, ansonsten false.</returns>
        public bool IstRegistriert()
        {
            // True only when the stored data can be read and is valid; the status check below
            // narrows it further.
            var result = registrierungCore.LeseRegistrierDaten(out var registerRequest, out var valide, out var _, out var registrierDatum, out _) && valide;
            if (!FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
            {
                // When no registration is required, the read status is overridden in memory, so
                // the result depends only on readability and validity. RegistriereDakota returns
                // before calling this method in that case, so the override only affects direct
                // calls.
                registerRequest.LizenzPruefung = LicenceValidationResult.RegistriertValide;
            }

            // Only RegistriertValide and AlreadyPurchased count as registered;
            // RegistriertVersandt, for example, does not.
            result = result && (registerRequest.LizenzPruefung == LicenceValidationResult.RegistriertValide || registerRequest.LizenzPruefung == LicenceValidationResult.AlreadyPurchased);

            // The registration date is published whether or not the check succeeds.
            FunktionenCore.RegistrierDatum = registrierDatum;

            return result;
        }

        /// <summary>
        /// Lists each top-level file in the program directory and in its "smile" subdirectory with
        /// name, file version and hash; a non-blank err tells the caller to abort.
        /// </summary>
        private static List<MeinAssembly> ErmittleAssemblies(out string err)
        {
            // An empty error text signals success to both callers, which test it with
            // IsNullOrWhiteSpace.
            err = string.Empty;

            var meineAssemblies = new List<MeinAssembly>();
            var programmPfad = string.Empty;

            try
            {
                // The program directory is taken from the location of the executing assembly.
                var fiAssemblyPath = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                if (!string.IsNullOrWhiteSpace(fiAssemblyPath.DirectoryName) && !string.IsNullOrWhiteSpace(fiAssemblyPath.Directory.FullName))
                {
                    programmPfad = fiAssemblyPath.Directory.FullName;
                }
            }
            catch (Exception ex)
            {
                // Any exception while resolving the path yields an empty list together with the
                // reason.
                err = $"Der Programmpfad kann nicht ermittelt werden. {ex.Message}";

                return meineAssemblies;
            }

            // A blank directory counts as an error, because scanning it would be meaningless.
            if (string.IsNullOrWhiteSpace(programmPfad))
            {
                err = "Der Programmpfad kann nicht ermittelt werden.";

                return meineAssemblies;
            }

            try
            {
                // Files are enumerated lazily, program directory first. If "smile" does not exist,
                // GetFiles throws once the program directory's files are done; the outer catch
                // then returns those files with a non-blank err, which the callers treat as
                // failure.
                foreach (var file in (new[] { programmPfad, Path.Combine(programmPfad, "smile") })
                         .SelectMany(verzeichnis => Directory.GetFiles(verzeichnis, "*.*", SearchOption.TopDirectoryOnly)))
                {
                    try
                    {
                        // A file without readable version information is still listed, with an
                        // empty version.
                        FileVersionInfo versionInfo = null;
                        try
                        {
                            versionInfo = Helper.GetFileVersionInfo(file);
                        }
                        catch
                        {
                            // ignored
                        }

                        // A hash failure drops the whole file through the inner catch, so the list
                        // can be shorter than the directory contents.
                        var hash = Helper.GetHashFromFile(file);
                        var asm = new MeinAssembly
                        {
                            Name = Path.GetFileName(file),
                            Version = string.IsNullOrWhiteSpace(versionInfo?.FileVersion) ? string.Empty : versionInfo.FileVersion.Replace(",", "."),
                            Hash = hash
                        };

                        // Each entry carries the bare file name, so equal names in the two
                        // directories appear twice.
                        meineAssemblies.Add(asm);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch (Exception ex)
            {
                err = $@"Das Programmverzeichnis ""{programmPfad}"" kann nicht durchsucht werden. {ex.Message}";

                return meineAssemblies;
            }

            return meineAssemblies;
        }

        /// <summary>
        /// Mit dieser Methode wird eine "gultige" Registrierung für Testzwecke erzeugt.
        /// </summary>
        /// <param name="err">Fehlertext im Fehlerfall.</param>
        /// <returns>Verschlüsselte Registrierungsdatei wurde gültig/ungültig erzeugt.</returns>
        public bool ErzeugeDummyRegistrierung(out string err)
        {
            // Same file that the normal registration writes and reads.
            var registrierungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, "Registrierung.xml");

            // Gab es einen Fehler bei der Erzeugung der Registrierungsdatei?
            if (!FuelleRegistrierdaten(out var registerRequest, out err))
            {
                // A failure while assembling the data also removes any existing registration file.
                Helper.LoescheDatei(registrierungsDatei);

                return false;
            }

            // Erzeuge eine unbegrenzte Lizenz
            registerRequest.RegistriertAm = DateTime.Now;
            // Marks the request as registered and valid without any contact with the server.
            registerRequest.LizenzPruefung = LicenceValidationResult.RegistriertValide;

            var vestenschluesselt = new VerEntSchluesseln();
            // The request is encrypted before AktualisiereRegistrierDaten runs, because that
            // method reads it back from this file.
            if (!vestenschluesselt.Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, ref err))
            {
                Helper.LoescheDatei(registrierungsDatei);

                return false;
            }

            // Completes the license data from the standard certificate and rewrites the file when
            // no license data is stored yet; a failure there removes the file as well.
            if (!AktualisiereRegistrierDaten(out var _, out err))
            {
                Helper.LoescheDatei(registrierungsDatei);

                return false;
            }

            return true;
        }
    }
}
