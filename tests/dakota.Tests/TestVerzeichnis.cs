using System.IO;

namespace dakota.Tests;

/// <summary>Ein leeres Verzeichnis unter dem Temp-Pfad, das am Ende des Tests gelöscht wird.</summary>
public sealed class TestVerzeichnis : IDisposable
{
    public TestVerzeichnis()
    {
        Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dakota.Tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path);
    }

    public string Path { get; }

    public string Datei(string name, string inhalt)
    {
        var datei = System.IO.Path.Combine(Path, name);
        File.WriteAllText(datei, inhalt);
        return datei;
    }

    public void Dispose()
    {
        try { Directory.Delete(Path, true); } catch (IOException) { }
    }

    /// <summary>Ein freier Port auf 127.0.0.1 für einen Empfänger im Test.</summary>
    public static int FreierPort()
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        var port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}

/// <summary>Das Systemverzeichnis einer Variante, hier ein Testverzeichnis statt des Registry-Eintrags.</summary>
public sealed class TestSystemVerzeichnis(string path, SOLRATIA.dakota.Variante.DakotaVariante variante) : SOLRATIA.dakota.KonfigurationBase.IGetSystemVerzeichnis
{
    public string ErrorText => string.Empty;
    public string Path { get; } = path;
    public SOLRATIA.dakota.Variante.Variante Variante { get; } = new(new SOLRATIA.dakota.Variante.DakotaVariantenContext(variante));
}
