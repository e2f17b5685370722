/*
 * Declares the operations of a certificate-based file crypto core: creating a certification
 * request and reading its response, querying and maintaining a certificate store held in a
 * directory, and encrypting or decrypting files. Most methods take the certificate directory and
 * an id, and many also take a VerschlWort password and an ICryptProtokollierung. Every method
 * returns a typed result, mostly from Crypt, together with a trailing out string err.
 */
using System.Collections.Generic;
using SOLRATIA.dakota.StringHelper;

namespace SOLRATIA.dakota {
    /// <summary>
    /// definiert schnittstellen methoden für cryptocore klassen
    /// </summary>
    public interface ICryptCore {

        /// <summary>
        /// The interface defines getters only, so callers cannot set this value through ICryptCore.
        /// </summary>
        string VerschluesselungsVerfahrenFuereXtra { get; }
        string ElektronischeUnterschrift { get; }

        /// <summary>
        /// liefert den aktuell eingesetzten Algorithmus zum Verschlüsseln von Dateien
        /// </summary>
        string Verschluesselungsart { get; }
        Crypt.VerschluesselungsverfahrenEnum VerschluesselungsVerfahren { get; }
        /// <summary>
        /// Returns a Crypt enum rather than a bool, so callers can tell the certificate states
        /// apart as well as success.
        /// </summary>
        Crypt.ZertifikatsStatusEnum ErmittleZertifikatsStatus(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// The path of the generated request file comes back through the out parameter
        /// zertifzierungsAnfrageDatei, separately from the bool result.
        /// </summary>
        bool ZertifizierungsanfrageErstellen(string zertifikatsVerzeichnis, string trustCenter, string laenderCode, string id, VerschlWort kennwort, Crypt.VerfahrensPraefixEnum verfahrensPraefix, string institution, string ansprechPartner, Crypt.SignaturalgorithmusEnum signaturalgorithmus, out string zertifzierungsAnfrageDatei, ICryptProtokollierung protokollierung, out string err);
        /// <summary>
        /// Besides the bool result, a Crypt.ZertifizierungsantwortInfoEnum is returned through an
        /// out parameter.
        /// </summary>
        bool ZertifizierungsantwortEinlesen(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertifzierungsAnwortDatei, out Crypt.ZertifizierungsantwortInfoEnum zertifizierungsantwortInfo, ICryptProtokollierung protokollierung, out string err);
        string ErmittleHashWertDesOeffentlichenSchluessels(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err);
        /// <summary>
        /// Unlike the hash lookup above, this lookup takes no password.
        /// </summary>
        string ErmittleSerienNummerDesZertifikats(string zertifikatsVerzeichnis, string id, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// verschlüsselt eine Datei für den Empfänger
        /// </summary>
        /// <param name="kennwort">Schlüssel.</param>
        /// <param name="quellDatei">zu verschlüsselnde Datei</param>
        Crypt.VerschluesselungsErgebnis VerschluesseleDatei(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, Crypt.VerfahrensPraefixEnum verfahrensPraefix, string quellDatei, string zielDatei, string empfaenger, ICryptProtokollierung protokollierung, string dataId, out string err);

        /// <summary>
        /// Unlike VerschluesseleDatei, this takes no recipient and no procedure prefix, only source
        /// and target file plus the same dataId.
        /// </summary>
        Crypt.EntschluesselungsErgebnis EntschluessleDatei(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string quellDatei, string zielDatei, ICryptProtokollierung protokollierung, string dataId, out string err);
        /// <summary>
        /// Checks a certificate file alone, against a prefix and an allowed signature algorithm,
        /// with no directory or id, and returns the same result type as the store update methods.
        /// </summary>
        Crypt.AktualisiereZertifikatsspeicherErgebnis ZertifikatsdateiZulaessig(string zertfikatsDatei, Crypt.VerfahrensPraefixEnum verfahrensPraefix, Crypt.SignaturalgorithmusEnum signaturAlgorithmusZugelassen, out string err);
        Crypt.SignaturalgorithmusEnum ErmittleSignaturAlgorithmusDesZertifikats(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// This method and the next two have identical parameter lists, so only the method name
        /// selects the operation.
        /// </summary>
        Crypt.AktualisiereZertifikatsspeicherErgebnis AktualisiereZertifikatsSpeicher(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertfikatsDatei, Crypt.VerfahrensPraefixEnum verfahrensPraefix, ICryptProtokollierung protokollierung, out string err);

        Crypt.AktualisiereZertifikatsspeicherErgebnis AktualisiereUndInitialisiereZertifikatsSpeicher(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertfikatsDatei, Crypt.VerfahrensPraefixEnum verfahrensPraefix, ICryptProtokollierung protokollierung, out string err);

        Crypt.AktualisiereZertifikatsspeicherErgebnis ZertifikatHinzufuegen(string zertifikatsVerzeichnis, string id, VerschlWort kennwort, string zertfikatsDatei, Crypt.VerfahrensPraefixEnum verfahrensPraefix, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// Takes no id, and returns a list of details for the directory and prefix.
        /// </summary>
        List<Crypt.ZertifikatsDetails> LeseZertifikatsspeicher(string zertifikatsVerzeichnis, Crypt.VerfahrensPraefixEnum verfahrensPraefix, ICryptProtokollierung protokollierung, out string err);


        /// <summary>
        /// liefert die details (gültigkeit, datei pfad, ...) passend zur id
        /// </summary>
        Crypt.ZertifikatsDetails LeseZertifikatDetails(string zertifikatsVerzeichnis, string id, Crypt.VerfahrensPraefixEnum verfahrensPraefix, ICryptProtokollierung protokollierung, out string err);

        /// <summary>
        /// Takes both a certificate serial number and an expected recipient id along with the
        /// encrypted file.
        /// </summary>
        string ErmittleEmpfaengerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string serienNummerdesZertifikats, string verschluesselteDatei, ICryptProtokollierung protokollierung, string erwarteteEmpfaengerId, out string err);

        string ErmittleSerienNummerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string verschluesselteDatei, ICryptProtokollierung protokollierung, out string err);
        /// <summary>
        /// Overload of the previous method that additionally accepts an expected recipient id.
        /// </summary>
        string ErmittleSerienNummerDerVerschluesseltenDatei(string zertifikatsVerzeichnis, string verschluesselteDatei, ICryptProtokollierung protokollierung, string erwarteteEmpfaengerId, out string err);

        /// <summary>
        /// löscht ein zertifikat aus dem zertifikatsspeicher
        /// </summary>
        /// <param name="zertifikatsVerzeichnis">wo die zertifikate gespeichert sind</param>
        /// <param name="protokollierung"> für die protokollierung</param>
        Crypt.LoescheZertifikatErgebnis LoescheZertifikatAusZertifikatsspeicher(string zertifikatsVerzeichnis, string id, ICryptProtokollierung protokollierung, string serienNummerDesZuLoeschendenZertifikats, out string err);
    }
}
