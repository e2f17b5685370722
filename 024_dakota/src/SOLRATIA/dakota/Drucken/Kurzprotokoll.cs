using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Variante;
using System.Drawing;
using System.Drawing.Printing;


namespace SOLRATIA.dakota.Drucken;

/// <summary>
/// Druckt das Kurzprotokoll.
/// </summary>
public class Kurzprotokoll : DruckServiceBase
{


	private const int AbstandDetailBereich = 30;

	/// <summary>
	/// Fester Freiraum vor der letzten Spalte (rechtsbuendig abgeschlossen).
	/// </summary>
	private const int GapBeforeLoeschColumn = 20;

	private int _gapBeforeLastColumn;

	public delegate string ErmittleNameDesAbsendersOderEmpfaengers(string id);
	public ErmittleNameDesAbsendersOderEmpfaengers ErmittleName { private get; set; }

	/// <summary>
	/// Deklarative Definition einer Spalte des Kurzprotokolls.
	/// Header = Spaltenueberschrift, Width = Spaltenbreite,
	/// Selector = Funktion, die den Inhalt der Spalte aus einem Protokolleintrag ermittelt.
	/// </summary>
	private sealed class ColumnDef
	{
		/// <summary>
		/// Spaltenueberschrift.
		/// </summary>
		public string Header { get; }

		/// <summary>
		/// Spaltenbreite in Pixel.
		/// </summary>
		public int Width { get; }

		/// <summary>
		/// Funktion, die den anzuzeigenden Text aus einem Protokolleintrag ermittelt.
		/// </summary>
		public Func<ProtokollItem, string> Selector { get; }

		/// <summary>
		/// Initialisiert eine neue Instanz mit Header, Breite und Selector.
		/// </summary>
		public ColumnDef(string header, int width, Func<ProtokollItem, string> selector)
		{
			Header = header;
			Width = width;
			Selector = selector;
		}
	}

	private List<ColumnDef> _columns = new();

	public List<ProtokollItem> ProtokollEintraege { private get; set; }

	public SOLRATIA.dakota.Variante.Variante Variante { private get; set; }

	/// <summary>
	/// Liefert für eine ID den anzuzeigenden Namen. Falls kein Resolver
	/// gesetzt wurde, bleibt die ursprüngliche ID zurueck.
	/// </summary>
	private string NameOrId(string id) => ErmittleName == null ? id : ErmittleName(id);

	/// <summary>
	/// Setzt Zeitpunkt (falls vorhanden) und Information zu einem Text zusammen.
	/// </summary>
	private static string Compose(DateTime? datum, string information)
		=> (datum.HasValue ? $"{datum:dd.MM.yyyy HH:mm:ss} " : string.Empty) + information;

