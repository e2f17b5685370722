/*
 * Replaces request and response content with StreamContent over a ProgressStream, tied to the send
 * and receive IProgress<long> reporters. The request is wrapped before the inner handler runs and
 * the response after it returns, so both sending and the caller's later reading go through the
 * wrappers. Content headers are copied because the new StreamContent starts without the original
 * ones.
 */
namespace SOLRATIA.dakota.Http;

/// <summary>
/// Message Handler welcher eine <see cref="IProgress{T}"/> nutzt um den Fortschritt des Uploads und Downloads zu ermitteln.
/// </summary>
public class ProgressMessageHandler : System.Net.Http.DelegatingHandler
{
    private readonly IProgress<long> _receiveProgress;
    private readonly IProgress<long> _sendProgress;

    public ProgressMessageHandler(
        HttpMessageHandler innerHandler,
        IProgress<long> sendProgress,
        IProgress<long> receiveProgress) : base(innerHandler)
    {
        _sendProgress = sendProgress;
        _receiveProgress = receiveProgress;
    }

    protected override async Task<HttpResponseMessage> SendAsync(
        HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        if (request.Content != null)
        {
            var originalContent = request.Content;
            // The body stream is taken from the original content and wrapped before
            // base.SendAsync, so the inner handler reads through the wrapper.
            request.Content = new StreamContent(new ProgressStream(
                await originalContent.ReadAsStreamAsync(cancellationToken),
                _sendProgress));

            foreach (var header in originalContent.Headers)
            {
                // Headers such as Content-Type and Content-Length are copied as-is, without
                // validation.
                request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }

        var response = await base.SendAsync(request, cancellationToken);

        if (response.Content != null)
        {
            var originalContent = response.Content;
            // This wrapping happens after the inner handler returns, so the caller's later reading
            // of the body passes through the receive reporter.
            response.Content = new StreamContent(new ProgressStream(
                await response.Content.ReadAsStreamAsync(cancellationToken),
                _receiveProgress));

            foreach (var header in originalContent.Headers)
            {
                response.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }

        return response;
    }
}
