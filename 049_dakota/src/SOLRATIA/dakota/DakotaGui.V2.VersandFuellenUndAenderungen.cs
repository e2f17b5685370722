/*
 * Runs a master-data file download on a BackgroundWorker and copies its outcome onto the owning
 * object, and holds the dialog logic for changing how a certificate is sent. The download path is:
 * BgWorkerDownload receives a StammdatenDownloadParameter, fills its Ergebnis and returns the same
 * object as e.Result, and BgWorkerCompleted copies that into its own Ergebnis and closes the wait
 * form. In Versand, FormularIndex selects both the current step and its entry in
 * VersandArtFormulare. FuelleFormular fills that step's form from NeueVersandDaten, and
 * DatenGeaendert compares NeueVersandDaten with AlteVersandDaten to see whether anything was
 * edited. Several fill helpers write to NeueVersandDaten, so filling a form can itself change the
 * data that is later compared.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SOLRATIA.dakota.BetriebssystemCore;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.FunktionenCore.Meldungen;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KonstantenCore;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.RegHelper;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.Mapi;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Register;
using SOLRATIA.dakota.Formular;
using SOLRATIA.dakota.KonfigurationCore;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.HilfeCore;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Validation;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using SOLRATIA.dakota.UebertragungCore;
using SOLRATIA.dakota.VerschlWort;
using C1.Win.C1List;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.StringHelper;
using SOLRATIA.StammdatenServer;
using NormalSortOrder = C1.Win.C1FlexGrid.NormalSortOrder;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Klasse GUI StammdatenServer
    /// </summary>
    public partial class DakotaGui
    {
        /// <summary>
        /// Herunterladen der Stammdatendatei
        /// </summary>
        public partial class StammdatenDownLoad
        {
            /// <summary>
            /// DoWork handler, run on the worker thread. If the argument is not a
            /// StammdatenDownloadParameter it returns without setting e.Result, so
            /// BgWorkerCompleted sees a null result and leaves Ergebnis as it was. Every exception
            /// is caught here and turned into a result object, so failures normally reach the
            /// completion handler as data, not as e.Error.
            /// </summary>
            public void BgWorkerDownload(object sender, DoWorkEventArgs e)
            {
                try
                {
                    // The as cast yields null both for a missing argument and for an argument of
                    // another type; both cases end in the early return below.
                    var parameter = e.Argument as StammdatenDownloadParameter;
                    if (parameter == null)
                    {
                        return;
                    }

                    string fehlermeldung;

                    var tempStammdatenDatei = parameter.StammdatenDatei;
                    // The flag is set in the initializer, so it is already in place when
                    // LadeStammdateiHerunter is called on the next line.
                    var stammdatenServerAnbindung = new StammdatenServerAnbindung { ServerAnbindungIstNotwendig = true };

                    // Server and variant come from the global FunktionenCore state. The status
                    // goes into AnfrageErgebnis and the text from the out parameter into
                    // Fehlermeldung, so both travel back in the same Ergebnis.
                    parameter.Ergebnis.AnfrageErgebnis = stammdatenServerAnbindung.LadeStammdateiHerunter(FunktionenCore.KundenServer, FunktionenCore.ProgrammArgumente.DakotaVariante, tempStammdatenDatei, out fehlermeldung);
                    parameter.Ergebnis.Fehlermeldung = fehlermeldung;
                    // The path is copied into the result so the completion handler can pass it on
                    // without reading the request fields.
                    parameter.Ergebnis.StammdatenDatei = tempStammdatenDatei;

                    // The request object doubles as the result; BgWorkerCompleted casts e.Result
                    // back to this type.
                    e.Result = parameter;
                }
                catch (Exception ex)
                {
                    // A new parameter object is needed because the one from the try block is out
                    // of scope here. Its constructor creates Ergebnis, so the assignments below
                    // never hit null. StammdatenDatei stays unset on this path.
                    var parameter = new StammdatenDownloadParameter();
                    parameter.Ergebnis.AnfrageErgebnis = AnfrageErgebnisEnum.KommunikationsFehler;
                    // The user-facing text is a fixed German prefix followed by the exception's
                    // own message.
                    parameter.Ergebnis.Fehlermeldung = "Die Stammdatendatei kann nicht heruntergeladen werden! " + ex.Message;
                    e.Result = parameter;
                }
            }

            /// <summary>
            /// RunWorkerCompleted handler. It touches BackgroundWorkerForm, so it relies on
            /// BackgroundWorker raising this event through the synchronization context that started
            /// the worker, which is the UI thread in a WinForms app. There are three outcomes: an
            /// escaped exception, a cancellation that leaves Ergebnis unchanged, or a normal result
            /// that is copied over.
            /// </summary>
            public void BgWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                // This branch covers exceptions that get past BgWorkerDownload's own catch. They
                // are reported as KommunikationsFehler with the exception message, and
                // StammdatenDatei is left untouched.
                if (e.Error != null)
                {
                    Ergebnis.AnfrageErgebnis = AnfrageErgebnisEnum.KommunikationsFehler;
                    Ergebnis.Fehlermeldung = e.Error.Message;
                }
                else if (!e.Cancelled)
                {
                    // A null or foreign result, such as the one from the early return in
                    // BgWorkerDownload, skips the copy and keeps the previous Ergebnis values.
                    var parameter = e.Result as StammdatenDownloadParameter;
                    if (parameter != null)
                    {
                        Ergebnis.AnfrageErgebnis = parameter.Ergebnis.AnfrageErgebnis;
                        Ergebnis.StammdatenDatei = parameter.Ergebnis.StammdatenDatei;
                        Ergebnis.Fehlermeldung = parameter.Ergebnis.Fehlermeldung;
                    }
                }
                // The cursor reset and form close happen on all paths, whether error, cancel or
                // success, so the wait form is closed even after a failure.
                Cursor.Current = Cursors.Default;
                BackgroundWorkerForm.Cursor = Cursors.Default;
                BackgroundWorkerForm.Close();
            }

            /// <summary>
            /// Carries the request into the worker and the outcome back out. Ergebnis is get-only
            /// and created in the constructor, so it is never null; code fills its members and
            /// cannot replace it.
            /// </summary>
            public class StammdatenDownloadParameter
            {
                public StammdatenDownloadParameter()
                {
                    Ergebnis = new StammdatenUpdateErgebnis();
                }

                /// <summary>
                /// The target file path handed to LadeStammdateiHerunter and echoed back in
                /// Ergebnis.StammdatenDatei.
                /// </summary>
                public String StammdatenDatei { get; set; }

                public StammdatenUpdateErgebnis Ergebnis { get; }

                public IKundenServer StammdatenServer { get; set; }

            }
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// Versandart Anzeigen und Ändern
        /// </summary>

        public class VersandArtUnterFormular
        {
            /// <summary>
            /// The handlers below cast this to a concrete form type with as; if the type does not
            /// match they do nothing for that form.
            /// </summary>
            public Form Formular { get; set; }

            /// <summary>
            /// The dialog step this form belongs to.
            /// </summary>
            public VersandArtEnum Index { get; set; }
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// Versandart Anzeigen und Ändern
        /// </summary>

        public partial class Versand
        {
            /// <summary>
            /// The setter is public but the getter is private. It must be set before
            /// FuelleProxyVersand, VerzeichnisAusgabeTextChanged,
            /// MapiProgrammeSelectionChangeCommitted or FuelleMapi run, because each of them reads
            /// cmdWeiter or passes the form on.
            /// </summary>
            public SOLRATIA.dakota.Formulare.VersandArtAendernForm VersandArtAendernFormular { private get; set; }

            public VersandDaten ZuAenderndesZertifikat { get; set; }

            /// <summary>
            /// The working copy that the dialog edits. FuelleSmtp, FuelleMapi and
            /// FuelleVerzeichnisAusgabe write to it while filling forms.
            /// </summary>
            public VersandDaten NeueVersandDaten { get; set; }

            /// <summary>
            /// The baseline for DatenGeaendert. It and NeueVersandDaten, including Zertifikat and
            /// KontaktEmailAdresse, must be non-null whenever DatenGeaendert is read.
            /// </summary>
            public VersandDaten AlteVersandDaten { get; set; }

            /// <summary>
            /// The current step. FuelleFormular switches on it, and all handlers use
            /// (int)FormularIndex as the list position in VersandArtFormulare.
            /// </summary>
            public VersandArtEnum FormularIndex { get; set; }

            /// <summary>
            /// Indexed by (int)FormularIndex, so the entry at position n must hold the form for
            /// enum value n. An index past the end throws ArgumentOutOfRangeException from the
            /// list.
            /// </summary>
            public List<VersandArtUnterFormular> VersandArtFormulare { get; set; }

            /// <summary>
            /// Returns true at the first difference found, in this order: transfer type, removal of
            /// a settings block, the error-mail flag, contact address, then the substitute method
            /// and each settings block field by field. The null checks only catch a block that
            /// existed in the old data and is gone in the new. A block present only in
            /// NeueVersandDaten counts as a change through the UebertragungsArt comparison, not by
            /// itself. Example: old Smtp and new Mapi return true at the first check.
            /// </summary>
            public bool DatenGeaendert
            {
                get
                {
                    if (AlteVersandDaten.Zertifikat.UebertragungsArt != NeueVersandDaten.Zertifikat.UebertragungsArt)
                    {
                        return true;
                    }
                    // Example: old data had SmtpEinstellungen and the new data has null, so this
                    // returns true even when the transfer type is unchanged.
                    if (AlteVersandDaten.Zertifikat.SmtpEinstellungen != null && NeueVersandDaten.Zertifikat.SmtpEinstellungen == null)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.MapiEinstellungen != null && NeueVersandDaten.Zertifikat.MapiEinstellungen == null)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen != null && NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen == null)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.FtpEinstellungen != null && NeueVersandDaten.Zertifikat.FtpEinstellungen == null)
                    {
                        return true;
                    }
                    // The flag for sending by mail on error is compared directly.
                    if (AlteVersandDaten.SendeImFehlerfallPerMail != NeueVersandDaten.SendeImFehlerfallPerMail)
                    {
                        return true;
                    }
                    // The contact address is compared ignoring case, so "Kontakt" and "KONTAKT" in
                    // the same address count as unchanged. Both KontaktEmailAdresse objects must
                    // be non-null or this line throws.
                    if (string.Compare(AlteVersandDaten.Zertifikat.KontaktEmailAdresse.Adresse, NeueVersandDaten.Zertifikat.KontaktEmailAdresse.Adresse, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                    // Ersatzverfahren
                    if (ErsatzverfahrenGeaendert())
                    {
                        return true;
                    }
                    // Smtp-EInstellungen
                    if (SmtpEinstellungenGeaendert())
                    {
                        return true;
                    }
                    // Mapi-Einstellungen
                    if (MapiEinstellungenGeaendert())
                    {
                        return true;
                    }
                    // Verzeichnis-Ausgabe-Einstellungen
                    if (VerzeichnisAusgabeEinstellungenGeaendert())
                    {
                        return true;
                    }
                    // FTP-Einstellungen
                    if (FtpEinstellungenGeaendert())
                    {
                        return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Checks the substitute SMTP and MAPI settings. A block removed in the new data is a
            /// change. When both sides have SMTP settings, eleven fields are compared; when both
            /// have MAPI settings, the mail client name is compared. A substitute block that exists
            /// only in the new data returns false here.
            /// </summary>
            private bool ErsatzverfahrenGeaendert()
            {
                if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen != null && NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen == null)
                {
                    return true;
                }
                if (AlteVersandDaten.ErsatzverfahrenMapiEinstellungen != null && NeueVersandDaten.ErsatzverfahrenMapiEinstellungen == null)
                {
                    return true;
                }
                if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen != null && NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen != null)
                {
                    // AuthentifizierungNotwendig is a method, so it is evaluated on each side
                    // rather than read as a stored flag.
                    if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AuthentifizierungNotwendig() != NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AuthentifizierungNotwendig())
                    {
                        return true;
                    }
                    // string.Compare treats two nulls as equal but null and "" as different, so
                    // clearing a field from null to empty counts as a change.
                    if (string.Compare(AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                    if (string.Compare(AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                    // The password is the only SMTP text compared case-sensitively, on its
                    // plain-text form. "Abc" against "abc" is a change, while server names "Mail"
                    // and "mail" below are not.
                    if (string.Compare(AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt, StringComparison.Ordinal) != 0)
                    {
                        return true;
                    }
                    if (string.Compare(AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Server, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Server, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                    // Port, timeout, retry count, SPA and encryption type are compared by value,
                    // with no tolerance.
                    if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Port != NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Port)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Timeout != NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.Timeout)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche != NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.SPAErforderlich != NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.SPAErforderlich)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp != NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp)
                    {
                        return true;
                    }
                    if (string.Compare(AlteVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.HeloDomain, NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen.Einstellungen.HeloDomain, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                }
                // For MAPI only the chosen mail client is compared, ignoring case.
                if (AlteVersandDaten.ErsatzverfahrenMapiEinstellungen != null && NeueVersandDaten.ErsatzverfahrenMapiEinstellungen != null)
                {
                    if (string.Compare(AlteVersandDaten.ErsatzverfahrenMapiEinstellungen.Einstellungen.EmailClient, NeueVersandDaten.ErsatzverfahrenMapiEinstellungen.Einstellungen.EmailClient, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Compares the certificate's main SMTP settings with the same eleven checks as the
            /// substitute SMTP block in ErsatzverfahrenGeaendert. It only compares when both sides
            /// have settings; the removal case is handled in DatenGeaendert.
            /// </summary>
            private bool SmtpEinstellungenGeaendert()
            {
                if (AlteVersandDaten.Zertifikat.SmtpEinstellungen != null && NeueVersandDaten.Zertifikat.SmtpEinstellungen != null)
                {
                    if (AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AuthentifizierungNotwendig() != NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AuthentifizierungNotwendig())
                    {
                        return true;
                    }
                    if (string.Compare(AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                    if (string.Compare(AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                    // Case-sensitive ordinal comparison of the plain-text password, unlike the
                    // other text fields here.
                    if (string.Compare(AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt, StringComparison.Ordinal) != 0)
                    {
                        return true;
                    }
                    if (string.Compare(AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Server, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Server, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Port != NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Port)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Timeout != NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.Timeout)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche != NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.VerbindungsSendeVersuche)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich != NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp != NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp)
                    {
                        return true;
                    }
                    if (string.Compare(AlteVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain, NeueVersandDaten.Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Compares the MAPI mail client name ignoring case, and only when both old and new
            /// settings exist.
            /// </summary>
            private bool MapiEinstellungenGeaendert()
            {
                if (AlteVersandDaten.Zertifikat.MapiEinstellungen != null && NeueVersandDaten.Zertifikat.MapiEinstellungen != null)
                {
                    if (string.Compare(AlteVersandDaten.Zertifikat.MapiEinstellungen.Einstellungen.EmailClient, NeueVersandDaten.Zertifikat.MapiEinstellungen.Einstellungen.EmailClient, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Compares the output directory ignoring case, so paths that differ only in letter
            /// case count as unchanged. It only compares when both sides have settings.
            /// </summary>
            private bool VerzeichnisAusgabeEinstellungenGeaendert()
            {
                if (AlteVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen != null && NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen != null)
                {
                    if (string.Compare(AlteVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis, NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Compares the FTP settings field by field once both sides have them. This covers the
            /// authentication need, user name, password (case-sensitive), server, directory,
            /// timeout, port, retries, transfer mode, kill time and the temporary-name flag. Text
            /// fields other than the password ignore case.
            /// </summary>
            private bool FtpEinstellungenGeaendert()
            {
                if (AlteVersandDaten.Zertifikat.FtpEinstellungen != null && NeueVersandDaten.Zertifikat.FtpEinstellungen != null)
                {
                    if (AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.AuthentifizierungNotwendig() != NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.AuthentifizierungNotwendig())
                    {
                        return true;
                    }
                    if (string.Compare(AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                    // The password again uses an ordinal, case-sensitive comparison.
                    if (string.Compare(AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt, NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt, StringComparison.Ordinal) != 0)
                    {
                        return true;
                    }
                    if (string.Compare(AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Server, NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Server, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                    if (string.Compare(AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Verzeichnis, NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Verzeichnis, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Timeout != NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Timeout)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Port != NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Port)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.VerbindungsSendeVersuche != NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.VerbindungsSendeVersuche)
                    {
                        return true;
                    }
                    // FtpMode, KillTime and the temporary-name flag are compared by value.
                    if (AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.FtpMode != NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.FtpMode)
                    {
                        return true;
                    }

                    if (string.Compare(AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Verzeichnis, NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.Verzeichnis, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.KillTime != NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.KillTime)
                    {
                        return true;
                    }
                    if (AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.UebertragungMitTemporaeremNamen != NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.UebertragungMitTemporaeremNamen)
                    {
                        return true;
                    }

                    if (AlteVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.UebertragungMitTemporaeremNamen != NeueVersandDaten.Zertifikat.FtpEinstellungen.Einstellungen.UebertragungMitTemporaeremNamen)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Event handler that ignores its arguments. A fresh ProxyEinstellung in dialog mode
            /// fills the proxy controls on VersandArtAendernFormular, which must already be set.
            /// </summary>
            private void FuelleProxyVersand(object sender, EventArgs e)
            {
                var proxyEinstellung = new ProxyEinstellung();
                proxyEinstellung.DialogModus = true;
                proxyEinstellung.FuelleProxyFormular(VersandArtAendernFormular);
            }

            /// <summary>
            /// Keeps the Next button in step with the directory box. Any non-empty text enables it,
            /// including text made only of spaces. If the current step's form is not the directory
            /// form, nothing changes.
            /// </summary>
            private void VerzeichnisAusgabeTextChanged(object sender, EventArgs e)
            {
                var form = VersandArtFormulare[(int)FormularIndex].Formular as SOLRATIA.dakota.Formulare.AntragVerzeichnisAusgabeForm;
                if (form == null)
                {
                    return;
                }

                var versandArtAendernVerzeichnisAusgabeForm = form;
                VersandArtAendernFormular.cmdWeiter.Enabled = !string.IsNullOrEmpty(versandArtAendernVerzeichnisAusgabeForm.txtVerzeichnis.Text);
            }

            /// <summary>
            /// Runs when a mail program is chosen. Each guard returns early and leaves the Next
            /// button as it was: wrong form type, no item list, an empty list, or an entry without
            /// an image. Otherwise the picture, the button state and the info text all follow the
            /// selected entry.
            /// </summary>
            private void MapiProgrammeSelectionChangeCommitted(object sender, EventArgs e)
            {
                var form = VersandArtFormulare[(int)FormularIndex].Formular as SOLRATIA.dakota.Formulare.AntragMapiForm;
                if (form?.ComboItems == null)
                {
                    return;
                }

                if (form.ComboItems.Count == 0)
                {
                    return;
                }

                if (form.ComboItems[form.cboProgramme.SelectedIndex].Image == null)
                {
                    return;
                }

                // The picture is only replaced for entries that have an image; the guard above
                // stops before this for the others.
                form.picEmail.Image = form.ComboItems[form.cboProgramme.SelectedIndex].Image;
                // Next is enabled exactly when the selected program is marked as supported.
                VersandArtAendernFormular.cmdWeiter.Enabled = form.ComboItems[form.cboProgramme.SelectedIndex].WirdUnterstuetzt;
                // Both texts include the variant's name from Variante.GetName. The unsupported
                // text points the user to the SMTP send method instead.
                if (!form.ComboItems[form.cboProgramme.SelectedIndex].WirdUnterstuetzt)
                {
                    form.lblInfo.Text = "Dieses E-Mail-Programm können Sie mit " + "" + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + "" + " nicht verwenden." +
                                         Environment.NewLine + Environment.NewLine +
                                         "Die Übergabeschnittstelle  dieses E-Mail-Programms erlaubt es nicht, die notwendigen Einstellungen vorzunehmen. " +
                                         Environment.NewLine + Environment.NewLine +
                                         "Falls es Ihnen nicht möglich ist, Ihr gewünschtes E-Mail-Programm zu verwenden, nutzen Sie die Versandart \"dakota E-Mail (SMTP)\".";
                }
                else
                {
                    form.lblInfo.Text = "Dieses E-Mail-Programm können Sie mit " + "" + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + "" + " verwenden." + Environment.NewLine + Environment.NewLine + "Achten Sie darauf, dass in Ihrem E-Mail-Programm das Sendeformat \"Nur-Text\" für Ihre ausgehenden Nachrichten eingestellt ist und dass Ihr eingesetzter Virenscanner " + "" + Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante) + "" + " die Übergabe an Ihr E-Mail-Programm gestattet.";
                }
            }

            /// <summary>
            /// Fills the form of the current step. Within each case it tries every form type that
            /// can appear there, and whichever one is registered at that index is set to
            /// DialogModus and filled. Fertig does nothing, and an enum value with no case throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public void FuelleFormular()
            {
                switch (FormularIndex)
                {
                    // Either of the two selection forms can sit at this position; the non-matching
                    // cast yields null and is skipped.
                    case VersandArtEnum.VersandArtAuswaehlen:
                        var formular1 = VersandArtFormulare[(int)FormularIndex].Formular as SOLRATIA.dakota.Formulare.VersandArtAgForm;
                        if (formular1 != null)
                        {
                            var versandArtAgForm = formular1;
                            versandArtAgForm.DialogModus = true;
                            FuelleVersandAg(versandArtAgForm);
                        }
                        var formular2 = VersandArtFormulare[(int)FormularIndex].Formular as SOLRATIA.dakota.Formulare.VersandArtLeForm;
                        if (formular2 != null)
                        {
                            var versandArtLeForm = formular2;
                            versandArtLeForm.DialogModus = true;
                            FuelleVersandLe(versandArtLeForm);
                        }
                        break;
                    // The configuration step can hold any of five protocol forms, and SMTP and
                    // MAPI get ersatzVerfahren false so they read the certificate's own settings.
                    case VersandArtEnum.VersandArtKonfigurieren:
                        var formular3 = VersandArtFormulare[(int)FormularIndex].Formular as SOLRATIA.dakota.Formulare.AntragHttpForm;
                        if (formular3 != null)
                        {
                            var antragHttpFormular = formular3;
                            antragHttpFormular.DialogModus = true;
                            FuelleHttp(antragHttpFormular);
                        }
                        var formular4 = VersandArtFormulare[(int)FormularIndex].Formular as SOLRATIA.dakota.Formulare.AntragSmtpForm;
                        if (formular4 != null)
                        {
                            var antragSmtpFormular = formular4;
                            antragSmtpFormular.DialogModus = true;
                            FuelleSmtp(antragSmtpFormular, false);
                        }
                        var formular5 = VersandArtFormulare[(int)FormularIndex].Formular as SOLRATIA.dakota.Formulare.AntragMapiForm;
                        if (formular5 != null)
                        {
                            var antragMapiForm = formular5;
                            antragMapiForm.DialogModus = true;
                            FuelleMapi(antragMapiForm, false);
                        }
                        var formular6 = VersandArtFormulare[(int)FormularIndex].Formular as SOLRATIA.dakota.Formulare.AntragVerzeichnisAusgabeForm;
                        if (formular6 != null)
                        {
                            var antragVerzeichnisAusgabeForm = formular6;
                            antragVerzeichnisAusgabeForm.DialogModus = true;
                            FuelleVerzeichnisAusgabe(antragVerzeichnisAusgabeForm);
                        }
                        var formular7 = VersandArtFormulare[(int)FormularIndex].Formular as SOLRATIA.dakota.Formulare.AntragFtpForm;
                        if (formular7 != null)
                        {
                            var antragFtpForm = formular7;
                            antragFtpForm.DialogModus = true;
                            FuelleFtp(antragFtpForm);
                        }
                        break;
                    // The same SMTP and MAPI forms as above, but ersatzVerfahren true makes the
                    // helpers use the substitute settings instead of the certificate's.
                    case VersandArtEnum.ErsatzVerfahrenKonfigurieren:
                        var formular9 = VersandArtFormulare[(int)FormularIndex].Formular as SOLRATIA.dakota.Formulare.AntragSmtpForm;
                        if (formular9 != null)
                        {
                            var antragSmtpFormular = formular9;
                            antragSmtpFormular.DialogModus = true;
                            FuelleSmtp(antragSmtpFormular, true);
                        }
                        var formular10 = VersandArtFormulare[(int)FormularIndex].Formular as SOLRATIA.dakota.Formulare.AntragMapiForm;
                        if (formular10 != null)
                        {
                            var antragMapiForm = formular10;
                            antragMapiForm.DialogModus = true;
                            FuelleMapi(antragMapiForm, true);
                        }
                        break;
                    case VersandArtEnum.Fertig:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            /// <summary>
            /// Sets the radio buttons from the transfer type. For any other type, such as Smtp,
            /// neither of these two is checked.
            /// </summary>
            private void FuelleVersandAg(SOLRATIA.dakota.Formulare.VersandArtAgForm versandArtAgForm)
            {
                versandArtAgForm.optKomServer.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == UebertragungsArtEnum.KommunikationsServer;
                versandArtAgForm.optVerzeichnisAusgabe.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == UebertragungsArtEnum.VerzeichnisAusgabe;
            }

            /// <summary>
            /// The FTP option and its label are shown only when the configuration flag is set. Its
            /// Checked state is only assigned while visible, so when hidden it keeps whatever state
            /// it had.
            /// </summary>
            private void FuelleVersandLe(SOLRATIA.dakota.Formulare.VersandArtLeForm versandArtLeForm)
            {
                versandArtLeForm.optSmtp.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Smtp;
                versandArtLeForm.optMapi.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Mapi;
                versandArtLeForm.optVerzeichnisAusgabe.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == UebertragungsArtEnum.VerzeichnisAusgabe;
                versandArtLeForm.lblFtp.Visible = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.UebertragungsArtFtpAnzeigen;
                versandArtLeForm.optFtp.Visible = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.UebertragungsArtFtpAnzeigen;
                if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.UebertragungsArtFtpAnzeigen)
                {
                    versandArtLeForm.optFtp.Checked = NeueVersandDaten.Zertifikat.UebertragungsArt == UebertragungsArtEnum.Ftp;
                }
            }

            /// <summary>
            /// Passes the contact address, the error-mail flag and both substitute flags to the
            /// static VersandArt.FuelleHttp.
            /// </summary>
            private void FuelleHttp(SOLRATIA.dakota.Formulare.AntragHttpForm antragHttpForm)
            {
                VersandArt.FuelleHttp(antragHttpForm, NeueVersandDaten.Zertifikat.KontaktEmailAdresse, NeueVersandDaten.SendeImFehlerfallPerMail, NeueVersandDaten.ErsatzverfahrenSmtp, NeueVersandDaten.ErsatzverfahrenMapi);
            }

            /// <summary>
            /// Sets the substitute flags to SMTP on NeueVersandDaten before filling, for the main
            /// and the substitute call alike. The ref arguments are locals, so if
            /// VersandArt.FuelleSmtp assigns a new object, NeueVersandDaten keeps its old
            /// reference. Changes made inside an existing settings object are still visible.
            /// </summary>
            private void FuelleSmtp(SOLRATIA.dakota.Formulare.AntragSmtpForm antragSmtpForm, bool ersatzVerfahren)
            {
                var versandArt = new VersandArt();
                NeueVersandDaten.ErsatzverfahrenSmtp = true;
                NeueVersandDaten.ErsatzverfahrenMapi = false;

                // Exactly one of the two settings arguments is non-null. In substitute mode it is
                // the substitute settings; otherwise it is the certificate's own SMTP settings.
                var einstellungenParameter = ersatzVerfahren ? NeueVersandDaten.ErsatzverfahrenSmtpEinstellungen : null;
                var einstellungenSmtp = ersatzVerfahren ? null : NeueVersandDaten.Zertifikat.SmtpEinstellungen;
                versandArt.FuelleSmtp(antragSmtpForm, ersatzVerfahren, ref einstellungenSmtp, ref einstellungenParameter);
            }

            /// <summary>
            /// The MAPI counterpart of FuelleSmtp. It flips the substitute flags to MAPI and passes
            /// cmdWeiter so the callee can set the Next button. The same ref-to-local rule applies.
            /// </summary>
            private void FuelleMapi(SOLRATIA.dakota.Formulare.AntragMapiForm antragMapiForm, bool ersatzVerfahren)
            {
                NeueVersandDaten.ErsatzverfahrenSmtp = false;
                NeueVersandDaten.ErsatzverfahrenMapi = true;
                var einstellungenParameter = ersatzVerfahren ? NeueVersandDaten.ErsatzverfahrenMapiEinstellungen : null;
                var einstellungenSmtp = ersatzVerfahren ? null : NeueVersandDaten.Zertifikat.MapiEinstellungen;
                VersandArt.FuelleMapi(VersandArtAendernFormular.cmdWeiter, antragMapiForm, ersatzVerfahren, ref einstellungenSmtp, ref einstellungenParameter);
            }

            /// <summary>
            /// Creates the settings object and its Einstellungen when missing, so the text
            /// assignment below never reads through null. Because this writes to NeueVersandDaten,
            /// the directory block exists in the new data after filling even if it was absent
            /// before.
            /// </summary>
            private void FuelleVerzeichnisAusgabe(SOLRATIA.dakota.Formulare.AntragVerzeichnisAusgabeForm antragVerzeichnisAusgabeForm)
            {
                // Verzeichnisausgabeeinstellungen
                if (NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen == null)
                {
                    NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen = new VerzeichnisAusgabe();
                }
                if (NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen == null)
                {
                    NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen = new VerzeichnisAusgabe.VerzeichnisEinstellungen();
                }

                // The hint is shown only for the Empfaenger variant. When it is hidden, lblHinweis
                // moves up to the hidden label's position so no gap remains.
                antragVerzeichnisAusgabeForm.lblHinweisAg.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Empfaenger;
                if (!antragVerzeichnisAusgabeForm.lblHinweisAg.Visible)
                {
                    antragVerzeichnisAusgabeForm.lblHinweis.Top = antragVerzeichnisAusgabeForm.lblHinweisAg.Top;
                }
                antragVerzeichnisAusgabeForm.txtVerzeichnis.Text = NeueVersandDaten.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
            }

            /// <summary>
            /// Hands the certificate's FTP settings to VersandArt.FuelleFtp through a ref local. A
            /// replacement object assigned by the callee would not be written back to
            /// NeueVersandDaten.
            /// </summary>
            private void FuelleFtp(SOLRATIA.dakota.Formulare.AntragFtpForm antragFtpForm)
            {
                var einstellungenFtp = NeueVersandDaten.Zertifikat.FtpEinstellungen;
                VersandArt.FuelleFtp(antragFtpForm, ref einstellungenFtp);
            }
        }
    }
}
