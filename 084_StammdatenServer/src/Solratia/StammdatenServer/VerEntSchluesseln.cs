/*
 * Turns an object into an encrypted text file and back. Verschluesseln serializes the object to a
 * temporary XML file and reads that file back as one string. It then deletes the file, encrypts
 * the string with AesCrypt and writes the result to the target file. Entschluesseln runs the same
 * steps in reverse and ends with XmlDateiLesen on a temporary file holding the decrypted text.
 * Neither method throws; each returns false with a message in err at the first step that fails.
 */
using System;
using System.IO;
using SOLRATIA.dakota;

namespace SOLRATIA.StammdatenServer
{
  public class VerEntSchluesseln
  {
    public bool Verschluesseln(Type type, object xmlObjekt, string verschluesselteDatei, out string err)
    {
      string xmlDatei;

      try
      {
        // GetRandomFileName only builds a name and creates no file, so the temp file first exists
        // once XmlDateiSchreiben writes it.
        xmlDatei = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Das Verschlüsseln der Datei ist nicht möglich! {0}", ex.Message);
        return false;
      }

      // XmlDateiSchreiben fills err itself. Any temp file it left behind is removed before
      // returning.
      if (!Xml.XmlDateiSchreiben(xmlDatei, type, xmlObjekt, out err))
      {
        Helper.LoescheDatei(xmlDatei);
        return false;
      }

      string klartext;
      try
      {
        using (var reader = new StreamReader(xmlDatei, StringHelper.StandardEncoding))
        {
          klartext = reader.ReadToEnd();
        }
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Das Lesen der Datei \"{0}\" ist nicht möglich! {1}",
          xmlDatei, ex.Message);
        return false;
      }

      Helper.LoescheDatei(xmlDatei);

      var schluesseln = new AesCrypt();
      // Failure is detected by err being non-empty, not by the returned value, so AesCrypt must
      // leave err null or empty on success.
      var verschluesselt = schluesseln.VerschluesselnToBase64(klartext, out err);
      if (!string.IsNullOrEmpty(err))
      {
        return false;
      }

      try
      {
        // Passing false for append replaces an existing target file instead of adding to it.
        using (var writer = new StreamWriter(verschluesselteDatei, false, StringHelper.StandardEncoding))
        {
          writer.Write(verschluesselt);
        }
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht geschrieben werden! {1}",
          verschluesselteDatei, ex.Message);
        // The target is deleted after a failed write so no partial output remains for
        // Entschluesseln to read later.
        Helper.LoescheDatei(verschluesselteDatei);
        return false;
      }

      return true;
    }

    public bool Entschluesseln(string verschluesselteDatei, Type type, out object xmlObjekt, out string err)
    {
      // Out parameters must be assigned on every return path. Until XmlDateiLesen runs, a failure
      // hands the caller a bare object rather than null or a deserialized instance.
      xmlObjekt = new object();

      if (!File.Exists(verschluesselteDatei))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" existiert nicht!", verschluesselteDatei);
        return false;
      }

      string verschluesselt;
      try
      {
        using (var reader = new StreamReader(verschluesselteDatei, StringHelper.StandardEncoding))
        {
          verschluesselt = reader.ReadToEnd();
        }
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Das Lesen der Datei \"{0}\" ist nicht möglich! {1}",
          verschluesselteDatei, ex.Message);
        return false;
      }

      // An empty file is rejected here, so the decryptor is never called with an empty string.
      if (string.IsNullOrEmpty(verschluesselt))
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" ist leer!", verschluesselteDatei);
        return false;
      }

      var schluesseln = new AesCrypt();
      var klartext = schluesseln.Entschluesseln(verschluesselt, out err);
      if (!string.IsNullOrEmpty(err))
      {
        return false;
      }

      string xmlDatei;
      try
      {
        // The decrypted text gets its own temp file because XmlDateiLesen takes a path, not a
        // string.
        xmlDatei = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Das Entschlüsseln der Datei ist nicht möglich! {0}", ex.Message);
        return false;
      }

      try
      {
        using (var writer = new StreamWriter(xmlDatei, false, StringHelper.StandardEncoding))
        {
          writer.Write(klartext);
        }
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Datei \"{0}\" kann nicht geschrieben werden! {1}",
          verschluesselteDatei, ex.Message);
        Helper.LoescheDatei(xmlDatei);
        return false;
      }

      if (!Xml.XmlDateiLesen(xmlDatei, type, out xmlObjekt, out err))
      {
        Helper.LoescheDatei(xmlDatei);
        return false;
      }

      // The temp file is also deleted on success, so the decrypted plain XML does not stay in the
      // temp folder.
      Helper.LoescheDatei(xmlDatei);

      return true;
    }
  }
}
