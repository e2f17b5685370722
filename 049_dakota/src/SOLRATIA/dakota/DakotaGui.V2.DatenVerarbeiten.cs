using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Kundenserver;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.RegHelper;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.StammdatenServer.Core;
using SOLRATIA.dakota.UebertragungCore;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Mapi;
using C1.Win.C1List;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Http;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.ProtokollIF;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.VerschlWort;
using SOLRATIA.dakota.ZertifizierungsAntrag;

namespace SOLRATIA.dakota
{
    static public partial class DakotaGui
    {
        /// <summary>
        /// Every exit path sets the status label back to "bereit". Only the two search-failure
        /// paths and the unknown return value set Environment.ExitCode (2 or 16); the expiry,
        /// missing-certificate and password aborts return without changing it.
        /// </summary>
        static private void DatenVerarbeiten()
        {
            // The wait cursor covers only the directory search and is reset right after the result
            // label is written, before any message box can appear.
            Hauptformular.Cursor = Cursors.WaitCursor;
            // The progress form is owned by the main window, so it stays in front of it while the
            // transfer runs.
            eXTra eXTra = new eXTra(FunktionenCore.ProgrammLogger);
            eXTra.ZeigeFortschrittsFormularAn = true;
            eXTra.FortschrittFormularOwner = Hauptformular;
            LeseExtraReponse leseExtraReponse = new LeseExtraReponse(FunktionenCore.ProgrammLogger);
            DateiVersand dateiVersand = new DateiVersand();
            // The transfer object, the response reader and the file sender are all handed to the
            // one Verarbeiten instance, which is used for the search, the logging and the row
            // building below.
            SOLRATIA.dakota.UebertragungCore.Verarbeiten verarbeiten = new UebertragungCore.Verarbeiten(eXTra, leseExtraReponse,dateiVersand);
            DateTime start = DateTime.Now;

            Hauptformular.lblStatus.Text = @"durchsuche Verzeichnisse";
            List<GefundeneDatei> gefundeneDateien;
            string dateiFehlerAlle;
            // The return value selects the branch of the switch below: 2 and 14 stop at once, 0
            // continues, and any other value stops with exit code 16. dateiFehlerAlle holds the
            // collected error text shown for 14 and, when not empty, for other non-zero values.
            int retWert = verarbeiten.SucheZuVerarbeitendeDateien(out gefundeneDateien, out dateiFehlerAlle);
            DateTime end = DateTime.Now;
            TimeSpan ts = end.Subtract(start);

            // new DateTime(ts.Ticks) turns the elapsed time into a date so the custom format
            // "s,fff" can print its seconds part and milliseconds; for example, 2.345 seconds
            // becomes "2,345", and one file takes the singular "Datei".
            Hauptformular.lblStatus.Text = string.Format(StringHelper.FormatProvider, "{0:#,0} {1} in {2} Sek. gefunden", gefundeneDateien.Count, gefundeneDateien.Count == 1 ? "Datei" : "Dateien", new DateTime(ts.Ticks).ToString("s,fff"));
            Hauptformular.Cursor = Cursors.Default;

            string message;
            switch (retWert)
            {
                case 2:
                    FunktionenCore.ProgrammLogger.Info("keine Dateien gefunden");
                    // The message names the configured input directory so the user can see where
                    // nothing was found.
                    message = string.Format(StringHelper.FormatProvider, "Es sind keine Daten zur Verarbeitung in dem Eingangsverzeichnis \"{0}\" vorhanden.", FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten);
                    MsgBox.Show(Hauptformular, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Daten verarbeiten", message);
                    Environment.ExitCode = 2; // fehlende Daten
                    Hauptformular.lblStatus.Text = @"bereit";
                    return;
                case 14:
                    FunktionenCore.ProgrammLogger.Warn(dateiFehlerAlle);
                    message = string.Format(StringHelper.FormatProvider, "Die Daten können nicht verarbeitet werden!{0}{0}{1}", Environment.NewLine, dateiFehlerAlle);
                    MsgBox.Show(Hauptformular, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Daten verarbeiten", message);
                    Environment.ExitCode = 2; // fehlende Daten
                    Hauptformular.lblStatus.Text = @"bereit";
                    return;
                default:
                    //Ablaufdatum des Zertifikates prüfen
                    if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null && FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.ZertifikatsStatus == ZertifikatsStatusEnum.IstAbgelaufen)
                    {
                        message = string.Format(StringHelper.FormatProvider, "Ihr Zertifikat ist am {0:dd.MM.yyyy HH:mm:ss} abgelaufen!{1}{1}Sie müssen ein neues, kostenpflichtiges Zertifikat beim SOLRATIA Trust Center beantragen, bevor Sie die Daten verarbeiten können!", FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.ZertifikatGueltigBis, Environment.NewLine);


                        MsgBox.Show(Hauptformular, MessageBoxIcon.Information, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifikat ist abgelaufen", message);
                        Hauptformular.lblStatus.Text = @"bereit";
                        return;
                    }

                    if (retWert != 0)
                    {
                        // Prefers the collected file errors; only when these are empty does the
                        // message quote the raw return value.
                        message = !string.IsNullOrEmpty(dateiFehlerAlle) ? string.Format(StringHelper.FormatProvider, "Die Daten können nicht verarbeitet werden!{0}{0}{1}", Environment.NewLine, dateiFehlerAlle) : string.Format(StringHelper.FormatProvider, "Die Daten können nicht verarbeitet werden, da der unbekannte Wert \"{0}\" zurückgeliefert wurde!", retWert);
                        MsgBox.Show(Hauptformular, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Daten verarbeiten", message);
                        Environment.ExitCode = 16; // nicht bekannter Fehlercode
                        Hauptformular.lblStatus.Text = @"bereit";
                        return;
                    }

                    // The flag lives in the shared configuration, so once the password has been
                    // entered correctly the prompt is skipped on every later call in the same run.
                    if (!FunktionenCore.KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt)
                    {
                        if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat != null)
                        {
                            // The nested object initializer caps the password text box at 20
                            // characters. The stored password, security question and answer of the
                            // active certificate are passed to the form for checking.
                            KennwortForm kennwortForm = new KennwortForm(FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.Kennwort, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Sicherheitsfrage, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.Sicherheitsantwort) { txtKennwort = { MaxLength = 20 } };
                            kennwortForm.ShowDialog(Hauptformular);
                            // The flag takes whatever the form reports, so cancelling or a wrong
                            // password leaves it false and the check just below returns.
                            FunktionenCore.KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt = kennwortForm.KennwortKorrektEingegeben;
                        }
                        else
                        {
                            message = @"Das aktive Zertifikat ist Null!";
                            MsgBox.Show(Hauptformular, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Daten verarbeiten", message);
                            Hauptformular.lblStatus.Text = @"bereit";
                            return;
                        }


                    }

                    // Covers both a dialog that was not passed and any earlier state where the
                    // password was never confirmed.
                    if (!FunktionenCore.KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt)
                    {
                        Hauptformular.lblStatus.Text = @"bereit";
                        return;
                    }

                    Hauptformular.Cursor = Cursors.WaitCursor;
                    // Every found file is logged with the action Prüfen; the success flag is true
                    // exactly when the file has no check error, and the error text is passed
                    // along.
                    foreach (GefundeneDatei gefundeneDatei in gefundeneDateien)
                    {
                        verarbeiten.ProtokolliereDatei(gefundeneDatei, Konstanten.AktionEnum.Prüfen, string.IsNullOrEmpty(gefundeneDatei.PruefFehler), gefundeneDatei.PruefFehler);
                    }

                    // The header setup must run before FuelleDatenVerarbeiten, because row strings
                    // are checked against the same header text and split into the columns it
                    // creates.
                    DatenVerarbeitenForm datenVerarbeitenForm = new DatenVerarbeitenForm();
                    //Unterschiedliche Header für AG + LE

                    if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAg)
                    {
                        SetzeHeaderVerarbeitenAg(datenVerarbeitenForm);
                    }
                    else
                    {
                        SetzeHeaderVerarbeitenLe(datenVerarbeitenForm);
                    }

                    // A false result means row building failed and the user has already seen a
                    // warning, so only the cursor and status are reset here.
                    if (!FuelleDatenVerarbeiten(datenVerarbeitenForm, gefundeneDateien, verarbeiten))
                    {
                        Hauptformular.Cursor = Cursors.Default;
                        // Both the form cursor and the application-wide current cursor are reset,
                        // since either may still show the wait cursor set above.
                        Cursor.Current = Cursors.Default;
                        Hauptformular.lblStatus.Text = @"bereit";
                        return;
                    }

                    // The form keeps the full file list, including files that produced no row.
                    datenVerarbeitenForm.GefundeneDateien = gefundeneDateien;

                    //2022-02-08 Anzeigung der erfolgreich versendeten Rückläufe sowie Statusdateien

                    datenVerarbeitenForm.lblExtraInformation.Visible = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAg;
                    // The counters were incremented by FuelleDatenVerarbeiten for every status
                    // request and every deletion request, even those that got no list row.
                    datenVerarbeitenForm.lblExtraInformation.Text = string.Format(StringHelper.FormatProvider, "Anzahl Quittungen: {0:#,0}, Anzahl Statusabfragen: {1:#,0}", datenVerarbeitenForm.AnzahlExtraQuittungen, datenVerarbeitenForm.AnzahlExtraStatusabfragen);

                    Hauptformular.Cursor = Cursors.Default;
                    Cursor.Current = Cursors.Default;


                    // The dialog opens only when at least one list has a row. Error-free status
                    // and deletion requests never create rows, so when they are the only files
                    // found, the else branch sends them directly.
                    if (datenVerarbeitenForm.listUebertragen.ListCount > 0 || datenVerarbeitenForm.listEntschluesseln.ListCount > 0)
                    {
                        datenVerarbeitenForm.ShowDialog(Hauptformular);
                    }
                    else
                    {
                        // Acknowledgements are sent before status requests when both counters are
                        // positive.
                        if(datenVerarbeitenForm.AnzahlExtraQuittungen > 0)
                        {
                            datenVerarbeitenForm.UebertrageExtraQuittungen(Hauptformular);
                        }

                        if(datenVerarbeitenForm.AnzahlExtraStatusabfragen > 0)
                        {
                            datenVerarbeitenForm.UebertrageExtraStatusAbfragen(Hauptformular);
                        }
                    }

                    Hauptformular.lblStatus.Text = @"bereit";

                    // The insurance number dialog is optional; it also needs at least one found
                    // file that reports insurance numbers.
                    if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ZeigeVersicherungsnummerDialogAn)
                    {
                        return;
                    }

                    if (!gefundeneDateien.Any(gefundeneDatei => gefundeneDatei.EnthaeltVersicherungsNummern))
                    {
                        return;
                    }

                    // One entry is taken from every found file, not only from the files whose
                    // EnthaeltVersicherungsNummern is true.
                    List<string> versicherungsDateien = gefundeneDateien.Select(gefundeneDatei => gefundeneDatei.VersicherungsNummernDatei).ToList();
                    VersicherungsNummer versicherungsNummer = new VersicherungsNummer();
                    versicherungsNummer.Anzeigen(versicherungsDateien);

                    break;
            }
        }

        /// <summary>
        /// Builds one row per qualifying file into listUebertragen or listEntschluesseln,
        /// preselects rows of error-free files, and enables controls and focus by row count. Any
        /// exception, including the field-count mismatch thrown below, is logged, shown to the
        /// user, and turned into a false return value so the caller aborts. Rows already added
        /// before the failure stay in the form.
        /// </summary>
        static private bool FuelleDatenVerarbeiten(DatenVerarbeitenForm datenVerarbeitenForm, List<GefundeneDatei> gefundeneDateien, UebertragungCore.Verarbeiten verarbeiten)
        {
            try
            {
                foreach (GefundeneDatei gefundeneDatei in gefundeneDateien)
                {
                    // Inside this switch a break leaves only the switch, not the foreach; a file
                    // whose case reaches an early break gets no row, and processing goes on with
                    // the next file.
                    switch (gefundeneDatei.DateiTyp)
                    {
                        case DateiTypEnum.NutzDatenTest:
                        case DateiTypEnum.NutzDatenProd:
                        case DateiTypEnum.NutzDatenAbrech:
                        case DateiTypEnum.EinzelTransaktionen:
                        case DateiTypEnum.ErinnerungsTransaktionen:
                        case DateiTypEnum.StatusAbrage:
                        // The transfer row has eight fields: Guid, name, sender, sequence number
                        // or receiving office, check time or error, two empty fields, and transfer
                        // type.
                        case DateiTypEnum.Loeschanforderung:
                            //2022-02-08 Wird hier benötigt, damit die Anzahl geprüft werden kann
                            if (gefundeneDatei.DateiTyp == DateiTypEnum.StatusAbrage)
                            {
                                // Counters are raised before any early break, so they count every
                                // file of the type, whether it gets a row or not.
                                datenVerarbeitenForm.AnzahlExtraStatusabfragen++;
                            }

                            if (gefundeneDatei.DateiTyp == DateiTypEnum.Loeschanforderung)
                            {
                                datenVerarbeitenForm.AnzahlExtraQuittungen++;
                            }


                            // The Guid is always the first, hidden column; the preselection loops
                            // below match rows to files by this value.
                            string h = gefundeneDatei.Guid;
                            if (gefundeneDatei.DateiTyp == DateiTypEnum.StatusAbrage)
                            {
                                h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', "Statusabfrage");
                            }
                            //2022-02-08 braucht hier nicht eingetragen zu werden da immer die gleiche Info und die 
                            //Benutzerschnittstelle ohnehin nicht angezeigt wird
                            else if (gefundeneDatei.DateiTyp == DateiTypEnum.Loeschanforderung)
                            {
                                // The counter was already raised for this file, so a value above 1
                                // means an earlier deletion request exists; only the first one can
                                // reach the row, and later ones leave the switch here.
                                if (datenVerarbeitenForm.AnzahlExtraQuittungen > 1)
                                {
                                    break;
                                }
                                else
                                {
                                    h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', "Löschauftrag");
                                }                                
                            }
                            else
                            {
                                h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', gefundeneDatei.Dateiname);
                            }

                            //2022-02-08 Statt "Fremdstelle" der Absendenamen im Fremdenstoordner
                            if (gefundeneDatei.DateiTyp == DateiTypEnum.StatusAbrage || gefundeneDatei.DateiTyp == DateiTypEnum.Loeschanforderung)
                            {
                                h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', "KomServer");
                            }
                            else if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAg)
                            {
                                h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', gefundeneDatei.KassenArt);
                            }

                            else
                            {
                                h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag.Institution);
                            }

                            // The fourth field differs by variant: AG shows the file sequence
                            // number, while the other variant looks up the receiving office name
                            // from the receiving user and the encryption method that verarbeiten
                            // reports.
                            if (FunktionenCore.ProgrammArgumente.DakotaVariante==DakotaVarianteEnum.DakotaAg)
                            {
                                h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', gefundeneDatei.DateifolgeNummer);
                            }
                            else
                            {
                                h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', FunktionenCore.KonfigurationGesamt.Annahmestellen.GetName(gefundeneDatei.EmpfaengerNutzer, verarbeiten.GetVerschluesselungsVerfahren()));    
                            }

                            // Error-free files get a row only when they are NutzDatenProd, with
                            // the check time as the fifth field. Files with a check error get a
                            // row with the error text, except NutzDatenAbrech. Tracing both paths,
                            // a NutzDatenAbrech file never reaches AddItem.
                            if (string.IsNullOrEmpty(gefundeneDatei.PruefFehler))
                            {
                                if (gefundeneDatei.DateiTyp != DateiTypEnum.NutzDatenProd)
                                {
                                    break; // keine Ausgabe der Prüfung
                                }
                                else
                                {
                                    h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", gefundeneDatei.PruefZeitpunkt));
                                }
                            }
                            else
                            {
                                if (gefundeneDatei.DateiTyp == DateiTypEnum.NutzDatenAbrech)
                                {
                                    break; // keine Ausgabe der Prüfung
                                }
                                else
                                {
                                    h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', gefundeneDatei.PruefFehler);
                                }
                            }

                            // The two empty fields keep the column count aligned with the header;
                            // the header setup starts these columns at width zero.
                            h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', "");
                            h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', "");

                            // Only error-free rows show the short transfer type. Rows with a check
                            // error get an empty last field, which keeps the count at eight either
                            // way.
                            if (!string.IsNullOrEmpty(gefundeneDatei.PruefFehler))
                            {
                                h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', "");
                            }
                            else
                            {
                                UebertragungCore.UebertragungCore uc = new UebertragungCore.UebertragungCore();
                                h += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', uc.UebertragungsartKurzBezeichnung(gefundeneDatei.UebertragungsArt));
                            }

                            if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAg)
                            {
                                if (UeberschriftUebertragenAg.Split(';').Length != h.Split('\u0001').Length)
                                {
                                    System.Diagnostics.Debug.WriteLine("{0} Datenfelder erwartet ({1}) aber {2}({3}) vorgefunden.", UeberschriftUebertragenAg.Split(';').Length, UeberschriftUebertragenAg, h.Split('\u0001').Length, h);
                                    throw new ArgumentOutOfRangeException();
                                }
                            }
                            else
                            {
                                if (UeberschriftUebertragenLe.Split(';').Length != h.Split('\u0001').Length)
                                {
                                    System.Diagnostics.Debug.WriteLine("{0} Datenfelder erwartet ({1}) aber {2}({3}) vorgefunden.", UeberschriftUebertragenLe.Split(';').Length, UeberschriftUebertragenLe, h.Split('\u0001').Length, h);
                                    throw new ArgumentOutOfRangeException();
                                }
                            }

                            datenVerarbeitenForm.listUebertragen.AddItem(h);
                            break;

                        case DateiTypEnum.DecExtraHINTransaktionen:
                        case DateiTypEnum.DecNutzDatenFremd:
                            // The decrypt row has seven fields: Guid, sender owner, fund type,
                            // sender office name, check time or error, an empty field, and the
                            // file name.
                            string z = gefundeneDatei.Guid;
                            z += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', gefundeneDatei.AbsenderEigner);
                            z += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', gefundeneDatei.KassenArt);

                            string az = "";
                            // Only DecNutzDatenFremd files resolve the sender owner to an office
                            // name, using the global encryption method; DecExtraHINTransaktionen
                            // files keep the empty string, so the field count stays the same.
                            if (gefundeneDatei.DateiTyp == DateiTypEnum.DecNutzDatenFremd)
                            {
                                az = FunktionenCore.KonfigurationGesamt.Annahmestellen.GetName(gefundeneDatei.AbsenderEigner, FunktionenCore.Crypt.VerschluesselungsVerfahren);
                            }
                            z += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', az);

                            // Error-free DecExtraHINTransaktionen files get no row, while
                            // error-free DecNutzDatenFremd files show their check time. Files of
                            // either type with a check error always get a row that shows the
                            // error.
                            if (string.IsNullOrEmpty(gefundeneDatei.PruefFehler))
                            {
                                if (gefundeneDatei.DateiTyp == DateiTypEnum.DecExtraHINTransaktionen)
                                {
                                    break; // keine Ausgabe der Prüfung
                                }
                                else
                                {
                                    z += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", gefundeneDatei.PruefZeitpunkt));
                                }
                            }
                            else
                            {
                                z += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', gefundeneDatei.PruefFehler);
                            }

                            z += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', "");
                            z += string.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', gefundeneDatei.Dateiname);

                            // Both variant branches compare the row against the AG decrypt header
                            // text.
                            if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.DakotaAg)
                            {
                                if (UeberschriftEntschluesselnAg.Split(';').Length != z.Split('\u0001').Length)
                                {
                                    System.Diagnostics.Debug.WriteLine("{0} Datenfelder erwartet ({1}) aber {2}({3}) vorgefunden.", UeberschriftEntschluesselnAg.Split(';').Length, UeberschriftEntschluesselnAg, z.Split('\u0001').Length, z);
                                    throw new ArgumentOutOfRangeException();
                                }
                            }
                            else
                            {
                                if (UeberschriftEntschluesselnAg.Split(';').Length != z.Split('\u0001').Length)
                                {
                                    System.Diagnostics.Debug.WriteLine("{0} Datenfelder erwartet ({1}) aber {2}({3}) vorgefunden.", UeberschriftEntschluesselnAg.Split(';').Length, UeberschriftEntschluesselnAg, z.Split('\u0001').Length, z);
                                    throw new ArgumentOutOfRangeException();
                                }
                            }

                            datenVerarbeitenForm.listEntschluesseln.AddItem(z);
                            break;
                    }

                }

