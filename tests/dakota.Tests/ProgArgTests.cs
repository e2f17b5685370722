/*
 * Tests how ProgArg.ParseProgrammArgumente turns command-line switches into a ProgramFunction for
 * each ProgramKind. It also tests that rejected switches produce UngueltigesArgument together with
 * an exit code and a message. Each case builds a new parser through Parser. As a result, the
 * ExitCode and Fehlermeldung read afterwards come only from that case's single parse call.
 */
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Variante;

namespace dakota.Tests;

public class ProgArgTests
{
    /// <summary>
    /// Builds a parser for one variant from a new Helper and a new Variante wrapper, so no parser
    /// state is shared between test cases.
    /// </summary>
    private static ProgArg Parser(DakotaVariante variante) => new(new SOLRATIA.dakota.Helper.Helper(), new Variante(new DakotaVariantenContext(variante)));

    /// <summary>
    /// Each row gives the program kind, the expected function and the switches. The row with no
    /// switches expects Programm, the plain start. The same switch can lead to different functions
    /// depending on what follows it: -z alone selects a certificate, while -z followed by an id
    /// sets the default certificate.
    /// </summary>
    [Theory]
    [InlineData(ProgramKind.Dakota, ProgramFunction.Programm)]
    [InlineData(ProgramKind.Dakota, ProgramFunction.Verarbeiten, "-x")]
    [InlineData(ProgramKind.Dakota, ProgramFunction.Entschluesseln, "-e")]
    [InlineData(ProgramKind.Dakota, ProgramFunction.StatusabfrageKomServerErstellen, "-es")]
    [InlineData(ProgramKind.Dakota, ProgramFunction.KurzprotokollAnzeigen, "-k")]
    [InlineData(ProgramKind.Dakota, ProgramFunction.RueckmeldungenVerwalten, "-ru")]
    [InlineData(ProgramKind.Dakota, ProgramFunction.VersicherungsnummernAnzeigen, "-rv")]
    [InlineData(ProgramKind.Dakota, ProgramFunction.StammdatenUpdateAutomatisch, "-staup")]
    [InlineData(ProgramKind.Dakota, ProgramFunction.ZertifikatAuswaehlen, "-z")]
    [InlineData(ProgramKind.Dakota, ProgramFunction.StandardZertifikatSetzen, "-z", "BN12345678")]
    [InlineData(ProgramKind.Dakota, ProgramFunction.ZertifikatsstatusAbfragen, "-s")]
    [InlineData(ProgramKind.Dakota, ProgramFunction.OptionenAnzeigen, "-o")]
    [InlineData(ProgramKind.Dakota, ProgramFunction.SicherungErstellen, "-save")]
    [InlineData(ProgramKind.Assistent, ProgramFunction.ZertifikatAntragErster, "-start:0")]
    [InlineData(ProgramKind.Assistent, ProgramFunction.VersandartAendern, "-start:1")]
    [InlineData(ProgramKind.Assistent, ProgramFunction.ZertifikatsAntragVonKopie, "-start:2")]
    [InlineData(ProgramKind.Assistent, ProgramFunction.ZertifikatsAntragFolge, "-start:20")]
    [InlineData(ProgramKind.Assistent, ProgramFunction.SicherungErstellen, "-backup")]
    [InlineData(ProgramKind.Assistent, ProgramFunction.SicherungErstellenBeimDeinstallieren, "-backupd")]
    [InlineData(ProgramKind.Assistent, ProgramFunction.SicherungWiederherstellen, "-restore")]
    [InlineData(ProgramKind.Zertifikatsverwaltung, ProgramFunction.ZertifikatAntragErster, "-n:0")]
    [InlineData(ProgramKind.Zertifikatsverwaltung, ProgramFunction.ZertifikatsAntragFolge, "-n:20")]
    [InlineData(ProgramKind.Zertifikatsverwaltung, ProgramFunction.Zertifikatsverwaltung, "-v")]
    public void SchalterWirdZuSeinerFunktion(ProgramKind art, ProgramFunction funktion, params string[] args)
    {
        // Every row runs under variant AG. The variant matters: the rejection theory shows that
        // -ru, accepted here, is refused under LE.
        var parser = Parser(DakotaVariante.AG);
        Assert.Equal(funktion, parser.ParseProgrammArgumente(art, args));
    }

    /// <summary>
    /// Rejected cases cover three kinds of input. One switch is refused on its own. Some lists pair
    /// -x with a second switch, and the pair as a whole is refused. And -ru, valid under AG, is
    /// refused under LE.
    /// </summary>
    [Theory]
    [InlineData(DakotaVariante.AG, "-p")]
    [InlineData(DakotaVariante.AG, "-x", "-pem")]
    [InlineData(DakotaVariante.LE, "-ru")]
    [InlineData(DakotaVariante.AG, "-x", "-k")]
    public void NichtMehrUnterstuetzterOderUngueltigerSchalterWirdAbgelehnt(DakotaVariante variante, params string[] args)
    {
        var parser = Parser(variante);
        Assert.Equal(ProgramFunction.UngueltigesArgument, parser.ParseProgrammArgumente(ProgramKind.Dakota, args));
        // A rejected list leaves exit code 14 and a non-empty message on the parser, both read
        // after the call returns.
        Assert.Equal(14, parser.ExitCode);
        Assert.False(string.IsNullOrEmpty(parser.Fehlermeldung));
    }
}
