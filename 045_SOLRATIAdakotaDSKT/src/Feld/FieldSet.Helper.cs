using System;
using System.Collections;
using System.Collections.Generic;

namespace SOLRATIA.dakota.DSKT.Feld;

/// <summary>
/// Second part of FieldSet: enumeration of the field definitions (so a FieldSet can be filled
/// with a collection initializer) and removal of null characters from field values.
/// </summary>
public sealed partial class FieldSet : IEnumerable<FieldDefinition>
{
    public IEnumerator<FieldDefinition> GetEnumerator()
    {
        return _felder.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Removes every '\0' character; an input of only null characters yields an empty string.
    /// </summary>
    private static string RemoveNullChar(ReadOnlySpan<char> value)
    {
        int gefuellt = 0;
        var buffer = new char[value.Length];
        foreach (char c in value)
        {
            if (c != '\0')
            {
                buffer[gefuellt++] = c;
            }
        }

        return new string(buffer, 0, gefuellt);
    }
}
