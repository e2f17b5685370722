/*
 * Draws one page that sums up a certificate's configuration: a header with the logo, a title with
 * the Lizenznummer, a notice, company data, contact and security data, and the transmission
 * settings. Drucken.Konfiguration creates an instance with IsFolgeAntrag, sets DakotaVariante,
 * DakotaVersion and Zertifikat, and attaches DruckeSeiten to PrintDocument.PrintPage. Each section
 * method draws at zeile, inherited from DruckenBase, and then moves it down, so the call order in
 * DruckeSeite1 fixes the layout. HasMorePages is never set, so the job ends after this page.
 * Positions are fixed numbers in the printer Graphics' default hundredths of an inch; only the
 * date footer uses MarginBounds.
 */
using SOLRATIA.dakota.SolratiaFunctions;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Smtp;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.ZertifizierungsAntrag;
using System;
using System.Drawing;
using System.Drawing.Printing;
using ZertifikatsDaten = SOLRATIA.dakota.Datentypen.ZertifikatsDaten;
using TransmissionType = SOLRATIA.dakota.Datentypen.Enumeration.TransmissionType;
using LogonType = SOLRATIA.dakota.Datentypen.LogonType;

namespace SOLRATIA.dakota.Drucken
{
    /// <summary>
    /// Hilfsklasse für das Drucken der konfigurierten Daten, die im Zertifikat gespeichert wurden.
    /// </summary>
    public class KonfigurationDrucken : DruckenBase
    {
        /// <summary>
        /// Die Kopfzeile für den Ausdruck.
        /// </summary>
        public const string Kopfzeile = "SOLRATIA Beispielhaus für \nMusterdienste AG";
        /// <summary>
        /// Set only by the constructor; when true, DruckeFirmenAngaben adds rows for the street,
        /// Land/PLZ/Ort and the phone number.
        /// </summary>
        private bool IsFolgeAntrag { get; set; }
        /// <summary>
        /// ZeilenAbstand (20) moves down one row and AbsatzAbstand (35) adds a paragraph gap;
        /// Tabulator (180) and TabulatorVersandArt (250) are added to LinkerRand (80), so values
        /// start at x 260 in the general sections and at x 330 in the SMTP rows.
        /// </summary>
        private const int ZeilenAbstand = 20;
        private const int AbsatzAbstand = 35;
        private const int Tabulator = 180;
        private const int TabulatorVersandArt = 250;
        private const int LinkerRand = 80;

        /// <summary>
        /// Der Konstruktor.
        /// </summary>
        /// <param name="isFolgeAntrag">Mit Standardwert <see langword="false"/>. Bei <see langword="true"/> wird die Seite 2 nicht gedruckt und andere Text eingefügt.</param>
        public KonfigurationDrucken(
            bool isFolgeAntrag)
        {
            this.IsFolgeAntrag = isFolgeAntrag;
            // Starts at 40, half of LinkerRand, so the header is drawn 0.4 inch from the top edge.
            zeile = LinkerRand / 2;
        }

        /// <summary>
        /// die aktuelle dakota Version
        /// </summary>
        public DakotaVariante DakotaVariante
        {
            // Can be set but not read from outside; DruckeSeite1 and DruckeFirmenAngaben build a
            // Variante from it for the title and the Id label.
            private get;
            set;
        }

        /// <summary>
        /// das Zertifikat dessen Einstellungen gedruckt werden.
        /// </summary>
        public Zertifikat Zertifikat
        {
            // Must be set, with its Antrag, before printing, because the section methods read both
            // directly.
            private get;
            set;
        }