                //In der Übertragen-Liste den FocusRect und/oder den Selektieren Status entsprechen der Prüfung setzen
                for (int indexUebertragen = 0; indexUebertragen < datenVerarbeitenForm.listUebertragen.ListCount; indexUebertragen++)
                {
                    foreach (GefundeneDatei gefundeneDatei in gefundeneDateien)
                    {
                        if (string.IsNullOrEmpty(gefundeneDatei.PruefFehler) && string.Compare(datenVerarbeitenForm.listUebertragen.GetDisplayText(indexUebertragen, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            datenVerarbeitenForm.listUebertragen.SetSelected(indexUebertragen, true);
                        }
                    }
                }

                //In der Entschlüsseln-Liste den FocusRect und/oder den Selektieren Status entsprechen der Prüfung setzen
                for (int indexEntschluesseln = 0; indexEntschluesseln < datenVerarbeitenForm.listEntschluesseln.ListCount; indexEntschluesseln++)
                {
                    foreach (GefundeneDatei gefundeneDatei in gefundeneDateien)
                    {
                        if (string.IsNullOrEmpty(gefundeneDatei.PruefFehler) && string.Compare(datenVerarbeitenForm.listEntschluesseln.GetDisplayText(indexEntschluesseln, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            datenVerarbeitenForm.listEntschluesseln.SetSelected(indexEntschluesseln, true);
                        }
                    }
                }

                // An empty list and its command button are disabled, so the user cannot start a
                // transfer or decryption with nothing in it.
                datenVerarbeitenForm.listUebertragen.Enabled = datenVerarbeitenForm.listUebertragen.ListCount > 0;
                datenVerarbeitenForm.cmdUebertragen.Enabled = datenVerarbeitenForm.listUebertragen.ListCount > 0;

                datenVerarbeitenForm.listEntschluesseln.Enabled = datenVerarbeitenForm.listEntschluesseln.ListCount > 0;
                datenVerarbeitenForm.cmdEntschluesseln.Enabled = datenVerarbeitenForm.listEntschluesseln.ListCount > 0;

                // Focus goes to the transfer tab when it has rows, and to the decrypt tab only
                // when the transfer list is empty.
                if (datenVerarbeitenForm.listUebertragen.Enabled)
                {
                    datenVerarbeitenForm.tabUebertragen.Select();
                    datenVerarbeitenForm.listUebertragen.Select();
                }
                else if (datenVerarbeitenForm.listEntschluesseln.Enabled)
                {
                    datenVerarbeitenForm.tabEntschluesseln.Select();
                    datenVerarbeitenForm.listEntschluesseln.Select();
                }

                return true;
            }
            catch (Exception ex)
            {
                // The exception text appears both in the log and in the message box, so a
                // field-count mismatch is visible to the user as well.
                FunktionenCore.ProgrammLogger.Warn(string.Format(StringHelper.FormatProvider, "Die Formularliste kann nicht gefüllt werden! {0}", ex.Message));
                string message = string.Format(StringHelper.FormatProvider, "Die Daten können nicht verarbeitet werden!{0}{0}{1}", Environment.NewLine, string.Format(StringHelper.FormatProvider, "Die Formularliste kann nicht gefüllt werden! {0}", ex.Message));
                MsgBox.Show(Hauptformular, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Daten verarbeiten", message);
                return false;
            }
        }

        /// <summary>
        /// Sets up the column titles, separators and widths of both lists for the AG variant. It
        /// must run before any AddItem call so that row strings split into these columns. The
        /// column indices used here (0–7 for transfer, 0–6 for decrypt) match the field counts that
        /// FuelleDatenVerarbeiten builds.
        /// </summary>
        static private void SetzeHeaderVerarbeitenAg(DatenVerarbeitenForm datenVerarbeitenForm)
        {
            datenVerarbeitenForm.listUebertragen.AddItemTitles(UeberschriftUebertragenAg);
            datenVerarbeitenForm.listUebertragen.AddItemSeparator = '\u0001';
            datenVerarbeitenForm.listUebertragen.SpringMode = true;
            // Column moves are turned off because every setting below addresses columns by fixed
            // index.
            datenVerarbeitenForm.listUebertragen.Splits[0].AllowColMove = false;
            foreach (C1DisplayColumn displayColumn in datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns)
            {
                displayColumn.Style.Trimming = StringTrimming.EllipsisCharacter;
                displayColumn.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
                displayColumn.HeadingStyle.WrapText = false;
            }

            datenVerarbeitenForm.listUebertragen.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;
            // Adds 3 pixels to the font height for the row height.
            datenVerarbeitenForm.listUebertragen.ItemHeight = datenVerarbeitenForm.Font.Height + 3;

            // Column 0 carries the Guid used for preselection; it stays in the row data but is
            // hidden and takes no width.
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[0].Visible = false;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[0].Width = 0;

            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[1].Width = 80;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].Width = 80;

            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Style.Trimming = StringTrimming.EllipsisCharacter;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Style.HorizontalAlignment = AlignHorzEnum.Center;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Width = 110;

            // Columns 4 to 6 start at width zero so they add nothing to the sum below; they
            // receive the remaining width afterwards. FetchStyle lets their cell styles be
            // supplied at display time.
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].Width = 0;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].FetchStyle = true;

            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].Width = 0;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].FetchStyle = true;

            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].Width = 0;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].FetchStyle = true;

            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].Width = 80;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].Style.HorizontalAlignment = AlignHorzEnum.Center;

            //Die restliche Breite der Spalten 4,5 und 6 zuweisen
            int restbreite = datenVerarbeitenForm.listUebertragen.Width - 25;
            for (int index = 0; index < datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns.Count; index++)
            {
                restbreite -= datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[index].Width;
            }

            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].Width = restbreite / 3;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].Width = restbreite / 3;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].Width = restbreite / 3;

            // The minimum width keeps the shared columns readable when the remaining width is
            // small or negative.
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].MinWidth = 100;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].MinWidth = 100;
            datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].MinWidth = 100;

            // The decrypt list follows the same setup pattern with seven columns, the Guid again
            // hidden in column 0.
            datenVerarbeitenForm.listEntschluesseln.AddItemTitles(UeberschriftEntschluesselnAg);
            datenVerarbeitenForm.listEntschluesseln.AddItemSeparator = '\u0001';
            datenVerarbeitenForm.listEntschluesseln.SpringMode = true;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].AllowColMove = false;
            foreach (C1DisplayColumn displayColumn in datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns)
            {
                displayColumn.Style.Trimming = StringTrimming.EllipsisCharacter;
                displayColumn.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
                displayColumn.HeadingStyle.WrapText = false;
            }

            datenVerarbeitenForm.listEntschluesseln.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;
            datenVerarbeitenForm.listEntschluesseln.ItemHeight = datenVerarbeitenForm.Font.Height + 3;

            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[0].Visible = false;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[0].Width = 0;

            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[1].Width = 80;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[2].Width = 80;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[3].Width = 100;

            // Columns 4 and 5 start at zero for the same reason and then share the remaining
            // width.
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].Width = 0;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].FetchStyle = true;

            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].Width = 0;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].FetchStyle = true;

            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[6].Width = 80;

            //Die restliche Breite der Spalten 4 und 5 zuweisen
            restbreite = datenVerarbeitenForm.listEntschluesseln.Width - 25;
            for (int index = 0; index < datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns.Count; index++)
            {
                restbreite -= datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[index].Width;
            }

            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].Width = restbreite / 2;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].Width = restbreite / 2;

            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].MinWidth = 100;
            datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].MinWidth = 100;
        }
    }

}
