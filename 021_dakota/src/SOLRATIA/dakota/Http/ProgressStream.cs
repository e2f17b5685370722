/*
 * Wraps a readable stream and, after each read that returns data, reports the running total of
 * bytes read to an optional IProgress. Reads, seeking and length are delegated to the inner
 * stream. Writing and SetLength throw, and disposing the wrapper also disposes the inner stream.
 */
namespace SOLRATIA.dakota.Http;

/// <summary>
/// Stream, der einen anderen Stream umhüllt und die Summe der gelesenen Bytes an eine <see cref="IProgress{T}"/> meldet
/// (genutzt vom <see cref="ProgressMessageHandler"/>).
/// </summary>
public class ProgressStream : Stream
{
    private readonly Stream _innerStream;
    /// <summary>
    /// If this is null, bytes are still counted but nothing is reported.
    /// </summary>
    private readonly IProgress<long>? _progress;
    /// <summary>
    /// This is a running total over the life of the wrapper and is never reset.
    /// </summary>
    private long _bytesTransferred;

    public ProgressStream(Stream innerStream, IProgress<long>? progress)
    {
        ArgumentNullException.ThrowIfNull(innerStream);

        _innerStream = innerStream;
        _progress = progress;
    }

    public override bool CanRead => _innerStream.CanRead;
    public override bool CanSeek => _innerStream.CanSeek;
    /// <summary>
    /// This always returns false, matching Write and SetLength, which throw.
    /// </summary>
    public override bool CanWrite => false;
    public override long Length => _innerStream.Length;

    public override long Position
    {
        get => _innerStream.Position;
        // Moving the position does not change the counter, so bytes that are read again after a
        // seek back are counted again.
        set => _innerStream.Position = value;
    }

    public override void Flush() => _innerStream.Flush();

    public override int Read(byte[] buffer, int offset, int count) => Melde(_innerStream.Read(buffer, offset, count));

    /// <summary>
    /// The async read reports in the same way as Read, through Melde.
    /// </summary>
    public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) =>
        Melde(await _innerStream.ReadAsync(buffer, offset, count, cancellationToken).ConfigureAwait(false));

    public override long Seek(long offset, SeekOrigin origin) => _innerStream.Seek(offset, origin);

    public override void SetLength(long value) => throw new NotSupportedException();

    public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The wrapper owns the inner stream, so callers should not dispose it separately.
            _innerStream.Dispose();
        }

        base.Dispose(disposing);
    }

    // Zählt die gelesenen Bytes und meldet die Summe.
    private int Melde(int gelesen)
    {
        // A result of 0 (end of stream) is not reported. For example, reads of 4096, 4096, 1000
        // and then 0 bytes report 4096, 8192 and 9192.
        if (gelesen > 0)
        {
            _bytesTransferred += gelesen;
            _progress?.Report(_bytesTransferred);
        }

        return gelesen;
    }
}
