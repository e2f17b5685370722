using System.Collections.Generic;
using System.Net;

namespace Solratia.Common
{
    /// <summary>
    /// Interface of class Http which offers different http functions
    /// </summary>
    public interface IHttp
    {
        /// <summary>
        /// Object of data class HttpServerSettings which holds the relevant Http/Https server information
        /// </summary>
        HttpServerSettings ServerSettings { get; set; }

        /// <summary>
        /// Response of the Http(s) server
        /// </summary>
        string ResponseText { get; }

        /// <summary>
        /// Sends the binary file to the Http(s) server and receives the content of the response into the response file
        /// </summary>
        /// <param name="requestFile">Name of the file to send</param>
        /// <param name="responseFile">Name of the file with the server's binary response</param>
        void SendBinaryRequest(string requestFile, string responseFile);

        /// <summary>
        /// Sends the binary file to the Http(s) server and receives the content of the response into the response file
        /// </summary>
        /// <param name="requestFile">Name of the file to send</param>
        /// <param name="responseFile">Name of the file with the server's binary response</param>
        /// <param name="includes">List of multipart names and content descriptions</param>
        void SendBinaryRequest(string requestFile, string responseFile, System.Collections.Generic.List<MulipartInformation> includes);

        /// <summary>
        /// Sends the String content to the server and receives the server's response as text content
        /// </summary>
        /// <param name="parameterCollection">Parameters to send</param>
        void SendRequest(IReadOnlyCollection<HttpRequestParameter> parameterCollection);

        /// <summary>
        /// Returns the status code of the response as a string, e.g. "200 OK"
        /// </summary>
        /// <returns>Status code of the response as a string</returns>
        string GetHttpStatusCodeStr();

        /// <summary>
        /// Returns the status code of the response as an enumeration
        /// </summary>
        /// <returns>Status code of the response as an enumeration</returns>
        HttpStatusCode GetHttpStatusCode();

        /// <summary>
        /// Returns the HTTP version of the http communication
        /// </summary>
        /// <returns>HTTP version of the http communication</returns>
        string GetHttpVersion();

        /// <summary>
        /// Gets the last error in case the status of the response is not ok, e.g. "500 Internal Server Error"
        /// </summary>
        /// <returns>Last error</returns>
        string GetHttpResponseError();

        /// <summary>
        /// Returns the total number of bytes sent in the last Http request, including the submitted request
        /// header plus the request body.  When the SSL tunnel is used (proxy + SSL),  this size includes the tunnel headers
        /// plus the encrypted bytes used for the actual HTTPS request/response.
        /// </summary>
        /// <returns>Number of bytes posted to the http server</returns>
        long GetPostedBytes();

        /// <summary>
        /// Returns the total number of bytes received in the last Http request. This is the total HTTP response size beginning
        /// with the first bytes of the response HTTP header up to and including the last bytes of the response body.
        /// </summary>
        /// <returns>Number of bytes received from the http server</returns>
        long GetReceivedBytes();

        /// <summary>
        /// Determines if the connection with the settings in ServerSettings can be established
        /// </summary>
        /// <param name="errMsg">Return parameter of reason why the connection  failed</param>
        /// <returns>true: The connection can be successfully established; false: Connection could not be established</returns>
        bool IsConnectionPossible(out string errMsg);

        /// <summary>
        /// Downloads the resource from the given URL path.
        /// </summary>
        /// <param name="path">URL of the resource to download</param>
        string DownloadFileFromUrl(string path);

        /// <summary>
        /// Declared on the contract itself because IHttp does not derive from IDisposable. A
        /// variable typed as IHttp therefore cannot appear in a using statement, and callers
        /// holding only the interface must call Dispose explicitly, for example in a finally block,
        /// once they have finished sending requests and reading the response.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Return the MIME name by value
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>MIME name</returns>
        string GetMimeName(string value);
    }
}