        /// <summary>
        /// Zeichnet den Inhalt der Seiten, die gedruckt wird.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">PrintPageEventArgs von der Drucken Methode</param>
        public void DruckeSeiten(object sender, PrintPageEventArgs e)
        {
            // Resets zeile to 40 each time the handler runs; without this, a second PrintPage call
            // on the same instance would start where the last page ended.
            this.zeile = LinkerRand / 2;
            // The body uses the moving zeile, but the footer below uses a fixed y of 1120, about
            // 11.2 inches down, whatever height the body reached.
            this.DruckeSeite1(e);

            //versionsnummer
            e.Graphics.DrawString(
                this.DakotaVersion,
                printFont9,
                Brushes.Black,
                80,
                1120);

            //druckdatum mittig
            var dokumentenInformation = $"Druckdatum: {DateTime.Now:dd.MM.yyyy HH:mm:ss}";
            // The date is centred across the printable width: the rectangle spans MarginBounds
            // horizontally at y 1120 with the height of one line of the font, and the StringFormat
            // centres the text within it.
            var rectF = new Rectangle(
                e.MarginBounds.Left,
                1120,
                e.MarginBounds.Width,
                printFont9.Height);

            using (var verticalTextAlignment = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                e.Graphics.DrawString(
                    dokumentenInformation,
                    printFont9,
                    Brushes.Black,
                    rectF,
                    verticalTextAlignment);
            }

            //seitenangabe
            e.Graphics.DrawString(
                $"Seite: 1 von 1",
                printFont9,
                Brushes.Black,
                665,
                1120);
        }

