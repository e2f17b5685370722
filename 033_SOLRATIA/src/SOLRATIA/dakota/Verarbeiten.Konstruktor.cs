using System;
using System.Linq;
using System.Windows.Forms;

using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.FunktionenCore.Services;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Stammdaten;

using SOLRATIA.ExtraGenerator.Datentypen;

using SOLRATIA.ExtraGenerator.Datentypen.Exceptions;


using SOLRATIA.ExtraGenerator.Generator;
using SOLRATIA.ExtraGenerator.Http;


using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota;

public partial class Verarbeiten
{
        /// <summary>
        /// Initialisiert ein neues Objekt der <see cref="Verarbeiten"/> Klasse.
        /// </summary>
        /// <param name="serviceProvider">Der Service-Provider.</param>
        /// <param name="dateiVersand">Die Datei-Versend-Anwendung.</param>
        /// <param name="extraRequestBuilderService">Der ExtraRequestBuilderService.</param>
        /// <param name="cryptServices">Der Crypt-Service.</param>
        /// <param name="extraGeneratorService">Der ExtraGeneratorService.</param>
        /// <param name="verarbeitenService">Der VearbeitenService.</param>
        /// <param name="helper">Die Helper-Funktion.</param>
        public Verarbeiten(IServiceProvider serviceProvider, IDateiVersand dateiVersand, IExtraRequestBuilderService extraRequestBuilderService, CryptServices.CryptServices cryptServices, ExtraGeneratorService extraGeneratorService, VerarbeitenService verarbeitenService, Helper.Helper helper)
        {
            ArgumentNullException.ThrowIfNull(serviceProvider);
            ArgumentNullException.ThrowIfNull(dateiVersand);
            ArgumentNullException.ThrowIfNull(extraRequestBuilderService);
            ArgumentNullException.ThrowIfNull(cryptServices);
            ArgumentNullException.ThrowIfNull(extraGeneratorService);
            ArgumentNullException.ThrowIfNull(verarbeitenService);
            ArgumentNullException.ThrowIfNull(helper);

            ServiceProvider = serviceProvider;

            DateiVersand = dateiVersand;
            ExtraRequestBuilderService = extraRequestBuilderService;
            CryptServices = cryptServices;
            ExtraGeneratorService = extraGeneratorService;
            VerarbeitenService = verarbeitenService;

            Helper = helper;

            // The logger and the other services come from the provider and throw if they are not
            // registered.
            Logger = serviceProvider.GetRequiredService<ILogger<Verarbeiten>>();

            DakotaXml = new extraCore.DakotaXml(ServiceProvider.GetRequiredService<ILogger<extraCore.DakotaXml>>(), Helper);
            MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
            FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();
        }

        /// <summary>
        /// Gets oder setzt die Anzahl erhaltener Extra-Quittungen.
        /// </summary>
        /// <value>
        /// Anzahl erhaltener Extra-Quittungen.
        /// </value>
        public int AnzahlExtraQuittungen { get; set; }

        /// <summary>
        /// Gets oder setzt die Anzahl initiierter Extra-Statusabfragen.
        /// </summary>
        /// <value>
        /// Anzahl initiierter Extra-Statusabfragen.
        /// </value>
        public int AnzahlExtraStatusabfragen { get; set; }

        /// <summary>
        /// Gets oder setzt die Anzahl verarbeiteter Nutzdatendateien.
        /// </summary>
        /// <value>
        /// Anzahl verarbeiteter Nutzdatendateien.
        /// </value>
        public int AnzahlNutzdatenDateien { get; set; }

        /// <summary>
        /// Gets oder setzt die Anzahl verarbeiteter Dateien.
        /// </summary>
        /// <value>
        /// Anzahl verarbeiteter Dateien.
        /// </value>
        public int AnzahlVerarbeiteteDateien { get; set; }

        /// <summary>
        /// Gets oder setzt die Anzahl verschlüsselter Dateien.
        /// </summary>
        /// <value>
        /// Anzahl verschlüsselter Dateien.
        /// </value>
        public int AnzahlVerschluesselteDateien { get; set; }

        /// <summary>
        /// Gets die Datei-Versand-Anwendung.
        /// </summary>
        /// <value>
        /// Datei-Versand-Anwendung.
        /// </value>
        public IDateiVersand DateiVersand { get; }

        /// <summary>
        /// Gets oder setzt einen Wert, der bestimmt, ob ein synchroner Inhaltsfehler aufgetreten ist.
        /// </summary>
        /// <value>
        /// Gibt den Wert <c>true</c> zurück, wenn ein synchroner Inhaltsfehler aufgetreten ist.
        /// </value>
        public bool IsSynchronousContentError { get; set; }

