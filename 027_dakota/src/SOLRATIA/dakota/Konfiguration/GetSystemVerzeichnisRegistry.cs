/*
 * Finds the system directory of a dakota variant by reading the value named System from the local
 * machine registry. The key is built from a fixed base path and the variant's registry key. On
 * success the path is returned. Otherwise an empty string comes back and ErrorText explains the
 * reason.
 */
using System;
using System.IO;
using Microsoft.Win32;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.Konfiguration
{
    public class GetSystemVerzeichnisRegistry : IGetSystemVerzeichnis
    {
        #region Constructors

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="GetSystemVerzeichnisRegistry"/> Klasse.
        /// </summary>
        /// <param name="dakotaVariante"></param>
        public GetSystemVerzeichnisRegistry(DakotaVariante dakotaVariante)
        {
            this.Variante = dakotaVariante;
        }

        #endregion

        #region Public Properties

        public DakotaVariante Variante { get; }
        /// <summary>
        /// Only set on failure, and never reset by a later successful read. Check the returned path
        /// before relying on ErrorText.
        /// </summary>
        public string ErrorText { get; private set; }

        public string Path
        {
            get
            {
                string path = string.Empty;
                try
                {
                    // The key is opened read-only. A missing key or missing value falls through to
                    // the generic error text below.
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(System.IO.Path.Combine("Software\\SOLRATIA\\dakota", Variante.GetRegKey()), RegistryKeyPermissionCheck.ReadSubTree))
                    {
                        if (key?.GetValue("System") != null)
                        {
                            path = key.GetValue("System").ToString();
                            return path;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Registry exceptions are caught and not rethrown. The text includes the
                    // exception, and an empty path is returned.
                    ErrorText = $"Das Systemverzeichnis von {Variante.GetName()} kann nicht ermittelt werden! {ex}";
                    return path;
                }

                ErrorText = $"Das Systemverzeichnis von {Variante.GetName()} kann nicht ermittelt werden!";

                return path;
            }
        }

        #endregion
    }
}
