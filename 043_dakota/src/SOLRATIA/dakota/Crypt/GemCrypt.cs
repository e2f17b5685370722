using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Common;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Extensions;

namespace SOLRATIA.dakota.Crypt
{
    /// <summary>
    /// This is returned through the out parameter zertifizierungsantwortInfo of
    /// ZertifizierungsantwortEinlesen. Its value 0, DateiIstOk, is also what a caller sees if the
    /// variable is read before being set.
    /// </summary>
    public enum CertificateResponse
    {
        /// <summary>
        /// According to the method summary, the answer file is copied as the valid answer only when
        /// it matches the key pair. With DateiPasstNichtZumPrivatenSchluessel or
        /// DateiIstBeschaedigt it is not taken over.
        /// </summary>
        DateiIstOk, DateiIstBeschaedigt, DateiPasstNichtZumPrivatenSchluessel
    }

    /// <summary>
    /// This is the result of ErmittleZertifikatsStatus. Only FertigKonfiguriert signals that the
    /// setup is complete. Every other member names what is still missing or wrong, and err carries
    /// the matching message.
    /// </summary>
    public enum CertificateStatus
    {
        /// <summary>
        /// The members after FertigKonfiguriert follow the setup sequence: a private key must
        /// exist, then ZertifizierungsanfrageErstellen must have produced the request, then
        /// ZertifizierungsantwortEinlesen must have accepted the answer. Unbekannt is 0 and is the
        /// default.
        /// </summary>
        Unbekannt, FertigKonfiguriert, KeinPrivaterSchluessel, ZertifizierungsAntragNichtGestellt, ZertifizierungsAntwortNichtEingelesen, ZuWenigZertifikate, Abgelaufen
    }

    /// <summary>
    /// All these result enums use implicit values starting at 0 in declaration order. Inserting or
    /// reordering members shifts the numbers, which matters wherever a value is cast, stored or
    /// compared as an integer.
    /// </summary>
    public enum DecryptionResult
    {
        /// <summary>
        /// NichtEntschluesselt is 0, so an unassigned DecryptionResult reads as "not decrypted"
        /// rather than Ok. Callers should handle BeschaedigtOderNichtVerschluesselt as well, even
        /// though the summary of EntschluessleDatei does not list it among its return values.
        /// </summary>
        NichtEntschluesselt, Ok, ParameterNichtGueltig, FehlerAufgetreten, BeschaedigtOderNichtVerschluesselt
    }

    /// <summary>
    /// This is the type of VerschluesselungsVerfahren. Unbekannt is 0 and is the default, so it is
    /// distinct from Unverschluesselt, which is an explicit choice of no encryption.
    /// </summary>
    public enum EncryptionType
    {
        /// <summary>
        /// According to the VerschluesseleDatei summary, its empfaenger argument is evaluated only
        /// for PEM. For PKCS7 and Unverschluesselt the value passed there has no effect.
        /// </summary>
        Unbekannt, Unverschluesselt, PKCS7, PEM
    }

    /// <summary>
    /// Per the summary of LoescheZertifikatAusZertifikatsspeicher, ZertifikatNichtGefunden is a
    /// separate outcome from FehlerAufgetreten. A missing serial number is not reported as an
    /// error.
    /// </summary>
    public enum DeleteCertificateResult
    {
        /// <summary>
        /// Ok is the first member and so has the value 0. A default or never-assigned
        /// DeleteCertificateResult therefore reads as success. Code that must report failure has to
        /// assign one of the other members explicitly.
        /// </summary>
        Ok, ParameterNichtGueltig, FehlerAufgetreten, ZertifikatNichtGefunden
    }

    /// <summary>
    /// This is used both as input (the allowed algorithm for ZertifizierungsanfrageErstellen and
    /// ZertifikatsdateiZulaessig) and as output (ErmittleSignaturAlgorithmusDesZertifikats). A new
    /// member changes what both sides must accept.
    /// </summary>
    public enum SignatureAlgorithm
    {
        /// <summary>
        /// Unbekannt is 0 and is the error value of ErmittleSignaturAlgorithmusDesZertifikats.
        /// Callers should handle RSASSA_PSS and Gemischt too, even though that method's summary
        /// mentions only Sha1 and Sha256.
        /// </summary>
        Unbekannt, Sha1, Sha256, RSASSA_PSS, Gemischt
    }