	/// <summary>
	/// Baut die Spaltendefinitionen abhaengig von der Protokoll-Variante.
	/// Die Spaltenbreiten werden so skaliert, dass die Summe der Breiten
	/// immer exakt der Druckbreite ergibt.
	/// </summary>
	/// <param name="marginBounds">Seiten-Raender (MarginBounds) des aktuellen Drucks.</param>
	private List<ColumnDef> BuildColumns(Rectangle marginBounds)
	{
		var cols = new List<ColumnDef>();
		var idx = 1;

		void Add(string header, Func<ProtokollItem, string> selector)
			=> cols.Add(new ColumnDef(header, SpaltenBreite(idx++), selector));

		// The column order here must match the indices in SpaltenBreite: idx starts at 1 and is
		// incremented once per Add, so the n-th column gets the width for index n.
		if (Variante?.VarianteTyp == DakotaVariante.AG)
		{
			Add("Datei", item => item.GetDateinamenWert());
			Add("Kasse", item => item.GetKassenartWert());
			Add("Dateifolgenr.", item => item.GetDateifolgeNummerWert());
			Add("Prüfen", item => Compose(item.GetPruefZeitpunkt(out _, out var pz), pz));
			Add("Ver-/Entschlüsseln", item => Compose(item.GetVerEntschluesselnZeitpunkt(out _, out var vez), vez));
			Add("Übertragen/Empfangen", item => Compose(item.GetUebertragenZeitpunkt(out _, out var uz), uz));
			Add("Versandart", item => item.GetUebertragungsArtWert());
			Add("Verarb.-Best.", item => Compose(item.GetVerarbeitungsBestaetigungZeitpunkt(out _, out var vbz), vbz));
			Add("Löschauf.", item => Compose(item.GetLoeschAuftragZeitpunkt(out _, out var lz), lz));
		}
		else if (Variante?.VarianteTyp == DakotaVariante.LE)
		{
			Add("Datei", item => item.GetDateinamenWert());
			Add("Absender", item => NameOrId(item.GetAbsenderWert()));
			Add("Empfänger", item => NameOrId(item.GetEmpfaengerWert()));
			Add("Prüfen", item => Compose(item.GetPruefZeitpunkt(out _, out var pz), pz));
			Add("Ver-/Entschlüsseln", item => Compose(item.GetVerEntschluesselnZeitpunkt(out _, out var vez), vez));
			Add("Übertragen/Empfangen", item => Compose(item.GetUebertragenZeitpunkt(out _, out var uz), uz));
			Add("Versandart", item => item.GetUebertragungsArtWert());
		}

		// *** Skalierung ***
		// Die Reihenfolge ist fest und nacheinander durchzufuehren.
		int druckBreite = marginBounds.Width;

		// Zielbreite ohne festen Spalt vor der letzten Spalte (rechtsbuendige Protokoll-Variante).
		_gapBeforeLastColumn = 0;

		// Only the DEÜV variant right-aligns its last column ("Löschauf.") behind a fixed gap. The
		// header, the height measurement and the row drawing all add this same gap before the last
		// column so that they stay aligned.
		if (Variante?.VarianteTyp == DakotaVariante.AG && cols.Count > 0)
		{
			_gapBeforeLastColumn = GapBeforeLoeschColumn;
		}

		int summe = 0;

		foreach (var col in cols)
		{
			summe += col.Width;
		}

		// With no variant matched, the list is empty and the sum is 0; returning here avoids
		// dividing by zero in the factor.
		if (summe <= 0)
		{
			return cols;
		}

		// The fixed gap is taken off before scaling so that columns plus gap fill exactly the
		// print width. Example: width 650, gap 20, DEÜV sum 1220 gives factor 630/1220 ≈ 0.516, so
		// the first column (120) becomes 62.
		int zielBreite = Math.Max(0, druckBreite - _gapBeforeLastColumn);

		double faktor = (double)zielBreite / summe;
		var result = new List<ColumnDef>(cols.Count);
		int zugewiesen = 0;

		for (int i = 0; i < cols.Count; i++)
		{
			int w;

			// Each rounded width can be off by up to half a pixel, so the last column takes
			// whatever is left and the sum always hits the target width. If rounding has already
			// used up more than the target, it is clamped to 0.
			if (i == cols.Count - 1)
			{
				// Letzte Spalte erhaelt den verbleibenden Rest
				w = Math.Max(0, zielBreite - zugewiesen);
			}
			else
			{
				w = (int)Math.Round(cols[i].Width * faktor);
				zugewiesen += w;
			}

			result.Add(new ColumnDef(cols[i].Header, w, cols[i].Selector));
		}

		return result;
	}

	/// <summary>
	/// Druckt die Kopfzeile (Druckseite). Verwendet die bereits auf
	/// <paramref name="marginBounds"/> skalierten Spalten.
	/// </summary>
	private void DruckeKopfzeile(IGraphics graphics, Rectangle marginBounds)
	{
		zeile = marginBounds.Top;

		graphics.DrawString("Kurzprotokoll", printFont14B, Brushes.Black, marginBounds.Left, marginBounds.Top);
		graphics.DrawImage(Properties.Resources.solratia_logo, marginBounds.Right - 90, marginBounds.Top - 10, 90, 44);

		// Leaves two heading line heights of space before the column headers.
		zeile += printFont14B.Height * 2;

		int positionX = marginBounds.Left;

		for (int i = 0; i < _columns.Count; i++)
		{
			if (i == _columns.Count - 1 && _gapBeforeLastColumn > 0)
			{
				positionX += _gapBeforeLastColumn;
			}

			graphics.DrawString(_columns[i].Header, printFont9, Brushes.Black, positionX, zeile);
			positionX += _columns[i].Width;
		}

		zeile += printFont9.Height;
		graphics.DrawLine(blackPen, marginBounds.Left, zeile, marginBounds.Left + marginBounds.Width, zeile);

		zeile += AbstandDetailBereich;
	}

