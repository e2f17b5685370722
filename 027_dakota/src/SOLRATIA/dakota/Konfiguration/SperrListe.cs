/*
 * Loads a list of blocked license numbers from an encrypted, variant-specific file. GetSperrliste
 * decrypts the file with AesCrypt into a temporary file and reads it whole in the standard
 * encoding. Once the temporary file exists, each path deletes it. The text is split into lines,
 * which are trimmed and appended to GesperrteLizenznummern.
 */
namespace SOLRATIA.dakota.Konfiguration;

using System;
using System.Collections.Generic;
using System.IO;
using AesCrypt;
using Extensions;
using Helper;
using Konstanten;
using Variante;

public class SperrListe : KonfigurationBase
{
    private readonly Konfiguration konfiguration;
    private string konfigurationsdatei;

    /// <summary>
    /// Only appended to, so each successful call adds the file's lines again.
    /// </summary>
    public List<string> GesperrteLizenznummern { get; }

    public SperrListe(Konfiguration konfiguration)
    {
        this.konfiguration = konfiguration ?? throw new ArgumentNullException(nameof(konfiguration));
        this.GesperrteLizenznummern = new List<string>();
    }

    private string Konfigurationsdatei
    {
        get =>
            !string.IsNullOrWhiteSpace(this.konfigurationsdatei)
                ? this.konfigurationsdatei
                : this.GetConfigFileName();

        set => this.konfigurationsdatei = value;
    }

    /// <summary>
    /// KV uses the SPRLSTAG pattern and all other variants SPRLSTLE, inside SystemVerzeichnis.
    /// </summary>
    private string GetConfigFileName()
    {
        if (this.konfiguration.DakotaVariante == DakotaVariante.KV)
        {
            return Path.Combine(this.konfiguration.SystemVerzeichnis, "SPRLSTAG.???");
        }

        return Path.Combine(this.konfiguration.SystemVerzeichnis, "SPRLSTLE.???");
    }

    /// <summary>
    /// Passes an empty name and leaves it to SetConfigurationFile to resolve the file from the
    /// current Konfigurationsdatei.
    /// </summary>
    public bool GetSperrliste(out string err)
    {
        return this.GetSperrliste(string.Empty, out err);
    }

    public bool GetSperrliste(string datei, out string err)
    {
        if (!this.SetConfigurationFile(this.konfiguration, datei, this.Konfigurationsdatei, Konfiguration.AccessType.Lesen, out var file, out err))
        {
            return false;
        }

        this.Konfigurationsdatei = file;

        string temp;
        try
        {
            // Path.GetTempFileName creates an empty file on disk, which is why every later exit
            // removes it.
            temp = Path.GetTempFileName();
        }
        catch (Exception e)
        {
            err = $@"Es kann keine temporäre Datei erstellt werden! {e}";
            return false;
        }

        if (!new AesCrypt().EntschluessleDatei(file, temp, ref err))
        {
            err = "Die Sperrliste kann nicht gelesen werden! " + err;
            Helper.LoescheDatei(temp);
            return false;
        }

        string content;
        FileStream unverschlDatei = null;
        try
        {
            unverschlDatei = new FileStream(temp, FileMode.Open, FileAccess.Read, FileShare.Read);
            using StreamReader streamReader = new (unverschlDatei, DakotaConstant.StandardEncoding);
            content = streamReader.ReadToEnd();
        }
        catch (Exception e)
        {
            err = $@"Die Datei ""{temp}"" kann nicht gelesen werden! {e}";
            Helper.LoescheDatei(temp);
            return false;
        }
        finally
        {
            // The finally block disposes the stream even if the StreamReader constructor throws
            // before its using takes ownership.
            unverschlDatei?.Dispose();
        }

        Helper.LoescheDatei(temp);

        // RemoveEmptyEntries drops empty lines, but a line of only spaces survives the split and
        // is added as an empty string after Trim.
        var sperrliste = content.Split(DakotaConstant.CrNlSeparator, StringSplitOptions.RemoveEmptyEntries);
        foreach (string element in sperrliste)
        {
            this.GesperrteLizenznummern.Add(element.Trim());
        }

        return true;
    }
}
