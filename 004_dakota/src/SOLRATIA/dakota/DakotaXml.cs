using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using NLog;

namespace Solratia.dakota
{
    /// <summary>
    /// Verarbeitung der Ergebnisdateien eXTra-Client.
    /// </summary>
    public partial class DakotaXml
    {
        #region Felder
        /// <summary>
        /// Logger für das Projekt
        /// </summary>
        private readonly Logger logger;
        #endregion // Felder

        #region Konstruktor DakotaXml
        /// <summary>
        /// Der konfigurierte Logger für das Projekt.
        /// </summary>
        /// <param name="logger">Der konfigurierte Logger für das Projekt</param>
        public DakotaXml(Logger logger) { this.logger = logger; }
        #endregion Konstruktor DakotaXml

        #region Methode LeseStatusabfrage
        /// <summary>
        /// Liest eine Statusabfrage ein und verarbeitet sie.
        /// </summary>
        /// <param name="datei">Die Eingelesene Statusabfrgae</param>
        /// <param name="statusabfrage">Das Statusabfrage-Objekt</param>
        /// <param name="dakotaVariante">Die Variante, in der das Programm eXTra ausgeführt wird</param>
        /// <param name="err">Evtl. Fehlermeldung</param>
        /// <returns>true, wenn die Datei gelesen werden konnte</returns>
        public bool LeseStatusabfrage(string datei, out Statusabfrage statusabfrage, Variante.DakotaVariante dakotaVariante, out string err)
        {
            // The out value stays null on every failure path, so callers must check the return
            // value before using it.
            statusabfrage = null;

            // Existence, size and content are checked in this order so each case gets its own
            // message instead of one generic read error.
            if (!File.Exists(datei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
                return false;
            }

            // Ermittle die Größe der Datei.
            var size = Helper.GetFileLength(datei, out err);
            // GetFileLength reports problems only through err, so a non-empty err means the size
            // cannot be trusted; that message is passed on unchanged.
            if (!err.IsEmpty())
            {
                return false;
            }

            // Datei leer?
            if (size == 0)
            {
                // An empty file is rejected before deserializing, which gives a clear message
                // instead of an XML parser error.
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
                return false;
            }

            // Datei lesen
            if (!Xml.XmlDateiLesen(datei, typeof(Statusabfrage), out object statusabfragex, out err))
            {
                return false;
            }
            // The cast holds because XmlDateiLesen was asked for typeof(Statusabfrage).
            statusabfrage = (Statusabfrage)statusabfragex;

            // Gültigkeitscheck
            if (!StatusabfrageGueltig(ref statusabfrage, dakotaVariante, out err))
            {
                // The validation message is wrapped so the caller gets one combined text.
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Überprüft die geladene Datei auf ihre Gültigkeit im nachfolgende Aktivitäten (z. B. Statusabfragen).
        /// </summary>
        /// <param name="statusabfrage">Die geladene Statusabfrage-Datei.</param>
        /// <param name="dakotaVariante">Die Variante, in der das Programm eXTra ausgeführt wird</param>
        /// <param name="err">Evtl. Fehlermeldung der Überprüfung.</param>
        /// <returns>True, wenn die Datei in allen Werten korrekt übergeben wurde.</returns>
        private static bool StatusabfrageGueltig(ref Statusabfrage statusabfrage, Variante.DakotaVariante dakotaVariante, out string err)
        {
            // Variablen vorbelegen
            err = string.Empty;

            // Was für ein Verfahren
            if (statusabfrage.Verfahren.IsEmpty())
            {
                err = "Der Wert für das Verfahren wurde nicht angegeben!";
                return false;
            }
            // Verfahren muss mit "E" oder "T" beginnen
            if (!statusabfrage.Verfahren.StartsWith("E", StringComparison.OrdinalIgnoreCase) &&
                !statusabfrage.Verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase))
            {
                err = "Das Verfahren muss mit \"E\" oder \"T\" beginnen!";
                return false;
            }
            // Verfahren kann 2-stellig mit dem abschließenen "*" angegeben werden
            if (statusabfrage.Verfahren.Length == 2 &&
                string.Compare(statusabfrage.Verfahren.Substring(1, 1), "*", StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = "Der Wert für das Verfahren muss mit \"*\" enden, wenn er 2-stellig angegeben wird!";
                return false;
            }

            // Datenannahmestelle
            if (statusabfrage.Datenannahmestelle.IsEmpty())
            {
                err = "Der Wert für die Datenannahmestelle wurde nicht angegeben!";
                return false;
            }
            // Die Datenannahmestelle darf mit "*" angegeben werden
            if (statusabfrage.Datenannahmestelle.Length == 1 &&
                string.Compare(statusabfrage.Datenannahmestelle.Substring(0, 1), "*", StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = "Der Wert für die Datenannahmestelle muss \"*\" lauten, wenn er 1-stellig angegeben wird!";
                return false;
            }
            if (statusabfrage.Datenannahmestelle.Length != 1)
            {
                // Dakota10 needs exactly 8 characters and Dakota30 exactly 9. For any other
                // variant no length is enforced here.
                if ((dakotaVariante == Variante.DakotaVariante.Dakota10 &&
                    statusabfrage.Datenannahmestelle.Length != 8) ||
                    (dakotaVariante == Variante.DakotaVariante.Dakota30 &&
                    statusabfrage.Datenannahmestelle.Length != 9))
                {
                    // Only Dakota10 and Dakota30 can reach this point, so the fallback to 9
                    // matches Dakota30.
                    err = string.Format(DakotaConstant.FormatProvider, "Der Wert für die Datenannahmestelle muss {0}-stellig angegeben werden!",
                        (dakotaVariante == Variante.DakotaVariante.Dakota10 ? 8 : 9)); // Stelligkeit Partner
                    return false;
                }
            }

            // Bei nicht vorhandenen Server besteht die Möglichkeit, das Feld ganz wegzulassen oder "*" anzugeben
            if (statusabfrage.Server.IsEmpty())
            {
                // A missing Server element and an explicit "*" are treated the same from here on.
                statusabfrage.Server = "*";
            }
            // Der Server darf mit "*" angegeben werden
            if (statusabfrage.Server.Length == 1 &&
                string.Compare(statusabfrage.Server.Substring(0, 1), "*", StringComparison.OrdinalIgnoreCase) != 0)
            {
                err = "Der Wert für den Server muss \"*\" lauten, wenn er 1-stellig angegeben wird!";
                return false;
            }

            // Überprüfung des angegebenen Servers
            if (statusabfrage.Server.Length != 1)
            {
                // Suche die ExtraServerType
                var err2 = new System.Text.StringBuilder(string.Empty);
                bool istGefunden = false;
                // UNKNOWN and T2100_Juni are never accepted and never listed in the error text.
                // Every other server type is both compared and listed.
                foreach (var extraServer in Enum.GetValues(typeof(DakotaConstant.Extra.ExtraServerType)).Cast<DakotaConstant.Extra.ExtraServerType>().Where(extraServer =>
                    extraServer != DakotaConstant.Extra.ExtraServerType.UNKNOWN &&
                    extraServer != DakotaConstant.Extra.ExtraServerType.T2100_Juni))
                {
                    // Each earlier " oder " becomes ", " before a new one is added, so only the
                    // last separator reads "oder". Example: "A", "B" oder "C".
                    if (err2.Length > 0)
                    {
                        err2 = err2.Replace(" oder ", ", ");
                        err2.Append(" oder ");
                    }
                    err2.Append(string.Format(DakotaConstant.FormatProvider, "\"{0}\"", DakotaConstant.Extra.GetExtraServerKuerzelExtern(extraServer)));
                    // External short names are compared without regard to case. The loop keeps
                    // running after a match so the complete list is still built.
                    if (string.Compare(DakotaConstant.Extra.GetExtraServerKuerzelExtern(extraServer), statusabfrage.Server, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        istGefunden = true;
                    }
                }
                if (!istGefunden)
                {
                    err = string.Format(DakotaConstant.FormatProvider, "Der Wert für den Server ist nicht zulässig! Es muss {0} angegeben werden!", err2);
                    return false;
                }
            }
            return true;
        }
        #endregion Methode LeseStatusabfrage

        #region Methode LeseQuittung
        /// <summary>
        /// Liest die Quitung ein.
        /// </summary>
        /// <param name="datei">Der Pfad und Dateiname zur Quittung</param>
        /// <param name="dateiName">Dateiname der Quittung</param>
        /// <param name="guid">GUID der Datei</param>
        /// <param name="quittung">Die eingelesene Quittung</param>
        /// <param name="dakotaVariante">Die Variante, in der das Programm eXTra ausgeführt wird</param>
        /// <param name="err">Evtl. Fehlermeldung</param>
        /// <returns>true, wenn sie eingelesen werden konnte.</returns>
        public bool LeseQuittung(string datei, string dateiName, string guid, out Quittung quittung, Variante.DakotaVariante dakotaVariante, out string err)
        {
            // The out value stays null on failure. When validation fails after deserializing, it
            // is already set.
            quittung = null;

            // Sicherstellen, dass die Datei existiert
            if (!File.Exists(datei))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" existiert nicht!", datei);
                return false;
            }

            // Ermittle die Größe der Datei.
            var size = Helper.GetFileLength(datei, out err);
            if (!err.IsEmpty())
            {
                // Unlike LeseStatusabfrage, the message from GetFileLength is replaced by a
                // generic text naming the file.
                err = string.Format(DakotaConstant.FormatProvider, "Die Größe der Datei \"{0}\" kann nicht bestimmt werden!", datei);
                return false;
            }

            // Datei leer?
            if (size == 0)
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei \"{0}\" ist leer!", datei);
                return false;
            }

            // Datei lesen
            if (!Xml.XmlDateiLesen(datei, typeof(Quittung), out object quittungx, out err))
            {
                return false;
            }
            quittung = (Quittung)quittungx;

            // Andere Datei-Infos
            quittung.Dateiname = dateiName;
            quittung.Guid = guid;

            // Gültigkeitscheck
            if (!QuittungGueltig(quittung, dakotaVariante, out err))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Die Datei ist ungültig! {0}", err);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Schreibt eine Quittungsdatei im Erfolgsfall.
        /// </summary>
        /// <param name="package">Rückgabepackage</param>
        /// <param name="isTestData">Es sind Testdaten oder Echtdaten</param>
        /// <param name="isG131">Ist es eine G131-Datei?</param>
        /// <param name="dateifolgeNummerAg">Die Dateifolgenummer AG (rückgabedatei)</param>
        /// <param name="verzeichnis">Das Verzeichnis, für den die Quittung geschrieben werden soll.</param>
        /// <param name="lfdNr">Die lfd. Nr. bei Trackingdateinamen</param>
        public void SchreibeQuittung(SOLRATIA.ExtraGenerator.Datentypen.ExtraData package, bool isTestData, bool isG131, string dateifolgeNummerAg, string verzeichnis, int lfdNr)
        {
            // The name follows the GetDateiName pattern with the suffix ".qit.xml".
            var dateiName = Path.Combine(verzeichnis, string.Format(DakotaConstant.FormatProvider, "{0}.qit.xml", this.GetDateiName(package, lfdNr)));
            var quittung = new Quittung
            {
                PackageSenderID = package.SenderId,
                PackageReceiverID = package.ReceiverId,
                PackageResponseID = package.TrackingNummer, //DATENLIEFERUNG_RUECK_231101-152119-549-249-621@0@0@0@231101-152152-537-509-757
                BusinessProcessID = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer, // Kein Wert vorhanden, daher die Mutter holen.
                PackageRequestID = package.TrackingNummerRequest, // TESTDATEN_231101-152119-549-249-621
                Verfahren = GetVerfahren(package.DataContainer?.DateiName, isTestData, isG131),
                FileNumberDav = FileNumber.FormatValue(package.DateifolgeNummer),
                FileNumberAg = FileNumber.FormatValue(dateifolgeNummerAg),
                DataType = package.DataType
            };
            // On success the method returns at once. Only the failure path removes the target
            // file.
            if (Xml.XmlDateiSchreiben(dateiName, typeof(Quittung), quittung, out string err))
            {
                logger.Info(string.Format(DakotaConstant.FormatProvider, "{0} erzeugt", dateiName));
                return;
            }

            logger.Warn(err);
            // A failed write can leave a partial file, so it is deleted. A failed delete is only
            // logged.
            if (!Helper.LoescheDatei(dateiName, out err))
            {
                logger.Warn(err);
            }
        }

        /// <summary>
        /// Ermittelt anhand des Dateinamens das Verfahren.
        /// </summary>
        /// <param name="dateiName"></param>
        /// <param name="isTestData"></param>
        /// <param name="isG131"></param>
        /// <returns></returns>
        private string GetVerfahren(string dateiName, bool isTestData, bool isG131)
        {
            // For G131 the Verfahren is built as "TG131" or "EG131" instead of being taken from
            // the file name.
            if (isG131)
            {
                return (isTestData ? "T" : "E") + (isG131 ? "G131" : "XXX");
            }
            // Otherwise the first four characters of the container file name are used. Names
            // shorter than four characters, or null, give an empty string.
            return dateiName != null && dateiName.Length >= 4 ? dateiName.Substring(0, 4) : string.Empty;
        }

        /// <summary>
        /// Bestimmt den Dateinamen ohne Guid.
        /// </summary>
        /// <param name="package">eXTraPackage mit den Paketinfos</param>
        /// <param name="lfdNr">Die lfdNr des Containers auf der Quellseite (1-basiert)</param>
        /// <returns>Der Name der Datei</returns>
        public string GetDateiName(SOLRATIA.ExtraGenerator.Datentypen.ExtraData package, int lfdNr)
        {
            string pKdNummer, pName;
            // Without a package, container or container file name, the placeholder "PACKAGE" is
            // used as the name part.
            if (package == null || package.DataContainer == null || package.DataContainer.DateiName.IsEmpty())
            {
                pKdNummer = "PACKAGE";
            }
            else
            {
                switch (package.DataContainer.DateiName.Length)
                {
                    // For names of exactly 11 characters, the first five characters of the name
                    // without its extension are kept and lfdNr is added as three digits. Example:
                    // "ABCDEFG.HIJ" with lfdNr 3 gives "ABCDE003". The full name length includes
                    // the extension, so the stem must have at least five characters.
                    case 11:
                        pKdNummer = Path.GetFileNameWithoutExtension(package.DataContainer.DateiName).Substring(0, 5) +
                                    string.Format("{0:000}", lfdNr);
                        break;
                    default:
                        pKdNummer = Path.GetFileNameWithoutExtension(package.DataContainer.DateiName);
                        break;
                }
            }
            // The extension includes its dot and is appended last, after the receiver id.
            pName = Path.GetExtension(package?.DataContainer?.DateiName);

            // The result has the form name_filenumber_sender_receiver plus the extension. Example:
            // "ABCDE003_<nr>_<sender>_<receiver>.HIJ".
            return pKdNummer + "_" +
                FileNumber.FormatValue(package.DateifolgeNummer) + "_" +
                package.SenderId + "_" +
                package.ReceiverId +
                pName.IfEmpty(string.Empty);
        }

        /// <summary>
        /// Bestimmt den Dateinamen ohne Info.
        /// </summary>
        /// <param name="package">eXTraPackage mit den Paketinfos</param>
        /// <param name="lfdNr">Die lfdNr des Containers auf der Quellseite (1-basiert)</param>
        /// <returns>Der Name der Datei</returns>
        public string GetDateiNameOhneInfo(SOLRATIA.ExtraGenerator.Datentypen.ExtraData package, int lfdNr)
        {
            string pKdNummer, pName;
            // Works like GetDateiName but with no null fallback and without the file number and
            // ids. It needs a non-null container file name.
            switch (package.DataContainer.DateiName.Length)
            {
                case 11:
                    pKdNummer = Path.GetFileNameWithoutExtension(package.DataContainer.DateiName).Substring(0, 5) +
                                string.Format("{0:000}", lfdNr);
                    break;
                default:
                    pKdNummer = Path.GetFileNameWithoutExtension(package.DataContainer.DateiName);
                    break;
            }
            pName = Path.GetExtension(package.DataContainer.DateiName);

            // Only the shortened name and the extension are returned, for example "ABCDE003.HIJ".
            return pKdNummer +
                pName.IfEmpty(string.Empty);
        }

        /// <summary>
        /// Überprüft die geladene Datei auf ihre Gültigkeit im nachfolgende Aktivitäten.
        /// </summary>
        /// <param name="quittung">Die geladene Datei.</param>
        /// <param name="dakotaVariante">Die Variante, in der eXTra ausgeführt wird</param>
        /// <param name="err">Evtl. Fehlermeldung der Überprüfung.</param>
        /// <returns>True, wenn die Datei in allen Werten korrekt übergeben wurde.</returns>
        private static bool QuittungGueltig(Quittung quittung, Variante.DakotaVariante dakotaVariante, out string err)
        {
            // Variablen vorbelegen
            err = string.Empty;

            // Die GUID
            if (quittung.Guid.IsEmpty())
            {
                err = "Der Wert für die GUID wurde nicht angegeben!";
                return false;
            }

            // Dateiname
            if (quittung.Dateiname.IsEmpty())
            {
                err = "Der Wert für den Dateinamen wurde nicht angegeben!";
                return false;
            }

            if (quittung.PackageSenderID.IsEmpty())
            {
                err = "Der Wert für die Package-Sender-Id wurde nicht angegeben!";
                return false;
            }
            // Sender and receiver ids must have the partner length of the variant: 8 for Dakota10,
            // 9 for Dakota30.
            if ((dakotaVariante == Variante.DakotaVariante.Dakota10 &&
                quittung.PackageSenderID.Length != 8) ||
                (dakotaVariante == Variante.DakotaVariante.Dakota30 &&
                quittung.PackageSenderID.Length != 9))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Wert für die Package-Sender-Id muss {0}-stellig angegeben werden!",
                    (dakotaVariante == Variante.DakotaVariante.Dakota10 ? 8 : 9)); // Stelligkeit Partner
                return false;
            }

            if (quittung.PackageReceiverID.IsEmpty())
            {
                err = "Der Wert für die Package-Receiver-Id wurde nicht angegeben!";
                return false;
            }
            if ((dakotaVariante == Variante.DakotaVariante.Dakota10 &&
                quittung.PackageReceiverID.Length != 8) ||
                (dakotaVariante == Variante.DakotaVariante.Dakota30 &&
                quittung.PackageReceiverID.Length != 9))
            {
                err = string.Format(DakotaConstant.FormatProvider, "Der Wert für die Package-Receiver-Id muss {0}-stellig angegeben werden!",
                    (dakotaVariante == Variante.DakotaVariante.Dakota10 ? 8 : 9)); // Stelligkeit Partner
                return false;
            }

            // Die Package-Response-Id muss angegeben werden
            if (quittung.PackageResponseID.IsEmpty())
            {
                err = "Der Wert für die Package-Response-Id wurde nicht angegeben!";
                return false;
            }

            // Was für ein Verfahren
            if (quittung.Verfahren.IsEmpty())
            {
                err = "Der Wert für das Verfahren wurde nicht angegeben!";
                return false;
            }
            // Verfahren muss mit "E" oder "T" beginnen
            if (!quittung.Verfahren.StartsWith("E", StringComparison.OrdinalIgnoreCase) &&
                !quittung.Verfahren.StartsWith("T", StringComparison.OrdinalIgnoreCase))
            {
                err = "Das Verfahren muss mit \"E\" oder \"T\" beginnen!";
                return false;
            }
            // Verfahren muss 4-stellig angegeben werden (außer G131)
            if (quittung.Verfahren.Length != 4 &&
                string.Compare(quittung.Verfahren.Substring(1), "G131", StringComparison.CurrentCultureIgnoreCase) != 0)
            {
                err = "Das Verfahren muss 4-stellig angegeben werden!";
                return false;
            }

            // Bei den Verfahren EBE und EBF muss die Package-Request-Id angegeben werden
            if (string.Compare(quittung.Verfahren.Substring(1), "EBE", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(quittung.Verfahren.Substring(1), "EBF", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (quittung.PackageRequestID.IsEmpty())
                {
                    err = "Der Wert für die Package-Request-Id wurde nicht angegeben!";
                    return false;
                }
            }

            // Die FileNumber DAV muss angegeben werden
            if (quittung.FileNumberDav.IsEmpty())
            {
                err = "Der Wert für die FileNumber DAV wurde nicht angegeben!";
                return false;
            }

            long intWert;
            // Both file numbers only have to parse as a long. The parsed value is discarded, and
            // leading zeros and a sign are allowed.
            if (!long.TryParse(quittung.FileNumberDav, out intWert))
            {
                err = "Der Wert für die FileNumber DAV muss numerisch angegeben werden!";
                return false;
            }

            // Die FileNumber AG muss angegeben werden
            if (quittung.FileNumberAg.IsEmpty())
            {
                err = "Der Wert für die FileNumber AG wurde nicht angegeben!";
                return false;
            }

            if (!long.TryParse(quittung.FileNumberAg, out intWert))
            {
                err = "Der Wert für die FileNumber AG muss numerisch angegeben werden!";
                return false;
            }

            return true;
        }
        #endregion Methode LeseQuittung

        #region Methode SchreibeErgebnisdatei
        /// <summary>
        /// Schreibt die Ergebnisdateien, die für die angelieferten Pakete existieren.
        /// </summary>
        /// <param name="response">Das Rückantwortpackage mit den Paketenergebnisdaten</param>
        /// <param name="verzeichnis">Das Verzeichnis der Ergebnisdatei für das aktuelle Partnerverzeichnis.</param>
        public void SchreibeErgebnisdatei(SOLRATIA.ExtraGenerator.Datentypen.ExtraData response, string verzeichnis)
        {
            // Transport or package errors come with no packages, so no result file is written.
            // SchreibeFehlerdatei covers those cases.
            if (response?.Packages == null || response.Packages.Count == 0) { return; } // Keine Ergebnisdatei, wenn Technik oder Paket-Fehler

            // lfdNr counts from 1 in package order and feeds the three-digit counter in the file
            // names.
            var lfdNr = 0;
            foreach (var package in response.Packages)
            {
                lfdNr++; // Weiterzählen

                // Muss Dateiname fehlerfrei sein.
                if (package.DataContainer.DateiName.IsEmpty())
                {
                    // The placeholder is written back into the package, so later uses of the same
                    // package see "Unbekannt".
                    this.logger.Warn("Der Dateiname des Package/der Message ist leer und wird auf \"Unbekannt\" gesetzt\"!");
                    package.DataContainer.DateiName = "Unbekannt";
                }

                // Bilde den Dateinamen der Ergebnisdatei
                var dateiName = Path.Combine(verzeichnis,
                    string.Format(DakotaConstant.FormatProvider, "{0}.erg.xml",
                        this.GetDateiName(package, lfdNr))
                );

                // Auf die aktuelle Datei festlegen
                var isQuittung = new Ergebnisdatei
                {
                    TransportRequestID = response.TrackingNummerRequest, // TESTDATEN_231101-152119-549-249-621
                    TransportResponseID = response.TrackingNummer, // DATENLIEFERUNG_RUECK_231101-152119-549-249-621@0@0@0@231101-152152-537-509-757
                    TransportResponseCode = response.Report.Code,
                    TransportResponseInfo = response.Report.Text,

                    PackageFile = Path.GetFileNameWithoutExtension(package.DataContainer.DateiName),
                    PackageFileNumber = FileNumber.FormatValue(package.DateifolgeNummer),
                    PackageSenderID = package.SenderId,
                    PackageReceiverID = package.ReceiverId,
                    PackageRequestID = package.TrackingNummerRequest, // TESTDATEN_231101-152119-549-249-621
                    BusinessProcessID = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer, // Kein Wert vorhanden, daher die Mutter holen.
                    PackageResponseID = package.TrackingNummer, // DATENLIEFERUNG_RUECK_231101-152119-549-249-621@0@0@0@231101-152152-537-509-757
                    PackageResponseCode = package.Report.Code,
                    PackageResponseInfo = package.Report.Text
                };
                // Die Datei anlegen
                if (Xml.XmlDateiSchreiben(dateiName, typeof(Ergebnisdatei), isQuittung, out string err))
                {
                    // A successful write moves on to the next package. A failure deletes the
                    // partial file, and the remaining packages are still processed.
                    this.logger.Info(string.Format(DakotaConstant.FormatProvider, "\"{0}\" erzeugt", dateiName));
                    continue;
                }

                this.logger.Warn(err);
                if (!Helper.LoescheDatei(dateiName, out err))
                {
                    this.logger.Warn(err);
                }
            }
        }
        #endregion Methode SchreibeErgebnisdatei

        #region Methode SchreibeFehlerdatei
        /// <summary>
        /// Schreibt die Fehlerdateien.
        /// </summary>
        /// <param name="response">Das Rückantwortpackage mit den Paketenergebnisdaten</param>
        /// <param name="dateiName">DateiName des angelieferten Pakets</param>
        /// <param name="dateifolgeNummer">Dateifolgenummer des angelieferten Pakets</param>
        /// <param name="absenderId">Absender des angelieferten Paket</param>
        /// <param name="empfaengerId">Empfänger des angelieferten Pakets</param>
        /// <param name="verzeichnis">Das Verzeichnis der Fehlerdatei für das aktuelle Partnerverzeichnis.</param>
        public void SchreibeFehlerdatei(SOLRATIA.ExtraGenerator.Datentypen.ExtraData response, string dateiName, string dateifolgeNummer, string absenderId, string empfaengerId, string verzeichnis)
        {
            // Wurde überhaupt was geliefert
            if (response == null) { return; }

            // Without packages the error is at transport or package level. One error file is then
            // built from the caller's parameters instead of package data.
            if (response.Packages == null || response.Packages.Count == 0)
            {
                // Darstellung eines Paket-Fehlers
                try
                {
                    // Muss Dateiname fehlerfrei sein.
                    if (dateiName.IsEmpty())
                    {
                        this.logger.Warn("Der Dateiname ist leer und wird auf \"Unbekannt\" gesetzt\"!");
                        // The parameters are not formatted here, so the name is built exactly as
                        // passed in.
                        dateiName = "Unbekannt";
                    }

                    // Bilde den Dateinamen der Fehlerdatei
                    var dateiNamePackageFehlerdatei = Path.Combine(verzeichnis,
                        dateiName + "_" + dateifolgeNummer + "_" + absenderId + "_" + empfaengerId + ".fhl.xml");

                    // Auf die aktuelle Datein festlegen
                    var isQuittung = new Ergebnisdatei
                    {
                        TransportRequestID = response.TrackingNummerRequest, // TESTDATEN_231101-152119-549-249-621
                        TransportResponseID = response.TrackingNummer, // DATENLIEFERUNG_RUECK_231101-152119-549-249-621@0@0@0@231101-152152-537-509-757
                        TransportResponseCode = response.Report.Code,
                        TransportResponseInfo = response.Report.Text,

                        PackageFile = dateiName,
                        PackageFileNumber = dateifolgeNummer,
                        PackageSenderID = absenderId,
                        PackageReceiverID = empfaengerId
                    };
                    // Die Datei anlegen
                    if (Xml.XmlDateiSchreiben(dateiNamePackageFehlerdatei, typeof(Ergebnisdatei), isQuittung, out string err))
                    {
                        this.logger.Info("\"" + dateiNamePackageFehlerdatei + "\" erzeugt");
                        // Any exception is caught and logged, so this path never throws to the
                        // caller.
                        return;
                    }

                    this.logger.Warn(err);
                    if (!Helper.LoescheDatei(dateiNamePackageFehlerdatei, out err))
                    {
                        this.logger.Warn(err);
                    }
                }
                catch (Exception ex)
                {
                    this.logger.Error(string.Format(DakotaConstant.FormatProvider, "Die Fehlerdatei kannn nicht erzeugt werden! {0}", ex.Message));
                }
            }
            else
            {
                // With packages, one error file is written per package. Unlike the path above,
                // this loop has no exception handler.
                foreach (var package in response.Packages)
                {
                    // Muss Dateiname fehlerfrei sein.
                    if (package.DataContainer.DateiName.IsEmpty())
                    {
                        this.logger.Warn("Der Dateiname des Package/der Message ist leer und wird auf \"Unbekannt\" gesetzt\"!");
                        package.DataContainer.DateiName = "Unbekannt";
                    }

                    // Bilde den Dateinamen der Fehlerdatei
                    var dateiNamePackageFehlerdatei = Path.Combine(verzeichnis,
                        $"{package.DataContainer.DateiName}_{package.DateifolgeNummer}_{package.SenderId}_{package.ReceiverId}.fhl.xml");

                    // Auf die aktuelle Datein festlegen
                    var isQuittung = new Ergebnisdatei
                    {
                        TransportRequestID = response.TrackingNummerRequest, // TESTDATEN_231101-152119-549-249-621
                        TransportResponseID = response.TrackingNummer, // DATENLIEFERUNG_RUECK_231101-152119-549-249-621@0@0@0@231101-152152-537-509-757
                        TransportResponseCode = response.Report.Code,
                        TransportResponseInfo = response.Report.Text,

                        PackageFile = package.DataContainer.DateiName,
                        PackageFileNumber = FileNumber.FormatValue(package.DateifolgeNummer),
                        PackageSenderID = package.SenderId,
                        PackageReceiverID = package.ReceiverId,
                        PackageRequestID = package.TrackingNummerRequest,
                        BusinessProcessID = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer, // Kein Wert vorhanden, daher die Mutter holen.
                        PackageResponseID = package.TrackingNummer, // DATENLIEFERUNG_RUECK_231101-152119-549-249-621@0@0@0@231101-152152-537-509-757
                        PackageResponseCode = package.Report.Code,
                        PackageResponseInfo = package.Report.Text
                    };
                    // Die Datei anlegen
                    if (Xml.XmlDateiSchreiben(dateiNamePackageFehlerdatei, typeof(Ergebnisdatei), isQuittung, out string err))
                    {
                        this.logger.Info("\"" + dateiNamePackageFehlerdatei + "\" erzeugt");
                        continue;
                    }

                    this.logger.Warn(err);
                    if (!Helper.LoescheDatei(dateiNamePackageFehlerdatei, out err))
                    {
                        this.logger.Warn(err);
                    }
                }
            }
        }
        #endregion Methode SchreibeFehlerdatei

        #region Methode SchreibeTrackingdatei
        /// <summary>
        /// Schreibt die Tracking-Datei für einen Verzeichnisschritt.
        /// </summary>
        /// <param name="transport">Das Transportpackage vom eXTra-Server</param>
        /// <param name="package">Das einzelne Package auf der Quellseite.</param>
        /// <param name="ausgangEntschluesselt">Das Ausgangsverzeichnis, wo der Container entschlüsselt wurde.</param>
        /// <param name="kassenArt">Die Verfahrensart (Kassenart)</param>
        /// <param name="verzeichnisMitZeitStempel">Das aktuelle Verzeichnis mit Zeitstempel.</param>
        /// <param name="lfdNr">Die lfd. Nr. bei Trackingdateinamen</param>
        public void SchreibeTrackingdatei(SOLRATIA.ExtraGenerator.Datentypen.ExtraData transport, SOLRATIA.ExtraGenerator.Datentypen.ExtraData package, string ausgangEntschluesselt, string kassenArt, string verzeichnisMitZeitStempel, int lfdNr)
        {
            // Without a source package there is nothing to track.
            if (package == null) { return; }

            // The target directory is built as
            // ausgangEntschluesselt/kassenArt/verzeichnisMitZeitStempel. If it cannot be created,
            // the method returns silently.
            var pVerzeichnis = ausgangEntschluesselt;
            pVerzeichnis = Path.Combine(pVerzeichnis, kassenArt);
            pVerzeichnis = Path.Combine(pVerzeichnis, verzeichnisMitZeitStempel);
            if (!Helper.CreateDirectory(pVerzeichnis, out string err))
            {
                return;
            }

            // Muss Dateiname fehlerfrei sein.
            if (package.DataContainer.DateiName.IsEmpty())
            {
                // The placeholder must be set before both GetDateiName and GetDateiNameOhneInfo
                // run, because the latter needs a file name.
                this.logger.Warn("Der Dateiname des Package/der Message ist leer und wird auf \"Unbekannt\" gesetzt\"!");
                package.DataContainer.DateiName = "Unbekannt";
            }

            // Bilde den Dateinamen des Tracking-Datei
            var dateiNameTracking = Path.Combine(pVerzeichnis, 
                string.Format( DakotaConstant.FormatProvider, "{0}.tid.xml",
                    this.GetDateiName(package, lfdNr))
            );
            
            // Auf die aktuelle Datei festlegen
            var isQuittung = new Ergebnisdatei
            {
                TransportRequestID = transport.TrackingNummerRequest, // TESTDATEN_231101-152119-549-249-621
                TransportResponseID = transport.TrackingNummer, // DATENLIEFERUNG_RUECK_231101-152119-549-249-621@0@0@0@231101-152152-537-509-757
                TransportResponseCode = transport.Report.Code,
                TransportResponseInfo = transport.Report.Text,

                PackageFile = this.GetDateiNameOhneInfo(package, lfdNr),
                PackageFileNumber = FileNumber.FormatValue(package.DateifolgeNummer),
                PackageSenderID = package.SenderId,
                PackageReceiverID = package.ReceiverId,
                PackageRequestID = package.TrackingNummerRequest, // TESTDATEN_231101-152119-549-249-621
                BusinessProcessID = package.BusinessProcess?.Id.IfEmpty(package.TrackingNummer) ?? package.TrackingNummer, // Kein Wert vorhanden, daher die Mutter holen.
                PackageResponseID = package.TrackingNummer, // DATENLIEFERUNG_RUECK_231101-152119-549-249-621@0@0@0@231101-152152-537-509-757
                PackageResponseCode = package.Report.Code,
                PackageResponseInfo = package.Report.Text
            };
            // Die Datei anlegen
            if (Xml.XmlDateiSchreiben(dateiNameTracking, typeof(Ergebnisdatei), isQuittung, out err))
            {
                this.logger.Info(string.Format(DakotaConstant.FormatProvider, "\"{0}\" erzeugt", dateiNameTracking));
                return;
            }
            
            this.logger.Warn(err);
            // A failed write removes the possibly partial tracking file. A failed delete is only
            // logged.
            if (!Helper.LoescheDatei(dateiNameTracking, out err))
            {
                this.logger.Warn(err);
            }
        }
        #endregion Methode SchreibeTrackingdatei
    }
}
