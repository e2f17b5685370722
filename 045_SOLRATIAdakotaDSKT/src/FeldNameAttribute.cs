/*
 * Tags a property with the record field name AutomaticMapper matches on.
 */
using System;

namespace SOLRATIA.dakota.DSKT;

[AttributeUsage(AttributeTargets.Property)]
public sealed class FeldNameAttribute : Attribute
{
    public FeldNameAttribute(string name)
    {
        Name = name;
    }

    public string Name { get; }
}
