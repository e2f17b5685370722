/*
 * Static helpers that read a whole file into memory, read an assembly's description and version,
 * and unwrap reflection or aggregate exceptions to the exception that actually occurred.
 */
using System;
using System.IO;
using System.Reflection;


namespace SOLRATIA.ExtraGenerator.Functions
{
    public static class Functions
    {
        /// <summary>
        /// Wandelt einen File in ein Byte-Array.
        /// </summary>
        /// <param name="file">Zu lesender File</param>
        /// <returns></returns>
        public static byte[] FileToByteArray(string file)
        {
            FileStream fileStream = null;
            try {
                fileStream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read);
                using (var br = new BinaryReader(fileStream)) {
                    var fileLen = fileStream.Length;
                    // Once the BinaryReader owns the stream, clearing the local keeps the finally
                    // block from disposing it a second time; if creating the reader throws, the
                    // finally block still closes the file.
                    fileStream = null;
                    // The length is cast to int, so the file must fit in a single int-sized array.
                    return br.ReadBytes((int)fileLen);
                }
            } finally {
                fileStream?.Dispose();
            }
        }

        public static string GetAssemblyDescription(Assembly assembly)
        {
            var name = GetAssemblyAttribute<AssemblyDescriptionAttribute>(assembly, a => a?.Description);
            // Falls back to the assembly's simple name when the description attribute is absent or
            // blank.
            return name.IfEmpty(assembly.GetName().Name);
        }

        public static Version GetAssemblyVersion(Assembly assembly)
        {
            return assembly.GetName().Version;
        }

        /// <summary>
        /// Gibt ggf. die innere Exception zurück.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static Exception RealException(this Exception ex)
        {
            if (ex == null) return null;
            if (ex is TargetInvocationException) {
                return ex.InnerException;
            }
            if (ex is AggregateException aex) {
                // Flatten merges nested AggregateExceptions, so InnerException yields the first
                // non-aggregate inner exception.
                return aex.Flatten().InnerException;
            }
            return ex;
        }


        private static string GetAssemblyAttribute<T>(Assembly assembly, Func<T, string> value) where T : Attribute
        {
            var attribute = (T)Attribute.GetCustomAttribute(assembly, typeof(T));
            return value.Invoke(attribute);
        }
    }
}
