/*
 * Lays out the one-page configuration summary that DruckService.Konfiguration prints. The page
 * holds a header with logo, title and licence number, a two-line notice, company data, contact and
 * credential fields, and the transmission settings. The PrintPage handler wraps the page Graphics
 * in a GraphicsAdapter and delegates to Print(IGraphics), which a FakeGraphics can drive as well.
 * Each section draws at the shared cursor zeile and moves it down, so the order of calls in
 * DruckeSeite1 sets the order on the page.
 */
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.SolratiaFunctions;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.Variante;
using System.Drawing.Printing;
using Zertifikat = SOLRATIA.dakota.Konfiguration.Zertifikat;
using Enumeration = SOLRATIA.dakota.Datentypen.Enumeration;

namespace SOLRATIA.dakota.Drucken;

public class Konfiguration : DruckServiceBase
{
    /// <summary>
    /// The embedded line break prints the header on two lines; DruckeKopfzeile reserves 60 units
    /// below it.
    /// </summary>
    public const string Kopfzeile = "Muster Rechenzentrum \nfür Beispielkassen AG";
    private const int AbsatzAbstand = 35;
    private const int LinkerRand = 80;
    /// <summary>
    /// Offset of the value column from LinkerRand, so values start at 80 + 180 = 260.
    /// </summary>
    private const int Tabulator = 180;
    /// <summary>
    /// Wider offset for the transmission section: values start at 80 + 250 = 330, the same x used
    /// for the SPA and fallback notes.
    /// </summary>
    private const int TabulatorVersandArt = 250;
    private const int ZeilenAbstand = 20;
    /// <summary>
    /// These widths are static: the first instance that prints measures them, and all later
    /// instances and pages reuse them, whatever Graphics they draw on.
    /// </summary>
    private static float HinweisBitteWidth;
    private static bool HinweisBreitenInitialisiert;
    private static float HinweisIntroWidth;
    private static float HinweisNichtWidth;
    private static float HinweisNurWidth;
    /// <summary>
    /// EllipsisPath removes the middle of a path that is too long and keeps as much of its last
    /// segment as possible.
    /// </summary>
    private static readonly StringFormat EllipsisPathFormat = new StringFormat
    {
        Trimming = StringTrimming.EllipsisPath,
    };
    /// <summary>
    /// The default Invalid variant lets Name and IdBezeichnung be read even when the caller sets no
    /// variant.
    /// </summary>
    public Variante.Variante Variante { private get; set; } = new(new DakotaVariantenContext(DakotaVariante.Invalid));

    public Konfiguration(bool isFolgeAntrag)
    {
        IsFolgeAntrag = isFolgeAntrag;
        zeile = 40;
    }

    /// <summary>
    /// A null certificate prints empty fields or "unbekannt" in the shown sections; the directory
    /// section throws only when its own settings are missing.
    /// </summary>
    public Zertifikat? Zertifikat { private get; set; }
    private bool IsFolgeAntrag { get; set; }

    /// <summary>
    /// A page without Graphics cannot be drawn on, so it fails instead. HasMorePages is copied back
    /// so that PrintDocument stops after this page.
    /// </summary>
    public void Print(object sender, PrintPageEventArgs e)
    {
        if (e.Graphics == null)
        {
            throw new InvalidOperationException("Graphics");
        }

        var graphics = new GraphicsAdapter(e.Graphics);
        var result = Print(graphics);
        e.HasMorePages = result.HasMorePages;
    }

    public PrintResult Print(IGraphics graphics)
    {
        // Resetting the cursor here makes every call start at the top, so printing the same
        // instance again gives the same layout.
        zeile = 40;
        DruckeSeite1(graphics);

        // die Fußzeile:
        graphics.DrawString(DakotaVersion, printFont9, System.Drawing.Brushes.Black, 80, 1120);
        // The footer uses fixed y 1120 whatever zeile has reached: the version at x 80, the date
        // centred in a 600-wide box starting at x 80, and the page text at x 665.
        var druckDatumString = $"Druckdatum: {DateTime.Now:dd.MM.yyyy HH:mm:ss}";
        var layoutRectangle = new System.Drawing.RectangleF(80, 1120, 600, printFont9.Height);
        graphics.DrawString(druckDatumString, printFont9, System.Drawing.Brushes.Black, layoutRectangle, CenterFormat);
        // Fixed text, matching the single page that Print reports.
        graphics.DrawString("Seite: 1 von 1", printFont9, System.Drawing.Brushes.Black, 665, 1120);


        return new PrintResult
        {
            HasMorePages = false
        };
    }

