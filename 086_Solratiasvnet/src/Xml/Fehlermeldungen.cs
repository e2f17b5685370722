/*
 * Error part of a processing result, reached through Verarbeitungsergebnis: a parser message,
 * record rejections grouped per DatensatzId, and file-level errors. Fehlercode pairs a number with
 * a text and is used both per record and per file. Lists are null until assigned, and
 * SVTOAG.DBFECnt sums the codes of all Kernpruefung entries.
 */
using System.Collections.Generic;

namespace Solratia.svnet.Xml
{

    /// <summary>
    /// Fehlermeldungen
    /// </summary>
    [System.Serializable()]
    public class Fehlermeldungen
    {
        public ParserFehler ParserFehler { get; set; }

        public Datensatzabweisung Datensatzabweisung { get; set; }

        public DateiFehler DateiFehler { get; set; }
    }

    /// <summary>
    /// Parser Fehler
    /// </summary>
    [System.Serializable()]
    public class ParserFehler
    {

        public string Fehlertext { get; set; }
    }

    /// <summary>
    /// Datensatzabweisungen
    /// </summary>
    [System.Serializable()]
    public class Datensatzabweisung
    {

        public string DateifolgenummerOriginal { get; set; }

        public List<Kernpruefung> Kernpruefung { get; set; }
    }

    /// <summary>
    /// Kern Prüfung
    /// </summary>
    [System.Serializable()]
    public class Kernpruefung
    {

        /// <summary>
        /// One checked record, which may carry several error codes.
        /// </summary>
        public string DatensatzId { get; set; }

        public List<Fehlercode> Fehlercodes { get; set; }
    }

    /// <summary>
    /// Fehler Code
    /// </summary>
    [System.Serializable()]
    public class Fehlercode
    {
        public string Fehlernummer { get; set; }
        public string Fehlertext { get; set; }
    }

    /// <summary>
    /// Datei Fehler
    /// </summary>
    [System.Serializable()]
    public class DateiFehler
    {

        public string DateifolgenummerOriginal { get; set; }

        public List<Fehlercode> Fehlercodes { get; set; }
    }
}
