/*
 * A plain data holder carrying a file name and a content identifier.
 */
using System;

namespace Solratia.Common;

public class MulipartInformation
{
    public String FileName { get; set; }
    
    public String ContentId { get; set; }    
}
