using System;

namespace SOLRATIA.dakota.DSKT.Feld;

/// <summary>
/// Represents a field definition that specifies the position, length, type, and name of a field within a
/// data structure.
/// </summary>
/// <remarks>FieldDefinition instances are typically used to configure fixed-position file layouts or data
/// transfer formats. Properties are immutable; set all required values at construction time.</remarks>
public sealed class FieldDefinition
{
    /// <param name="stelleVon">The starting character position of the field, inclusive.</param>
    /// <param name="stelleBis">The ending character position of the field, inclusive.</param>
    /// <param name="laenge">The length of the field in characters.</param>
    /// <param name="typ">The data type of the field, indicating how the value should be interpreted and formatted.</param>
    /// <param name="name">The name used to identify the field within the data structure.</param>
    public FieldDefinition(int stelleVon, int stelleBis, int laenge, FiledDataTyp typ, string name)
    {
        // Name is required because FieldSet looks fields up by it.
        ArgumentNullException.ThrowIfNull(name);

        // Positions are 1-based and inclusive; FieldSet.Add checks that Laenge equals StelleBis -
        // StelleVon + 1.
        StelleVon = stelleVon;
        StelleBis = stelleBis;
        Typ = typ;
        Laenge = laenge;
        Name = name;
    }

    /// <summary>
    /// Gets the length of the entity, in characters.
    /// </summary>
    public int Laenge { get; }

    /// <summary>
    /// Gets the name associated with the current instance.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets the end position, in characters, up to which content should be read or displayed.
    /// </summary>
    public int StelleBis { get; }

    /// <summary>
    /// Gets the one-based character position at which the field starts.
    /// </summary>
    public int StelleVon { get; }

    /// <summary>
    /// Gets the data type associated with the current field.
    /// </summary>
    public FiledDataTyp Typ { get; }
}
