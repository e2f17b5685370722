namespace SOLRATIA.dakota
{
    /// <summary>
    ///     Aufrufe der statischen Methoden von <see cref="Helper.Helper" /> über eine per DI eingesetzte Instanz
    ///     (z.B. helper.LoescheDatei(datei, out err)). Sie reichen unverändert an die statische Methode weiter.
    /// </summary>
    public static class HelperErweiterungen
    {
        public static bool ArePathsIdentical(this Helper.Helper helper, string datei1, string datei2, out string err)
        {
            return Helper.Helper.ArePathsIdentical(datei1, datei2, out err);
        }

        public static bool CreateDirectory(this Helper.Helper helper, string path, out string err)
        {
            return Helper.Helper.CreateDirectory(path, out err);
        }

        /// <summary>
        ///     Löscht ein Verzeichnis ohne Fehlertext
        /// </summary>
        /// <returns>true bei Erfolg, sonst false</returns>
        public static bool DeleteDirectory(this Helper.Helper helper, string path, bool bRecursive)
        {
            return Helper.Helper.DeleteDirectory(path, bRecursive, out _);
        }

        public static bool DeleteDirectory(this Helper.Helper helper, string path, bool deleteFolderIfEmpty, out string err)
        {
            return Helper.Helper.DeleteDirectory(path, deleteFolderIfEmpty, out err);
        }

        public static string FormatiereBytes(this Helper.Helper helper, long bytes)
        {
            return Helper.Helper.FormatiereBytes(bytes);
        }

        public static long GetFileLength(this Helper.Helper helper, string fileName, out string err)
        {
            return Helper.Helper.GetFileLength(fileName, out err);
        }

        public static string GetGuid(this Helper.Helper helper)
        {
            return Helper.Helper.GetGuid();
        }

        public static string GetRandomTempFileName(this Helper.Helper helper)
        {
            return Helper.Helper.GetRandomTempFileName();
        }

        public static bool LoescheDatei(this Helper.Helper helper, string file, out string err)
        {
            return Helper.Helper.LoescheDatei(file, out err);
        }

        public static bool LoescheSchreibschutz(this Helper.Helper helper, string path, out string err)
        {
            return Helper.Helper.LoescheSchreibschutz(path, out err);
        }
    }

    /// <summary>
    ///     Die Formen mit ref-Fehlertext, die einige Aufrufer verwenden. Sie stehen in einer eigenen Klasse, weil sich
    ///     Überladungen nicht nur in ref und out unterscheiden dürfen.
    /// </summary>
    public static class HelperRefErweiterungen
    {
        public static bool CreateDirectory(this Helper.Helper helper, string path, ref string err)
        {
            return Helper.Helper.CreateDirectory(path, out err);
        }

        public static bool GetDirecoryName(this Helper.Helper helper, string path, ref string directoryName, ref string err)
        {
            return Helper.Helper.GetDirecoryName(path, out directoryName, out err);
        }

        public static DateTime? GetFileCreationTime(this Helper.Helper helper, string fileName, ref string err)
        {
            return helper.GetFileCreationTime(fileName, out err);
        }

        public static bool LoescheDatei(this Helper.Helper helper, string file, ref string err)
        {
            return Helper.Helper.LoescheDatei(file, out err);
        }

        public static bool LoescheSchreibschutz(this Helper.Helper helper, string path, ref string err)
        {
            return Helper.Helper.LoescheSchreibschutz(path, out err);
        }
    }
}