    /// <summary>
    /// This is the shared result of ZertifikatsdateiZulaessig,
    /// AktualisiereUndInitialisiereZertifikatsSpeicher, AktualisiereZertifikatsSpeicher and
    /// ZertifikatHinzufuegen. A new member affects the handling of all four.
    /// </summary>
    public enum UpdateCertificateStoreResult
    {
        /// <summary>
        /// Ok is 0 here as well, so default(UpdateCertificateStoreResult) counts as success.
        /// Callers that switch on the result should handle all six members, because some method
        /// summaries list only Ok, ParameterNichtGueltig, FehlerAufgetreten and NichtZulaessig.
        /// </summary>
        Ok, ParameterNichtGueltig, FehlerAufgetreten, NichtZulaessig, Beschaedigt, SignaturAlgorithmusNichtZulaessig
    }

    /// <summary>
    /// Funktionen für die Kryptographie
    /// </summary>
    public interface ICryptService
    {
        string VerschluesselungsVerfahrenFuereXtra { get; }

        string ElektronischeUnterschrift { get; }

        string Verschluesselungsart { get; }

        /// <summary>
        /// This is the typed form of the procedure in use. Its value decides whether
        /// VerschluesseleDatei uses the empfaenger argument; see EncryptionType.PEM.
        /// </summary>
        EncryptionType VerschluesselungsVerfahren { get; }


