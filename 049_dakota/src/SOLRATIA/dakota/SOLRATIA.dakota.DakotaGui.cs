/*
 * Runs the wizard that reads in a certification response for the active certificate and records
 * the outcome in that certificate's protocol, next to enums whose implicit values index wizard
 * pages, grid columns and settings tabs. Einlesen puts the certificate, the response file and the
 * main form into shared state, builds the three page forms in enum order, wires their buttons and
 * shows the wizard modally. Page handlers move through the wizard by setting Index and refreshing
 * the main form. The response is either a .p7c file picked in an open dialog and checked by
 * ZertifizierungsAntwortDateiGueltig, or is fetched over OSTC, decoded from Base64 into a
 * temporary .p7c and passed to VerarbeiteZertifizierungsAntwortDatei. Aborting deletes the
 * certificate and its directory, and the exit code reports whether the wizard ended with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;
using C1.Win.C1FlexGrid;
using C1.Win.C1Win7Pack;
using C1.Win.C1Command;
using SOLRATIA.dakota;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.eXTraCore;
using SOLRATIA.dakota.Formulare;
using static SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.Mapi;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.RegHelper;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.UebertragungCore;
using SOLRATIA.dakota.Variante;
using SOLRATIA.StammdatenServer.Core;
using eXTra = SOLRATIA.dakota.Konstanten.eXTra;

namespace SOLRATIA.dakota
{
    #region Klasse DakotaGui

    /// <summary>
    /// Stellt Methoden, Eigenschaften und Ereignisse der Software DAKOTA Client bereit
    /// die im Zusammenhang mit der Benutzeroberfläche (GUI) stehen
    /// </summary>
    public partial class DakotaGui
    {
        #region Enum VersandArtEnum

        /// <summary>
        /// Die Indizes der nacheinander folgenden Formulare
        /// </summary>
        public enum VersandArtEnum
        {
            #region VersandArtAuswaehlen

            /// <summary>
            /// Das Versandart Auswahl Formular
            /// </summary>
            VersandArtAuswaehlen,

            #endregion VersandArtAuswaehlen

            #region VersandArtKonfigurieren

            /// <summary>
            /// Das Versandart Konfigurieren Formular
            /// </summary>
            VersandArtKonfigurieren,

            #endregion VersandArtKonfigurieren

            #region ErsatzVerfahrenKonfigurieren

            /// <summary>
            /// Das Ersatzverfahren Formular
            /// </summary>
            ErsatzVerfahrenKonfigurieren,

            #endregion ErsatzVerfahrenKonfigurieren

            #region Fertig

            /// <summary>
            /// Das Fertig Format
            /// </summary>
            Fertig

            #endregion Fertig
        }

        #endregion Enum VersandArtEnum

        #region Enum SpalteUebertragenAgEnum

        /// <summary>
        /// Dient dem Zugriff auf die Spalte im Grid "Übertragen" des Annahmestellen-Formulars
        /// </summary>
        public enum SpalteUebertragenAgEnum
        {
            #region Id

            /// <summary>
            /// Die Spalte mit der Id
            /// </summary>
            Id,

            #endregion Id

            #region Datei

            /// <summary>
            /// Die Spalte mit dem Dateinamen
            /// </summary>
            Datei,

            #endregion Datei

            #region Kasse

            /// <summary>
            /// Die Spalte mit der Kasse
            /// </summary>
            Kasse,

            #endregion Kasse

            #region Dateifolgenummer

            /// <summary>
            /// Die Spalte mit der Dateifolgenummer
            /// </summary>
            Dateifolgenummer,

            #endregion Dateifolgenummer

            #region Pruefen

            /// <summary>
            /// Die Spalte mit "Prüfen"
            /// </summary>
            Pruefen,

            #endregion Pruefen

            #region Verschluesseln

            /// <summary>
            /// Die Spalte mit "Verschlüsseln"
            /// </summary>
            Verschluesseln,

            #endregion Verschluesseln

            #region Uebertragen

            /// <summary>
            /// Die Spalte mit "Übertragen"
            /// </summary>
            Uebertragen,

            #endregion Uebertragen

            #region Versandart

            /// <summary>
            /// Die Spalte mit der Versandart
            /// </summary>
            Versandart

            #endregion Versandart
        }

        #endregion Enum SpalteUebertragenAgEnum

        #region Enum SpalteUebertragenLeEnum

        /// <summary>
        /// Dient dem Zugriff auf die Spalte im Grid "Übertragen" des Leistungserbringer-Formulars
        /// </summary>
        public enum SpalteUebertragenLeEnum
        {
            #region Id

            /// <summary>
            /// Die Spalte mit der Id
            /// </summary>
            Id,

            #endregion Id

            #region Datei

            /// <summary>
            /// Die Spalte mit dem Dateinamen
            /// </summary>
            Datei,

            #endregion Datei

            #region Absender

            /// <summary>
            /// Die Spalte mit dem Absender
            /// </summary>
            Absender,

            #endregion Absender

            #region Empfaenger

            /// <summary>
            /// Die Spalte mit dem Empfaenger
            /// </summary>
            Empfaenger,

            #endregion Empfaenger

            #region Pruefen

            /// <summary>
            /// Die Spalte mit "Prüfen"
            /// </summary>
            Pruefen,

            #endregion Pruefen

            #region Verschluesseln

            /// <summary>
            /// Die Spalte mit "Verschlüsseln"
            /// </summary>
            Verschluesseln,

            #endregion Verschluesseln

            #region Uebertragen

            /// <summary>
            /// Die Spalte mit "Übertragen"
            /// </summary>
            Uebertragen,

            #endregion Uebertragen

            #region Versandart

            /// <summary>
            /// Die Spalte mit der Versandart
            /// </summary>
            Versandart

            #endregion Versandart
        }

        #endregion Enum SpalteUebertragenLeEnum

        #region Enum SpalteEntschluesselnAgEnum

        /// <summary>
        /// Dient dem Zugriff auf die Spalte im Grid "Entschlüsseln" des Annahmestellen-Formulars
        /// </summary>
        public enum SpalteEntschluesselnAgEnum
        {
            #region Id

            /// <summary>
            /// Die Spalte mit der Id
            /// </summary>
            Id,

            #endregion Id

            #region Absender

            /// <summary>
            /// Die Spalte mit dem Absender
            /// </summary>
            Absender,

            #endregion Absender

            #region Kasse

            /// <summary>
            /// Die Spalte mit der Kasse
            /// </summary>
            Kasse,

            #endregion Kasse

            #region Name

            /// <summary>
            /// Die Spalte mit dem Namen
            /// </summary>
            Name,

            #endregion Name

            #region Pruefen

            /// <summary>
            /// Die Spalte mit "Prüfen"
            /// </summary>
            Pruefen,

            #endregion Pruefen

            #region Entschluesseln

            /// <summary>
            /// Die Spalte mit "Entschlüsseln"
            /// </summary>
            Entschluesseln,

            #endregion Entschluesseln

            #region Datei

            /// <summary>
            /// Die Spalte mit dem Dateinamen
            /// </summary>
            Datei

            #endregion Datei
        }

        #endregion Enum SpalteEntschluesselnAgEnum

        #region Enum SpalteEntschluesselnLeEnum

        /// <summary>
        /// Dient dem Zugriff auf die Spalte im Grid "Entschlüsseln" des Leistungserbringer-Formulars
        /// </summary>
        public enum SpalteEntschluesselnLeEnum
        {
            #region Id

            /// <summary>
            /// Die Spalte mit der Id
            /// </summary>
            Id,

            #endregion Id

            #region Absender

            /// <summary>
            /// Die Spalte mit dem Absender
            /// </summary>
            Absender,

            #endregion Absender

            #region Kasse

            /// <summary>
            /// Die Spalte mit der Kasse
            /// </summary>
            Kasse,

            #endregion Kasse

            #region Name

            /// <summary>
            /// Die Spalte mit dem Namen
            /// </summary>
            Name,

            #endregion Name

            #region Pruefen

            /// <summary>
            /// Die Spalte mit "Prüfen"
            /// </summary>
            Pruefen,

            #endregion Pruefen

            #region Entschluesseln

            /// <summary>
            /// Die Spalte mit "Entschlüsseln"
            /// </summary>
            Entschluesseln,

            #endregion Entschluesseln

            #region Datei

            /// <summary>
            /// Die Spalte mit dem Dateinamen
            /// </summary>
            Datei

            #endregion Datei
        }

        #endregion Enum SpalteEntschluesselnLeEnum

        #region Enum EinstellungsBereich

        /// <summary>
        /// Dient der Indizierung der Registerkarten im Einstellungsformular
        /// </summary>
        private enum EinstellungsBereich
        {
            /// <summary>
            /// Members take implicit values 0 to 6 in declaration order, so Allgemein is 0;
            /// inserting or reordering a member shifts every later value used as a tab index.
            /// </summary>
            Allgemein,
            /// <summary>
            /// Value 1; it is distinct from the Verschluesseln members of the grid column enums,
            /// which have different numeric values.
            /// </summary>
            Verschluesseln,
            Entschluesseln,
            /// <summary>
            /// Value 3.
            /// </summary>
            StammdatenUpdate,
            /// <summary>
            /// Value 4.
            /// </summary>
            Kommunikationsserver,
            Sicherung,
            /// <summary>
            /// Last member, value 6; a tab appended after it would get 7 without changing the
            /// existing values.
            /// </summary>
            WeitereEinstellungen
        }

        #endregion Enum EinstellungsBereich

        #region Klasse ZertifizierungsAntwortEinlesen

        /// <summary>
        /// Methoden zum Einlesen der Zertifizierungsantwort der Software DAKOTA Client
        /// </summary>
        public partial class ZertifizierungsAntwortEinlesen
        {
            #region Enum ZertifizierungsAntwortEnum

            /// <summary>
            /// Die Indizes der nacheinander folgenden Formulare
            /// </summary>
            public enum ZertifizierungsAntwortEnum
            {
                #region ZertifizierungsAntwortEinlesen

                /// <summary>
                /// Das Zertifizierungsantwort-Formular
                /// </summary>
                ZertifizierungsAntwortEinlesen,

                #endregion ZertifizierungsAntwortEinlesen

                #region AnnahmeStellenEinlesen

                /// <summary>
                /// Das Annahmestellen-Formular
                /// </summary>
                AnnahmeStellenEinlesen,

                #endregion AnnahmeStellenEinlesen

                #region Sicherung

                /// <summary>
                /// Das Sicherungs-Formular
                /// </summary>
                Sicherung,

                #endregion Sicherung

                #region Fertig

                /// <summary>
                /// Der Fertig Format
                /// </summary>
                Fertig

                #endregion Fertig
            }

            #endregion Enum ZertifizierungsAntwortEnum

            #region Klasse ZertifizierungsAntwortUnterFormular

            /// <summary>
            /// Die Formulare der Zertifizierungsantwort sowie der Index der nächsten Form
            /// </summary>
            public class ZertifizierungsAntwortUnterFormular
            {
                /// <summary>
                /// Ermittelt oder setzt das Formular
                /// </summary>
                public Form Formular { get; set; }

                /// <summary>
                /// Ermittelt oder setzt den Index
                /// </summary>
                public ZertifizierungsAntwortEnum Index { private get; set; }
            }

            #endregion Klasse ZertifizierungsAntwortUnterFormular

            #region Zertifizierungsantwort-Speichern-Methoden

            /// <summary>
            /// Speichert die Zertifizierungsantwort im Zertifikatsalias-Verzeichnis
            /// </summary>
            /// <param name="err">die Fehlermeldung</param>
            /// <returns>true, wenn erfolgreich gespeichert wurde, sonst false</returns>
            private bool ZertifizierungsAntwortSpeichern(out string err)
            {
                // The read-in time is stamped first, so it is already set in memory even when a
                // later storing step fails and the method returns false.
                AktivesZertifikat.ZertifizierungsAntrag.ZertifizierungsAntwortEingelesenAm = DateTime.Now;

                // Stays null when no protocol directory is configured, and LeseZertifikatDetails
                // then receives null instead of a protocol writer.
                ICryptProtokollierung cryptProtokoll = null;
                // An empty or null protocol directory skips creating the crypt protocol.
                if (!string.IsNullOrEmpty(KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll))
                {
                    // The protocol is keyed by the application Id of the active certificate.
                    cryptProtokoll = new CryptProtokollierung(KonfigurationGesamt.Allgemein.Verzeichnis.Protokoll, AktivesZertifikat.ZertifizierungsAntrag.Id);
                }
                // The prefix is LE for the Leistungserbringer variant and AG for every other
                // variant; the details are read from the certificate directory.
                var zertifikatsdetails = FunktionenCore.Crypt.LeseZertifikatDetails(AktivesZertifikat.ZertifikatsVerzeichnis, AktivesZertifikat.ZertifizierungsAntrag.Id, ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.LEistungserbringer ? VerfahrensPraefixEnum.LE : VerfahrensPraefixEnum.AG, cryptProtokoll, out err);
                // Validity dates are copied only when reading the details reported no error; a
                // failure here does not stop saving, and err is overwritten by the next call.
                if (string.IsNullOrEmpty(err))
                {
                    // Taken from the details just read, so the stored range matches the
                    // certificate itself.
                    AktivesZertifikat.ZertifizierungsAntrag.ZertifikatGueltigVon = zertifikatsdetails.GueltigVon;
                    AktivesZertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis = zertifikatsdetails.GueltigBis;
                }

                // The certificate data always goes to the fixed file Zert.ini inside the
                // certificate directory.
                var zertifikatsPfad = Path.Combine(AktivesZertifikat.ZertifikatsVerzeichnis, "Zert.ini");
                // The first of two storing steps; if writing Zert.ini fails, the configuration
                // registration below is never attempted.
                if (!AktivesZertifikat.SetZertifikat(zertifikatsPfad, out err))
                {
                    // The error text from SetZertifikat is appended to a fixed prefix and shown
                    // both as the main text and as the detail text.
                    var hinweis = "Die Zertifizierungsantwort kann nicht gespeichert werden! " + err;
                    MsgBox.Show(ZertifizierungsAntwortFormular,
                                MessageBoxIcon.Information,
                                hinweis,
                                ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Zertifizierungsantwort speichern",
                                hinweis);
                    // err still holds the message from SetZertifikat for the caller.
                    return false;
                }

                // The proxy configuration is set before SetzeZertifikat is called, so that call
                // can use it.
                var zertifikate = new Zertifikate(FunktionenCore.Konfiguration)
                {
                    ProxyKonfiguration = KonfigurationGesamt.ProxyKonfiguration
                };
                // Registers the certificate directory with its label and security question and
                // answer; this only runs after Zert.ini was written.
                if (!zertifikate.SetzeZertifikat(AktivesZertifikat.ZertifikatsVerzeichnis,
                                                 AktivesZertifikat.Bezeichnung,
                                                 AktivesZertifikat.Sicherheitsfrage,
                                                 AktivesZertifikat.Sicherheitsantwort,
                                                 out err))
                {
                    // Same message pattern as the Zert.ini failure, but with the error from
                    // SetzeZertifikat.
                    var hinweis = "Die Zertifizierungsantwort kann nicht gespeichert werden! " + err;
                    MsgBox.Show(ZertifizierungsAntwortFormular,
                                MessageBoxIcon.Information,
                                hinweis,
                                ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Zertifizierungsantwort speichern",
                                hinweis);
                    // Zert.ini has already been written at this point; only the registration
                    // failed.
                    return false;
                }

                // Reached only when both storing steps succeeded; err then holds the empty output
                // of SetzeZertifikat.
                return true;
            }

            #endregion Zertifizierungsantwort-Speichern-Methoden

            #region Zertifizierungsantwort-Lesen-Methoden

            #region Form-Methoden

            /// <summary>
            /// Wird bei Auswahl einer Zertifizierungsantwort-Datei im Open-Dialog aufgerufen
            /// und löst ab, wenn die Zertifizierungsantwort ordnungsgemäß ausgewählt worden ist
            /// </summary>
            /// <param name="sender">der Aufrufer</param>
            /// <param name="e">die Argumente</param>
            private void ZertifizierungAntwortDateiOk(object sender, CancelEventArgs e)
            {
                // The wait cursor covers the file checks, which may hit the file system.
                Cursor.Current = Cursors.WaitCursor;

                // The explicit cast throws for a sender of another type, so the null check below
                // only catches a null sender.
                var openFileDialog = (OpenFileDialog)sender;
                if (openFileDialog == null)
                {
                    return;
                }

                // FileName is the full path of the selected file.
                var datei = openFileDialog.FileName;
                // Remembers the chosen path so later explorer dialogs can start from it.
                LetztesExplorerVerzeichnis = datei;
                // Filled by the validity check with the message shown to the user.
                string err;
                // A valid file leaves e.Cancel untouched, so the dialog closes and accepts the
                // selection.
                if (ZertifizierungsAntwortDateiGueltig(datei, out err))
                {
                    // The cursor is reset only on this success path.
                    Cursor.Current = Cursors.Default;
                    return;
                }
                // Shows the specific reason, for example a wrong extension or an empty file.
                MsgBox.Show(ZertifizierungsAntwortFormular,
                            MessageBoxIcon.Information,
                            err,
                            ProgrammTitel,
                            TaskDialogCommonIcon.Information,
                            "Zertifizierungsantwort einlesen",
                            err);
                // Cancelling the event keeps the open dialog on screen so the user can pick
                // another file.
                e.Cancel = true;
            }

            #endregion Form-Methoden

            #region Tools- und Testmethoden

            /// <summary>
            /// Überprüft anhand verschiedener Einzelkiterien die Gültigkeit der Zertifizierungsantwort-Datei
            /// mit der beantragten Id 
            /// </summary>
            /// <param name="datei">Die zu überprüfende Zertifizierungsantwort-Datei</param>
            /// <param name="err">Das Argument wird mit einem Fehler gefüllt falls die Datei nicht zulässig ist</param>
            /// <returns>true wenn die Datei gültigeine ist, sonst false</returns>
            private bool ZertifizierungsAntwortDateiGueltig(string datei, out string err)
            {
                // Starts empty so a passing check returns true with an empty message.
                err = string.Empty;
                // The extension must be .p7c in any letter case, so "abc.P7C" passes and "abc.p7b"
                // fails.
                if (string.Compare(Path.GetExtension(datei), ".p7c", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    // The message names the product variant, so the user knows which kind of
                    // response is expected.
                    err = string.Format((IFormatProvider)StringHelper.FormatProvider,
                                        "Dies ist keine Zertifizierungsantwort von {0}!",
                                        Variante.GetName(ProgrammArgumente.DakotaVariante));
                    return false;
                }
                // FileInfo.Length throws for a missing or unreadable file; the catch turns that
                // into a message instead of an exception.
                try
                {
                    var fileInfo = new FileInfo(datei);
                    // A zero-byte file is refused even when its name and extension fit.
                    if (fileInfo.Length == 0)
                    {
                        err = string.Format((IFormatProvider)StringHelper.FormatProvider,
                                            "Die Zertifizierungsantwort \"{0}\" ist nicht zulässig, da sie leer ist!",
                                            datei);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // Covers a missing file, a bad path and access errors, and appends the
                    // exception text.
                    err = string.Format((IFormatProvider)StringHelper.FormatProvider,
                                        "Die Dateiinformation der Zertifizierungsantwort \"{0}\" kann nicht ermittelt werden! {1}",
                                        datei,
                                        ex.Message);
                    return false;
                }
                // Checks both the certificate and its application, since the Id is needed for the
                // name check below.
                if (AktivesZertifikat?.ZertifizierungsAntrag == null)
                {
                    err = "Das Zertifikat zu der der Zertifizierungsantwort wurde nicht angegeben!";
                    return false;
                }
                // Returns null only for a null path, which this check also covers.
                var dateiname = Path.GetFileNameWithoutExtension(datei);
                // Only the first 8 characters of the application Id are compared, ignoring case,
                // so for Id "123456789" the file "12345678.p7c" passes and "99999999.p7c" fails;
                // an Id shorter than 8 characters makes Substring throw.
                if (dateiname == null || !dateiname.StartsWith(AktivesZertifikat.ZertifizierungsAntrag.Id.Substring(0, 8), StringComparison.OrdinalIgnoreCase))
                {
                    // "Ihrer" or "Ihrem" is chosen by variant to match the German label returned
                    // for that variant's Id, and the expected file name is built from the same
                    // 8-character prefix.
                    err = string.Format((IFormatProvider)StringHelper.FormatProvider,
                                        "Diese Zertifizierungsantwort passt nicht zu {0} {1}! Wählen Sie Datei \"{2}.p7c\" aus",
                                        ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.LEistungserbringer ? "Ihrer" : "Ihrem",
                                        Variante.GetBezeichnungDerId(ProgrammArgumente.DakotaVariante),
                                        AktivesZertifikat.ZertifizierungsAntrag.Id.Substring(0, 8));
                    return false;
                }
                // All four checks passed: extension, non-empty file, active application present,
                // and matching name prefix.
                return true;
            }

            /// <summary>
            /// Holt die öffentlichen Schlüssel via OstcVersand-Dialog vom Trustcenter ab, erzeugt daraus 
            /// die Zertifizierungsantwort-Datei in einem temporären Verzeichnis und verarbeitet sie
            /// </summary>
            /// <param name="zertifizierungsAntwortEinlesenForm">die Zertifizierungsantwort-Form</param>
            private void HoleZertifizierungsAntwortDateiAb(ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm)
            {
                // If the user does not confirm the application, nothing changes and the form is
                // not marked busy.
                if (!ZertifizierungsAntragBestaetigen())
                {
                    return;
                }
                // Marks the form busy; each exit up to the final processing step resets it to
                // false.
                zertifizierungsAntwortEinlesenForm.Arbeite = true;
                // Assigned inside the try block; the catch returns, so it is always set when used
                // later.
                string requestDatei;
                // Initialised because the compiler needs it definitely assigned after the try
                // block.
                var responseDatei = string.Empty;
                try
                {                    
                    // Request and response names share the application Id and the UTC date of the
                    // application, so one application always maps to the same file pair in the
                    // certificate directory.
                    requestDatei = Path.Combine(AktivesZertifikat.ZertifikatsVerzeichnis, string.Format((IFormatProvider)StringHelper.FormatProvider, "OstcSchluesselRequest_{0}_{1}.xml",
                                                                                                        AktivesZertifikat.ZertifizierungsAntrag.Id, Helper.UtcDatumFuerDateiname(AktivesZertifikat.ZertifizierungsAntrag.AntragGestelltAm)));
                    responseDatei = Path.Combine(AktivesZertifikat.ZertifikatsVerzeichnis, string.Format((IFormatProvider)StringHelper.FormatProvider, "OstcSchluesselResponse_{0}_{1}.xml",
                                                                                                         AktivesZertifikat.ZertifizierungsAntrag.Id, Helper.UtcDatumFuerDateiname(AktivesZertifikat.ZertifizierungsAntrag.AntragGestelltAm)));
                }
                catch (Exception ex)
                {
                    // Building the paths can throw, for example for a null directory or invalid
                    // path characters.
                    var hinweis = "Die Zertifizierungsantwort kann nicht abgeholt werden! " + ex.Message;
                    MsgBox.Show(zertifizierungsAntwortEinlesenForm,
                                MessageBoxIcon.Information,
                                hinweis,
                                ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Zertifizierungsantwort abholen",
                                hinweis);
                    // The exception text is logged, while the protocol entry receives the full
                    // message.
                    ProgrammLogger.Warn(ex.Message);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    // The failure is written to the certificate protocol with success set to
                    // false.
                    ProtokolliereZertifizierungsAntwort(hinweis, false);
                    return;
                }
                // Creates the request XML for fetching keys; the dialog below performs the
                // transfer.
                var ostcAnbindung = new Ostc();
                // Identifies the request by order number and application Id.
                Ostc.OstcSchluesselDaten ostcSchluesselDaten = new Ostc.OstcSchluesselDaten
                {
                    Auftragsnummer = AktivesZertifikat.ZertifizierungsAntrag.AuftragsNummer,
                    Id = AktivesZertifikat.ZertifizierungsAntrag.Id
                };
                // The sender Id and name are read from
                // KonfigurationGesamt.Zertifikate.AktivesZertifikat, not from the
                // AktivesZertifikat field; the receiver is the configured trust center and the
                // application data comes from the configuration.
                Ostc.TransportDaten transportDaten = new Ostc.TransportDaten
                {
                    Absender = new Ostc.Absender { Id = KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.Id, Name = KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.Institution },
                    Empfaenger = new Ostc.Empfaenger { Id = KonfigurationGesamt.OstcKonfiguration.TrustCenterId },
                    Application = new Ostc.Application { Product = KonfigurationGesamt.DakotaApplication.Product, Manufacturer = KonfigurationGesamt.DakotaApplication.Manufacturer, RegistrationId = KonfigurationGesamt.OstcKonfiguration.RegistrationId }
                };
                // Receives the error text from request creation and later from directory creation
                // and Base64 decoding.
                string erg;
                // The Leistungserbringer variant uses PEM with number type IK when the Id is a
                // Zahlstellennummer and AbrKrzPvs otherwise; every other variant uses SMIME with
                // KassenNr. On success the request is written to requestDatei.
                if (!ostcAnbindung.SchluesselDateiAbholenErzeugen(requestDatei,
                                                              ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.LEistungserbringer
                                                              ? Ostc.VerfahrenenEnum.PEM : Ostc.VerfahrenenEnum.SMIME,
                                                              ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.LEistungserbringer
                                                                  ? (Helper.IstZahlStellenNummer(AktivesZertifikat.ZertifizierungsAntrag.Id) ? Ostc.NummernTyp.IK : Ostc.NummernTyp.AbrKrzPvs) : Ostc.NummernTyp.KassenNr,
                                                              ostcSchluesselDaten, transportDaten, out erg))
                {
                    // If the request file cannot be created, no dialog is shown and nothing is
                    // sent.
                    var hinweis = "Die Zertifizierungsantwort kann nicht abgeholt werden! " + erg;
                    MsgBox.Show(zertifizierungsAntwortEinlesenForm,
                                MessageBoxIcon.Information,
                                hinweis,
                                ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Zertifizierungsantwort abholen",
                                hinweis);
                    ProtokolliereZertifizierungsAntwort(hinweis, false);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    return;
                }
                // The dialog gets the fetch URL, port, SSL flag, a proxy chosen for that URL, the
                // registration data and both file paths, and does the transfer itself.
                var ostcVersandForm = new OstcVersandForm
                {
                    Text = "Zertifizierungsantwort abholen",
                    OstcFunktion = OstcVersandForm.OstcFunktionEnum.ZertifizierungsAntwortAbholen,
                    Url = KonfigurationGesamt.OstcKonfiguration.UrlZertifikatAbholen,
                    Port = KonfigurationGesamt.OstcKonfiguration.PortZertifikatAbholen,
                    Ssl = KonfigurationGesamt.OstcKonfiguration.SslZertifikatAbholen,
                    Proxy = KonfigurationGesamt.ProxyKonfiguration.GetHttpHttpsProxy(KonfigurationGesamt.OstcKonfiguration.UrlZertifikatAbholen),
                    RegistrationId = KonfigurationGesamt.OstcKonfiguration.RegistrationId,
                    Benutzername = KonfigurationGesamt.OstcKonfiguration.Benutzername,
                    Kennwort = KonfigurationGesamt.OstcKonfiguration.Kennwort,
                    RequestDatei = requestDatei,
                    ResponseDatei = responseDatei
                };
                // Modal, so Ergebnis and OeffentlicherSchluessel are final when it returns.
                ostcVersandForm.ShowDialog(zertifizierungsAntwortEinlesenForm);
                // Used here only to delete the request and response files.
                var ostcAnbindungAlt = new OstcAnbindung();
                // On failure the dialog's own error text is logged and written to the protocol.
                if (!ostcVersandForm.Ergebnis)
                {
                    ProgrammLogger.Warn(ostcVersandForm.FehlerMeldung);
                    ProtokolliereZertifizierungsAntwort(ostcVersandForm.FehlerMeldung, false);
                    // Removes the exchange files even after a failed transfer.
                    ostcAnbindungAlt.LoescheRequestUndResponseDatei(requestDatei, responseDatei);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    return;
                }
                // The files are also deleted after success, so no request or response XML stays in
                // the certificate directory.
                ostcAnbindungAlt.LoescheRequestUndResponseDatei(requestDatei, responseDatei);
                // A successful transfer without a key is still treated as a failure.
                if (string.IsNullOrEmpty(ostcVersandForm.OeffentlicherSchluessel))
                {
                    MsgBox.Show(zertifizierungsAntwortEinlesenForm,
                                MessageBoxIcon.Information,
                                "Die Zertifizierungsantwort enthält keinen öffentlichen Schlüssel!",
                                ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Zertifizierungsantwort abholen",
                                "Die Zertifizierungsantwort enthält keinen öffentlichen Schlüssel!");
                    ProtokolliereZertifizierungsAntwort("Die Zertifizierungsantwort enthält keinen öffentlichen Schlüssel!", false);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    return;
                }
                // The key is Base64 text and is decoded into bytes below.
                var oeffentlicherSchluessel = ostcVersandForm.OeffentlicherSchluessel;
                // The temporary directory holds only the .p7c file built from the key and is
                // deleted again after processing.
                string tempDatei = Helper.GetTempDirectory();
                // The directory must exist before the file is created in it.
                if (!Helper.CreateDirectory(tempDatei, out erg))
                {
                    var hinweis = string.Format((IFormatProvider)StringHelper.FormatProvider, "Der öffentliche Schlüssel kann nicht verarbeitet werden! {0}", erg);
                    MsgBox.Show(zertifizierungsAntwortEinlesenForm,
                                MessageBoxIcon.Information,
                                hinweis,
                                ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Zertifizierungsantwort abholen",
                                hinweis);
                    ProgrammLogger.Warn(hinweis);
                    ProtokolliereZertifizierungsAntwort(hinweis, false);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    // Removes whatever was partly created.
                    Helper.DeleteDirectory(tempDatei, true);
                    return;
                }
                // Decoding errors come back in erg instead of as an exception; a non-empty erg
                // means the bytes cannot be used.
                var data = Base64.EntschluesseleBase64ToByteArray(oeffentlicherSchluessel, out erg);
                if (!string.IsNullOrEmpty(erg))
                {
                    var hinweis = "Der öffentliche Schlüssel kann nicht verarbeitet werden! " + erg;
                    MsgBox.Show(zertifizierungsAntwortEinlesenForm,
                                MessageBoxIcon.Information,
                                hinweis,
                                ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Zertifizierungsantwort abholen",
                                hinweis);
                    ProgrammLogger.Warn(hinweis);
                    ProtokolliereZertifizierungsAntwort(hinweis, false);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    return;
                }
                try
                {
                    // The file name is the full application Id plus .p7c, which also meets the
                    // 8-character prefix rule in ZertifizierungsAntwortDateiGueltig.
                    var file = Path.Combine(tempDatei, string.Format((IFormatProvider)StringHelper.FormatProvider, "{0}.p7c", AktivesZertifikat.ZertifizierungsAntrag.Id));
                    // FileMode.Create overwrites an existing file of the same name, and
                    // FileShare.None blocks other access while writing.
                    using (var os = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        var bw = new BinaryWriter(os);
                        // Writes the decoded bytes unchanged, so the file is the binary response.
                        bw.Write(data);
                        // Closing the writer flushes the bytes and also closes the underlying
                        // stream.
                        bw.Close();
                        os.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Covers write failures such as missing rights or a full disk.
                    var hinweis = string.Format((IFormatProvider)StringHelper.FormatProvider, "Der öffentliche Schlüssel kann nicht verarbeitet werden! {0}", ex.Message);
                    MsgBox.Show(zertifizierungsAntwortEinlesenForm,
                                MessageBoxIcon.Information,
                                hinweis,
                                ProgrammTitel,
                                TaskDialogCommonIcon.Information,
                                "Zertifizierungsantwort abholen",
                                hinweis);
                    ProgrammLogger.Warn(hinweis);
                    ProtokolliereZertifizierungsAntwort(hinweis, false);
                    zertifizierungsAntwortEinlesenForm.Arbeite = false;
                    // Deletes the temporary directory together with any partly written file.
                    Helper.DeleteDirectory(tempDatei, true);
                    return;
                }
                // The path is built again the same way as when writing, so it points to the file
                // just created.
                if (!VerarbeiteZertifizierungsAntwortDatei(zertifizierungsAntwortEinlesenForm, Path.Combine(tempDatei, string.Format((IFormatProvider)StringHelper.FormatProvider, "{0}.p7c", AktivesZertifikat.ZertifizierungsAntrag.Id))))
                {
                    // Clears the stored response file so no half-processed file stays selected.
                    ZertifizierungsAntwortDatei = string.Empty;
                    Helper.DeleteDirectory(tempDatei, true);
                    return;
                }
                // The temporary .p7c is removed once processing has finished.
                Helper.DeleteDirectory(tempDatei, true);
                // Success is logged with an empty information text.
                ProtokolliereZertifizierungsAntwort(string.Empty, true);
                zertifizierungsAntwortEinlesenForm.Arbeite = false;
                // A fetched and processed response moves the wizard straight to the Annahmestellen
                // page.
                Index = ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen;
                // The main form redraws to show the page now selected by Index.
                ZertifizierungsAntwortFormular.AktualsiereAnzeige();
            }

            /// <summary>
            /// Protokolliert die Zertifizierungsantwort im Protokoll des Zertifikatsverzeichnisses
            /// </summary>
            /// <param name="information">die Information zur Zertifizierungsantwort</param>
            /// <param name="aktionErfolgreichAusgefuehrt">true wenn erfolgreich ausgeführt wurde, sonst false</param>
            private void ProtokolliereZertifizierungsAntwort(string information,
                                                             bool aktionErfolgreichAusgefuehrt)
            {
                // Reads every entry of the certificate directory's protocol using the
                // short-protocol limits; the read error is discarded, and a null result means no
                // entries were read.
                var protokollEintraege = new Protokoll(AktivesZertifikat.ZertifikatsVerzeichnis)
                {
                    ProtokolleintraegeBegrenzen = KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen,
                    MaximaleAnzahlProtokolleintraege = KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl,
                    RestAnzahlProtokolleintraege = KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl,
                }.AlleProtokolleintraegeLesen(out string _);
                // Without entries, Guid keeps its previous value.
                if (protokollEintraege != null)
                {
                    // Finds an entry that is a certification response for the same Id and the same
                    // certificate directory, comparing both without regard to case.
                    foreach (var eintrag in protokollEintraege.Where(protokollEintrag => protokollEintrag.DateiTyp == Konstanten.DateiTypEnum.Zertifizierungsantwort)
                                                              .Where(protokollEintrag => string.Compare(protokollEintrag.Id, AktivesZertifikat.ZertifizierungsAntrag.Id, StringComparison.OrdinalIgnoreCase) == 0)
                                                              .Where(protokollEintrag => string.Compare(protokollEintrag.ZertifikatsVerzeichnis, AktivesZertifikat.ZertifikatsVerzeichnis, StringComparison.OrdinalIgnoreCase) == 0))
                    {
                        // The first match's Guid is stored so the new entry reuses it.
                        Guid = eintrag.Guid;
                        // Later matches are ignored.
                        break;
                    }
                }
                // Writing uses the Guid found above, or the earlier value of Guid if nothing
                // matched.
                var antwortProtokollieren = new AntwortProtokollieren();
                antwortProtokollieren.ProtokolliereZertifizierungsAntwort(AktivesZertifikat, Guid, information, aktionErfolgreichAusgefuehrt);
            }

            #endregion Tools- und Testmethoden

            #region Vom Formular aufzurufen

            /// <summary>
            /// Wird aufgerufen, wenn die zur Zertifizierungsantwort gehörige Annahmestellen-Datei mit der beantragten Id 
            /// ausgewählt oder die im Abholverfahren geholt wurde
            /// </summary>
            /// <param name="sender">der Aufrufer</param>
            /// <param name="e">die Argumente</param>
            private void AnnahmeStellenDateiAuswahl_Click(object sender,
                                                          EventArgs e)
            {
                // Index selects the current page; UnterFormulare is built in enum order, so
                // (int)Index points to the matching form.
                var annahmeStellenEinlesenForm = UnterFormulare[(int)Index].Formular as AnnahmeStellenEinlesenForm;
                // Only the Annahmestellen page has this button, so other pages cause a silent
                // return.
                if (annahmeStellenEinlesenForm == null)
                {
                    return;
                }
                var annahmeStellen = new AnnahmeStellen();
                // Selection and processing of the Annahmestellen file are done by AnnahmeStellen
                // on that form.
                annahmeStellen.WaehleAnnahmeStellenDateiAus(annahmeStellenEinlesenForm);
            }

            /// <summary>
            /// Wird beim Anklicken des Buttons "Stammdaten-Update" aufgerufen
            /// um die Stammdaten herunterzuladen und im Anschluss in das Dakota-Verzeichnis zu entpacken
            /// </summary>
            /// <param name="sender">der Aufrufer</param>
            /// <param name="e">die Argumente</param>
            private void StammdatenUpdateClick(object sender,
                                               EventArgs e)
            {
                // Same page lookup as for file selection.
                var annahmeStellenEinlesenForm = UnterFormulare[(int)Index].Formular as AnnahmeStellenEinlesenForm;
                if (annahmeStellenEinlesenForm == null)
                {
                    return;
                }
                // The true argument is passed to LadeStammdatenDateiHerunter; if it returns false
                // the wizard stays on the current page.
                if (!LadeStammdatenDateiHerunter(annahmeStellenEinlesenForm, true))
                {
                    return;
                }
                // A successful update moves the wizard to the backup page.
                Index = ZertifizierungsAntwortEnum.Sicherung;
                ZertifizierungsAntwortFormular.AktualsiereAnzeige();
            }

            #endregion Vom Formular aufzurufen

            #region Intern und Form-Aufruf

            /// <summary>
            /// Zeigt den Assistenten zum Einlesen der Zertifizierungsantwort an und löscht das Zertifikat bei Abbruch
            /// </summary>
            /// <param name="zertifizierungsAntwortDatei">die Zertifizierungsantwort-Datei</param>
            /// <param name="aktivesZertifikat">das aktive Zertifikat</param>
            /// <returns>true, wenn der Assistent erfolgreich beendet wurde, sonst false</returns>
            public bool Einlesen(string zertifizierungsAntwortDatei, Zertifikat aktivesZertifikat)
            {
                // The shared state is set before any form is built, since the button handlers
                // below read it.
                AktivesZertifikat = aktivesZertifikat;
                // Kept for the wizard; it is cleared if processing a fetched response fails.
                ZertifizierungsAntwortDatei = zertifizierungsAntwortDatei;
                // The main form receives this instance so it can call back into the wizard logic.
                ZertifizierungsAntwortFormular = new ZertifizierungsAntwortForm(this);
                #region 1. Formular
                // Pages are added in the order of ZertifizierungsAntwortEnum, index 0 to 2, which
                // the lookups through (int)Index rely on.
                UnterFormulare = new List<ZertifizierungsAntwortUnterFormular>
                                     {
                                         new ZertifizierungsAntwortUnterFormular
                                         {
                                             // The first page takes FuelleProxyFormular as its
                                             // proxy settings callback.
                                             Index = ZertifizierungsAntwortEnum.ZertifizierungsAntwortEinlesen,
                                             Formular = new ZertifizierungsAntwortEinlesenForm(FuelleProxyFormular)
                                         },
                                     };
                // Buttons are wired only if the first page really is of this type.
                var zertifizierungsAntwortEinlesenForm = UnterFormulare[0].Formular as ZertifizierungsAntwortEinlesenForm;
                if (zertifizierungsAntwortEinlesenForm != null)
                {
                    // Each anonymous handler captures the first-page form, so its actions always
                    // act on that page.
                    zertifizierungsAntwortEinlesenForm.cmdEinlesen.Click += delegate
                    {
                        // Local file selection.
                        WaehleZertifizierungsAntwortDateiAus(zertifizierungsAntwortEinlesenForm);
                    };
                    zertifizierungsAntwortEinlesenForm.cmdAbholen.Click += delegate
                    {
                        // Fetching over OSTC.
                        HoleZertifizierungsAntwortDateiAb(zertifizierungsAntwortEinlesenForm);
                    };
                    zertifizierungsAntwortEinlesenForm.cmdAntragDrucken.Click += delegate
                    {
                        // Prints the application using the certificate passed to Einlesen.
                        DruckeZertifizierungsAntrag(zertifizierungsAntwortEinlesenForm, aktivesZertifikat);
                    };
                }
                #endregion 1. Formular
                #region 2. Formular
                // The second page gets the same proxy callback and null as its second argument.
                UnterFormulare.Add(new ZertifizierungsAntwortUnterFormular
                {
                    Index = ZertifizierungsAntwortEnum.AnnahmeStellenEinlesen,
                    Formular = new AnnahmeStellenEinlesenForm(FuelleProxyFormular, null)
                });
                var annahmeStellenEinlesenForm = UnterFormulare[1].Formular as AnnahmeStellenEinlesenForm;
                if (annahmeStellenEinlesenForm != null)
                {
                    // The file button is reused for selecting the Annahmestellen file.
                    annahmeStellenEinlesenForm.cmdDatei.Click += AnnahmeStellenDateiAuswahl_Click;
                    // The ampersand marks W as the Windows Forms access key of the button.
                    annahmeStellenEinlesenForm.cmdDatei.Text = "Aus&wählen";
                    // The internet button starts the master data update, which leads on to the
                    // backup page.
                    annahmeStellenEinlesenForm.cmdInternet.Click += StammdatenUpdateClick;
                }
                #endregion 2. Formular
                #region 3. Formular
                // The backup page reports changes of its directory field to
                // SicherungsVerzeichnisTextChangedAntwort.
                UnterFormulare.Add(new ZertifizierungsAntwortUnterFormular
                {
                    Index = ZertifizierungsAntwortEnum.Sicherung,
                    Formular = new DatenSicherungForm(SicherungsVerzeichnisTextChangedAntwort)
                });
                #endregion 3. Formular
                // Actions run automatically only when the program was started with one of the two
                // certification-response functions, in window or console mode.
                AktionAutomatischAusfuehren = ProgrammArgumente.Programmfunktion == ProgramFunctionEnum.ZertifizierungsantwortEinlesenWindow
                                              || ProgrammArgumente.Programmfunktion == ProgramFunctionEnum.ZertifizierungsantwortEinlesenConsole;

                // Blocks until the wizard closes; the result decides cleanup and the exit code.
                var dialogResult = ZertifizierungsAntwortFormular.ShowDialog();
                // Only Abort removes the certificate; Cancel and other results keep it.
                if (dialogResult == DialogResult.Abort)
                {
                    string err;
                    // First removes the certificate from the configuration, then its directory; a
                    // failure in one step does not stop the other.
                    if (!KonfigurationGesamt.Zertifikate.LoescheZertifikat(aktivesZertifikat.ZertifikatsVerzeichnis, out err))
                    {
                        // The failure is shown and logged, and the method goes on to delete the
                        // directory.
                        var hinweis = string.Format((IFormatProvider)StringHelper.FormatProvider, "Das Zertifikat kann nicht gelöscht werden! {0}", err);
                        MsgBox.Show(zertifizierungsAntwortEinlesenForm,
                                    MessageBoxIcon.Warning,
                                    hinweis,
                                    ProgrammTitel,
                                    TaskDialogCommonIcon.Warning,
                                    "Zertifikat löschen",
                                    hinweis);
                        ProgrammLogger.Warn(err);
                    }
                    // Deletes the certificate directory together with its contents.
                    if (!Helper.DeleteDirectory(aktivesZertifikat.ZertifikatsVerzeichnis, true, out err))
                    {
                        ProgrammLogger.Warn(err);
                    }
                    else
                    {
                        // Success is only logged, not shown.
                        ProgrammLogger.Info(string.Format((IFormatProvider)StringHelper.FormatProvider, "\"{0}\" wurde gelöscht", aktivesZertifikat.ZertifikatsVerzeichnis));
                    }
                }
                // OK gives exit code 0; every other result, including Abort and Cancel, gives 6.
                Environment.ExitCode = dialogResult == DialogResult.OK ? 0 : 6;
                // True only for OK, matching the exit code.
                return Environment.ExitCode == 0;
            }

            /// <summary>
            /// Druckt den Zertifizierungsantrag aus
            /// </summary>
            /// <param name="zertifizierungsAntwortEinlesenForm">die Zertifizierungsantwort-From</param>
            /// <param name="aktivesZertifikat">das aktive Zertifikat</param>
            private static void DruckeZertifizierungsAntrag(ZertifizierungsAntwortEinlesenForm zertifizierungsAntwortEinlesenForm, Zertifikat aktivesZertifikat)
            {
                string err;
                // Printing errors come back in err, which is not used here.
                var drucken = new Drucken();
                // The variant and program title are passed so the printout matches the running
                // variant.
                drucken.Antrag(zertifizierungsAntwortEinlesenForm, ProgrammArgumente.DakotaVariante, aktivesZertifikat, ProgrammTitel, out err);
            }

            #endregion Intern und Form-Aufruf

            #endregion Zertifizierungsantwort-Lesen-Methoden
        }

        #endregion Klasse ZertifizierungsAntwortEinlesen

        #region Klasse AntwortProtokollieren

        /// <summary>
        /// Builds and writes a protocol entry for a certification response outside the wizard
        /// instance, so any caller holding a certificate can log one.
        /// </summary>
        private class AntwortProtokollieren
        {
            /// <summary>
            /// The Guid from the caller ties the new entry to an existing one; the certificate
            /// supplies the Id, the directory and the order number.
            /// </summary>
            public void ProtokolliereZertifizierungsAntwort(Zertifikat aktivesZertifikat,
                                                            string guidDesProtokollEintrags,
                                                            string information,
                                                            bool aktionErfolgreichAusgefuehrt)
            {
                // Entries always carry the file name "Zertifizierungsantwort", the
                // certification-response type and action, no transfer type and the trust center as
                // server, which is what the lookup in the wizard filters on.
                var protokollEintrag = new Protokoll.ProtokollEintrag
                {
                    Guid = guidDesProtokollEintrags,
                    Zeitpunkt = DateTime.Now,
                    Id = aktivesZertifikat.ZertifizierungsAntrag.Id,
                    ZertifikatsVerzeichnis = aktivesZertifikat.ZertifikatsVerzeichnis,
                    Dateiname = "Zertifizierungsantwort",
                    DateiTyp = Konstanten.DateiTypEnum.Zertifizierungsantwort,
                    Aktion = Konstanten.AktionEnum.ZertifizierungsAntwortEinlesen,
                    AktionErfolgreichAusgefuehrt = aktionErfolgreichAusgefuehrt,
                    Information = !string.IsNullOrEmpty(information) ? information.TrimEnd() : information,
                    UebertragungsArt = UebertragungsArtEnum.ueKeine,
                    eXTraServer = eXTra.eXTraServerTyp.TrustCenter,
                    AuftragsNr = aktivesZertifikat.ZertifizierungsAntrag.AuftragsNummer,
                };
                // Receives the error text when writing fails.
                string err;
                // Uses the same short-protocol limits as the reading side, so limiting the entries
                // works the same in both places.
                var ergebnis = new Protokoll(aktivesZertifikat.ZertifikatsVerzeichnis)
                {
                    ProtokolleintraegeBegrenzen = KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen,
                    MaximaleAnzahlProtokolleintraege = KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl,
                    RestAnzahlProtokolleintraege = KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl,
                }.ProtokolleintragSchreiben(protokollEintrag, out err);
                // Any result other than a written entry is only logged as a warning; the caller is
                // not told.
                if (ergebnis != Protokoll.ErgebnisEnum.ProtokolleintragGeschrieben)
                {
                    ProgrammLogger.Warn(err);
                }
            }
        }

        #endregion Klasse AntwortProtokollieren
    }

    #endregion Klasse DakotaGui
}
