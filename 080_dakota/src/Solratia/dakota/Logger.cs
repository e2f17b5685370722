using System;
using System.IO;
using System.Reflection;

using Solratia.dakota;
using NLog;
using NLog.Targets;


namespace Solratia.dakota
{
    /// <summary>
    /// Static class for communication with Logging
    ///  
    /// Loggs into 
    ///  EVENTLOG (target "eventlog", if configured)
    ///  
    /// And into a file (target "dakotalog", if configured as FileTarget)
    ///   TEMPDIR"\dakota.log"
    /// </summary>
    public static class Logger
    {

        private static readonly object MLock = new object();
        /// <summary>
        /// Volatile so the unlocked read in Instance sees a logger that was published under the
        /// lock.
        /// </summary>
        private static volatile NLog.Logger mLogger;

        /// <summary>
        /// Global access to the logger instance
        /// 
        /// Implements lazy load singleton
        /// </summary>
        public static NLog.Logger Instance
        {
            get
            {
                return mLogger ?? InitialiseLogger();
            }
        }

        /// <summary>
        /// Double-checked locking: callers reach this only after seeing a null logger, and the
        /// second null check under the lock keeps a racing thread from creating the logger and
        /// configuring the targets a second time.
        /// </summary>
        private static NLog.Logger InitialiseLogger()
        {
            lock (MLock)
            {
                if (mLogger == null)
                {
                    mLogger = LogManager.GetCurrentClassLogger();
                    SetEventLogSource();
                    SetLogFilename();
                }
            }
            return mLogger;
        }

        private static void SetLogFilename()
        {
            // Datei/File
            var fileTarget = LogManager.Configuration?.FindTargetByName("dakotalog") as FileTarget;
            // Targets that are absent or not a FileTarget are left as configured.
            if (fileTarget != null)
            {
                fileTarget.FileName = LogFilename;
            }
        }

        /// <summary>
        /// Set filename for specifier target
        /// </summary>
        /// <param name="zielName">Name of Target to set filename for</param>
        public static void SetLogFilename(string zielName)
        {
            var fileTarget = LogManager.Configuration?.FindTargetByName(zielName) as FileTarget;
            if (fileTarget != null)
            {
                fileTarget.FileName = LogFilename;
            }
        }

        /// <summary>
        /// BasePath to use (temp path directory)
        /// </summary>
        private static string BasePath => Helper.GetTempPathDir();
        

        /// <summary>
        /// Path of filename to logging if StandardTarget (=dakotalog) defined in NLog.config is a FileTarget.
        /// Quote-Symbols ' ' (=Apostroph) and <c>${basedir}/</c> are removed from the configured
        ///  NLog Target <c>FileName</c>; an existing Logfile at that path (relative to the personal folder) is deleted.
        /// Otherwise overrides that path-parameter in NLog.config
        /// 
        /// Logfile get calculated as
        ///     ``PathTEMP``<c>\dakota.log</c>
        /// </summary>
        public static string LogFilename
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(logFilename))
                {
                    return logFilename;
                }

                try
                {
                    // Reads the configured FileName before it is replaced, so the old file can
                    // still be found; any failure here is swallowed and the temp path is used
                    // anyway.
                    if (LogManager.Configuration.FindTargetByName("dakotalog") is FileTarget fileTarget)
                    {
                        var filePath = fileTarget.FileName.ToString();

                        if (filePath.IndexOf("'", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            filePath = filePath.Replace("'", string.Empty); ;
                        }

                        if (filePath.IndexOf("${basedir}/", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            filePath = filePath.Replace("${basedir}/", string.Empty); ;
                        }

                        // Path
                        filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), filePath);
                        if (File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                    }
                }
                catch
                {
                    // nothing to do
                }

                // Always the temp directory, e.g. "<temp>\dakota.log", whatever NLog.config names;
                // cached so later reads skip the cleanup.
                logFilename = Path.Combine(BasePath, "dakota.log");
                return logFilename;
            }
            set
            {
                // A blank value is not kept for long: the next read falls back to the temp path.
                logFilename = value;
                // Reapplies the cached name to the "dakotalog" target.
                SetLogFilename();
            }
        }

        private static string logFilename;

        /// <summary>
        /// Take the source from the entry assembly or this assembly, whichever is available
        /// </summary>
        private static void SetEventLogSource()
        {
            // eventlog
            if (!(LogManager.Configuration?.FindTargetByName("eventlog") is EventLogTarget eventLogTarget))
            {
                return;
            }


            // The entry assembly can be null when hosted from unmanaged code, so the source falls
            // back to this assembly's name.
            var ass = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            eventLogTarget.Source = ass.GetName().Name;
        }
    }
}