        /// <summary>
        /// Gets oder setzt einen Wert, der bestimmt, ob ein synchroner Technischer Fehler aufgetreten ist.
        /// </summary>
        /// <value>
        /// Gibt den Wert <c>true</c> zurück, wenn ein synchroner Technischer Fehler aufgetreten ist.
        /// </value>
        public bool IsSynchronousTechnicalError { get; set; }


        /// <summary>
        /// Gets den Crypt-Service.
        /// </summary>
        private CryptServices.CryptServices CryptServices { get; }

        /// <summary>
        /// Gets die MessageBox-Service.
        /// </summary>
        private IMessageBoxService MessageBoxService { get; }

        /// <summary>
        /// Gets die DakotaXml-Funktionen.
        /// </summary>
        private extraCore.DakotaXml DakotaXml { get; }

        /// <summary>
        /// Gets oder setzt das Fortschrittsformular.
        /// </summary>
        private Form? FortschrittFormular { get; set; }

        /// <summary>
        /// Gets oder setzt die Parent-Fenster-Objekt (steht für die Anzeige des Fortschrittsformulars).
        /// </summary>
        private IWin32Window? FortschrittFormularOwner { get; set; }

        /// <summary>
        /// Gets den ExtraGeneratorService.
        /// </summary>
        private ExtraGeneratorService ExtraGeneratorService { get; }

        /// <summary>
        /// Gets den ExtraRequestBuilderService.
        /// </summary>
        private IExtraRequestBuilderService ExtraRequestBuilderService { get; }

        /// <summary>
        /// Gets die Formular-Hilfsfunktionen.
        /// </summary>
        private FormularHelper FormularHelper { get; }

        /// <summary>
        /// Gets die Helper-Funktionen.
        /// </summary>
        private Helper.Helper Helper { get; }

        /// <summary>
        /// Gets den Logdatei-Schreiber.
        /// </summary>
        /// <value>
        /// Logdatei-Schreiber.
        /// </value>
        private ILogger Logger { get; }

        /// <summary>
        /// Gets oder setzt das Ergebnis des HTTP-Versands.
        /// </summary>
        /// <value>
        /// Ergebnis des HTTP-Versands.
        /// </value>
        private BgwResponseResult ResponseResult { get; set; }

        /// <summary>
        /// Gets oder setzt die Parameter für den HTTP-Versand.
        /// </summary>
        /// <value>
        /// Parameter für den HTTP-Versand.
        /// </value>
        private BgwSendingParameter SendingParameter { get; set; }

        /// <summary>
        /// Gets den Service-Provider.
        /// </summary>
        private IServiceProvider ServiceProvider { get; }

        /// <summary>
        /// Gets den VerarbeitenService.
        /// </summary>
        private VerarbeitenService VerarbeitenService { get; }

        /// <summary>
        /// Gets den Verzeichnisnamen für das aktuelle Datum und die aktuelle Uhrzeit.
        /// </summary>
        /// <value>
        /// Verzeichnisname für das aktuelle Datum und die aktuelle Uhrzeit.
        /// </value>
        private string VerzeichnisMitZeitStempel => $"{DateTime.Now:yyyyMMdd_HHmmss}";

        /// <summary>
        /// Prüft, ob die verschlüsselte Datei für den HTTP-Versand zu groß ist.
        /// </summary>
        /// <param name="datei">Der Dateiname.</param>
        /// <param name="uebertragungsArt">Die Übertragungsart für die Datei.</param>
        /// <param name="err">Fehlermeldung.</param>
        /// <returns>Gibt den Wert <c>true</c> zurück, wenn die Extra- oder MTOM-Grenze überschritten wird.</returns>
        public bool DateiFuerHttpZuGross(FunktionenCore.GefundeneDatei datei, TransmissionType uebertragungsArt, out string err)
        {
            err = string.Empty;

            // Size limits apply only to the HttpRueckmeldung2022 variant; every other variant
            // passes.
            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp != Variante.DakotaVariante.AG)
            {
                return false;
            }

            switch (uebertragungsArt)
            {
                case TransmissionType.Http:
                case TransmissionType.Mtom:
                case TransmissionType.Synchron:
                    break;

                default:
                    return false;
            }

            // Plain eXTra sends pass without a size check when the option for output with the
            // payload file is set.
            if (uebertragungsArt == TransmissionType.Http && FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.VerzeichnisAusgabeMitNutzdatenDatei)
            {
                return false;
            }

