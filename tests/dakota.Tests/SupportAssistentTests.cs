/*
 * Runs the support assistant's analysis writer against a prepared AG installation and an LE system
 * directory with an empty path. It then reads the written file back with XmlSerializer to check
 * what was captured.
 */
using System.IO;
using System.Xml.Serialization;
using SOLRATIA.dakota.Variante;

namespace dakota.Tests;

public class SupportAssistentTests
{
    /// <summary>HILFE → "Analysedatei erzeugen" (SupportAssistent -ohneDialog): die Analysedatei steht im Systemverzeichnis und
    /// lässt sich als AnalyseDatenAlle zurücklesen, mit den Einstellungsdateien und dem Zertifikat samt Zertifikatsspeicher.</summary>
    [Fact]
    public void AnalysedateiWirdGeschriebenUndZurueckgelesen()
    {
        using var installation = new Installation();
        installation.Zertifikat(DateTime.UtcNow.AddYears(1));

        // The AG directory holds a set-up installation with one certificate valid for a year. The
        // LE entry has an empty path, so the result contains no data for LE.
        var dateien = SupportAssistent.Program.Schreibe(new TestSystemVerzeichnis(installation.Path, DakotaVariante.AG), new TestSystemVerzeichnis(string.Empty, DakotaVariante.LE));

        // Exactly one file is written, named DateiName, inside the AG system directory.
        Assert.Equal([Path.Combine(installation.Path, SupportAssistent.Program.DateiName)], dateien);
        SupportAssistent.AnalyseDatenAlle daten;
        using (var reader = File.OpenText(dateien[0]))
            daten = (SupportAssistent.AnalyseDatenAlle)new XmlSerializer(typeof(SupportAssistent.AnalyseDatenAlle)).Deserialize(reader);
        Assert.Null(daten.VarianteDatenLe);
        var ag = Assert.Single(daten.VarianteDatenAg.InstallationsDaten);
        Assert.Equal(installation.Path, ag.SystemVerzeichnis);
        Assert.Contains(ag.KonfigurationsDateien, d => d.Name == "Konfig.ini" && d.Inhalt.Contains("[VERZEICHNIS]"));
        var zertifikat = Assert.Single(ag.Zertifikate);
        Assert.True(zertifikat.Konfiguriert);
        Assert.Equal(Installation.Bn, zertifikat.Id);
        Assert.NotEqual(DateTime.MinValue, zertifikat.ZertifikatGueltigBis);
        // A store entry matches if its id ends with the certificate number, so an id with any
        // prefix before the number also passes.
        Assert.Contains(zertifikat.ZertifikatsSpeicher, z => z.Id.EndsWith(Installation.Bn));
    }
}
