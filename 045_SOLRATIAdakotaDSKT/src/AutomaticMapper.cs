/*
 * Copies values between objects and fixed-width records by matching the FeldName attribute on each
 * public property. MapAutomatically fills properties from a name-to-value dictionary.
 * SerializeAutomatically walks a FieldSet's fields in order and concatenates one formatted value
 * per field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using SOLRATIA.dakota.DSKT.Datensatz;
using SOLRATIA.dakota.DSKT.Feld;

namespace SOLRATIA.dakota.DSKT;

public static class AutomaticMapper
{
    public static void MapAutomatically(object target, IReadOnlyDictionary<string, string> values)
    {
        foreach (PropertyInfo property in target.GetType().GetProperties())
        {
            FeldNameAttribute attribute = property.GetCustomAttributes(typeof(FeldNameAttribute), false).Cast<FeldNameAttribute>().FirstOrDefault();
            // Properties without the attribute, or whose field name has no entry, are left
            // unchanged. SetValue passes a string, so a tagged property must accept one.
            if (attribute != null && values.TryGetValue(attribute.Name, out string value))
            {
                property.SetValue(target, value);
            }
        }
    }

    public static string SerializeAutomatically(object target, FieldSet feldHelper)
    {
        StringBuilder sb = new StringBuilder();
        PropertyInfo[] properties = target.GetType().GetProperties();

        foreach (FieldDefinition feld in feldHelper.Felder)
        {
            // Suche die Property, die passendes Attribut hat
            var value = properties.FirstOrDefault(p =>
                p.GetCustomAttributes(typeof(FeldNameAttribute), false)
                 .Cast<FeldNameAttribute>()
                 .FirstOrDefault()?.Name == feld.Name)?.GetValue(target);

            sb.Append(feldHelper.GetFieldValue(feld.Name, value));
        }

        return sb.ToString();
    }
}
