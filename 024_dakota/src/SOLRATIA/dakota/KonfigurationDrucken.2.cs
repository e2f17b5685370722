/*
 * Draws a one-page printed summary of a configuration through System.Drawing.Printing.
 * DruckeSeiten is the PrintPage handler: it resets the vertical cursor, has DruckeSeite1 draw the
 * body, and then draws a footer with the version, the print timestamp and a page counter. The body
 * sections run in a fixed order: header, title with license number, notice, company data, contact,
 * and transfer method. Each section draws label/value pairs at absolute positions and advances the
 * shared field _zeile, so every section starts where the previous one ended. The transfer section
 * branches on the certificate's transfer type into SMTP, MAPI, directory, FTP or proxy details.
 * Zertifikat, ProxyKonfiguration, DakotaVariante and DakotaVersion must be set before printing,
 * because the drawing methods read them directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using SOLRATIA.dakota.Properties;

namespace SOLRATIA.dakota
{
    /// <summary>
    ///     Diese Klasse enthält Methoden zum Drucken einer Konfiguration
    /// </summary>
    public class KonfigurationDrucken
    {
        /// <summary>
        /// Vertical step between two rows of a section. It is added to _zeile after each
        /// label/value row; section gaps add it twice.
        /// </summary>
        private const int ZeilenAbstand = 20;
        /// <summary>
        /// Larger vertical step between paragraphs. Several sections add it twice in a row, which
        /// gives a gap of 70.
        /// </summary>
        private const int AbsatzAbstand = 35;
        /// <summary>
        /// Offset from LinkerRand where the values of the title, company and contact rows start, so
        /// values begin at X 80 + 160 = 240.
        /// </summary>
        private const int Tabulator = 160;
        /// <summary>
        /// Wider value column used for the transfer settings, whose labels such as "Verschlüsselter
        /// Verbindungstyp:" are longer. Values there begin at X 80 + 250 = 330.
        /// </summary>
        private const int TabulatorVersandArt = 250;
        /// <summary>
        /// X position of every label and of the first fragment of each notice line.
        /// </summary>
        private const int LinkerRand = 80;


        /// <summary>
        /// Holds fixed text used by the header.
        /// </summary>
        private static class TextZeilen
        {
            /// <summary>
            /// The embedded \n makes DrawString render this as two lines. The 60-unit advance in
            /// DruckeKopfzeile leaves room for both.
            /// </summary>
            public const string Kopfzeile = "SOLRATIA Beispiel-Dienstleister für \nDatenaustausch AG";
        }

        /// <summary>
        /// The fonts are static and shared by all instances. They are created once when the class
        /// is first used and are not disposed here. The suffixes follow the styles in the
        /// initializers: B for bold, U for underline, and K where italic is added.
        /// </summary>
        private static readonly Font PrintFont9 = new Font("Arial", 9);
        private static readonly Font PrintFont9B = new Font("Arial", 9, FontStyle.Bold);
        private static readonly Font PrintFont10 = new Font("Arial", 10);
        private static readonly Font PrintFont10B = new Font("Arial", 10, FontStyle.Bold);
        private static readonly Font PrintFont10BU = new Font("Arial", 10, FontStyle.Bold | FontStyle.Underline);
        /// <summary>
        /// Bold, italic and underlined; used only for the emphasized words "nur" and "nicht" in the
        /// notice.
        /// </summary>
        private static readonly Font PrintFont10BKU = new Font("Arial", 10, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);
        private static readonly Font PrintFont12B = new Font("Arial", 12, FontStyle.Bold);
        private static readonly Font PrintFont12BU = new Font("Arial", 12, FontStyle.Bold | FontStyle.Underline);
        private static readonly Font PrintFont14B = new Font("Arial", 14, FontStyle.Bold);


        /// <summary>
        /// Y position of the next row to draw. Every Drucke method reads it and moves it down, so
        /// the order of the calls decides the layout.
        /// </summary>
        private int _zeile;

        /// <summary>
        ///     Standardkonstruktor
        /// </summary>
        public KonfigurationDrucken()
        {
            // Top position of the first row. DruckeSeiten sets the same value again before each
            // rendering.
            _zeile = 40;
        }

        /// <summary>
        ///     Die Dakota-Variante.
        /// </summary>
        public Variante.DakotaVarianteEnum DakotaVariante { private get; set; }

        /// <summary>
        ///     Das Zertifikat mit dem Zertifizierungsantrag.
        /// </summary>
        public Zertifikat Zertifikat { private get; set; }

        /// <summary>
        ///     Die Proxykonfiguration. Proxyeinstellungen werden nur gedruckt, wenn der Proxy genutzt wird.
        /// </summary>
        public ProxyKonfiguration ProxyKonfiguration { private get; set; }

        /// <summary>
        ///     Die Dakota-Version
        /// </summary>
        public string DakotaVersion { private get; set; }

        /// <summary>
        ///     Druckt die Seiten
        /// </summary>
        /// <param name="sender">sendendes Objekt</param>
        /// <param name="e">Eventargs</param>
        public void DruckeSeiten(object sender, PrintPageEventArgs e)
        {
            // Resetting here matters because the same instance can handle PrintPage more than
            // once, for example a preview followed by printing. Without the reset, the second
            // rendering would start where the first one ended.
            _zeile = 40;
            DruckeSeite1(e);
            // The footer sits at the fixed Y 1120, whatever _zeile has reached. The body is not
            // measured against this line, so a long body would overlap it.
            e.Graphics.DrawString(DakotaVersion, PrintFont9, Brushes.Black, LinkerRand, 1120);

            // ReSharper disable once FormatStringProblem
            var drucdatum = String.Format(StringHelper.FormatProvider, "Druckdatum: {0:dd.MM.yyyy HH:mm:ss}", DateTime.Now);
            // The rectangle spans the margin width and is exactly one font height tall. With
            // centered alignment, the timestamp is therefore centered horizontally between the
            // margins on the same baseline as the version and the page counter.
            var r1 = new Rectangle(e.MarginBounds.Left, 1120, e.MarginBounds.Width, PrintFont9.Height);

            // Aligning format etc.
            var f = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // Drawn into the rectangle with the centered format, unlike the other footer texts,
            // which are drawn at a point.
            e.Graphics.DrawString(drucdatum, PrintFont9, Brushes.Black, r1, f);
            // The counter is a literal because the page handler never sets HasMorePages.
            // PrintPageEventArgs.HasMorePages defaults to false, so printing ends after this
            // single page.
            e.Graphics.DrawString("Seite: 1 von 1", PrintFont9, Brushes.Black, 665, 1120);
        }

        private void DruckeKopfzeile(PrintPageEventArgs e)
        {
            // X 80 equals LinkerRand, but it is written here as a literal.
            e.Graphics.DrawString(TextZeilen.Kopfzeile, PrintFont9B, Brushes.Black, 80, _zeile);
            // Bild ausgeben
            e.Graphics.DrawImage(Resources.solratia_logo, 620, _zeile - 30, 180, 88);
            // The logo is drawn 30 units above _zeile and is 88 units tall, so it reaches _zeile +
            // 58. Advancing by 60 moves the next content just below the logo and the two-line
            // header text.
            _zeile += 60;
        }

        private void DruckeSeite1(PrintPageEventArgs e)
        {
            // The header must come first because it sets _zeile for everything below it.
            DruckeKopfzeile(e);

            _zeile += AbsatzAbstand;
            
            // The title includes the display name of the selected variant.
            var zeile = String.Format(StringHelper.FormatProvider, "Zusammenfassung Ihrer {0} Konfiguration", Variante.GetName(DakotaVariante));
            e.Graphics.DrawString(zeile, PrintFont14B, Brushes.Black, LinkerRand, _zeile);

            // The measured title width places the license number 60 units to the right of the
            // title's end. The Y of the license number adds the title's 14pt height and subtracts
            // the 12pt height of the same string, so the bottoms of the two texts roughly line up.
            var xPos = e.Graphics.MeasureString(zeile, PrintFont14B).Width;
            // ReSharper disable once FormatStringProblem
            e.Graphics.DrawString(String.Format(StringHelper.FormatProvider, "Lizenznummer {0}", Zertifikat.LizenzNummer), PrintFont12B, Brushes.Black, LinkerRand + xPos + 60, _zeile + e.Graphics.MeasureString(zeile, PrintFont14B).Height - e.Graphics.MeasureString(zeile, PrintFont12B).Height);
            // Together with the next step, this leaves a 70-unit gap between the title row and the
            // notice.
            _zeile += AbsatzAbstand;

            _zeile += AbsatzAbstand;
            // The sections below must run in this order, because each one continues at the _zeile
            // left by the one before.
            DruckeHinweis(e);

            DruckeFirmenAngaben(e);

            DruckeAnsprechpartner(e);

            DruckeVersandArt(e);
        }

        /// <summary>
        /// Builds each notice line from fragments. Each fragment's X is LinkerRand plus the running
        /// sum of the measured widths of the fragments before it, so the emphasized word follows
        /// the plain text directly in a different font.
        /// </summary>
        private void DruckeHinweis(PrintPageEventArgs e)
        {
            var zeile = "Hinweis: Der Ausdruck ist ";
            e.Graphics.DrawString(zeile, PrintFont10, Brushes.Black, LinkerRand, _zeile);
            // xPos holds the width drawn so far on this line. It is relative to LinkerRand, not an
            // absolute X.
            var xPos = e.Graphics.MeasureString(zeile, PrintFont10).Width;

            zeile = "nur";
            e.Graphics.DrawString(zeile, PrintFont10BKU, Brushes.Black, LinkerRand + xPos, _zeile);
            // Measured in the emphasized font, because a bold italic word is wider than the same
            // word in the plain font.
            xPos += e.Graphics.MeasureString(zeile, PrintFont10BKU).Width;

            zeile = "für Ihre Unterlagen bestimmt. Bitte bewahren Sie ihn sorgfältig auf!";
            e.Graphics.DrawString(zeile, PrintFont10, Brushes.Black, LinkerRand + xPos, _zeile);

            // Moves down one row for the second sentence of the notice.
            _zeile += ZeilenAbstand;

            zeile = "Bitte  senden oder faxen Sie diesen Ausdruck";
            e.Graphics.DrawString(zeile, PrintFont10, Brushes.Black, LinkerRand, _zeile);
            // xPos is assigned again rather than added to, because the second line starts over at
            // LinkerRand.
            xPos = e.Graphics.MeasureString(zeile, PrintFont10).Width;

            zeile = "nicht";
            e.Graphics.DrawString(zeile, PrintFont10BKU, Brushes.Black, LinkerRand + xPos, _zeile);
            xPos += e.Graphics.MeasureString(zeile, PrintFont10BKU).Width;

            zeile = "an das SOLRATIA Trust Center!";
            e.Graphics.DrawString(zeile, PrintFont10, Brushes.Black, LinkerRand + xPos, _zeile);

            // Two paragraph steps separate the notice from the company block.
            _zeile += AbsatzAbstand;
            _zeile += AbsatzAbstand;
        }

        /// <summary>
        /// Prints the company block: a heading, then label/value rows in the Tabulator column. Each
        /// value is read from the certification request through a cast to ZertifikatsDaten.
        /// HausNummer and Land are read on the request without the cast.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void DruckeFirmenAngaben(PrintPageEventArgs e)
        {
            var zeile = "Firmenangaben";
            e.Graphics.DrawString(zeile, PrintFont12BU, Brushes.Black, LinkerRand, _zeile);
            // The heading is followed by two row steps, so a blank row sits between it and the
            // first field.
            _zeile += ZeilenAbstand;

            _zeile += ZeilenAbstand;
            // The label is the variant-specific name of the ID, looked up from Variante with a
            // colon appended.
            zeile = Variante.GetBezeichnungDerId(DakotaVariante) + ":";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(((ZertifikatsDaten) Zertifikat.ZertifizierungsAntrag).Id, PrintFont10, Brushes.Black, LinkerRand + Tabulator, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "Name der Firma:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(((ZertifikatsDaten) Zertifikat.ZertifizierungsAntrag).Institution, PrintFont10, Brushes.Black, LinkerRand + Tabulator, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "Straße:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            // Street and house number are joined with a single space.
            e.Graphics.DrawString(((ZertifikatsDaten) Zertifikat.ZertifizierungsAntrag).Strasse + " " + Zertifikat.ZertifizierungsAntrag.HausNummer, PrintFont10, Brushes.Black, LinkerRand + Tabulator, _zeile);

            _zeile += ZeilenAbstand;
            // The value row joins country, postal code and city as "{0}-{1} {2}". A null or empty
            // country falls back to "D", so postal code 10115 and city Berlin with no country
            // print as "D-10115 Berlin".
            zeile = "Land/PLZ/Ort:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            // ReSharper disable once FormatStringProblem
            zeile = String.Format(StringHelper.FormatProvider, "{0}-{1} {2}", !String.IsNullOrEmpty(Zertifikat.ZertifizierungsAntrag.Land) ? Zertifikat.ZertifizierungsAntrag.Land : "D", ((ZertifikatsDaten) Zertifikat.ZertifizierungsAntrag).Postleitzahl, ((ZertifikatsDaten) Zertifikat.ZertifizierungsAntrag).Ort);
            e.Graphics.DrawString(zeile, PrintFont10, Brushes.Black, LinkerRand + Tabulator, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "Telefon:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            // Prints the number from the phone object; the same pattern follows for the fax.
            e.Graphics.DrawString(((ZertifikatsDaten) Zertifikat.ZertifizierungsAntrag).Telefon.Nummer, PrintFont10, Brushes.Black, LinkerRand + Tabulator, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "Telefax:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(((ZertifikatsDaten) Zertifikat.ZertifizierungsAntrag).Telefax.Nummer, PrintFont10, Brushes.Black, LinkerRand + Tabulator, _zeile);

            _zeile += ZeilenAbstand;
            // The second step leaves a blank row before the contact block.
            _zeile += ZeilenAbstand;
        }

        /// <summary>
        /// Prints the contact person and the stored credentials, using the Unverschluesselt form of
        /// the password, security question and security answer. An empty or null question or answer
        /// prints the word "leer" instead of nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void DruckeAnsprechpartner(PrintPageEventArgs e)
        {
            var zeile = "Ansprechpartner:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(((ZertifikatsDaten) Zertifikat.ZertifizierungsAntrag).AnsprechPartner, PrintFont10, Brushes.Black, LinkerRand + Tabulator, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "Kennwort:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            // The password value is taken from the request, while the security question and answer
            // below are taken from the certificate itself.
            e.Graphics.DrawString(Zertifikat.ZertifizierungsAntrag.Kennwort.Unverschluesselt, PrintFont10, Brushes.Black, LinkerRand + Tabulator, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "Sicherheitsfrage:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(!String.IsNullOrEmpty(Zertifikat.Sicherheitsfrage.Unverschluesselt) ? Zertifikat.Sicherheitsfrage.Unverschluesselt : "leer", PrintFont10, Brushes.Black, LinkerRand + Tabulator, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "Sicherheitsantwort:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(!String.IsNullOrEmpty(Zertifikat.Sicherheitsantwort.Unverschluesselt) ? Zertifikat.Sicherheitsantwort.Unverschluesselt : "leer", PrintFont10, Brushes.Black, LinkerRand + Tabulator, _zeile);

            // Two paragraph steps separate the contact block from the transfer method.
            _zeile += AbsatzAbstand;
            _zeile += AbsatzAbstand;
        }

        /// <summary>
        /// Prints the "Versandart" heading with the transfer type's display name on the same row,
        /// then the details for that type. Any type not listed in the switch prints only the
        /// heading row.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void DruckeVersandArt(PrintPageEventArgs e)
        {
            var zeile = "Versandart";
            e.Graphics.DrawString(zeile, PrintFont12BU, Brushes.Black, LinkerRand, _zeile);

            // A new UebertragungCore instance is created only to look up the display name of the
            // transfer type.
            zeile = new UebertragungCore().UebertragungsartBezeichnung(Zertifikat.UebertragungsArt);
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand + Tabulator, _zeile);

            _zeile += ZeilenAbstand;
            _zeile += ZeilenAbstand;

            // Selects the detail block from the certificate's transfer type. Each case continues
            // from the shared _zeile.
            switch (Zertifikat.UebertragungsArt)
            {
                case UebertragungCore.UebertragungsArtEnum.Smtp:
                    DruckeSmtpEinstellungen(e);
                    break;
                case UebertragungCore.UebertragungsArtEnum.Mapi:
                    DruckeMapiEinstellungen(e);
                    break;
                case UebertragungCore.UebertragungsArtEnum.VerzeichnisAusgabe:
                    DruckeVerzeichnisAusgabeEinstellungen(e);
                    break;
                case UebertragungCore.UebertragungsArtEnum.Ftp:
                    DruckeFtpEinstellungen(e);
                    break;
                case UebertragungCore.UebertragungsArtEnum.Ostc:
                    // At most one HTTP(S) proxy is printed. If both are active, the HTTP proxy
                    // wins and the HTTPS proxy is not shown.
                    if (ProxyKonfiguration.HttpProxy.UeberProxy)
                    {
                        DruckeProxyEinstellungen(e, ProxyKonfiguration.HttpProxy);
                    }
                    else if (ProxyKonfiguration.HttpsProxy.UeberProxy)
                    {
                        DruckeProxyEinstellungen(e, ProxyKonfiguration.HttpsProxy);
                    }

                    // The fallback settings are checked in order. SMTP takes precedence over MAPI
                    // when both are set, and when neither is set no fallback text is printed.
                    if (Zertifikat.SmtpEinstellungen != null)
                    {
                        // The text contains a line break and is drawn as two lines. The two row
                        // steps that follow leave room for both lines before the SMTP rows.
                        zeile = String.Format(StringHelper.FormatProvider, "Ersatzverfahren \"dakota E-Mail\" nutzen,{0}wenn die Übertragung an den Kommunikationsserver nicht möglich ist", Environment.NewLine);
                        // Drawn in the value column without a label, indented under the transfer
                        // type name.
                        e.Graphics.DrawString(zeile, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);
                        _zeile += ZeilenAbstand;
                        _zeile += ZeilenAbstand;
                        DruckeSmtpEinstellungen(e);
                    }
                    else if (Zertifikat.MapiEinstellungen != null)
                    {
                        // Same two-line text and spacing as the SMTP fallback, followed by the
                        // MAPI row.
                        zeile = String.Format(StringHelper.FormatProvider, "Ersatzverfahren \"E-Mail-Standardprogramm\" nutzen,{0}wenn die Übertragung an den Kommunikationsserver nicht möglich ist", Environment.NewLine);
                        e.Graphics.DrawString(zeile, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);
                        _zeile += ZeilenAbstand;
                        _zeile += ZeilenAbstand;
                        DruckeMapiEinstellungen(e);
                    }

                    break;
            }
        }

        /// <summary>
        /// Prints the SMTP rows: server, sender address, credentials when needed, the SPA notice,
        /// port, encryption type and HELO host name. If the SMTP proxy is active, its settings
        /// follow. The method is also reached from the Ostc fallback, so the SMTP proxy can appear
        /// there as well.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void DruckeSmtpEinstellungen(PrintPageEventArgs e)
        {
            var zeile = "Postausgangsserver (SMTP):";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.Server, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "E-Mail-Adresse:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            // The sender address is read from the Adresse member of the address object.
            e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            _zeile += ZeilenAbstand;
            // Username and password rows appear only when the settings report that authentication
            // is required. Otherwise the next row moves up into their place.
            if (Zertifikat.SmtpEinstellungen.Einstellungen.AuthentifizierungNotwendig())
            {
                zeile = "Benutzername:";
                e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
                e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

                _zeile += ZeilenAbstand;
                zeile = "Kennwort:";
                e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
                e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

                _zeile += ZeilenAbstand;
            }

            // The SPA notice has no label and sits in the value column.
            if (Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich)
            {
                zeile = "Anmeldung mithilfe der gesicherten Kennwortauthentifizierung (SPA) ist erforderlich";
                e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);
                _zeile += ZeilenAbstand;
            }

            zeile = "Anschlussnummer (Port):";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.Port.ToString(CultureInfo.InvariantCulture), PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "Verschlüsselter Verbindungstyp:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            // The display text for the encryption type is obtained by passing the settings' own
            // type value back to the same settings object.
            e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp), PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "Voll qualifizierter Hostname:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            _zeile += ZeilenAbstand;

            // An extra row step leaves a blank row before the proxy block.
            if (ProxyKonfiguration.SmtpProxy.UeberProxy)
            {
                _zeile += ZeilenAbstand;
                DruckeProxyEinstellungen(e, ProxyKonfiguration.SmtpProxy);
            }
        }

        /// <summary>
        /// Prints the heading, address, username and password of the given proxy, whichever
        /// protocol it belongs to. The server is read through its Unverschluesselt form and is
        /// printed together with the port, separated by " : ".
        /// </summary>
        private void DruckeProxyEinstellungen(PrintPageEventArgs e, Proxy proxy)
        {
            var zeile = "Proxyeinstellungen";
            e.Graphics.DrawString(zeile, PrintFont10BU, Brushes.Black, LinkerRand, _zeile);
            // The underlined heading takes one row; the label/value rows follow.
            _zeile += ZeilenAbstand;

            zeile = "Server, Port:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(proxy.Server.Unverschluesselt + " : " + proxy.Port.ToString(CultureInfo.InvariantCulture), PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "Benutzername:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(proxy.AnmeldeInformation.Benutzername, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "Kennwort:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(proxy.AnmeldeInformation.Kennwort.Unverschluesselt, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            // Leaves _zeile below the last proxy row for anything drawn afterwards.
            _zeile += ZeilenAbstand;
        }

        /// <summary>
        /// Prints a single row with the name of the configured default e-mail client.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void DruckeMapiEinstellungen(PrintPageEventArgs e)
        {
            e.Graphics.DrawString("E-Mail-Standardprogramm:", PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(Zertifikat.MapiEinstellungen.Einstellungen.EmailClient, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            _zeile += ZeilenAbstand;
        }

        /// <summary>
        /// Prints the output directory on one row. The path is placed at the Tabulator column (X
        /// 240) instead of the wider transfer column. _zeile is not advanced afterwards; nothing
        /// further is drawn in this branch.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void DruckeVerzeichnisAusgabeEinstellungen(PrintPageEventArgs e)
        {
            e.Graphics.DrawString("Ausgabeverzeichnis:", PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            var apText = Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
            // EllipsisPath shortens a long path by replacing its middle with an ellipsis. This
            // keeps the start and the final folder visible instead of wrapping the text.
            var format = new StringFormat
            {
                Trimming = StringTrimming.EllipsisPath
            };
            // The box starts at X 240 and is 540 wide, so it ends at X 780. It is one row tall,
            // which keeps the path on a single line.
            var rec = new Rectangle(new Point(LinkerRand + Tabulator, _zeile), new Size(540, ZeilenAbstand));
            e.Graphics.DrawString(apText, PrintFont10, Brushes.Black, rec, format);
        }

        /// <summary>
        /// Prints the FTP rows: server, subdirectory, credentials when needed, port, transfer mode,
        /// and the temporary-name option when set. If the FTP proxy is active, its settings follow.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void DruckeFtpEinstellungen(PrintPageEventArgs e)
        {
            var zeile = "Server:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(Zertifikat.FtpEinstellungen.Einstellungen.Server, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            _zeile += ZeilenAbstand;
            zeile = "Unterverzeichnis:";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(Zertifikat.FtpEinstellungen.Einstellungen.Verzeichnis, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            _zeile += ZeilenAbstand;
            // Credential rows appear only when the settings report that authentication is
            // required, as in the SMTP block.
            if (Zertifikat.FtpEinstellungen.Einstellungen.AuthentifizierungNotwendig())
            {
                zeile = "Benutzername:";
                e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
                e.Graphics.DrawString(Zertifikat.FtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

                _zeile += ZeilenAbstand;
                zeile = "Kennwort:";
                e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
                e.Graphics.DrawString(Zertifikat.FtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

                _zeile += ZeilenAbstand;
            }

            zeile = "Anschlussnummer (Port):";
            e.Graphics.DrawString(zeile, PrintFont10B, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(Zertifikat.FtpEinstellungen.Einstellungen.Port.ToString(CultureInfo.InvariantCulture), PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            _zeile += ZeilenAbstand;
            // Only the Aktiv value prints "Aktiv"; any other mode value prints "Passiv". The row
            // is drawn in the value column without a label.
            zeile = "Übertragung im " + (Zertifikat.FtpEinstellungen.Einstellungen.FtpMode == Ftp.FtpEinstellungen.FtpModeEnum.Aktiv ? "Aktiv" : "Passiv") + "Mode";
            e.Graphics.DrawString(zeile, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);

            _zeile += ZeilenAbstand;
            // This row is printed only when the option is enabled; otherwise no row is added.
            if (Zertifikat.FtpEinstellungen.Einstellungen.UebertragungMitTemporaeremNamen)
            {
                zeile = "Übertragung mit temporärem Dateinamen";
                e.Graphics.DrawString(zeile, PrintFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, _zeile);
                _zeile += ZeilenAbstand;
            }

            // An extra row step separates the FTP rows from the proxy block.
            if (ProxyKonfiguration.FtpProxy.UeberProxy)
            {
                _zeile += ZeilenAbstand;
                DruckeProxyEinstellungen(e, ProxyKonfiguration.FtpProxy);
            }
        }
    }
}
