using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using Org.BouncyCastle.X509;
using SOLRATIA.dakota;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.NorneNia;
using SOLRATIA.dakota.ProgArg;

namespace dakota.Tests;

/// <summary>Stammdatenupdate mit Datei (Assistent -sdu &lt;datei&gt;.dua) wie der Programmstart: Argumente, Konfiguration lesen,
/// dann StammdatenServices.StammdatenUpdate.VerarbeiteStammdatenDatei bis zur Lizenzprüfung beim erneuten Lesen der Konfiguration.</summary>
[Collection("FunktionenCore")]
public class StammdatenUpdateMitDateiTests
{
    private const string Annahmestelle = "87654321";

    /// <summary>Hält die Meldungen fest, die der OLE-Modus sonst als Meldungsfenster zeigt.</summary>
    private sealed class Meldungen : IMessageBoxService
    {
        public List<string> Texte { get; } = new();
        public string Caption { get; set; } = string.Empty;
        public DialogResult Show(string msgBoxText) { Texte.Add(msgBoxText); return DialogResult.OK; }
        public DialogResult Show(MessageBoxIcon messageBoxIcon, string msgBoxText) => Show(msgBoxText);
        public DialogResult Show(IWin32Window? owner, MessageBoxIcon messageBoxIcon, string msgBoxText) => Show(msgBoxText);
        public DialogResult Show(IWin32Window? owner, MessageBoxIcon messageBoxIcon, string msgBoxText, MessageBoxButtons msgBoxButtons) => Show(msgBoxText);
        public DialogResult Show(IWin32Window? owner, MessageBoxIcon messageBoxIcon, string msgBoxText, MessageBoxButtons msgBoxButtons, MessageBoxDefaultButton messageBoxDefaultButton) => Show(msgBoxText);
        public DialogResult Show(IWin32Window? owner, string msgBoxText) => Show(msgBoxText);
    }

    /// <summary>Stammdatendatei der Variante AG: Versionsdatei, Stammdaten der Annahmestellen (dkagup.txt) und deren Schlüsselliste (.agv).</summary>
    private static string Stammdatendatei(Installation v, X509Certificate annahmestelle)
    {
        var datei = Path.Combine(v.Path, "Stammdaten.dua");
        using var zip = ZipFile.Open(datei, ZipArchiveMode.Create);
        void Eintrag(string eintrag, string inhalt)
        {
            using var schreiber = new StreamWriter(zip.CreateEntry(eintrag).Open());
            schreiber.Write(inhalt);
        }
        Eintrag("Version.ini", "[Stand1]\r\nDakotaMindestVersion=0.0\r\nStammdatenVersion=2024.2\r\nURL=\r\n");
        Eintrag("dkagup.txt", $"{Annahmestelle};AOK;Test-Annahmestelle;Frau Muster;Hauptstr. 1;12345;Musterstadt\r\n");
        Eintrag("annahme.agv", Convert.ToBase64String(annahmestelle.GetEncoded()) + "\r\n\r\n");
        return datei;
    }

    [Theory]
    [InlineData(false)]
    // Alle Dateikennungen zugelassen, Kennungen.txt aber nach dem Programmstart entfernt: das Update geht ohne sie weiter.
    [InlineData(true)]
    public void StammdatendateiWirdEingelesenBisZurLizenzpruefung(bool kennungenEntfernt)
    {
        var meldungen = new Meldungen();
        using var v = new Installation(dienste: d => d.AddSingleton<IMessageBoxService>(meldungen));
        v.Zertifikat(DateTime.UtcNow.AddYears(3));
        var datei = Stammdatendatei(v, Installation.Zertifikat(Path.Combine(v.Path, "Annahmestelle"), Annahmestelle));
        var kennungen = kennungenEntfernt ? v.Datei("Kennungen.txt", "Verfahrenskennung;Dateimuster;Variante\r\n*;*;*\r\n") : null;
        v.Starte(ProgramKind.Assistent, "-sdu", datei);
        if (kennungen != null) File.Delete(kennungen);
        Assert.Equal(ProgramFunction.StammdatenupdateMitDatei, FunktionenCore.ProgrammArgumente.Programmfunktion);

        // Die Programmversion stammt aus dakota20.exe im Programmverzeichnis, ersatzweise TestDakota.dll daneben.
        var testDakota = Path.Combine(FunktionenCore.ProgrammPfad(FunktionenCore.GetSystemVerzeichnis.Variante, out var err), "TestDakota.dll");
        var testDakotaAngelegt = !File.Exists(testDakota);
        if (testDakotaAngelegt) File.Copy(typeof(FunktionenCore).Assembly.Location, testDakota);
        try
        {
            var update = v.Dienst<StammdatenServices>().StammdatenUpdate;
            // Nach dem Speichern der Stammdatenversion liest das Update die Konfiguration neu, samt Lizenzprüfung: ohne mf.dat endet es dort.
            Assert.False(update.VerarbeiteStammdatenDatei(null, FunktionenCore.ProgrammArgumente.StammdatenDatei, true, out err));
            Assert.Contains("mf.dat", err);
            Assert.Equal(6, Environment.ExitCode);
        }
        finally
        {
            Environment.ExitCode = 0;
            if (testDakotaAngelegt) File.Delete(testDakota);
        }

        Assert.Contains("STAMMDATENVERSION=2024.2", File.ReadAllText(Path.Combine(v.Path, "Konfig.ini")));
        Assert.DoesNotContain(meldungen.Texte, t => t.Contains("erfolgreich eingelesen"));
        // Die Schlüsselliste ist in ZERT1 eingelesen: an die Annahmestelle kann verschlüsselt werden.
        var klartext = v.Datei("klartext", "Daten");
        Assert.True(new Encryption().FileEncrypt(Path.Combine(v.Path, "ZERT1"), klartext, klartext + ".p7m", Annahmestelle, Installation.Bn, out err), err);
    }
}
