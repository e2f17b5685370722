/*
 * Reads Stammdaten versions from a file. Each top-level section is one data state with a minimum
 * program version, a version and a URL, and is appended to Versionen in file order. Unlike the
 * other readers, it takes the file name directly and has no default.
 */
namespace SOLRATIA.dakota.Konfiguration;

using System;
using System.Collections.Generic;
using Extensions;

public class Stammdaten
{
    private readonly Konfiguration konfiguration;

    public Stammdaten(Konfiguration konfiguration)
    {
        this.konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
        this.Versionen = new List<StammdatenVersion>();
    }

    public List<StammdatenVersion> Versionen { get; }

    public bool GetStammdatenVersion(string file, out string err)
    {
        // The name is passed by ref, so the existence check may replace it; all later reads use
        // that value.
        if (!this.konfiguration.KonfigurationsdateiExistiert(ref file, Konfiguration.AccessType.Lesen))
        {
            err = $@"Die Konfigurationsdatei ""{file}"" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
            return false;
        }

        // An empty section list lets the method return true with no versions added.
        var datenstaende = this.konfiguration.GetAllParents(file, out err);
        if (!err.IsEmpty())
        {
            err = this.konfiguration.GetErr(file, err);
            return false;
        }

        foreach (string datenstand in datenstaende)
        {
            StammdatenVersion stammdatenVersion = new ()
            {
                MindestVersion = this.konfiguration.LeseWert(file, datenstand, "DakotaMindestVersion", out err)
            };

            // Any failed key read returns false, with the sections read before it already in
            // Versionen.
            if (!err.IsEmpty())
            {
                err = this.konfiguration.GetErr(file, err);
                return false;
            }

            stammdatenVersion.Version = this.konfiguration.LeseWert(file, datenstand, "StammdatenVersion", out err);
            if (!err.IsEmpty())
            {
                err = this.konfiguration.GetErr(file, err);
                return false;
            }

            stammdatenVersion.Url = this.konfiguration.LeseWert(file, datenstand, "URL", out err);
            if (!err.IsEmpty())
            {
                err = this.konfiguration.GetErr(file, err);
                return false;
            }

            this.Versionen.Add(stammdatenVersion);
        }

        return true;
    }
}

public class StammdatenVersion
{
    public string MindestVersion { get; set; }

    public string Version { get; set; }

    public string Url { get; set; }
}
