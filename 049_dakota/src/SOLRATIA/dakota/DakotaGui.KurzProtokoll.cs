/*
 * Builds and formats the short-protocol list on KurzprotokollFormular and keeps the main form's
 * controls in step with it. One of two header methods sets the column titles, widths, visibility
 * and alignment: the Ag layout or the Le layout. FuelleKurzprotokollListe then turns each entry of
 * protokollEintraege into one row of fields joined by '\x0001'. It skips Xml and Behaelter entries
 * and entries that EintragGefiltert rejects using the date, recipient and errors-only filters on
 * Hauptformular. The column indices used in the header methods must match the field order built
 * there, and the header must be the one for the current DakotaVariante. EnableControls runs at the
 * end of every fill and sets the status text, buttons, menu items and filter controls from the row
 * count and selection.
 */
using C1.Win.C1List;
using Solratia.dakota.ProgArg;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using static Solratia.dakota.Protokoll;

namespace Solratia.dakota
{
    public partial class DakotaGui
    {
        /// <summary>
        ///     Diese Klasse beinhaltet alle benötigten Methode um das Formular "Kurzprotokoll" anzuzeigen
        /// </summary>
        public partial class KurzProtokoll
        {
            /// <summary>
            ///     Setzt die Überschriften des Listen Protokolls
            /// </summary>
            private void SetzeHeaderKurzprotokollAg()
            {
                // The number of titles in UeberschriftProtokollAg must equal the number of fields
                // in each Ag row, because FuelleKurzprotokollListe throws when they differ.
                KurzprotokollFormular.listProtokoll.AddItemTitles(UeberschriftProtokollAg);
                // FetchRowStyles here and FetchStyle on single columns below let row and cell
                // styles be supplied at draw time instead of being fixed in advance.
                KurzprotokollFormular.listProtokoll.SpringMode = true;
                KurzprotokollFormular.listProtokoll.FetchRowStyles = true;
                // Column moving is turned off because every later access, here and in the row
                // layout, addresses columns by fixed index.
                KurzprotokollFormular.listProtokoll.Splits[0].AllowColMove = false;

                // Every cell and heading is cut with an ellipsis and headings never wrap, so the
                // narrow fixed widths below shorten text instead of growing the row height.
                foreach (C1DisplayColumn col in KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns)
                {
                    col.Style.Trimming = StringTrimming.EllipsisCharacter;
                    col.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
                    col.HeadingStyle.WrapText = false;
                }

                KurzprotokollFormular.listProtokoll.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;
                // Row height follows the form's font, with 3 pixels added.
                KurzprotokollFormular.listProtokoll.ItemHeight = KurzprotokollFormular.Font.Height + 3;

                // Column 0 receives the entry Guid, the first field of every row, and is hidden
                // with zero width.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[0].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[0].Width = 0;
                // Ag columns 1 to 3 hold the file name, Kassenart and Dateifolgenummer; the last
                // of these is centered.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[1].Width = 80;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[2].Width = 60;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[3].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[3].Style.HorizontalAlignment = AlignHorzEnum.Center;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[3].Width = 60;
                // Columns 4, 6 and 8 hold the time-or-error text for checking, en-/decryption and
                // transfer. They are set to 0 here so they add nothing to the width sum below, and
                // they get their real share afterwards.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[4].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[4].FetchStyle = true;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[5].Width = 0;
                // Columns 5, 7 and 9 receive the ActionResult text of the step shown to their left
                // and stay hidden.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[5].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[6].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[6].FetchStyle = true;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[7].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[7].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[8].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[8].FetchStyle = true;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[9].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[9].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[COL_GUELTIG_BIS].Width = 80;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[COL_GUELTIG_BIS].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[COL_GUELTIG_BIS].Style.HorizontalAlignment = AlignHorzEnum.Center;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[COL_SERIENNUMMER].Width = 80;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[COL_SERIENNUMMER].FetchStyle = true;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[COL_KEYBITLENGTH].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[COL_KEYBITLENGTH].Visible = false;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[13].Width = 80;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[13].FetchStyle = true;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[14].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[14].Visible = false;


                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[15].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[15].Visible = false;


                // The width left over is the list width minus 25 minus the sum of all current
                // column widths, with hidden columns and columns 4, 6 and 8 counting as 0. For
                // example, a list 700 wide with fixed columns summing to 375 leaves 700 - 25 - 375
                // = 300, so each of the three columns gets 100.
                int ausgleichsbreite = KurzprotokollFormular.listProtokoll.Width - 25;
                for (int i = 0; i < KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns.Count; i++)
                {
                    ausgleichsbreite = ausgleichsbreite - KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[i].Width;
                }

                // Integer division drops a remainder of up to 2 pixels.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[4].Width = ausgleichsbreite / 3;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[6].Width = ausgleichsbreite / 3;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[8].Width = ausgleichsbreite / 3;

                // A lower bound of 100 is set on the three shared columns after their widths have
                // been assigned.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[4].MinWidth = 100;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[6].MinWidth = 100;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[8].MinWidth = 100;
            }

