/*
 * Server kinds, each described by a name ending in "_KomServer"; None carries no Description and
 * is the default value 0.
 */
using System.ComponentModel;

namespace SOLRATIA.ExtraGenerator.Datentypen.Enumeration
{
    [Description("KomServerTyp")]
    public enum KomServerType
    {
        None,
        [Description("GKV_KomServer")]
        GKV,
        [Description("DSRV_KomServer")]
        DSRV,
        [Description("KV264_KomServer")]
        KV264
    }
}
