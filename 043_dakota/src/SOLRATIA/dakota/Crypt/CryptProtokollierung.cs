/*
 * Appends one line per decryption to ProcFiles.csv in the output directory given at construction.
 * The header Datum;Uhrzeit;Datei;Verzeichnis is written first when the file does not exist yet.
 */
using SOLRATIA.dakota.Extensions;
using IODirectory = System.IO.Directory;
using IOFile = System.IO.File;
using IOPath = System.IO.Path;

namespace SOLRATIA.dakota.Crypt
{
  public class CryptProtokollierung : ICryptProtokollierung
  {
    public CryptProtokollierung(string ausgabeVerzeichnis)
    {
      // Throws ArgumentNullException when IsEmpty reports the directory as empty.
      if (ausgabeVerzeichnis.IsEmpty())
      {
        throw new ArgumentNullException(nameof(ausgabeVerzeichnis));
      }

      AusgabeVerzeichnis = ausgabeVerzeichnis;
    }

    public string ProcFilePath => IOPath.Combine(AusgabeVerzeichnis, "ProcFiles.csv");

    private string AusgabeVerzeichnis { get; }

    public void ProtokolliereEntschluesseln(DateTime zeitPunkt,
      string zielPfad)
    {
      string datei = ProcFilePath;

      try
      {
        string head = String.Empty;

        if (!IOFile.Exists(datei))
        {
          head = $"Datum;Uhrzeit;Datei;Verzeichnis";
        }

        using (StreamWriter sw = new StreamWriter(datei, true, Konstanten.DakotaConstant.StandardEncoding))
        {
          if (!head.IsEmpty())
          {
            sw.WriteLine(head);
          }

          // Writes the date as day.month.year and the time as hours:minutes:seconds, both taken
          // from zeitPunkt, then the target's file name and its directory, all separated by
          // semicolons.
          sw.WriteLine("{0:dd.MM.yyyy};{1:HH:mm:ss};{2};{3}", zeitPunkt, zeitPunkt, IOPath.GetFileName(zielPfad), IOPath.GetDirectoryName(zielPfad));
        }
      }
      catch
      {
        // Protokollfehler nicht behandeln
      }
    }
  }
}