            /// <summary>
            ///     Setzt die Überschriften des Listen Protokolls
            /// </summary>
            private void SetzeHeaderKurzprotokollLe()
            {
                // The Le layout uses UeberschriftProtokollLe, whose title count must equal the 12
                // fields of a Le row.
                KurzprotokollFormular.listProtokoll.AddItemTitles(UeberschriftProtokollLe);
                KurzprotokollFormular.listProtokoll.SpringMode = true;
                KurzprotokollFormular.listProtokoll.FetchRowStyles = true;
                KurzprotokollFormular.listProtokoll.Splits[0].AllowColMove = false;

                foreach (C1DisplayColumn col in KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns)
                {
                    col.Style.Trimming = StringTrimming.EllipsisCharacter;
                    col.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
                    col.HeadingStyle.WrapText = false;
                }

                KurzprotokollFormular.listProtokoll.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;
                KurzprotokollFormular.listProtokoll.ItemHeight = KurzprotokollFormular.Font.Height + 3;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[0].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[0].Width = 0;
                // In Le rows, columns 2 and 3 hold the resolved sender and recipient names and are
                // 120 wide each. Column 3 is not centered here, unlike in the Ag layout.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[1].Width = 80;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[2].Width = 120;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[3].Width = 120;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[4].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[4].FetchStyle = true;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[5].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[5].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[6].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[6].FetchStyle = true;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[7].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[7].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[8].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[8].FetchStyle = true;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[9].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[9].Visible = false;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[COL_GUELTIG_BIS].Width = 80;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[COL_GUELTIG_BIS].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[COL_GUELTIG_BIS].Style.HorizontalAlignment = AlignHorzEnum.Center;

                // The serial-number column is hidden in the Le layout, while the Ag layout shows
                // it 80 wide with fetched styles.
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[COL_SERIENNUMMER].Width = 0;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[COL_SERIENNUMMER].Visible = false;

                // The same leftover-width split as in the Ag layout: the list width minus 25 minus
                // all fixed widths, divided into thirds for columns 4, 6 and 8.
                int ausgleichsbreite = KurzprotokollFormular.listProtokoll.Width - 25;
                for (int i = 0; i < KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns.Count; i++)
                {
                    ausgleichsbreite = ausgleichsbreite - KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[i].Width;
                }

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[4].Width = ausgleichsbreite / 3;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[6].Width = ausgleichsbreite / 3;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[8].Width = ausgleichsbreite / 3;

                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[4].MinWidth = 100;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[6].MinWidth = 100;
                KurzprotokollFormular.listProtokoll.Splits[0].DisplayColumns[8].MinWidth = 100;
            }

