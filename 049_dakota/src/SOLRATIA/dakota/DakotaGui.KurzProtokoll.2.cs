/*
 * Builds and fills the short-protocol list of the main window from the loaded protocol entries and
 * keeps the related buttons, menu items and filter controls in step with the list. One of two
 * header setups lays out the columns: one for the MP variant (the AG titles) and one for the other
 * variant (the LE titles). The column is addressed by its position in SpaltenKurzprotokollAgEnum.
 * FuelleKurzprotokollListe then runs each entry through the date, receiving-office and error
 * filters in EintragGefiltert, joins the shown fields into one row per entry and ends with
 * EnableControls. The header must be set before filling, because each row is checked against the
 * matching title count.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Zertifizierung;
using SOLRATIA.fit.dakota.mitVS2010Compilieren;

namespace SOLRATIA.dakota
{
    public partial class DakotaGui
    {
        /// <summary>
        /// Darstellung des Protokolls als Kurzprotokoll
        /// </summary>
        //----------------------------------------------------------------------------------------
        public partial class KurzProtokoll
        {
            #region Private Methods 

            //----------------------------------------------------------------------------------------
            private void SetzeHeaderKurzprotokollAg()
            {
                // Sets up the list for the MP variant. The titles define the column count, and
                // every later statement addresses a column by its position in
                // SpaltenKurzprotokollAgEnum, so the titles must be in the enum's order.
                KurzprotokollFormular.listProtokoll.AddItemTitles(UeberschriftProtokollAg);
                // Lets the columns stretch with the list width, and raises row style events so
                // that colouring can be applied per row.
                KurzprotokollFormular.listProtokoll.SpringMode = true;
                KurzprotokollFormular.listProtokoll.FetchRowStyles = true;
                // Column moving is switched off because all code here finds a column by its fixed
                // index; a moved column would get the wrong width, visibility and data.
                KurzprotokollFormular.listProtokoll.Splits[0].AllowColMove = false;
                // Long cell and heading texts are cut with an ellipsis instead of wrapping, so
                // every row keeps the single-line height set below.
                foreach (C1.Win.C1List.C1DisplayColumn c in KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns)
                {
                    c.Style.Trimming = StringTrimming.EllipsisCharacter;
                    c.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
                    c.HeadingStyle.WrapText = false;
                }
                KurzprotokollFormular.listProtokoll.Splits[0].Style.VerticalAlignment = C1.Win.C1List.AlignVertEnum.Center;
                // Three pixels of padding on top of the form's font height give each one-line row
                // a little room above and below the centred text.
                KurzprotokollFormular.listProtokoll.ItemHeight = KurzprotokollFormular.Font.Height + 3;
                // The Id column carries the entry's Guid, which is needed to identify a row but is
                // not meant to be read, so it is hidden and takes no width.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Id].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Id].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Datei].Width = 80;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Kassenart].Width = 60;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Dateifolgenummer].HeadingStyle.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Center;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Dateifolgenummer].Style.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Center;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Dateifolgenummer].Width = 60;
                // The three action columns start at width 0 so that the remaining-space
                // calculation below does not count them; they get their real width afterwards.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Pruefen].Width = 0;
                // FetchStyle asks for per-cell styling on the visible action columns. The hidden
                // Info column next to each one holds the result enum name for that action.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Pruefen].FetchStyle = true;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.PruefenInfo].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.PruefenInfo].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerEntschluesseln].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerEntschluesseln].FetchStyle = true;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerEntschluesselnInfo].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerEntschluesselnInfo].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.UebertragenEmpfangen].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.UebertragenEmpfangen].FetchStyle = true;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.UebertragenEmpfangenInfo].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.UebertragenEmpfangenInfo].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Uebertragungsart].Width = 80;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Uebertragungsart].HeadingStyle.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Center;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Uebertragungsart].Style.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Center;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Verarbeitungsbestaetigung].Width = 80;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Verarbeitungsbestaetigung].FetchStyle = true;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerarbeitungsbestaetigungInfo].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerarbeitungsbestaetigungInfo].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Loeschauftrag].Width = 80;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Loeschauftrag].FetchStyle = true;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.LoeschauftragInfo].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.LoeschauftragInfo].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.EmpfaengerNutzer].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.EmpfaengerNutzer].Visible = false;

                // Space left for the three action columns is the list width minus 25 pixels (kept
                // free for the scrollbar and border) minus the sum of all column widths set so
                // far. Example: a 905 pixel list minus 25 minus 440 (80 + 60 + 60 + 80 + 80 + 80)
                // leaves 440.
                Int32 ListBreite = KurzprotokollFormular.listProtokoll.Width - 25;
                for (Int32 i = 0; i < KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns.Count; i++)
                {
                    ListBreite -= KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[i].Width;
                }
                // Integer division shares the remaining space equally; with 440 left, each of the
                // three columns gets 146 and the remainder of 2 pixels stays unused.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Pruefen].Width = ListBreite / 3;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerEntschluesseln].Width = ListBreite / 3;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.UebertragenEmpfangen].Width = ListBreite / 3;
                // The minimum width of 100 is set only after the shares, so on a narrow list the
                // user cannot shrink these columns below 100 when resizing.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Pruefen].MinWidth = 100;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerEntschluesseln].MinWidth = 100;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.UebertragenEmpfangen].MinWidth = 100;
            }

            //----------------------------------------------------------------------------------------
            private void SetzeHeaderKurzprotokollLe()
            {
                // Sets up the list for the non-MP variant with the LE titles but reuses the AG
                // enum positions. The LE row built in FuelleKurzprotokollListe has 12 fields, so
                // position 2 holds the sender name, position 3 the receiver name, and position 11
                // the EmpfaengerNutzer value.
                KurzprotokollFormular.listProtokoll.AddItemTitles(UeberschriftProtokollLe);
                KurzprotokollFormular.listProtokoll.SpringMode = true;
                KurzprotokollFormular.listProtokoll.FetchRowStyles = true;
                KurzprotokollFormular.listProtokoll.Splits[0].AllowColMove = false;
                foreach (C1.Win.C1List.C1DisplayColumn c in KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns)
                {
                    c.Style.Trimming = StringTrimming.EllipsisCharacter;
                    c.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
                    c.HeadingStyle.WrapText = false;
                }
                KurzprotokollFormular.listProtokoll.Splits[0].Style.VerticalAlignment = C1.Win.C1List.AlignVertEnum.Center;
                KurzprotokollFormular.listProtokoll.ItemHeight = KurzprotokollFormular.Font.Height + 3;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Id].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Id].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Datei].Width = 80;
                // Positions 2 and 3 carry sender and receiver names in this layout, which are
                // wider than the MP cash-fund and sequence-number fields; that is why they get 120
                // here instead of 60.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Kassenart].Width = 120;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Dateifolgenummer].Width = 120;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Pruefen].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Pruefen].FetchStyle = true;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.PruefenInfo].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.PruefenInfo].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerEntschluesseln].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerEntschluesseln].FetchStyle = true;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerEntschluesselnInfo].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerEntschluesselnInfo].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.UebertragenEmpfangen].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.UebertragenEmpfangen].FetchStyle = true;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.UebertragenEmpfangenInfo].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.UebertragenEmpfangenInfo].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Uebertragungsart].Width = 80;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Uebertragungsart].HeadingStyle.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Center;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Uebertragungsart].Style.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Center;
                // In the LE row, position 11 holds the EmpfaengerNutzer value, so hiding this
                // column hides that field.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Verarbeitungsbestaetigung].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Verarbeitungsbestaetigung].Visible = false;

                // Same sharing as in the AG setup, with fixed widths 80 + 120 + 120 + 80 = 400.
                // For example, a 905 pixel list leaves 905 - 25 - 400 = 480, and each action
                // column gets 160.
                Int32 ListBreite = KurzprotokollFormular.listProtokoll.Width - 25;
                for (Int32 i = 0; i < KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns.Count; i++)
                {
                    ListBreite -= KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[i].Width;
                }
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Pruefen].Width = ListBreite / 3;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerEntschluesseln].Width = ListBreite / 3;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.UebertragenEmpfangen].Width = ListBreite / 3;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.Pruefen].MinWidth = 100;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.VerEntschluesseln].MinWidth = 100;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[(Int32)SpaltenKurzprotokollAgEnum.UebertragenEmpfangen].MinWidth = 100;
            }

            //-----------------------------------------------------------------------------
            private void FuelleKurzprotokollListe()
            {
                // The wait cursor covers the whole fill. Each return path resets it to the default
                // cursor after EnableControls.
                Hauptformular.Cursor = Cursors.WaitCursor;
                KurzprotokollFormular.listProtokoll.ClearItems();

                // The list is only usable when entries exist. EnableControls later sets this
                // again, based on the number of rows actually added.
                KurzprotokollFormular.listProtokoll.Enabled = _protokollEintraege != null && _protokollEintraege.Count > 0;

                // Fields in a row are joined with the control character U+0001 instead of a
                // semicolon. That way, file names or error texts that contain ';' are not split
                // into extra columns.
                KurzprotokollFormular.listProtokoll.AddItemSeparator = '\u0001';
                // With no entries, the list stays empty. EnableControls still runs, so the status
                // text shows zero and the buttons and filter controls are switched off.
                if (_protokollEintraege == null || _protokollEintraege.Count == 0)
                {
                    EnableControls();
                    Hauptformular.Cursor = Cursors.Default;
                    return;
                }

                // Counts the rows actually added, so that the loop can stop once the list holds
                // 1000 rows.
                Int32 li = 0;
                // The program variant chooses the row layout: MP rows have cash-fund and
                // sequence-number fields plus the processing-confirmation and delete-order fields;
                // other rows have sender and receiver names instead.
                DakotaVarianteEnum dv = FunktionenCore.ProgrammArgumente.DakotaVariante;

                foreach (var protokollEintrag in _protokollEintraege)
                {
                    String zeile;

                    // Entries of the two XML file types are never added to the list. Only their
                    // Gefiltert flag is set: it stays false when the check result is JA and
                    // becomes true for any other result.
                    if(protokollEintrag.DateiTyp == DateiTypEnum.eAG_XML || protokollEintrag.DateiTyp == DateiTypEnum.eAK_XML)
                    {
                        protokollEintrag.Gefiltert = false;
                        Protokoll.AktionErfolgreichEnum ae;
                        string et;
                        Protokoll.ProtokollEintrag.PruefZeitpunkt(protokollEintrag, out ae, out et);
                        if (ae != Protokoll.AktionErfolgreichEnum.JA)
                        {
                            protokollEintrag.Gefiltert = true;
                        }
                    }
                    else if (!EintragGefiltert(protokollEintrag))
                    {
                        li++;
                        // The Guid goes first because it fills the hidden Id column, which lets a
                        // row be traced back to its protocol entry.
                        zeile = protokollEintrag.Guid;
                        zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', Protokoll.ProtokollEintrag.DateinamenWert(protokollEintrag));

                        // MP rows show cash fund and file sequence number at positions 2 and 3.
                        if (dv == DakotaVarianteEnum.MP)
                        {
                            zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', Protokoll.ProtokollEintrag.KassenartWert(protokollEintrag));
                            zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', Protokoll.ProtokollEintrag.DateifolgeNummerWert(protokollEintrag));
                        }
                        else
                        {
                            // Non-MP rows show sender and receiver at positions 2 and 3. Each ID
                            // is turned into an institution name where the configuration knows
                            // one.
                            zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', ErmittleNameDesAbsendersOderEmpfaengers(Protokoll.ProtokollEintrag.AbsenderWert(protokollEintrag))); 
                            zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', ErmittleNameDesAbsendersOderEmpfaengers(Protokoll.ProtokollEintrag.EmpfaengerWert(protokollEintrag))); 
                        }
                        // Each action adds a pair of fields: the visible text (time or error
                        // message) and, in the hidden Info column, the name of the action's result
                        // enum.
                        zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', Protokoll.ProtokollEintrag.PruefZeitpunktOderFehlermeldung(protokollEintrag));
                        zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', FuelleProtokollPruefenInfo(protokollEintrag));
                        zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', Protokoll.ProtokollEintrag.VerEntschluesselnZeitpunktOderFehlermeldung(protokollEintrag));
                        zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', FuelleProtokollVerEntschluesselnInfo(protokollEintrag));
                        zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', Protokoll.ProtokollEintrag.UebertragenZeitpunktOderFehlermeldung(protokollEintrag));
                        zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', FuelleProtokollUebertragenInfo(protokollEintrag));
                        zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', Protokoll.ProtokollEintrag.UebertragungsArtWert(protokollEintrag));

                        if (dv == DakotaVarianteEnum.MP)
                        {
                            zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', Protokoll.ProtokollEintrag.VerarbeitungsBestaetigungOderFehlermeldung(protokollEintrag));
                            zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', FuelleProtokollVerarbeitungsbestaetigungInfo(protokollEintrag));
                            zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', Protokoll.ProtokollEintrag.LoeschAuftragZeitpunktOderFehlermeldung(protokollEintrag));
                            zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', FuelleProtokollLoeschauftragInfo(protokollEintrag));
                        }
                        // The EmpfaengerNutzer field is always last, giving 16 fields for MP rows
                        // and 12 for others.
                        zeile += String.Format(StringHelper.FormatProvider, "{0}{1}", '\u0001', FuelleProtokollEmpfaengerNutzer(protokollEintrag));

                        if (dv == DakotaVarianteEnum.MP)
                        {
                            // The row must have exactly as many fields as the active title string
                            // has ';'-separated titles. Otherwise, the values would land under the
                            // wrong headings, so the fill stops with an
                            // ArgumentOutOfRangeException.
                            if(UeberschriftProtokollAg.Split(';').Length != zeile.Split('\u0001').Length)
                                throw new ArgumentOutOfRangeException();
                        }else if(UeberschriftProtokollLe.Split(';').Length != zeile.Split('\u0001').Length)
                        {
                            throw new ArgumentOutOfRangeException();
                        }

                        KurzprotokollFormular.listProtokoll.AddItem(zeile);

                        // li is incremented before this test, so the loop ends right after the
                        // 1000th row has been added; further entries are not shown.
                        if (li > 999)
                            break;
                    }
                }

                // Reached after the loop, whether it ran to the end or stopped at the row limit,
                // so the status text and control states match the rows in the list.
                EnableControls();
                Hauptformular.Cursor = Cursors.Default;
            }

            //-----------------------------------------------------------------------------
            /// <summary>
            /// holt den Namen des Absenders
            /// </summary>
            //-----------------------------------------------------------------------------
            private string ErmittleNameDesAbsendersOderEmpfaengers(String id)
            {
                // Registered certificates are searched first, then receiving offices. The first
                // case-insensitive ID match wins, so a certificate with the same ID hides a
                // receiving office.
                if (FunktionenCore.KonfigurationGesamt.Zertifikate != null && FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe != null)
                    foreach (var zf in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                    {
                        // A match without an institution name falls back to the ID itself. For
                        // example, a certificate whose ID matches but whose Institution is empty
                        // yields the ID.
                        if(string.Compare(id, zf.ZertifizierungsAntrag.Id, StringComparison.OrdinalIgnoreCase) == 0)
                            return !String.IsNullOrEmpty(zf.ZertifizierungsAntrag.Institution) ? zf.ZertifizierungsAntrag.Institution : id;
                    }
                if (FunktionenCore.KonfigurationGesamt.Annahmestellen != null && FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe != null)
                    foreach (var zf in FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe)
                    {
                        if(string.Compare(id, zf.Id, StringComparison.OrdinalIgnoreCase) == 0)
                            return !String.IsNullOrEmpty(zf.Institution) ? zf.Institution : id;
                    }
                // If neither list knows the ID, or neither list is set, the raw ID is shown.
                return id;
            }
            //-----------------------------------------------------------------------------
            /// <summary>
            /// Filtert ggf. die entsprechenden Dateien.
            /// </summary>
            /// <param name="protokollEintrag">Protokolleintrag.</param>
            /// <returns>
            ///   <c>true</c> wenn Eintrag gefiltert wurde; andernfalls <c>false</c>.</returns>
            //-----------------------------------------------------------------------------
            private Boolean EintragGefiltert(Protokoll.ProtokollEintrag protokollEintrag)
            {
                // The flag is reset first, so an entry filtered out on an earlier run is shown
                // again when filtering is off or the entry now passes.
                protokollEintrag.Gefiltert = false;
                # region DatenFiltern

                if (DatenFiltern)
                {
                    // DateTime.MinValue stands for "no date chosen", and "*" for "all receiving
                    // offices"; both switch the matching test off.
                    DateTime vonDatum = DateTime.MinValue;
                    DateTime bisDatum = DateTime.MinValue;
                    var annahmeStelle = "*";

                    if (!Hauptformular.vonDatum.ValueIsNull)
                        vonDatum = Hauptformular.vonDatum.Value;

                    if (!Hauptformular.bisDatum.ValueIsNull)
                        bisDatum = Hauptformular.bisDatum.Value;

                    // The first combo box item is the "all" choice and keeps "*". Any other item
                    // supplies the office ID stored in its Tag.
                    if (Hauptformular.cboAnnahmeStellen.SelectedIndex != 0)
                    {
                        annahmeStelle = Hauptformular.cboAnnahmeStellen.Items[Hauptformular.cboAnnahmeStellen.SelectedIndex].Tag.ToString();
                    }

                    // A reversed range is swapped only when both dates are set. For example, from
                    // 10 March to 5 March becomes 5 March to 10 March; an entry of 12 March is
                    // then after the end date and is filtered out.
                    if (vonDatum > bisDatum && vonDatum != DateTime.MinValue && bisDatum != DateTime.MinValue)
                    {
                        var tmpDatetime = vonDatum;
                        vonDatum = bisDatum;
                        bisDatum = tmpDatetime;
                    }

                    // Entries without their own time take the time of their first action. If there
                    // are no actions either, no date test applies and the entry passes the date
                    // filter.
                    DateTime? zeitpunkt = protokollEintrag.Zeitpunkt;
                    if (!zeitpunkt.HasValue)
                    {
                        // z.B. bei Meldeprotokollen
                        if (protokollEintrag.AktionsListe?.Count > 0)
                            zeitpunkt = protokollEintrag.AktionsListe[0].Zeitpunkt;
                    }

                    var eDatum = false;
                    // Only the calendar day is compared, so both boundary days count in full: an
                    // entry at 23:59 on the end date is still shown.
                    if (zeitpunkt.HasValue && vonDatum != DateTime.MinValue)
                        eDatum = zeitpunkt.Value.Date < vonDatum.Date;

                    var sDatum = false;
                    if (zeitpunkt.HasValue && bisDatum != DateTime.MinValue)
                        sDatum = zeitpunkt.Value.Date > bisDatum.Date;

                    var eAnnahmestelle = false;
                    // Compares against the EmpfaengerNutzer of the entry, ignoring case. An entry
                    // with no EmpfaengerNutzer fails any specific office choice.
                    if (String.Compare(annahmeStelle, "*", StringComparison.OrdinalIgnoreCase) != 0)
                        eAnnahmestelle = String.Compare(annahmeStelle, protokollEintrag.EmpfaengerNutzer, StringComparison.OrdinalIgnoreCase) != 0;

                    var eFehlerhafteAnzeigen = false;
                    // With "only faulty" ticked, every entry that IstFehlerHafterEintrag does not
                    // judge faulty is filtered out.
                    if (Hauptformular.chkNurFehlerhafteAnzeigen.Checked)
                        eFehlerhafteAnzeigen = !IstFehlerHafterEintrag(protokollEintrag);

                    // Any single failing criterion is enough to filter the entry out; the result
                    // is stored on the entry as well as returned.
                    protokollEintrag.Gefiltert = eDatum || sDatum || eFehlerhafteAnzeigen || eAnnahmestelle;
                    return protokollEintrag.Gefiltert;
                }
                # endregion

                // With filtering switched off, no entry is filtered, and the flag keeps the false
                // set at the start.
                return false;
            }

            /// <summary>
            /// Runs the same check-time evaluation as the visible column but discards the text.
            /// Only the result enum name is returned for the hidden Info column. The following Info
            /// helpers work the same way for their own action.
            /// </summary>
            private static String FuelleProtokollPruefenInfo(Protokoll.ProtokollEintrag protokollEintrag)
            {
                Protokoll.AktionErfolgreichEnum aktionErfolgreich;
                string protokollText;

                Protokoll.ProtokollEintrag.PruefZeitpunkt(protokollEintrag, out aktionErfolgreich, out protokollText);

                return aktionErfolgreich.ToString();
            }

            private static String FuelleProtokollVerEntschluesselnInfo(Protokoll.ProtokollEintrag protokollEintrag)
            {
                Protokoll.AktionErfolgreichEnum aktionErfolgreich;
                string protokollText;

                Protokoll.ProtokollEintrag.VerEntschluesselnZeitpunkt(protokollEintrag, out aktionErfolgreich, out protokollText);

                return aktionErfolgreich.ToString();
            }

            private static String FuelleProtokollUebertragenInfo(Protokoll.ProtokollEintrag protokollEintrag)
            {
                Protokoll.AktionErfolgreichEnum aktionErfolgreich;
                string protokollText;

                Protokoll.ProtokollEintrag.UebertragenZeitpunkt(protokollEintrag, out aktionErfolgreich, out protokollText);

                return aktionErfolgreich.ToString();
            }

            private static String FuelleProtokollVerarbeitungsbestaetigungInfo(Protokoll.ProtokollEintrag protokollEintrag)
            {
                Protokoll.AktionErfolgreichEnum aktionErfolgreich;
                string protokollText;

                Protokoll.ProtokollEintrag.VerarbeitungsBestaetigungZeitpunkt(protokollEintrag, out aktionErfolgreich, out protokollText);

                return aktionErfolgreich.ToString();
            }

            private static String FuelleProtokollLoeschauftragInfo(Protokoll.ProtokollEintrag protokollEintrag)
            {
                Protokoll.AktionErfolgreichEnum aktionErfolgreich;
                string protokollText;

                Protokoll.ProtokollEintrag.LoeschAuftragZeitpunkt(protokollEintrag, out aktionErfolgreich, out protokollText);

                return aktionErfolgreich.ToString();
            }

            private static string FuelleProtokollEmpfaengerNutzer(Protokoll.ProtokollEintrag protokollEintrag)
            {
                // Entries without an EmpfaengerNutzer show "*", the same wildcard the
                // receiving-office filter uses for "all".
                return !string.IsNullOrEmpty(protokollEintrag.EmpfaengerNutzer) ? protokollEintrag.EmpfaengerNutzer : "*";
            }

            private void EnableControls()
            {
                // Builds the status text from the row count, with thousands grouping from the
                // format "#,0" (for example 1,000, separator per StringHelper.FormatProvider) and
                // singular or plural wording for exactly one row.
                Hauptformular.lblStatus.Text = String.Format(StringHelper.FormatProvider, "{0:#,0} {1}", KurzprotokollFormular.listProtokoll.ListCount, KurzprotokollFormular.listProtokoll.ListCount == 1 ? "Eintrag" : "Einträge");
                Hauptformular.lblStatus.Text += String.Format(StringHelper.FormatProvider, " von {0:#,0} {1}", KurzprotokollFormular.listProtokoll.ListCount, KurzprotokollFormular.listProtokoll.ListCount == 1 ? "Eintrag" : "Einträgen");

                // The list and the print actions depend on the rows actually shown. Deleting
                // marked entries needs at least one selected row, and details need exactly one.
                KurzprotokollFormular.listProtokoll.Enabled = KurzprotokollFormular.listProtokoll.ListCount > 0;

                Hauptformular.ribKurzProtoFehlerhafteLoeschen.Enabled = FehlerHafteEintraegeVorhanden();
                Hauptformular.ribKurzProtoMarkierteLoeschen.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
                Hauptformular.ribKurzProtoDrucken.Enabled = KurzprotokollFormular.listProtokoll.ListCount > 0;
                Hauptformular.ribKurzProtoDetails.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;

                // The filter controls depend on whether any protocol entries are loaded, not on
                // the rows shown. That way, a filter that hides every row can still be changed or
                // cleared.
                Hauptformular.vonDatum.Enabled = _protokollEintraege != null && _protokollEintraege.Count > 0;
                Hauptformular.bisDatum.Enabled = _protokollEintraege != null && _protokollEintraege.Count > 0;
                // The receiving-office choice is also switched off when the combo box has no
                // items, and its label follows the combo box state.
                Hauptformular.cboAnnahmeStellen.Enabled = _protokollEintraege != null && _protokollEintraege.Count > 0 && Hauptformular.cboAnnahmeStellen.Items.Count > 0;
                Hauptformular.lblAnnahmeStellen.Enabled = Hauptformular.cboAnnahmeStellen.Enabled;
                Hauptformular.chkNurFehlerhafteAnzeigen.Enabled = _protokollEintraege != null && _protokollEintraege.Count > 0;
                Hauptformular.KurzProtoFiltern.Enabled = _protokollEintraege != null && _protokollEintraege.Count > 0;

                Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
                Hauptformular.listeDruckenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.ListCount > 0;
                Hauptformular.detailsAnzeigenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;
            }

            #endregion
            #region  Enums 

            /// <summary>
            /// Column positions shared by both header setups and by the MP row layout; the member
            /// order must match the order of the titles and of the fields joined in
            /// FuelleKurzprotokollListe, because columns are addressed by the cast value.
            /// </summary>
            public enum SpaltenKurzprotokollAgEnum
            {
                Id,
                Datei,
                Kassenart,
                Dateifolgenummer,
                Pruefen,
                PruefenInfo,
                VerEntschluesseln,
                VerEntschluesselnInfo,
                UebertragenEmpfangen,
                UebertragenEmpfangenInfo,
                Uebertragungsart,
                Verarbeitungsbestaetigung,
                VerarbeitungsbestaetigungInfo,
                Loeschauftrag,
                LoeschauftragInfo,
                EmpfaengerNutzer
            }

            #endregion
        }
    }
}
