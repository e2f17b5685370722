/*
 * Makes the protected configuration reads and writes of KonfigurationBase public and sets the
 * default file to Konfig.ini in the system folder. LeseWert and LeseWertDateTime also store the
 * given file as Konfigurationsdatei before reading. The typed read and the writes pass straight
 * through to the base class.
 */
using System;

using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.KonfigurationBase
{
    public partial class KonfigHelper : KonfigurationBase
    {
        #region Construction

        /// <summary>
        /// Forwards both dependencies, and the base constructor throws ArgumentNullException if
        /// either is null.
        /// </summary>
        public KonfigHelper(IGetSystemVerzeichnis getSystemVerzeichnis, Helper.Helper helper) : base(getSystemVerzeichnis,helper) { }

        #endregion

        /// <summary>
        /// Without a file of its own the helper works on Konfig.ini in the system folder.
        /// </summary>
        protected override string GetDefaultConfigFileName()
        {
            return System.IO.Path.Combine(SystemVerzeichnis, "Konfig.ini");
        }

        #region Interface

        /// <summary>
        /// Because Konfigurationsdatei is set first, a later read of that property returns this
        /// file, or the default when file is blank.
        /// </summary>
        public string LeseWert(string file, string section, string key, out string err)
        {
            Konfigurationsdatei = file;
            return base.LeseWert(file, section, key, out err);
        }

        public DateTime? LeseWertDateTime(string file, string section, string key, out string err)
        {
            Konfigurationsdatei = file;
            return base.LeseWertDateTime(file, section, key, out err);
        }

        public T ReadValueOrThrow<T>(string datei, string section, string key)
        {
            return base.ReadValueOrThrow<T>(datei, section, key);
        }

        public bool SchreibeWert(string file, string section, string key, string value, out string err)
        {
            return base.SchreibeWert(file, section, key,value,out err);
        }

        public bool SchreibeWert(string file, string section, string key, bool value, out string err)
        {
            return base.SchreibeWert(file, section, key, value, out err);
        }

        #endregion
    }
}
