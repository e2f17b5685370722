/*
 * Lists the supported character encodings, each tagged with a Description holding its short code.
 * None has value 0 and is the default; U8 is described as "UTF-8" rather than by its member name.
 */
using System.ComponentModel;

namespace SOLRATIA.ExtraGenerator.Datentypen.Enumeration
{
    [Description("Encoding")]
    public enum CharacterEncoding
    {
        [Description("NONE")]
        None,
        [Description("I1")]
        I1,
        [Description("I5")]
        I5,
        [Description("I7")]
        I7,
        [Description("I8")]
        I8,
        [Description("EB")]
        EB,
        [Description("P8")]
        P8,
        [Description("BI")]
        BI,
        [Description("UTF-8")]
        U8
    }
}
