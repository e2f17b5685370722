/*
 * Holds the fields shared by all record types, each tagged with its FeldName so AutomaticMapper
 * can fill it. It also has the helpers the record classes use: reading a FieldSet into a
 * dictionary, cutting off the DBFE tail, reading flags and version numbers, and checking
 * configured lengths. The checks and their messages read Zeile, MinSatzLaenge, SatzTyp and
 * MaxVersionNr, which only this class and its subclasses can set.
 */
using SOLRATIA.dakota.DSKT.Feld;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SOLRATIA.dakota.DSKT.Datensatz;

public class DatensatzGemeinsam
{
    [FeldName("AZ-VU")]
    public string AktenzeichenVerursacher { get; set; }

    [FeldName("BBNRAB")]
    public string BbnrAbsender { get; set; }

    [FeldName("BBNREP")]
    public string BbnrEmpfaenger { get; set; }

    [FeldName("BBNRVU")]
    public string BbnrVerursacher { get; set; }

    [FeldName("DTNR")]
    public string DateiFolgeNummer { get; set; }

    [FeldName("DS-ID")]
    public string DatensatzId { get; set; }

    [FeldName("ED")]
    public string ErstellDatum { get; set; }

    [FeldName("FEAN")]
    public string FehlerAnzahlRaw { get; set; } = string.Empty;
    /// <summary>
    /// A blank raw value counts as 0. Any other non-numeric text makes int.Parse throw
    /// FormatException, and it parses with the current culture.
    /// </summary>
    public int FehlerAnzahl => int.Parse(string.IsNullOrWhiteSpace(FehlerAnzahlRaw) ? "0" : FehlerAnzahlRaw);

    [FeldName("FEKZ")]
    public string FehlerKennzeichenRaw { get; set; } = string.Empty;
    public int FehlerKennzeichen => int.Parse(string.IsNullOrWhiteSpace(FehlerKennzeichenRaw) ? "0" : FehlerKennzeichenRaw);

    [FeldName("KE")]
    public string Kennung { get; set; }

    [FeldName("VFMM")]
    public string Verfahrensmerkmal { get; set; }

    [FeldName("VERNR")]
    public string VersionsNr { get; set; }
    public string Zeile { get; protected set; }
    internal string MaxVersionNr { get; set; }
    protected int MinSatzLaenge { get; set; } = 0;
    protected CDatensatz.DatenSatzTyp SatzTyp { get; set; }

    /// <summary>
    /// Starts with an empty source line, so every value lookup on it returns empty until the field
    /// is replaced.
    /// </summary>
    internal FieldSet CFeldHelper = new(string.Empty, 0);

    /// <summary>
    /// Reads every field at record position index, formatted to full width. A field that does not
    /// fit in the line comes back as an empty string instead of being left out.
    /// </summary>
    public Dictionary<string, string> ParseValues(FieldSet cFeld, int index = 0)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();

        foreach (FieldDefinition feld in cFeld.Felder)
        {
            values[feld.Name] = cFeld.GetFieldValueToString(feld.Name, index);
        }

        return values;
    }

    /// <summary>
    /// Returns everything from the zero-based startIndex to the end of Zeile, or empty when Zeile
    /// is null or not longer than startIndex. For example, a length of 120 with startIndex 100
    /// gives the last 20 characters.
    /// </summary>
    internal string GetDBFE(int startIndex)
    {
        return !(Zeile?.Length > startIndex) ? string.Empty : Zeile[startIndex..];
    }

    /// <summary>
    /// Blank, "0" and "N" count as false. Anything else, including "n" or " 0", is true.
    /// </summary>
    internal bool GetFieldValueToBool(string value)
    {
        return !string.IsNullOrWhiteSpace(value) && value != "0" && value != "N";
    }

    /// <summary>
    /// startIdx and endIdx are one-based and inclusive: with 5 and 7, the range [4..7] takes
    /// positions 5 to 7. An endIdx past the value's end throws ArgumentOutOfRangeException from the
    /// slice.
    /// </summary>
    internal string GetVersionsNr(string value, int startIdx, int endIdx)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            throw new ArgumentOutOfRangeException(nameof(value), "Der Wert darf nicht leer sein!");
        }

        if (startIdx - 1 < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(startIdx), "Der Wert darf nicht kleiner als 1 sein!");
        }

        if (endIdx < startIdx)
        {
            throw new ArgumentOutOfRangeException(nameof(endIdx), "Der Wert darf nicht kleiner als der Wert von startIdx sein!");
        }

        string versionsNr = value[(startIdx - 1)..endIdx];

        if (string.IsNullOrWhiteSpace(versionsNr))
        {
            throw new InvalidDataException("Der Wert der Versionsnummer darf nicht leer sein!");
        }
        AssertIsValidVersion(versionsNr, MaxVersionNr);

        return versionsNr;
    }

    /// <summary>
    /// Since FieldSet.Add keeps fields contiguous, the last field's StelleBis is where the record
    /// ends, and MinSatzLaenge must match it exactly. An empty FieldSet indexes -1 and throws.
    /// </summary>
    internal void ValidateFieldConfiguration(FieldSet felder)
    {
        IReadOnlyList<FieldDefinition> felderList = felder.Felder;
        int maxLength = felderList[felderList.Count - 1].StelleBis;
        if (MinSatzLaenge != maxLength)
        {
            throw new ArgumentException($"Die Mindestsatzlänge des \"{GetSatzTyp(SatzTyp)}\" ist falsch definiert ({MinSatzLaenge} statt {maxLength})");
        }
    }

    internal void ValidateValueLength(string zeile, int laenge)
    {
        if (zeile.Length < laenge)
        {
            throw new ArgumentException($"Der Puffer für den \"{GetSatzTyp(SatzTyp)}\" muss mindestens {MinSatzLaenge} Zeichen enthalten!");
        }
    }

    /// <summary>
    /// Returns the upper-case name for a defined value. An undefined value such as (DatenSatzTyp)9
    /// returns descriptive text instead of throwing, and that text ends up inside the callers'
    /// messages.
    /// </summary>
    protected string GetSatzTyp(CDatensatz.DatenSatzTyp satzTyp)
    {
        foreach (CDatensatz.DatenSatzTyp value in Enum.GetValues(typeof(CDatensatz.DatenSatzTyp)).Cast<CDatensatz.DatenSatzTyp>().Where(datenSatzTyp => datenSatzTyp == satzTyp))
        {
            return value.ToString().ToUpper(CultureInfo.InvariantCulture);
        }

        return $"Datensatztyp \"{satzTyp}\" ({Convert.ToInt32(satzTyp)}) ist unbekannt!";
    }

    private void AssertIsValidVersion(string versionsNr, string maxVersionsNr)
    {
        // The ordinal comparison goes character by character, so "02" is newer than "01" but "10"
        // sorts below "9". If MaxVersionNr is null, any version compares greater and is rejected.
        if (string.Compare(versionsNr, maxVersionsNr, StringComparison.Ordinal) > 0)
        {
            throw new ArgumentOutOfRangeException($"Die Version {versionsNr} des \"{GetSatzTyp(SatzTyp)}\" wird nicht unterstützt. Die letzte unterstützte Version ist {maxVersionsNr}");
        }
    }
}