    private void Advance(int lines = 1)
    {
        // One step is 20 units, so Advance(2) moves down 40; larger paragraph gaps are added to
        // zeile directly.
        zeile += ZeilenAbstand * lines;
    }

    /// <summary>
    /// Draws the label in bold at LinkerRand and the value in regular type at LinkerRand +
    /// valueOffset on the same line; null strings are drawn as empty.
    /// </summary>
    private void DrawLabelValue(IGraphics graphics, string label, string value, int valueOffset)
    {
        graphics.DrawString(label ?? string.Empty, printFont10B, System.Drawing.Brushes.Black, LinkerRand, zeile);
        graphics.DrawString(value ?? string.Empty, printFont10, System.Drawing.Brushes.Black, LinkerRand + valueOffset, zeile);
    }

    private void DruckeAnsprechpartner(IGraphics graphics)
    {
        // Ansprechpartner
        var label = "Kontaktperson:";
        DrawLabelValue(graphics, label, Zertifikat?.Antrag?.AnsprechPartner?.Trim() ?? string.Empty, Tabulator);
        Advance();

        // Kennwort
        label = "Passwort:";
        DrawLabelValue(graphics, label, Zertifikat?.Antrag?.Kennwort?.Unverschluesselt ?? string.Empty, Tabulator);
        Advance();

        // Sicherheitsfrage
        label = "Sicherheitsfrage:";
        // A missing or whitespace-only question or answer prints as "leer", while the contact and
        // password fall back to an empty string.
        var sicherheitsFrage = !string.IsNullOrWhiteSpace(Zertifikat?.Sicherheitsfrage?.Unverschluesselt) ? Zertifikat.Sicherheitsfrage.Unverschluesselt : "leer";
        DrawLabelValue(graphics, label, sicherheitsFrage, Tabulator);
        Advance();

        // Sicherheitsantwort / Kundenkennwort
        label = "Sicherheitsantwort/\nKundenkennwort:";
        var sicherheitsAntwort = !string.IsNullOrWhiteSpace(Zertifikat?.Sicherheitsantwort?.Unverschluesselt) ? Zertifikat.Sicherheitsantwort.Unverschluesselt : "leer";
        DrawLabelValue(graphics, label, sicherheitsAntwort, Tabulator);
        zeile += 70;
    }

    private void DruckeFirmenAngaben(IGraphics graphics)
    {
        var label = "Firmenangaben";
        graphics.DrawString(label, printFont12Bu, System.Drawing.Brushes.Black, LinkerRand, zeile);
        Advance(2);
        var antrag = Zertifikat?.Antrag;

        // Id aus der Variante (VKNR / AltVKNRK), für Vollstaendigkeit ZNR
        label = Variante.IdBezeichnung + ":";
        DrawLabelValue(graphics, label, antrag?.Id ?? string.Empty, Tabulator);
        Advance();

        // Instition
        label = "Institution/Firma:";
        DrawLabelValue(graphics, label, antrag?.Institution ?? string.Empty, Tabulator);
        Advance();

        // Folgeantrag only:
        if (IsFolgeAntrag)
        {
            // Straße and Hausnummer
            label = "Straße:";
            // With street and number both null the concatenation is a single space, which Trim
            // turns into an empty value.
            DrawLabelValue(graphics, label, (antrag?.Strasse + " " + antrag?.HausNummer).Trim(), Tabulator);
            Advance();

            label = "Land/PLZ/Ort:";
            // A blank country becomes "D": with Postleitzahl "12345" and Ort "X" the value is
            // "D-12345 X", and with both missing it is still "D-".
            var land = !string.IsNullOrWhiteSpace(antrag?.Land) ? antrag.Land : "D";
            var landPlzOrt = $"{land}-{antrag?.Postleitzahl} {antrag?.Ort}".Trim();
            DrawLabelValue(graphics, label, landPlzOrt, Tabulator);
            Advance();

            // Telefon
            label = "Telefon:";
            DrawLabelValue(graphics, label, antrag?.Telefon?.Nummer ?? string.Empty, Tabulator);
            Advance();
        }

        // This spacing is added whether or not the follow-up fields were printed.
        Advance(2);
    }

