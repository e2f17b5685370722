/*
 * Lists directory roles (entry, backup, error, output); None, value zero, is the default for unset
 * fields.
 */
namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// eDirectoryGroup
    /// </summary>     
    public enum eDirectoryGroup
    {
        None = 0,
        Entry = 1,
        Backup = 2,
        Error = 3,
        Output = 4
    }
}//-- Ns
