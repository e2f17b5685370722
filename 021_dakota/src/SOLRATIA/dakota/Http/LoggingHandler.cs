/*
 * Logs each HTTP request and response that passes through the handler chain. The method, URI,
 * port, scheme and status code go out at Debug, while headers and bodies go out at Trace. Values
 * of credential and cookie headers are masked. Text-like response bodies are read as strings.
 * Other bodies are logged as Base64 of at most 4096 bytes when the stream can seek, and the
 * position is restored afterwards. When the stream cannot seek, only the declared length is
 * logged, so the caller can still read the body.
 */
using SOLRATIA.dakota.Extensions;
using Microsoft.Extensions.Logging;

using System.Net.Http.Headers;

namespace SOLRATIA.dakota.Http;

public class LoggingHandler : System.Net.Http.DelegatingHandler
{
    public LoggingHandler(ILogger<LoggingHandler> logger, HttpMessageHandler innerHandler) : base(innerHandler)
    {
        ArgumentNullException.ThrowIfNull(logger);
        Logger = logger;
    }

    private ILogger<LoggingHandler> Logger { get; }

    /// <summary>Logge binären Response Body nur bis zu diesem Limit pro Log-Zeile (Base64-kodiert).</summary>
    private const int MaxBinaryLogBytes = 4096;

    /// <summary>
    /// FormatHeaders matches these names case-insensitively and replaces their values with "***",
    /// so credentials and cookies never reach the log.
    /// </summary>
    private static readonly string[] SensitiveHeaders = { "Authorization", "Proxy-Authorization", "Cookie", "Set-Cookie" };

    /// <summary>
    /// Produces one line per header in the form "Name: v1, v2". For example, an Accept header with
    /// two values becomes "Accept: text/plain, application/json". An empty collection yields an
    /// empty string, which callers pass to IfEmpty with a placeholder.
    /// </summary>
    private static string FormatHeaders(HttpHeaders headers)
    {
        return string.Join(Environment.NewLine, headers.Select(h =>
            h.Key + ": " + (SensitiveHeaders.Contains(h.Key, StringComparer.OrdinalIgnoreCase) ? "***" : string.Join(", ", h.Value))));
    }

    protected override async Task<HttpResponseMessage> SendAsync(
        HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        LoggerExtensions.LogDebug(Logger, "Request: {Method} \"{Uri}:{Port}\" ({Scheme})", request.Method, request.RequestUri, request.RequestUri?.Port, request.RequestUri?.Scheme);
        
        var headersString = FormatHeaders(request.Headers);

        LoggerExtensions.LogTrace(Logger, "Request Headers: {Headers}", headersString.IfEmpty("keine"));

        if (request.Content != null)
        {
            // The whole request body is read before sending, whether or not Trace logging is
            // enabled.
            var bodyString = await request.Content.ReadAsStringAsync().ConfigureAwait(false);

            LoggerExtensions.LogTrace(Logger, "Request Body: {Body}", bodyString.IfEmpty("kein"));
        }

        var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);

        LoggerExtensions.LogDebug(Logger, "Response: {StatusCode}", (int)response.StatusCode);

        // Only response.Headers is formatted, so content headers such as Content-Type do not
        // appear in this line.
        headersString = FormatHeaders(response.Headers);

        LoggerExtensions.LogTrace(Logger, "Response Headers: {Headers}", headersString.IfEmpty("keine"));

        if (response.Content != null)
        {
            var mediaType = response.Content.Headers.ContentType?.MediaType;

            // MediaType excludes parameters such as charset. For example, "text/html" or
            // "application/json" takes the string branch, while "application/octet-stream" or a
            // missing Content-Type takes the binary branch.
            if (mediaType != null && (
                    mediaType.StartsWith("text/")
                    || mediaType == "application/json"
                    || mediaType == "application/xml"
                    || mediaType == "application/javascript"))
            {
                var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                LoggerExtensions.LogTrace(Logger, "Response Body: {Body}", text.IfEmpty("kein"));
            }
            else
            {
                // Any failure while reading for logging is logged at Debug and swallowed, so the
                // response is still returned.
                try
                {
                    var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);

                    if (stream.CanSeek)
                    {
                        var originalPosition = stream.Position;
                        // The count covers only the bytes remaining from the current position,
                        // capped at 4096. For example, Length 10000 at Position 0 gives 4096, and
                        // Length 1000 gives 1000.
                        var count = (int)Math.Min(MaxBinaryLogBytes, stream.Length - stream.Position);
                        var buffer = new byte[count];
                        // ReadAsync may return fewer bytes than requested, so the Base64
                        // conversion uses read rather than count.
                        var read = await stream.ReadAsync(buffer, 0, count, cancellationToken).ConfigureAwait(false);
                        var base64 = Convert.ToBase64String(buffer, 0, read);

                        // Total is the length remaining from the original position. The truncated
                        // message is used only when that exceeds 4096.
                        if (stream.Length - originalPosition > MaxBinaryLogBytes)
                        {
                            LoggerExtensions.LogTrace(Logger, "Response Body (truncated {Max} bytes, total {Total}): {Body}", MaxBinaryLogBytes, stream.Length - originalPosition, base64.IfEmpty("kein"));
                        }
                        else
                        {
                            LoggerExtensions.LogTrace(Logger, "Response Body: {Body}", base64.IfEmpty("kein"));
                        }

                        // Rewinding is required so the caller reads the body from where it
                        // started, not after the logged bytes.
                        stream.Position = originalPosition;
                    }
                    else
                    {
                        var length = response.Content.Headers.ContentLength;

                        if (length.HasValue)
                        {
                            // Stream kann nicht ohne Read zurueckgelesen werden, daher Body nicht materialisieren
                            // (Gefahr von nicht-reproduzierbarem Stream fuer nachgelagerte Verarbeitung).
                            LoggerExtensions.LogTrace(Logger, "Response Body: binary content (non-seekable), length={Length}", length.Value);
                        }
                        else
                        {
                            LoggerExtensions.LogTrace(Logger, "Response Body: binary content (non-seekable), length=unknown");
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerExtensions.LogDebug(Logger, "Response Body: (could not read binary content for logging) {Error}", ex.Message);
                }
            }
        }

        // The same response object is returned; its content was only read, not replaced.
        return response;
    }
}