	/// <summary>
	/// Druckt die Fußzeile (Druckseite).
	/// </summary>
	private void DruckeFusszeile(IGraphics graphics, Rectangle marginBounds)
	{
		zeile = marginBounds.Bottom - printFont9.Height;
		graphics.DrawLine(blackPen, marginBounds.Left, zeile, marginBounds.Left + marginBounds.Width, zeile);

		zeile += printFont9.Height;
		graphics.DrawString(DakotaVersion, printFont9, Brushes.Black, marginBounds.Left, zeile);

		string drucktext = $"Druckdatum: {druckDatum:dd.MM.yyyy HH:mm:ss}";
		var centerRectangle = new System.Drawing.Rectangle(marginBounds.Left, zeile, marginBounds.Width, printFont9.Height);
		graphics.DrawString(drucktext, printFont9, Brushes.Black, centerRectangle, CenterFormat);

		drucktext = $"Seite: {aktuelleSeite}";
		float size = graphics.MeasureString(drucktext, printFont9).Width;
		graphics.DrawString(drucktext, printFont9, Brushes.Black, marginBounds.Right - size, zeile);
	}

	/// <summary>
	/// Wählt die Spaltenbreite abhaengig von Protokoll-Variante und Spaltenindex.
	/// </summary>
	private int SpaltenBreite(int spaltenIndex)
	{
		// The indices are 1-based and match the order of the Add calls in BuildColumns. These are
		// only relative weights; BuildColumns scales them to the print width afterwards.
		if (Variante?.VarianteTyp == DakotaVariante.AG)
		{
			return spaltenIndex switch
			{
				1 => 120, // Datei
				2 => 100, // Kasse
				3 => 100, // Dateifolgenr.
				8 => 100, // Verarb.-Best.
				9 => 100, // Löschauf.
				_ => 200, // Prüfzeitpunkt, Ver-/Entschlüsselungszeitpunkt, Übertragungszeitpunkt, Versandart
			};
		}
		else
		{
			// Protokoll-Variante SV-Meldung
			return spaltenIndex switch
			{
				1 => 120, // Datei
				2 => 120, // Absender
				3 => 120, // Empfänger
				7 => 100, // Versandart
				_ => 200, // Prüfzeitpunkt, Ver-/Entschlüsselungszeitpunkt, Übertragungszeitpunkt
			};
		}
	}

	/// <summary>
	/// Zeichnet eine Spalte mit einem Eintrag aus dem Protokollbuch.
	/// </summary>
	/// <remarks>
	/// Der Eintrag wird bei Bedarf innerhalb der Spaltenbreite umgebrochen.
	/// </remarks>
	/// <param name="graphics">Zeichenoberflaeche (IGraphics)</param>
	/// <param name="spaltenIndex">1-basierter Spaltenindex</param>
	/// <param name="x">linke Kante in Pixel</param>
	/// <param name="y">obere Kante in Pixel</param>
	/// <param name="text">Text des Eintrags</param>
	/// <param name="font">Font zum Ausmessen des Textes</param>
	private void DruckeSpalte(IGraphics graphics, int spaltenIndex, int x, int y, string text, Font font)
	{
		int breite = _columns[spaltenIndex - 1].Width;

		// The text is wrapped to the column width, and the rectangle is as tall as the measured
		// text so that nothing is cut off. It is measured with font but drawn with printFont9;
		// every call here passes printFont9.
		System.Drawing.SizeF size = graphics.MeasureString(text, font, breite);
		var spalte = new Rectangle(x, y, breite, (int)Math.Ceiling(size.Height));
		graphics.DrawString(text, printFont9, Brushes.Black, spalte);
	}

	/// <summary>
	/// Ermittelt die Hoehe einer zu druckenden Spalte, ohne diese zu zeichnen.
	/// </summary>
	/// <param name="graphics">Zeichenoberflaeche (IGraphics)</param>
	/// <param name="spaltenIndex">1-basierter Spaltenindex</param>
	/// <param name="x">linke Kante in Pixel</param>
	/// <param name="y">obere Kante in Pixel</param>
	/// <param name="text">Text des Eintrags</param>
	/// <param name="font">Font des Textes</param>
	/// <returns>Hoehe der zu druckenden Spalte in Pixel</returns>
	private int DruckeSpaltenHoehe(IGraphics graphics, int spaltenIndex, int x, int y, string text, Font font)
	{
		int breite = _columns[spaltenIndex - 1].Width;
		// This holds the text height in pixels, not a count of lines. It must be measured the same
		// way as in DruckeSpalte, or the page break will not fit what is drawn.
		int zeilenAnzahl = (int)Math.Ceiling(graphics.MeasureString(text, font, breite).Height);

		return zeilenAnzahl;
	}