        /// <summary>
        /// Draws the two-line Kopfzeile at the left margin and the logo at x 620, 180 wide and 88
        /// high, starting 30 units above zeile so that it sits beside the text; then moves zeile
        /// down 60, for example from 40 to 100.
        /// </summary>
        private void DruckeKopfzeile(PrintPageEventArgs e)
        {
            e.Graphics.DrawString(Kopfzeile, printFont9B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawImage(Properties.Resources.solratia_logo, 620, zeile - 30, Tabulator, 88);
            zeile += 60;
        }
        /// <summary>
        /// Traced without a Folgeantrag, the header is at y 40, the title at 135, the notice at
        /// 205, Firmenangaben at 295, Kontaktperson at 415 and Versandart at 565; with a
        /// Folgeantrag the last two move down 60 units.
        /// </summary>
        private void DruckeSeite1(PrintPageEventArgs e)
        {
            // Antragsseite 1
            DruckeKopfzeile(e);

            zeile += AbsatzAbstand;

            var documentName = "Zusammenfassung Ihrer " + new Variante.Variante(new DakotaVariantenContext(DakotaVariante)).Name + " Konfiguration";
            e.Graphics.DrawString(documentName, printFont14B,
                Brushes.Black, LinkerRand, zeile);

            // The title's measured width puts the Lizenznummer 60 units to its right on the same
            // row.
            var width = e.Graphics.MeasureString(documentName, printFont14B).Width;

            // The y offset is the title's 14-point height minus the 12-point height, so the
            // bottoms of the two text boxes line up although the font sizes differ.
            e.Graphics.DrawString($"Lizenznummer {this.Zertifikat.LizenzNummer}", printFont12B,
                Brushes.Black, LinkerRand + width + 60, zeile + e.Graphics.MeasureString(documentName, printFont14B).Height - e.Graphics.MeasureString(documentName, printFont12B).Height);

            zeile += AbsatzAbstand;
            zeile += AbsatzAbstand;
            this.DruckeHinweis(e);
            this.DruckeFirmenAngaben(e);
            this.DruckeAnsprechpartner(e);
            this.DruckeVersandArt(e);
        }

        /// <summary>
        /// Builds each sentence from three pieces and draws the middle word in bold italic
        /// underline; each piece starts at LinkerRand plus the measured widths of the pieces before
        /// it, so changing a text or a font moves the later pieces with it.
        /// </summary>
        private void DruckeHinweis(PrintPageEventArgs e)
        {
            var text = "Hinweis: Der Ausdruck ist ";
            e.Graphics.DrawString(text, printFont10, Brushes.Black, LinkerRand, zeile);
            var width = e.Graphics.MeasureString(text, printFont10).Width;

            text = "nur";
            e.Graphics.DrawString(text, printFont10Bku, Brushes.Black,
                LinkerRand + width, zeile);

            width += e.Graphics.MeasureString(text, printFont10Bku).Width;

            text = "für Ihre Unterlagen bestimmt. Bitte bewahren Sie ihn sorgfältig auf!";
            e.Graphics.DrawString(text, printFont10, Brushes.Black, LinkerRand + width, zeile);

            zeile += ZeilenAbstand;

            text = "Bitte senden Sie diesen Ausdruck";
            e.Graphics.DrawString(text, printFont10, Brushes.Black, LinkerRand, zeile);
            // width is reset here, not added to, because the second sentence starts again at the
            // left margin.
            width = e.Graphics.MeasureString(text, printFont10).Width;

            text = "nicht";
            e.Graphics.DrawString(text, printFont10Bku, Brushes.Black,
                LinkerRand + width, zeile);

            width += e.Graphics.MeasureString(text, printFont10Bku).Width;

            text = $"an das {DakotaConstant.SolratiaTrustCenter}!";
            e.Graphics.DrawString(text, printFont10, Brushes.Black, LinkerRand + width, zeile);

            zeile += AbsatzAbstand;
            zeile += AbsatzAbstand;
        }

        private void DruckeFirmenAngaben(PrintPageEventArgs e)
        {
            //Firmenangaben 

            e.Graphics.DrawString("Firmenangaben", printFont12Bu, Brushes.Black, LinkerRand, zeile);
            zeile += ZeilenAbstand;
            zeile += ZeilenAbstand;
            // The Id label comes from the variant's IdBezeichnung, so its wording changes with
            // DakotaVariante.
            var text = $"{new Variante.Variante(new DakotaVariantenContext(this.DakotaVariante)).IdBezeichnung}:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(this.Zertifikat.Antrag.Id, printFont10, Brushes.Black, LinkerRand + Tabulator, zeile);
            zeile += ZeilenAbstand;
            text = "Institution/Firma:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(this.Zertifikat.Antrag.Institution, printFont10, Brushes.Black, LinkerRand + Tabulator, zeile);
            zeile += ZeilenAbstand;
            // Address and phone rows are printed only for a Folgeantrag; otherwise the section
            // shows just Id and Institution, and everything below sits 60 units higher.
            if (this.IsFolgeAntrag)
            {
                text = "Straße:";
                e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
                var strasse = this.Zertifikat.Antrag.Strasse + " " + this.Zertifikat.Antrag.HausNummer;
                e.Graphics.DrawString(strasse, printFont10, Brushes.Black, LinkerRand + Tabulator, zeile);
                zeile += ZeilenAbstand;
                text = "Land/PLZ/Ort:";
                e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
                // A null, empty or whitespace Land falls back to "D", and a hyphen joins it to the
                // postcode, giving "D-", then Postleitzahl, a space and Ort.
                var land = (string.IsNullOrWhiteSpace(this.Zertifikat.Antrag.Land) ? "D" : this.Zertifikat.Antrag.Land) + "-";
                var ortPLZ = land + this.Zertifikat.Antrag.Postleitzahl + " " + this.Zertifikat.Antrag.Ort;
                e.Graphics.DrawString(ortPLZ, printFont10, Brushes.Black, LinkerRand + Tabulator, zeile);
                zeile += ZeilenAbstand;
                text = "Telefon:";
                e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
                e.Graphics.DrawString(this.Zertifikat.Antrag.Telefon.Nummer, printFont10, Brushes.Black, LinkerRand + Tabulator, zeile);
                zeile += ZeilenAbstand;
            }
            zeile += ZeilenAbstand;
            zeile += ZeilenAbstand;
        }

        /// <summary>
        /// Prints the contact person, the Unverschluesselt value of Kennwort, and the security
        /// question and answer, each value in the column at LinkerRand + Tabulator.
        /// </summary>
        private void DruckeAnsprechpartner(PrintPageEventArgs e)
        {
            var text = "Kontaktperson:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(this.Zertifikat.Antrag.AnsprechPartner, printFont10, Brushes.Black, LinkerRand + Tabulator, zeile);
            zeile += ZeilenAbstand;
            text = "Passwort:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(this.Zertifikat.Antrag.Kennwort.Unverschluesselt, printFont10, Brushes.Black, LinkerRand + Tabulator, zeile);
            zeile += ZeilenAbstand;
            text = "Sicherheitsfrage:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);

            // A null, empty or whitespace question prints "leer" so that the row is not blank.
            e.Graphics.DrawString(
                string.IsNullOrWhiteSpace(this.Zertifikat.Sicherheitsfrage.Unverschluesselt) ? "leer" : this.Zertifikat.Sicherheitsfrage.Unverschluesselt,
                printFont10,
                Brushes.Black,
                LinkerRand + Tabulator,
                zeile);

            zeile += ZeilenAbstand;
            // The label for the answer is split over two rows and the value goes on the second, so
            // this block uses two row steps.
            text = "Sicherheitsantwort/";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);
            zeile += ZeilenAbstand;
            text = "Kundenkennwort:";
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand, zeile);

