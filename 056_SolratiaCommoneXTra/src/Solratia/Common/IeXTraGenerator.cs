using System.Collections.Generic;
using Solratia.Common.Enumeration;
using Solratia.Common.eXTra.Melden.Request;
using Solratia.Common.eXTra.Quittung.Request;
using Solratia.Common.eXTra.Statusanfrage.Request;

namespace Solratia.Common
{
    /// <summary>
    /// Builds eXTra request files and reads response files. The server type picks which profile
    /// classes are used.
    /// </summary>
    public interface IeXTraGenerator
    {

        /// <summary>
        /// Write a eXTra Request File
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="file"></param>
        /// <param name="komServerType"></param>
        /// <param name="komServerFunction"></param>
        /// <param name="request"></param>
        void GenRequest<T>(string file, eKomServerType komServerType, eKomServerFunction komServerFunction, object request) where T : class;

        /// <summary>
        /// Read a eXTra Response File
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="file"></param>
        /// <param name="komServerType"></param>
        T ReadResponse<T>(string file, eKomServerType komServerType) where T : class;

        /// <summary>
        /// erzeuge eXTra Statusanfrage
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="mandantDirectory">Mandantverzeichnis, wird für Quittungscontainer benötigt</param>
        /// <param name="dav">Datenaustauschverfahren, welche die Statusanfrage druchgängig für Antrag und Vorgang benutzen muss wenn nichts anderes angegeben ist</param>
        /// <param name="verfahren">Inhalt von Harmonisierungsverfahren</param>
        /// <param name="komServer">Kommunikationsprofil des DSP-Servers</param>
        /// <param name="queryFile">Dateiname der MessageQuery</param>
        /// <param name="query">Statusanfrage für einen ReceiverID</param>
        /// <returns>eXTra Statusanfrage-XML Datei, welche sich im exTra-Ordner des Secure Messaging Servers (SMS) befindet</returns>
        eXTraStatusQueryRequest GenStatusQueryRequest(int mandantId, string mandantDirectory, string dav,
                                                      string verfahren, CompleteKomServer komServer, string queryFile,
                                                      object query);

        /// <summary>
        /// erzeuge Query
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="receiver">Empfänger</param>
        /// <param name="verfahren">Inhalt von Harmonisierungsverfahren</param>
        /// <param name="komServerType">Rolle des Kommunikationsservers</param>
        /// <returns>Query für die Statusanfrage</returns>
        object GenQuery(int mandantId, string receiver, string verfahren, eKomServerType komServerType);

        /// <summary>
        /// erzeuge Akzeptanzanfrage für die Quittung
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="komServer">DSP-Server Container</param>
        /// <param name="lstResponseId">Liste mit Antwort-Datenobjektkennungen für welche eine Quittung erzeugt werden soll</param>
        /// <param name="komServerCommunication">Kommunikationsprofil des DSP-Servers</param>
        /// <param name="innerFile">result in einem InnerFile erzeugen</param>
        /// <param name="confirmationOfReceipt">Quittungsanfrage</param>
        /// <returns>eXTra Quittungsanfrage-XML Datei, welche sich im exTra-Ordner des Secure Messaging Servers (SMS) befindet</returns>
        eXTraReceiptRequest GenReceiptRequest(int mandantId, KomServer komServer, List<eXTraPropertySetValue> lstResponseId, KomServerCommunication komServerCommunication, string innerFile, out eXTraConfirmationOfReceipt confirmationOfReceipt);

        /// <summary>
        /// Ermittelt die Filesize wie sie in der Datei über dem SendRequest im Endelement
        /// </summary>
        /// <param name="fileSize">Größe der Innerfiles in Byte</param>
        /// <returns>File Größe des InnerFiles inklusive AES Padding und dupliziertem Chunk</returns>
        long GetFileSizeExtraSending(long fileSize);
    }
}
