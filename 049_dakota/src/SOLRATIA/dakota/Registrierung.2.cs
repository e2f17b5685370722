/*
 * Runs the license registration: it checks whether a valid registration already exists, gathers
 * registration data, shows or skips the entry form, and sends the request to the master data
 * server. The request is built from the stored registration, the certificate list, file hashes of
 * the program directory and hardware details, then saved encrypted as Registrierung.xml in the
 * system directory. The same file is shared state for the whole class: the send step reads it, the
 * failure counter is written back into it, a later answer file is checked against its registration
 * id, and the dummy registration overwrites it. Results are passed through FunktionenCore, which
 * receives the registration date and the last server response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SOLRATIA.StammdatenServer;
using SOLRATIA.dakota.eXTraCore;
using SOLRATIA.dakota.Konfiguration;
using C1.Win.C1Win7Pack;
using System.Diagnostics;
using System.Reflection;
using SOLRATIA.dakota.Formulare;

namespace SOLRATIA.dakota
{
    public class Registrierung
    {
        /// <summary>
        /// Shared by FuelleRegistrierdaten and IstRegistriert; AktualisiereRegistrierDaten builds
        /// its own instance with the same settings.
        /// </summary>
        private readonly RegistrierungCore _registrierungCore;

        public Registrierung()
        {
            // Configured from the global configuration once, so a later change of the license
            // number reaches the core only through FuelleRegistrierdaten, which copies it again
            // before each read.
            _registrierungCore = new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
            {
                Logger = FunktionenCore.ProgrammLogger,
                SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante),
                Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
            };
        }

        /// <summary>
        /// Registriert dakota und ERiC
        ///
        ///  Return:
        ///    true  : Registrierung bzw. Prüfung war erfolgreich
        ///    false :
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="kundenServer"></param>
        /// <param name="datenUebertragen"></param>
        /// <returns>Registrierung erfolgreich</returns>
        public bool RegistriereDakota(IWin32Window owner, IKundenServer kundenServer, out bool datenUebertragen)
        {
            // Set before any early return so every path leaves the out parameter defined.
            datenUebertragen = false;

            // When the configuration does not require registration, the method succeeds without
            // touching the registration file or the server.
            if (!FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
                return true;

            // Gibt es bereits eine erfolgreiche Registrierung?
            if (IstRegistriert())
                return true;

            // Reused for every error message of this method, so each failing step overwrites the
            // text of the previous one.
            string err;
            RegisterRequest registerRequest;
            // Builds the request from the stored registration plus current certificates,
            // assemblies and hardware; a failure stops here before any form is shown.
            if (!FuelleRegistrierdaten(out registerRequest, out err))
            {
                // Messages are shown only in dialog or OLE mode; other modes only log the warning.
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                    MsgBox.Show(owner, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Die Registrierung ist nicht möglich", err);
                FunktionenCore.ProgrammLogger.Warn(err);
                return false;
            }

            // Formular zum befüllen/prüfen der Daten anzeigen
            RegistrierungForm registrierungForm = new RegistrierungForm();
            // Passes the form's import button, tooltip and image list so the form is prepared
            // before it is filled.
            DakotaGui.SicherungenVorhanden(registrierungForm.cmdSicherungImportieren, registrierungForm.toolTip, registrierungForm.imageList);
            // True when the form could be prefilled from stored license data or from a
            // certificate; only then is the dialog skipped.
            bool formularGefuellt;
            FuelleRegistrierungsFormular(ref registrierungForm, registerRequest, out formularGefuellt);
            if (!formularGefuellt)
            {
                // Execute mode cannot show a dialog, so missing data there ends the registration
                // as failed.
                if (FunktionenCore.ProgrammArgumente.ExecuteModus)
                    return false;
                if (FunktionenCore.IgnoriereRegistrierungBeiProgrammfunktion())
                {
                    return false;
                }
                // The result decides the path: OK continues, Ignore ends with exit code 6 and
                // datenUebertragen set, every other result just fails.
                var dialogResult = registrierungForm.ShowDialog(owner);
                if (dialogResult != DialogResult.OK)
                {
                    if (dialogResult == DialogResult.Ignore)
                    {
                        datenUebertragen = true;
                        Environment.ExitCode = 6;
                    }
                    return false;
                }
            }
            else
            {
                // With prefilled data the form is never shown; its fields are still read below, so
                // the certificate values become the license data unchanged.
                FunktionenCore.ProgrammLogger.Info(string.Format(StringHelper.FormatProvider, "{0} wird mit den Zertifikatsdaten registriert", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)));
            }

            // Daten aus Formular lesen
            LeseRegistrierungsFormular(ref registrierungForm, ref registerRequest);

            // Runs after the form has been read, so the derived license data reflect the values
            // that were entered or prefilled.
            registerRequest.Lizenzdaten = RegistrierungCore.FuelleLizenzdaten(registerRequest);

            // Speichern für die serverseitige Prüfung
            string registrierungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Registrierung.xml");
            // Encrypts the request to the file because the server request is sent from the file
            // and not from the object in memory.
            VerEntSchluesseln verEntSchluesseln = new VerEntSchluesseln();
            if (!verEntSchluesseln.Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, out err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                    MsgBox.Show(owner, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Die Registrierung ist nicht möglich", err);
                // A failed write removes the file so no partial registration file is left for
                // RegistrierunglNichtMoeglich or the server request.
                Helper.LoescheDatei(registrierungsDatei);
                return false;
            }

            StammdatenServerAnbindung stammdatenServerAnbindung = new StammdatenServerAnbindung();
            // A successful call with a response returns at once; the result is false only when the
            // server answered FreigabeNeuerLizenz, which means the license still waits for
            // release.
            if (stammdatenServerAnbindung.SendeAnfrageAnStammdatenServer(kundenServer, registrierungsDatei, out var stammdatenServerResponse, out var verbindungAufgebaut, out err))
            {
                // Stores the response globally so other program parts see the latest server answer
                // even when registration is not finished.
                if (stammdatenServerResponse != null) FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
                // Inverted on purpose by the code: datenUebertragen is true only when
                // verbindungAufgebaut is false.
                datenUebertragen = !verbindungAufgebaut;

                if (stammdatenServerResponse != null)
                    return stammdatenServerResponse.LizenzPruefung != LizenzPruefungsErgebnisEnum.FreigabeNeuerLizenz;
            }

            // Reached when sending failed or the server returned no response; a response that came
            // with a failed send is still published.
            if (stammdatenServerResponse != null) FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;
            // In this branch the code logs that the server could not be reached and increments the
            // failure counter in the saved file, so after three such attempts
            // RegistrierunglNichtMoeglich reports true.
            if (verbindungAufgebaut)
            {
                FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Die Verbindung zum Stammdaten-Server kann nicht hergestellt werden. {0}", err));
                registerRequest.FehlgeschlageneRegistrierVersuche++;
                // The file is rewritten so the raised counter persists; a write error deletes the
                // file and ends with false.
                if (!verEntSchluesseln.Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, out err))
                {
                    FunktionenCore.ProgrammLogger.Warn(err);
                    if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                        MsgBox.Show(owner, err, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Die Registrierung ist nicht möglich", err);
                    Helper.LoescheDatei(registrierungsDatei);
                    return false;
                }
            }
            else
            {
                FunktionenCore.ProgrammLogger.Warn(err);
            }

            // Clears the last successful connection time on this connection object when the server
            // answered FreigabeNeuerLizenz.
            if (stammdatenServerResponse != null && stammdatenServerResponse.LizenzPruefung == LizenzPruefungsErgebnisEnum.FreigabeNeuerLizenz)
                stammdatenServerAnbindung.LetzterErfolgreicherVerbindungsVersuch = null;

            // Without dialog or OLE mode no answer file can be offered, so an unfinished
            // registration fails here.
            if (!FunktionenCore.ProgrammArgumente.DialogModus && !FunktionenCore.ProgrammArgumente.OleModus)
                return false;
            // Covers both the unreachable server and the pending release; all other failures only
            // show the error text.
            if (verbindungAufgebaut || (stammdatenServerResponse != null && stammdatenServerResponse.LizenzPruefung == LizenzPruefungsErgebnisEnum.FreigabeNeuerLizenz))
            {
                // While fewer than three failed attempts are stored and the file exists, the
                // method returns true, so the program keeps running. Example: counter 2 gives
                // false here and the method returns true; counter 3 gives true and the answer file
                // dialog opens.
                if (RegistrierunglNichtMoeglich())
                {
                    // Anzeigen das die Lizenz noch nicht freigeschaltet ist ...
                    AntwortDateiForm antwortDateiForm = new AntwortDateiForm
                    {
                        RegistrierungsDatei = registrierungsDatei,
                        Text = verbindungAufgebaut ? "Die Registrierung ist nicht möglich" : "Lizenz noch nicht freigeschaltet"
                    };
                    // The form offers the registration file so the user can send it by e-mail and
                    // later load the answer file.
                    antwortDateiForm.lblDatei.Text = "Registrierungsdatei";
                    // The label texts differ only by cause: the unreachable server or the license
                    // not yet released.
                    if (verbindungAufgebaut)
                    {
                        antwortDateiForm.lblInfo1.Text = "Die Verbindung zum Stammdaten-Server konnte nicht hergestellt werden! Alternativ können Sie die";
                        antwortDateiForm.lblInfo2.Text = "per E-Mail an Ihr Softwarehaus senden, um die Registrierung per E-Mail auszuführen." + Environment.NewLine +
                                         "Setzen Sie sich ggf. mit Ihrem Softwarehaus in Verbindung.";
                    }
                    else
                    {
                        antwortDateiForm.lblInfo1.Text = "Ihr Softwarehaus muss Ihre Lizenz noch freischalten. Senden Sie hierzu die";
                        antwortDateiForm.lblInfo2.Text = "per E-Mail an Ihr Softwarehaus, um " + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) +
                                         " freischalten zu lassen." + Environment.NewLine +
                                         "Setzen Sie sich ggf. mit Ihrem Softwarehaus in Verbindung.";
                    }
                    antwortDateiForm.ShowDialog(owner);
                    // Registration counts as successful only when the user loaded an answer file;
                    // closing the dialog otherwise falls through to false.
                    if (antwortDateiForm.AntwortDateiEingelesen)
                        return true;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // Shown for errors that are neither a failed connection nor a pending release,
                // using the last error text.
                MsgBox.Show(owner, err, FunktionenCore.ProgrammTitel, 
                    TaskDialogCommonIcon.Warning, "Die Registrierung ist nicht möglich", err);
            }
            return false;
        }

        /// <summary>
        /// Returns true when the registration cannot continue without an answer file: the file is
        /// missing, or it has no registration date and more than two failed attempts are recorded.
        /// </summary>
        private static bool RegistrierunglNichtMoeglich()
        {
            // Same path as used by RegistriereDakota, so this reads the file that was just written
            // there.
            string registrierungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Registrierung.xml");
            if (!System.IO.File.Exists(registrierungsDatei))
            {
                FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Die Registrierungsdatei \"{0}\" existiert nicht.", registrierungsDatei));
                return true;
            }

            string err;
            object registerRequestObject;
            VerEntSchluesseln verEntSchluesseln = new VerEntSchluesseln();
            // The return value of the decryption is not checked; the cast below relies on the file
            // having been written by this class.
            verEntSchluesseln.Entschluesseln(registrierungsDatei, typeof(RegisterRequest), out registerRequestObject, out err);
            RegisterRequest registerRequest = (RegisterRequest)registerRequestObject;
            // A registration date means the registration went through once, so the failure counter
            // is ignored then.
            if (!registerRequest.RegistriertAm.HasValue)
            {
                FunktionenCore.ProgrammLogger.Warn("Die Lizenz ist nicht registriert.");
                // More than two means three or more failed attempts; RegistriereDakota raises the
                // counter by one per unreachable server.
                if (registerRequest.FehlgeschlageneRegistrierVersuche > 2)
                {
                    FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Anzahl fehlgeschlagener Registrierversuche: {0}.", registerRequest.FehlgeschlageneRegistrierVersuche));
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Gibt es eine Registrierung?
        /// </summary>
        /// <param name="registrierungsForm"></param>
        /// <param name="registerRequest"></param>
        /// <param name="formularGefuellt"></param>
        private static void FuelleRegistrierungsFormular(ref RegistrierungForm registrierungForm, RegisterRequest registerRequest, out bool formularGefuellt)
        {
            // Stays false when neither license data nor a usable certificate exists, which makes
            // RegistriereDakota show the dialog.
            formularGefuellt = false;

            // Gibt es eine Registrierung?
            if (registerRequest.Lizenzdaten != null)
            {
                // Es gibt eine Registrierung und wird verwendet.
                formularGefuellt = true;
                // Copies every field of the stored license data, including the nested phone, fax
                // and e-mail numbers, which must therefore exist.
                registrierungForm.txtId.Text = registerRequest.Lizenzdaten.Id;
                registrierungForm.txtInstitution.Text = registerRequest.Lizenzdaten.Institution;
                registrierungForm.txtStrasse.Text = registerRequest.Lizenzdaten.Strasse;
                registrierungForm.txtHausNummer.Text = registerRequest.Lizenzdaten.HausNummer;
                registrierungForm.txtLand.Text = registerRequest.Lizenzdaten.Land;
                registrierungForm.txtPLZ.Text = registerRequest.Lizenzdaten.Postleitzahl;
                registrierungForm.txtOrt.Text = registerRequest.Lizenzdaten.Ort;
                registrierungForm.txtTelefon.Text = registerRequest.Lizenzdaten.Telefon.Nummer;
                registrierungForm.txtTelefax.Text = registerRequest.Lizenzdaten.Telefax.Nummer;
                // Selects the combo entry whose text matches the salutation, ignoring case; the
                // loop stops at the first match.
                for (int i = 0; i < registrierungForm.cboAnrede.Items.Count; i++)
                {
                    if (string.Compare(registrierungForm.cboAnrede.Items[i].ToString(), registerRequest.Lizenzdaten.AnredeAnsprechPartner,
                        StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        registrierungForm.cboAnrede.SelectedIndex = i;
                        break;
                    }
                }

                // Sets the text afterwards too, so a salutation without a matching list entry is
                // still put into the combo text.
                registrierungForm.cboAnrede.Text = registerRequest.Lizenzdaten.AnredeAnsprechPartner;
                registrierungForm.txtVorname.Text = registerRequest.Lizenzdaten.VornameAnsprechPartner;
                registrierungForm.txtNachname.Text = registerRequest.Lizenzdaten.NachnameAnsprechPartner;
                registrierungForm.txtEmailAdresse.Text = registerRequest.Lizenzdaten.EmailAdresse.Adresse;
                return;
            }

            // Gibt es Zertifikate?
            if (registerRequest.Zertifikate == null || registerRequest.Zertifikate.Count == 0)
                return;

            // Defaults to the first certificate when none is flagged as standard.
            int standardZertifikatIndex = 0;
            // The first flagged certificate wins; later flagged ones are ignored.
            for (var i = 0; i < registerRequest.Zertifikate.Count; i++)
            {
                if (registerRequest.Zertifikate[i].IstStandardZertifikat)
                {
                    standardZertifikatIndex = i;
                    break;
                }
            }

            // A null entry at the chosen index leaves the form empty and formularGefuellt false.
            if (registerRequest.Zertifikate[standardZertifikatIndex] == null)
                return;
            formularGefuellt = true;
            // Reads the certificate's request data; the same fields as for stored license data are
            // copied, in the same order.
            registrierungForm.txtId.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.Id;
            registrierungForm.txtInstitution.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.Institution;
            registrierungForm.txtStrasse.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.Strasse;
            registrierungForm.txtHausNummer.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.HausNummer;
            registrierungForm.txtLand.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.Land;
            registrierungForm.txtPLZ.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.Postleitzahl;
            registrierungForm.txtOrt.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.Ort;
            registrierungForm.txtTelefon.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.Telefon.Nummer;
            registrierungForm.txtTelefax.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.Telefax.Nummer;
            // Same case-insensitive salutation match as for stored license data.
            for (int i = 0; i < registrierungForm.cboAnrede.Items.Count; i++)
            {
                if (string.Compare(registrierungForm.cboAnrede.Items[i].ToString(), registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.AnredeAnsprechPartner, 
                    StringComparison.OrdinalIgnoreCase) == 0)
                {
                    registrierungForm.cboAnrede.SelectedIndex = i;
                    break;
                }
            }

            registrierungForm.cboAnrede.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.AnredeAnsprechPartner;
            registrierungForm.txtVorname.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.VornameAnsprechPartner;
            registrierungForm.txtNachname.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.NachnameAnsprechPartner;
            registrierungForm.txtEmailAdresse.Text = registerRequest.Zertifikate[standardZertifikatIndex].ZertifizierungsAntrag.EmailAdresse.Adresse;
        }

        /// <summary>
        /// Replaces the license data of the request with the trimmed form values; previous license
        /// data are discarded.
        /// </summary>
        private static void LeseRegistrierungsFormular(ref RegistrierungForm registrierungForm, ref RegisterRequest registerRequest)
        {
            // Holds the same object as the ref parameter, so the assignment below changes the
            // caller's request.
            RegisterRequest registerRequest1 = registerRequest;
            // The nested initializers for phone, fax and e-mail set properties on objects that
            // already exist after construction; they do not create new ones.
            ZertifizierungsAntrag zertifizierung = new ZertifizierungsAntrag
            {
                Id = registrierungForm.txtId.Text.Trim(),
                Institution = registrierungForm.txtInstitution.Text.Trim(),
                Strasse = registrierungForm.txtStrasse.Text.Trim(),
                HausNummer = registrierungForm.txtHausNummer.Text.Trim(),
                Land = registrierungForm.txtLand.Text.Trim(),
                Postleitzahl = registrierungForm.txtPLZ.Text.Trim(),
                Ort = registrierungForm.txtOrt.Text.Trim(),
                Telefon =
                {
                    Nummer = registrierungForm.txtTelefon.Text.Trim()
                },
                Telefax =
                {
                    Nummer = registrierungForm.txtTelefax.Text.Trim()
                },
                AnredeAnsprechPartner = registrierungForm.cboAnrede.Text.Trim(),
                VornameAnsprechPartner = registrierungForm.txtVorname.Text.Trim(),
                NachnameAnsprechPartner = registrierungForm.txtNachname.Text.Trim(),
                AnsprechPartner = registrierungForm.cboAnrede.Text.Trim() + " " + registrierungForm.txtVorname.Text.Trim() + " " + registrierungForm.txtNachname.Text.Trim(),
                EmailAdresse =
                {
                    Adresse = registrierungForm.txtEmailAdresse.Text.Trim()
                }
            };
            // The contact name is salutation, first name and surname joined by single spaces.
            // Example: "A", "B", "C" gives "A B C"; an empty salutation gives " B C".
            registerRequest1.Lizenzdaten = zertifizierung;
        }

        /// <summary>
        /// Reads the stored registration and adds current data; false with err when reading fails
        /// or the program files cannot be listed.
        /// </summary>
        private bool FuelleRegistrierdaten(out RegisterRequest registerRequest, out string err)
        {
            // Copies the current license number before reading, since the core keeps the value it
            // was built with.
            _registrierungCore.Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer;
            if (!_registrierungCore.LeseRegistrierDaten(out registerRequest, out var keineRegistrierung, out var nichtRegistriert,
                out System.DateTime? registrierDatum, out err))
                return false;

            // Published before the checks below, so the date is set even when the method later
            // fails on the assembly scan.
            FunktionenCore.RegistrierDatum = registrierDatum;
            // In this case the request is returned as read, without new id, certificates,
            // assemblies or hardware data.
            if (keineRegistrierung)
                return true;

            // Marks the request as changed so the server treats the data as new.
            if (nichtRegistriert)
                registerRequest.RegistrierDatenGeaendert = true;

            // Ist der Wert noch nicht gesetzt, muss er beim Stammdaten-Server eindeutig ermittelt werden.
            registerRequest.RegistrierungsId = Helper.GetGuid();
            // The predecessor is taken only when the stored and configured license numbers differ
            // under case-insensitive comparison.
            registerRequest.Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer;
            registerRequest.LizenznummerVorgaenger = string.Compare(registerRequest.Lizenznummer, FunktionenCore.KonfigurationGesamt.Lizenznummer,
                StringComparison.InvariantCultureIgnoreCase) == 0 ? null : registerRequest.Lizenznummer;
            registerRequest.FreiFeld = FunktionenCore.KonfigurationGesamt.Lizenz.FreiFeld;
            registerRequest.StammdatenVersion = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion;
            // Replaces the stored certificate list with the current one from the core.
            registerRequest.Zertifikate = _registrierungCore.FuelleZertifikate();

            // Any error text, even with a partly filled list, counts as failure.
            registerRequest.Assemblies = ErmittleAssemblies(out err);
            if (!string.IsNullOrEmpty(err))
                return false;

            // Gerätedaten
            RegHelper regHelper = new RegHelper();
            // Always holds exactly one entry describing the current machine.
            registerRequest.HardwareInformationen = new List<HardwareInformation>();
            HardwareInformation hardwareInformation = new HardwareInformation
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
        /// Completes a stored registration that has certificates but no license data: it copies the
        /// standard certificate into the license data, adds current data and saves the file again.
        /// </summary>
        public bool AktualisiereRegistrierDaten(out DateTime? registrierDatum, out string err)
        {
            // Uses its own core instance, so the shared field and its license number are left
            // unchanged.
            var registrierungCore = new RegistrierungCore(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
            {
                Logger = FunktionenCore.ProgrammLogger,
                SystemVerzeichnis = FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante),
                Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer
            };

            if (!registrierungCore.LeseRegistrierDaten(out var registerRequest, out var keineRegistrierung, out var nichtRegistriert, out registrierDatum, out err))
                return false;

            // Existing license data mean nothing needs to be completed; the file is not rewritten
            // then.
            if (registerRequest.Lizenzdaten != null)
                // es wurden noch keine Zertifikate geladen, also Datei vorhanden aber Zertifikate leer, dann keine Aktualisierung vorhanden
                return true;
            // Only a certificate flagged as standard is taken; without such a flag the license
            // data stay null and the error below is returned.
            foreach (var zertifikatsInfoRegister in registerRequest.Zertifikate)
            {
                if (zertifikatsInfoRegister.IstStandardZertifikat || registerRequest.Zertifikate.Count == 0)
                {
                    // das erste Zertifikat übernehmen
                    registerRequest.Lizenzdaten = new ZertifizierungsAntrag
                    {
                        Id = zertifikatsInfoRegister.ZertifizierungsAntrag.Id,
                        Institution = zertifikatsInfoRegister.ZertifizierungsAntrag.Institution,
                        Strasse = zertifikatsInfoRegister.ZertifizierungsAntrag.Strasse,
                        HausNummer = zertifikatsInfoRegister.ZertifizierungsAntrag.HausNummer,
                        Land = zertifikatsInfoRegister.ZertifizierungsAntrag.Land,
                        Postleitzahl = zertifikatsInfoRegister.ZertifizierungsAntrag.Postleitzahl,
                        Ort = zertifikatsInfoRegister.ZertifizierungsAntrag.Ort,
                        Telefon = new TeleKommNr(),
                        Telefax = new TeleKommNr(),
                        AnredeAnsprechPartner = zertifikatsInfoRegister.ZertifizierungsAntrag.AnredeAnsprechPartner,
                        VornameAnsprechPartner = zertifikatsInfoRegister.ZertifizierungsAntrag.VornameAnsprechPartner,
                        NachnameAnsprechPartner = zertifikatsInfoRegister.ZertifizierungsAntrag.NachnameAnsprechPartner,
                        AnsprechPartner = zertifikatsInfoRegister.ZertifizierungsAntrag.AnredeAnsprechPartner + " " +
                                          zertifikatsInfoRegister.ZertifizierungsAntrag.VornameAnsprechPartner + " " + zertifikatsInfoRegister.ZertifizierungsAntrag.NachnameAnsprechPartner,
                        EmailAdresse = new EmailAdresse(),
                    };

                    // Each nested value is copied only when the certificate has it, which avoids
                    // reading a property of a missing object.
                    if (zertifikatsInfoRegister.ZertifizierungsAntrag.Telefon != null)
                        registerRequest.Lizenzdaten.Telefon.Nummer = zertifikatsInfoRegister.ZertifizierungsAntrag.Telefon.Nummer;
                    if (zertifikatsInfoRegister.ZertifizierungsAntrag.Telefax != null)
                        registerRequest.Lizenzdaten.Telefax.Nummer = zertifikatsInfoRegister.ZertifizierungsAntrag.Telefax.Nummer;
                    if (zertifikatsInfoRegister.ZertifizierungsAntrag.EmailAdresse != null)
                        registerRequest.Lizenzdaten.EmailAdresse.Adresse = zertifikatsInfoRegister.ZertifizierungsAntrag.EmailAdresse.Adresse;

                    // Stops at the first standard certificate so later ones cannot overwrite the
                    // license data.
                    break;
                }
            }


            if (registerRequest.Lizenzdaten == null)
            {
                err = "Die Registrierdatei enthält keine Zertifikate!";
                return false;
            }

            // Ist der Wert noch nicht gesetzt, muss er beim Stammdaten-Server eindeutig ermittelt werden.
            registerRequest.RegistrierungsId = Helper.GetGuid();
            registerRequest.Lizenznummer = FunktionenCore.KonfigurationGesamt.Lizenznummer;
            registerRequest.LizenznummerVorgaenger = string.Compare(registerRequest.Lizenznummer, FunktionenCore.KonfigurationGesamt.Lizenznummer,
                StringComparison.InvariantCultureIgnoreCase) == 0 ? null : registerRequest.Lizenznummer;
            registerRequest.FreiFeld = FunktionenCore.KonfigurationGesamt.Lizenz.FreiFeld;
            registerRequest.StammdatenVersion = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion;
            registerRequest.Zertifikate = registrierungCore.FuelleZertifikate();

            // Assemblies
            registerRequest.Assemblies = ErmittleAssemblies(out err);
            if (!string.IsNullOrEmpty(err))
                return false;
            // Gerätedaten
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

            // Registrier-Informationen speichern
            string registrierungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Registrierung.xml");
            VerEntSchluesseln verEntSchluesseln = new VerEntSchluesseln();
            // Saves over the existing file; a write error removes it so no half-written
            // registration remains.
            if (!verEntSchluesseln.Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, out err))
            {
                Helper.LoescheDatei(registrierungsDatei);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Accepts an answer file from the server: it decrypts it, applies the license result,
        /// checks that it belongs to the saved registration and records the answer.
        /// </summary>
        public bool AntwortDateiGueltig(string antwortDatei, string registrierungsDatei, out string err)
        {
            VerEntSchluesseln verEntSchluesseln = new VerEntSchluesseln();

            object response;
            // Decryption errors are returned in err without logging.
            if (!verEntSchluesseln.Entschluesseln(antwortDatei, typeof(StammdatenServerResponse), out response, out err))
            {
                return false;
            }

            StammdatenServerResponse stammdatenServerResponse = ((StammdatenServerResponse) response);

            // LizenzPrüfung verarbeiten. Ergebnis wird auf Assemblies u.s.w. angewendet ...
            StammdatenServerAnbindung stammdatenServerAnbindung = new StammdatenServerAnbindung();
            // The license result is processed before the id check below, so its effects are
            // applied even when the id later turns out not to match.
            if (!stammdatenServerAnbindung.VerarbeiteLizenzPruefungsErgebnis(stammdatenServerResponse, ref err))
            {
                FunktionenCore.ProgrammLogger.Info(err);
                return false;
            }

            // When the registration file cannot be read, the answer is accepted with true and the
            // id check is skipped.
            if (!verEntSchluesseln.Entschluesseln(registrierungsDatei, typeof(RegisterRequest), out response, out err))
            {
                FunktionenCore.ProgrammLogger.Warn(err);
                return true;
            }
            RegisterRequest registerRequest = (RegisterRequest) response;

            // The ids must match exactly, case included; each new request gets a new id, so only
            // the answer to the latest sent file passes.
            if (string.Compare(stammdatenServerResponse.RegistrierungsId, registerRequest.RegistrierungsId, StringComparison.Ordinal) != 0)
            {
                err = string.Format(StringHelper.FormatProvider, "Die Antwortdatei gehört nicht zu Ihrer Registrierung.");
                return false;
            }

            // Published only after the id matched, so an answer of another registration never
            // becomes the current response.
            FunktionenCore.StammdatenServerResponse = stammdatenServerResponse;

            // Writes the answer into the registration file, then records the connection time.
            stammdatenServerAnbindung.AktualisiereRegistrierung(registrierungsDatei, stammdatenServerResponse);
            stammdatenServerAnbindung.LetzterVerbindungsVersuch = DateTime.Now;
            // Both times get the same value, so the answer file counts as a successful connection.
            stammdatenServerAnbindung.LetzterErfolgreicherVerbindungsVersuch = stammdatenServerAnbindung.LetzterVerbindungsVersuch;
            return true;
        }

        /// <summary>
        /// Reports whether a finished registration exists and sets the global registration date.
        /// </summary>
        public bool IstRegistriert()
        {
            bool keineRegistrierung;
            bool nichtRegistriert;
            string err;
            // The single & evaluates both sides, so keineRegistrierung is read even when reading
            // fails; both must be true.
            bool registriert = _registrierungCore.LeseRegistrierDaten(out var registerRequest, out keineRegistrierung, out nichtRegistriert, out System.DateTime? registrierDatum, out err) & keineRegistrierung;
            // Without required registration the license state is forced to Vorhanden in memory
            // only; the file is not changed.
            if (!FunktionenCore.KonfigurationGesamt.UpdateServer.RegistrierungErforderlich)
                registerRequest.LizenzPruefung = LizenzPruefungsErgebnisEnum.Vorhanden;
            // Only the states Vorhanden and FreigabeGewahrt count as registered;
            // FreigabeNeuerLizenz and any other value do not.
            registriert = registriert &
                          (registerRequest.LizenzPruefung == LizenzPruefungsErgebnisEnum.Vorhanden ||
                           registerRequest.LizenzPruefung == LizenzPruefungsErgebnisEnum.FreigabeGewahrt);
            FunktionenCore.RegistrierDatum = registrierDatum;
            return registriert;
        }

        /// <summary>
        /// Ermittelt die Dateien im Programmverzeichnis und im Unterverzeichnis smile
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        private static List<MeinAssembly> ErmittleAssemblies(out string err)
        {
            err = string.Empty;
            var assemblies = new List<MeinAssembly>();
            string programmVerzeichnis = string.Empty;
            try
            {
                // The program directory is the folder of the running assembly.
                var location = new FileInfo(Assembly.GetExecutingAssembly().Location);
                if (!string.IsNullOrEmpty(location.DirectoryName))
                {
                    if(!string.IsNullOrEmpty(location.Directory?.FullName))
                        programmVerzeichnis = location.Directory.FullName;
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Der Programmpfad kann nicht ermittelt werden. {0}", ex.Message);
                return assemblies;
            }
            // An empty path after the lookup is an error just like an exception.
            if (string.IsNullOrEmpty(programmVerzeichnis))
            {
                err = "Der Programmpfad kann nicht ermittelt werden.";
                return assemblies;
            }

            try
            {
                // Programmverzeichnis und Unterverzeichnis smile durchsuchen ...
                foreach (string file in new[] {programmVerzeichnis, Path.Combine(programmVerzeichnis, "smile")}.SelectMany(verzeichnis => Directory.GetFiles(verzeichnis, "*.*", SearchOption.TopDirectoryOnly)))
                {
                    try
                    {
                        // Stays null when no version data can be read, so the file is still listed
                        // with an empty version.
                        FileVersionInfo fileVersion = null;
                        try
                        {
                            fileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(file);
                        }
                        catch
                        {
                            // ignore exception
                        }

                        // A hashing error skips this file through the catch below; the remaining
                        // files are still listed.
                        var hash = Helper.HashDatei(file);
                        MeinAssembly dateiInformation = new MeinAssembly
                        {
                            Name = System.IO.Path.GetFileName(file),
                            Version = string.IsNullOrEmpty(fileVersion?.FileVersion) ? string.Empty : fileVersion.FileVersion.Replace(",", "."),
                            Hash = hash
                        };
                        assemblies.Add(dateiInformation);
                    }
                    catch
                    {
                        // ignore
                    }
                }
            }
            catch (Exception ex)
            {
                err = string.Format(StringHelper.FormatProvider, "Das Programmverzeichnis \"{0}\" kann nicht durchsucht werden. {1}", programmVerzeichnis, ex.Message);
                return assemblies;
            }
            return assemblies;
        }

        /// <summary>
        /// Writes a registration already marked as registered, then lets
        /// AktualisiereRegistrierDaten fill the license data from the standard certificate.
        /// </summary>
        public bool ErzeugeDummyRegistrierung(out string err)
        {
            string registrierungsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.SystemVerzeichnis(FunktionenCore.ProgrammArgumente.DakotaVariante), "Registrierung.xml");
            //  Informationen auffüllen (damit Assemblies und Hardware-Informationen ermittelt werden) ...
            if (!FuelleRegistrierdaten(out var registerRequest, out err))
            {
                // On every failure the file is deleted, so no incomplete dummy registration stays
                // behind.
                Helper.LoescheDatei(registrierungsDatei);
                return false;
            }
            var verEntSchluesseln = new VerEntSchluesseln();
            // Registration date and state Vorhanden make IstRegistriert accept this file.
            registerRequest.RegistriertAm = DateTime.Now;
            registerRequest.LizenzPruefung = LizenzPruefungsErgebnisEnum.Vorhanden;
            if (!verEntSchluesseln.Verschluesseln(typeof(RegisterRequest), registerRequest, registrierungsDatei, out err))
            {
                Helper.LoescheDatei(registrierungsDatei);
                return false;
            }

            // Reads the file just written and saves it again with license data; without a standard
            // certificate this fails and the file is removed.
            if (!AktualisiereRegistrierDaten(out System.DateTime? registrierDatum, out err))
            {
                Helper.LoescheDatei(registrierungsDatei);
                return false;
            }

            return true;
        }
    }
}
