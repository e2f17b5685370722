/*
 * Wraps an inner HTTP handler and appends a text trace of each request, with its response or
 * exception, to LastErrorText. Only the constructor clears that text, so it keeps growing over
 * every call on the same instance. After each send, whether it succeeded or threw, the whole trace
 * is written to the debug file when one is set.
 */
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace SOLRATIA.ExtraGenerator.Http
{
    internal class LoggingHandler : DelegatingHandler
    {
        public LoggingHandler(HttpMessageHandler innerHandler, HttpServerSettings serverSettings)
            : base(innerHandler)
        {
            ServerSettings = serverSettings;
            // Starts empty so the appends in SendAsync build on a defined value.
            LastErrorText = string.Empty;
        }

        public HttpServerSettings ServerSettings { get; }
        public string LastErrorText { get; private set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            LastErrorText += string.Format(@"Request an URL: ""{0}"", Port: ""{1}"", SSL: ""{2}"", Zertifikat: ""{3}"":{4}", ServerSettings?.Url, ServerSettings?.Port, ServerSettings?.UseSsl, ServerSettings?.ClientCertFile, System.Environment.NewLine);

            if (request.Content != null)
                foreach (var header in request.Content.Headers)
                    LastErrorText += $"SendAsync: header.Key: {header.Key}, header.Value: {string.Join(";", header.Value)}" + System.Environment.NewLine;

            if (request.Content != null)
                LastErrorText += $"{await request.Content.ReadAsStringAsync()}" + System.Environment.NewLine;

            HttpResponseMessage response = null;

            try
            {
                // Forwards the request to the inner handler.
                response = await base.SendAsync(request, cancellationToken);
                LastErrorText += $"Response:" + System.Environment.NewLine;
                LastErrorText += string.Format(@"{0}{1}", response, System.Environment.NewLine);

                if (response?.Content != null)
                    LastErrorText += $"{await response.Content.ReadAsStringAsync()}" + System.Environment.NewLine;
            }
            catch (System.Exception ex)
            {
                LastErrorText += $"Exception:" + System.Environment.NewLine;
                LastErrorText += string.Format(@"{0}{1}", ex, System.Environment.NewLine);
                // Rethrows the original exception with its stack, after the failure has been
                // recorded.
                throw;
            }
            finally
            {
                if (!string.IsNullOrWhiteSpace(ServerSettings.DebugLogFile))
                {
                    try
                    {
                        // This StreamWriter constructor overwrites the file, so it holds the whole
                        // accumulated trace, including earlier calls, not just this request.
                        using (var debugFile = new StreamWriter(ServerSettings.DebugLogFile))
                        {
                            await debugFile.WriteAsync(LastErrorText);
                            debugFile.Flush();
                        }
                    }
                    catch { }
                }
            }

            return response;
        }
    }
}
