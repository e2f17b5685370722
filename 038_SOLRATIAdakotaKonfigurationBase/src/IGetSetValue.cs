/*
 * Contract for one storage format that reads, writes and lists configuration values by file,
 * section and key, and reports failures through err.
 */
using System.Collections.Generic;

namespace SOLRATIA.dakota.KonfigurationBase
{
    public interface IGetSetValue
    {
        KonfigurationsTyp KonfigurationsTyp { get; }
        bool SetValue(string file, string section, string key, string value, out string err);
        string GetValue(string file, string section, string key, out string err);

        List<string> GetAllChilddrenFromParent(string file, string parent, out string err);
    }
}