	/// <summary>
	/// Ermittelt die Hoehe der Zeile.
	/// </summary>
	/// <remarks>
	/// Die Hoehe der Zeile ist das Maximum vor Höhe der Spalten.
	/// </remarks>
	/// <param name="graphics">Zeichenoberflaeche (IGraphics)</param>
	/// <param name="protokollEintrag">Eintrag aus dem Protokoll-Buch</param>
	/// <param name="x">x Position des Eintrages in Pixel</param>
	/// <param name="y">y Position des Eintrages in Pixel</param>
	/// <returns>Höhe der gedruckten Zeile</returns>
	private int ZeilenHoehe(IGraphics graphics, ProtokollItem protokollEintrag, int x, int y)
	{
		int groessteHoehe = 0;
		int xSpalte = x;
		for (int i = 0; i < _columns.Count; i++)
		{
			if (i == _columns.Count - 1 && _gapBeforeLastColumn > 0)
			{
				xSpalte += _gapBeforeLastColumn;
			}

			string text = _columns[i].Selector(protokollEintrag);
			int spaltenIndex = i + 1;
			groessteHoehe = Math.Max(groessteHoehe, DruckeSpaltenHoehe(graphics, spaltenIndex, xSpalte, y, text, printFont9));

			xSpalte += _columns[i].Width;
		}
		// Höhe der Zeile = Höhe der größten Spalte

		return groessteHoehe;
	}

	/// <summary>
	/// Druckt das Kurzprotokoll auf eine Druckseite.
	/// </summary>
	/// <param name="sender">Druckauftrag</param>
	/// <param name="e">aktuelle Druckseite</param>
	public void Print(object sender, PrintPageEventArgs e)
	{
		if (e.Graphics == null)
		{
			// Without a Graphics object nothing can be drawn, so this fails early.
			throw new System.InvalidOperationException("Graphics");
		}

		var graphics = new GraphicsAdapter(e.Graphics);
		var result = Print(graphics, e.MarginBounds);
		e.HasMorePages = result.HasMorePages;
	}

	/// <summary>
	/// Druckt das Kurzprotokoll auf eine Druckseite.
	/// </summary>
	/// <param name="graphics">Zeichenoberfläche IDrucker</param>
	/// <param name="marginBounds">Seitenränder</param>
	public PrintResult Print(IGraphics graphics, System.Drawing.Rectangle marginBounds)
	{
		// Spalten jetzt (neu) bauen und auf die Druckbreite skalieren.
		_columns = BuildColumns(marginBounds);

		DruckeKopfzeile(graphics, marginBounds);

		bool mindestensEinEintragProSeite = false;
		// index is not reset here, so a call after HasMorePages = true carries on with the first
		// entry that did not fit. If ProtokollEintraege is null, the lifted comparison is false
		// and the page prints with only the header and footer.
		for (; index < ProtokollEintraege?.Count; index++)
		{
			var eintrag = ProtokollEintraege[index];
			// Filtered entries are skipped without taking up any height.
			if (eintrag.IsGefiltert)
			{
				continue;
			}

			int x = marginBounds.Left;
			int y = ZeilenHoehe(graphics, eintrag, x, zeile);

			// The height is measured before anything is drawn, so a row that does not fit moves
			// whole to the next page. The first row on a page is always drawn, even when it is too
			// tall; otherwise the same row would start a new page forever.
			if (mindestensEinEintragProSeite && y + zeile > marginBounds.Bottom - printFont9.Height)
			{
				DruckeFusszeile(graphics, marginBounds);
				// The page counter is only increased here, when there is a next page. The footer
				// of the current page has already been drawn with the old number.
				aktuelleSeite++;
				return new PrintResult
				{
					HasMorePages = true
				};
			}
			mindestensEinEintragProSeite = true;

			for (int spalte = 0; spalte < _columns.Count; spalte++)
			{
				if (spalte == _columns.Count - 1 && _gapBeforeLastColumn > 0)
				{
					x += _gapBeforeLastColumn;
				}

				string text = _columns[spalte].Selector(eintrag);
				int spaltenIndex = spalte + 1;
				DruckeSpalte(graphics, spaltenIndex, x, zeile, text, printFont9);
				x += _columns[spalte].Width;
			}
			// The next row starts below the tallest column of this one.
			zeile += y;
		}

		DruckeFusszeile(graphics, marginBounds);

		return new PrintResult
		{
			HasMorePages = false
		};
	}

}

public class PrintResult
{
	public bool HasMorePages { get; set; }
}