            private void FuelleKurzprotokollListe()
            {
                Hauptformular.Cursor = Cursors.WaitCursor;
                // Old rows are removed first, and the list is enabled only when there are entries
                // at all. EnableControls later narrows this to the rows actually shown.
                KurzprotokollFormular.listProtokoll.ClearItems();
                KurzprotokollFormular.listProtokoll.Enabled = protokollEintraege != null && protokollEintraege.Count > 0;
                // A field value that itself contains \x0001 would split into extra columns and
                // trigger the column-count check below.
                KurzprotokollFormular.listProtokoll.AddItemSeparator = '\x0001'; // Trennzeichen zwischen den Spalten ist nun immer das Sonderzeichen \x0001

                // With no entries the controls are still updated, so the status and buttons
                // reflect the empty list before returning.
                if (protokollEintraege == null || protokollEintraege.Count == 0)
                {
                    EnableControls();
                    Hauptformular.Cursor = Cursors.Default;
                    return;
                }

                // The variant is read once and decides both the field set of each row and which
                // header the row is checked against.
                Variante.DakotaVariante variante = FunktionenCore.ProgrammArgumente.DakotaVariante;

                foreach (ProtokollEintrag protokollEintrag in protokollEintraege)
                {
                    // Xml and Behaelter entries never become rows. Their Gefiltert flag is true
                    // when the check did not succeed and false otherwise, and EintragGefiltert is
                    // not consulted for them.
                    if (protokollEintrag.DateiTyp == DakotaConstant.FileType.Xml || protokollEintrag.DateiTyp == DakotaConstant.FileType.Behaelter)
                    {
                        protokollEintrag.Gefiltert = false;
                        ActionResult pruefungsresultat;
                        string pruefsummenTest;
                        ProtokollEintrag.PruefZeitpunkt(protokollEintrag, out pruefungsresultat, out pruefsummenTest);
                        if (pruefungsresultat != ActionResult.Succeeded)
                        {
                            protokollEintrag.Gefiltert = true;
                        }

                        continue;
                    }
                    else if (EintragGefiltert(protokollEintrag))
                    {
                        // EintragGefiltert has already stored its result in the entry's Gefiltert
                        // flag before the entry is skipped here.
                        continue;
                    }

                    // Each row starts with the Guid, and every further field is appended with the
                    // separator in front of it, so the field count equals the separator count plus
                    // one.
                    string zeile = protokollEintrag.Guid;
                    zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', ProtokollEintrag.DateinamenWert(protokollEintrag));
                    // Ag rows carry Kassenart and Dateifolgenummer in columns 2 and 3. Le rows
                    // instead carry sender and recipient, each mapped to a display name by
                    // ErmittleNameDesAbsendersOderEmpfaengers.
                    if (variante == Variante.DakotaVariante.Ag)
                    {
                        zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', ProtokollEintrag.KassenartWert(protokollEintrag));
                        zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', ProtokollEintrag.DateifolgeNummerWert(protokollEintrag));
                    }
                    else
                    {
                        zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', ErmittleNameDesAbsendersOderEmpfaengers(ProtokollEintrag.AbsenderWert(protokollEintrag)));
                        zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', ErmittleNameDesAbsendersOderEmpfaengers(ProtokollEintrag.EmpfaengerWert(protokollEintrag)));
                    }
                    // Checking, en-/decryption and transfer each add two fields: the visible time
                    // or error message, then the ActionResult text that goes into the hidden
                    // column next to it.
                    zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', ProtokollEintrag.PruefZeitpunktOderFehlermeldung(protokollEintrag));
                    zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', FuelleProtokollPruefenInfo(protokollEintrag));
                    zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', ProtokollEintrag.VerEntschluesselnZeitpunktOderFehlermeldung(protokollEintrag));
                    zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', FuelleProtokollVerEntschluesselnInfo(protokollEintrag));
                    zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', ProtokollEintrag.UebertragenZeitpunktOderFehlermeldung(protokollEintrag));
                    zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', FuelleProtokollUebertragenInfo(protokollEintrag));
                    zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', ProtokollEintrag.UebertragungsArtWert(protokollEintrag));
                    // Ag rows add two more pairs, processing confirmation and deletion order. This
                    // gives Guid plus 15 fields, 16 in all, against 12 for Le rows.
                    if (variante == Variante.DakotaVariante.Ag)
                    {
                        zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', ProtokollEintrag.VerarbeitungsBestaetigungOderFehlermeldung(protokollEintrag));
                        zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', FuelleProtokollVerarbeitungsbestaetigungInfo(protokollEintrag));
                        zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', ProtokollEintrag.LoeschAuftragZeitpunktOderFehlermeldung(protokollEintrag));
                        zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', FuelleProtokollLoeschauftragInfo(protokollEintrag));
                    }
                    // The recipient user is always the last field, with "*" standing in when none
                    // is set.
                    zeile += string.Format(DakotaConstant.FormatProvider, "{0}{1}", '\x0001', FuelleProtokollEmpfaengerNutzer(protokollEintrag));

                    // zu Testzwecken wird überprüft, ob die Übertschrift und die Elemente der Spalten, gleich lang sind. Ungleiche
                    // Spaltenanzahl in den Elementen führt dazu, dass die Spalten nicht mehr den Überschriften entsprechen!
                    if (variante == Variante.DakotaVariante.Ag)
                    {
                        // For example, a 16-field Ag row needs exactly 16 semicolon-separated
                        // titles in UeberschriftProtokollAg, and a 12-field Le row needs 12 in
                        // UeberschriftProtokollLe.
                        if (UeberschriftProtokollAg.Split(';').Length != zeile.Split('\x0001').Length)
                        {
                            throw new InvalidDataException("Die Anzahl der Spalten in der Überschriften und der Zeile stimmen nicht überein");
                        }
                    }
                    else
                    {
                        if (UeberschriftProtokollLe.Split(';').Length != zeile.Split('\x0001').Length)
                        {
                            throw new InvalidDataException("Die Anzahl der Spalten in der Überschriften und der Zeile stimmen nicht überein");
                        }
                    }

                    // The list splits the row into columns at AddItemSeparator, which was set to
                    // the same character above.
                    KurzprotokollFormular.listProtokoll.AddItem(zeile);
                }

                // The status text and button states are updated from the rows just added.
                EnableControls();
                Hauptformular.Cursor = Cursors.Default;
            }

