/*
 * Displays a short log in a C1List and decorates it as the list draws. For each status column, the
 * cell-style callback picks an icon from the text in the column to its right. The row-style
 * callback colours the whole row IndianRed when any of those status texts reads Fehler. Both
 * callbacks check the program variant on every call: AG uses five status columns, while other
 * variants use three. Pressing help on the form opens a fixed topic in the help file.
 */
using System;
using SOLRATIA.dakota.Formulare;
using C1.Win.C1List;
using System.Windows.Forms;
using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.Formulare
{
    public partial class KurzprotokollForm : Form
    {
        public KurzprotokollForm()
        {
            // Runs before InitializeComponent, so it acts on the form before the list control
            // exists.
            Formular.SystemZeichenSatzSetzen(this);
            InitializeComponent();
            // Only the AG variant gets the AG icon; every other variant, ZV included, gets the
            // other icon.
            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.AG ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
        }

        private void listProtokoll_FetchCellStyle(object sender, FetchCellStyleEventArgs e)
        {
            // Columns that carry no status icon leave the callback here, so their default style
            // stays untouched. AG has icon columns 4, 6, 8, 11 and 13, and ZV has 4, 6 and 8. A
            // variant that is neither AG nor ZV skips both guards and falls through to the final
            // else branch.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.AG && (e.Col != 4 && e.Col != 6 && e.Col != 8 && e.Col != 11 && e.Col != 13))
            {
                return;
            }
            else if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.ZV && (e.Col != 4 && e.Col != 6 && e.Col != 8))
            {
                return;
            }
            else if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.AG)
            {
                string value;
                // The icon column and its status text are adjacent: column n takes the display
                // text of column n+1. For example, column 4 (Verbindungsaufbau) reads row e.Row,
                // column 5.
                switch (e.Col)
                {
                    // Verbindungsaufbau
                    case 4:
                        value = listProtokoll.GetDisplayText(e.Row, 5);
                        break;
                    // Stammdatenabgleich
                    case 6:
                        value = listProtokoll.GetDisplayText(e.Row, 7);
                        break;
                    // Paketaustausch
                    case 8:
                        value = listProtokoll.GetDisplayText(e.Row, 9);
                        break;
                    // Protokollversand
                    case 11:
                        value = listProtokoll.GetDisplayText(e.Row, 12);
                        break;
                    // Zertifzierungsantragversand
                    case 13:
                        value = listProtokoll.GetDisplayText(e.Row, 14);
                        break;
                    default:
                        value = "";
                        break;
                }

                // Matching is case-insensitive against the enum member names, so "fehler" selects
                // the error icon. TechnischerFehler gets its own icon only in column 8
                // (Paketaustausch); in any other column that text matches no branch and the cell
                // gets no icon. Any other unmatched text also leaves ForegroundImage unchanged.
                if (String.Compare(value, Protokoll.AktionErfolgreichEnum.Erfolgreich.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    e.CellStyle.ForegroundImage = Properties.Resources.ergebnisOk;
                else if (String.Compare(value, Protokoll.AktionErfolgreichEnum.Fehler.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    e.CellStyle.ForegroundImage = Properties.Resources.ergebnisFehler;
                else if (e.Col == 8 && String.Compare(value, Protokoll.AktionErfolgreichEnum.TechnischerFehler.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    e.CellStyle.ForegroundImage = Properties.Resources.ergebnisTechnischerFehler;
                else if (String.Compare(value, Protokoll.AktionErfolgreichEnum.Unbestimmt.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    e.CellStyle.ForegroundImage = Properties.Resources.ergebnisEgal;
            }
            else
            {
                // Covers ZV and any variant other than AG. It has only three icon columns, and
                // TechnischerFehler is not checked here, so such text shows no icon.
                string value;
                switch (e.Col)
                {
                    // Verbindungsaufbau
                    case 4:
                        value = listProtokoll.GetDisplayText(e.Row, 5);
                        break;
                    // Stammdatenabgleich
                    case 6:
                        value = listProtokoll.GetDisplayText(e.Row, 7);
                        break;
                    // Protokollversand
                    case 8:
                        value = listProtokoll.GetDisplayText(e.Row, 9);
                        break;
                    default:
                        value = "";
                        break;
                }

                if (String.Compare(value, Protokoll.AktionErfolgreichEnum.Erfolgreich.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    e.CellStyle.ForegroundImage = Properties.Resources.ergebnisOk;
                else if (String.Compare(value, Protokoll.AktionErfolgreichEnum.Fehler.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    e.CellStyle.ForegroundImage = Properties.Resources.ergebnisFehler;
                else if (String.Compare(value, Protokoll.AktionErfolgreichEnum.Unbestimmt.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    e.CellStyle.ForegroundImage = Properties.Resources.ergebnisEgal;
            }
        }

        /// <summary>
        /// Marks the row IndianRed if any checked status text equals Fehler, ignoring case. The AG
        /// branch checks columns 5, 7, 9, 12 and 14, and also treats TechnischerFehler in column 9
        /// as an error. The other branch checks only columns 5, 7 and 9.
        /// </summary>
        private void listProtokoll_FetchRowStyle(object sender, FetchRowStyleEventArgs e)
        {
            if (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.AG)
            {
                if (String.Compare(listProtokoll.GetDisplayText(e.Row, 5), Protokoll.AktionErfolgreichEnum.Fehler.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(listProtokoll.GetDisplayText(e.Row, 7), Protokoll.AktionErfolgreichEnum.Fehler.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(listProtokoll.GetDisplayText(e.Row, 9), Protokoll.AktionErfolgreichEnum.Fehler.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(listProtokoll.GetDisplayText(e.Row, 9), Protokoll.AktionErfolgreichEnum.TechnischerFehler.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(listProtokoll.GetDisplayText(e.Row, 12), Protokoll.AktionErfolgreichEnum.Fehler.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(listProtokoll.GetDisplayText(e.Row, 14), Protokoll.AktionErfolgreichEnum.Fehler.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    e.CellStyle.ForeColor = System.Drawing.Color.IndianRed;
                }
                else
                {
                    // Black is set explicitly rather than left unchanged, so every row has a
                    // defined colour once the callback runs.
                    e.CellStyle.ForeColor = System.Drawing.Color.Black;
                }
            }
            else
            {
                if (String.Compare(listProtokoll.GetDisplayText(e.Row, 5), Protokoll.AktionErfolgreichEnum.Fehler.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(listProtokoll.GetDisplayText(e.Row, 7), Protokoll.AktionErfolgreichEnum.Fehler.ToString(), StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(listProtokoll.GetDisplayText(e.Row, 9), Protokoll.AktionErfolgreichEnum.Fehler.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    e.CellStyle.ForeColor = System.Drawing.Color.IndianRed;
                }
                else
                {
                    e.CellStyle.ForeColor = System.Drawing.Color.Black;
                }
            }
        }

        private void KurzprotokollForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the program's help file at topic 1110 with this form as owner.
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1110);
        }
    }
}