    private void DruckeHinweis(IGraphics graphics)
    {
        // Neuer Hinweis-Absatz
        // zwei Zeilen, vier Sonderformate
        InitialisiereHinweisBreiten(graphics);

        // 1. Zeile
        graphics.DrawString(
            "Hinweis: Der Ausdruck ist ",
            printFont10,
            System.Drawing.Brushes.Black,
            LinkerRand,
            zeile);
        graphics.DrawString(
            "nur",
            printFont10Bku,
            System.Drawing.Brushes.Black,
            LinkerRand + HinweisIntroWidth,
            zeile);
        graphics.DrawString(
            "für Ihre Unterlagen bestimmt. Bitte bewahren Sie ihn sorgfältig auf!",
            printFont10,
            System.Drawing.Brushes.Black,
            LinkerRand + HinweisIntroWidth + HinweisNurWidth,
            zeile);

        Advance();

        // 2. Zeile
        graphics.DrawString(
            "Bitte senden Sie diesen Ausdruck",
            printFont10,
            System.Drawing.Brushes.Black,
            LinkerRand,
            zeile);
        graphics.DrawString(
            "nicht",
            printFont10Bku,
            System.Drawing.Brushes.Black,
            LinkerRand + HinweisBitteWidth,
            zeile);
        graphics.DrawString(
            "an das " + DakotaConstant.SolratiaTrustCenter + "!",
            printFont10,
            System.Drawing.Brushes.Black,
            LinkerRand + HinweisBitteWidth + HinweisNichtWidth,
            zeile);
        // Moves past the second notice line and leaves a paragraph gap before the company section.
        zeile += 70;

    }

    private void DruckeKopfzeile(IGraphics graphics)
    {
        graphics.DrawString(Kopfzeile, printFont9B, System.Drawing.Brushes.Black, 80, zeile);
        // With zeile at 40 the logo spans y 10 to 98; the title starts at 40 + 60 + 35 = 135,
        // below it.
        graphics.DrawImage(Properties.Resources.solratia_logo, 620, zeile - 30, 180, 88);
        zeile += 60;
    }

    private void DruckeSeite1(IGraphics graphics)
    {
        DruckeKopfzeile(graphics);
        zeile += AbsatzAbstand;

        // Überschrift
        var strDakota = "Zusammenfassung Ihrer " + Variante.Name + " Konfiguration";
        graphics.DrawString(strDakota, printFont14B, System.Drawing.Brushes.Black, 80, zeile);
        var dakotaSize = graphics.MeasureString(strDakota, printFont14B);
        // The licence number starts 60 units to the right of the measured title width.
        var lznTextStartPosition = 80 + dakotaSize.Width + 60;
        // It is shifted down by the difference in font heights, so the bottom of the smaller
        // licence text lines up with the bottom of the title.
        var lznTextVerticalPosition = zeile + printFont14B.Height - printFont12B.Height;
        graphics.DrawString($"Lizenznummer {Zertifikat?.LizenzNummer ?? "unbekannt"}", printFont12B,
            System.Drawing.Brushes.Black, lznTextStartPosition, lznTextVerticalPosition);
        zeile += 70;

        // öffentliche Hinweise zum Ausdruck
        DruckeHinweis(graphics);

        // Daten zur Firma, Kennwort, etc.
        DruckeFirmenAngaben(graphics);

        // Ansprechpartner
        DruckeAnsprechpartner(graphics);

        // Versand Art (SMTP/OL/Ersatz/Verzeichnisausgabe)
        DruckeVersandArt(graphics);
    }

    private void DruckeSmtpEinstellungen(IGraphics graphics)
    {
        // The login lines that follow depend on LogonType: the user name for UserNamePassword,
        // four OAuth fields for OutlookOAuth, and none for other types.
        var smtp = Zertifikat?.SmtpEinstellungen?.Einstellungen;
        var label = "Postausgangsserver (SMTP):";
        DrawLabelValue(graphics, label, smtp?.Server ?? string.Empty, TabulatorVersandArt);
        Advance();

        label = "E-Mail-Adresse:";
        DrawLabelValue(graphics, label, smtp?.SenderEmailAdress?.Adresse ?? string.Empty, TabulatorVersandArt);
        Advance();

        label = "Anmelden mit:";
        // Missing settings show the description of LogonType.None.
        DrawLabelValue(graphics, label, SolratiaFunctions.SolratiaFunctions.GetEnumDescription(smtp?.LogonType ?? LogonType.None),
            TabulatorVersandArt);
        Advance();

        if (smtp?.LogonType is LogonType.UserNamePassword)
        {
            label = "Benutzername:";
            DrawLabelValue(graphics, label, smtp?.LogonData?.User ?? string.Empty, TabulatorVersandArt);
            Advance();
        }
        else if (smtp?.LogonType is LogonType.OutlookOAuth)
        {
            label = "Client-ID:";
            DrawLabelValue(graphics, label, smtp?.OAuthOulook?.ClientId ?? string.Empty, TabulatorVersandArt);
            Advance();

            label = "Tenant-ID:";
            DrawLabelValue(graphics, label, smtp?.OAuthOulook?.TenantId ?? string.Empty, TabulatorVersandArt);
            Advance();

            label = "Rediret-URI:";
            DrawLabelValue(graphics, label, smtp?.OAuthOulook?.RedirectUri ?? string.Empty, TabulatorVersandArt);
            Advance();

            label = "Scopes:";
            DrawLabelValue(graphics, label, smtp?.OAuthOulook?.Scopes ?? string.Empty, TabulatorVersandArt);
            Advance();
        }

        if (smtp?.SPARequired is true)
        {
            label = "Anmeldung mithilfe der gesicherten Kennwortauthentifizierung (SPA) ist erforderlich";
            // Drawn without a label in the value column at x 330.
            graphics.DrawString(label, printFont10B, System.Drawing.Brushes.Black, 330, zeile);
            Advance();
        }

        label = "Anschlussnummer (Port):";
        // When smtp is null, smtp?.Port.ToString() is null, so the port prints as empty.
        DrawLabelValue(graphics, label, smtp?.Port.ToString() ?? string.Empty, TabulatorVersandArt);
        Advance();

        label = "Verschlüsselter Verbindungstyp:";
        DrawLabelValue(graphics, label, SolratiaFunctions.SolratiaFunctions.GetEnumDescription(smtp?.EncryptedConnectionType ?? EncryptedConnectionType.None), TabulatorVersandArt);
        Advance();

        label = "Voll qualifizierter Hostname:";
        DrawLabelValue(graphics, label, smtp?.EhloDomain ?? string.Empty, TabulatorVersandArt);
        Advance();
    }

