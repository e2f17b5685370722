/*
 * Shows a protocol list in a C1List and styles rows and cells while the list draws them. Both
 * handlers read the variant type from the global system directory on each call. Only the AG and LE
 * variants have result columns; for any other variant no icons appear and all text stays black.
 * Cell styling puts a status icon into a display column based on the text of its paired result
 * column. Row styling colours the whole row when any result column reports a failure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.List;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

public partial class KurzprotokollForm : Form
{
    /// <summary>
    /// Both arguments are checked before use, and the helper is stored before InitializeComponent,
    /// so it is ready when the font is set on the finished controls.
    /// </summary>
    public KurzprotokollForm(FormularHelper formularHelper, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        FormularHelper = formularHelper;
        InitializeComponent();
        FormularHelper.SystemZeichenSatzSetzen(this);
        this.SetVarianteIcon(variante);
    }

    private FormularHelper FormularHelper { get; }

    private void KurzprotokollForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1110);
    }


    private void listProtokoll_FetchCellStyle(object sender, FetchCellStyleEventArgs e)
    {
        var variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp;
        // Keys are display columns that get an icon, values the result column whose text decides
        // which icon; e.g. under AG a cell in column 11 looks at column 12.
        var ergebnisSpalten = variante switch
        {
            DakotaVariante.AG => new Dictionary<int, int>
            {
                [4] = 5,
                [6] = 7,
                [8] = 9,
                [11] = 12,
                [13] = 14
            },
            DakotaVariante.LE => new Dictionary<int, int>
            {
                [4] = 5,
                [6] = 7,
                [8] = 9
            },
            _ => new Dictionary<int, int>()
        };

        if (!ergebnisSpalten.TryGetValue(e.Col, out var ergebnisSpalte))
        {
            return;
        }

        // Matching on the enum names ignores case, so "erfolgreich" still maps to the ok icon;
        // text matching no name leaves the cell style unchanged.
        var iconMapping = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase)
        {
            [ActionResult.Erfolgreich.ToString()] = Resources.ergebnisOk,
            [ActionResult.FehlGeschlagen.ToString()] = Resources.ergebnisFehler,
            [ActionResult.Ignorieren.ToString()] = Resources.ergebnisEgal,
            [ActionResult.TechnischerFehler.ToString()] = Resources.ergebnisTechnischerFehler
        };

        var displayText = listProtokoll.GetDisplayText(e.Row, ergebnisSpalte);
        if (iconMapping.TryGetValue(displayText, out var icon))
        {
            e.CellStyle.ForegroundImage = icon;
        }
    }

    private void listProtokoll_FetchRowStyle(object sender, FetchRowStyleEventArgs e)
    {
        var variante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp;
        var ergebnisSpalten = variante switch
        {
            DakotaVariante.AG => [5, 7, 9, 12, 14],
            DakotaVariante.LE => [5, 7, 9],
            _ => Array.Empty<int>()
        };

        var fehlerZustaende = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ActionResult.FehlGeschlagen.ToString(),
            ActionResult.TechnischerFehler.ToString()
        };

        // One failure in any result column is enough: under LE a row whose column 7 reads
        // TechnischerFehler turns red even if columns 5 and 9 succeeded.
        var hatFehler = ergebnisSpalten.Any(spalte => fehlerZustaende.Contains(listProtokoll.GetDisplayText(e.Row, spalte)));
        e.CellStyle.ForeColor = hatFehler ? Color.IndianRed : Color.Black;
    }
}
