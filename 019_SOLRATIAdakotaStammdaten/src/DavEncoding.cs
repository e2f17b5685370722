/*
 * Reads the ENCODING section of DavEncoding.ini or a given file and maps each key to a
 * CharacterEncoding value in EncodingList. Keys with an empty value are skipped. The first invalid
 * value or read error stops the load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SOLRATIA.dakota.Common.Exceptions;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.KonfigurationBase;

namespace SOLRATIA.dakota.Stammdaten
{
  public class DavEncoding(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper) : KonfigurationBase.KonfigurationBase(getSystemVerzeichnis, helper)
  {
    public Dictionary<string, CharacterEncoding> EncodingList { get; private set; } = new();

    protected override string GetDefaultConfigFileName()
    {
      return Path.Combine(SystemVerzeichnis, "DavEncoding.ini");
    }

    public bool GetConfiguration(string file, out string err)
    {
      // The file path is passed by ref, so it may be replaced by the resolved path before the
      // messages below use it.
      if (!KonfigurationsdateiExistiert(ref file, AccessType.Read))
      {
        err = "Die Konfigurationsdatei \"" + file + "\" existiert nicht oder der Zugriff auf die Datei ist nicht möglich!";
        return false;
      }

      var prueflinge = GetAllChildrenFromParent(file, "ENCODING", out err);
      if (!err.IsEmpty())
      {
        return FailWithConfigError(file, ref err);
      }

      foreach (var pruefling in prueflinge)
      {
        var characterEncoding = CharacterEncoding.None;
        try
        {
          var tag = ReadValueOrThrow<string>(file, "ENCODING", pruefling);
          // An empty value is skipped, so that key gets no entry at all instead of the default
          // None.
          if (!tag.IsEmpty())
          {
            // Enum.TryParse also accepts numeric strings such as "999", so IsDefined rejects
            // numbers that have no named member. Name matching is case-sensitive.
            if (!Enum.TryParse(tag, out characterEncoding) || !Enum.IsDefined(typeof(CharacterEncoding), characterEncoding))
            {
              err = "Ungültiger Wert für ENCODING: \"" + tag + "\"";
              return false;
            }
            // EncodingList is never cleared, so a key that was already added, including one from
            // an earlier call, makes Add throw. The general catch below turns that into a
            // configuration error.
            EncodingList.Add(pruefling, characterEncoding);
          }
        }
        catch (ConfigReadException crex)
        {
          err = $"Fehler beim Lesen der Konfigurationsdatei \"{file}\"! {crex}";
          return FailWithConfigError(file, ref err);
        }
        catch (Exception ex)
        {
          err = $"Fehler beim Lesen der Konfigurationsdatei \"{file}\"! {ex}";
          return FailWithConfigError(file, ref err);
        }
      }

      return true;
    }
  }
}