            e.Graphics.DrawString(
                string.IsNullOrWhiteSpace(this.Zertifikat.Sicherheitsantwort.Unverschluesselt) ? "leer" : this.Zertifikat.Sicherheitsantwort.Unverschluesselt,
                printFont10,
                Brushes.Black,
                LinkerRand + Tabulator,
                zeile);

            zeile += AbsatzAbstand;
            zeile += AbsatzAbstand;
        }

        /// <summary>
        /// Prints the Versandart heading, puts the type's description on the same row, then adds
        /// the settings for that type; without a Folgeantrag the settings start at y 605.
        /// </summary>
        private void DruckeVersandArt(PrintPageEventArgs e)
        {
            //Versandart
            var text = "Versandart";
            e.Graphics.DrawString(text, printFont12Bu, Brushes.Black, LinkerRand, zeile);

            // The certificate's TransmissionType is cast to UebertragungCore.TransmissionType, and
            // the cast maps by numeric value, so both enums must keep matching values for the
            // right description to appear.
            text = new UebertragungCore.UebertragungCore().UebertragungsartBezeichnung((UebertragungCore.TransmissionType)this.Zertifikat.UebertragungsArt);
            e.Graphics.DrawString(text, printFont10B, Brushes.Black, LinkerRand + Tabulator, zeile);
            zeile += ZeilenAbstand;
            zeile += ZeilenAbstand;
            // Smtp and VerzeichnisAusgabe print their own settings; Http prints the SMTP settings
            // only as a fallback when SmtpEinstellungen is set; any other value prints nothing
            // below the heading.
            switch (this.Zertifikat.UebertragungsArt)
            {
                case TransmissionType.Smtp:
                    this.DruckeSmtpEinstellungen(e);
                    break;
                case TransmissionType.VerzeichnisAusgabe:
                    this.DruckeVerzeichnisAusgabeEinstellungen(e);
                    break;
                case TransmissionType.Http:
                    if (this.Zertifikat.SmtpEinstellungen != null)
                    {
                        // Environment.NewLine makes the note two rows high, which is why zeile
                        // moves down two steps after it.
                        text = "Ersatzverfahren \"dakota E-Mail\" nutzen," + Environment.NewLine +
                            "wenn die Übertragung an den Kommunikationsserver nicht möglich ist";
                        e.Graphics.DrawString(text, printFont10, Brushes.Black,
                            LinkerRand + TabulatorVersandArt, zeile);

                        zeile += ZeilenAbstand;
                        zeile += ZeilenAbstand;
                        this.DruckeSmtpEinstellungen(e);
                    }
                    break;
            }
        }

