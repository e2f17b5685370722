using System.Drawing;
using System.Drawing.Printing;

using SOLRATIA.dakota.FunktionenCore;

namespace SOLRATIA.dakota.Drucken;

/// <summary>
/// Prints a single page with the returned social insurance number and the employee's details.
/// </summary>
public class VersicherungsNummernEintrag : DruckServiceBase
{
	private const int Tabulator = 150;

	public VersicherungsNummerRueckmeldung RueckgemeldeteVersicherungsNummer { private get; set; }

	/// <summary>
	/// Druckt das Protokoll auf eine Druckseite.
	/// Wird von <see cref="PrintDocument.PrintPage"/> aufgerufen.
	/// </summary>
	/// <param name="sender">Druckauftrag</param>
	/// <param name="e">aktuelle Druckseite</param>
	public void Print(object sender, PrintPageEventArgs e)
	{
		if (e.Graphics == null)
		{
			throw new InvalidOperationException("Graphics");
		}

		var graphics = new GraphicsAdapter(e.Graphics);
		var result = Print(graphics, e.MarginBounds);
		e.HasMorePages = result.HasMorePages;
	}

	/// <summary>
	/// Druckt das Protokoll auf eine Druckseite.
	/// Kompatibilitaetsueberladung fuer bestehende Tests und Aufrufer.
	/// </summary>
	public PrintResult Print(IGraphics graphics, Rectangle marginBounds)
	{
		// DruckeKopfzeile sets zeile to the first line below the header, and every field line that
		// follows builds on it.
		DruckeKopfzeile(graphics, marginBounds);  // -> durck zeile ist an Stelle nach Kopfzeile
		var linksOben = marginBounds.Left;

		VersicherungsNummerRueckmeldung item = RueckgemeldeteVersicherungsNummer;

		// A null item still prints every label, each with an empty value.
		DrawLabelValue(graphics, "Datei:", item?.Dateiname ?? string.Empty, linksOben, linksOben + Tabulator);
		// The line advance uses printFont12 while the text is drawn in printFont9, which leaves
		// extra space between the lines.
		AdvanceByFont(printFont12);

		// If item or the date is null, the interpolation gives an empty string.
		DrawLabelValue(graphics, "Vom:", $"{item?.ErstellDatum:dd.MM.yyyy}", linksOben, linksOben + Tabulator);
		AdvanceByFont(printFont12);

		DrawLabelValue(graphics, "Krankenkasse:", item?.KrankenkassenBetriebsnummer ?? string.Empty, linksOben, linksOben + Tabulator);
		AdvanceByFont(printFont12);

		DrawLabelValue(graphics, "Betrieb:", item?.ArbeitgeberBetriebsnummer ?? string.Empty, linksOben, linksOben + Tabulator);
		AdvanceByFont(printFont12);

		DrawLabelValue(graphics, "Personalnummer:", item?.Personalnummer ?? string.Empty, linksOben, linksOben + Tabulator);
		AdvanceByFont(printFont12);

		DrawLabelValue(graphics, "Name:", item?.Name ?? string.Empty, linksOben, linksOben + Tabulator);
		AdvanceByFont(printFont12);

		DrawLabelValue(graphics, "Vorname:", item?.Vorname ?? string.Empty, linksOben, linksOben + Tabulator);
		AdvanceByFont(printFont12);

		DrawLabelValue(graphics, "Geburtsdatum:", $"{item?.Geburtsdatum:dd.MM.yyyy}", linksOben, linksOben + Tabulator);
		AdvanceByFont(printFont12);

		DrawLabelValue(graphics, "Versicherungsnummer:", item?.Versicherungsnummer ?? string.Empty, linksOben, linksOben + Tabulator);
		AdvanceByFont(printFont12);

		DrawLabelValue(graphics, "Beschäftigungsbeginn:", $"{item?.BeschaeftigungsBeginn:dd.MM.yyyy}", linksOben, linksOben + Tabulator);
		AdvanceByFont(printFont12);

		// No advance after the last field, because the footer sets zeile again from the bottom
		// edge.
		DrawLabelValue(graphics, "Prüfergebnis:", item?.PruefErgebnis ?? string.Empty, linksOben, linksOben + Tabulator);

		DruckeFusszeile(graphics, marginBounds);

		return new PrintResult
		{
			HasMorePages = false
		};
	}

	/// <summary>
	/// Druckt eine Zeile bestehend aus einem Label an der linken Position und einem Wert ab der rechten Position.
	/// </summary>
	/// <param name="graphics">Zeichenoberflaeche (XD)</param>
	/// <param name="label">Label</param>
	/// <param name="value">Wert</param>
	/// <param name="labelX">x-Position links für den Label</param>
	/// <param name="valueX">x-Position rechts für den Wert</param>
	private void DrawLabelValue(IGraphics graphics, string label, string value, int labelX, int valueX)
	{
		graphics.DrawString(label, printFont9, Brushes.Black, labelX, zeile);
		graphics.DrawString(value ?? string.Empty, printFont9, Brushes.Black, valueX, zeile);
	}

	/// <summary>
	/// Setzt die y-Position um die Höhe des Fonts nach unten.
	/// </summary>
	/// <param name="font">Font, dessen Höhe verwendet wird</param>
	private void AdvanceByFont(Font font)
	{
		zeile += font.Height;
	}

	/// <summary>
	/// Druckt die Fußzeile (Druckseite)
	/// </summary>
	/// <param name="graphics">Zeichenoberflaeche (XD)</param>
	/// <param name="marginBounds">Seitenraender</param>
	private void DruckeFusszeile(IGraphics graphics, Rectangle marginBounds)
	{
		// The footer's text line lands exactly at marginBounds.Bottom, below the print area; no
		// separator line is drawn.
		zeile = marginBounds.Bottom - printFont9.Height;

		zeile += printFont9.Height;
		graphics.DrawString(DakotaVersion, printFont9, Brushes.Black, marginBounds.Left, zeile);

		string drucktext = $"Druckdatum: {druckDatum:dd.MM.yyyy HH:mm:ss}";
		var centerRectangle = new System.Drawing.Rectangle(marginBounds.Left, zeile, marginBounds.Width, printFont9.Height);
		graphics.DrawString(drucktext, printFont9, Brushes.Black, centerRectangle, CenterFormat);

		// The page shows "Seite x von y", where the base class supplies anzahlSeiten.
		drucktext = $"Seite: {aktuelleSeite} von {anzahlSeiten}";
		float size = graphics.MeasureString(drucktext, printFont9).Width;
		graphics.DrawString(drucktext, printFont9, Brushes.Black, marginBounds.Right - size, zeile);
	}

	/// <summary>
	/// Druckt die Kopfzeile (Druckseite)
	/// </summary>
	/// <param name="graphics">Zeichenoberflaeche (XD)</param>
	/// <param name="marginBounds">Seitenraender</param>
	private void DruckeKopfzeile(IGraphics graphics, Rectangle marginBounds)
	{
		zeile = marginBounds.Top;

		graphics.DrawString("Rückgemeldete Versicherungsnummer", printFont14B, Brushes.Black, marginBounds.Left, marginBounds.Top);
		graphics.DrawImage(Properties.Resources.solratia_logo, marginBounds.Right - 90, marginBounds.Top - 10, 90, 44);

		zeile += printFont14B.Height;
		// Two heading line heights of space, the same as in the short log header.
		zeile += printFont14B.Height; // zweimal ist Korrekt

	}
}
