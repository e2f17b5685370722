/*
 * Opens the short protocol view in the main window and loads its entries. Anzeigen creates a new
 * form and shows the ribbon tab. It then builds a Protokoll reader for the active certificate's
 * directory, with entry limits taken from the configuration, reads all entries and resets the date
 * and error filter controls. Finally it calls SetzeKurzprotokoll, which sets the variant's
 * headers, sorts the entries, fills the list, wires the events and restores the cursor. The form
 * is placed in the main panel only after all of that is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.C1Command;
using C1.C1Ribbon;
using C1.C1SuperTooltip;
using C1.C1Zip;
using C1.Util.Licensing;
using C1.Win.C1Command;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using C1.Win.C1List;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Crypt.CertMgmt;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.eXTraCore;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Http;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.Kommunikation;
using SOLRATIA.dakota.Mapi;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Proxy;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.RegHelper;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.Ftp;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.UebertragungCore;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.VerzeichnisAusgabe;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using SOLRATIA.StammdatenServer.Core;
using NLog;
using SOLRATIA.dakota.Base64;
using SOLRATIA.dakota.StringHelper;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        public partial class KurzProtokoll
        {
            /// <summary>
            /// Replaced by a new reader on every Anzeigen call; the entry list holds what that
            /// reader returned on its last read.
            /// </summary>
            private Protokoll _protokoll;
            private List<Protokoll.ProtokollEintrag> _protokollEintraege;

            /// <summary>
            /// Semicolon-separated captions for the AG variant, 16 in all. Each status caption is
            /// followed by its own Info caption, and the list adds Kasse, Dateifolgenummer,
            /// Verarbeitungsbestätigung and Löschauftrag columns.
            /// </summary>
            private const string UeberschriftProtokollAg = "Id;Datei;Kasse;Dateifolgenummer;Prüfen;PruefenInfo;Ver-/Entschlüsseln;" +
                                                           "VerEntschluesselnInfo;Übertragen/Empfangen;UebertragenEmpfangenInfo;" +
                                                           "Versandart;Verarbeitungsbestätigung;VerarbeitungsbestaetigungInfo;Löschauftrag;LoeschauftragInfo;EmpfaengerNutzer";

            /// <summary>
            /// Captions for the other variant, 12 in all, with Absender and Empfänger in place of
            /// Kasse and Dateifolgenummer and without the confirmation and deletion columns.
            /// </summary>
            private const string UeberschriftProtokollLe = "Id;Datei;Absender;Empfänger;Prüfen;PruefenInfo;Ver-/Entschlüsseln;" +
                                                           "VerEntschluesselnInfo;Übertragen/Empfangen;UebertragenEmpfangenInfo;" +
                                                           "Versandart;EmpfaengerNutzer";

            private SOLRATIA.dakota.Formulare.KurzprotokollForm KurzprotokollFormular { get; set; }

            /// <summary>
            /// Reset to false on every Anzeigen call, together with the pressed state of the filter
            /// button.
            /// </summary>
            private bool DatenFiltern { get; set; }

            /// <summary>
            /// True only while Anzeigen resets the filter controls in code, so that anything
            /// reading it can tell those changes apart from user input.
            /// </summary>
            private bool IgnoriereFilterEreignisse { get; set; }

            private Protokoll.ProtokollEintrag.SortierReihenFolgeEnum SortierReihenFolge { get; set; }

            private int SortierSpalte { get; set; }


            #region KurzProtokoll

            public void Anzeigen()
            {
                // The wait cursor is set on both the application and the main form here, and is
                // only reset at the end of SetzeKurzprotokoll.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                Hauptformular.Cursor = Cursors.WaitCursor;
                KurzprotokollFormular = new KurzprotokollForm();
                ((RibbonItem)Hauptformular.ribbonKurzProtoBeenden).Visible = FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.KurzProtokollAnzeigen;
                ((RibbonItem)Hauptformular.ribbonKurzProtoBeenden).Group.Visible = FunktionenCore.ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunctionEnum.KurzProtokollAnzeigen;

                Hauptformular.ribTabKurzProtokoll.Visible = true;
                Hauptformular.SelectTab(Hauptformular.ribTabKurzProtokoll);
                var zertPath = FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis;
                // A fresh reader is built on every call, so any change to the limit options or the
                // active certificate takes effect the next time the view is opened.
                _protokoll = new Protokoll(zertPath)
                {
                    ProtokolleintraegeBegrenzen = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollBegrenzen,
                    MaximaleAnzahlProtokolleintraege = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollMaximaleAnzahl,
                    RestAnzahlProtokolleintraege = FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.KurzprotokollRestAnzahl
                };

                // The previous list is emptied before the reference is replaced with the newly
                // read entries.
                _protokollEintraege?.Clear();
                string fehlermeldung;
                _protokollEintraege = _protokoll.AlleProtokolleintraegeLesen(out fehlermeldung);
                // On a read error the user is warned and the list control is disabled, but the
                // method carries on, so the view still opens with whatever entries were returned.
                if (!string.IsNullOrEmpty(fehlermeldung))
                {
                    MsgBox.Show(KurzprotokollFormular, "Das Kurzprotokoll kann nicht gelesen werden!" +
                                                           Environment.NewLine + fehlermeldung,
                        FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Kurzprotokoll lesen",
                        fehlermeldung);
                    KurzprotokollFormular.listProtokoll.Enabled = false;
                }

                // Both date fields are cleared and marked null, and the error-only checkbox is
                // unchecked, so every opening starts unfiltered.
                DatenFiltern = false;
                IgnoriereFilterEreignisse = true;
                Hauptformular.KurzProtoFiltern.Pressed = false;
                Hauptformular.vonDatum.Text = string.Empty;
                Hauptformular.vonDatum.ValueIsNull = true;
                Hauptformular.bisDatum.Text = string.Empty;
                Hauptformular.bisDatum.ValueIsNull = true;
                Hauptformular.chkNurFehlerhafteAnzeigen.Checked = false;
                IgnoriereFilterEreignisse = false;

                // This must run after the entries are read, because it sorts them and fills the
                // list from them.
                SetzeKurzprotokoll();
                SetzeFormularInHauptPanel(KurzprotokollFormular);
            }

            /// <summary>
            /// Sets the headers first, then the sort state, then sorts, fills the list and wires
            /// the events, in that order.
            /// </summary>
            private void SetzeKurzprotokoll()
            {
                FuelleAnnahmeStellenInKurzprotokoll();

                if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.AGSF)
                    SetzeHeaderKurzprotokollAg();
                else
                    SetzeHeaderKurzprotokollLe();

                KurzprotokollFormular.Select();

                // The default is descending on column 4, and both variants use the same column
                // value.
                SortierReihenFolge = Protokoll.ProtokollEintrag.SortierReihenFolgeEnum.Absteigend;
                if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVarianteEnum.AGSF)
                    SortierSpalte = 4;
                else
                    SortierSpalte = 4;

                // Sorting happens before the list is filled, so the first display already shows
                // the sorted order.
                SortiereProtokoll(FunktionenCore.ProgrammArgumente.DakotaVariante, SortierSpalte, SortierReihenFolge);

                FuelleKurzprotokollListe();

                SetzeEreignisse();

                // Restores the cursor set to waiting at the start of Anzeigen.
                Hauptformular.Cursor = Cursors.Default;
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                KurzprotokollFormular.listProtokoll.Select();
            }
            #endregion
        }
    }
}