    private void DruckeVersandArt(IGraphics graphics)
    {
        var label = "Versandart";
        graphics.DrawString(label, printFont12Bu, System.Drawing.Brushes.Black, LinkerRand, zeile);
        // The heading and the transmission description share one line; the switch below adds the
        // details for that type.
        label = Transmission.GetDescription(Zertifikat?.UebertragungsArt ?? Enumeration.TransmissionType.Unbekannt);
        graphics.DrawString(label, printFont10B, System.Drawing.Brushes.Black, LinkerRand + Tabulator, zeile);
        zeile += 40;

        // Types without a case, including Unbekannt, print only the heading line.
        switch (Zertifikat?.UebertragungsArt)
        {
            case Enumeration.TransmissionType.Smtp:
                DruckeSmtpEinstellungen(graphics);
                break;
            case Enumeration.TransmissionType.VerzeichnisAusgabe:
                DruckeVerzeichnisAusgabeEinstellungen(graphics);
                break;
            case Enumeration.TransmissionType.Http:
                {
                    // Outlook Ersatz
                    if (Zertifikat.SmtpEinstellungen != null)
                    {
                        label = "Ersatzverfahren \"dakota E-Mail\" nutzen,\nwenn die Übertragung an den Kommunikationsserver nicht möglich ist";
                        graphics.DrawString(label, printFont10, System.Drawing.Brushes.Black, 330, zeile);
                        zeile += 40;
                        DruckeSmtpEinstellungen(graphics);
                    }

                    break;
                }
        }
    }

    private void DruckeVerzeichnisAusgabeEinstellungen(IGraphics graphics)
    {
        graphics.DrawString("Ausgabeverzeichnis:", printFont10B, System.Drawing.Brushes.Black, 180 - 100, zeile);
        if (Zertifikat == null)
        {
            throw new InvalidOperationException("Zertifikat ist null.");
        }

        if (Zertifikat.VerzeichnisAusgabeEinstellungen == null)
        {
            throw new InvalidOperationException("Zertifikat.VerzeichnisAusgabeEinstellungen ist null.");
        }

        var pfad = Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;

        // The path is clipped to one 540 × 20 box starting at x 260; a longer path is shortened
        // with an ellipsis rather than wrapped.
        var pfadRectangle = new System.Drawing.RectangleF(260, zeile, 540F, 20);
        graphics.DrawString(pfad, printFont10, System.Drawing.Brushes.Black, pfadRectangle,
            EllipsisPathFormat);
    }

    private void InitialisiereHinweisBreiten(IGraphics graphics)
    {
        // The static flag makes every later call, from any instance, return at once with the
        // widths already stored.
        if (HinweisBreitenInitialisiert)
        {
            return;
        }

        HinweisIntroWidth = graphics.MeasureString("Hinweis: Der Ausdruck ist ", printFont10).Width;
        HinweisNurWidth = graphics.MeasureString("nur", printFont10Bku).Width;
        HinweisBitteWidth = graphics.MeasureString("Bitte senden Sie diesen Ausdruck", printFont10).Width;
        HinweisNichtWidth = graphics.MeasureString("nicht", printFont10Bku).Width;
        HinweisBreitenInitialisiert = true;
    }
}
