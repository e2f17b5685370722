using System.Collections.Generic;

namespace Solratia.dakota
{
    /// <summary>
    /// This is the contract every pluggable encryption component has to implement. Adding, removing
    /// or reordering a member breaks every implementation and every caller. Failures are reported
    /// through the trailing out string err rather than by a return type shared by all methods, so
    /// each caller has to read err together with the method's own return value. Passwords travel as
    /// VerschlWort, never as a plain string, and most operations address a certificate by the pair
    /// of store directory and id.
    /// </summary>
    public interface ICryptCore
    {
        /// <summary>
        /// Der Name des Verschlüsselungsverfahrens, das von x-Trans und xTras verwendet wird.
        /// Ist kein Verschlüsselungsverfahren zulässig, ist der Wert zur Beschreibung mit "nicht vorhanden" zu belegen.
        /// </summary>
        string VerschluesselungsVerfahrenFuereXtra { get; }

        /// <summary>
        /// Der Name der elektronischen Unterschrift.
        /// Ist keine eindeutige Zuordnung möglich, ist er erste Common Name im Zertifikat als elektronische Unterschrift anzugeben
        ///  Ist kein Name vorhanden, ist der Wert zur Beschreibung mit "nicht vorhanden" zubelegen.
        /// </summary>
        string ElektronischeUnterschrift { get; }

        /// <summary>
        /// Beschreibung der Verschlüsselungsart für xTras.
        /// Werte sind: S/MIME, CMS, PGP/MIME, STICK
        /// </summary>
        string Verschluesselungsart { get; }

        /// <summary>
        /// Enum des verwendeten Verschüsselungsverfahrens
        /// </summary>
        Crypt.EncryptionType VerschluesselungsVerfahren { get; }

        /// <summary>
        /// Gibt an, ob beim Import eines Zertifikats der Austeller (IssuerDN) geprüft werden soll (Default: ja)
        /// </summary>
        bool ValidateCertificateIssuer { get; set; }

