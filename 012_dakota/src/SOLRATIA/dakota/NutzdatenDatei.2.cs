/*
 * Reads sender, recipient, file sequence number and procedure code for a DAKOTA transfer into a
 * DateiInfo, from the payload file in the EuBP variant or from the order record file in the EuBPF
 * variant. In EuBP the procedure is first cut from the file name. The file is then read either as
 * XML, taking the first Vorlaufsatz or vosz element, or line by line as fixed-width records, where
 * VOSZ header lines and the first NCSZ trailer line supply the fields. In the line-by-line path
 * every line is also matched against the EubpSetting entries, which can overwrite those values.
 * Failures are reported as false plus a German message in err, never as exceptions.
 */
using System;
using System.IO;
using System.Xml;
using Solratia.dakota.Konstanten;
using Solratia.dakota.Variante;

namespace Solratia.dakota
{
  public static class NutzdatenDatei
  {
     /// <summary>
     /// Returns true only when the fields the variant requires are non-blank. When XML parsing
     /// fails, dateiInfo comes back null. dateiIstEineRueckmeldung only changes DateifolgeNummerAg
     /// from the first VOSZ record. For a variant other than EuBP or EuBPF, no case of the switch
     /// matches and the method returns true with all fields empty.
     /// </summary>
     public static bool GetDateiInfo(EubpSetting euBPSetting, DakotaVariante dakotaVariante, string nutzDatenDatei, string auftragsSatztDatei, bool dateiIstEineRueckmeldung, out DateiInfo dateiInfo, out string err)
     {
        // Pre-fills the fields with empty strings so the blank checks further down and the callers
        // see "" rather than null for anything the file does not provide.
        dateiInfo = new DateiInfo {
           Ersteller = string.Empty,
           Verursacher = string.Empty,
           EmpfaengerNutzer = string.Empty,
           EmpfaengerPhysikalisch = string.Empty,
           DateifolgeNummerAg = string.Empty,
           DateifolgeNummerDav = string.Empty,
           Verfahren = string.Empty,
           EubpFolgeMessage = string.Empty,
           EubpKennzeichenSendungKomplett = string.Empty,
           EubpKennzeichenStornierung = string.Empty,
           EubpSchnittstellenVersion = string.Empty};
        err = string.Empty;

        // Each variant checks only the file it reads, so the path of the other file is never
        // looked at.
        if (dakotaVariante == DakotaVariante.EuBP && !File.Exists(nutzDatenDatei))
        {
           //Die Nutzdatendatei existiert nicht!
           err = "Die Nutzdatendatei \"" + nutzDatenDatei + "\" existiert nicht!";
           return false;
        }

        if (dakotaVariante == DakotaVariante.EuBPF && !File.Exists(auftragsSatztDatei))
        {
           //Die Auftragssatzdatei existiert nicht!
           err = "Die Auftragssatzdatei \"" + auftragsSatztDatei + "\" existiert nicht!";
           return false;
        }

        switch (dakotaVariante)
        {
           case DakotaVariante.EuBP:
              //Das Verfahren steht im Dateinamen der Nutzdaten-Datei (Position 2 bis 4)
              var fileName = Path.GetFileName(nutzDatenDatei);

              // Length > 3 keeps Substring(1, 3) in range; e.g. a file name "ABCD.txt" yields
              // "BCD", the characters at indexes 1 to 3. A VOSZ record or the XML header can
              // overwrite this later.
              if (!string.IsNullOrWhiteSpace(fileName) && fileName.Length > 3)
              {
                 dateiInfo.Verfahren = fileName.Substring(1, 3);
              }
              else
              {
                 err = string.Format(DakotaConstant.FormatProvider, "Das Verfahren der Nutzdatendatei \"{0}\" kann nicht ermittelt werden!", nutzDatenDatei);
                 return false;
              }
              // A file counts as XML when its first nodes parse; anything else goes to the
              // fixed-width reader below.
              if (IsXmlFile(nutzDatenDatei))
              {
                 // Parse returns null on failure and has already filled err, so dateiInfo itself
                 // becomes null here.
                 if ((dateiInfo = Parse(nutzDatenDatei, dateiInfo, out err)) == null)
                    return false;
              }
              else
              {
                 //Datei lesen
                 try
                 {
                    // Count the VOSZ and NCSZ records seen. Only the first two VOSZ and the first
                    // NCSZ get special handling.
                    int nrOfErsteller = 0;
                    int nrOfEmpfaenger = 0;

                    // FileShare.Read lets other readers open the file at the same time. Disposing
                    // the StreamReader also closes this stream.
                    var fs = new FileStream(nutzDatenDatei, FileMode.Open, FileAccess.Read, FileShare.Read);
                    using (var sr = new StreamReader(fs, DakotaConstant.StandardEncoding))
                    {
                       string line;
                       while ((line = sr.ReadLine()) != null)
                       {
                          if (line.Length < 1)
                             continue;

                          // 53 characters is the minimum for the reads that always run: index
                          // 9+15, index 24+15 and the sequence number at 47+6, which ends at index
                          // 52. Longer optional fields are guarded one by one below.
                          if (line.StartsWith("VOSZ", StringComparison.OrdinalIgnoreCase) && line.Length >= 53)
                          {
                             //Vorlaufsatz
                             nrOfErsteller++;

                             // Stays empty for records shorter than 106 characters, so the version
                             // comparisons below then fail and the "03" layout is not used.
                             string eubpSchnittstellenVersion = string.Empty;

                             // Indexes 103–104 hold the two-character version and index 105 the
                             // one-character flag. Both flag fields take index 105 here; the "03"
                             // branch below replaces the Sendung-komplett value with index 108.
                             if (line.Length >= 106)
                             {
                                //Schnittstellenversion
                                eubpSchnittstellenVersion = line.Substring(103, 2).Trim();

                                //EUBP_FolgeMessage
                                dateiInfo.EubpFolgeMessage = line.Substring(105, 1).Trim();
                                //EUBP_KennzeichenSendungKomplett
                                dateiInfo.EubpKennzeichenSendungKomplett = line.Substring(105, 1).Trim();
                             }

                             if (line.Length >= 107)
                             {
                                //EUBP_KennzeichenStornierung
                                dateiInfo.EubpKennzeichenStornierung = line.Substring(106, 1).Trim();
                             }

                             // Ordinal comparison against "03": "03" and "04" pass, "02" does not.
                             // 153 characters are needed because the Aktenzeichen field runs from
                             // index 133 to 152.
                             if (line.Length >= 153 && string.Compare(eubpSchnittstellenVersion, "03", StringComparison.OrdinalIgnoreCase) >= 0)
                             {
                                //Kennzeichen Sendung komplett
                                dateiInfo.EubpKennzeichenSendungKomplett = line.Substring(108, 1).Trim();
                                //Kennzeichen Stornierung
                                dateiInfo.EubpKennzeichenStornierung = line.Substring(109, 1).Trim();
                                //EUBP_SchnittstellenVersion
                                dateiInfo.EubpSchnittstellenVersion = line.Substring(125, 8).Trim();

                                //EUBP_AktenzeichenAbsender
                                dateiInfo.EubpAktenzeichenAbsender = line.Substring(133, 20).Trim();
                             }

                             //Ersteller
                             dateiInfo.Ersteller = line.Substring(9, 15).Trim();

                             // The originator defaults to the sender; the BPL/BPF case below and
                             // matching EubpSetting entries can replace it.
                             dateiInfo.Verursacher = dateiInfo.Ersteller;

                             //Empfänger
                             dateiInfo.EmpfaengerNutzer = line.Substring(24, 15).Trim();
                             // The fixed-width header has no physical recipient, so it stays empty
                             // in this path.
                             dateiInfo.EmpfaengerPhysikalisch = string.Empty;

                             //Wenn es eine Antwortanforderung von BMF (BPL) oder der Versicherung (BPF) ist, der Verursacher steht in einer anderen Spalte
                             if (String.Compare(line.Substring(6, 3).Trim(), "BPL", StringComparison.OrdinalIgnoreCase) == 0 ||
                                 String.Compare(line.Substring(6, 3).Trim(), "BPF", StringComparison.OrdinalIgnoreCase) == 0)
                             {
                                // Applies when the three characters at indexes 6–8 are BPL or BPF.
                                // With version "03" or higher the originator is at indexes 110–124
                                // and needs 125 characters; otherwise it is at 107–121 and needs
                                // 122. Shorter lines keep the sender as the originator.
                                if (line.Length >= 125 && String.Compare(eubpSchnittstellenVersion, "03", StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                   //Verursacher
                                   dateiInfo.Verursacher = line.Substring(110, 15).Trim();
                                }
                                else if (line.Length >= 122)
                                {
                                   //Response File Eigner
                                   dateiInfo.Verursacher = line.Substring(107, 15).Trim();
                                }
                             }

                             // Any third or later VOSZ record only updates the fields above and
                             // passes through the settings match.
                             switch (nrOfErsteller)
                             {
                                // With a Rueckmeldung, PadRight(6, '0') on an empty string gives
                                // "000000". That value passes the blank check at the end, while
                                // the DAV number still takes the real six characters at indexes
                                // 47–52.
                                case 1:
                                   //Achtung: bei einer Rückmeldung muss die Dateifolgenummer AG auf Null gesetzt werden.
                                   //            Die Nutzdatendatei mit Satzart NCSZ wird erst am Ende erzeugt, wenn alle Dateien
                                   //            (ggf. auch mit Satzart VOSZ) geprüft sind. Bei der Erzeugung der Rückmeldedatei ist
                                   //            noch nicht bekannt, welche Dateifolgenummer von der Bundeskasse vergeben wird.
                                   dateiInfo.DateifolgeNummerAg = dateiIstEineRueckmeldung ? string.Empty.PadRight(6, '0') :
                                                                                             line.Substring(47, 6).Trim();

                                   //Dateifolgenummer DAV
                                   dateiInfo.DateifolgeNummerDav = line.Substring(47, 6).Trim();

                                   //Verfahren, die Exceptions für BPL- und BPF-Antwortanforderung überschreiben das EBE bzw. EBF aus der Dateiname für das Fachverfahren Einheitliches Binnen- bzw. Einheitliches Bundes- und Fachverfahren-Verfahren
                                   dateiInfo.Verfahren = SetzeVerfahrenEuBp(line, dateiInfo.Verfahren);
                                   break;
                                // Swaps sender and recipient relative to the first record and
                                // replaces the AG sequence number. Verursacher, set above from
                                // this record's sender column, is not swapped here.
                                case 2:
                                   //Dateifolgenummer AG
                                   dateiInfo.DateifolgeNummerAg = line.Substring(47, 6).Trim();

                                   //Im zweiten Vorlaufsatz sind Absender und Empfänger invertiert
                                   dateiInfo.EmpfaengerNutzer = line.Substring(9, 15).Trim();

                                   dateiInfo.Ersteller = line.Substring(24, 15).Trim();
                                   break;
                             }
                          }
                          else if (line.StartsWith("NCSZ", StringComparison.OrdinalIgnoreCase))
                          {
                             //Nachlaufsatz
                             nrOfEmpfaenger++;
                             // Only the first trailer record is checked for the confirmation
                             // marker; later NCSZ lines are skipped before the settings match.
                             if (nrOfEmpfaenger != 1)
                                continue;

                             //Nachsatz gelesen und hat den erwarten Aufbau?
                             if (line.IndexOf("DBFENCSZH10", StringComparison.OrdinalIgnoreCase) >= 0)
                             {
                                // The marker can appear anywhere in the line.
                                dateiInfo.VerarbeitungsBestaetigung = true;
                             }
                          }
                          // Runs for every non-empty line, not only VOSZ lines. A matching setting
                          // overwrites what the header parsing set, and a later matching line
                          // overwrites an earlier one.
                          dateiInfo = SetEuBPDateiInfo(euBPSetting, line, dateiInfo);
                       }
                    }

                    //End Using StreamReader
                    if (fs != null)
                    {
                       // The StreamReader has already closed fs when the using block ended, so
                       // these calls do nothing further.
                       fs.Close();
                       fs.Dispose();
                    }
                 }
                 catch (Exception e)
                 {
                    // Any I/O error or out-of-range Substring while reading ends here with false,
                    // and dateiInfo may already be partly filled.
                    err = string.Format(DakotaConstant.FormatProvider, "Die Nutzdatendatei \"{0}\" kann nicht gelesen werden! {1}", nutzDatenDatei, e.Message);
                    return false;
                 }
              }
              //Haben wir alle erwarteten Daten in der Nutzdatendatei?
              if (string.IsNullOrWhiteSpace(dateiInfo.Ersteller) ||
                  string.IsNullOrWhiteSpace(dateiInfo.EmpfaengerNutzer) ||
                  string.IsNullOrWhiteSpace(dateiInfo.DateifolgeNummerAg))
              {
                 // The XML path ends up here too, so an XML file without a header element fails
                 // this check.
                 err = string.Format(DakotaConstant.FormatProvider, "Die Nutzdatendatei \"{0}\" hat nicht das erwartete Format!", nutzDatenDatei);
                 return false;
              }
              break;
           case DakotaVariante.EuBPF:
              //Hat die Datei das erforderliche Format?
              var auftragsSatz = new AuftragsSatz();
              // AuftragsSatz.Read reports its own message through err.
              if (!auftragsSatz.Read(auftragsSatztDatei, out err))
                 return false;

              dateiInfo.Ersteller = auftragsSatz.AbsenderEigner.Trim();
              dateiInfo.EmpfaengerNutzer = auftragsSatz.EmpfaengerNutzer.Trim();
              dateiInfo.EmpfaengerPhysikalisch = auftragsSatz.EmpfaengerPhysikalisch.Trim();
              // Takes the characters at indexes 1 to 3 of the procedure identifier, the same
              // positions the EuBP branch cuts from the file name.
              dateiInfo.Verfahren = auftragsSatz.VerfahrenKennung.Substring(1, 3).Trim();

              // Unlike EuBP, this variant requires the physical recipient and never sets the file
              // sequence numbers, which stay empty.
              if (string.IsNullOrWhiteSpace(dateiInfo.Ersteller) ||
                  string.IsNullOrWhiteSpace(dateiInfo.EmpfaengerNutzer) ||
                  string.IsNullOrWhiteSpace(dateiInfo.EmpfaengerPhysikalisch))
              {
                 //Die Auftragssatzdatei \"{0}\" hat nicht das erwartete Format!
                 err = string.Format(DakotaConstant.FormatProvider, "Die Auftragssatzdatei \"{0}\" hat nicht das erwartete Format!", auftragsSatztDatei);
                 return false;
              }
              break;
        }
        return true;
     }

     /// <summary>
     ///    Die Bundeskasse kann optional zu jeder Datei oder jedem Datenkollektiv eine
     ///    Rückmeldedatei im einheitlichen Format gemäß EUBP-Satzarten anbieten (Satzartenkennung NCSZ).
     ///    Die Funktion setzt die zusätzlichen Parameter die in der Nutzdatendatei enthalten sein können.
     /// </summary>
     /// <param name="euBPSetting">Die Einstellungsobjekt für EUPB</param>
     /// <param name="line">In diese Datei steht eine Zeile aus der EuBP-SZ</param>
     /// <param name="input">Der Datensatz DateiInfo, der gesendet werden soll</param>
     /// <returns>DateiInfo</returns>
     private static DateiInfo SetEuBPDateiInfo(EubpSetting euBPSetting,
                                               string line,
                                               DateiInfo input)
     {
        // result is the same object as input, so the caller's instance is changed in place.
        var result = input;

        //*******************************************************
        //Mand. Angabe ein Kennung EüBP des Protokolls
        foreach (EubpSettingEintrag eintrag in euBPSetting.Settings)
        {
           // Positions in an entry are 1-based and inclusive, so Von - 1 is the start index and
           // Bis - Von + 1 the length; e.g. KennungVon 1 and KennungBis 4 compare
           // line.Substring(0, 4). An entry applies only when both identifier and version match at
           // their columns. Every matching entry is applied in order, so the last match wins.
           if (line.Length >= eintrag.KennungBis &&
               line.Length >= eintrag.VersionBis &&
               string.Compare(eintrag.Kennung, line.Substring(eintrag.KennungVon - 1, eintrag.KennungBis - eintrag.KennungVon + 1), StringComparison.OrdinalIgnoreCase)==0 &&
               string.Compare(eintrag.Version, line.Substring(eintrag.VersionVon - 1, eintrag.VersionBis - eintrag.VersionVon + 1), StringComparison.OrdinalIgnoreCase) == 0 &&
               line.Length >= eintrag.VerursacherBis)
           {
              result.Verursacher = line.Substring(eintrag.VerursacherVon - 1,
                                                  eintrag.VerursacherBis - eintrag.VerursacherVon + 1).Trim();

              // Each further field is read only if the line also reaches the previous field's end.
              // A short line keeps the later values from the header parsing.
              if (line.Length >= eintrag.SendungsKomplettBis)
              {
                 result.EubpKennzeichenSendungKomplett = line.Substring(eintrag.SendungsKomplettVon - 1,
                                                                        eintrag.SendungsKomplettBis - eintrag.SendungsKomplettVon + 1).Trim();

                 if (line.Length >= eintrag.StornierungBis)
                 {
                    result.EubpKennzeichenStornierung = line.Substring(eintrag.StornierungVon - 1,
                                                                       eintrag.StornierungBis - eintrag.StornierungVon + 1).Trim();

                    if (line.Length >= eintrag.SchnittstelleBis)
                    {
                       result.EubpSchnittstellenVersion = line.Substring(eintrag.SchnittstelleVon - 1,
                                                                         eintrag.SchnittstelleBis - eintrag.SchnittstelleVon + 1).Trim();

                       // The Aktenzeichen positions are nullable; both must be configured for this
                       // field to be read.
                       if (eintrag.AktenzeichenVon != null && eintrag.AktenzeichenBis != null && line.Length >= eintrag.AktenzeichenBis)
                       {
                          result.EubpAktenzeichenAbsender = line.Substring(eintrag.AktenzeichenVon.Value - 1,
                                                                           eintrag.AktenzeichenBis.Value - eintrag.AktenzeichenVon.Value + 1).Trim();
                       }
                    }
                 }
              }
           }
        }
        return result;
     }


     /// <summary>
     /// Prüft ob es sich um eine XML-Datei handelt
     /// </summary>
     /// <param name="file">Datei die geprüft werden soll</param>
     /// <returns>True XML-Datei</returns>
     public static bool IsXmlFile(string file)
     {
        try
        {
           // XmlReader.Create opens the path itself, so a missing or unreadable file also leads to
           // false.
           using (var reader = XmlReader.Create(file))
           {
              // Read is evaluated before i < 5, so up to six nodes are read. A fixed-width text
              // file fails on the first Read because text is not allowed at the XML root level.
              for (var i = 0; reader.Read() && i < 5; i++)
              {
              }
           }
           // A file whose first nodes parse counts as XML even if later content is malformed;
           // Parse reports such errors.
           return true;
        }
           // ReSharper disable once EmptyGeneralCatchClause
        catch
        {
           // Every exception, whatever its cause, counts as "not XML".
           return false;
        }
     }

     /// <summary>
     /// Moves a seekable stream back to position 0. A non-seekable stream is left alone unless
     /// forceFlag is set, which throws instead. A null stream is ignored.
     /// </summary>
     private static void SeekToStart(this Stream stream, bool forceFlag = false)
     {
        if (stream == null)
           return;

        if (stream.CanSeek)
        {
           if (stream.Position != 0)
           {
              stream.Position = 0;
           }
        }
        else if (forceFlag)
        {
           throw new NotSupportedException("SeekToStart auf einem Stream ohne 'CanSeek'!");
        }
     }

     /// <summary>
     /// Returns "" when the reader is null or not on an element with the given local name.
     /// Otherwise it reads the element's text and leaves the reader after the end tag. Parse passes
     /// rd.LocalName, so the name check always matches there.
     /// </summary>
     private static string ReadElementContentAsStringX(this XmlReader rd, string name)
     {
        if (rd == null || rd.LocalName != name)
           return string.Empty;
        return rd.ReadElementContentAsString();
     }

     /// <summary>
     /// Returns the same DateiInfo with header values from the first Vorlaufsatz or vosz element,
     /// or null with err set on any failure. Values are not trimmed. The DAV sequence number is not
     /// set and no Rueckmeldung zeros are applied. If no header element exists, only the file-name
     /// procedure remains.
     /// </summary>
     private static DateiInfo Parse(string file, DateiInfo dateiInfo, out string err)
     {
        err = string.Empty;

        var result = dateiInfo;
        Stream input = null;
        bool foundFlag = false;

        try
        {
           // CloseInput = false leaves the FileStream open when the reader is disposed; the
           // finally block below closes it.
           var settings = new XmlReaderSettings {
              IgnoreComments = true,
              IgnoreWhitespace = true,
              CloseInput = false
           };
           // On this freshly opened stream the position is already 0, so the SeekToStart call
           // changes nothing.
           input = new FileStream(file, FileMode.Open, FileAccess.Read);

           // We're going to deal with an input stream that we may need to restart
           input.SeekToStart(false);
           using (var rd = XmlReader.Create(input, settings))
           {
              try
              {
                 // Skips the declaration and leading non-content nodes so LocalName is the root
                 // element's name.
                 rd.MoveToContent();
                 while (!rd.EOF && !foundFlag)
                 {
                    int parentDepth;
                    string nodeId = rd.LocalName;
                    // Three spellings are accepted for the header element, and likewise for each
                    // child below.
                    if (nodeId == "Vorlaufsatz" || nodeId == "vosz")
                    {
                       // Remembers the header's depth so the inner loop can detect its end tag;
                       // e.g. a header at depth 1 has children at depth 2, and reaching
                       // </Vorlaufsatz> brings Depth back to 1.
                       parentDepth = rd.Depth;
                       rd.ReadStartElement();
                       // The loop update also runs after each continue, so every step re-checks
                       // whether the reader is back at the header's depth.
                       for (; !rd.EOF && !foundFlag; foundFlag = parentDepth == rd.Depth)
                       {
                          switch (rd.LocalName)
                          {
                             case "Verfahrensmerkmal":
                             case "KP_Verfahren":
                             case "vfmm":
                                // continue skips the rd.Read() below, because
                                // ReadElementContentAsString has already moved past the element.
                                result.Verfahren = ReadElementContentAsStringX(rd, rd.LocalName);
                                continue;
                             case "Absendernummer":
                             case "BBNR_Absender":
                             case "bbnrab":
                                result.Ersteller = ReadElementContentAsStringX(rd, rd.LocalName);
                                // The XML header carries no separate originator, so it mirrors the
                                // sender.
                                result.Verursacher = result.Ersteller;
                                continue;
                             case "Empfaengernummer":
                             case "BBNR_Empfaenger":
                             case "bbnrep":
                                result.EmpfaengerNutzer = ReadElementContentAsStringX(rd, rd.LocalName);
                                // XML supplies one recipient number, used for both the user and
                                // the physical recipient.
                                result.EmpfaengerPhysikalisch = result.EmpfaengerNutzer;
                                continue;
                             case "Dateifolgenummer":
                             case "Dateinummer":
                             case "dtnr":
                                // Only the AG number is set; DateifolgeNummerDav keeps its value
                                // from GetDateiInfo.
                                result.DateifolgeNummerAg = ReadElementContentAsStringX(rd, rd.LocalName);
                                continue;
                          }
                          // Not a node of interest, just move to it
                          rd.Read();
                       }
                       // Ends the outer loop after the first header element, even if the inner
                       // loop stopped on EOF.
                       foundFlag = true;
                    }
                    else
                    {
                       // Steps into or past any other node until a header element appears.
                       rd.Read();
                    }
                 }
              }
              catch (Exception e)
              {
                 // Content errors are caught here and file or reader creation errors in the outer
                 // catch; both messages include the full exception text, not just its message.
                 err = string.Format(DakotaConstant.FormatProvider, "Die Nutzdatendatei \"{0}\" hat nicht das erwartete Format! {1}", file, e);
                 return null;
              }
           }
           return result;
        }
        catch (Exception e)
        {
           err = string.Format(DakotaConstant.FormatProvider, "Die Nutzdatendatei \"{0}\" hat nicht das erwartete Format! {1}", file, e);
           return null;
        }
        finally
        {
           // Closes the stream on every path, including the null returns.
           if (input != null)
           {
              input.Close();
              input.Dispose();
           }
        }
     }

     //Exceptions für BPL- und BPF-Antwortanforderung überschreiben das EBE bzw. EBF aus der Dateiname für das Fachverfahren Einheitliches Binnen- bzw. Einheitliches Bundes- und Fachverfahren-Verfahren
     private static string SetzeVerfahrenEuBp(string line, string verfahren)
     {
        // Replaces the file-name procedure only for the four header kinds below. Otherwise the
        // given value is returned unchanged.
        if (string.IsNullOrWhiteSpace(line))
           return verfahren;

        // Substring(4, 5) needs 9 characters, and this guard requires at least 10.
        if (line.Length < 10)
           return verfahren;

        // Reads the five characters after the four-character record type; e.g. a line starting
        // "VOSZAGBPL" yields "EBE". Indexes 6–8 are the BPL/BPF part that GetDateiInfo also
        // checks.
        if (String.Compare(line.Substring(4, 5).Trim(), "AGBPL", StringComparison.OrdinalIgnoreCase) == 0)
        {
           return "EBE";
        }
        if (String.Compare(line.Substring(4, 5).Trim(), "RVBPL", StringComparison.OrdinalIgnoreCase) == 0)
        {
           return "EBE";
        }
        if (String.Compare(line.Substring(4, 5).Trim(), "AGBPF", StringComparison.OrdinalIgnoreCase) == 0)
        {
           return "EBF";
        }
        if (String.Compare(line.Substring(4, 5).Trim(), "RVBPF", StringComparison.OrdinalIgnoreCase) == 0)
        {
           return "EBF";
        }
        return verfahren;
     }
  }
}
