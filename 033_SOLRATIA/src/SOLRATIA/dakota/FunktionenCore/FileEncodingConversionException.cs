namespace SOLRATIA.dakota.FunktionenCore;

/// <summary>
/// Die Nutzdatendatei kann nicht in die Zeichenkodierung des Empfängers umgewandelt werden.
/// </summary>
public class FileEncodingConversionException : Exception
{
    public FileEncodingConversionException(string message)
        : base(message)
    {
    }
}
