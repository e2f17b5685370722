/*
 * Finds the system folder of a variant in the Windows registry by reading the value named System
 * under the fixed base key joined with the variant's registry key. The Path getter repeats the
 * lookup on every read and tries the current user's hive before the local machine's. When the
 * lookup fails it sets ErrorText and returns an empty string instead of throwing.
 */
using System;
using System.IO;

using Microsoft.Win32;

using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.KonfigurationBase
{
    public class GetSystemVerzeichnisRegistry : IGetSystemVerzeichnis
	{
        private const string subKey = "Software\\SOLRATIA\\dakota";

        #region Construction

        public GetSystemVerzeichnisRegistry(Variante.Variante variante)
		{
			Variante = variante;
			ErrorText = string.Empty;
		}

        #endregion

        #region Interface

        public string ErrorText { get; private set; }
        public string Path
        {
            get
            {
                // A variant registry key K gives the path Software\SOLRATIA\dakota\K under each
                // hive.
                string regKey    = System.IO.Path.Combine(subKey, Variante.RegistryKey);
                string variante = Variante.Name;

                try
                {
                    string path = GetRegistryValueFromHives(regKey, "System");
                    if(!string.IsNullOrWhiteSpace(path)) return path;

                    ErrorText = "Das Systemverzeichnis von " + variante + " kann nicht ermittelt werden.";
                }
                catch(Exception e)
                {
                    ErrorText = "Das Systemverzeichnis von " + variante + " kann nicht ermittelt werden. " + e.Message;
                }

                return string.Empty;
            }
        }
        public Variante.Variante Variante { get; }

        #endregion

        #region Implementation


        /// <summary>
        /// A missing key or a blank value counts as absent, and the search moves on to the next
        /// hive, so a value set for the current user wins over the machine-wide one. Keys are
        /// opened read-only and disposed after each look.
        /// </summary>
        private static string GetRegistryValueFromHives(string regPath, string valueName)
        {
            RegistryKey[] hives = [Registry.CurrentUser,Registry.LocalMachine];

            foreach(RegistryKey hive in hives)
            {
                using (RegistryKey key = hive.OpenSubKey(regPath, RegistryKeyPermissionCheck.ReadSubTree))
                {
                    string value = Convert.ToString(key?.GetValue(valueName));
                    if(!string.IsNullOrWhiteSpace(value)) return value;
                }
            }

            return string.Empty;
        }

        #endregion
    }
}
