/*
 * Provides a lazily created, process-wide NLog logger and keeps the configured "dakotalog" file
 * target pointed at a log file in the user's temp folder. The first read of Instance creates the
 * logger under a lock, names the "eventlog" target's source after the running assembly and applies
 * LogFilename to the file target. The first read of LogFilename also deletes a log left in the
 * Documents folder under the name the configuration gives.
 */
using NLog;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace SOLRATIA.dakota
{
    using System.IO;

    /// <summary>
    ///  Rudimentärer Logger.
    /// </summary>
    public  static class Logger
    {
        #region Fields

        /// <summary>
        /// Guards the one-time setup in Instance so that two threads cannot both run it.
        /// </summary>
        private static readonly object MLock = new object();

        // instance needs to be initialized after configuration is done
        private static volatile NLog.Logger _mLogger;
        private static string _logFilename;

        #region Properties
        public static NLog.Logger Instance
        {
            get
            {
                if (_mLogger != null) return _mLogger;

                lock (MLock)
                {
                    // Checked again inside the lock because another thread may have finished the
                    // setup while this one waited; volatile makes that write visible here.
                    if (_mLogger != null) return _mLogger;

                    _mLogger = LogManager.GetCurrentClassLogger();

                    SetEventLogSource();

                    // Reading LogFilename here may delete an old log in Documents on first use.
                    SetLogFilename();
                }

                return _mLogger;
            }
        }

        private static void SetLogFilename()
        {
            // Logdateinamen ändern, falls der Wert von LogFilename geändert wurde
            if (LogManager.Configuration?.FindTargetByName("dakotalog") is NLog.Targets.FileTarget file)
                file.FileName = LogFilename;
        }

        /// <summary>
        /// Applies LogFilename to any named target, and does nothing when no configuration is
        /// loaded or the target is not a file target.
        /// </summary>
        public static void SetLogFilename(string zielName)
        {
            // Logdateinamen ändern, falls der Wert von LogFilename geändert wurde
            if (LogManager.Configuration?.FindTargetByName(zielName) is NLog.Targets.FileTarget file)
                file.FileName = LogFilename;
        }

        private static string BasePath => System.IO.Path.GetTempPath();

        public static string LogFilename
        {
            get
            {
                // The path is cached after the first read, so the Documents cleanup below runs
                // again only if an empty value is later set.
                if (!string.IsNullOrEmpty(_logFilename))
                {
                    return _logFilename;
                }
                try
                {
                    // A null Configuration throws here and lands in the catch, so the temp path is
                    // still returned.
                    if (LogManager.Configuration.FindTargetByName("dakotalog") is NLog.Targets.FileTarget file)
                    {
                        var filename = file.FileName.ToString();
                        // For example, a layout text of '${basedir}/dakota.log' loses its quotes
                        // and its prefix, which leaves dakota.log to be looked for in Documents.
                        if (filename.IndexOf("'", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            filename = filename.Replace("'", string.Empty);
                        }
                        if (filename.IndexOf("${basedir}/", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            filename = filename.Replace("${basedir}/", string.Empty);
                        }

                        filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), filename);

                        // alte Logfiles im Documents-Verzeichnis löschen
                        if (File.Exists(filename))
                        {
                            File.Delete(filename);
                        }

                    }
                }
                catch
                {
                    // fehler löschen wird ignoriert           
                }

                // neues Logfile im Temp Folder des Benutzers verwenden
                _logFilename = System.IO.Path.Combine(BasePath, "dakota.log");
                return _logFilename;
            }
            set
            {
                // The value is stored first so that SetLogFilename reads the new value.
                _logFilename = value;
                SetLogFilename();
            }
        }

        private static void SetEventLogSource()
        {
            if (LogManager.Configuration?.FindTargetByName("eventlog") is NLog.Targets.EventLogTarget eventLogTarget)
            {
                // GetEntryAssembly can return null, for example when called from unmanaged code,
                // so the executing assembly is used instead.
                Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                {
                    eventLogTarget.Source = assembly.GetName().Name;
                }
            }
        }

        #endregion

        #endregion
    }
}
