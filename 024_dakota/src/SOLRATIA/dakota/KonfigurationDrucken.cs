/*
 * Renders a one-page configuration summary onto a print page: a header with logo, a title with the
 * licence number, a notice, company data, contact and password data, and the transmission
 * settings. DruckeSeiten is the PrintPage handler. It resets the shared vertical cursor zeile to
 * 40 and calls DruckeSeite1, which runs the section methods in a fixed order, each drawing at
 * zeile and then moving it down. Apart from the centred footer, all coordinates are absolute page
 * units (hundredths of an inch by default when printing) and are not derived from the margins. The
 * data properties must be set before printing, because each section reads Zertifikat,
 * DakotaVariante or ProxyKonfiguration directly.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using Solratia.dakota.Properties;
using Solratia.dakota.Smtp;
using Solratia.dakota.UebertragungCore;
using Solratia.dakota.Variante;

namespace Solratia.dakota
{
    public class KonfigurationDrucken
    {

        #region Definitionen

        /// <summary>
        /// The embedded \n makes DrawString render the header as two lines from the same starting
        /// point.
        /// </summary>
        public const string Kopfzeile = "Beispielfirma für Datendienste \nim Gesundheitswesen AG";

        /// <summary>
        /// ZeilenAbstand moves to the next text row and AbsatzAbstand adds paragraph space.
        /// Sections often add one of them twice to leave a blank gap.
        /// </summary>
        private const int ZeilenAbstand = 20;

        private const int AbsatzAbstand = 35;

        private const int Tabulator = 180;

        private const int TabulatorVersandArt = 250;

        /// <summary>
        /// Left x of every label. Value columns use the literals 260 (company and contact data) and
        /// 330 (transmission settings).
        /// </summary>
        private const int LinkerRand = 80;

        /// <summary>
        /// Fonts are static, so each is created once and shared by all instances. The name gives
        /// the size, with B for bold, u for underline and k for italic, as the constructors show.
        /// </summary>
        private static readonly Font printFont9 = new Font("Arial", 9);

        private static readonly Font printFont9B = new Font("Arial", 9, FontStyle.Bold);

        private static readonly Font printFont10 = new Font("Arial", 10);

        private static readonly Font printFont10B = new Font("Arial", 10, FontStyle.Bold);

        private static readonly Font printFont10Bu = new Font("Arial", 10, FontStyle.Bold | FontStyle.Underline);

        private static readonly Font printFont10Bku = new Font("Arial", 10, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);

        private static readonly Font printFont12B = new Font("Arial", 12, FontStyle.Bold);

        private static readonly Font printFont12Bu = new Font("Arial", 12, FontStyle.Bold | FontStyle.Underline);

        private static readonly Font printFont14B = new Font("Arial", 14, FontStyle.Bold);

        /// <summary>
        /// Vertical cursor in page units, shared by all Drucke methods. Each method draws at its
        /// current value and then advances it.
        /// </summary>
        private int zeile;
        #endregion

        #region Properties

        /// <summary>
        /// Set only through the constructor. When true, DruckeFirmenAngaben adds the street,
        /// country/postcode/city and phone rows.
        /// </summary>
        private bool IsFolgeAntrag { get; set; }

        public DakotaVariante DakotaVariante { private get; set; }

        public Zertifikat Zertifikat { private get; set; }

        public ProxyKonfiguration ProxyKonfiguration { private get; set; }

        public string DakotaVersion { private get; set; }

        #endregion

        /// <summary>
        /// zeile is set here and reset again at the start of each DruckeSeiten call.
        /// </summary>
        public KonfigurationDrucken(bool isFolgeAntrag)
        {
            IsFolgeAntrag = isFolgeAntrag;
            zeile = 40;
        }



        /// <summary>
        /// Never sets e.HasMorePages, which defaults to false, so the document always ends after
        /// this one page.
        /// </summary>
        public void DruckeSeiten(object sender, PrintPageEventArgs e)
        {
            // The reset is needed because zeile survives from an earlier PrintPage call on the
            // same instance. Without it, a second print would start where the last one ended.
            zeile = 40;
            DruckeSeite1(e);
            // Footer row at y 1120: the version at the left label column, the print timestamp
            // centred between the margin bounds, and a fixed page label at x 665.
            e.Graphics.DrawString(DakotaVersion, printFont9, Brushes.Black, LinkerRand, 1120);

            var fusszeile = string.Format(DakotaConstant.FormatProvider, "Druckdatum: {0:dd.MM.yyyy HH:mm:ss}", DateTime.Now);
            var rectfooterrect = new Rectangle(e.MarginBounds.Left, 1120, e.MarginBounds.Width, printFont9.Height);
            // The timestamp is centred both ways inside a rectangle one 9-point line high, so it
            // sits on the same row as the version text.
            var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            e.Graphics.DrawString(fusszeile, printFont9, Brushes.Black, rectfooterrect, format);


            e.Graphics.DrawString("Seite: 1 von 1", printFont9, Brushes.Black, 665, 1120);
        }

        /// <summary>
        /// The logo is drawn 30 units above zeile and is 88 high, so it stands beside both header
        /// lines. With zeile at 40 it spans y 10 to 98, and the cursor then moves to 100.
        /// </summary>
        private void DruckeKopfzeile(PrintPageEventArgs e)
        {
            e.Graphics.DrawString(Kopfzeile, printFont9B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawImage(Resources.solratia_logo, 620, zeile - 30, 180, 88);
            zeile += ZeilenAbstand * 3;
        }

        /// <summary>
        /// Trace from the start value 40: after the header zeile is 100, the title is drawn at 135,
        /// and the notice starts at 205.
        /// </summary>
        private void DruckeSeite1(PrintPageEventArgs e)
        {
            DruckeKopfzeile(e);
            zeile += AbsatzAbstand;

            var ueberschrift = string.Format(DakotaConstant.FormatProvider, "Zusammenfassung Ihrer {0} Konfiguration", DakotaVariante.GetName());
            e.Graphics.DrawString(ueberschrift, printFont14B, Brushes.Black, LinkerRand, zeile);

            var ueberschriftBreite = e.Graphics.MeasureString(ueberschrift, printFont14B).Width;
            // The licence number sits 60 units right of the measured title. It is lowered by the
            // difference between the title's 14-point and 12-point line heights, so the smaller
            // text ends at the same bottom as the title.
            e.Graphics.DrawString(string.Format(DakotaConstant.FormatProvider, "Lizenznummer {0}", Zertifikat.LizenzNummer), printFont12B, Brushes.Black, LinkerRand + ueberschriftBreite + 60, zeile + e.Graphics.MeasureString(ueberschrift, printFont14B).Height - e.Graphics.MeasureString(ueberschrift, printFont12B).Height);
            zeile += AbsatzAbstand;
            zeile += AbsatzAbstand;

            DruckeHinweis(e);

            DruckeFirmenAngaben(e);

            DruckeAnsprechpartner(e);

            DruckeVersandArt(e);
        }

        /// <summary>
        /// Each line is built from pieces drawn one after another. x adds up the measured width of
        /// the earlier pieces, so the emphasised bold italic underlined word continues the
        /// sentence. MeasureString includes some padding, so small gaps appear between the pieces.
        /// </summary>
        private void DruckeHinweis(PrintPageEventArgs e)
        {
            var text = "Hinweis: Der Ausdruck ist ";
            e.Graphics.DrawString(text, printFont10, Brushes.Black, LinkerRand, zeile);
            var x = e.Graphics.MeasureString(text, printFont10).Width;

            text = "nur";
            e.Graphics.DrawString(text, printFont10Bku, Brushes.Black, LinkerRand + x, zeile);
            x += e.Graphics.MeasureString(text, printFont10Bku).Width;

            text = "für Ihre Unterlagen bestimmt. Bitte bewahren Sie ihn sorgfältig auf!";
            e.Graphics.DrawString(text, printFont10, Brushes.Black, LinkerRand + x, zeile);
            zeile += ZeilenAbstand;

            text = "Bitte senden Sie diesen Ausdruck";
            e.Graphics.DrawString(text, printFont10, Brushes.Black, LinkerRand, zeile);
            // The second line starts again at the left column, so x is reassigned here rather than
            // added to.
            x = e.Graphics.MeasureString(text, printFont10).Width;

            text = "nicht";
            e.Graphics.DrawString(text, printFont10Bku, Brushes.Black, LinkerRand + x, zeile);
            x += e.Graphics.MeasureString(text, printFont10Bku).Width;

            text = "an das " + DakotaConstant.SolratiaTrustCenter + "!";
            e.Graphics.DrawString(text, printFont10, Brushes.Black, LinkerRand + x, zeile);
            zeile += AbsatzAbstand;
            zeile += AbsatzAbstand;
        }

        private void DruckeFirmenAngaben(PrintPageEventArgs e)
        {
            var text = "Firmenangaben";
            e.Graphics.DrawString(text, printFont12Bu, Brushes.Black, LinkerRand, zeile);
            zeile += ZeilenAbstand;
            zeile += ZeilenAbstand;

            text = DakotaVariante.GetBezeichnungDerId() + ":";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            // Zertifikat.Antrag is cast to ZertifikatsDaten for each field. If it holds another
            // type, the cast throws InvalidCastException from inside Print, and Drucken reports
            // the message through err.
            e.Graphics.DrawString(((ZertifikatsDaten)Zertifikat.Antrag).Id, printFont10, Brushes.Black, 260, zeile);
            zeile += ZeilenAbstand;

            text = "Institution/Firma:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(((ZertifikatsDaten)Zertifikat.Antrag).Institution, printFont10, Brushes.Black, 260, zeile);
            zeile += ZeilenAbstand;

            if (IsFolgeAntrag)
            {
                text = "Straße:";
                e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
                e.Graphics.DrawString(((ZertifikatsDaten)Zertifikat.Antrag).Strasse + " " + Zertifikat.Antrag.HausNummer, printFont10, Brushes.Black, 260, zeile);
                zeile += ZeilenAbstand;

                text = "Land/PLZ/Ort:";
                e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
                // A blank Land falls back to D. For example, Land blank, Postleitzahl 12345 and
                // Ort Musterstadt give "D-12345 Musterstadt".
                text = string.Format(DakotaConstant.FormatProvider, "{0}-{1} {2}", !string.IsNullOrWhiteSpace(Zertifikat.Antrag.Land) ? Zertifikat.Antrag.Land : "D", ((ZertifikatsDaten)Zertifikat.Antrag).Postleitzahl, ((ZertifikatsDaten)Zertifikat.Antrag).Ort);
                e.Graphics.DrawString(text, printFont10, Brushes.Black, 260, zeile);
                zeile += ZeilenAbstand;

                text = "Telefon:";
                e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
                e.Graphics.DrawString(((ZertifikatsDaten)Zertifikat.Antrag).Telefon.Nummer, printFont10, Brushes.Black, 260, zeile);
                zeile += ZeilenAbstand;
            }
            // Two extra ZeilenAbstand steps leave a blank line before the contact block, whether
            // or not the address rows were printed.
            zeile += ZeilenAbstand;
            zeile += ZeilenAbstand;
        }

        /// <summary>
        /// Prints the contact name, the Unverschluesselt value of the application's Kennwort, and
        /// the security question and answer. A blank question or answer is printed as leer.
        /// </summary>
        private void DruckeAnsprechpartner(PrintPageEventArgs e)
        {
            var text = "Kontaktperson:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(((ZertifikatsDaten)Zertifikat.Antrag).AnsprechPartner, printFont10, Brushes.Black, 260, zeile);
            zeile += ZeilenAbstand;

            text = "Passwort:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(Zertifikat.Antrag.Kennwort.Unverschluesselt, printFont10, Brushes.Black, 260, zeile);
            zeile += ZeilenAbstand;

            text = "Sicherheitsfrage:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(!string.IsNullOrWhiteSpace(Zertifikat.Sicherheitsfrage.Unverschluesselt) ? Zertifikat.Sicherheitsfrage.Unverschluesselt : "leer", printFont10, Brushes.Black, 260, zeile);
            zeile += ZeilenAbstand;

            // The long label is split over two rows, and the answer is drawn on the second row
            // next to Kundenkennwort.
            text = "Sicherheitsantwort/";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            zeile += ZeilenAbstand;
            text = "Kundenkennwort:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(!string.IsNullOrWhiteSpace(Zertifikat.Sicherheitsantwort.Unverschluesselt) ? Zertifikat.Sicherheitsantwort.Unverschluesselt : "leer", printFont10, Brushes.Black, 260, zeile);

            // There is no ZeilenAbstand after the answer row, so only the two paragraph steps (70
            // units) separate it from Versandart.
            zeile += AbsatzAbstand;
            zeile += AbsatzAbstand;
        }

        /// <summary>
        /// The heading and the transmission type name share one row, and the settings for that type
        /// follow. Types not listed in the switch get only the heading row.
        /// </summary>
        private void DruckeVersandArt(PrintPageEventArgs e)
        {
            var text = "Versandart";
            e.Graphics.DrawString(text, printFont12Bu, Brushes.Black, LinkerRand, zeile);

            text = new UebertragungCore.UebertragungCore().UebertragungsartBezeichnung(Zertifikat.UebertragungsArt);
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, 260, zeile);
            zeile += ZeilenAbstand;
            zeile += ZeilenAbstand;

            switch (Zertifikat.UebertragungsArt)
            {
                case TransmissionType.Smtp:
                    DruckeSmtpEinstellungen(e);
                    break;
                case TransmissionType.Mapi:
                    DruckeMapiEinstellungen(e);
                    break;
                case TransmissionType.VerzeichnisAusgabe:
                    DruckeVerzeichnisAusgabeEinstellungen(e);
                    break;
                // For the combined type, at most one web proxy block is printed, with HTTP taking
                // precedence over HTTPS. It is followed by one fallback block: SMTP if configured,
                // otherwise MAPI, otherwise none.
                case TransmissionType.SmtpAndSoapOrMailProxy:
                    if (ProxyKonfiguration.HttpProxy.UeberProxy)
                    {
                        DruckeProxyEinstellungen(e, ProxyKonfiguration.HttpProxy);
                    }
                    else if (ProxyKonfiguration.HttpsProxy.UeberProxy)
                    {
                        DruckeProxyEinstellungen(e, ProxyKonfiguration.HttpsProxy);
                    }
                    if (Zertifikat.SmtpEinstellungen != null)
                    {
                        // The text contains a line break, so it takes two rows. The two
                        // ZeilenAbstand steps below move past both rows before the settings are
                        // drawn.
                        text = string.Format(DakotaConstant.FormatProvider, "Ersatzverfahren \"dakota E-Mail\" nutzen,{0}wenn die Übertragung an den Kommunikationsserver nicht möglich ist", Environment.NewLine);
                        e.Graphics.DrawString(text, printFont10, Brushes.Black, 330, zeile);
                        zeile += ZeilenAbstand;
                        zeile += ZeilenAbstand;
                        DruckeSmtpEinstellungen(e);
                        // break keeps the MAPI fallback from also being printed when SMTP settings
                        // exist.
                        break;
                    }
                    if (Zertifikat.MapiEinstellungen != null)
                    {
                        text = string.Format(DakotaConstant.FormatProvider, "Ersatzverfahren \"E-Mail-Standardprogramm\" nutzen,{0}wenn die Übertragung an den Kommunikationsserver nicht möglich ist", Environment.NewLine);
                        e.Graphics.DrawString(text, printFont10, Brushes.Black, 330, zeile);
                        zeile += ZeilenAbstand;
                        zeile += ZeilenAbstand;
                        DruckeMapiEinstellungen(e);
                    }
                    break;
            }
        }

        /// <summary>
        /// Values are drawn at x 330, to the right of the longer labels such as Verschlüsselter
        /// Verbindungstyp.
        /// </summary>
        private void DruckeSmtpEinstellungen(PrintPageEventArgs e)
        {
            var text = "Postausgangsserver (SMTP):";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.Server, printFont10, Brushes.Black, 330, zeile);
            zeile += ZeilenAbstand;

            text = "E-Mail-Adresse:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.AbsenderEmailAdresse.Adresse, printFont10, Brushes.Black, 330, zeile);
            zeile += ZeilenAbstand;

            // The user name and password rows appear only when AuthentifizierungNotwendig reports
            // that sign-in is needed.
            if (Zertifikat.SmtpEinstellungen.Einstellungen.AuthentifizierungNotwendig())
            {
                text = "Benutzername:";
                e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
                e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Benutzername, printFont10, Brushes.Black, 330, zeile);
                zeile += ZeilenAbstand;

                text = "Kennwort:";
                e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
                e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.AnmeldeInformation.Kennwort.Unverschluesselt, printFont10, Brushes.Black, 330, zeile);
                zeile += ZeilenAbstand;
            }

            // The SPA note has no label and is drawn in the value column.
            if (Zertifikat.SmtpEinstellungen.Einstellungen.SPAErforderlich)
            {
                text = "Anmeldung mithilfe der gesicherten Kennwortauthentifizierung (SPA) ist erforderlich";
                e.Graphics.DrawString(text, printFont10B, Brushes.Black, 330, zeile);
                zeile += ZeilenAbstand;
            }

            text = "Anschlussnummer (Port):";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            // InvariantCulture keeps the port text independent of the current culture.
            e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.Port.ToString(CultureInfo.InvariantCulture), printFont10, Brushes.Black, 330, zeile);
            zeile += ZeilenAbstand;

            text = "Verschlüsselter Verbindungstyp:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.BezeichnungDesVerschluesseltenVerbindungsTyp(Zertifikat.SmtpEinstellungen.Einstellungen.VerschluesselterVerbindungsTyp), printFont10, Brushes.Black, 330, zeile);
            zeile += ZeilenAbstand;

            text = "Voll qualifizierter Hostname:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(Zertifikat.SmtpEinstellungen.Einstellungen.HeloDomain, printFont10, Brushes.Black, 330, zeile);
            zeile += ZeilenAbstand;

            // An extra ZeilenAbstand leaves a blank line before the SMTP proxy block. In the
            // combined type, this block can follow a web proxy block printed earlier.
            if (ProxyKonfiguration.SmtpProxy.UeberProxy)
            {
                zeile += ZeilenAbstand;
                DruckeProxyEinstellungen(e, ProxyKonfiguration.SmtpProxy);
            }
        }

        /// <summary>
        /// Prints four rows and advances zeile by 80 in total. Server and port share one row, so
        /// server proxy with port 8080 gives "proxy : 8080".
        /// </summary>
        private void DruckeProxyEinstellungen(PrintPageEventArgs e, Proxy proxy)
        {
            var text = "Proxyeinstellungen";
            e.Graphics.DrawString(text, printFont10Bu, Brushes.Black, LinkerRand, zeile);
            zeile += ZeilenAbstand;

            text = "Server, Port:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(proxy.Server.Unverschluesselt + " : " + proxy.Port.ToString(CultureInfo.InvariantCulture), printFont10, Brushes.Black, 330, zeile);
            zeile += ZeilenAbstand;

            text = "Benutzername:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(proxy.AnmeldeInformation.Benutzername, printFont10, Brushes.Black, 330, zeile);
            zeile += ZeilenAbstand;

            text = "Kennwort:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(proxy.AnmeldeInformation.Kennwort.Unverschluesselt, printFont10, Brushes.Black, 330, zeile);
            zeile += ZeilenAbstand;
        }

        private void DruckeMapiEinstellungen(PrintPageEventArgs e)
        {
            e.Graphics.DrawString("E-Mail-Standardprogramm:", printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(Zertifikat.MapiEinstellungen.Einstellungen.EmailClient, printFont10, Brushes.Black, 330, zeile);
            zeile += ZeilenAbstand;
        }

        /// <summary>
        /// This is the last item on the page, so zeile is not advanced. The path is drawn in a 540
        /// by 20 rectangle starting at x 260, so it ends at x 800 and stays on one row.
        /// EllipsisPath replaces the middle of a longer path with an ellipsis and keeps as much of
        /// the final segment as fits.
        /// </summary>
        private void DruckeVerzeichnisAusgabeEinstellungen(PrintPageEventArgs e)
        {
            e.Graphics.DrawString("Ausgabeverzeichnis:", printFont10B, Brushes.Black, LinkerRand, zeile);
            string ausgabeverzeichnis = Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
            var ausgabeverzeichnisFormat = new StringFormat { Trimming = StringTrimming.EllipsisPath };
            var ausgabeverzeichnisRect = new Rectangle(new Point(260, zeile), new Size(540, ZeilenAbstand));
            e.Graphics.DrawString(ausgabeverzeichnis, printFont10, Brushes.Black, ausgabeverzeichnisRect, ausgabeverzeichnisFormat);
        }
    }
}