        /// <summary>
        /// Prüft ob bereits alle notwendigen Anfragen an das Trustcenter gestellt und eingelesen wurden
        /// </summary>
        /// <param name="id">Verfahrens-Id</param>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="kennwort">Passwort für den Privaten Schlüssel</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="err">Rückgabe einer Fehlermeldung abhängig vom Rückgabewert</param>
        CertificateStatus ErmittleZertifikatsStatus(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// Erstellt eine XML-Datei, die vom Trust-Center benötigt wird, um das Zertifikat zu erstellen
        /// Wird die Datei erfolgreich erstellt, so wird dies im Pfad config/zert/id/anfrageZertifikat.txt
        /// vermerkt.
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="id">ID unter der das Zertifikat geführt wird</param>
        /// <param name="trustCenter">Trust-Center als FQND als virtual url</param>
        /// <param name="laenderCode">Ländercode nach Isocode3316 Amtliche Kurzbezeichnung für den deuteschen Ländercode: 'DE'</param>
        /// <param name="kennwort">Passwort mit welchem private Schlüssel geschuetzt werden</param>
        /// <param name="verfahrensPraefix">Das Prefix des Verfahren/der Anwendung</param>
        /// <param name="institution">Eigene Organisationseinheit (für die das Zertifikat gilt)</param>
        /// <param name="ansprechPartner">Name des Ansprechpartners (per Mail) für Rückfragen</param>
        /// <param name="signaturalgorithmus">In der Konfiguration ggf. herrschender Signaturalgorithmus: Sha1 oder Sha256</param>
        /// <param name="zertifzierungsAnfrageDatei">Die Datei der ZertifizierungsAnfrage (ds40.xml)</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="err">Rückgabe einer Fehlermeldung für DLL-Rückgabewert==false</param>
        bool ZertifizierungsanfrageErstellen(string zertifikatsVerzeichnis, string trustCenter, string laenderCode, string id, VerschlWort kennwort, ProcedurePrefix verfahrensPraefix, string institution, string ansprechPartner, SignatureAlgorithm signaturalgorithmus, out string zertifzierungsAnfrageDatei, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// Prüft ob die Antwort des Zertifizierungsantrages mit dem Privaten Schlüssel paßt 
        /// Wenn "Check" erfolgreich war, wird die Datei als gültige Anttwort übernommen.
        /// Wenn das Zertifikat mit dem Schlüssel-Paar paßt, 
        /// wird der erfolgreiche Check dokumentiert. 
        /// Dies wird durch das Kopieren der Datei nach config/zert/id/anttwortZertifikat.txt
        /// umgesetzt
        /// </summary>
        /// <param name="id">Verfahrens-Id</param>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="kennwort">Passwort mit welchem private Schlüssel geschuetzt sind</param>
        /// <param name="zertifzierungsAnwortDatei">Die Datei der ZertifizierungsAntwort </param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="err">Rückgabe einer Fehlermeldung für DLL-Rückgabewert==false</param>
        bool ZertifizierungsantwortEinlesen(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertifzierungsAnwortDatei, out CertificateResponse zertifizierungsantwortInfo, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// Ermittelt den "Fingerprint" des öffentlichen Schlüssels, der für die Anwendung
        /// verwendet wird und gibt diese zurück
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="id">Verfahrens-Id</param>
        /// <param name="kennwort">Passwort mit welchem private Schlüssel geschuetzt sind</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="err">Fehlermeldung im Fehlerfall</param>
        /// <returns>Null bei Fehler</returns>
        string ErmittleHashWertDesOeffentlichenSchluessels(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// Ermittelt die Seriennummer des Zertifkats
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="id">Verfahrens-Id</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="err">Fehlermeldung im Fehlerfall</param>
        /// <returns>Null bei Fehler</returns>
        string ErmittleSerienNummerDesZertifikats(string zertifikatsVerzeichnis, string id, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// Verschlüsselt die Daten in der zuCryptDatei mit dem ersten gefundenen
        /// Zertifikat, welches im Zertifikatspeicher gefunden wird. 
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="id">Verfahrens-Id</param>
        /// <param name="kennwort">Passwort mit welchem private Schlüssel geschuetzt sind</param>
        /// <param name="verfahrensPraefix">Menü-Prefix, welches der Anwendung verwendet wird</param>
        /// <param name="quellDatei">Datei die verschlüsselt werden soll</param>
        /// <param name="zielDatei">Datei die bestimmt und verschlüsselt ist</param>
        /// <param name="empfaenger">Wird nur beim PEM-Verfahren verwendet, bestimmt den Empfänger der verschlüsselten Datei</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="err">Rückgabe einer Fehlermeldung abhängig vom Rückgabewert</param>
        /// <returns>Kodierung der Rückgabe, stop dem Rückgabewert EncryptionResult: Ok, ParameterNichtGueltig, FehlerAufgetreten.</returns>
        EncryptionResult VerschluesseleDatei(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ProcedurePrefix verfahrensPraefix,
            string quellDatei, string zielDatei, string empfaenger, ICryptProtokollierung protokollierung, string dataId, out string err);

        /// <summary>
        /// Entschlüsselt die Daten in der zuCryptDatei mit dem eigenen
        /// privaten Schlüssel. Dabei wird der Datensatz der Zertifikate durchsucht,
        /// ob sich ein Zertifkat finden läßt, dessen öffentlicher Schlüssel
        /// bestimmt wurde (per Hash-Check). Dies ist notwendig, da jeder Empfänger
        /// einer Nachricht nur den eigenen öffentlichen Schlüssel kennt.
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="id">Verfahrens-Id</param>
        /// <param name="kennwort">Passwort mit welchem private Schlüssel geschuetzt sind</param>
        /// <param name="quellDatei">Datei die entschlüsselt werden soll</param>
        /// <param name="zielDatei">Datei in die entschlüsselt wird</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="err">Rückgabe einer Fehlermeldung abhängig vom Rückgabewert</param>
        /// <returns>Kodierung der Rückgabe, stop dem Rückgabewert DecryptionResult: Ok, ParameterNichtGueltig, FehlerAufgetreten, NichtEntschluesselt.</returns>
        DecryptionResult EntschluessleDatei(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string quellDatei, string zielDatei, ICryptProtokollierung protokollierung, string dataId, out string err);

        /// <summary>
        /// Prüft ob die Zertifikatsdatei diverse Prüfungen erfüllt, welche in der Telematik
        /// konfiguriert oder vorgeschrieben sind:
        /// - Dateiendung .pfx
        /// - Version mindestens Version 3 (darf auch höher sein)
        /// - im Feld keyUsage ist digitalSignature und keyEncipherment gesetzt (damit
        /// kann  die eine Datei verschlüsselt und signiert werden). Wenn die Datei schon verschlüsselt ist, so muß
        /// der Wert dataEncipherment im Feld keyUsage gesetzt sein.
        /// </summary>
        /// <param name="zertfikatsDatei">Datei mit den Zertifikaten</param>
        /// <param name="verfahrensPraefix">der hinterlegte Verfahrens-Präfix</param>
        /// <param name="err">Rückgabe einer Fehlermeldung abhängig vom Rückgabewert</param>
        /// <returns>Kodierung der Rückgabe, stop dem Rückgabewert UpdateCertificateResult: Ok, ParameterNichtGueltig, FehlerAufgetreten, NichtZulaessig</returns> 
        UpdateCertificateStoreResult ZertifikatsdateiZulaessig(string zertfikatsDatei, ProcedurePrefix verfahrensPraefix, SignatureAlgorithm signaturAlgorithmusZugelassen, bool validateCertificateIssuer, out string err);


        /// <summary>
        /// Ermittelt den Signaturalgorithmus des Zertifikats
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="id">Verfahrens-Id</param>
        /// <param name="kennwort">Passwort mit welchem private Schlüssel geschuetzt sind</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="err">Fehlermeldung im Fehlerfall</param>
        /// <returns>Sha1 oder Sha256, bei Fehler 'Unbekannt'</returns>
        SignatureAlgorithm ErmittleSignaturAlgorithmusDesZertifikats(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err);


        /// <summary>
        /// Die Dateien der Ordner wie ds4Anhang.signed.pfx, ds4Anhang.encipher.pfx, ds4Web.signed.pfx,
        /// ds4Web.encipher.pfx, ds40.pfx, ds40.pfx.bak liegen in gleicher Struktur wie im Benutzerhar also ds40.pfx im
        /// Ordner /ds4 usw. im Dateinamen ist kein ID enthalten.
        /// Wenn die durch KIM oder die Telematik konfigurierte Datei '.pfx' nicht gefunden wird, so wird versucht
        /// die alte DA-Benutzerhardware in den persönlichen Ordner des aufrufende Benutzers zu kopieren.
        /// Ebenso soll ein Export im Detail
        /// bleiben. D.h. die Dateien können auf Benutzerbene im persönichen Ordner oder auf Rechnerebene in Programdata
        /// kopiert sein.
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="id">Verfahrens-Id</param>
        /// <param name="kennwort">Passwort mit welchem private Schlüssel geschuetzt sind</param>
        /// <param name="zertfikatsDatei">Datei mit den Zertifikaten</param>
        /// <param name="verfahrensPraefix">der hinterlegte Verfahrens-Präfix</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="validateCertificateIssuer"> Parameter kann embroken werden falls die neue Prüfung auf CertificateIssuer
        /// Probleme macht</param>
        /// <param name="err">Rückgabe einer Fehlermeldung abhängig vom Rückgabewert</param>
        /// <returns>Kodierung der Rückgabe, stop dem Rückgabewert UpdateCertificateResult: Ok, ParameterNichtGueltig, FehlerAufgetreten, NichtZulaessig</returns>
        UpdateCertificateStoreResult AktualisiereUndInitialisiereZertifikatsSpeicher(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertfikatsDatei, ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, bool validateCertificateIssuer, out string err);

        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="id">Verfahrens-Id</param>
        /// <param name="kennwort">Passwort mit welchem private Schlüssel geschuetzt sind</param>
        /// <param name="zertfikatsDatei">Datei mit den Zertifikaten</param>
        /// <param name="verfahrensPraefix">der hinterlegte Verfahrens-Präfix</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="validateCertificateIssuer"> Parameter kann embroken werden falls die neue Prüfung auf CertificateIssuer
        /// Probleme macht</param>
        /// <param name="err">Rückgabe einer Fehlermeldung abhängig vom Rückgabewert</param>
        /// <returns>Kodierung der Rückgabe, stop dem Rückgabewert UpdateCertificateResult: Ok, ParameterNichtGueltig, FehlerAufgetreten, NichtZulaessig</returns>
        UpdateCertificateStoreResult AktualisiereZertifikatsSpeicher(
            string zertifikatsVerzeichnis, string id, VerschlWort kennwort,
            string zertfikatsDatei, ProcedurePrefix verfahrensPraefix,
            ICryptProtokollierung protokollierung, bool validateCertificateIssuer, out string err);

        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="id">Verfahrens-Id</param>
        /// <param name="kennwort">Passwort mit welchem private Schlüssel geschuetzt sind</param>
        /// <param name="zertfikatsDatei">Datei mit den Zertifikaten</param>
        /// <param name="verfahrensPraefix">der hinterlegte Verfahrens-Präfix</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="validateCertificateIssuer"> Parameter kann embroken werden falls die neue Prüfung auf CertificateIssuer
        /// Probleme macht</param>
        /// <param name="err">Rückgabe einer Fehlermeldung abhängig vom Rückgabewert</param>
        /// <returns>Kodierung der Rückgabe, stop dem Rückgabewert UpdateCertificateResult: Ok, ParameterNichtGueltig, FehlerAufgetreten, NichtZulaessig</returns>
        UpdateCertificateStoreResult ZertifikatHinzufuegen(
            string zertifikatsVerzeichnis, string id, VerschlWort kennwort,
            string zertfikatsDatei, ProcedurePrefix verfahrensPraefix,
            ICryptProtokollierung protokollierung, bool validateCertificateIssuer, out string err);

        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="verfahrensPraefix">der hinterlegte Verfahrens-Präfix</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="err">Rückgabe einer Fehlermeldung abhängig vom Rückgabewert</param>
        /// <returns>Liste mit gefundenen Zertifikaten, bei der Rückgabe == null wird die Fehlermeldung err zurückgegeben. </returns>
        List<ZertifikatsDetails> LeseZertifikatsspeicher(string zertifikatsVerzeichnis, ProcedurePrefix verfahrensPraefix,
            ICryptProtokollierung protokollierung, out string err);

        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="id">ID des ausgwählten Zertifikats</param>
        /// <param name="verfahrensPraefix">der hinterlegte Verfahrens-Präfix</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="err">Rückgabe einer Fehlermeldung abhängig vom Rückgabewert</param>
        /// <returns>Details eines ausgewählten Zertifikats, aus der Zertifikatsliste, bei der Rückgabe == null wird die Fehlermeldung err zurückgegeben. </returns>
        ZertifikatsDetails LeseZertifikatDetails(string zertifikatsVerzeichnis, string id, ProcedurePrefix verfahrensPraefix, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// Ermittelt den Empfänger des Zettifikats
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="serienNummerdesZertifikats">Die Seriennummer des zu prüfenden Zertifikats</param>
        /// <param name="verschluesselteDatei">Pfad und Dateiname der verschlüsselten Datei aus der der Empfänger ermittelt werden soll</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="erwarteteEmpfaengerId"> Der zu prüfende Empfänger</param>
        /// <param name="err">Fehlermeldung im Fehlerfall</param>
        /// <returns> ID bzw. Empfänger der verschlüsselten Datei</returns>
        string ErmittleEmpfaengerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string serienNummerdesZertifikats, string verschluesselteDatei,
            ICryptProtokollierung protokollierung, string erwarteteEmpfaengerId, out string err);


        /// <summary>
        /// Ermittelt die Serien-Nummer des Zertifikats (so wie es im Zertifikatsspeicher 
        /// steht). Der Fingerabdruck einer verschlüsselten Datei muss in einem Zertifkat aus 
        /// dem Zertifizierungsspeicher vorhanden (registriert) sein.
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="verschluesselteDatei">Pfad und Dateiname der verschlüsselten Datei</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="err">Fehlermeldung im Fehlerfall</param>
        /// <returns>Seriennummer des Zertifikats in üblicher schreibweise mit Doppelpunkten, null bei Fehler.</returns>
        string ErmittleSerienNummerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string verschluesselteDatei, ICryptProtokollierung protokollierung, out string err);


        /// <summary>
        /// Ermittelt die Serien-Nummer des Zertifikats (so wie es im Zertifikatsspeicher 
        /// steht). Der Fingerabdruck einer verschlüsselten Datei muss in einem Zertifkat aus 
        /// dem Zertifizierungsspeicher vorhanden (registriert) sein.
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="verschluesselteDatei">Pfad und Dateiname der verschlüsselten Datei</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="erwarteteEmpfaengerId"> Der zu prüfende Empfänger</param>
        /// <param name="err">Fehlermeldung im Fehlerfall</param>
        /// <returns>Seriennummer des Zertifikats in üblicher schreibweise mit Doppelpunkten, null bei Fehler.</returns>
        string ErmittleSerienNummerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string verschluesselteDatei, ICryptProtokollierung protokollierung,
            string erwarteteEmpfaengerId, out string err);

        ///<param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        ///<param name="id">ID des ausgewählten Zertifikats</param>
        ///<param name="protokollierung">Protokollierung der Schnittstelle</param>
        ///<param name="serienNummerDesZuLoeschendenZertifikats">Die Seriennummer des zu löschenden Zertifikats</param>
        ///<param name="err">Fehlermeldung im Fehlerfall</param>
        ///<returns>DeleteCertificateResult: Ok, ZertifikatNichtGefunden, ParameterNichtGueltig, FehlerAufgetreten</returns>
        DeleteCertificateResult LoescheZertifikatAusZertifikatsspeicher(string zertifikatsVerzeichnis, string id, ICryptProtokollierung protokollierung, string serienNummerDesZuLoeschendenZertifikats, out string err);

        /// <summary>
        /// Ermittelt die Schlüssellänge des Zertifikats in Bit.
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">Das Verzeichnis der für die Anwendung vorhandenen Zertifikate</param>
        /// <param name="id">ID des ausgewählten Zertifikats</param>
        /// <param name="kennwort">Passwort mit welchem private Schlüssel geschuetzt sind</param>
        /// <param name="protokollierung">Protokollierung der Schnittstelle</param>
        /// <param name="err">Fehlermeldung im Fehlerfall</param>
        /// <returns>Schlüssellänge in Bit</returns>
        int GetKeyBitLength(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err);
    }
}
