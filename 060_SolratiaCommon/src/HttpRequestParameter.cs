/*
 * A plain data holder pairing a name with its string value.
 */
using System;

namespace Solratia.Common;

public class HttpRequestParameter
{
    public String Name {get; set; }
    
    public String Value {get; set; }
}
