namespace Solratia.Common
{
    /// <summary>
    /// Hilfsinterface, dass für die 'Customizing'-Anforderungen eines Anwenders eingesetzt wird.
    /// <para />Festlegung der Helper-Objekte in der 'StartUp'-Klasse!
    /// </summary>
    public interface IHelper
    {
        /// <summary>
        /// An empty or whitespace result stops Constant from setting the trace file, version and
        /// user name.
        /// </summary>
        string GetHomeVariable();

        string GetHomeVariableName();

        string GetProgramDisplayName();

        /// <summary>
        /// Null yields a newly created temp file as the trace file.
        /// </summary>
        string GetTraceFileName();

        string GetConfigFileName();

        string GetTempDir();
    }
}
