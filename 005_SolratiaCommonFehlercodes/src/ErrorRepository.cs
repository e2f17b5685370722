/*
 * Loads error definitions from semicolon-separated text lines into a static dictionary keyed by
 * ErrorCode, and hands out formatted copies of them. The static constructor fills it from an
 * embedded resource, accepting only codes from ErrorCodesSolratiaCommon. SetErrorMessages later
 * replaces the entries and both lookups with the caller's file and dictionaries. Both loaders pass
 * each line to CreateErrorFromLine, and GetError fills {0}, {1}, ... placeholders in a copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace Solratia.Common.Fehlercodes
{
  public static  class ErrorRepository
  {
    /// <summary>
    /// Placeholder names {Fehlerart} and {Fehlernummer}, which are replaced in message text by the
    /// line's type and code columns.
    /// </summary>
    private const string ERRORTYPE = "Fehlerart";
    private const string ERRORCODE = "Fehlernummer";

    /// <summary>
    /// Gets or sets the format provider.
    /// </summary>
    /// <value>
    /// The format provider.
    /// </value>
    public static IFormatProvider FormatProvider { get; set; } = CultureInfo.GetCultureInfo("de-DE");

    /// <summary>
    /// Column positions after splitting at ';': columns 0 to 6 must exist (MIN_COUNT_FIELDS), while
    /// help at 7 is optional.
    /// </summary>
    private const int INDEX_PART = 0;
    private const int INDEX_MODUL = 1;
    private const int INDEX_ERRORTYPE = 3;
    private const int INDEX_MAILCATEGORY = 4;
    private const int INDEX_ERRORCODE = 5;
    private const int INDEX_MESSAGE = 6;
    private const int INDEX_HELP = 7;

    private const int MIN_COUNT_FIELDS = 7;

    /// <summary>
    /// Runs before first use, so ErrorMessages is set before any caller sees it; an exception while
    /// loading surfaces as TypeInitializationException.
    /// </summary>
    static ErrorRepository()
    {
      SetDefault();
    }

    private static Dictionary<string, ErrorCode> _validErrorCodes = new Dictionary<string, ErrorCode>();
    private static Dictionary<string, EmailCategory> _validMailCategories = new Dictionary<string, EmailCategory>();

    public static Dictionary<ErrorCode, Error> ErrorMessages { get; set; }

    /// <summary>
    /// Liefert eine Fehlermeldung zum entsprechenden Fehlercode. Optional können 
    /// Variablen mitgegeben werden, welche dann im Meldungstext an die 
    /// Placeholder {0}, {1}, ... eingesetzt werden.
    /// </summary>
    /// <param name="code">Fehlercode</param>
    /// <param name="variables">Variablen welche im Fehlertext durch {0},{1},... ersetzt werden.</param>
    /// <returns></returns>
    public static Error GetError(ErrorCode code, params object[] variables)
    {

      if (ErrorMessages == null)
      {
        return null;
      }

      // An unloaded code yields null rather than throwing, so callers must check the result.
      if (!ErrorMessages.TryGetValue(code, out var message))
      {
        return null;
      }

      return new Error
      {
        Part = message.Part,
        Modul = message.Modul,
        ErrorCode = message.ErrorCode,
        ErrorHelp = message.ErrorHelp,
        ErrorType = message.ErrorType,
        MailCategory = message.MailCategory,
        ErrorText = GetFormattedErrorText(code, message.ErrorText, variables)
      };
    }

    /// <summary>
    /// Stellt die Fehlercodes mit Errortypen und Fehlertext aus der aktuelle Lib
    /// zur Verfügung. 
    /// </summary>
    private static void SetDefault()
    { 
      ErrorMessages = new Dictionary<ErrorCode, Error>();
      // Built-in texts only accept codes declared in ErrorCodesSolratiaCommon.
      _validErrorCodes = ErrorCodesSolratiaCommon.GetValuesDictionary();
      _validMailCategories = EmailCategory.GetValuesDictionary(typeof(EmailCategory));
      // The resource name is the namespace plus the file name; if that resource is missing, the
      // table stays empty.
      using (var manifest = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof (ErrorRepository).Namespace + ".FehlercodesSolratiaCommon.txt"))
      {
				if (manifest == null)
				{
					return;
				}
        using (var mydDateiZeiger = new StreamReader(manifest, Encoding.Default))
        {
          while (!mydDateiZeiger.EndOfStream)
          {
            var strZeile = mydDateiZeiger.ReadLine();
            if (strZeile == null)
            {
              continue;
            }

            // Resource lines lack the part column, so the prefix supplies column 0:
            // "Modul;x;Error;None;50001;Text" becomes seven fields, with type at 3, category at 4
            // and code at 5.
            CreateErrorFromLine(("SolratiaCommon;" + strZeile));
          }
        }
      }
    }

    /// <summary>
    /// Setzt die Fehlercodes mit Errortypen und Fehlertext aus einer einer Textdatei, welche die
    /// Fehlercodes enthält.
    /// </summary>
    public static void SetErrorMessages(string fileErrorCodes, Dictionary<string, ErrorCode> validErrorCodes, Dictionary<string, EmailCategory> validEmailCategories)
    {

      // Checked before anything is reset, so a missing file throws and leaves the current table
      // intact.
      if (!File.Exists(fileErrorCodes))
      {
        throw new FileNotFoundException($"Die Datei '{fileErrorCodes}' wurde nicht gefunden. Das Programm kann nicht ausgeführt werden.\r\n\nFühren Sie eine Reparaturinstallation aus, um das Problem zu beheben.");
      }

      // Replaces rather than merges: built-in entries are dropped, and TryGetErrorCode now uses
      // the caller's dictionary.
      ErrorMessages = new Dictionary<ErrorCode, Error>();
      _validErrorCodes = validErrorCodes;
      _validMailCategories = validEmailCategories;

      FileStream fs = null;
      try
      {
				fs = File.Open(fileErrorCodes, FileMode.Open, FileAccess.Read);
        using (var mydDateiZeiger = new StreamReader(fs, Encoding.Default))
				{
					fs = null; // zu diesem Zeitpunkt hat der StreamReader die Verwaltung des Filestream übernommen.
          while (!mydDateiZeiger.EndOfStream)
          {
            var strZeile = mydDateiZeiger.ReadLine();

            if (strZeile == null)
            {
              continue;
            }

            CreateErrorFromLine(strZeile);
          }
        }
      }
      finally
      {
				// Non-null only if the StreamReader was never created, so the stream is closed
				// exactly once.
				fs?.Dispose();
      }
    }

    private static void CreateErrorFromLine(string line)
    {
      // Literal backslash-n pairs become real line breaks before splitting; lines with fewer than
      // seven fields, such as blank ones, are skipped.
      var arrLine = line.Replace("\\n", Environment.NewLine).Split(';');
      if (arrLine.Length < MIN_COUNT_FIELDS)
      {
        return;
      }

      // The code column must match a lookup key exactly, e.g. "50001" for the built-in lookup,
      // which is keyed by number text; unknown codes are skipped silently.
      if (!_validErrorCodes.TryGetValue(arrLine[INDEX_ERRORCODE], out var errCode))
      {
        return;
      }

      var message = new Error
                    {
                      ErrorCode = errCode,
                    };
      message.Part = arrLine[INDEX_PART]?.Trim();
      message.Modul = arrLine[INDEX_MODUL]?.Trim();
      // "{{{0}}}" formats to "{Fehlerart}", so "Fehler {Fehlernummer}" with code 50001 becomes
      // "Fehler 50001"; {0}-style placeholders are left for GetError.
      message.ErrorText = arrLine[INDEX_MESSAGE].Replace(string.Format(FormatProvider, "{{{0}}}", ERRORTYPE), arrLine[INDEX_ERRORTYPE])
                                  .Replace(string.Format(FormatProvider, "{{{0}}}", ERRORCODE), arrLine[INDEX_ERRORCODE]);

      // An unparsable type or an unknown category leaves eErrorType.None or a null MailCategory.
      if (Enum.TryParse<eErrorType>(arrLine[INDEX_ERRORTYPE], out var errType))
      {
        message.ErrorType = errType;
      }

      if (_validMailCategories.TryGetValue(arrLine[INDEX_MAILCATEGORY], out var errMailCategory))
      {
        message.MailCategory = errMailCategory;
      }

      if (arrLine.Length > INDEX_HELP && !string.IsNullOrEmpty(arrLine[INDEX_HELP]))
      {
        message.ErrorHelp = arrLine[INDEX_HELP];
      }
      // Add throws when a code is already present, because ErrorCode compares by Value, so each
      // number may appear only once per load.
      ErrorMessages.Add(errCode, message);
    }

    private static string GetFormattedErrorText(ErrorCode code, string errorText, object[] variables)
    {
      try
      {
        // Without variables the text is returned unchanged, so literal braces are fine; a
        // placeholder beyond the variable count, e.g. {1} with one value, throws and the catch
        // returns the raw text with a note.
        var vars = variables ?? new object[0];
        return vars.Length == 0 ? errorText : string.Format(FormatProvider, errorText, vars);
      }
      catch (Exception e)
      {
        Trace.Warn("Fehler {0} kann nicht korrekt formatiert werden: {1}", (int)code, e.Message);
        return string.Format(FormatProvider, "{0} (Fehler kann nicht korrekt formatiert werden!)", errorText);
      }
    }

    /// <summary>
    /// Returns copies, so changing them leaves the stored entries unchanged; a null table yields an
    /// empty dictionary.
    /// </summary>
    public static Dictionary<ErrorCode, Error> GetErrorsAsDictionary()
    {
      if (ErrorMessages == null)
      {
        return new Dictionary<ErrorCode, Error>();
      }
      var result = new Dictionary<ErrorCode, Error>(ErrorMessages.Count);
      foreach (var pair in ErrorMessages)
      {
        var error = pair.Value.Copy();
        result.Add(pair.Key, error);
      }
      return result;
    }

    /// <summary>
    /// Liefert ein error Code für string value.
    /// </summary>
    /// <param name="value">Fehlercode</param>
    /// <param name="errorCode">liefert ein error Code für string value</param>
    /// <returns></returns>
    public static bool TryGetErrorCode(string value, out ErrorCode errorCode)
    {
      // Uses whichever lookup was set last, keyed by text such as "50001".
      return _validErrorCodes.TryGetValue(value, out errorCode);
    }
  }
}
