/*
 * Describes a fixed-width record layout as an ordered list of contiguous fields and reads or
 * writes values by field name. Add checks each field's length, its start against the previous end,
 * and its name, and it sums up the record length. Reads find a field by offset, record index and
 * record length, then trim the text and pass it through RemoveNullChar. Formatted reads and writes
 * pad or cut values to the field width. The layout must be complete before reading, because the
 * record stride is the running sum of all lengths.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SOLRATIA.dakota.DSKT.Feld;

/// <summary>
/// Represents a collection of field definitions used to access and format values in a fixed-width record.
/// </summary>
/// <remarks>FieldSet provides a strongly typed abstraction over positional data records, allowing callers to
/// retrieve and format individual fields by name rather than by offset. All field names are treated in a
/// case-insensitive manner. FieldSet is not thread-safe; concurrent modification of fields may result in undefined
/// behavior.</remarks>
public sealed partial class FieldSet
{
    private readonly List<FieldDefinition> _felder = [];
    /// <summary>
    /// Lookups ignore case, so "dtnr" finds "DTNR", and names that differ only in case count as
    /// duplicates.
    /// </summary>
    private readonly Dictionary<string, FieldDefinition> _felderByName = new(StringComparer.OrdinalIgnoreCase);
    private readonly string _zeile;
    private readonly int _offSet;
    private readonly int _maxAnzahl;
    /// <summary>
    /// Sum of all added lengths, used as the stride between repeated records at successive indices.
    /// </summary>
    private int _satzLaenge;

    /// <param name="zeile">The source string containing the fixed-width data to be parsed into individual fields. May be null or empty.</param>
    /// <param name="offset">The zero-based character offset within the source string where the first record begins.</param>
    /// <param name="maxAnzahl">The maximum number of records from which field values may be extracted. Use 0 to indicate no limit.</param>
    public FieldSet(string zeile, int offset = 0, int maxAnzahl = 0)
    {
        _zeile = zeile;
        _offSet = offset;
        _maxAnzahl = maxAnzahl;
    }

    public IReadOnlyList<FieldDefinition> Felder => _felder;

    public void Add(FieldDefinition feld)
    {
        ArgumentNullException.ThrowIfNull(feld);

        // A field spanning positions 5 to 8 must have a length of 4.
        if (feld.Laenge != feld.StelleBis - feld.StelleVon + 1)
        {
            throw new ArgumentOutOfRangeException(nameof(feld), $"{feld.Name}: Die Längen- und Stellenangaben sind unplausibel (Länge <> Bis - Von + 1).");
        }

        // Fields follow one another with no gap or overlap, so after one ending at 8 the next must
        // start at 9. The first field's start is not checked.
        if (_felder.Count > 0 && _felder[^1].StelleBis + 1 != feld.StelleVon)
        {
            throw new ArgumentOutOfRangeException(nameof(feld), $"{feld.Name}: Der Wert für \"StelleVon\" ist ungültig (Vorgänger.Bis + 1 <> Nachfolger.Von).");
        }

        if (_felderByName.ContainsKey(feld.Name))
        {
            throw new ArgumentOutOfRangeException(nameof(feld), $"{feld.Name}: Der Wert für \"Name\" wurde bereits vergeben.");
        }

        _felder.Add(feld);
        _felderByName.Add(feld.Name, feld);
        _satzLaenge += feld.Laenge;
    }

    /// <summary>
    /// An unknown name gives an empty string rather than a padded field, which shortens a
    /// serialized record.
    /// </summary>
    public string GetFieldValue(string name, object? value)
    {
        if (!TryGetFeld(name, out FieldDefinition? feld))
        {
            return string.Empty;
        }

        return FormatFieldValue(feld!, ConvertToFieldString(value));
    }

    public string GetFieldValueToString(string name, int index)
    {
        if (!TryGetFieldValue(name, index, out string value))
        {
            return string.Empty;
        }

        return value;
    }

    /// <summary>
    /// Fails with value left empty when the line is blank, index exceeds the limit, the name is
    /// unknown, or the line is too short.
    /// </summary>
    public bool TryGetFieldValue(string name, int index, out string value)
    {
        value = string.Empty;

        if (!TryGetFieldSpan(name, index, out FieldDefinition? feld, out ReadOnlySpan<char> span))
        {
            return false;
        }

        // The value is trimmed and then padded again, so a numeric field holding "  42" in width 4
        // reads as "0042", while TryGetRawFieldValue returns "42".
        value = FormatFieldValue(feld!, NormalizeFieldValue(span));
        return true;
    }

    public bool TryGetRawFieldValue(string name, int index, out string value)
    {
        value = string.Empty;

        if (!TryGetFieldSpan(name, index, out _, out ReadOnlySpan<char> span))
        {
            return false;
        }

        value = NormalizeFieldValue(span);
        return true;
    }

    /// <summary>
    /// Parses the trimmed raw text with the invariant culture, so a blank field returns false.
    /// </summary>
    public bool TryGetFieldValueInt(string name, int index, out int value)
    {
        value = 0;
        return TryGetRawFieldValue(name, index, out string raw) && int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Accepts J, Y, 1 and TRUE as true and N, 0 and FALSE as false, ignoring case. Any other text,
    /// including blank, returns false.
    /// </summary>
    public bool TryGetFieldValueBool(string name, int index, out bool value)
    {
        value = false;
        if (!TryGetRawFieldValue(name, index, out string raw))
        {
            return false;
        }

        raw = raw.Trim();
        if (raw.Equals("J", StringComparison.OrdinalIgnoreCase) ||
            raw.Equals("Y", StringComparison.OrdinalIgnoreCase) ||
            raw.Equals("1", StringComparison.OrdinalIgnoreCase) ||
            raw.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
        {
            value = true;
            return true;
        }

        if (raw.Equals("N", StringComparison.OrdinalIgnoreCase) ||
            raw.Equals("0", StringComparison.OrdinalIgnoreCase) ||
            raw.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
        {
            value = false;
            return true;
        }

        return false;
    }

    private bool TryGetFieldSpan(string name, int index, out FieldDefinition? feld, out ReadOnlySpan<char> span)
    {
        feld = null;
        span = default;

        if (string.IsNullOrWhiteSpace(_zeile))
        {
            return false;
        }

        // A limit of 0 means unlimited. Otherwise only indices 0 to _maxAnzahl - 1 are read.
        if (_maxAnzahl != 0 && index >= _maxAnzahl)
        {
            return false;
        }

        if (!TryGetFeld(name, out feld))
        {
            return false;
        }

        // With offset 10, record length 50 and index 2, the record starts at 110, so a field at 5
        // to 8 is read from zero-based 114 for 4 characters.
        int start = _offSet + index * _satzLaenge;
        // The whole field must fit. A line that ends inside the field fails instead of giving a
        // partial value.
        if (_zeile.Length < start + feld!.StelleBis)
        {
            return false;
        }

        int valueStart = start + feld.StelleVon - 1;
        span = _zeile.AsSpan(valueStart, feld.Laenge);
        return true;
    }

    private bool TryGetFeld(string name, out FieldDefinition? feld)
    {
        ArgumentNullException.ThrowIfNull(name);

        return _felderByName.TryGetValue(name, out feld);
    }

    private static string ConvertToFieldString(object? value)
    {
        // Booleans become J or N, and formattable values use the invariant culture, so 3.5 is
        // always written as "3.5".
        string raw = value switch
        {
            null => string.Empty,
            string s => s,
            bool b => b ? "J" : "N",
            IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString() ?? string.Empty
        };

        return NormalizeFieldValue(raw);
    }

    private static string NormalizeFieldValue(string? value)
    {
        return RemoveNullChar((value ?? string.Empty).AsSpan().Trim());
    }

    private static string NormalizeFieldValue(ReadOnlySpan<char> value)
    {
        return RemoveNullChar(value.Trim());
    }

    private static string FormatFieldValue(FieldDefinition feld, string value)
    {
        string formattedValue = NormalizeFieldValue(value);

        if (formattedValue.Length > feld.Laenge)
        {
            // An overlong value keeps its leading characters and loses the rest.
            formattedValue = formattedValue[..feld.Laenge];
        }

        // Numeric fields are zero-padded on the left, so 42 in width 5 becomes "00042". Other
        // fields are space-padded on the right.
        return feld.Typ == FiledDataTyp.Numerisch
            ? formattedValue.PadLeft(feld.Laenge, '0')
            : formattedValue.PadRight(feld.Laenge, ' ');
    }
}