        /// <summary>
        /// Ermittelt den Status des Zertifikats im Zertifikatsspeicher
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="id">Id des Zertifikats</param>
        /// <param name="kennwort">Kennwort des privaten Schlüssels im Zertifikat</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Der Status des Zertifikats</returns>
        Crypt.CertificateStatus ErmittleZertifikatsStatus(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// Erstellt eine Zertifizierungsanfrage und speichert diese
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="trustCenter">TrustCenter, an das die Anfrage gestellt werden soll</param>
        /// <param name="laenderCode">Benötigter Ländercode</param>
        /// <param name="id">Id des Zertifikats</param>
        /// <param name="kennwort">Kennwort des privaten Schlüssels im Zertifikat</param>
        /// <param name="verfahrensPraefix">Verfahrespräfix, nach dem das TrustCenter arbeitet</param>
        /// <param name="institution">Eigene Institution</param>
        /// <param name="ansprechPartner">Eigener Ansprechpartner</param>
        /// <param name="signaturalgorithmus">Verwendeter Signaturalgorithmus</param>
        /// <param name="zertifzierungsAnfrageDatei">Name der zu erstellenden Zertifizierungsanfrage-Datei</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>true, wenn die Erstellung erfolgreich war</returns>
        bool ZertifizierungsanfrageErstellen(
            string zertifikatsVerzeichnis,
            string trustCenter,
            string laenderCode,
            string id,
            VerschlWort kennwort,
            Crypt.ProcedurePrefix verfahrensPraefix,
            string institution,
            string ansprechPartner,
            Crypt.SignatureAlgorithm signaturalgorithmus,
            out string zertifzierungsAnfrageDatei, // Name der gebildeten ZertifizierungsanfrageDatei
            ICryptProtokollierung protokollierung,
            out string err);

        /// <summary>
        /// Liest die Zertifizierungsantwort ein
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="id">Id des Zertifikats</param>
        /// <param name="kennwort">Kennwort des privaten Schlüssels im Zertifikat</param>
        /// <param name="zertifzierungsAnwortDatei">Zu benutzende Zertifizierungsantwort-Datei</param>
        /// <param name="zertifizierungsantwortInfo">Inhalt der Zertifizierungsantwort</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>True, wenn Einlesen erfolgreich war</returns>
		bool ZertifizierungsantwortEinlesen(
            string zertifikatsVerzeichnis,
            string id,
            VerschlWort kennwort,
            string zertifzierungsAnwortDatei,
            out Crypt.CertificateResponse zertifizierungsantwortInfo,
            ICryptProtokollierung protokollierung,
            out string err);

        /// <summary>
        /// Ermittelt aus dem öffentlichen Schlüssel des Zertifikats den eindeutigen HashWert
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="id">Id des Zertifikats</param>
        /// <param name="kennwort">Kennwort des privaten Schlüssels im Zertifikat</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Der ermittelte HashWert</returns>
        string ErmittleHashWertDesOeffentlichenSchluessels(
            string zertifikatsVerzeichnis,
            string id,
            VerschlWort kennwort,
            ICryptProtokollierung protokollierung,
            out string err);

        /// <summary>
        /// Ermittelt die eindeutige Seriennummer des Zertifikats
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="id">Id des Zertifikats</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Die ermittelte Seriennummer des Zertifikats</returns>
        string ErmittleSerienNummerDesZertifikats(
            string zertifikatsVerzeichnis,
            string id,
            ICryptProtokollierung protokollierung,
            out string err);

        /// <summary>
        /// Verschlüsselt eine Datei
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="id">Id des Zertifikats</param>
        /// <param name="kennwort">Kennwort des privaten Schlüssels im Zertifikat</param>
        /// <param name="verfahrensPraefix">Verwendetes Verfahrensprefix</param>
        /// <param name="quellDatei">Zu verschlüsselnde Datei</param>
        /// <param name="zielDatei">Verschlüsselte Datei</param>
        /// <param name="empfaenger">Zu verwendendes Empfänger-Zertifikat</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="dataId">Id, die als Suchbegriff in die verschlüsselte Datei geschrieben werden soll</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Result der Verschlüsselung</returns>
        Crypt.EncryptionResult VerschluesseleDatei(
            string zertifikatsVerzeichnis,
            string id,
            VerschlWort kennwort,
            Crypt.ProcedurePrefix verfahrensPraefix,
            string quellDatei,
            string zielDatei,
            string empfaenger,
            ICryptProtokollierung protokollierung,
            string dataId,
            out string err);

        /// <summary>
        /// Entschlüsselt eine Datei
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="id">Id des Zertifikats</param>
        /// <param name="kennwort">Kennwort des privaten Schlüssels im Zertifikat</param>
        /// <param name="quellDatei">Zu entschlüsselnde Datei</param>
        /// <param name="zielDatei">Entschlüsselte Datei</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="dataId">Id, die als Suchbegriff in der verschlüsselten Datei gesowei die Prozeßdateien gesucht wird</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Result der Entschlüsselung</returns>
        Crypt.DecryptionResult EntschluessleDatei(
            string zertifikatsVerzeichnis,
            string id,
            VerschlWort kennwort,
            string quellDatei,
            string zielDatei,
            ICryptProtokollierung protokollierung,
            string dataId,
            out string err);

        /// <summary>
        /// Gibt an, ob die als Dateinamen übergebene Datei zulässig ist
        /// </summary>
        /// <param name="zertfikatsDatei">Zu prüfende Zertifikatsdatei</param>
        /// <param name="verfahrensPraefix">Verwendetes Verfahrensprefix</param>
        /// <param name="signaturAlgorithmusZugelassen">Zu verwendendender Signaturalgorithmus</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Ergebnis des Updates</returns>
        Crypt.UpdateCertificateStoreResult ZertifikatsdateiZulaessig(string zertfikatsDatei, Crypt.ProcedurePrefix verfahrensPraefix, Crypt.SignatureAlgorithm signaturAlgorithmusZugelassen, out string err);

        /// <summary>
        /// Ermittelt den verwendeten Signaturalgorithmus des Zertifikats
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="id">Id des Zertifikats</param>
        /// <param name="kennwort">Kennwort des privaten Schlüssels im Zertifikat</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Ergebnis der Ermittlung</returns>
        Crypt.SignatureAlgorithm ErmittleSignaturAlgorithmusDesZertifikats(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// Aktualisiert oder initialisiert den Zertifikatsspeicher anhand der als Dateiname übergebenen Datei
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="id">Id des Zertifikats</param>
        /// <param name="kennwort">Kennwort des privaten Schlüssels im Zertifikat</param>
        /// <param name="zertfikatsDatei">Zu prüfende Zertifikatsdatei</param>
        /// <param name="verfahrensPraefix">Verwendetes Verfahrensprefix</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Ergebnis des Updates bzw. Initialisierung</returns>
        Crypt.UpdateCertificateStoreResult AktualisiereUndInitialisiereZertifikatsSpeicher(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertfikatsDatei, Crypt.ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// The parameter list matches AktualisiereUndInitialisiereZertifikatsSpeicher exactly, so
        /// only the method name tells a caller which operation runs. Do not rely on the signature
        /// to tell them apart. Keep the parameter order the same across all three store update
        /// methods so callers can switch between them.
        /// </summary>
        Crypt.UpdateCertificateStoreResult AktualisiereZertifikatsSpeicher(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertfikatsDatei, Crypt.ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// This takes the same parameters and returns the same result type as the two store update
        /// methods above, so a result value must be read in the context of the method that produced
        /// it. The certificate file is given by name, as in ZertifikatsdateiZulaessig.
        /// </summary>
        Crypt.UpdateCertificateStoreResult ZertifikatHinzufuegen(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertfikatsDatei, Crypt.ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// List aus dem Zertificatsspeicher die enthaltenen Zertifikate
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="verfahrensPraefix">Verwendetes Verfahrensprefix</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Liste der enthaltenen Zertifikate</returns>
        List<Crypt.ZertifikatsDetails> LeseZertifikatsspeicher(string zertifikatsVerzeichnis, Crypt.ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// Liest Details zum Zertifikat
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="id">Id des Zertifikats</param>
        /// <param name="verfahrensPraefix">Verwendetes Verfahrensprefix</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Details des Zertifikats</returns>
        Crypt.ZertifikatsDetails LeseZertifikatDetails(string zertifikatsVerzeichnis, string id, Crypt.ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// Ermittelt aus der verschlüsselten Datei die Information des Empfängers
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="serienNummerdesZertifikats">Seriennummer des eigenen Zertifikats (dieser Server)</param>
        /// <param name="verschluesselteDatei">Datei, die geprüft werden soll</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="erwarteteEmpfaengerId">Zu erwartende Empfanger-Id</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Nutzfalldatei</returns>
        string ErmittleEmpfaengerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string serienNummerdesZertifikats, string verschluesselteDatei, ICryptProtokollierung protokollierung, string erwarteteEmpfaengerId, out string err);

        /// <summary>
        /// Ermittelt die Seriennummer des Zertifikats, mit der die Datei verschlüsselt wurde.
        /// Da dieser Wert für Empfang sowie Versand zentral ist, soll auch der Empfanger in der signierten Version mitgegeben werden
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="verschluesselteDatei">Zu prüfende verschlüsselte Datei</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Seriennummer</returns>
        string ErmittleSerienNummerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string verschluesselteDatei, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// This overload adds the expected recipient id ahead of the out parameter, the same order
        /// ErmittleEmpfaengerDerVerschluesseltenDatei uses. The summary above belongs to the
        /// shorter overload. Keep the two parameter lists distinct, because a caller that passes a
        /// string in that slot binds to this overload.
        /// </summary>
        string ErmittleSerienNummerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string verschluesselteDatei, ICryptProtokollierung protokollierung, string erwarteteEmpfaengerId, out string err);

        /// <summary>
        /// Entfernt ein Zertifikat aus dem Zertifikatsspeicher
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="id">Id des Zertifikats</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="serienNummerDesZuLoeschendenZertifikats">Seriennummer des zu löschenden Zertifikats</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Ergebnis des Löschvorgangs</returns>
        Crypt.DeleteCertificateResult LoescheZertifikatAusZertifikatsspeicher(string zertifikatsVerzeichnis, string id, ICryptProtokollierung protokollierung, string serienNummerDesZuLoeschendenZertifikats, out string err);

        /// <summary>
        /// Gibt die Schlüssellänge des Zertifikats zurück
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Verzeichnis, in dem die Zertifikate bzw. Zertifikatsspeicher liegen</param>
        /// <param name="id">Id des Zertifikats</param>
        /// <param name="kennwort">Kennwort des privaten Schlüssels im Zertifikat</param>
        /// <param name="protokollierung">Protokollierungsinstanz</param>
        /// <param name="err">Eventuelle Fehlermeldung</param>
        /// <returns>Schlüssellänge</returns>
        int GetKeyBitLength(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err);
    }

    /// <summary>
    /// The logging contract is passed into each ICryptCore call rather than held by the component.
    /// Different calls can therefore log to different instances, and the component keeps no logger
    /// state between calls.
    /// </summary>
    public interface ICryptProtokollierung
    {
        /// <summary>
        /// This receives only a timestamp and the target path of a decryption. No key, password or
        /// certificate data is part of the call, so an implementation can log it without handling
        /// secrets.
        /// </summary>
        void ProtokolliereEntschluesseln(System.DateTime zeitPunkt, string zielPfad);
        /// <summary>
        /// Returns the name of the crypt log file as a string. The signature makes no promise about
        /// empty or null values, so callers should not assume a usable path.
        /// </summary>
        string CryptLogFileName();
        /// <summary>
        /// This is a settable flag on the logging instance itself. Every ICryptCore method that
        /// receives the same instance sees the current value, so changing it between calls affects
        /// later calls that share the instance.
        /// </summary>
        bool SchreibeInProcFiles { get; set; }
    }
}