            // Encrypted size in MiB, e.g. 15728640 bytes gives 15.0.
            var groesse = datei.DateiGroesseVerschluesselt / 1024.0 / 1024.0;

            // MTOM sends are checked against the MTOM limit only; all others against the eXTra limit.
            if ((uebertragungsArt == TransmissionType.Mtom) && (groesse <= FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.MaximaleDateiGroesseBeiMtom))
            {
                return false;
            }

            if ((uebertragungsArt != TransmissionType.Mtom) && (groesse <= FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.MaximaleDateiGroesseBeiExtra))
            {
                return false;
            }

            // The limit is converted from MiB to bytes for display, e.g. 10 gives 10485760.
            err = (uebertragungsArt == TransmissionType.Mtom) ? "Die verschlüsselte Datei ist größer als " + Helper.FormatiereBytes((long)(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.MaximaleDateiGroesseBeiMtom * 1024 * 1024)) + " und kann nicht per SOAP/MTOM übertragen werden" : "Die verschlüsselte Datei ist größer als " + Helper.FormatiereBytes((long)(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.MaximaleDateiGroesseBeiExtra * 1024 * 1024)) + " und kann nicht per HTTPS übertragen werden";

            datei.Uebertragen = false;
            datei.UebertragungsFehler = err;

            // The rejection is logged as a new transfer or a resend, depending on whether the file
            // came from the archive.
            ProtokolliereDatei(datei, datei.NeuversandAusArchiv == false ? DakotaConstant.ActionType.DateiUebertragen : DakotaConstant.ActionType.DateiErneutUebertragen, datei.Uebertragen, datei.UebertragungsFehler);

            if (!datei.Uebertragen)
            {
                Logger.LogWarning("{Meldung}", datei.UebertragungsFehler);
            }

            return true;
        }

        /// <summary>
        /// Ermittelt, ob ein bestimmten Eintraf zugelässig ist.
        /// </summary>
        /// <param name="extraServer">ExtraServer der Eintrag.</param>
        /// <param name="datenannahmestelle">Datenannahmestelle der Eintrag.</param>
        /// <param name="verfahren">Verfahren der Eintrag.</param>
        /// <returns>true Zulässig.</returns>
        public bool EintragFuerServerZugelassen(DakotaConstant.Extra.ExtraServerType extraServer, string datenannahmestelle, string verfahren)
        {
            // A wildcard procedure starting with E or T, combined with the "*" receiving office,
            // is always allowed.
            if ((verfahren.Equals("E*", StringComparison.OrdinalIgnoreCase) || verfahren.Equals("T*", StringComparison.OrdinalIgnoreCase)) && datenannahmestelle.Equals("*", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // The first character is dropped; for a procedure of length 0 or 1 the short code is
            // empty.
            var verfahrensKuerzel = verfahren.Length > 1 ? verfahren.Substring(1) : string.Empty;

            // Only procedure settings for this server are checked. A wildcard procedure matches on
            // the receiving-office Id; otherwise StatusabfrageViaExtra decides for the short code.
            return FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.Verfahren.Where((VerfahrensEinstellung ev) => ev.ExtraServer == extraServer).Any((VerfahrensEinstellung ev) => ((verfahren.Equals("E*", StringComparison.OrdinalIgnoreCase) || verfahren.Equals("T*", StringComparison.OrdinalIgnoreCase)) && ev.Id.Equals(datenannahmestelle, StringComparison.OrdinalIgnoreCase)) || FunktionenCore.FunktionenCore.KonfigurationGesamt.Extra.StatusabfrageViaExtra(ev.ExtraServer, datenannahmestelle, verfahrensKuerzel));
        }

        /// <summary>
        /// Ermittelt den für die Ausgabe von Nachrichten zu nutzenden Pfad.
        /// </summary>
        /// <returns>Pfad für die Ausgabe von Nachrichten.</returns>
        public string ErmittleAusgabepfad()
        {
            var aktivesZertifikat = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat;

            // There is no fallback path without an active certificate; the call fails with an
            // exception.
            if (aktivesZertifikat is null)
            {
                throw new InvalidOperationException("aktivesZertifikat ist null.");
            }

            var verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis;

            // Returns the send folder for any configured transfer type; for an unknown one it returns
            // an empty string.
            if (aktivesZertifikat.UebertragungsArt != TransmissionType.Unbekannt)
            {
                return verzeichnis.Versand;
            }

            return string.Empty;
        }
    }