        /// <summary>
        /// Prints the SMTP settings as label/value rows, with values at x 330. It reads
        /// SmtpEinstellungen.Einstellungen directly, so it is only called when SmtpEinstellungen is
        /// set, as the Http case checks.
        /// </summary>
        private void DruckeSmtpEinstellungen(PrintPageEventArgs e)
        {
            var smtp = this.Zertifikat.SmtpEinstellungen.Einstellungen;

            var beschriftung = "Postausgangsserver (SMTP):";
            e.Graphics.DrawString(beschriftung, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(smtp.Server, printFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, zeile);
            zeile += ZeilenAbstand;
            beschriftung = "E-Mail-Adresse:";
            e.Graphics.DrawString(beschriftung, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(smtp.SenderEmailAdress.Adresse, printFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, zeile);
            zeile += ZeilenAbstand;
            beschriftung = "Anmelden mit:";
            e.Graphics.DrawString(beschriftung, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(smtp.LogonType.GetEnumDescription(), printFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, zeile);
            zeile += ZeilenAbstand;
            // Only UserNamePassword and OutlookOAuth add rows; other logon types show only the
            // "Anmelden mit" row.
            if (smtp.LogonType == LogonType.UserNamePassword)
            {
                beschriftung = "Benutzername:";
                e.Graphics.DrawString(beschriftung, printFont10B, Brushes.Black, LinkerRand, zeile);
                e.Graphics.DrawString(smtp.LogonData.User, printFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, zeile);

                zeile += ZeilenAbstand;
            }
            else if (smtp.LogonType == LogonType.OutlookOAuth)
            {
                // The OAuth values use null-conditional access, so a missing OAuthOulook yields
                // null strings instead of an exception.
                beschriftung = "Client-ID:";
                e.Graphics.DrawString(beschriftung, printFont10B, Brushes.Black, LinkerRand, zeile);
                e.Graphics.DrawString(smtp.OAuthOulook?.ClientId, printFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, zeile);

                zeile += ZeilenAbstand;

                beschriftung = "Tenant-ID:";
                e.Graphics.DrawString(beschriftung, printFont10B, Brushes.Black, LinkerRand, zeile);
                e.Graphics.DrawString(smtp.OAuthOulook?.TenantId, printFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, zeile);

                zeile += ZeilenAbstand;

                beschriftung = "Rediret-URI:";
                e.Graphics.DrawString(beschriftung, printFont10B, Brushes.Black, LinkerRand, zeile);
                e.Graphics.DrawString(smtp.OAuthOulook?.RedirectUri, printFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, zeile);

                zeile += ZeilenAbstand;

                beschriftung = "Scopes:";
                e.Graphics.DrawString(beschriftung, printFont10B, Brushes.Black, LinkerRand, zeile);
                e.Graphics.DrawString(smtp.OAuthOulook?.Scopes, printFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, zeile);

                zeile += ZeilenAbstand;
            }

            if (smtp.SPARequired)
            {
                beschriftung = "Anmeldung mithilfe der gesicherten Kennwortauthentifizierung (SPA) ist erforderlich";
                e.Graphics.DrawString(beschriftung, printFont10B, Brushes.Black, LinkerRand + TabulatorVersandArt, zeile);

                zeile += ZeilenAbstand;
            }
            beschriftung = "Anschlussnummer (Port):";
            e.Graphics.DrawString(beschriftung, printFont10B, Brushes.Black, LinkerRand, zeile);
            // Formatted with the invariant culture so the port text does not depend on the
            // machine's culture.
            e.Graphics.DrawString(smtp.Port.ToString(System.Globalization.CultureInfo.InvariantCulture), printFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, zeile);
            zeile += ZeilenAbstand;
            beschriftung = "Verschlüsselter Verbindungstyp:";
            e.Graphics.DrawString(beschriftung, printFont10B, Brushes.Black, LinkerRand, zeile);
            e.Graphics.DrawString(smtp.EncryptedConnectionType.GetEnumDescription(), printFont10, Brushes.Black, LinkerRand + TabulatorVersandArt, zeile);
            zeile += ZeilenAbstand;
            beschriftung = "Voll qualifizierter Hostname:";
            e.Graphics.DrawString(beschriftung, printFont10B, Brushes.Black, LinkerRand, zeile);

            e.Graphics.DrawString(
                smtp.EhloDomain,
                printFont10,
                Brushes.Black,
                LinkerRand + TabulatorVersandArt,
                zeile);

            zeile += ZeilenAbstand;
        }

        /// <summary>
        /// Prints the output directory on one clipped row; it is the last item on the page, so
        /// zeile does not move afterwards.
        /// </summary>
        private void DruckeVerzeichnisAusgabeEinstellungen(PrintPageEventArgs e)
        {
            e.Graphics.DrawString("Ausgabeverzeichnis:", printFont10B, Brushes.Black, LinkerRand, zeile);

            var verzeichnis = this.Zertifikat.VerzeichnisAusgabeEinstellungen.Einstellungen.AusgabeVerzeichnis;
            using var format = new StringFormat
            {
                Trimming = StringTrimming.EllipsisPath,
            };

            //wenn Text nicht in die Zeile passt, dann werden Auslasszeichen (...) eingefügt
            var rectF = new Rectangle(
                new Point(LinkerRand + Tabulator, zeile),
                new Size(LinkerRand + 460, ZeilenAbstand));

            // The box starts at x 260 and is 540 wide and 20 high, so it ends at x 800;
            // EllipsisPath keeps the start and the final part of a long path and replaces the
            // middle with an ellipsis.
            e.Graphics.DrawString(verzeichnis, printFont10, Brushes.Black, rectF, format);
        }
    }
}