            /// <summary>
            /// Ermittelt aus der Konfiguration den Namen des Absenders oder Empfängers. Ist der Name nicht bekannt wird die Id zurückgegeben.
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            private string ErmittleNameDesAbsendersOderEmpfaengers(string id)
            {
                // Certificates are searched before Annahmestellen, and the first id match,
                // ignoring case, decides the result. Its Institution is passed through IfEmpty
                // together with the id. When neither list matches, the id itself is returned
                // unchanged. A null id matches only an entry whose id is also null.
                if (FunktionenCore.KonfigurationGesamt.Zertifikate != null && FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe != null)
                {
                    foreach (Zertifikat zertifikat in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
                    {
                        if (string.Compare(id, zertifikat.Antrag.Id, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return zertifikat.Antrag.Institution.IfEmpty(id);
                        }
                    }
                }

                if (FunktionenCore.KonfigurationGesamt.Annahmestellen != null && FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe != null)
                {
                    foreach (Annahmestelle annahmestelle in FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe)
                    {
                        if (string.Compare(id, annahmestelle.Id, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return annahmestelle.Institution.IfEmpty(id);
                        }
                    }
                }

                return id;
            }

            private bool EintragGefiltert(ProtokollEintrag protokollEintrag)
            {
                // The flag is reset first so a result from an earlier filter run does not stay on
                // the entry. With DatenFiltern off, every entry passes.
                protokollEintrag.Gefiltert = false;

                if (!DatenFiltern)
                {
                    return false;
                }

                // DateTime.MinValue marks a date bound as unset, and "*" means every recipient.
                DateTime von = DateTime.MinValue;
                DateTime bis = DateTime.MinValue;
                string empfaenger = "*";

                if (!Hauptformular.vonDatum.ValueIsNull)
                {
                    von = Hauptformular.vonDatum.Value;
                }

                if (!Hauptformular.bisDatum.ValueIsNull)
                {
                    bis = Hauptformular.bisDatum.Value;
                }

                // Index 0 of the combo box is the "all" entry. Any other item's Tag supplies the
                // recipient id that is compared with EmpfaengerNutzer.
                if (Hauptformular.cboAnnahmeStellen.SelectedIndex != 0) // nicht alle
                {
                    empfaenger = Hauptformular.cboAnnahmeStellen.Items[Hauptformular.cboAnnahmeStellen.SelectedIndex].Tag.ToString();
                }

                // Reversed bounds are swapped only when both are set. For example, from 10.03. to
                // 01.03. becomes 01.03. to 10.03.
                if (von > bis && von != DateTime.MinValue && bis != DateTime.MinValue)
                {
                    DateTime tmpDate = von;
                    von = bis;
                    bis = tmpDate;
                }

                DateTime? vonVergleich;
                DateTime? bisVergleich;

                // The entry's own time is preferred, falling back to the time of its first action.
                // Both bounds are then tested against that single value.
                if (protokollEintrag.Zeitpunkt != null)
                {
                    vonVergleich = protokollEintrag.Zeitpunkt;
                    bisVergleich = protokollEintrag.Zeitpunkt;
                }
                else
                {
                    vonVergleich = protokollEintrag.AktionsListe?.FirstOrDefault()?.Zeitpunkt;
                    bisVergleich = protokollEintrag.AktionsListe?.FirstOrDefault()?.Zeitpunkt;
                }

                bool vonNichtErfuellt = false;
                bool bisNichtErfuellt = false;

                // Only dates are compared, so both bounds are inclusive for the whole day. For
                // example, bis 05.03. still keeps an entry from 05.03. at 23:59. An entry with no
                // time at all passes both date bounds.
                if (vonVergleich != null && von != DateTime.MinValue)
                {
                    vonNichtErfuellt = vonVergleich.Value.Date < von.Date;
                }

                if (bisVergleich != null && bis != DateTime.MinValue)
                {
                    bisNichtErfuellt = bisVergleich.Value.Date > bis.Date;
                }

                bool rausgefiltert = false;
                // When a recipient is chosen, entries whose EmpfaengerNutzer differs, ignoring
                // case, are filtered out, and so are entries with no EmpfaengerNutzer.
                if (string.Compare(empfaenger, "*", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    rausgefiltert = string.Compare(empfaenger, protokollEintrag.EmpfaengerNutzer, StringComparison.OrdinalIgnoreCase) != 0;
                }

                bool nichtFehlerHaft = false;
                // With the errors-only box checked, every entry that IstFehlerHafterEintrag does
                // not flag is filtered out.
                if (Hauptformular.chkNurFehlerhafteAnzeigen.Checked)
                {
                    nichtFehlerHaft = !IstFehlerHafterEintrag(protokollEintrag);
                }

                // Any single failed condition hides the entry. The result is both stored on the
                // entry and returned.
                protokollEintrag.Gefiltert = vonNichtErfuellt || bisNichtErfuellt || nichtFehlerHaft || rausgefiltert;
                return protokollEintrag.Gefiltert;
            }

            /// <summary>
            /// PruefZeitpunkt is run again for this entry. Its time and checksum text are
            /// discarded, and only the enum name of the check result is returned.
            /// </summary>
            private static string FuelleProtokollPruefenInfo(ProtokollEintrag protokollEintrag)
            {
                ActionResult pruefungsresultat;
                string pruefsummenTest;
                ProtokollEintrag.PruefZeitpunkt(protokollEintrag, out pruefungsresultat, out pruefsummenTest);
                return pruefungsresultat.ToString();
            }

            /// <summary>
            /// The signer reported by VerEntschluesselnZeitpunkt is discarded, and only the result
            /// name is used.
            /// </summary>
            private static string FuelleProtokollVerEntschluesselnInfo(ProtokollEintrag protokollEintrag)
            {
                ActionResult actionResult;
                string signer;
                ProtokollEintrag.VerEntschluesselnZeitpunkt(protokollEintrag, out actionResult, out signer);
                return actionResult.ToString();
            }

            /// <summary>
            /// The recipient reported by UebertragenZeitpunkt is discarded, and only the result
            /// name is used.
            /// </summary>
            private static string FuelleProtokollUebertragenInfo(ProtokollEintrag protokollEintrag)
            {
                ActionResult uebertragen;
                string empfaenger;
                ProtokollEintrag.UebertragenZeitpunkt(protokollEintrag, out uebertragen, out empfaenger);
                return uebertragen.ToString();
            }

            /// <summary>
            /// Only the success value of the processing confirmation is kept, as its enum name.
            /// </summary>
            private static string FuelleProtokollVerarbeitungsbestaetigungInfo(ProtokollEintrag protokollEintrag)
            {
                ProtokollEintrag.VerarbeitungsBestaetigungZeitpunkt(protokollEintrag, out ActionResult erfolgVerarbeitungsBestaetigung, out _);
                return erfolgVerarbeitungsBestaetigung.ToString();
            }

            /// <summary>
            /// Only the success value of the deletion order is kept, as its enum name.
            /// </summary>
            private static string FuelleProtokollLoeschauftragInfo(ProtokollEintrag protokollEintrag)
            {
                ProtokollEintrag.LoeschAuftragZeitpunkt(protokollEintrag, out ActionResult erfolgLoeschauftrag, out _);
                return erfolgLoeschauftrag.ToString();
            }

            private static string FuelleProtokollEmpfaengerNutzer(ProtokollEintrag protokollEintrag)
            {
                // Null, empty and whitespace-only values are all shown as "*".
                if (!string.IsNullOrWhiteSpace(protokollEintrag.EmpfaengerNutzer))
                {
                    return protokollEintrag.EmpfaengerNutzer;
                }

                return "*";
            }

            private void EnableControls()
            {
                // Both counts in the status text come from the list's row count and are formatted
                // with group separators through DakotaConstant.FormatProvider.
                Hauptformular.lblStatus.Text = string.Format(DakotaConstant.FormatProvider, "{0:#,0} {1}", KurzprotokollFormular.listProtokoll.ListCount, KurzprotokollFormular.listProtokoll.ListCount.GetSingularPlural("Eintrag", "Einträge"));
                Hauptformular.lblStatus.Text += string.Format(DakotaConstant.FormatProvider, " von {0:#,0} {1}", KurzprotokollFormular.listProtokoll.ListCount, KurzprotokollFormular.listProtokoll.ListCount.GetSingularPlural("Eintrag", "Einträge"));
                // The list is disabled when no row is shown, including when the filters hide every
                // entry.
                KurzprotokollFormular.listProtokoll.Enabled = KurzprotokollFormular.listProtokoll.ListCount > 0;

                Hauptformular.ribKurzProtoFehlerhafteLoeschen.Enabled = FehlerHafteEintraegeVorhanden();

                // Deleting marked rows needs at least one selected row, details need exactly one,
                // and printing needs at least one row. The context menu items below follow the
                // same rules.
                Hauptformular.ribKurzProtoMarkierteLoeschen.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
                Hauptformular.ribKurzProtoDrucken.Enabled = KurzprotokollFormular.listProtokoll.ListCount > 0;
                Hauptformular.ribKurzProtoDetails.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;

                // The filter controls depend on the loaded entries, not on the visible rows, so
                // they stay usable even when a filter has hidden every row.
                Hauptformular.vonDatum.Enabled = (protokollEintraege != null && protokollEintraege.Count > 0);
                Hauptformular.bisDatum.Enabled = (protokollEintraege != null && protokollEintraege.Count > 0);
                // The recipient combo box also needs at least one item, and its label follows its
                // enabled state.
                Hauptformular.cboAnnahmeStellen.Enabled = (protokollEintraege != null && protokollEintraege.Count > 0) && Hauptformular.cboAnnahmeStellen.Items.Count > 0;
                Hauptformular.lblAnnahmeStellen.Enabled = Hauptformular.cboAnnahmeStellen.Enabled;
                Hauptformular.chkNurFehlerhafteAnzeigen.Enabled = (protokollEintraege != null && protokollEintraege.Count > 0);
                Hauptformular.KurzProtoFiltern.Enabled = (protokollEintraege != null && protokollEintraege.Count > 0);

                Hauptformular.markierteEintraegeLoeschenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count > 0;
                Hauptformular.listeDruckenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.ListCount > 0;
                Hauptformular.detailsAnzeigenToolStripMenuItem.Enabled = KurzprotokollFormular.listProtokoll.SelectedIndices.Count == 1;
            }
        }
    }
}
